/*
 * Static data-access methods that read and write certificate test data, serial-number links,
 * print-group classes, glass and panel transmittance values and job records. Each query method
 * takes one path: it creates a connection from m_dbProvider with m_connectionString, gets its SQL
 * text by key through GetSQLFromXml from DOCCECS.XML, PRINTERCS.XML or JOBCS.XML under
 * m_queriesXmlPath, binds arguments through DataAccessHelper.CreateParameter, and maps reader
 * columns onto result objects. Those three static fields are the shared state these methods use,
 * so they must be set before any call. Each query method opens and disposes its own connection, so
 * the methods need no call order among themselves. getProvaIttObjFromDBReader is the row mapper
 * shared by both ProvaItt readers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using FppUtilities;
using FppLogManager;

using BL = DorraLor.FpPro.Dal_m.BL;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        #region "Cert Ce"

        public static List<CertificatiCeObj> GetTestCertCe(String codice, String valore, String stato_commesse_strutture_id)
        {
            // The list exists before the query runs, so a result with no rows returns it empty
            // rather than null.
            System.Collections.Generic.List<CertificatiCeObj> ret = new List<CertificatiCeObj>();
            try
            {
                // The using block disposes the connection on every exit, including the rethrow in
                // the catch below, so the explicit Close matters only on the normal path.
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    // The SQL text lives in DOCCECS.XML under this key, not in code, so the
                    // parameter names bound below have to match the names that query text uses.
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_TEST_CERT_CE");

                    mycmd.Connection = conn;

                    DbParameter idNom = DataAccessHelper.CreateParameter(mycmd, "@id_provaitt", codice);
                    mycmd.Parameters.Add(idNom);
                    DbParameter libero = DataAccessHelper.CreateParameter(mycmd, "@valore", valore);
                    mycmd.Parameters.Add(libero);
                    DbParameter stato_commesse_strutture = DataAccessHelper.CreateParameter(mycmd, "@stato_commesse_strutture_id",stato_commesse_strutture_id);
                    mycmd.Parameters.Add(stato_commesse_strutture);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            CertificatiCeObj pro = new CertificatiCeObj();
                            // Every text column passes through GetEncodedString before it is
                            // stored; a NULL column arrives there as an empty string, because
                            // DBNull.ToString returns an empty string.
                            pro.NumCertificato = GetEncodedString(reader[0].ToString());
                            pro.Laboratorio = GetEncodedString(reader[1].ToString());
                            pro.NumIdentif = GetEncodedString(reader[2].ToString());
                            ret.Add(pro);
                           
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure, whether opening the connection, loading the query or reading a
                // column, is replaced by a plain Exception whose message is the method name
                // followed by the original message, e.g. "GetTestCertCe - " plus the provider's
                // text.
                Exception _e = new Exception("GetTestCertCe - " + e.Message);
                throw _e;
            }
            return ret;
        }

        public static void DelMatrMobCE(String id)
        {
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "DEL_MATR_MOB_CE");

                    mycmd.Connection = conn;

                    DbParameter ID = DataAccessHelper.CreateParameter(mycmd, "@id", id);
                    mycmd.Parameters.Add(ID);

                    mycmd.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("DelMatrMobCE - " + e.Message);
                throw _e;
            }

        }

        public static void InsertMatrMobCE(String itemId, String matrCe)
        {               
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "INSERT_MATR_MOB_CE");

                    mycmd.Connection = conn;

                    DbParameter ItemId = DataAccessHelper.CreateParameter(mycmd, "@itemId", itemId);
                    mycmd.Parameters.Add(ItemId);

                    DbParameter MatrCe = DataAccessHelper.CreateParameter(mycmd, "@matrCe", matrCe);
                    mycmd.Parameters.Add(MatrCe);

                    mycmd.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("InsertMatrMobCE - " + e.Message);
                throw _e;
            }                            
        }

        /// <summary>
        /// Reads every row of GET_ALL_PROVAITT, which takes no parameters, and maps each through
        /// getProvaIttObjFromDBReader, so the query's column order has to match that mapper's
        /// thirteen positions.
        /// </summary>
        public static List<ProvaIttObj> GetAllProvaItt()
        {
            System.Collections.Generic.List<ProvaIttObj> ret = new List<ProvaIttObj>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_ALL_PROVAITT");
                    mycmd.Connection = conn;

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // The mapper reads whatever row the reader is on, so it is called only
                            // after Read has returned true.
                            ProvaIttObj provait = getProvaIttObjFromDBReader(reader);

                            ret.Add(provait);
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("GetAllProvaItt - " + e.Message);
                throw _e;
            }
            return ret;
        }

        public static List<ProvaIttObj> GetFilteredProvaItt(String itemId)
        {
            System.Collections.Generic.List<ProvaIttObj> ret = new List<ProvaIttObj>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_FILTERED_PROVAITT");
                                                         
                    mycmd.Connection = conn;

                    DbParameter IdItem = DataAccessHelper.CreateParameter(mycmd, "@itemId", itemId);
                    mycmd.Parameters.Add(IdItem);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            ProvaIttObj provait = getProvaIttObjFromDBReader(reader);

                            ret.Add(provait);
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("GetFilteredProvaItt - " + e.Message);
                throw _e;
            }
            return ret;
        }

        public static Tuple<string, string> GetNomeCommessaFromMatricolaCE(string matricolaCE)
        {
            string comm = string.Empty;
            string struttura = string.Empty;
            Tuple<string, string> ret = Tuple.Create(comm, struttura);

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_MAT");
                    mycmd.Connection = conn;
                    DbParameter Matricola = DataAccessHelper.CreateParameter(mycmd, "@matricola", matricolaCE);
                    mycmd.Parameters.Add(Matricola);
                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            // Unlike the other certificate queries, columns here are read by name,
                            // so the query must expose them as NomeCommessa and label. A missing
                            // name throws, and the error surfaces with the
                            // "GetNomeCommessaFromMatricolaCE - " prefix.
                            comm = (reader["NomeCommessa"] == null) ? string.Empty : GetEncodedString(reader["NomeCommessa"].ToString());
                            struttura = (reader["label"] == null) ? string.Empty : GetEncodedString(reader["label"].ToString());
                            // Tuple items are read-only, so the result is rebuilt from the two
                            // locals rather than updated in place.
                            ret = Tuple.Create(comm, struttura);
                        }
                    }
                }
            }
            catch(Exception mm)
            {
                Exception ee = new Exception("GetNomeCommessaFromMatricolaCE - " + mm.Message);
                throw ee;
            }

            return ret;
        }

        #endregion

        #region "STATO_COMMESSE_STRUTTURE"

        /// <summary>
        /// Maps the reader's current row to a ProvaIttObj by position, columns 0 to 12. Columns 1
        /// to 5 and 7 go through GetEncodedString; columns 0, 6 and 8 to 12 keep their raw ToString
        /// text, so a NULL there becomes an empty string. The caller owns the reader: this method
        /// neither advances nor closes it. A query with fewer than 13 columns fails here, and both
        /// layers add a prefix, giving a message such as "GetAllProvaItt -
        /// getProvaIttObjFromDBReader - ...".
        /// </summary>
        public static ProvaIttObj getProvaIttObjFromDBReader(DbDataReader dbReader)
        {
            ProvaIttObj provait = new ProvaIttObj();

            try
            {
                provait.PkId = dbReader[0].ToString();
                provait.IdDescr = GetEncodedString(dbReader[1].ToString());
                provait.Descr = GetEncodedString(dbReader[2].ToString());
                provait.Immagine = GetEncodedString(dbReader[3].ToString());
                provait.TipoEstend = GetEncodedString(dbReader[4].ToString());
                provait.ValEstend = GetEncodedString(dbReader[5].ToString());
                provait.UwCalcolato = dbReader[6].ToString();
                provait.Codice = GetEncodedString(dbReader[7].ToString());
                provait.Obbligatorio = dbReader[8].ToString();
                provait.DichiaraCe = dbReader[9].ToString();
                provait.NPD = dbReader[10].ToString();
                provait.Porta = dbReader[11].ToString();
                provait.Finestra = dbReader[12].ToString();
            }
            catch (Exception e)
            {
                Exception _e = new Exception("getProvaIttObjFromDBReader - " + e.Message);
                throw _e;
            }
            return provait;
        }

        /// <summary>
        /// Maps the current row to a StatoCommesseStruttureValCeObj from positions 0 to 4; only
        /// IdProvaItt and Valore go through GetEncodedString. Like the ProvaItt mapper, it expects
        /// the caller to have called Read and leaves the reader open.
        /// </summary>
        public static StatoCommesseStruttureValCeObj getStatoCommesseStruttureValCeObjFromDBReader(DbDataReader dbReader)
        {
            StatoCommesseStruttureValCeObj valCeObj = new StatoCommesseStruttureValCeObj();

            try
            {
                valCeObj.PkId = dbReader[0].ToString();
                valCeObj.StatoCommesseStrutture = dbReader[1].ToString();
                valCeObj.IdProvaItt = GetEncodedString(dbReader[2].ToString());
                valCeObj.Valore = GetEncodedString(dbReader[3].ToString());
                valCeObj.VieneDaCe = dbReader[4].ToString();
            }
            catch (Exception e)
            {
                Exception _e = new Exception("getStatoCommesseStruttureValCeObjFromDBReader - " + e.Message);
                throw _e;
            }
            return valCeObj;
        }



        #endregion

        #region "PRINTER CS"

        /// <summary>
        /// Returns the first column of GET_JOB_USER for JobName as text. If several rows come back,
        /// the loop overwrites ret each time, so the last row wins; with no rows the result is the
        /// empty string. Failures are logged through LogManager.WriteLogException before the
        /// prefixed exception is thrown.
        /// </summary>
        public static string GetJobUser(string JobName)
        {
            string ret = "";

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    FppLogManager.LogManager.WriteLogDebug("GetJobUser - " + conn.ConnectionString);
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    FppLogManager.LogManager.WriteLogDebug("GetJobUser - Connection correctly open");
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_JOB_USER");
                    mycmd.Connection = conn;

                    DbParameter Id = DataAccessHelper.CreateParameter(mycmd, "JobName", JobName);
                    mycmd.Parameters.Add(Id);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            ret = reader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FppLogManager.LogManager.WriteLogException("GetJobUser - " + e.Message);
                Exception _e = new Exception("GetJobUser - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Same steps as GetJobUser, but returns an int: 0 when no row matches, otherwise the value
        /// from the last row read.
        /// </summary>
        public static int GetJobYear(string JobName)
        {
            int ret = 0;

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    FppLogManager.LogManager.WriteLogDebug("GetJobYear - " + conn.ConnectionString);
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    FppLogManager.LogManager.WriteLogDebug("GetJobYear - Connection correctly open");
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_JOB_YEAR");
                    mycmd.Connection = conn;

                    DbParameter Id = DataAccessHelper.CreateParameter(mycmd, "JobName", JobName);
                    mycmd.Parameters.Add(Id);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // The (int) cast unboxes the column value, so it must arrive as a
                            // 32-bit integer. A NULL (DBNull) or another numeric type, such as a
                            // 64-bit or decimal value, throws InvalidCastException, which is
                            // logged and rethrown as "GetJobYear - ...".
                            ret = (int)reader[0];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FppLogManager.LogManager.WriteLogException("GetJobYear - " + e.Message);
                Exception _e = new Exception("GetJobYear - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Returns the value from GET_JOB_STATE for JobName, following the same rules as
        /// GetJobYear. Because 0 is also the result for no row, a stored 0 and a missing job give
        /// the same return value.
        /// </summary>
        public static int GetJobState(string JobName)
        {
            int ret = 0;

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    FppLogManager.LogManager.WriteLogDebug("GetJobState - " + conn.ConnectionString);
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    FppLogManager.LogManager.WriteLogDebug("GetJobState - Connection correctly open");
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_JOB_STATE");
                    mycmd.Connection = conn;

                    DbParameter Id = DataAccessHelper.CreateParameter(mycmd, "JobName", JobName);
                    mycmd.Parameters.Add(Id);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Same unboxing rule as in GetJobYear: the column must come back as an
                            // Int32.
                            ret = (int)reader[0];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FppLogManager.LogManager.WriteLogException("GetJobState - " + e.Message);
                Exception _e = new Exception("GetJobState - " + e.Message);
                throw _e;
            }
            return ret;
        }

        #region "Gruppi Stampa"

        /// <summary>
        /// Runs GET_PRINTABLE_OR_NOT_CLASSES with IsPrintable bound to false and maps each row to a
        /// GruppiStampaInfo. Which rows come back depends on how the query uses that parameter.
        /// Each item's IsPrintable property is still taken from column 4 of its row, not from the
        /// parameter.
        /// </summary>
        public static List<BL.GruppiStampaInfo> GetAllNotPrintableClass()
        {
            System.Collections.Generic.List<BL.GruppiStampaInfo> ret = new List<BL.GruppiStampaInfo>();

            try
            {

                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_PRINTABLE_OR_NOT_CLASSES");

                    mycmd.Connection = conn;

                    // The bool is handed to DataAccessHelper.CreateParameter as is; how it is
                    // typed for the database is decided there.
                    DbParameter IsPrintable = DataAccessHelper.CreateParameter(mycmd, "IsPrintable", false);
                    mycmd.Parameters.Add(IsPrintable);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            BL.GruppiStampaInfo stampaInfo = new BL.GruppiStampaInfo();
                            // PkId is unboxed as int and Count is read with GetInt16, so columns 0
                            // and 2 must come back as a 32-bit and a 16-bit integer. ClassName and
                            // GuidCode are plain ToString text, so a NULL gives an empty string.
                            stampaInfo.PkId = (int)reader[0];
                            stampaInfo.ClassName = reader[1].ToString();
                            stampaInfo.Count = reader.GetInt16(2);
                            stampaInfo.GuidCode = reader[3].ToString();
                            stampaInfo.IsPrintable = true;

                            // Printable is the default, and column 4 turns it off when its text is
                            // "0" or empty; a NULL counts as empty through DBNull.ToString.
                            // Example: 0 gives false, NULL gives false, 1 gives true.
                            if (reader[4].ToString() == "0" || reader[4].ToString() == "")
                            {
                                stampaInfo.IsPrintable = false;
                            }

                            ret.Add(stampaInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("GetAllNotPrintableClass - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Same row mapping as GetAllNotPrintableClass, but GET_ALL_PRINTABLE_CLASSES runs with no
        /// parameter. The mapping is written out twice rather than shared, so a column change has
        /// to be made in both places.
        /// </summary>
        public static List<BL.GruppiStampaInfo> GetAllPrintableClass()
        {
            System.Collections.Generic.List<BL.GruppiStampaInfo> ret = new List<BL.GruppiStampaInfo>();
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_ALL_PRINTABLE_CLASSES");

                    mycmd.Connection = conn;

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            BL.GruppiStampaInfo stampaInfo = new BL.GruppiStampaInfo();
                            stampaInfo.PkId = (int)reader[0];
                            stampaInfo.ClassName = reader[1].ToString();
                            stampaInfo.Count = reader.GetInt16(2);
                            stampaInfo.GuidCode = reader[3].ToString();
                            stampaInfo.IsPrintable = true;

                            if (reader[4].ToString() == "0" || reader[4].ToString() == "")
                            {
                                stampaInfo.IsPrintable = false;
                            }

                            ret.Add(stampaInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("GetAllPrintableClass - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Writes back the IsPrintable flag of each item in the list, running
        /// UPDATE_ALL_PRINTABLE_CLASSES once per item, keyed by PkId, on one open connection. No
        /// transaction is opened here, so if the third of five updates throws, the first two stay
        /// written and the last two are not attempted. An empty list opens and disposes the
        /// connection without running anything. A null list throws at the foreach and surfaces as
        /// "UpdateClasses - ...".
        /// </summary>
        public static void UpdateClasses(List<BL.GruppiStampaInfo> lstGruppiStampaInfo)
        {
            try
            {
                System.Collections.Generic.List<BL.GruppiStampaInfo> ret = new List<BL.GruppiStampaInfo>();

                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    foreach (BL.GruppiStampaInfo gruppiStampaInfo in lstGruppiStampaInfo)
                    {
                        // A fresh command is made for each item so that the two parameters are
                        // added to an empty collection each time instead of piling up on one
                        // command.
                        DbCommand mycmd = m_dbProvider.CreateCommand();

                        mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "UPDATE_ALL_PRINTABLE_CLASSES");

                        // The flag is stored as a number: true becomes 1, false stays 0.
                        int val_to_set = 0;
                        if (gruppiStampaInfo.IsPrintable) val_to_set = 1;

                        mycmd.Connection = conn;

                        DbParameter IsPrintable = DataAccessHelper.CreateParameter(mycmd, "@Value", val_to_set);
                        DbParameter PkId = DataAccessHelper.CreateParameter(mycmd, "@PkId", gruppiStampaInfo.PkId);

                        mycmd.Parameters.Add(IsPrintable);
                        mycmd.Parameters.Add(PkId);

                        // The affected-row count is not checked, so a PkId that matches no row
                        // passes without notice.
                        int recordAffected = mycmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("UpdateClasses - " + e.Message);
                throw _e;
            }
        }

        public static List<GruppiStampa.ACCDATA> GetAllAccSilicon()
        {
            List<GruppiStampa.ACCDATA> ret = new List<GruppiStampa.ACCDATA>();

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_ACC_SILICONE");
                    mycmd.Connection = conn;

                    DbParameter idCategoria = DataAccessHelper.CreateParameter(mycmd, "@IdCat", 1);
                    mycmd.Parameters.Add(idCategoria);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            GruppiStampa.ACCDATA acc;
                            acc = new GruppiStampa.ACCDATA();
                            acc.marca = reader[0].ToString();
                            acc.serie = reader[1].ToString();
                            acc.codice = reader[2].ToString();
                            acc.arrotonda = (int)reader[3];
                            ret.Add(acc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("GetAllAccSilicon - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Loads GET_GLS for glsCode into a GlasPanDb from the first row: the key, an encoded
        /// description and two double values from columns 2 and 3. When glsPanTrattamento is not
        /// empty, it then reads GET_GLS_TRASMITTANZA_TRATTAMENTO for that key and copies the first
        /// row whose encoded description equals glsPanTrattamento into trattamentoEsterno,
        /// returning at once. If no treatment matches, trattamentoEsterno keeps whatever GlasPanDb
        /// gave it.
        /// </summary>
        public static GlasPanDb GetGls(string glsCode, string glsPanTrattamento)
        {
            GlasPanDb ret = new GlasPanDb();

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_GLS");
                    mycmd.Connection = conn;
                    DbParameter code = DataAccessHelper.CreateParameter(mycmd, "@GlsCode", glsCode);
                    mycmd.Parameters.Add(code);

                    // When glsCode matches nothing, HasRows is false, so both the base values and
                    // the treatment lookup are skipped and the freshly constructed object is
                    // returned, even if a treatment was asked for.
                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            ret.pkId = (int)reader[0];
                            ret.descrizione = GetEncodedString(reader[1].ToString());
                            // The (double) cast unboxes, so these columns must be double-precision
                            // in the result; a single-precision or decimal column throws
                            // InvalidCastException.
                            ret.trasmittanzaTermica = (double)reader[2];
                            ret.trasmittanzaLineare = (double)reader[3];
                        }
                        // The treatment lookup runs only when treatment text was given. A null
                        // argument throws NullReferenceException here, which is logged and
                        // rethrown as "GetGls - ...".
                        if (!glsPanTrattamento.Equals(""))
                        {
                            DbCommand mycmd2 = m_dbProvider.CreateCommand();
                            mycmd2.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_GLS_TRASMITTANZA_TRATTAMENTO");
                            mycmd2.Connection = conn;
                            // The second query is keyed by the pkId just read from the first
                            // result, so it has to run after that Read.
                            DbParameter code2 = DataAccessHelper.CreateParameter(mycmd2, "@GlsId", ret.pkId);
                            mycmd2.Parameters.Add(code2);
                            // The first reader is closed before the second command executes,
                            // because the same connection is reused and a connection normally
                            // allows one open reader at a time.
                            reader.Close();

                            reader = mycmd2.ExecuteReader();
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    String descrTratt = GetEncodedString(reader[1].ToString());
                                    // String.Equals is an exact, case-sensitive ordinal
                                    // comparison, so "Abc" and "abc" do not match, and neither do
                                    // values that differ only in surrounding spaces.
                                    if (descrTratt.Equals(glsPanTrattamento))
                                    {
                                        ret.trattamentoEsterno.IdTrattamentiSuperficiali = (int)reader[0];
                                        ret.trattamentoEsterno.DescrTrattamentiSuperficiali = descrTratt;
                                        ret.trattamentoEsterno.trasmittanzaTermicaTrattamento = (double)reader[2];
                                        // Returning here leaves the using block, which disposes
                                        // the connection; the two Close calls below run only when
                                        // no treatment matched or none was requested.
                                        return ret;
                                    }
                                }
                            }
                        }
                    }
                    reader.Close();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                FppLogManager.LogManager.WriteLogException("GetGls - " + e.Message);
                Exception _e = new Exception("GetGls - " + e.Message);
                throw _e;
            }
            return ret;
        }

        public static GlasPanDb GetPnl(string pnlCode, string glsPanTrattamento)
        {
            GlasPanDb ret = new GlasPanDb();

            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();

                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_PNL");

                    mycmd.Connection = conn;

                    DbParameter code = DataAccessHelper.CreateParameter(mycmd, "@PnlCode", pnlCode);
                    mycmd.Parameters.Add(code);

                    DbDataReader reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            ret.pkId = (int)reader[0];
                            ret.descrizione = GetEncodedString(reader[1].ToString());
                            ret.trasmittanzaTermica = (double)reader[2];
                            ret.trasmittanzaLineare = (double)reader[3];
                        }
                        if (!glsPanTrattamento.Equals(""))
                        {
                            DbCommand mycmd2 = m_dbProvider.CreateCommand();
                            mycmd2.CommandText = GetSQLFromXml(m_queriesXmlPath + "PRINTERCS.XML", "GET_PNL_TRASMITTANZA_TRATTAMENTO");
                            mycmd2.Connection = conn;
                            DbParameter code2 = DataAccessHelper.CreateParameter(mycmd2, "@PnlId", ret.pkId);
                            mycmd2.Parameters.Add(code2);
                            // Closed before the treatment query for the same reason as in GetGls:
                            // the second reader runs on the same connection.
                            reader.Close();

                            reader = mycmd2.ExecuteReader();
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    String descrTratt = GetEncodedString(reader[1].ToString());
                                    if (descrTratt.Equals(glsPanTrattamento))
                                    {
                                        ret.trattamentoEsterno.IdTrattamentiSuperficiali = (int)reader[0];
                                        ret.trattamentoEsterno.DescrTrattamentiSuperficiali = descrTratt;
                                        ret.trattamentoEsterno.trasmittanzaTermicaTrattamento = (double)reader[2];
                                        return ret;
                                    }

                                }
                            }
                        }
                    }
                    reader.Close();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                FppLogManager.LogManager.WriteLogException("GetPnl - " + e.Message);
                Exception _e = new Exception("GetPnl - " + e.Message);
                throw _e;
            }
            return ret;
        }

        #endregion

        #region "JOBDATATABLE"

        #region "JOBSCONTROL"

        /// <summary>
        /// Reads every row of GET_JOB_LIST into a CommessaModel. Columns are read by name, so the
        /// query must expose AnnoCreaz, MeseCreaz, GiornoCreaz, AnnoMod, MeseMod, GiornoMod,
        /// AnnoArchiviazione, Ordine, NomeCommessa, Descrizione, Utente, RagioneSociale and
        /// Cantiere. The creation and modification dates arrive as separate year, month and day
        /// parts and are put back together here, and Cliente is filled from RagioneSociale.
        /// </summary>
        public static List<CommessaModel> dalGetJobsList()
        {
            List<CommessaModel> ret = new List<CommessaModel>();
            DbDataReader reader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_LIST");
                    mycmd.Connection = conn;

                    reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Each date part is parsed from its text and, if it fails, falls back
                            // on its own: year 1900, month 12, day 31. A NULL part gives empty
                            // text and so fails, which means a row whose six parts are all NULL
                            // gets year 1900, month 12, day 31 for both dates.
                            string _sAnnoCrea = reader["AnnoCreaz"].ToString();
                            Int32 _iAnnoCrea;
                            if (!Int32.TryParse(_sAnnoCrea, out _iAnnoCrea)) _iAnnoCrea = 1900;
                            string _sMeseCrea = reader["MeseCreaz"].ToString();
                            Int32 _iMeseCrea;
                            if (!Int32.TryParse(_sMeseCrea, out _iMeseCrea)) _iMeseCrea = 12;
                            string _sGiornoCrea = reader["GiornoCreaz"].ToString();
                            Int32 _iGiornoCrea;
                            if (!Int32.TryParse(_sGiornoCrea, out _iGiornoCrea)) _iGiornoCrea = 31;
                            string _sAnnoMod = reader["AnnoMod"].ToString();
                            Int32 _iAnnoMod;
                            if (!Int32.TryParse(_sAnnoMod, out _iAnnoMod)) _iAnnoMod = 1900;
                            string _sMeseMod = reader["MeseMod"].ToString();
                            Int32 _iMeseMod;
                            if (!Int32.TryParse(_sMeseMod, out _iMeseMod)) _iMeseMod = 12;
                            string _sGiornoMod = reader["GiornoMod"].ToString();
                            Int32 _iGiornoMod;
                            if (!Int32.TryParse(_sGiornoMod, out _iGiornoMod)) _iGiornoMod = 31;
                            Int32 _iAnnoArchiviaz;
                            // AnnoArchiviazione and Ordine fall back to 0 when their text does not
                            // parse.
                            if (!Int32.TryParse(reader["AnnoArchiviazione"].ToString(), out _iAnnoArchiviaz)) _iAnnoArchiviaz = 0;
                            Int32 _iOrdine;
                            if (!Int32.TryParse(reader["Ordine"].ToString(), out _iOrdine)) _iOrdine = 0;

                            // The DateTime constructor checks the combination, so fallbacks can
                            // mix with real parts. A parsed year Y with a NULL month and day gives
                            // day 31 of month 12 of Y. A parsed month 2 with an unparsable day
                            // gives day 31 of month 2, which throws ArgumentOutOfRangeException
                            // and aborts the whole list with "dalGetJobsList - ...".
                            CommessaModel c = new CommessaModel
                            {
                                NomeCommessa = reader["NomeCommessa"].ToString(),
                                Descrizione = reader["Descrizione"].ToString(),
                                Utente = reader["Utente"].ToString(),
                                Ordine = _iOrdine,
                                DataCreazione = new DateTime(_iAnnoCrea, _iMeseCrea, _iGiornoCrea),
                                DataModifica = new DateTime(_iAnnoMod, _iMeseMod, _iGiornoMod),
                                Cliente = reader["RagioneSociale"].ToString(),
                                Cantiere = reader["Cantiere"].ToString(),
                                AnnoArchiviazione = _iAnnoArchiviaz
                            };
                            ret.Add(c);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("dalGetJobsList - " + e.Message);
                throw _e;
            }
            return ret;
        }

        public static CommessaModel dalGetSingleJob(string nomeCommessa)
        {
            CommessaModel ret = new CommessaModel();
            DbDataReader reader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_SINGLE_JOB");
                    mycmd.Connection = conn;
                    DbParameter _tmp = DataAccessHelper.CreateParameter(mycmd, "@NomeCommessa", nomeCommessa);
                    mycmd.Parameters.Add(_tmp);

                    reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            // This parsing repeats dalGetJobsList step for step, so the two must
                            // be changed together for the single job and the list to agree.
                            string _sAnnoCrea = reader["AnnoCreaz"].ToString();
                            Int32 _iAnnoCrea;
                            if (!Int32.TryParse(_sAnnoCrea, out _iAnnoCrea)) _iAnnoCrea = 1900;
                            string _sMeseCrea = reader["MeseCreaz"].ToString();
                            Int32 _iMeseCrea;
                            if (!Int32.TryParse(_sMeseCrea, out _iMeseCrea)) _iMeseCrea = 12;
                            string _sGiornoCrea = reader["GiornoCreaz"].ToString();
                            Int32 _iGiornoCrea;
                            if (!Int32.TryParse(_sGiornoCrea, out _iGiornoCrea)) _iGiornoCrea = 31;
                            string _sAnnoMod = reader["AnnoMod"].ToString();
                            Int32 _iAnnoMod;
                            if (!Int32.TryParse(_sAnnoMod, out _iAnnoMod)) _iAnnoMod = 1900;
                            string _sMeseMod = reader["MeseMod"].ToString();
                            Int32 _iMeseMod;
                            if (!Int32.TryParse(_sMeseMod, out _iMeseMod)) _iMeseMod = 12;
                            string _sGiornoMod = reader["GiornoMod"].ToString();
                            Int32 _iGiornoMod;
                            if (!Int32.TryParse(_sGiornoMod, out _iGiornoMod)) _iGiornoMod = 31;
                            Int32 _iAnnoArchiviaz;
                            if (!Int32.TryParse(reader["AnnoArchiviazione"].ToString(), out _iAnnoArchiviaz)) _iAnnoArchiviaz = 0;
                            Int32 _iOrdine;
                            if (!Int32.TryParse(reader["Ordine"].ToString(), out _iOrdine)) _iOrdine = 0;
                            ret = new CommessaModel
                            {
                                NomeCommessa = reader["NomeCommessa"].ToString(),
                                Descrizione = reader["Descrizione"].ToString(),
                                Utente = reader["Utente"].ToString(),
                                Ordine = _iOrdine,
                                DataCreazione = new DateTime(_iAnnoCrea, _iMeseCrea, _iGiornoCrea),
                                DataModifica = new DateTime(_iAnnoMod, _iMeseMod, _iGiornoMod),
                                Cliente = reader["RagioneSociale"].ToString(),
                                Cantiere = reader["Cantiere"].ToString(),
                                AnnoArchiviazione = _iAnnoArchiviaz
                            };
                        }
                    }
                } // END USING
            }
            catch (Exception e)
            {
                Exception _e = new Exception("dalGetSingleJob - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Builds a list of distinct Utente values from GET_JOB_USERS, in the order they first
        /// appear. Contains compares with exact, case-sensitive equality, so "Abc" and "abc" are
        /// both kept. A NULL Utente becomes "" through DBNull.ToString and is then dropped as a
        /// duplicate of the first entry.
        /// </summary>
        public static List<string> dalGetJobUserList()
        {
            List<string> ret = new List<string>();
            // The empty entry is added before any query runs, so even with no rows the result
            // holds one element, and it is always at index 0.
            ret.Add(string.Empty);
            DbDataReader reader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_JOB_USERS");
                    mycmd.Connection = conn;

                    reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            if (reader["Utente"] != null)
                            {
                                string _us = reader["Utente"].ToString();
                                if (!ret.Contains(_us)) ret.Add(_us);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("dalGetJobUserList - " + e.Message);
                throw _e;
            }
            return ret;
        }

        /// <summary>
        /// Same shape as dalGetJobUserList, for the RagSoc column of GET_CLIENTS_RAGSOC: an empty
        /// string first, then each distinct value in the order the query returns it, deduplicated
        /// case-sensitively, with NULLs folded into the leading empty entry.
        /// </summary>
        public static List<string> dalGetClientRagSocList()
        {
            List<string> ret = new List<string>();
            ret.Add(string.Empty);
            DbDataReader reader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    DbCommand mycmd = m_dbProvider.CreateCommand();
                    mycmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "JOBCS.XML", "GET_CLIENTS_RAGSOC");
                    mycmd.Connection = conn;

                    reader = mycmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            if (reader["RagSoc"] != null)
                            {
                                string _us = reader["RagSoc"].ToString();
                                if (!ret.Contains(_us)) ret.Add(_us);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception _e = new Exception("dalGetClientRagSocList - " + e.Message);
                throw _e;
            }
            return ret;
        }
        #endregion

        #endregion

        #endregion
    }
}
