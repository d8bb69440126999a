/*
 * Reads profile, panel and glass components, stock codes, color and treatment ids and profile
 * descriptions from the database, and inserts block-path rows. Each method that queries opens its
 * own connection from the shared m_dbProvider and m_connectionString. It fetches its SQL by key
 * from an XML file under m_queriesXmlPath and rethrows failures inside its try block as a plain
 * Exception whose message starts with a name prefix. Most single-value lookups keep the last row
 * read and fall back to -1 or "" when no row comes back. The main chain runs CheckComponents, then
 * FindComponents, then GetSerieType (profile, then panel, then glass tables), then the matching
 * component query, then GetSerieCodeDescrFromIdAndType for each id, and its results are added to
 * the shared Composti lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using System.IO;
using DorraLor.Core.FPPro;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        /// <summary>
        /// Inserts one block-path row built from a file path and a block name and returns the
        /// number of affected rows. It returns -1 when both names are empty, when dalGetBlkPathRef
        /// does not return 1, or when no row is affected. The path is split into several pieces
        /// that are sent as separate parameters.
        /// </summary>
        public static int dalInsBlkPathNames(string FileName, string BlkName, long TipoBloccoId,
                                              int DoorWin, long TipoPRMId, int NumAnte, string Descr)
        {
            int iRet = -1;
            // The early -1 happens only when both FileName and BlkName are null or empty; with
            // just one of them empty the method goes on.
            if (string.IsNullOrEmpty(FileName) &&
                string.IsNullOrEmpty(BlkName))
            {
                return iRet;
            }

            // This keeps the directory part with a trailing backslash: "C:\Blocks\Door.dwg" gives
            // "C:\Blocks" and then "C:\Blocks\". A directory that is exactly "\" is left as it is.
            // This value is what dalGetBlkPathRef receives.
            string NomePath = Path.GetDirectoryName(FileName);
            if (NomePath != "\\")
                NomePath = NomePath + "\\";
     
            string NomeFile = Path.GetFileNameWithoutExtension(FileName);
            string Estensione = Path.GetExtension(FileName);
            string PathRoot = Path.GetPathRoot(FileName);

            string NomeFileOrg = FileName;
            // The full path is stored with every backslash turned into "|", so
            // "C:\Blocks\Door.dwg" is sent as @NomeFile "C:|Blocks|Door.dwg".
            NomeFileOrg = NomeFileOrg.Replace("\\", "|");

            string NomeBlk = BlkName;

            // Only the file name and extension are kept here, for example "Door.dwg".
            string NomeFileDir = NomeFile + Estensione;

            string Descrizione = Descr;

            long Rif = 0;
            // The insert runs only when dalGetBlkPathRef returns 1 for the directory; that call
            // also fills Rif, which becomes @Rif. Any other result skips all database work and
            // leaves iRet at -1.
            if (dalGetBlkPathRef(NomePath, out Rif) == 1)
            {
                try
                {
                    using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                    {
                        dbConnection.ConnectionString = m_connectionString;
                        dbConnection.Open();
                        DbCommand dbCommand = m_dbProvider.CreateCommand();
                        // The SQL is found under the key INS_BLKPATH_NAMES in STRBLKCS.XML, and
                        // the parameter names added below must match the ones used in that text.
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML",
                                                             "INS_BLKPATH_NAMES");
                        dbCommand.Connection = dbConnection;

                        DbParameter nomeFile = DataAccessHelper.CreateParameter(dbCommand, "@NomeFile", NomeFileOrg);
                        dbCommand.Parameters.Add(nomeFile);

                        DbParameter nomeBlk = DataAccessHelper.CreateParameter(dbCommand, "@NomeBlk", NomeBlk);
                        dbCommand.Parameters.Add(nomeBlk);

                        // The long values Rif, TipoBloccoId and TipoPRMId are passed as double,
                        // while DoorWin and NumAnte stay int.
                        DbParameter rif = DataAccessHelper.CreateParameter(dbCommand, "@Rif", (double)Rif);
                        dbCommand.Parameters.Add(rif);

                        DbParameter nomeFileDir = DataAccessHelper.CreateParameter(dbCommand, "@NomeFileDir", NomeFileDir);
                        dbCommand.Parameters.Add(nomeFileDir);

                        DbParameter tipoBloccoId = DataAccessHelper.CreateParameter(dbCommand, "@TipoBloccoId", (double)TipoBloccoId);
                        dbCommand.Parameters.Add(tipoBloccoId);

                        DbParameter doorWin = DataAccessHelper.CreateParameter(dbCommand, "@DoorWin", DoorWin);
                        dbCommand.Parameters.Add(doorWin);

                        DbParameter tipoPRMId = DataAccessHelper.CreateParameter(dbCommand, "@TipoPRMId", (double)TipoPRMId);
                        dbCommand.Parameters.Add(tipoPRMId);

                        DbParameter numAnte = DataAccessHelper.CreateParameter(dbCommand, "@NumAnte", NumAnte);
                        dbCommand.Parameters.Add(numAnte);

                        DbParameter descr = DataAccessHelper.CreateParameter(dbCommand, "@Descr", Descrizione);
                        dbCommand.Parameters.Add(descr);

                        // The insert is run through ExecuteReader, and the reader's
                        // RecordsAffected supplies the row count that decides the result.
                        DbDataReader dbDataReader = dbCommand.ExecuteReader();

                        // One or more affected rows returns that count, for example 1 for a single
                        // inserted row. Zero, or a negative value from the provider, becomes -1.
                        if (dbDataReader.RecordsAffected >= 1)
                        {
                            iRet = dbDataReader.RecordsAffected;
                        }
                        else
                        {
                            iRet = -1;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only a prefix and the original message are kept. The caught exception is not
                    // attached as the inner exception, so its type and stack trace do not reach
                    // the caller.
                    Exception exception = new Exception("dalUpdBlkPathNames - " + e.Message);
                    throw exception;
                }
            }

            return iRet;
        }

        // cerca i codici e le descrizioni sui profili
        public static Dictionary<string, string> dalGetDescrCodeProfileList()
        {
            // Maps each profile description (column 0) to its code (column 1), using
            // GET_ALL_DESCR_CODE_PROFILI from PROFILICS.XML. The result is empty when the query
            // returns no rows.
            Dictionary<string, string> retList = new Dictionary<string, string>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML",
                                                         "GET_ALL_DESCR_CODE_PROFILI");
                    dbCommand.Connection = dbConnection;
                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            // Rows with a null description are skipped. A null code still gets in
                            // as "", because DBNull.ToString returns an empty string.
                            if (!dbDataReader.IsDBNull(0))
                            {
                                string strDescr = dbDataReader[0].ToString();
                                string strCode = dbDataReader[1].ToString();

                                // When two rows share a description, only the first row's code is
                                // kept, so a repeated description never raises a duplicate-key
                                // exception.
                                if (!retList.ContainsKey(strDescr))
                                    retList.Add(strDescr, strCode);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("dalGetDescrCodeProfileList - " + e.Message);
                throw exception;
            }

            return retList;
        }

        // usata per trovare il profilo da sostituire,
        // se presente
        public static int ReplaceProfile(string serie, string codice)
        {
            // The result ends as 0 or 1 whenever no exception is thrown, because of the check
            // after the try block. The -1 start value never reaches the caller.
            int iRet = -1;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_REPLACE_PROFILE");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            // Each row overwrites the value, so column 0 of the last row decides.
                            // Math.Abs makes -1 and 1 count the same. A null column makes
                            // Convert.ToInt32 throw, and the error comes back as "ReplaceProfile -
                            // ...".
                            iRet = Math.Abs(Convert.ToInt32(dbDataReader[0]));
                        }
                    }
                    else
                        iRet = 0;
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("ReplaceProfile - " + e.Message);
                throw exception;
            }

            // Anything other than 1 becomes 0. For example, a last row holding -1 gives 1, a row
            // holding 2 gives 0, and no rows give 0.
            if (iRet != 1)
                iRet = 0;

            return iRet;
        }

        // ricerca se e' un vetro
        private static string GetSerieTypeGlass(string serie)
        {
            // Returns column 0 of the last row from GET_SERIE_TYPE_GLASS for the serie, or "" when
            // there is no row. GetSerieType counts any non-empty text as a match, so a null
            // column, which reads as "", counts as no match.
            string strRet = "";
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_SERIE_TYPE_GLASS");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            strRet = dbDataReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieTypeGlass - " + e.Message);
                throw exception;
            }

            return strRet;
        }

        // ricerca se e' un pannello
        private static string GetSerieTypePan(string serie)
        {
            // Same lookup as the glass one but with GET_SERIE_TYPE_PAN. An empty string tells
            // GetSerieType that the serie is not in the panel table.
            string retUid = "";
            try
            { 
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_SERIE_TYPE_PAN");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            retUid = dbDataReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieTypePan - " + e.Message);
                throw exception;
            }

            return retUid;
        }

        // ricerca se e' un profilo
        private static string GetSerieTypeProf(string serie)
        {
            // Same lookup with GET_SERIE_TYPE_PROF. GetSerieType calls this one first, so a
            // non-empty result here settles the type as profile before the panel or glass tables
            // are queried.
            string retUid = "";
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_SERIE_TYPE_PROF");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            retUid = dbDataReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieTypeProf - " + e.Message);
                throw exception;
            }

            return retUid;
        }

        // cerca sui profili se c'e' il componente con la serie e il codice passati
        // ritorna una lista di Id 
        public static List<string> GetProfileComponents(string serie, string codice)
        {
            // Collects column 0 of every row as text, in reader order and with duplicates kept.
            // The list is empty when nothing matches. FindComponents passes each entry as @Id to
            // GetSerieCodeDescrFromIdAndType with the profile type.
            List<string> listComponents = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_PROFILE_COMPONENTS");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            listComponents.Add(dbDataReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetProfileComponents - " + e.Message);
                throw exception;
            }

            return listComponents;
        }

        // cerca sui pannelli se c'e' il componente con la serie e il codice passati
        // ritorna una lista di Id
        public static List<string> GetPanelComponents(string serie, string codice)
        {
            // Panel counterpart of GetProfileComponents with GET_PANEL_COMPONENTS. FindComponents
            // uses it only when GetSerieType reports FPPDAL_PANEL.
            List<string> listComponents = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_PANEL_COMPONENTS");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            listComponents.Add(dbDataReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetPanelComponents - " + e.Message);
                throw exception;
            }

            return listComponents;
        }

        //  cerca sui vetri se c'e' il componente con la serie e il codice passati
        //  ritorna una lista di Id
        public static List<string> GetGlassComponents(string serie, string codice)
        {
            // Glass counterpart with GET_GLASS_COMPONENTS. FindComponents uses it only when
            // GetSerieType reports FPPDAL_GLASS.
            List<string> listComponents = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_GLASS_COMPONENTS");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            listComponents.Add(dbDataReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetGlassComponents - " + e.Message);
                throw exception;
            }

            return listComponents;

        }

        // cerca se ci sono componenti per quei codici
        // ritorna 1 se ci sono, 0 se non ci sono.
        public static int GetAllComponentsFlag(string serie, string codice)
        {
            // Stays -1 when no row comes back, so "nothing found" appears as -1 rather than 0.
            // Otherwise the result is the integer in column 0 of the last row. CheckComponents
            // treats only values above 0 as a hit, so -1 and 0 lead to the same branch there.
            int iRet = -1;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_ALL_COMPONENTS_FLAG");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            iRet = Convert.ToInt32(dbDataReader[0]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetAllComponentsFlag - " + e.Message);
                throw exception;
            }

            return iRet;
        }

        // restituisce la serie + codice dei componenti tutti insieme
        public static Dictionary<string, string> GetAllComponentsCache()
        {
            try
            {
                // Builds a lookup of every component from one query, with no parameters. An empty
                // result set leaves the dictionary empty, because Read returns false at once.
                Dictionary<string, string> listRet = new Dictionary<string, string>();

                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_ALL_COMPONENTS_CACHE");
                    dbCommand.Connection = dbConnection;

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    while (dbDataReader.Read())
                    {
                        // The key is column 1 followed directly by column 2, with no separator.
                        // Serie "AB" with code "C" gives "ABC", the same key as "A" with "BC". For
                        // each key only the first row is kept.
                        if (!listRet.ContainsKey(dbDataReader[1].ToString() + dbDataReader[2].ToString()))
                        {
                            // The value joins column 0 and column 3 with "|", so row values 12 and
                            // "X" are stored as "12|X". A caller has to split on "|" to get them
                            // back.
                            listRet.Add(dbDataReader[1].ToString() + dbDataReader[2].ToString(),
                                       dbDataReader[0].ToString() + "|" + 
                                       dbDataReader[3].ToString());
                        }
                    }
                }
                return listRet;
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetAllComponentsCache - " + e.Message);
                throw exception;
            }
        }

        // cerca se ci sono componenti per quei codici
        // ritorna una lista di Id
        public static List<string> GetAllComponents(string serie, string codice)
        {
            // Returns column 0 of every row for the serie and code, in reader order. It uses the
            // same parameters as GetAllComponentsFlag, but returns the ids instead of a single
            // number.
            List<string> listComponents = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_ALL_COMPONENTS");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            listComponents.Add(dbDataReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetAllComponents - " + e.Message);
                throw exception;
            }

            return listComponents;
        }

        // cerca su Color la tipologia colore con quel codice
        // ritorna l Id
        public static int GetColorIdByCode(string codice)
        {
            // Stays -1 when the code has no row. GetStockCodeProf passes this result straight into
            // @CiId or @CeId, so an unknown color code reaches that query as -1.
            int retCode = -1;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_COLOR_ID_BY_CODE");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            retCode = Convert.ToInt32(dbDataReader[0]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetColorIdByCode - " + e.Message);
                throw exception;
            }
            return retCode;
        }

        // cerca su Vetri, Pannelli o Profili in base al tipo di serie
        // ritorna la lsita con -> serie - codice - descrizione
        public static List<string> GetSerieCodeDescrFromIdAndType(string id, DalSerieType serieType)
        {
            // Returns a flat list holding three strings per row rather than one object per row. An
            // empty list means the id matched nothing.
            List<string> listRet = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();

                    // The serie type picks the table. FPPDAL_PROFILE, FPPDAL_EMPTY and any other
                    // value all fall to the profili query, which matches FindComponents sending
                    // unknown types down its profile branch.
                    if (serieType == DalSerieType.FPPDAL_GLASS)
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_SERIE_CODE_DESCR_FROM_GLASS");
                    }
                    else if (serieType == DalSerieType.FPPDAL_PANEL)
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_SERIE_CODE_DESCR_FROM_PANEL");
                    }
                    else
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_SERIE_CODE_DESCR_FROM_PROFILI");
                    }

                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_Id = DataAccessHelper.CreateParameter(dbCommand, "@Id", id);
                    dbCommand.Parameters.Add(dbp_Id);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            // Each row adds serie, code and description in that order, so two rows
                            // give six entries and the second row starts at index 3.
                            // FindComponents reads only indexes 0 and 1.
                            listRet.Add(dbDataReader[0].ToString());
                            listRet.Add(dbDataReader[1].ToString());
                            listRet.Add(dbDataReader[2].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieCodeDescrFromIdAndType - " + e.Message);
                throw exception;
            }

            return listRet;
        }

        // nella tabella di stoccaggio cerca che trattamenti ha
        public static string GetStockCodeProf(string serie, string codice, string trattExt, string trattInt,
                                               string colExt, string colInt, double lungBarra)
        {
            // Chooses one of three stock queries from which treatment and color codes are
            // supplied, then returns column 0 of the last row, or "" when nothing matches. The
            // treatment and color ids come from separate lookups that each open their own
            // connection before the main one is opened.
            string retUid = String.Empty;
            int flag = 0;
            int tsi = 0;
            int tse = 0;
            int ci = 0;
            int ce = 0;

            try
            {
                // Both treatment codes must be present to look up their ids and set flag 1. If
                // exactly one is empty, both ids stay 0 and the flag is left unchanged.
                if (!string.IsNullOrEmpty(trattExt) && !string.IsNullOrEmpty(trattInt))
                {
                    // An unknown treatment code gives -1 from GetTrattSupIdByCode, and that -1 is
                    // passed to the query as it is.
                    tse = GetTrattSupIdByCode(trattExt);
                    tsi = GetTrattSupIdByCode(trattInt);
                    flag = 1;
                }
                else if (string.IsNullOrEmpty(trattExt) && string.IsNullOrEmpty(trattInt))
                {
                    // These assignments only restate the initial 0 values; this branch changes
                    // nothing.
                    tse = 0;
                    tsi = 0;
                }

                // The color check runs after the treatment check, so flag 2 replaces flag 1. For
                // example, trattExt "A", trattInt "", colExt "R" and colInt "B" leave tse and tsi
                // at 0, look up ce and ci, and end with flag 2.
                if (!string.IsNullOrEmpty(colExt) && !string.IsNullOrEmpty(colInt))
                {
                    ce = GetColorIdByCode(colExt);
                    ci = GetColorIdByCode(colInt);
                    flag = 2;
                }
                else if (string.IsNullOrEmpty(colExt) && string.IsNullOrEmpty(colInt))
                {
                    ce = 0;
                    ci = 0;
                }   

                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbDataReader dbDataReader;

                    // Flag 0, where neither pair is complete, filters only on serie, code and bar
                    // length.
                    if (flag == 0)
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_STOCK_CODE_PROF0");
                        DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                        dbCommand.Parameters.Add(dbp_serie);

                        DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                        dbCommand.Parameters.Add(dbp_codice);

                        DbParameter dbp_lung = DataAccessHelper.CreateParameter(dbCommand, "@LungBarra", lungBarra);
                        dbCommand.Parameters.Add(dbp_lung);

                    }
                    else if (flag == 1)
                    {
                        // Flag 1 adds the two treatment ids to the serie, code and length filter.
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_STOCK_CODE_PROF1");
                        DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                        dbCommand.Parameters.Add(dbp_serie);

                        DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                        dbCommand.Parameters.Add(dbp_codice);

                        DbParameter dbp_lung = DataAccessHelper.CreateParameter(dbCommand, "@LungBarra", lungBarra);
                        dbCommand.Parameters.Add(dbp_lung);

                        DbParameter dbp_tsi = DataAccessHelper.CreateParameter(dbCommand, "@TsiId", tsi);
                        dbCommand.Parameters.Add(dbp_tsi);

                        DbParameter dbp_tse = DataAccessHelper.CreateParameter(dbCommand, "@TseId", tse);
                        dbCommand.Parameters.Add(dbp_tse);
                    }
                    else if (flag == 2)
                    {
                        // Flag 2 sends the treatment ids as well. These are 0 when the treatment
                        // codes were missing, or real ids when both were supplied.
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                             "GET_STOCK_CODE_PROF2");

                        DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                        dbCommand.Parameters.Add(dbp_serie);

                        DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                        dbCommand.Parameters.Add(dbp_codice);

                        DbParameter dbp_lung = DataAccessHelper.CreateParameter(dbCommand, "@LungBarra", lungBarra);
                        dbCommand.Parameters.Add(dbp_lung);

                        DbParameter dbp_tsi = DataAccessHelper.CreateParameter(dbCommand, "@TsiId", tsi);
                        dbCommand.Parameters.Add(dbp_tsi);

                        DbParameter dbp_tse = DataAccessHelper.CreateParameter(dbCommand, "@TseId", tse);
                        dbCommand.Parameters.Add(dbp_tse);

                        DbParameter dbp_ci = DataAccessHelper.CreateParameter(dbCommand, "@CiId", ci);
                        dbCommand.Parameters.Add(dbp_ci);

                        DbParameter dbp_ce = DataAccessHelper.CreateParameter(dbCommand, "@CeId", ce);
                        dbCommand.Parameters.Add(dbp_ce);
                    }

                    // The connection is attached after the parameters are built, which is fine
                    // because only ExecuteReader needs both.
                    dbCommand.Connection = dbConnection;

                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            // Each row overwrites the result, so the last row wins. With no rows
                            // the empty string from the start is returned.
                            retUid = dbDataReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetStockCodeProf - " + e.Message);
                throw exception;
            }

            return retUid;
        }

        // cerca da Trattamenti l'uid del trattamento superficie che corrisonde ald codice
        public static int GetTrattSupIdByCode(string codice)
        {
            // Returns the id in column 0 of the last row from GET_TRATT_SUP_ID_BY_CODE, or -1 when
            // the code has no row. A null id makes Convert.ToInt32 throw, and the error is
            // rewrapped.
            int iRet = -1;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_TRATT_SUP_ID_BY_CODE");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            iRet = Convert.ToInt32(dbDataReader[0]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetTrattSupIdByCode - " + e.Message);
                throw exception;
            }

            return iRet;
        }

        // restituisce il tipo di serie
        // guarda nella tabella dei profili, poi dei pannelli e poi dei vetri
        // è un profilo, un pannello o un vetro
        private static DalSerieType GetSerieType(string serie)
        {
            // FPPDAL_EMPTY is returned only when none of the three table lookups finds the serie.
            DalSerieType retType = DalSerieType.FPPDAL_EMPTY;

            try
            {
                string uidSerie = "";
                // The tables are checked in a fixed order: profile, then panel, then glass. A
                // serie found in more than one table is reported by the first one. Each check
                // opens its own connection, so an unknown serie costs three queries.
                uidSerie = GetSerieTypeProf(serie);
                if (!string.IsNullOrEmpty(uidSerie))
                {
                    return DalSerieType.FPPDAL_PROFILE;
                }

                uidSerie = GetSerieTypePan(serie);
                if (!string.IsNullOrEmpty(uidSerie))
                {
                    return DalSerieType.FPPDAL_PANEL;
                }

                uidSerie = GetSerieTypeGlass(serie);
                if (!string.IsNullOrEmpty(uidSerie))
                {
                    return DalSerieType.FPPDAL_GLASS;
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieType - " + e.Message);
                throw exception;
            }

            // When the result is FPPDAL_EMPTY, FindComponents handles it like a profile.
            return retType;
        } // GetSerieType

        // prima di controllare se ci sono i composti ricava una lista di path usata dal printer
        // analizza tutti profili  previsti dal profilo in esame
        public static Dictionary<string, int> FindComponentsCache()
        {
            // Builds a lookup from one query over all profile components, with no parameters.
            // Columns 0 and 3 are not used.
            Dictionary<string, int> listRet = new Dictionary<string, int>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_PROFILE_COMPONENTS_CACHE");
                    dbCommand.Connection = dbConnection;

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    while (dbDataReader.Read())
                    {
                        // The key joins columns 5, 4, 1 and 2 in that order, with no separator.
                        // For example, "S", "C", "P" and "Q" give "SCPQ". When two rows produce
                        // the same key, only the first row is kept.
                        if (!listRet.ContainsKey(dbDataReader[5].ToString() + dbDataReader[4].ToString() +
                                                dbDataReader[1].ToString() + dbDataReader[2].ToString()))
                        {
                            // The value is column 6 as text parsed with Convert.ToInt16 and stored
                            // as an int. "3" gives 3, but empty text or a number outside the short
                            // range, such as "40000", throws, and the whole call fails with
                            // "FindComponentsCache - ...".
                            listRet.Add(dbDataReader[5].ToString() + dbDataReader[4].ToString() +
                                       dbDataReader[1].ToString() + dbDataReader[2].ToString(),
                                       Convert.ToInt16(dbDataReader[6].ToString()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("FindComponentsCache - " + e.Message);
                throw exception;
            }
            return listRet;
        }

        // prima di controllare se ci sono i composti ricava una lista di path usata dal printer
        // analizza tutti profili  previsti dal profilo in esame
        public static List<Componenti> FindComponents(string serie, string code)
        {
            // Returns one Componenti for each component id of the given serie and code. As a side
            // effect it appends each one to Composti.listCompound, which CheckComponents relies on
            // being filled first.
            List<Componenti> listComp = new List<Componenti>();
            List<string> listComponents = new List<string>();

            try
            {
                // The serie type decides which table's component query runs; FPPDAL_EMPTY falls to
                // the profile branch.
                DalSerieType serieType = GetSerieType(serie);

                // cerca tra vetri, pannelli e profili la serie e il codice e ritorna una lista di code
                if (serieType == DalSerieType.FPPDAL_GLASS)
                {
                    listComponents = GetGlassComponents(serie, code);
                }
                else if (serieType == DalSerieType.FPPDAL_PANEL)
                {
                    listComponents = GetPanelComponents(serie, code);
                }
                else
                {
                    listComponents = GetProfileComponents(serie, code);
                }

                // per ogni componente trovato..
                foreach (string item in listComponents)
                {
                    Componenti comp = new Componenti();

                    // cerca le serie e il codice componente
                    List<string> listSerieCodeDescr = GetSerieCodeDescrFromIdAndType(item, serieType);

                    // Reading indexes 0 and 1 needs at least one row from the lookup. An empty
                    // list throws ArgumentOutOfRangeException, and it surfaces as "FindComponents
                    // - ...". Only the first row of the lookup is used.
                    comp.profSerie = listSerieCodeDescr[0];
                    comp.profCode = listSerieCodeDescr[1];
                    // The father fields hold the caller's own serie and code, linking each
                    // component back to the profile being examined.
                    comp.profFatherCode = code;
                    comp.profFatherSerie = serie;
                    // Each component is also appended to Composti.listCompound as
                    // "serie|code|fatherSerie|fatherCode", for example "S2|C7|S1|C1". If a later
                    // item throws, the entries already appended stay there.
                    comp.profType = serieType;
                    // aggiungo alla lista dei profili con filialie e componenti
                    Composti.listCompound.Add(comp.profSerie + "|" + comp.profCode + "|" +
                                              comp.profFatherSerie + "|" + comp.profFatherCode);

                    listComp.Add(comp);
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("FindComponents - " + e.Message);
                throw exception;
            }

            return listComp;
        }

        // cerca da Profili la descrizione del profilo
        public static string GetProfileDescr(string serie, string codice)
        {
            // Returns column 0 of the last row from GET_PROFILE_DESCR, or String.Empty when the
            // profile has no row.
            string retUid = String.Empty;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_PROFILE_DESCR");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbp_serie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", serie);
                    dbCommand.Parameters.Add(dbp_serie);

                    DbParameter dbp_codice = DataAccessHelper.CreateParameter(dbCommand, "@Codice", codice);
                    dbCommand.Parameters.Add(dbp_codice);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            retUid = dbDataReader[0].ToString();

                            // The text is re-encoded only when the configured database type is
                            // MySql and the database charset contains "utf"; otherwise it is
                            // returned exactly as read.
                            int iType = FPProIni.System.DbType;
                            if (iType == (int)TheDataBaseIs.MySql)
                            {
                                // IsMySqlCharsetUnicode opens another connection for each row
                                // read, while this method's connection is still open.
                                if (IsMySqlCharsetUnicode())
                                {
                                    //convert in special character
                                    Encoding w1252Encoding = Encoding.GetEncoding("Windows-1252");
                                    // The string is encoded to Windows-1252 bytes and decoded with
                                    // Encoding.Default, so the result depends on that platform
                                    // encoding. Characters that Windows-1252 cannot hold turn into
                                    // '?' under the default replacement fallback.
                                    byte[] w1252TableBytes = w1252Encoding.GetBytes(retUid);
                                    retUid = Encoding.Default.GetString(w1252TableBytes);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetProfileDescr - " + e.Message);
                throw exception;
            }

            return retUid;
        }

        // restituisce se mysql ha il dbTipeCodePage impostaro come utf
        public static bool IsMySqlCharsetUnicode()
        {
            // Returns true when the MySQL character set reported for the database name contains
            // "utf", and false when it does not or when no row comes back.
            bool bRet = false;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    // The connection string is split on ';' into "key=value" pieces so that
                    // GetValue can pick out the Database entry when it is needed.
                    string[] strList = m_connectionString.Split(new char[] { ';' });
                    string dbCharset = string.Empty;

                    // With a server name configured in the MySql settings, Db_Name from those
                    // settings is used. When the server name is empty, the name comes from the
                    // connection string instead.
                    string dbName = FPProIni.MySql.Db_Name;
                    if (FPProIni.MySql.Db_Server_Name != "")
                    {
                        dbName = FPProIni.MySql.Db_Name;
                    }
                    else
                    {
                        dbName = GetValue(strList, "Database");
                    }

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML",
                                                         "GET_CHARACTER_SET");
                    dbCommand.Connection = dbConnection;

                    DbParameter dbDb_Name = DataAccessHelper.CreateParameter(dbCommand, "@dbName", dbName);
                    dbCommand.Parameters.Add(dbDb_Name);

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.HasRows)
                    {
                        while (dbDataReader.Read())
                        {
                            dbCharset = dbDataReader[0].ToString();
                        }
                    }

                    // Contains is case-sensitive here, so "utf8" or "utf8mb4" gives true while
                    // "UTF8" or "latin1" gives false. With no row, dbCharset stays empty and the
                    // result is false.
                    if (dbCharset.Contains("utf"))
                        bRet = true;
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("IsMySqlCharsetUnicode - " + e.Message);
                throw exception;
            }
            return bRet;
        }

        // ricerca di tutti i componenti
        public static void CheckComponents(string serie, string code)  
        {
            // FindComponents is called outside the try block, so its failures reach the caller
            // with the "FindComponents - " prefix rather than "CheckComponents - ". It has already
            // added its entries to Composti.listCompound before any check below runs.
            List<Componenti> listComp = FindComponents(serie, code);

            try
            {
                // per ogni composto, nella lista dei componenti trovati per quel profilo
                foreach (Componenti comp in listComp)
                {
                    // verifica se c'e' compresenza
                    int allCompCount = 0;
                    // The query uses the father's serie and code, not the component's, so every
                    // pass of the loop asks the same question. It is still executed once for each
                    // component.
                    allCompCount = GetAllComponentsFlag(serie, code);
                    // A value above 0 adds the component's "serie|code" to listJumpCompound. A
                    // value of 0 or -1 adds the father's "serie|code" to listFakeCompound once per
                    // component, so three components with flag 0 add the father three times.
                    if (allCompCount > 0)
                    {
                        // alla lista dei profili da saltare
                        Composti.listJumpCompound.Add(comp.profSerie + "|" + comp.profCode);
                    }
                    else
                    {
                        // alla lista dei profili con flag fakeComp
                        Composti.listFakeCompound.Add(serie + "|" + code);
                    }
                }

                // alla lista dei profili con flag fakeComp
                if (listComp.Count == 0)
                {
                    // A profile with no components at all is added to listFakeCompound exactly
                    // once, since the loop above added nothing.
                    Composti.listFakeCompound.Add(serie + "|" + code);
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("CheckComponents - " + e.Message);
                throw exception;
            }
        } // CheckComponents
	}
}
