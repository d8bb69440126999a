/*
 * Looks up a profile's series and code, and the component profiles of a composite profile. Each
 * method opens its own connection from the provider factory chosen once by the static constructor.
 * GetSerieFromID and GetCodeFromID run the same join of serie_profili and Profili on a profile id
 * and differ only in the column they return, Serie or Codice. Those two values are exactly what
 * GetAllComponents filters on, so a caller holding only a profile id can chain the two lookups
 * into it.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace DorraLor.FpPro.Dal_m
{
    public static class Composti
    {       
        /// <summary>
        /// declare  provider 
        /// </summary>
        private static DbProviderFactory _dbProvider;

        /// <summary>
        /// instance
        /// </summary>
        static Composti()
        {
            //Database instance using ProviderName
            _dbProvider = DbProviderFactories.GetFactory(ConfigHelper.ProviderName);
        }


        public static string GetSerieFromID(string ProfID)
        {
            // Stays empty when no profile has this id, so callers get "" rather than null for a
            // missing profile.
            string strSerie = "";



            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                // The join maps the profile's SerieId to its series row, and DISTINCT removes
                // duplicate Serie/Codice pairs; column 0 is Serie and column 1 is Codice.
                _dbCommand.CommandText = "SELECT DISTINCT serie_profili.Serie, Profili.Codice FROM serie_profili INNER JOIN Profili ON serie_profili.PkId = Profili.SerieId WHERE (Profili.pkId = @profId)";

                _dbCommand.Connection = _dbConnection;

                _dbCommand.Parameters.Add(DataAccessHelper.CreateParameter(_dbCommand, "@profId", ProfID));

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    // Each row overwrites the result, so if several rows come back the last one
                    // read is returned.
                    while (reader.Read())
                    {
                        strSerie = reader[0].ToString();
                    }
                }





            }

            return strSerie;
        }


        public static string GetCodeFromID(string ProfID)
        {
            string strCode = "";



            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                _dbCommand.CommandText = "SELECT DISTINCT serie_profili.Serie, Profili.Codice FROM serie_profili INNER JOIN Profili ON serie_profili.PkId = Profili.SerieId WHERE (Profili.pkId = @profId)";

                _dbCommand.Connection = _dbConnection;

                _dbCommand.Parameters.Add(DataAccessHelper.CreateParameter(_dbCommand, "@profId", ProfID));

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Reads column 1, Codice; otherwise behaves like GetSerieFromID, including
                        // last-row-wins and "" when nothing matches.
                        strCode = reader[1].ToString();
                    }
                }





            }

            return strCode;
        }


        public static List<string> GetAllComponents(string serie, string codice)
        {

            List<string> lstComponenti = new List<string>();


            using (DbConnection _dbConnection = _dbProvider.CreateConnection())
            {
                //open connection
                _dbConnection.ConnectionString = ConfigHelper.GetConnectionString;
                _dbConnection.Open();

                //declare command
                DbCommand _dbCommand = _dbProvider.CreateCommand();

                // Selects the component ids linked through ProfiliComponenti rows whose
                // ProfCompostoId is the pkId of the profile matching both series and code.
                _dbCommand.CommandText = "SELECT ProfiliComponenti.ProfComponenteId, Profili.Codice FROM serie_profili INNER JOIN (Profili INNER JOIN ProfiliComponenti ON Profili.pkId = ProfiliComponenti.ProfCompostoId) ON serie_profili.PkId = Profili.SerieId WHERE (serie_profili.Serie = @serie AND Profili.Codice = @codice)";

                _dbCommand.Connection = _dbConnection;

                // Added in the order the placeholders appear in the SQL; a provider that binds by
                // position, such as OleDb, would swap the two values if these lines were swapped.
                _dbCommand.Parameters.Add(DataAccessHelper.CreateParameter(_dbCommand, "@serie", serie));
                _dbCommand.Parameters.Add(DataAccessHelper.CreateParameter(_dbCommand, "@codice", codice));

                DbDataReader reader = _dbCommand.ExecuteReader();

                //esegui una tabella se ha almeno una riga
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Ids are returned as text in reader order, one entry per component row;
                        // no match gives an empty list, never null.
                        lstComponenti.Add(reader[0].ToString());
                    }
                }





            }

            return lstComponenti;

            
        }

    }
}
