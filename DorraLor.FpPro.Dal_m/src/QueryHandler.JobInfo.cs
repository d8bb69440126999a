/*
 * Reads job, firm, customer-site and structure data for the data-access layer. Each method opens
 * its own connection from the shared m_dbProvider and m_connectionString, takes its SQL text from
 * JOBCS.XML under m_queriesXmlPath through GetSQLFromXml, and maps rows by column position into
 * strings, lists or data objects. The XML path is built by plain concatenation, so
 * m_queriesXmlPath has to end with a directory separator. The SELECT column order of each named
 * query must match the indexes read here. Lookups for a single value fall back to an empty string,
 * a default object or DateTime.MinValue when no row comes back. Most methods turn any failure into
 * a new Exception whose message is a label plus the original message; the two delivery-date string
 * methods log the failure instead and return what they have.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        // Dal per selezionare le ragioni sociali dei clienti
        #region === DAL SELEZIONA LISTA CLIENTI RAGSOC ===
        public static List<string> dalGetSiteRagSocList()
        {
            // Builds the list of customer names. Index 0 is seeded with an empty string, so on
            // success the list is never empty and a blank entry comes first, even when the query
            // returns no rows.
            List<string> ragsoc = new List<string>();
            ragsoc.Add(string.Empty);
            DbDataReader dbReader = null;
            try
            {
                // The using block closes and disposes the connection when the method leaves,
                // whether it returns normally or through the catch below.
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_SITES_RAGSOC");
                    cmd.Connection = conn;
                    dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A NULL column arrives as DBNull.Value, not null, so it passes this
                            // test. Its ToString() is an empty string, which the Contains check
                            // then drops because the seeded empty entry is already in the list.
                            if (dbReader["RagSoc"] != null)
                            {
                                String customer = dbReader["RagSoc"].ToString();
                                // Contains keeps the list distinct with a linear scan per row and
                                // keeps first-seen order; for example rows X, Y, X give the list
                                // empty, X, Y.
                                if (!ragsoc.Contains(customer))
                                    ragsoc.Add(customer);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception keeps only the prefixed message text. The original exception
                // is not attached as InnerException, so its type and stack trace do not reach the
                // caller.
                Exception ex1 = new Exception("dalGetClientRagSocList - " + ex.Message);
                throw ex1;
            }

            // The result is the leading empty entry followed by the distinct names in the order
            // the query returned them.
            return ragsoc;
        }
        #endregion

        // Dal per selezionare altre info2
        #region === DAL GET ALTRE INFO 2 ===
        public static List<string> dalGetPivaAltreInfo2()
        {
            // Returns a flat list with two entries per row, column 0 then column 1, so callers
            // have to read it in steps of two. Rows (A, B) and (C, D) give A, B, C, D; no rows
            // give an empty list.
            List<string> PivaAI2List = new List<string>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_FIRMINFO_PIVA_AI2");
                    cmd.Connection = conn;
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Both columns are added as returned, without GetEncodedString. A NULL
                            // value becomes an empty string through DBNull.ToString(), so each row
                            // still adds two entries and the pairing stays aligned.
                            PivaAI2List.Add(dbReader[0].ToString());
                            PivaAI2List.Add(dbReader[1].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("dalGetPivaAltreInfo2 - " + ex.Message);
                throw ex1;
            }

            return PivaAI2List;
        }
        #endregion

        // Dal per store FIRMINFO
        #region === DAL GET FIRMINFO ===
        public static FirmInfoObj GetFirmInfo()
        {
            // Fills one FirmInfoObj from GET_FIRMINFO. With no rows the caller gets the freshly
            // constructed object untouched. With several rows, each row overwrites every property,
            // so the last row's values win.
            FirmInfoObj ret = new FirmInfoObj();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_FIRMINFO");
                    cmd.Connection = conn;
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Columns are read strictly by position 0 to 23, so adding or
                            // reordering a column in the query shifts every later property.
                            // Columns 0, 4, 8, 9, 11, 18 and 19 are stored as returned; all the
                            // others pass through GetEncodedString.
                            ret.PkId = dbReader[0].ToString();
                            ret.RagioneSociale = GetEncodedString(dbReader[1].ToString());
                            ret.Utilizzatore = GetEncodedString(dbReader[2].ToString());
                            ret.Indirizzo = GetEncodedString(dbReader[3].ToString());
                            ret.CAP = dbReader[4].ToString();
                            ret.Citta = GetEncodedString(dbReader[5].ToString());
                            ret.Prov = GetEncodedString(dbReader[6].ToString());
                            ret.Stato = GetEncodedString(dbReader[7].ToString());
                            ret.Tel = dbReader[8].ToString();
                            ret.Fax = dbReader[9].ToString();
                            ret.Email = GetEncodedString(dbReader[10].ToString());
                            ret.PartIva = dbReader[11].ToString();
                            ret.PicDx = GetEncodedString(dbReader[12].ToString());
                            ret.PicSx = GetEncodedString(dbReader[13].ToString());
                            ret.Descr1 = GetEncodedString(dbReader[14].ToString());
                            ret.Descr2 = GetEncodedString(dbReader[15].ToString());
                            ret.AltreInfo = GetEncodedString(dbReader[16].ToString());
                            ret.Cc = GetEncodedString(dbReader[17].ToString());
                            ret.Iban = dbReader[18].ToString();
                            ret.Swift = dbReader[19].ToString();
                            ret.CodiceFiscale = GetEncodedString(dbReader[20].ToString());
                            ret.InfoEtichettaCE = GetEncodedString(dbReader[21].ToString());
                            ret.CodiceAssistenza = GetEncodedString(dbReader[22].ToString());
                            ret.AltreInfo2 = GetEncodedString(dbReader[23].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetFirmInfo - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione del job UNIQUE_ID
        #region === DAL GET JOB_UNIQUE_ID ===
        public static string GetJobUniqueID(string NomeCommOrdine)
        {
            // Returns column 0 of the last row matched by the job name, or an empty string when
            // nothing matches. The value is not passed through GetEncodedString.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_UNIQUE_ID");
                    cmd.Connection = conn;
                    // The job name goes to the command as the @Nome parameter rather than being
                    // spliced into the SQL text.
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Each row overwrites ret, so when the query returns duplicates the
                            // last one is kept.
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobUniqueID - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione della commessa int
        #region === DAL GET JOB_SIGHT_INT ===
        public static bool GetJobSightInt(string NomeCommOrdine)
        {
            // Starts at true, so a job with no matching row reports true. Only the first row is
            // read, because this is an if rather than a loop.
            bool SightInt = true;
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_SIGHT_INT");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            // Convert.ToBoolean accepts a bool, a number (zero is false, anything
                            // else true) or the strings True and False. A NULL column arrives as
                            // DBNull, which cannot be converted and throws; that error surfaces as
                            // the wrapped GetJobSightInt exception.
                            SightInt = Convert.ToBoolean(dbReader[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobSightInt - " + ex.Message);
                throw ex1;
            }

            // Errors are rethrown, so the default true is returned only when the query runs and
            // finds no row.
            return SightInt;
        }
        #endregion

        // Dal per eseguire la query di selezione della guid commessa
        #region === DAL GET GUID_JOB ===
        public static string GetGuidJob(string NomeCommOrdine)
        {
            // Same shape as GetJobUniqueID, but against GET_GUIDJOB: column 0 of the last matching
            // row as text, or an empty string when there is none.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_GUIDJOB");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A NULL identifier becomes an empty string, which the caller cannot
                            // tell apart from no match.
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetGuidJob - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione della data consegna del job
        #region === DAL GET JOB_DATACONSEGNA ===
        public static string GetJobDataConsegna(string NomeCommOrdine)
        {
            // Returns the delivery date as dd/MM/yyyy text. It returns an empty string when no row
            // matches or the value is not a DateTime. Unlike most lookups here, database failures
            // are logged and not rethrown.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_DATACONSEGNA");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // This inner try catches a failed cast. A NULL column (DBNull) or any
                            // non-DateTime value throws InvalidCastException and resets ret to
                            // empty, so a later unreadable row also clears a date taken from an
                            // earlier row.
                            try
                            {
                                // In a custom format string, / stands for the current culture's
                                // date separator, so the output uses that separator. Day and month
                                // are zero-padded to two digits and the year has four.
                                ret = ((DateTime)dbReader[0]).ToString("dd/MM/yyyy");
                            }
                            catch (Exception)
                            {
                                ret = "";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. ret keeps whatever the loop had set before the
                // failure, which is an empty string if the failure came before any row was read.
                FppLogManager.LogManager.WriteLogException("GetJobDataConsegna - " + ex.Message);
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione della data consegna preventiva della commessa
        #region === DAL GET JOB_DATACONSEGNA_PREV ===
        public static string GetJobDataConsegnaPrev(string NomeCommessa)
        {
            // Same dd/MM/yyyy text result and log-and-return error handling as GetJobDataConsegna,
            // but it runs the GET_JOB_DATACONSEGNA_PREV query and handles empty values
            // differently.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_DATACONSEGNA_PREV");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommessa);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // DBNull.ToString() is empty, so NULL rows are skipped and leave ret
                            // unchanged rather than clearing it. A non-empty value that is not a
                            // DateTime fails the cast with no inner catch. That ends the loop in
                            // the outer handler, which logs the failure and returns the value
                            // gathered so far.
                            if (dbReader[0].ToString().Length > 0)
                            {
                                ret = ((DateTime)dbReader[0]).ToString("dd/MM/yyyy");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("GetJobDataConsegnaPrev - " + ex.Message);
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione del numero d'ordine del job
        #region === DAL GET JOB_NUMDOP ===
        public static string GetJobNumDop(string NomeCommOrdine)
        {
            // Returns column 0 of the last matching row after GetEncodedString, or an empty string
            // when nothing matches.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_NUMDOP");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = GetEncodedString(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobNumDop - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione della descrizione della commessa
        #region === DAL GET JOB_DESCR ===
        public static string GetJobDescr(string NomeCommOrdine)
        {
            // Same pattern as GetJobNumDop, reading GET_JOB_DESCR and passing the value through
            // GetEncodedString.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_DESCR");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = GetEncodedString(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobDescr - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione dell'azienda e del cantiere per la commessa
        #region === DAL GET JOB_INFO_CUSTOMERSITE_CIO ===
        public static CommessaCustomerSite GetJobInfoCustomerSite(string NomeCommOrdine)
        {
            // Reads at most one row, the first, into a new CommessaCustomerSite. When nothing
            // matches, the caller receives the object with its constructor defaults.
            CommessaCustomerSite ret = new CommessaCustomerSite();
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_INFO_CUSTOMERSITE_CIO");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", NomeCommOrdine);
                    cmd.Parameters.Add(pName);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            // Columns 0 to 12 fill the customer properties. Columns 13 to 24 fill
                            // the properties ending in Cantiere, plus ZonaClima, GradiGiorno and
                            // RiferimentoCliente. The mapping is purely positional, so the query's
                            // column list must keep this order. Columns 0, 7, 8, 9, 11, 12, 15, 20
                            // and 21 are stored as returned; the rest pass through
                            // GetEncodedString.
                            ret.Codice = dbReader[0].ToString();
                            ret.RagioneSociale = GetEncodedString(dbReader[1].ToString());
                            ret.Indirizzo = GetEncodedString(dbReader[2].ToString());
                            ret.CAP = GetEncodedString(dbReader[3].ToString());
                            ret.Citta = GetEncodedString(dbReader[4].ToString());
                            ret.Prov = GetEncodedString(dbReader[5].ToString());
                            ret.Stato = GetEncodedString(dbReader[6].ToString());
                            ret.Tel = dbReader[7].ToString();
                            ret.Fax = dbReader[8].ToString();
                            ret.Cell = dbReader[9].ToString();
                            ret.Email = GetEncodedString(dbReader[10].ToString());
                            ret.PartIva = dbReader[11].ToString();
                            ret.CodFiscale = dbReader[12].ToString();
                            ret.RagioneSocialeCantiere = GetEncodedString(dbReader[13].ToString());
                            ret.IndirizzoCantiere = GetEncodedString(dbReader[14].ToString());
                            ret.CAPCantiere = dbReader[15].ToString();
                            ret.CittaCantiere = GetEncodedString(dbReader[16].ToString());
                            ret.ProvCantiere = GetEncodedString(dbReader[17].ToString());
                            ret.StatoCantiere = GetEncodedString(dbReader[18].ToString());
                            ret.ZonaClima = GetEncodedString(dbReader[19].ToString());
                            ret.GradiGiorno = dbReader[20].ToString();
                            ret.TelCantiere = dbReader[21].ToString();
                            ret.RiferimentoCantiere = GetEncodedString(dbReader[22].ToString());
                            ret.EmailCantiere = GetEncodedString(dbReader[23].ToString());
                            ret.RiferimentoCliente = GetEncodedString(dbReader[24].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobInfoCustomerSite - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione della data di consegna della commessa
        #region === DAL GET JOB_DELIVERY_DATE ===
        public static DateTime GetJobDeliveryDate(string JobName)
        {
            // DateTime.MinValue is the "not found" result, returned when neither query yields a
            // usable DateTime.
            DateTime retDate = DateTime.MinValue;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    using (DbCommand cmd = m_dbProvider.CreateCommand())
                    {
                        // The first source is GET_JOB_DELIVERY_DATE_FROM_ORDINE, read with
                        // ExecuteScalar. That call gives the first column of the first row: null
                        // when there is no row, and DBNull.Value when the column is NULL.
                        cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_DELIVERY_DATE_FROM_ORDINE");
                        cmd.Connection = conn;
                        DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", JobName);
                        cmd.Parameters.Add(pJobName);
                        object JobDeliveryDate = cmd.ExecuteScalar();
                        // The value is accepted only if its runtime type is exactly DateTime and
                        // its year is not 1899. Null, DBNull, any other type and any date in year
                        // 1899 all fall through to the second query.
                        if (JobDeliveryDate != null && JobDeliveryDate.GetType() == typeof(DateTime) && ((DateTime)JobDeliveryDate).Year != 1899)
                        {
                            retDate = (DateTime)JobDeliveryDate;
                        }
                        else
                        {
                            // The fallback command reuses the same open connection; ExecuteScalar
                            // on the first command has already finished with its reader.
                            using (DbCommand cmd2 = m_dbProvider.CreateCommand())
                            {
                                cmd2.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_DELIVERY_DATE_FROM_PREVENTIVO");
                                cmd2.Connection = conn;
                                DbParameter pJobName2 = DataAccessHelper.CreateParameter(cmd2, "@JobName", JobName);
                                cmd2.Parameters.Add(pJobName2);
                                object JobDeliveryDate2 = cmd2.ExecuteScalar();
                                // The fallback has no year test, so any DateTime from
                                // GET_JOB_DELIVERY_DATE_FROM_PREVENTIVO is accepted, including one
                                // in year 1899. Any other result leaves DateTime.MinValue.
                                if (JobDeliveryDate2 != null && JobDeliveryDate2.GetType() == typeof(DateTime))
                                {
                                    retDate = (DateTime)JobDeliveryDate2;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobDeliveryDate - " + ex.Message);
                throw ex1;
            }
            return retDate;
        }
        #endregion

        // Dal per eseguire la query di selezione del valore di trasmittanza
        public static string GetUWValue(string jobName, string ttLabel)
        {
            // Returns column 0 of the last row matching both @JobName and @TtLabel as an unencoded
            // string, or empty when no row matches. GetFSValue, GetRSValue and GetGlassArea repeat
            // this shape with their own query keys, so reading all four values for one label takes
            // four separate connections and round trips.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_TT_VALUE");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pJobName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@TtLabel", ttLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A NULL value and a missing row both give an empty string, so the
                            // caller cannot tell them apart from the return value.
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetUWValue - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        // Dal per eseguire la query di selezione del valore di solar factor
        public static string GetFSValue(string jobName, string ttLabel)
        {
            // The same lookup as GetUWValue, keyed on GET_FS_VALUE; the result is unencoded text,
            // or empty when no row matches.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_FS_VALUE");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pJobName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@TtLabel", ttLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetFSValue - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        // Dal per eseguire la query di selezione del valore di rw
        public static string GetRSValue(string jobName, string ttLabel)
        {
            // The same lookup as GetUWValue, keyed on GET_RS_VALUE, with the same empty-string
            // result for no row or NULL.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_RS_VALUE");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pJobName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@TtLabel", ttLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetRSValue - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        // Dal per eseguire la query di selezione del valore di glass area
        public static string GetGlassArea(string jobName, string ttLabel)
        {
            // The same lookup as GetUWValue, keyed on GET_GLASS_AREA. The area comes back as the
            // column's text, not as a number, so any parsing is left to the caller.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_GLASS_AREA");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pJobName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@TtLabel", ttLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetGlassArea - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        // Dal per eseguire la query di selezione del valore di solar factor
        private static string GetSolarFactor(string jobName, string jobLabel)
        {
            // This private lookup uses the shared GET_VALCE_VALUE query, narrowed by a third
            // parameter, rather than a key of its own like GetFSValue.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_VALCE_VALUE");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@TtLabel", jobLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // The literal FS is the only value this method passes for @ValceValue.
                    DbParameter pValceValue = DataAccessHelper.CreateParameter(cmd, "@ValceValue", "FS");
                    cmd.Parameters.Add(pValceValue);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetSolarFactor - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        // Dal per eseguire la query di selezione dell'id struttura
        public static string GetIdStruct(string jobName, string structLabel)
        {
            // Returns column 0 of the last row matching @JobName and @StructLabel, or an empty
            // string when there is none.
            string ret = "";
            try
            {
                // istanziazione connessione
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // settaggio connessione
                    conn.ConnectionString = m_connectionString;
                    // apertura connessione
                    conn.Open();
                    // istanziazione comando
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    // impostazione proprietà comando
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_ID_STRUCT");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pName);
                    DbParameter pTtLabel = DataAccessHelper.CreateParameter(cmd, "@StructLabel", structLabel);
                    cmd.Parameters.Add(pTtLabel);
                    // esecuzione query
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetIdStruct - " + ex.Message);
                throw ex1;
            }

            return ret;
        }

        public static List<String> GetJobStructLabels(string jobName)
        {

            // Collects column 0 of every row in the order the query returns them. Duplicates are
            // kept, and no rows give an empty list rather than null.
            List<String> lstRet = new List<String>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_STRUCT_LABELS");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@JobName", jobName);
                    cmd.Parameters.Add(pName);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            lstRet.Add(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobStructLabels - " + ex.Message);
                throw ex1;
            }

            return lstRet;
        }

        // Dal per eseguire la query di selezione delle informazioni ce della commessa
        #region === DAL GET JOB_CE_INFO ===
        public static List<GetJobCeInfoObj> GetJobCeInfo(string Commessa, string ListLabel)
        {
            // Returns one GetJobCeInfoObj per distinct label in column 5, limited to the labels
            // named in ListLabel. Later rows for a label already in the list only extend its
            // certificate-number and laboratory fields.
            List<GetJobCeInfoObj> ls = new List<GetJobCeInfoObj>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_CE_INFO");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Commessa", Commessa);
                    cmd.Parameters.Add(pName);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    // ListLabel is split on the vertical-tab character U+000B. A null ListLabel
                    // throws here and is reported through the wrapped exception; an empty one
                    // yields a single empty entry.
                    char[] delimiterChars = { '\u000B' };
                    string[] SingleListLabel = ListLabel.Split(delimiterChars);
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // The lambda reads dbReader[5] when Find runs, so it compares each
                            // stored Label with the current row's column 5 text.
                            GetJobCeInfoObj gjceiobj = ls.Find(x => x.Label == dbReader[5].ToString());
                            if (gjceiobj == null)
                            {
                                GetJobCeInfoObj obj = new GetJobCeInfoObj();
                                obj.DataCreazione = GetEncodedString(dbReader[0].ToString());
                                obj.NumCertificato = GetEncodedString(dbReader[1].ToString());
                                obj.Laboratorio = GetEncodedString(dbReader[2].ToString());
                                obj.TipoApertura = GetEncodedString(dbReader[3].ToString());
                                obj.Voce = GetEncodedString(dbReader[4].ToString());
                                obj.Label = GetEncodedString(dbReader[5].ToString());
                                obj.StatoCommStrId = GetEncodedString(dbReader[6].ToString());
                                obj.Fpc = GetEncodedString(dbReader[7].ToString());
                                obj.Descrizione = GetEncodedString(dbReader[8].ToString());
                                // Membership uses Array.IndexOf, which is an exact, case-sensitive
                                // match against the split labels. A row whose label is not listed
                                // builds an object that is then dropped. Because that object never
                                // enters ls, every further row with the same label builds and
                                // drops another one.
                                if (Array.IndexOf(SingleListLabel, GetEncodedString(dbReader[5].ToString())) >= 0)
                                {
                                    ls.Add(obj);
                                }
                            }
                            else
                            {
                                // Example: ListLabel A, with rows (c1, lab1, label A) and (c2,
                                // lab2, label A), yields one entry whose NumCertificato is c1,c2
                                // and Laboratorio is lab1,lab2. Its other fields come from the
                                // first row only, and repeated certificate numbers are not
                                // collapsed.
                                gjceiobj.NumCertificato = gjceiobj.NumCertificato + "," + GetEncodedString(dbReader[1].ToString());
                                gjceiobj.Laboratorio = gjceiobj.Laboratorio + "," + GetEncodedString(dbReader[2].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobCeInfo - " + ex.Message);
                throw ex1;
            }

            return ls;
        }
        #endregion

        // Dal per eseguire la query di selezione del collaudatore della commessa
        #region === DAL GET COLLAB_JOB ===
        public static GetPersonJobObj GetCollabJob(string Commessa)
        {
            // Returns IdPers and RagSoc from the rows matched by @Nome. When none match, it
            // returns a new GetPersonJobObj with constructor defaults.
            GetPersonJobObj ret = new GetPersonJobObj();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_COLLAB_JOB");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", Commessa);
                    cmd.Parameters.Add(pName);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Each matching row overwrites both fields, so IdPers and RagSoc come
                            // from the same row, the last one read.
                            ret.IdPers = dbReader[0].ToString();
                            ret.RagSoc = GetEncodedString(dbReader[1].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetCollabJob - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione del posatore della commessa
        #region === DAL GET POSAT_JOB ===
        public static GetPersonJobObj GetPosatJob(string Commessa)
        {
            // Same mapping as GetCollabJob, but against GET_POSAT_JOB: column 0 is stored as
            // returned and column 1 through GetEncodedString.
            GetPersonJobObj ret = new GetPersonJobObj();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_POSAT_JOB");
                    cmd.Connection = conn;
                    DbParameter pName = DataAccessHelper.CreateParameter(cmd, "@Nome", Commessa);
                    cmd.Parameters.Add(pName);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret.IdPers = dbReader[0].ToString();
                            ret.RagSoc = GetEncodedString(dbReader[1].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetPosatJob - " + ex.Message);
                throw ex1;
            }

            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione delle informazioni di una struttura della commessa
        #region === DAL GET STRUCT_INFO ===
        public static StatoCommesseStruttureObj GetStructInfo(string JobName, string StructLabel)
        {
            // Hands row mapping to getStatoCommesseStruttureObjFromDBReader, so the column layout
            // is decided there. When several rows match, the last one's result replaces ret; with
            // no match, a default StatoCommesseStruttureObj is returned.
            StatoCommesseStruttureObj ret = new StatoCommesseStruttureObj();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_STRUCT_INFO");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", JobName);
                    cmd.Parameters.Add(pJobName);
                    DbParameter pStructLabel = DataAccessHelper.CreateParameter(cmd, "@StructLabel", StructLabel);
                    cmd.Parameters.Add(pStructLabel);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = getStatoCommesseStruttureObjFromDBReader(dbReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetStructInfo - " + ex.Message);
                throw ex1;
            }
            return ret;
        }
        #endregion

        // Dal per eseguire la query di selezione delle informazioni di tutte le strutture della commessa
        #region === DAL GET_JOB_ALL_STRUCT_INFO ===
        public static List<StatoCommesseStruttureObj> GetJobAllStructInfo(string JobName)
        {
            // Maps every row of GET_JOB_ALL_STRUCT_INFO through the same helper as GetStructInfo,
            // so both queries must produce the column layout that helper reads. No rows give an
            // empty list.
            List<StatoCommesseStruttureObj> lstRet = new List<StatoCommesseStruttureObj>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml((m_queriesXmlPath + "JOBCS.XML"), "GET_JOB_ALL_STRUCT_INFO");
                    cmd.Connection = conn;
                    DbParameter pJobName = DataAccessHelper.CreateParameter(cmd, "@JobName", JobName);
                    cmd.Parameters.Add(pJobName);
                    DbDataReader dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // The helper builds a new object per row, so list entries are distinct.
                            StatoCommesseStruttureObj obj = getStatoCommesseStruttureObjFromDBReader(dbReader);
                            lstRet.Add(obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex1 = new Exception("GetJobAllStructInfo - " + ex.Message);
                throw ex1;
            }
            return lstRet;
        }
        #endregion
    }
}
