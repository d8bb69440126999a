/*
 * Reads and updates the GRUPPISTAMPA print groups and looks up the user owning a job in
 * StatoCommesse. Each public method opens its own connection with the provider chosen once in the
 * static constructor and the connection string from ConfigHelper. The two readers map rows by
 * column position into GruppiStampaInfo objects, deriving IsPrintable from the fifth column.
 * UpdateClasses writes that flag back per PkId as 1 or 0, so a caller can read a list, change
 * flags and pass it back.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using DorraLor.FpPro.Dal_m.BL;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    ///     Per gestire il database delle classi
    /// </summary>
    public static partial class GruppiStampa
    {

        #region Constants

        /// <summary>
        /// Used with a false flag to fetch the non-printable groups.
        /// </summary>
        private const string SELECT_PRINTABLE_OR_NOT_CLASSES = "SELECT * FROM GRUPPISTAMPA WHERE IsPrintable=@isPrintable";
        /// <summary>
        /// Has no WHERE clause, so despite the name every group is returned.
        /// </summary>
        private const string SELECT_ALL_PRINTABLE_CLASSES = "SELECT * FROM GRUPPISTAMPA";
        /// <summary>
        /// Writes only the printable flag, executed once per group.
        /// </summary>
        private const string UPDATE_ALL_PRINTABLE_CLASSES = "UPDATE GRUPPISTAMPA SET IsPrintable=@VALUE WHERE PKID=@PKID";


        private const string SELECT_COMPOST = "SELECT ProfiliComponenti.ProfComponenteId, FROM serie_profili INNER JOIN "+
                "(Profili INNER JOIN ProfiliComponenti ON Profili.pkId = ProfiliComponenti.ProfCompostoId) "+
                "ON serie_profili.PkId = Profili.SerieId WHERE (serie_profili.Serie = @isSerie AND Profili.Codice = @isCodice)";

            #endregion

        #region Private Fields
        /// <summary>
        /// declare  provider 
        /// </summary>
        private static DbProviderFactory _dbProvider;
        #endregion
    
        #region Constructor
        /// <summary>
        /// instance
        /// </summary>
        static GruppiStampa()
        {
            //Database instance using ProviderName
            _dbProvider = DbProviderFactories.GetFactory(ConfigHelper.ProviderName);
        }
        #endregion

        #region Public Methods


        public static string GetJobUser(string JobName)
        {
            string userName = "";

            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                _dbCommand.CommandText = "SELECT Utente FROM StatoCommesse WHERE (NomeCommessa = @jobName)";

                _dbCommand.Connection = _dbConnection;

                _dbCommand.Parameters.Add(DataAccessHelper.CreateParameter(_dbCommand, "@jobName", JobName));

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    // The last row wins if the job name matches several rows; no match returns "".
                    while (reader.Read())
                    {
                        userName = reader[0].ToString();
                    }
                }

                // Returning inside the using block still disposes the connection.
                return userName;

               
            }
        }

        /// <summary>
        ///  restituisce le classi non stampabili
        /// </summary>
        /// <returns></returns>
        public static List<GruppiStampaInfo> GetAllNotPrintableClass()
        {
            List<GruppiStampaInfo> lstClassInfo = new List<GruppiStampaInfo>();
            
            
            
            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                _dbCommand.CommandText = SELECT_PRINTABLE_OR_NOT_CLASSES;

                _dbCommand.Connection = _dbConnection;

                // false binds as DbType.Boolean, so the provider decides how it compares with the
                // stored IsPrintable value.
                DbParameter param = DataAccessHelper.CreateParameter(_dbCommand, "isPrintable", false);

                _dbCommand.Parameters.Add(param);

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Relies on the column order of SELECT *: 0 PkId, 1 name, 2 count read
                        // with GetInt16, which needs a 16-bit integer column, and 3 code. Adding
                        // or reordering table columns shifts this mapping. IsPrintable starts true
                        // and is corrected on the next line.
                        GruppiStampaInfo classInfo = new GruppiStampaInfo(Convert.ToInt32(reader[0]), reader[1].ToString(), reader.GetInt16(2), reader[3].ToString(), true); // inizializzo l'elemento che recupero da db
                        // Only the exact text "0" or "" (which a DBNull gives) clears the flag;
                        // for example a stored 1 gives "1" and stays printable.
                        if (reader[4].ToString() == "0" || reader[4].ToString()=="") { classInfo.IsPrintable = false; } // se il diritto è 0 allora sarà gruppo non stampabile (mi fido del db puzza che possa essere null)
                        lstClassInfo.Add(classInfo); // aggiungo alla lista
                    }
                }

                

                

            }

            return lstClassInfo;

        }

        public static List<GruppiStampaInfo> GetAllPrintableClass()
        {

            List<GruppiStampaInfo> lstClassInfo = new List<GruppiStampaInfo>();



            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                _dbCommand.CommandText = SELECT_ALL_PRINTABLE_CLASSES;

                _dbCommand.Connection = _dbConnection;

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Same mapping as GetAllNotPrintableClass; here rows of both kinds arrive,
                        // so the flag is what tells them apart.
                        GruppiStampaInfo classInfo = new GruppiStampaInfo(Convert.ToInt32(reader[0]), reader[1].ToString(), reader.GetInt16(2), reader[3].ToString(), true); // inizializzo l'elemento che recupero da db
                        if (reader[4].ToString() == "0" || reader[4].ToString() == "") { classInfo.IsPrintable = false; } // se il diritto è 0 allora sarà gruppo non stampabile (mi fido del db puzza che possa essere null)
                        lstClassInfo.Add(classInfo); // aggiungo alla lista
                    }
                }





            }

            return lstClassInfo;
        }


        /// <summary>
        /// A null list throws when enumerated; an empty one just opens and closes a connection.
        /// </summary>
        public static void UpdateClasses(List<GruppiStampaInfo> lstGruppiStampaInfo)
        {

            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                               
                // The commands share one open connection but run without a transaction, so an
                // exception leaves earlier groups already updated.
                foreach (GruppiStampaInfo gr in lstGruppiStampaInfo)
                {
                    DbCommand _dbCommand = _dbProvider.CreateCommand();

                    _dbCommand.CommandText = UPDATE_ALL_PRINTABLE_CLASSES;
                    // true maps to 1 and false to 0, matching the "0" test the readers use to
                    // clear the flag.
                    int perm = 0;
                    if (gr.IsPrintable)
                    {
                        perm = 1;
                    }

                    // The value parameter is created before PkId to follow the placeholder order
                    // in UPDATE_ALL_PRINTABLE_CLASSES, which matters for a provider that binds by
                    // position, such as OleDb.
                    DbParameter param = DataAccessHelper.CreateParameter(_dbCommand, "@value", perm);
                    DbParameter param1 = DataAccessHelper.CreateParameter(_dbCommand, "@PKID", gr.PkId);

                    _dbCommand.Connection = _dbConnection;

                    _dbCommand.Parameters.Add(param);
                    _dbCommand.Parameters.Add(param1);

                    // The affected row count is ignored, so a PkId with no matching row passes
                    // silently.
                    _dbCommand.ExecuteNonQuery();

                }

            }            
        }
        #endregion
    }
}
