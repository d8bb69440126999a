/*
 * Builds the connection string and the ADO.NET provider name from the database type in
 * FPProIni.System, and both are read by the data-access classes when they set up connections.
 * Access uses OleDb and the configured string with its [MDB_PATH] placeholder filled in. MySQL
 * requires the MySql.Data.MySqlClient provider to be registered and rebuilds its string from the
 * configured key/value pairs.
 */
using System;
using System.Data;
using System.Data.Common;
using DorraLor.Core.FPPro;
using DorraLor.Core.Exceptions;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    ///     Gets the connection string and the data provider from configuration file
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        ///     Gets the connection string
        /// </summary>
        public static string GetConnectionString
        {
            get
            {
                String conn = String.Empty;

                if (FPProIni.System.DbType == (Int32)(DbServerType.Access))//Fp Pro2
                {
                    conn = FPPDbConnIni.FPPro.ConnectionString;
                    // The placeholder keeps the configured string independent of where the
                    // database file sits; MdbPath is substituted verbatim.
                    if (conn.Contains("[MDB_PATH]"))
                        conn = conn.Replace("[MDB_PATH]", FPProIni.System.MdbPath);

                }
                else if (FPProIni.System.DbType == (Int32)(DbServerType.MySql))
                {



                    conn = FPPDbConnIni.FPProMySql.ConnectionString;
                    // Keys are matched case-insensitively and missing ones become empty; for
                    // example "server=h;port=3306;database=d;user=u;password=p" becomes
                    // "Server=h;Port=3306;Database=d;Uid=u;Pwd=p;".
                    String[] arrConn = conn.Split(';');
                    conn = String.Format("Server={0};Port={1};Database={2};Uid={3};Pwd={4};",
                            GetValue(arrConn, "Server"),
                            GetValue(arrConn, "Port"),
                            GetValue(arrConn, "Database"),
                            GetValue(arrConn, "user"),
                            GetValue(arrConn, "Password"));
                }

                // Any other DbType leaves the string empty.
                return conn;
            }
        }

        /// <summary>
        ///     Gets the provider (MySql & Access)
        /// </summary>
        public static string ProviderName
        {
            get
            {
                // Checks the registered factory table instead of calling GetFactory directly, so a
                // missing connector surfaces as ErrorMySQLConnector; thrown from a static
                // constructor this becomes a TypeInitializationException and leaves that class
                // unusable.
                if (FPProIni.System.DbType == (Int32)(DbServerType.MySql)) {
                DataTable providerTable = DbProviderFactories.GetFactoryClasses();
                Boolean exists = false;
                foreach (DataRow row in providerTable.Rows)
                {
                    if (row["InvariantName"].ToString() == "MySql.Data.MySqlClient")
                    {
                        exists = true;
                        break;
                    }
                }
                if (exists)
                {
                    return "MySql.Data.MySqlClient";
                }
                else
                {
                    throw new Exception(ErrorStrings.ErrorMySQLConnector);
                }

                }

                // Every type other than MySQL, not only Access, gets OleDb.
                return "System.Data.OleDb";
                

            }
        }

        private static String GetValue(String[] prms, String key)
        {
            foreach (String p in prms)
            {
                String[] s = p.Split('=');

                // Case and whitespace around the key are ignored, but the returned value is not
                // trimmed.
                if (s[0].ToUpper().Trim() == key.Trim().ToUpper())
                    return s[1];
            }

            return String.Empty;
        }
    }
}
