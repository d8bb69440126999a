/*
 * Runs a set of database reads and writes whose SQL text is stored under named keys in
 * DOCCECS.XML, one public static method per key. Every method takes the same path: it opens a new
 * connection from the shared static m_dbProvider and m_connectionString, loads the statement with
 * GetSQLFromXml from m_queriesXmlPath, binds its string arguments as named parameters through
 * DataAccessHelper.CreateParameter, executes, and closes the connection. Those three static fields
 * must be set before any method here is called. Readers map columns by position, passing selected
 * text columns through GetEncodedString. Methods returning one object or string keep the last row
 * read, and list readers add entries in reader order. Any failure is rethrown as a plain Exception
 * whose message is a name prefix, a dash and the original message.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FppLogManager;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        #region del_iit_all_values_item_ce

        /// <summary>
        ///   Del_IIT_ALL_VALUES_ITEM_CE
        /// </summary>
        public static void DelIttAllValuesItemCE(string id)
        {
            // Runs DEL_IIT_ALL_VALUES_ITEM_CE with @id as its only binding. Which rows are removed
            // is decided by the XML statement alone. The method returns nothing, so a call that
            // matches no rows completes exactly like one that matches many.
            try
            {
                // A new connection is built on each call. The using block disposes it even when a
                // later step throws, so the connection is released on the exception path too.
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    // The connection string must be assigned before Open is called. Every method
                    // in this class repeats this pair of steps.
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    // The path is a plain concatenation, so m_queriesXmlPath must end with its own
                    // separator. A value of "Queries\" gives "Queries\DOCCECS.XML", while
                    // "Queries" would give "QueriesDOCCECS.XML". The XML is read again on every
                    // call.
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"DEL_IIT_ALL_VALUES_ITEM_CE");
                    m_dbCommand.Connection = dbConnection;
                    // The name "@id" must match the placeholder written in the XML statement. The
                    // string argument is handed to the helper as received.
                    DbParameter idPar = DataAccessHelper.CreateParameter(m_dbCommand, "@id", id);
                    m_dbCommand.Parameters.Add(idPar);

                    // The returned row count is not read, so zero affected rows is not
                    // distinguished from success.
                    m_dbCommand.ExecuteNonQuery();
                    // This explicit Close ends the normal path. On the exception path, the using
                    // block's Dispose closes the connection instead.
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // The new exception carries only the text "DelIttAllValuesItemCE - " plus the
                // original message. The original exception is not attached as an inner exception,
                // so its type and stack trace do not reach the caller.
                Exception m_ToThrow = new Exception("DelIttAllValuesItemCE - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region insert_iit_value_job_ce

        /// <summary>
        ///   INSERT_IIT_VALUE_JOB_CE
        /// </summary>
        public static void InsertIttValueJobCe(string id, string tt, string ttvalurouded, string viene_da_ce)
        {
            // Inserts one row through INSERT_IIT_VALUE_JOB_CE from four strings bound as @id, @tt,
            // @ttvalurouded and @viene_da_ce. Placeholders are matched by name, so each spelling
            // here must equal the one in DOCCECS.XML, including @ttvalurouded.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"INSERT_IIT_VALUE_JOB_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter idPar = DataAccessHelper.CreateParameter(m_dbCommand, "@id", id);
                    m_dbCommand.Parameters.Add(idPar);
                    DbParameter ttPar = DataAccessHelper.CreateParameter(m_dbCommand, "@tt", tt);
                    m_dbCommand.Parameters.Add(ttPar);
                    // The local variable's spelling differs from the parameter name. Only the
                    // string "@ttvalurouded" reaches the SQL, so that string is the one that must
                    // match the XML placeholder.
                    DbParameter ttvalurounded = DataAccessHelper.CreateParameter(m_dbCommand, "@ttvalurouded", ttvalurouded);
                    m_dbCommand.Parameters.Add(ttvalurounded);
                    DbParameter viene_da_cePar = DataAccessHelper.CreateParameter(m_dbCommand, "@viene_da_ce", viene_da_ce);
                    m_dbCommand.Parameters.Add(viene_da_cePar);

                    // An insert that the database rejects, for example on a constraint, surfaces
                    // from this call and is rewrapped by the catch below.
                    m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // The message prefix names this method, and callers catching a plain Exception can
                // tell failures apart only by that text.
                Exception m_ToThrow = new Exception("InsertIttValueJobCe - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region update_iit_value_job_ce

        /// <summary>
        ///   UPDATE_IIT_VALUE_JOB_CE
        /// </summary>
        public static void UpdateIttValueJobCE(string Value, string provaId)
        {
            // Writes Value against provaId through UPDATE_IIT_VALUE_JOB_CE. The method returns
            // normally however many rows change, including none, so a provaId with no matching row
            // gives no signal to the caller.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"UPDATE_IIT_VALUE_JOB_CE");
                    m_dbCommand.Connection = dbConnection;
                    // The argument Value is bound as "@Value" and provaId as "@provaId". Both
                    // names must exist in the UPDATE_IIT_VALUE_JOB_CE text.
                    DbParameter ValPar = DataAccessHelper.CreateParameter(m_dbCommand, "@Value", Value);
                    m_dbCommand.Parameters.Add(ValPar);
                    DbParameter provaIdPar = DataAccessHelper.CreateParameter(m_dbCommand, "@provaId", provaId);
                    m_dbCommand.Parameters.Add(provaIdPar);

                    // The affected-row count lands in a local that nothing reads, so the caller
                    // learns nothing about how many rows changed.
                    int affected = m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("UpdateIttValueJobCE - " + m_e.Message);
                // The rethrown exception carries the "UpdateIttValueJobCE - " prefix and only the
                // original message text.
                throw m_ToThrow;
            }
        }

        #endregion

        #region get_iit_include_ce

        /// <summary>
        ///   GET_IIT_INCLUDE_CE
        /// </summary>
        public static List<ProvaIttObj> GetIttIncludeCe(string ProveIttEcluse, string dichval)
        {

            // The list is created before the try, so when the query yields no rows the caller gets
            // an empty list rather than null.
            List<ProvaIttObj> listOfProvaIttObj = new List<ProvaIttObj>();
            // Runs GET_IIT_INCLUDE_CE filtered by @ProveIttEcluse and @dichval. Each row becomes
            // one ProvaIttObj built by getProvaIttObjFromDBReader.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_IIT_INCLUDE_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter ProveIttEcluseParam = DataAccessHelper.CreateParameter(m_dbCommand, "@ProveIttEcluse", ProveIttEcluse);
                    m_dbCommand.Parameters.Add(ProveIttEcluseParam);
                    DbParameter DichvalPar = DataAccessHelper.CreateParameter(m_dbCommand, "@dichval", dichval);
                    m_dbCommand.Parameters.Add(DichvalPar);

                    // The reader is consumed completely while the connection is still open,
                    // because a DbDataReader cannot be read once its connection has closed.
                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    // When there are zero rows, Read would return false on its first call anyway.
                    // With or without this check, an empty result leaves the list empty.
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Mapping is delegated to getProvaIttObjFromDBReader, so the column
                            // layout of GET_IIT_INCLUDE_CE must be the one that mapper expects.
                            ProvaIttObj m_provaIttObj = getProvaIttObjFromDBReader(m_dr);
                            //metto in elenco
                            listOfProvaIttObj.Add(m_provaIttObj);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // A failure partway through the loop throws here, and the partly filled list is
                // never returned.
                Exception m_ToThrow = new Exception("GetIttIncludeCe - " + m_e.Message);
                throw m_ToThrow;
            }

            // The caller receives either every row or an exception, never a partial list.
            return listOfProvaIttObj;
        }

        #endregion

        #region get_iit_ce_bydichiarace

        /// <summary>
        ///   GET_IIT_CE_BYDICHIARACE
        /// </summary>
        public static List<ProvaIttObj> GetIttCeByDichiaraCe(string dichval)
        {

            // Same flow as GetIttIncludeCe, but GET_IIT_CE_BYDICHIARACE is filtered by @dichval
            // alone. Zero rows give an empty list.
            List<ProvaIttObj> listOfProvaIttObj = new List<ProvaIttObj>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_IIT_CE_BYDICHIARACE");
                    m_dbCommand.Connection = dbConnection;
                    // The parameter is named "@dichval", the same name GetIttIncludeCe uses for
                    // its second filter.
                    DbParameter DichvalPar = DataAccessHelper.CreateParameter(m_dbCommand, "@dichval", dichval);
                    m_dbCommand.Parameters.Add(DichvalPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // This method shares getProvaIttObjFromDBReader with GetIttIncludeCe,
                            // so both queries must return the column layout that one mapper reads.
                            ProvaIttObj m_provaIttObj = getProvaIttObjFromDBReader(m_dr);
                            //metto in elenco
                            listOfProvaIttObj.Add(m_provaIttObj);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // Failures are reported with the "GetIttCeByDichiaraCe - " prefix and the original
                // message only.
                Exception m_ToThrow = new Exception("GetIttCeByDichiaraCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return listOfProvaIttObj;
        }

        #endregion

        #region get_val_ce_byjob

        /// <summary>
        ///   GET_VAL_CE_BYJOB
        /// </summary>
        public static StatoCommesseStruttureValCeObj GetValCeByJob(string id, string codice)
        {

            // A freshly constructed object is returned, not null, when no row matches @id and
            // @codice. Callers must inspect its fields to tell that case apart from a real row.
            StatoCommesseStruttureValCeObj m_statoCommesseStruttureValCeObj = new StatoCommesseStruttureValCeObj();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    // Loads GET_VAL_CE_BYJOB, which is filtered by the id and codice pair bound
                    // below.
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_VAL_CE_BYJOB");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter IdPar = DataAccessHelper.CreateParameter(m_dbCommand, "@id", id);
                    m_dbCommand.Parameters.Add(IdPar);
                    DbParameter CodicePar = DataAccessHelper.CreateParameter(m_dbCommand, "@codice", codice);
                    m_dbCommand.Parameters.Add(CodicePar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Each row replaces the previous result, so with several matches the
                            // last row read wins. Rows R1 then R2 leave R2's values.
                            m_statoCommesseStruttureValCeObj = getStatoCommesseStruttureValCeObjFromDBReader(m_dr);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetValCeByJob - " + m_e.Message);
                throw m_ToThrow;
            }
            // This returns either the initial empty object or the object mapped from the last row.
            return m_statoCommesseStruttureValCeObj;
        }

        #endregion


        #region get_app_ce

        /// <summary>
        ///   GET_APP_CE
        /// </summary>
        public static string GetAppCe(string NumCertificato)
        {
            // The result starts empty, so zero rows return an empty string.
            string result = string.Empty;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_APP_CE");
                    m_dbCommand.Connection = dbConnection;
                    // Binds the certificate number as "@NumCertificato". GetDescrUseCE uses a
                    // differently spelled name for a similar value.
                    DbParameter NumCertificatoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@NumCertificato", NumCertificato);
                    m_dbCommand.Parameters.Add(NumCertificatoPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Appends each row's first column, passed through GetEncodedString,
                            // followed by a comma. The trailing comma is kept, so encoded values
                            // e1 and e2 give "e1,e2," and a single value e1 gives "e1,". A NULL
                            // column becomes an empty string through DBNull.ToString before it is
                            // encoded.
                            result = result + GetEncodedString(m_dr[0].ToString()) + ",";
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetAppCe - " + m_e.Message);
                throw m_ToThrow;
            }

            // Callers splitting this string on commas get a final empty element whenever at least
            // one row was read.
            return result;
        }

        #endregion

        #region get_rules_ce

        /// <summary>
        ///   GET_RULES_CE
        /// </summary>
        public static GetRulesCeObj GetRulesCe(string numcertificato, string laboratorio, string tipoapertura)
        {
            // A new GetRulesCeObj is returned, not null, when nothing matches. In that case its
            // three fields are not assigned here.
            GetRulesCeObj m_getRulesCeObj = new GetRulesCeObj();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_RULES_CE");
                    m_dbCommand.Connection = dbConnection;
                    // Filters by certificate number, laboratory and opening type, bound as
                    // @numcertificato, @laboratorio and @tipoapertura.
                    DbParameter numcertificatoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@numcertificato", numcertificato);
                    m_dbCommand.Parameters.Add(numcertificatoPar);
                    DbParameter laboratorioPar = DataAccessHelper.CreateParameter(m_dbCommand, "@laboratorio", laboratorio);
                    m_dbCommand.Parameters.Add(laboratorioPar);
                    DbParameter tipoaperturaPar = DataAccessHelper.CreateParameter(m_dbCommand, "@tipoapertura", tipoapertura);
                    m_dbCommand.Parameters.Add(tipoaperturaPar);


                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Columns are read by position: 0 goes to NumeroAnte, 1 to DoorWin and
                            // 2, encoded, to ModelloDichiarazione. The SELECT list in GET_RULES_CE
                            // must keep this order, and with several rows the last one overwrites
                            // the earlier ones.
                            m_getRulesCeObj.NumeroAnte = m_dr[0].ToString();
                            m_getRulesCeObj.DoorWin = m_dr[1].ToString();
                            m_getRulesCeObj.ModelloDichiarazione = GetEncodedString(m_dr[2].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetRulesCe - " + m_e.Message);
                throw m_ToThrow;
            }

            // The returned object holds the last matching row or the untouched new instance.
            return m_getRulesCeObj;
        }

        #endregion

        #region get_option_item

        /// <summary>
        ///   GET_OPTION_ITEM
        /// </summary>
        public static string GetFpOptionItem(string chiave)
        {
            // Looks up one value by @chiave through GET_OPTION_ITEM. A missing key yields an empty
            // string, and a key with several rows yields the last row's value.
            string result = string.Empty;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_OPTION_ITEM");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter chiavePar = DataAccessHelper.CreateParameter(m_dbCommand, "@chiave", chiave);
                    m_dbCommand.Parameters.Add(chiavePar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Only column 0 is read, encoded. A NULL value is turned into an empty
                            // string by DBNull.ToString before GetEncodedString runs.
                            result = GetEncodedString(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetFpOptionItem - " + m_e.Message);
                throw m_ToThrow;
            }

            return result;
        }

        #endregion

        #region get_dop_ce

        /// <summary>
        ///   GET_DOP_CE
        /// </summary>
        public static DopCeObj GetDopCe(string Anno)
        {
            // A new DopCeObj is returned when no row exists for the year. Its fields are then not
            // assigned here.
            DopCeObj m_dopCeObj = new DopCeObj();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_DOP_CE");
                    m_dbCommand.Connection = dbConnection;
                    // The method parameter Anno is bound as lower-case "@anno".
                    DbParameter annoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@anno", Anno);
                    m_dbCommand.Parameters.Add(annoPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Column 0 goes to Anno and column 1 to ProgressivoCertPrest, both as
                            // raw text without GetEncodedString. With several rows the last one
                            // wins.
                            m_dopCeObj.Anno = m_dr[0].ToString();
                            m_dopCeObj.ProgressivoCertPrest = m_dr[1].ToString();
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetDopCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return m_dopCeObj;
        }

        #endregion

        #region insert_value_dop_ce

        /// <summary>
        ///   INSERT_VALUE_DOP_CE
        /// </summary>
        public static void InsertValueDopCe(string anno, string progressivo)
        {
            // Inserts a year and progressive pair through INSERT_VALUE_DOP_CE, bound as @anno and
            // @progressivo. Both values arrive as strings.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"INSERT_VALUE_DOP_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter annoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@anno", anno);
                    m_dbCommand.Parameters.Add(annoPar);
                    DbParameter progressivoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@progressivo", progressivo);
                    m_dbCommand.Parameters.Add(progressivoPar);

                    // A duplicate or rejected insert raises here and leaves through the catch with
                    // the "InsertValueDopCe - " prefix.
                    m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("InsertValueDopCe - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region get_mat_mob_ce

        /// <summary>
        ///   GET_MAT_MOB_CE
        /// </summary>
        public static List<string> GetMatMobCe(string jobName, string structLabel)
        {
            // Returns column 0 of every GET_MAT_MOB_CE row, in reader order. The list is empty
            // when nothing matches.
            List<string> MatMobIds = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_MAT_MOB_CE");
                    m_dbCommand.Connection = dbConnection;
                    // jobName is bound as "@nome" and structLabel as "@label". The C# names and
                    // the SQL names differ, so renaming one side does not change the other.
                    DbParameter nomePar = DataAccessHelper.CreateParameter(m_dbCommand, "@nome", jobName);
                    m_dbCommand.Parameters.Add(nomePar);
                    DbParameter labelPar = DataAccessHelper.CreateParameter(m_dbCommand, "@label", structLabel);
                    m_dbCommand.Parameters.Add(labelPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Values are kept as raw text, and repeated values stay as separate
                            // entries. GetIdMatMobCeAll, by contrast, drops repeats.
                            MatMobIds.Add(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetMatMobCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return MatMobIds;
        }

        #endregion

        #region get_id_mat_mob_ce

        /// <summary>
        ///   GET_ID_MAT_MOB_CE
        /// </summary>
        public static Dictionary<string, string> GetIdMatMobCe(string jobName, string structLabel)
        {
            // Maps column 0 of each GET_ID_MAT_MOB_CE row to column 1. The same @nome and @label
            // bindings as GetMatMobCe are used.
            Dictionary<string, string> MatMobIds = new Dictionary<string, string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_ID_MAT_MOB_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter nomePar = DataAccessHelper.CreateParameter(m_dbCommand, "@nome", jobName);
                    m_dbCommand.Parameters.Add(nomePar);
                    DbParameter labelPar = DataAccessHelper.CreateParameter(m_dbCommand, "@label", structLabel);
                    m_dbCommand.Parameters.Add(labelPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // The first row seen for a key wins, and a later row with the same key
                            // is dropped and logged at debug level. Rows (K,1) then (K,2) leave K
                            // mapped to 1. Checking ContainsKey first avoids the ArgumentException
                            // that Dictionary.Add throws on a repeated key, which the catch would
                            // otherwise turn into a failure of the whole call.
                            if (!MatMobIds.ContainsKey(m_dr[0].ToString()))
                            {
                                MatMobIds.Add(m_dr[0].ToString(), m_dr[1].ToString());
                            }
                            else
                            {
                                // The log line records the repeated key only. The discarded second
                                // value is not logged.
                                LogManager.WriteLogDebug("GetIdMatMobCe - Double key " + m_dr[0].ToString());
                            }
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetMatMobCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return MatMobIds;
        }

        #endregion

        #region get_id_mat_mob_ce_all

        /// <summary>
        ///   GET_ID_MAT_MOB_CE_ALL
        /// </summary>
        public static List<string> GetIdMatMobCeAll()
        {
            // Takes no parameters, so GET_ID_MAT_MOB_CE_ALL alone decides which rows come back.
            List<string> MatMobIds = new List<string>();

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_ID_MAT_MOB_CE_ALL");
                    m_dbCommand.Connection = dbConnection;
                    // No parameter is added, so the XML statement must contain no placeholders.
                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // List.Contains scans the whole list for each row, so the work grows
                            // with the square of the row count. First occurrences keep their
                            // order: rows A, B, A give [A, B] and one debug log entry for A.
                            if (!MatMobIds.Contains(m_dr[0].ToString()))
                            {
                                MatMobIds.Add(m_dr[0].ToString());
                            }
                            else
                            {
                                LogManager.WriteLogDebug("GetIdMatMobCeAll - Double key " + m_dr[0].ToString());
                            }
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetMatMobCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return MatMobIds;
        }

        #endregion

        #region get_test_value

        /// <summary>
        ///   GET_TEST_VALUE
        /// </summary>
        public static ObservableCollection<TestsInfoObj> GetTestValue(string Codice)
        {
            // Returns an ObservableCollection filled completely before it is returned. Any
            // listener attached later sees only changes made after that point.
            ObservableCollection<TestsInfoObj> testsInfoObjList = new ObservableCollection<TestsInfoObj>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_TEST_VALUE");
                    m_dbCommand.Connection = dbConnection;
                    // Binds the method parameter Codice as lower-case "@codice".
                    DbParameter codicePar = DataAccessHelper.CreateParameter(m_dbCommand, "@codice", Codice);
                    m_dbCommand.Parameters.Add(codicePar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Columns 0, 1 and 2 go to IdProvaItt, IdDescr and Valore as raw text,
                            // without GetEncodedString. Each row produces a new TestsInfoObj.
                            TestsInfoObj eInfo = new TestsInfoObj();
                            eInfo.IdProvaItt = m_dr[0].ToString();
                            eInfo.IdDescr = m_dr[1].ToString();
                            eInfo.Valore = m_dr[2].ToString();

                            testsInfoObjList.Add(eInfo);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetTestValue - " + m_e.Message);
                throw m_ToThrow;
            }

            return testsInfoObjList;
        }

        #endregion

        #region get_certifce_data_perfatt

        /// <summary>
        ///   GET_CERTIFCE_DATA_PERFATT
        /// </summary>
        public static List<GetCertifCeDataPerfAttObj> GetCertifCeDataPerfAtt(string StructId)
        {
            // Builds one object per GET_CERTIFCE_DATA_PERFATT row for the structure id bound as
            // @idStruct. Zero rows give an empty list.
            List<GetCertifCeDataPerfAttObj> m_getCertifCeDataPerfAttObjList = new List<GetCertifCeDataPerfAttObj>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_CERTIFCE_DATA_PERFATT");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter idStructPar = DataAccessHelper.CreateParameter(m_dbCommand, "@idStruct", StructId);
                    m_dbCommand.Parameters.Add(idStructPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Reads twelve columns by position, 0 to 11. Every field except AOC1
                            // (column 1) and StatoCommesseStruttureId (column 11) passes through
                            // GetEncodedString. Adding or reordering columns in the SQL requires
                            // moving these indices with it, or fields silently receive the wrong
                            // values.
                            GetCertifCeDataPerfAttObj m_getCertifCeDataPerfAttObj = new GetCertifCeDataPerfAttObj();
                            m_getCertifCeDataPerfAttObj.DescrUso = GetEncodedString(m_dr[0].ToString());
                            m_getCertifCeDataPerfAttObj.AOC1 = m_dr[1].ToString();
                            m_getCertifCeDataPerfAttObj.Laboratorio = GetEncodedString(m_dr[2].ToString());
                            m_getCertifCeDataPerfAttObj.NumCertificato = GetEncodedString(m_dr[3].ToString());
                            m_getCertifCeDataPerfAttObj.NumIdentif = GetEncodedString(m_dr[4].ToString());
                            m_getCertifCeDataPerfAttObj.NumeroCertificatoCe = GetEncodedString(m_dr[5].ToString());
                            m_getCertifCeDataPerfAttObj.NomeCertificatore = GetEncodedString(m_dr[6].ToString());
                            m_getCertifCeDataPerfAttObj.TipoApertura = GetEncodedString(m_dr[7].ToString());
                            m_getCertifCeDataPerfAttObj.Marca = GetEncodedString(m_dr[8].ToString());
                            m_getCertifCeDataPerfAttObj.Serie = GetEncodedString(m_dr[9].ToString());
                            m_getCertifCeDataPerfAttObj.DirettivaRiferimento = GetEncodedString(m_dr[10].ToString());
                            // Column 11 carries the related StatoCommesseStruttureId as raw text,
                            // so it can serve as a lookup value without encoding.
                            m_getCertifCeDataPerfAttObj.StatoCommesseStruttureId = m_dr[11].ToString();
                            //metto in elenco
                            m_getCertifCeDataPerfAttObjList.Add(m_getCertifCeDataPerfAttObj);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetCertifCeDataPerfAtt - " + m_e.Message);
                throw m_ToThrow;
            }

            return m_getCertifCeDataPerfAttObjList;
        }

        #endregion

        #region get_norme_marcatura_ce

        /// <summary>
        ///   GET_NORME_MARCATURA_CE
        /// </summary>
        public static NormeMarcaturaCeObj GetNormeMarcaturaCeObj(string norma, string aoc)
        {
            // Looks up GET_NORME_MARCATURA_CE by @norma and @aoc. A new, unfilled object is
            // returned when nothing matches.
            NormeMarcaturaCeObj m_normeMarcaturaCeObj = new NormeMarcaturaCeObj();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_NORME_MARCATURA_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter normaPar = DataAccessHelper.CreateParameter(m_dbCommand, "@norma", norma);
                    m_dbCommand.Parameters.Add(normaPar);
                    DbParameter aocPar = DataAccessHelper.CreateParameter(m_dbCommand, "@aoc", aoc);
                    m_dbCommand.Parameters.Add(aocPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Column mapping is 0 to PkId, 1 to ModelloDichiarazione, 2 to Aoc, 3
                            // to ModelloDichiarazioneDop and 4 to Norma. PkId and Aoc are read
                            // raw, and the other three are encoded. With several rows the last one
                            // wins.
                            m_normeMarcaturaCeObj.PkId = m_dr[0].ToString();
                            m_normeMarcaturaCeObj.ModelloDichiarazione = GetEncodedString(m_dr[1].ToString());
                            m_normeMarcaturaCeObj.Aoc = m_dr[2].ToString();
                            m_normeMarcaturaCeObj.ModelloDichiarazioneDop = GetEncodedString(m_dr[3].ToString());
                            m_normeMarcaturaCeObj.Norma = GetEncodedString(m_dr[4].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetNormeMarcaturaCeObj - " + m_e.Message);
                throw m_ToThrow;
            }

            return m_normeMarcaturaCeObj;
        }

        #endregion

        #region get_struct_valce

        /// <summary>
        ///   GET_STRUCT_VALCE
        /// </summary>
        public static List<StatoCommesseStruttureValCeObj> GetStructValCe(string jobname, string structlabel)
        {

            // Binds @jobname and @structlabel and collects one mapped object per row.
            List<StatoCommesseStruttureValCeObj> m_statoCommesseStruttureValCeObjList = new List<StatoCommesseStruttureValCeObj>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_STRUCT_VALCE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter jobnamePar = DataAccessHelper.CreateParameter(m_dbCommand, "@jobname", jobname);
                    m_dbCommand.Parameters.Add(jobnamePar);
                    DbParameter structlabelPar = DataAccessHelper.CreateParameter(m_dbCommand, "@structlabel", structlabel);
                    m_dbCommand.Parameters.Add(structlabelPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // The list keeps query order and is empty when nothing matches.
                            StatoCommesseStruttureValCeObj m_statoCommesseStruttureValCeObj = getStatoCommesseStruttureValCeObjFromDBReader(m_dr);
                            //metto in elenco
                            m_statoCommesseStruttureValCeObjList.Add(m_statoCommesseStruttureValCeObj);
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // Failures leave with the "GetStructValCe - " prefix, and the partly built list is
                // discarded.
                Exception m_ToThrow = new Exception("GetStructValCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return m_statoCommesseStruttureValCeObjList;
        }

        #endregion

        #region get_file_manual_ce

        /// <summary>
        ///   GET_FILE_MANUAL_CE
        /// </summary>
        public static string GetFileManualCe()
        {
            // Takes no parameters and returns the encoded first column of the last row read, or an
            // empty string when GET_FILE_MANUAL_CE returns nothing.
            string result = string.Empty;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_FILE_MANUAL_CE");
                    m_dbCommand.Connection = dbConnection;

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Each row overwrites result, so only the final row's value survives.
                            result = GetEncodedString(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetFileManualCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return result;
        }

        #endregion

        #region update_provaitt_finestra

        /// <summary>
        ///   UPDATE_PROVAITT_FINESTRA_CE
        /// </summary>
        public static void UpdateProvaItt_Finestra()
        {
            // Binds no parameters, so the UPDATE_PROVAITT_FINESTRA_CE text alone decides which
            // rows change. Each call applies the same statement to whatever the table currently
            // holds.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"UPDATE_PROVAITT_FINESTRA_CE");
                    m_dbCommand.Connection = dbConnection;


                    // The number of changed rows is not returned, so callers cannot tell whether
                    // anything was updated.
                    int affected = m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("UpdateProvaItt_Finestra - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region update_provaitt_porta

        /// <summary>
        ///   UPDATE_PROVAITT_PORTA_CE
        /// </summary>
        public static void UpdateProvaItt_Porta()
        {
            // Has the same shape as UpdateProvaItt_Finestra but runs UPDATE_PROVAITT_PORTA_CE. The
            // two methods run independently and neither calls the other.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"UPDATE_PROVAITT_PORTA_CE");
                    m_dbCommand.Connection = dbConnection;


                    // The method returns normally whether the statement touches many rows or none.
                    int affected = m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("UpdateProvaItt_Porta - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region get_file_damage_ce

        /// <summary>
        ///   GET_FILE_DAMAGE_CE
        /// </summary>
        public static string GetFileDamageCe()
        {
            // Same flow as GetFileManualCe but reads GET_FILE_DAMAGE_CE. Zero rows give an empty
            // string, and several rows give the last one's encoded first column.
            string result = string.Empty;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_FILE_DAMAGE_CE");
                    m_dbCommand.Connection = dbConnection;

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // A NULL column becomes an empty string through DBNull.ToString before
                            // GetEncodedString runs.
                            result = GetEncodedString(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetFileDamageCe - " + m_e.Message);
                throw m_ToThrow;
            }

            return result;
        }

        #endregion

        #region update_dop

        /// <summary>
        ///   UPDATE_DOP_CE
        /// </summary>
        public static void UpdateDopCE(string Value, string Year)
        {
            // Writes Value for a year through UPDATE_DOP_CE, bound as @Value and @Year. The method
            // returns normally however many rows change, including none.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"UPDATE_DOP_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter ValPar = DataAccessHelper.CreateParameter(m_dbCommand, "@Value", Value);
                    m_dbCommand.Parameters.Add(ValPar);
                    DbParameter YearPar = DataAccessHelper.CreateParameter(m_dbCommand, "@Year", Year);
                    m_dbCommand.Parameters.Add(YearPar);

                    // If the year has no row, this completes without error. Nothing in this method
                    // inserts the missing row.
                    int affected = m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("UpdateDopCE - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion


        #region update_matr_mob

        /// <summary>
        ///   UPDATE_MATR_MOB_CE
        /// </summary>
        public static void UpdateMatrMobCE(string Value, string Id)
        {
            // Writes Value for the row identified by Id through UPDATE_MATR_MOB_CE, bound as
            // @Value and lower-case @id.
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"UPDATE_MATR_MOB_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter ValuePar = DataAccessHelper.CreateParameter(m_dbCommand, "@Value", Value);
                    m_dbCommand.Parameters.Add(ValuePar);
                    DbParameter idPar = DataAccessHelper.CreateParameter(m_dbCommand, "@id", Id);
                    m_dbCommand.Parameters.Add(idPar);

                    // A non-matching Id changes nothing and raises nothing.
                    int affected = m_dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("UpdateMatrMobCE - " + m_e.Message);
                throw m_ToThrow;
            }
        }

        #endregion

        #region get_use_ce

        /// <summary>
        ///   GET_USE_CE
        /// </summary>
        public static string GetUseCE(string jobname)
        {
            // Returns the encoded first column of the last GET_USE_CE row for jobname, or an empty
            // string when there is none.
            string result = string.Empty;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_USE_CE");
                    m_dbCommand.Connection = dbConnection;
                    DbParameter jobnamePar = DataAccessHelper.CreateParameter(m_dbCommand, "@jobname", jobname);
                    m_dbCommand.Parameters.Add(jobnamePar);
                    // The same jobname value is bound a second time under @jobnameord, so the SQL
                    // can refer to it in two named places. Both names must exist in the GET_USE_CE
                    // text.
                    DbParameter jobnameordPar = DataAccessHelper.CreateParameter(m_dbCommand, "@jobnameord", jobname);
                    m_dbCommand.Parameters.Add(jobnameordPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            // Later rows overwrite earlier ones, so any ordering in the SQL
                            // decides which value is returned.
                            result = GetEncodedString(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                Exception m_ToThrow = new Exception("GetUseCE - " + m_e.Message);
                throw m_ToThrow;
            }

            return result;
        }

        #endregion

        #region get_descr_use_ce

        /// <summary>
        ///   GET_DESCR_USE_CE
        /// </summary>
        public static string GetDescrUseCE(string NumCertificato)
        {
            // Returns the encoded first column of the last GET_DESCR_USE_CE row, or an empty
            // string when no row exists.
            string result = string.Empty;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();
                    DbCommand m_dbCommand = m_dbProvider.CreateCommand();
                    m_dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + @"DOCCECS.XML", @"GET_DESCR_USE_CE");
                    m_dbCommand.Connection = dbConnection;
                    // The placeholder here is "@Num_Certificato", with an underscore, unlike
                    // "@NumCertificato" in GetAppCe. Each name must match its own query's
                    // placeholder.
                    DbParameter NumCertificatoPar = DataAccessHelper.CreateParameter(m_dbCommand, "@Num_Certificato", NumCertificato);
                    m_dbCommand.Parameters.Add(NumCertificatoPar);

                    DbDataReader m_dr = m_dbCommand.ExecuteReader();
                    if (m_dr.HasRows)
                    {
                        while (m_dr.Read())
                        {
                            result = GetEncodedString(m_dr[0].ToString());
                        }
                    }
                    dbConnection.Close();
                }
            }
            catch (Exception m_e)
            {
                // The message carries the "GetDescrUseCE - " prefix and the original text. The
                // original exception object is not attached.
                Exception m_ToThrow = new Exception("GetDescrUseCE - " + m_e.Message);
                throw m_ToThrow;
            }

            return result;
        }

        #endregion

    }
}
