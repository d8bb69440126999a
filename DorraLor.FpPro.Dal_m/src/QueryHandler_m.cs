/*
 * Reads and writes job, customer, collaborator and structure records in the partial QueryHandler
 * class. The SQL text is looked up by key in JOBCS.XML, and the provider factory, connection
 * string and queries path are static members of that class. Most methods follow one path: open a
 * new connection, fetch the command text, bind named parameters with
 * DataAccessHelper.CreateParameter, then either copy result columns by ordinal (many text columns
 * pass through GetEncodedString) or run a non-query. Any exception is rethrown as a plain
 * Exception whose message starts with a label. GetAndUpdateJobNameDOP chains other calls: it reads
 * a job's code, reads and advances a yearly counter, then writes the new code back to the job.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        /// <summary>
        /// Returns the first column of the last row that GET_SERIEPROFILI_ITEM yields for the
        /// structure id, passed through GetEncodedString. With no rows the result stays empty. A
        /// NULL column also ends up empty before encoding, because DBNull's ToString returns an
        /// empty string.
        /// </summary>
        public static string GetSerieProfiliItem(string StructId)
        {
            // Starts as an empty string, so an unmatched id returns "" rather than null.
            string ret = "";

            try
            {
                // A new connection is made for each call, and the using block disposes it on
                // normal exit and on exception alike.
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    // The SQL is not in the code: GetSQLFromXml is given JOBCS.XML under
                    // m_queriesXmlPath and the key GET_SERIEPROFILI_ITEM. The column order and
                    // parameter names used here must match that entry.
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_SERIEPROFILI_ITEM");
                    dbCmd.Connection = dbCon;
                    // The name @idStruct must match the placeholder in the XML query text, and the
                    // id is passed on exactly as given.
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@idStruct", StructId);
                    dbCmd.Parameters.Add(param);
                    // The reader is consumed inside the using block, while the connection is still
                    // open.
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        // Each row overwrites ret, so when several rows come back only the last
                        // row's value is returned.
                        while (dbReader.Read())
                        {
                            ret = GetEncodedString(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                // Only the original message text survives, with a label in front. The original
                // exception type and stack trace are not attached, so callers can only catch
                // Exception.
                Exception e = new Exception("GetIdStruct - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Looks up one customer by ragsoc through GET_CLIENTI_INFO and copies the 26 result
        /// columns, ordinals 0 to 25, into a ClientiObj.
        /// </summary>
        public static ClientiObj GetClientiInfo(string ragsoc)
        {
            // Created before the query, so a non-null object is returned even when nothing
            // matches; its properties then keep the defaults ClientiObj gives them.
            ClientiObj info = new ClientiObj();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_CLIENTI_INFO");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@ragsoc", ragsoc);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        // If several rows match, each one overwrites every property, leaving the
                        // last row's values.
                        while (dbReader.Read())
                        {
                            // Every ordinal depends on the column order of the GET_CLIENTI_INFO
                            // select: adding or moving a column in the query shifts every later
                            // assignment. Text fields go through GetEncodedString, while codes,
                            // phone numbers and the discount are copied raw.
                            info.PkId = dbReader[0].ToString();
                            info.ConfigPrevId = dbReader[1].ToString();
                            info.RagSoc = GetEncodedString(dbReader[2].ToString());
                            info.Riferimento = GetEncodedString(dbReader[3].ToString());
                            info.Indirizzo = GetEncodedString(dbReader[4].ToString());
                            info.CAP = dbReader[5].ToString();
                            info.Citta = GetEncodedString(dbReader[6].ToString());
                            info.Prov = GetEncodedString(dbReader[7].ToString());
                            info.Stato = GetEncodedString(dbReader[8].ToString());
                            info.Tel = dbReader[9].ToString();
                            info.Fax = dbReader[10].ToString();
                            info.PartIva = dbReader[11].ToString();
                            info.Pagamento = GetEncodedString(dbReader[12].ToString());
                            info.BancaAppoggio = GetEncodedString(dbReader[13].ToString());
                            info.CodFiscale = dbReader[14].ToString();
                            info.CodPagamento = dbReader[15].ToString();
                            info.Sconto = dbReader[16].ToString();
                            info.CodBanca = dbReader[17].ToString();
                            info.Note = GetEncodedString(dbReader[18].ToString());
                            // From ordinal 19 on, this layout differs from GetCollaboratoriInfo:
                            // here 19 to 23 are ConfigPrev, Codice, Cell, Titolo and E_Mail, and
                            // 24 and 25 are Abi and Cab.
                            info.ConfigPrev = dbReader[19].ToString();
                            info.Codice = dbReader[20].ToString();
                            info.Cell = dbReader[21].ToString();
                            info.Titolo = GetEncodedString(dbReader[22].ToString());
                            info.E_Mail = GetEncodedString(dbReader[23].ToString());
                            info.Abi = dbReader[24].ToString();
                            info.Cab = dbReader[25].ToString();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetClientiInfo - " + excp.Message);
                throw e;
            }
            return info;
        }
        /// <summary>
        /// Same shape as GetClientiInfo but runs GET_COLLABORATORI_INFO, with a different column
        /// order and more fields passed through GetEncodedString. The two mappings are therefore
        /// not interchangeable.
        /// </summary>
        public static ClientiObj GetCollaboratoriInfo(string ragsoc)
        {
            ClientiObj info = new ClientiObj();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_COLLABORATORI_INFO");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@ragsoc", ragsoc);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            info.PkId = dbReader[0].ToString();
                            info.ConfigPrevId = dbReader[1].ToString();
                            info.RagSoc = GetEncodedString(dbReader[2].ToString());
                            info.Riferimento = GetEncodedString(dbReader[3].ToString());
                            info.Indirizzo = GetEncodedString(dbReader[4].ToString());
                            // CAP goes through GetEncodedString here, unlike the customer mapping,
                            // and so do CodFiscale and CodBanca below.
                            info.CAP = GetEncodedString(dbReader[5].ToString());
                            info.Citta = GetEncodedString(dbReader[6].ToString());
                            info.Prov = GetEncodedString(dbReader[7].ToString());
                            info.Stato = GetEncodedString(dbReader[8].ToString());
                            info.Tel = dbReader[9].ToString();
                            info.Fax = dbReader[10].ToString();
                            info.PartIva = dbReader[11].ToString();
                            info.Pagamento = GetEncodedString(dbReader[12].ToString());
                            info.BancaAppoggio = GetEncodedString(dbReader[13].ToString());
                            info.CodFiscale = GetEncodedString(dbReader[14].ToString());
                            info.CodPagamento = dbReader[15].ToString();
                            info.Sconto = dbReader[16].ToString();
                            info.CodBanca = GetEncodedString(dbReader[17].ToString());
                            info.Note = GetEncodedString(dbReader[18].ToString());
                            // In this query Abi is at 19 and Cab at 21, around ConfigPrev at 20;
                            // Codice, Cell, Titolo and E_Mail follow at 22 to 25.
                            info.Abi = dbReader[19].ToString();
                            info.ConfigPrev = dbReader[20].ToString();
                            info.Cab = dbReader[21].ToString();
                            info.Codice = dbReader[22].ToString();
                            info.Cell = dbReader[23].ToString();
                            info.Titolo = GetEncodedString(dbReader[24].ToString());
                            info.E_Mail = GetEncodedString(dbReader[25].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetClientiInfo - " + excp.Message);
                throw e;
            }
            return info;
        }
        /// <summary>
        /// Returns the raw first column of the last GET_VOCE_ITEM row for the structure, or "" when
        /// there is none. Unlike GetSerieProfiliItem, no GetEncodedString is applied.
        /// </summary>
        public static string GetVoceItem(string StructId)
        {
            string ret = "";

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_VOCE_ITEM");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@idStruct", StructId);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetVoceItem - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Same pattern as GetVoceItem, using GET_QTY_ITEM. The quantity comes back as text, so any
        /// numeric parsing is left to the caller.
        /// </summary>
        public static string GetQtyItem(string StructId)
        {
            string ret = "";

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_QTY_ITEM");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@idStruct", StructId);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A NULL quantity becomes "", the same value returned when no row
                            // exists.
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetQtyItem - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Flattens the first two columns of each row into one list in row order: rows (A0, A1) and
        /// (B0, B1) give [A0, A1, B0, B1]. The count is always even, so a reader steps through it
        /// in pairs. With no rows the list is empty, not null.
        /// </summary>
        public static List<string> GetWHItem(string StructId)
        {
            List<string> ret = new List<string>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_WH_ITEM");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@idStruct", StructId);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Column 0 is added before column 1 for every row, and this order is
                            // what gives each pair its meaning in the flat list.
                            ret.Add(dbReader[0].ToString());
                            ret.Add(dbReader[1].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetWHItem - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Reads the value stored for the job named jobName through GET_ETIC_ANFIT and encodes it
        /// with GetEncodedString. Returns "" when no row matches or the column is NULL.
        /// </summary>
        public static string GetEtichettaAnfit(string jobName)
        {
            string ret = "";

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_ETIC_ANFIT");
                    dbCmd.Connection = dbCon;
                    // The job is identified by its name under @Nome, the same key used by the job
                    // update methods below.
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@Nome", jobName);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = GetEncodedString(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetEtichettaAnfit - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Writes value for the job jobName through UPDATE_ETIC_ANFIT. The method returns normally
        /// however many rows the statement changes, including none.
        /// </summary>
        public static void UpdateEtichettaAnfit(string jobName, string value)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_ETIC_ANFIT");
                    dbCmd.Connection = dbCon;

                    // If the provider binds parameters by position rather than by name, this Add
                    // order (@Value, then @Nome) must match the placeholder order in the XML query
                    // text.
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", jobName);
                    dbCmd.Parameters.Add(p1);

                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateEtichettaAnfit - " + excp.Message);
                throw e;
            }
        }
        public static void UpdateJobGUID(string JobGuid, string jobName)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOBGUID");
                    dbCmd.Connection = dbCon;

                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", JobGuid);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", jobName);
                    dbCmd.Parameters.Add(p1);

                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateJobGUID - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Writes the code Value onto the job NomeCommessa through UPDATE_JOB_NUMDOP.
        /// GetAndUpdateJobNameDOP calls this as its last step, after the yearly counter has been
        /// advanced.
        /// </summary>
        public static void UpdateJobNumDop(string Value, string NomeCommessa)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_NUMDOP");
                    dbCmd.Connection = dbCon;
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", Value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(p1);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateDopCE - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Returns the job's existing declaration-of-performance code if it has one; otherwise
        /// takes the next yearly progressive, advances the stored counter and writes the new code
        /// onto the job. As in the other methods, a failure here is wrapped and rethrown.
        /// </summary>
        public static string GetAndUpdateJobNameDOP(string nomecommessa)
        {
            string ret = string.Empty;
            DopCeObj DopValue;
            try
            {
                // An existing code takes precedence: if GetJobNumDop returns text, none of the
                // counter logic runs and the stored code is returned unchanged, so repeated calls
                // for the same job give the same code.
                ret = GetJobNumDop(nomecommessa);
                if (string.IsNullOrEmpty(ret))
                {
                    // The counter is read for the current four-digit year taken from DateTime.Now,
                    // so each year has its own progressive.
                    DopValue = GetDopCe((DateTime.Now.ToString("yyyy")));
                    // When both fields are empty there is no counter for this year: the first
                    // progressive is 00001, and a counter row holding that value is inserted
                    // before it is advanced below.
                    if (string.IsNullOrEmpty(DopValue.Anno) && string.IsNullOrEmpty(DopValue.ProgressivoCertPrest))
                    {
                        // Example: with no counter for this year, ret becomes "00001" and the
                        // insert stores "00001". The increment then writes "00002", so the next
                        // job to call this gets 00002.
                        ret = string.Format("{0:00000}", 1);
                        InsertValueDopCe((DateTime.Now.ToString("yyyy")), ret);
                    }
                    else
                    {
                        // Otherwise the stored progressive is reformatted to five digits, so "42"
                        // becomes "00042". It must parse as an integer, or Convert.ToInt32 throws
                        // and the whole call fails through the catch. Values above 99999 keep all
                        // their digits, because the 00000 format only pads.
                        ret = string.Format("{0:00000}", Convert.ToInt32(DopValue.ProgressivoCertPrest));
                    }
                    // The counter is advanced from the value just issued, so the stored
                    // progressive is always the next one to hand out: issuing 00042 stores 00043.
                    string progressivocert = string.Format("{0:00000}", (Convert.ToInt32(ret) + 1));
                    UpdateDopCE(progressivocert, DateTime.Now.ToString("yyyy"));
                    // The final code is the progressive, then "-CPR-", then today's date as
                    // yyyy-MM-dd. Writing it onto the job next is what makes later calls return
                    // early with this same code.
                    ret = ret + "-CPR-" + (DateTime.Now.ToString("yyyy-MM-dd"));
                    UpdateJobNumDop(ret, nomecommessa);
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetAndUpdateJobNameDOP - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Lists every GET_CLIENTI row as an id and name pair, in the order the query returns them.
        /// The name passes through GetEncodedString and the id does not; with no rows the list is
        /// empty.
        /// </summary>
        public static List<GetPersonJobObj> GetClienti()
        {
            List<GetPersonJobObj> ret = new List<GetPersonJobObj>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_CLIENTI");
                    dbCmd.Connection = dbCon;
                    // No parameters are bound, so the query is expected to take none.
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A new object per row keeps list entries independent; reusing one
                            // instance would make every entry show the last row.
                            GetPersonJobObj info = new GetPersonJobObj();
                            info.IdPers = dbReader[0].ToString();
                            info.RagSoc = GetEncodedString(dbReader[1].ToString());
                            ret.Add(info);
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetClienti - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Finds the customer linked to the job named Commessa through GET_JOB_INFO_CLIENTE.
        /// Returns an empty GetPersonJobObj, not null, when nothing matches, and the last row's
        /// values when several match.
        /// </summary>
        public static GetPersonJobObj GetClientiJob(string Commessa)
        {
            GetPersonJobObj retObj = new GetPersonJobObj();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_INFO_CLIENTE");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@Nome", Commessa);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            retObj.IdPers = dbReader[0].ToString();
                            retObj.RagSoc = GetEncodedString(dbReader[1].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetClientiJob - " + excp.Message);
                throw e;
            }
            return retObj;
        }
        /// <summary>
        /// Same shape as GetClienti, reading id and encoded name pairs from GET_COLLABORATORI.
        /// </summary>
        public static List<GetPersonJobObj> GetCollaboratori()
        {
            List<GetPersonJobObj> ret = new List<GetPersonJobObj>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_COLLABORATORI");
                    dbCmd.Connection = dbCon;
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            GetPersonJobObj info = new GetPersonJobObj();
                            info.IdPers = dbReader[0].ToString();
                            info.RagSoc = GetEncodedString(dbReader[1].ToString());
                            ret.Add(info);
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetCollaboratori - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Returns the first column of GET_SEPARA_PROFILI_COMMESSA as an integer, with the last row
        /// winning.
        /// </summary>
        public static int GetSeparaProfili(string jobname)
        {
            // The default of 1 is returned when the query yields no rows.
            int retVal = 1;

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_SEPARA_PROFILI_COMMESSA");
                    dbCmd.Connection = dbCon;

                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@jobname", jobname);
                    dbCmd.Parameters.Add(param);
                    // The same job name is bound again as @jobname1, so the query text can refer
                    // to it under two names.
                    DbParameter param1 = DataAccessHelper.CreateParameter(dbCmd, "@jobname1", jobname);
                    dbCmd.Parameters.Add(param1);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // The value is parsed as a 16-bit number, then widened to int. An
                            // empty string (as from a NULL column) throws FormatException, and
                            // anything outside -32768 to 32767 throws OverflowException; both
                            // surface through the catch.
                            retVal = Convert.ToInt16(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetSeparaProfili - " + excp.Message);
                throw e;
            }
            return retVal;
        }
        /// <summary>
        /// Updates the text, quantity, width and height of the structure item itemId through
        /// UPDATE_VOCE_INFO_STRUTTURA. Every value is passed as a string, so any conversion to
        /// numeric columns is left to the provider and database.
        /// </summary>
        public static void UpdateVoceInfoStruttura(string voce, string qty, string width, string height, string itemId)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_VOCE_INFO_STRUTTURA");
                    dbCmd.Connection = dbCon;
                    // Parameters are added in the order voce, qty, width, height, itemId. The
                    // variable numbering does not follow that order; for a provider that binds by
                    // position, the Add order is what counts.
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@voce", voce);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p3 = DataAccessHelper.CreateParameter(dbCmd, "@qty", qty);
                    dbCmd.Parameters.Add(p3);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@width", width);
                    dbCmd.Parameters.Add(p1);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCmd, "@height", height);
                    dbCmd.Parameters.Add(p2);
                    DbParameter p4 = DataAccessHelper.CreateParameter(dbCmd, "@itemId", itemId);
                    dbCmd.Parameters.Add(p4);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateVoceInfoStruttura - " + excp.Message);
                throw e;
            }
        }
        public static void UpdateJobCollaboratore(string Value, string NomeCommessa)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_COLLABORATORE");
                    dbCmd.Connection = dbCon;
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", Value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(p1);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateJobCollaboratore - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Works like UpdateJobCollaboratore but runs UPDATE_JOB_POSATORE.
        /// </summary>
        public static void UpdateJobPosatore(string Value, string NomeCommessa)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_POSATORE");
                    dbCmd.Connection = dbCon;
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", Value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(p1);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateJobPosatore - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Writes a date onto the job NomeCommessa using one of two queries. If GetJobUniqueID
        /// returns a non-empty id, UPDATE_JOB_ORDERDATACONS is used; otherwise
        /// UPDATE_JOB_PREVDATACONS.
        /// </summary>
        public static void UpdateJobDataCons(string Value, string NomeCommessa)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    string ID = "";
                    bool isOrdConf = false;
                    // The id lookup runs before this method opens its connection. A null or empty
                    // result sends the update down the PREVDATACONS branch.
                    ID = GetJobUniqueID(NomeCommessa);
                    if (!string.IsNullOrEmpty(ID))
                    {
                        isOrdConf = true;
                    }

                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    if (isOrdConf)
                        dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_ORDERDATACONS");
                    else
                        dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_PREVDATACONS");
                    dbCmd.Connection = dbCon;
                    // Convert.ToDateTime uses the current culture, so the expected day and month
                    // order in Value depends on the machine's settings. A null string gives
                    // DateTime.MinValue, and unparseable text throws FormatException, which the
                    // catch wraps.
                    DateTime date_value = Convert.ToDateTime(Value);
                    // Unlike the other update methods, this parameter carries a DateTime rather
                    // than the caller's string.
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", date_value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(p1);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateJobDataCons - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Links the job NomeCommessa to the customer given in Value through UPDATE_JOB_CLIENTE,
        /// bound like the other job updates.
        /// </summary>
        public static void UpdateJobCliente(string Value, string NomeCommessa)
        {
            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "UPDATE_JOB_CLIENTE");
                    dbCmd.Connection = dbCon;
                    DbParameter p0 = DataAccessHelper.CreateParameter(dbCmd, "@Value", Value);
                    dbCmd.Parameters.Add(p0);
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(p1);
                    int imod = dbCmd.ExecuteNonQuery();
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("UpdateJobCliente - " + excp.Message);
                throw e;
            }
        }
        /// <summary>
        /// Returns the raw first column of GET_JOB_IFC_FILE for the named job, with the last row
        /// winning. Returns "" when there is none, and no GetEncodedString is applied.
        /// </summary>
        public static string GetJobIfcFile(string NomeCommessa)
        {
            string ret = "";

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_IFC_FILE");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@Nome", NomeCommessa);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret = dbReader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetJobIfcFile - " + excp.Message);
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// Collects the first column of every GET_JOBNAME_EXP_IFC row, binding no parameters. The
        /// list keeps the query's row order, including any repeated values.
        /// </summary>
        public static List<string> GetJobNameExpIFC()
        {
            List<string> ret = new List<string>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOBNAME_EXP_IFC");
                    dbCmd.Connection = dbCon;
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret.Add(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetJobNameExpIFC - " + excp.Message);
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// Returns the first column of every row that GET_JOB_FROM_IFC__NAME yields for the file
        /// name, so one file name can map to several entries. The result is an empty list when none
        /// match.
        /// </summary>
        public static List<string> GetJobFromIFCName(string NomeFile)
        {
            List<string> ret = new List<string>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    // The key contains a double underscore, and this exact text is what gets
                    // looked up in JOBCS.XML.
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_FROM_IFC__NAME");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@NomeFile", NomeFile);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret.Add(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetJobFromIFCName - " + excp.Message);
                throw e;
            }

            return ret;
        }
        public static List<string> GetJobStructIfcIDs(string jobName)
        {
            List<string> ret = new List<string>();

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_STRUCT_IFCIDS");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@JobName", jobName);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            ret.Add(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetJobStructIfcIDs - " + excp.Message);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Returns the AnnoArchiviazione value of the first matching row as an int.
        /// </summary>
        public static int GetAnnoArchiviazioneCommessa(string nomeCommessa)
        {
            // Zero is the result when no row matches.
            int ret = 0;

            try
            {
                using (DbConnection dbCon = m_dbProvider.CreateConnection())
                {
                    dbCon.ConnectionString = m_connectionString;
                    dbCon.Open();
                    DbCommand dbCmd = m_dbProvider.CreateCommand();
                    dbCmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_ANNOARCHIVIAZIONE");
                    dbCmd.Connection = dbCon;
                    DbParameter param = DataAccessHelper.CreateParameter(dbCmd, "@NomeCommessa", nomeCommessa);
                    dbCmd.Parameters.Add(param);
                    DbDataReader dbReader = dbCmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        // Unlike the other readers, this takes only the first row (if rather than
                        // while) and reads the column by name, so the query must expose a column
                        // with that exact name. Any extra rows are ignored.
                        if (dbReader.Read())
                            ret = Convert.ToInt32(dbReader["AnnoArchiviazione"]);
                    }
                }
            }
            catch (Exception excp)
            {
                Exception e = new Exception("GetAnnoArchiviazioneCommessa - " + excp.Message);
                throw e;
            }

            return ret;
        }
        /// <summary>
        /// Maps the current row of a reader supplied by the caller into a
        /// StatoCommesseStruttureObj. It neither calls Read nor closes the reader, so the caller
        /// must first position it on a row and remains responsible for disposing it.
        /// </summary>
        public static StatoCommesseStruttureObj getStatoCommesseStruttureObjFromDBReader(DbDataReader dbReader)
        {
            StatoCommesseStruttureObj retObj = new StatoCommesseStruttureObj();

            try
            {
                // Expects 25 columns, at ordinals 0 to 24, in this order. A reader with fewer
                // columns throws at the first missing ordinal, and the error is wrapped with this
                // method's label.
                retObj.PkId = dbReader[0].ToString();
                retObj.StatoCommesseId = dbReader[1].ToString();
                retObj.Label = GetEncodedString(dbReader[2].ToString());
                retObj.Prezzo = dbReader[3].ToString();
                retObj.NumeroPorte = dbReader[4].ToString();
                retObj.NumeroFinestre = dbReader[5].ToString();
                retObj.NumeroJoint = dbReader[6].ToString();
                // SerieProfili, SeriePannelli, SerieVetri and the other descriptive fields go
                // through GetEncodedString. Ids, counts, price, quantity and dimensions are copied
                // as raw strings.
                retObj.SerieProfili = GetEncodedString(dbReader[7].ToString());
                retObj.SeriePannelli = GetEncodedString(dbReader[8].ToString());
                retObj.SerieVetri = GetEncodedString(dbReader[9].ToString());
                retObj.TipoStruttura = dbReader[10].ToString();
                retObj.StrOrigine = GetEncodedString(dbReader[11].ToString());
                retObj.NumCertificato = GetEncodedString(dbReader[12].ToString());
                retObj.Laboratorio = GetEncodedString(dbReader[13].ToString());
                retObj.TipoApertura = GetEncodedString(dbReader[14].ToString());
                retObj.Voce = dbReader[15].ToString();
                retObj.TipoAperturaCertificato = GetEncodedString(dbReader[16].ToString());
                retObj.Descrizione = GetEncodedString(dbReader[17].ToString());
                retObj.Fpc = GetEncodedString(dbReader[18].ToString());
                retObj.FlussoProduttivo = GetEncodedString(dbReader[19].ToString());
                retObj.Ubicazione = GetEncodedString(dbReader[20].ToString());
                // Quantity, width and height stay as text here; any numeric checks are left to
                // whoever uses the object.
                retObj.Quantita = dbReader[21].ToString();
                retObj.Larghezza = dbReader[22].ToString();
                retObj.Altezza = dbReader[23].ToString();
                // IfcID, at ordinal 24, is encoded, unlike the row id at ordinal 0.
                retObj.IfcID = GetEncodedString(dbReader[24].ToString());
            }
            catch (Exception excp)
            {
                Exception e = new Exception("getStatoCommesseStruttureObjFromDBReader - " + excp.Message);
                throw e;
            }
            return retObj;
        }
    }
}
