/*
 * Builds the database connection string and the ADO.NET provider name from the settings in
 * FPProIni and FPPDbConnIni, choosing between an Access (OleDb) setup and a MySQL setup by the
 * integer FPProIni.System.DbType. GetConnectionString and ProviderName read those settings on
 * every get, so their results reflect whatever the settings hold at that moment. A caller pairs
 * the two results when it opens a connection. GetValue is the helper that pulls single keys out of
 * a stored MySQL connection string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using DorraLor.Core.Exceptions;
using DorraLor.Core.FPPro;

namespace DorraLor.FpPro.Dal_m
{
    public static class ConfigHelper
    {
        /// <summary>
        /// These numbers match the integer values of FPProIni.System.DbType that the switch and
        /// ProviderName compare against.
        /// </summary>
        public enum DBType
        {
            DB_ACCESS = 0,
            DB_MYSQL = 1
        }
        
        public static string GetConnectionString
        {
            get
            {
                string connString=string.Empty;
                // A DbType other than 0 or 1 matches no case, and the property then returns an
                // empty string.
                switch(FPProIni.System.DbType)
                {
                    case (int)DBType.DB_ACCESS:
                        connString = FPPDbConnIni.FPPro.ConnectionString;
                        // When the stored string contains the [MDB_PATH] token,
                        // FPProIni.System.MdbPath replaces it; without the token the string is
                        // returned as stored.
                        if(connString.Contains("[MDB_PATH]"))
                        {
                            connString = connString.Replace("[MDB_PATH]", FPProIni.System.MdbPath);
                        }
                        break;
                    case (int)DBType.DB_MYSQL:
                        connString=FPPDbConnIni.FPProMySql.ConnectionString;
                        string[] prms = connString.Split(';');
                        string mysqlConnString=string.Empty;
                        // A non-empty server name in the MySQL settings wins; in that case the
                        // stored connection string is only split and its values are not used.
                        if(FPProIni.MySql.Db_Server_Name!="")
                        {
                            mysqlConnString=string.Format("Server={0};Port={1};Database={2};Uid={3};Pwd={4};",FPProIni.MySql.Db_Server_Name,FPProIni.MySql.Db_Port,FPProIni.MySql.Db_Name,FPProIni.MySql.Db_User,FPProIni.MySql.Db_Passord);
                        }
                        else
                        {
                            // Keys are matched case-insensitively. For example, a stored
                            // "Server=h;Port=3306;Database=d;user=u;Password=p" yields
                            // "Server=h;Port=3306;Database=d;Uid=u;Pwd=p;". A missing key leaves
                            // an empty value in its slot.
                            mysqlConnString = string.Format("Server={0};Port={1};Database={2};Uid={3};Pwd={4};", GetValue(prms, "Server"), GetValue(prms, "Port"), GetValue(prms, "Database"), GetValue(prms, "user"), GetValue(prms, "Password"));
                        }
                        connString = mysqlConnString;
                        break;
                }
                return connString;
            }
        }

        public static string ProviderName

        {

            get
            {
                // Any DbType other than MySQL, including unknown values, gets the OleDb provider
                // name.
                if (FPProIni.System.DbType == (int) DBType.DB_MYSQL)
                {
                    try
                    {
                        // The MySQL provider is accepted only when DbProviderFactories lists it
                        // under its invariant name.
                        DataTable dt = DbProviderFactories.GetFactoryClasses();
                        bool installed = false;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["InvariantName"].ToString() == "MySql.Data.MySqlClient")
                            {
                                installed = true;
                                break;
                            }
                        }
                        if (installed)
                        {
                            return "MySql.Data.MySqlClient";
                        }
                        else
                        {
                            throw new Exception(ErrorStrings.ErrorMySQLConnector);
                        }
                    }
                    catch(Exception err)
                    {
                        // Every failure in the try block reaches callers as a plain Exception
                        // whose message starts with "ProviderName - ". This includes the
                        // missing-connector exception thrown just above.
                        Exception err1 = new Exception("ProviderName - " + err.Message);
                        throw err1;
                    }
                }
                else
                {
                    return "System.Data.OleDb";
                }
            
            }

        }

        /// <summary>
        /// Each entry is split on '=', and its first part is compared to the key after trimming and
        /// upper-casing; the second part is returned untrimmed. For example, "Port=3306" with key
        /// "port" gives "3306", and "Pwd=a=b" gives "a". An entry with no '=' that equals the key
        /// throws IndexOutOfRangeException, and no match at all returns an empty string.
        /// </summary>
        private static string GetValue(string[] prms, string key)
        {
            foreach(string s in prms )
            {
               string[] pprms=s.Split('=');
               if(pprms[0].ToUpper().Trim()==key.Trim().ToUpper())
               {
                  return pprms[1];//chiave valore
               }
            }
            return string.Empty;
        }
    }
}
