/*
 * Runs SQL text, read by name from XML files, against a database whose factory and connection
 * string are set by InitQueryHandler. That method must run before any query method, because each
 * one opens a fresh connection from m_dbProvider with m_connectionString and loads its SQL from a
 * file under m_queriesXmlPath. File names are stored with backslashes turned into '|' so that
 * lookups, inserts and deletes match the same rows. Folders are kept as a tree of path nodes, each
 * with a name and its parent's key, and 0 stands for the root. Storing a file walks or builds that
 * chain, and deleting a file prunes the chain upward. Most methods rethrow failures as a new
 * Exception whose message is a method name prefix plus the inner message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Data.Common;
using DorraLor.DLKData;
using DorraLor.Core.FPPro;
using DorraLor.Core.Exceptions;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        /// <summary>
        /// Connection string used by every query method. InitQueryHandler sets it, with the Access
        /// placeholder replaced or, for MySQL, rebuilt from scratch.
        /// </summary>
        static string m_connectionString;
        static string m_queriesXmlPath;
        /// <summary>
        /// Creates the connections and commands for all query methods. InitQueryHandler sets it
        /// only for Access or MySQL; any other DbType leaves it as it was.
        /// </summary>
        static DbProviderFactory m_dbProvider;
        /// <summary>
        /// Holds the DbType given to InitQueryHandler, compared against the ConfigHelper.DBType
        /// values.
        /// </summary>
        static int m_dbType;

        /// <summary>
        /// Set only by InitQueryHandlerDLKit, together with the factory below; none of the query
        /// methods in this class reads either field.
        /// </summary>
        static string connectionStringDLKit;
        static DbProviderFactory m_dbProviderDLKit;



        /// <summary>
        /// Inizializza le variabili di questo gestore
        /// </summary>
        /// <param name="QueriesXmlPath"></param>
        /// <returns></returns>
        public static bool InitQueryHandlerDLKit(string QueriesXmlPath)
        {
            //
            // Prende la connectionstring se MSAD come manager della blockchoice
            //
            connectionStringDLKit = DLKitIni.MSADBDataManager.Connection;

            // Both init methods write this shared folder path, so whichever runs last decides
            // where every query method looks for ACCESSORICS.XML and STRBLKCS.XML. The file name
            // is appended by plain concatenation, so the path needs its trailing separator.
            m_queriesXmlPath = QueriesXmlPath;

            //
            // Sostituisco i campi custom della connectionstring
            //
            if (connectionStringDLKit.Contains("[PATH]") && connectionStringDLKit.Contains("[MDB]") && connectionStringDLKit.Contains("[PASSWORD]"))
            {
                // Substitution happens only when all three placeholders are present. If any one is
                // missing, nothing is replaced, the OleDb factory is not set and the method
                // returns false.
                connectionStringDLKit = connectionStringDLKit.Replace("[PATH]", DLKitIni.MSADBDataManager.Path);
                connectionStringDLKit = connectionStringDLKit.Replace("[MDB]", DLKitIni.MSADBDataManager.Mdb);
                connectionStringDLKit = connectionStringDLKit.Replace("[PASSWORD]", DLKitIni.MSADBDataManager.Password);

                
                // The OleDb factory is assigned only on this path, after every placeholder has
                // been replaced.
                m_dbProviderDLKit = System.Data.OleDb.OleDbFactory.Instance;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Inizializza le variabili di questo gestore
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="MdbPath"></param>
        /// <param name="DbType"></param>
        /// <param name="QueriesXmlPath"></param>
        /// <returns></returns>
        public static bool InitQueryHandler(string ConnectionString, string MdbPath, int DbType, string QueriesXmlPath)
        {
            // Stores the inputs, then prepares the provider by DbType. Access keeps the given
            // string with [MDB_PATH] replaced and uses OleDb, and MySQL gets a rebuilt string and
            // the registered MySql.Data.MySqlClient factory. Any other value leaves m_dbProvider
            // untouched and still returns true, and so does every path that does not throw.
            m_connectionString = ConnectionString;
            m_queriesXmlPath = QueriesXmlPath;
            m_dbType = DbType;

            if (m_dbType == (int)ConfigHelper.DBType.DB_ACCESS)
            {

                if (m_connectionString.Contains("[MDB_PATH]"))
                {
                    // Replace swaps every occurrence of the marker for MdbPath exactly as given,
                    // with no quoting added.
                    m_connectionString = m_connectionString.Replace("[MDB_PATH]", MdbPath);
                }


                m_dbProvider = System.Data.OleDb.OleDbFactory.Instance;
            }
            else if (m_dbType == (int)ConfigHelper.DBType.DB_MYSQL)
            {
                // The original key=value pairs are kept for GetValue, which is used only when the
                // ini server name is empty.
                string[] prms = m_connectionString.Split(';');
                string NewconnectionString = String.Empty;
                // Settings from FPProIni win whenever its server name is non-empty. All five
                // fields then come from the ini, and the passed connection string is ignored
                // entirely.
                if (FPProIni.MySql.Db_Server_Name != "")
                {
                    NewconnectionString = string.Format("Server={0};Port={1};Database={2};Uid={3};Pwd={4};"
                    , FPProIni.MySql.Db_Server_Name
                    , FPProIni.MySql.Db_Port
                    , FPProIni.MySql.Db_Name
                    , FPProIni.MySql.Db_User
                    , FPProIni.MySql.Db_Passord);
                }
                else
                {
                    // Fallback that pulls each value from the passed string by case-insensitive
                    // key, so "user" matches "User=" but not "Uid=". A missing key becomes an
                    // empty value, so "Server=db;Database=x" gives
                    // "Server=db;Port=;Database=x;Uid=;Pwd=;".
                    NewconnectionString = string.Format("Server={0};Port={1};Database={2};Uid={3};Pwd={4};"
                    , GetValue(prms, "Server")
                    , GetValue(prms, "Port")
                    , GetValue(prms, "Database")
                    , GetValue(prms, "user")
                    , GetValue(prms, "Password"));
                }
                
                m_connectionString = NewconnectionString;

                try
                {
                    // GetFactoryClasses lists the providers registered in configuration. The loop
                    // checks that the MySQL invariant name is present before asking for the
                    // factory, so a missing connector surfaces as ErrorMySQLConnector rather than
                    // as a provider lookup error.
                    DataTable t = DbProviderFactories.GetFactoryClasses();

                    bool isMySqlInstalled = false;

                    foreach (DataRow dr in t.Rows)
                    {
                        if (dr["InvariantName"].ToString() == "MySql.Data.MySqlClient")
                        {
                            isMySqlInstalled = true;
                            break;
                        }
                    }


                    if (isMySqlInstalled)
                    {
                        m_dbProvider = DbProviderFactories.GetFactory("MySql.Data.MySqlClient");
                    }
                    else
                    {
                        throw new Exception(ErrorStrings.ErrorMySQLConnector);
                    }
                }
                catch (Exception e)
                {
                    // This catch also wraps the connector error thrown just above, so callers see
                    // "ProviderName - " followed by that message.
                    Exception Eret = new Exception("ProviderName - " + e.Message);
                    throw Eret;
                }


                // Runs only after the factory has been set. Once set to true here, mustEncoding
                // turns on the conversion in GetEncodedString, and this method never sets it back
                // to false.
                if (IsMySqlCharsetUnicode())
                {
                    mustEncoding = true;
                }
               
            }

            return true;
        }

        /// <summary>
        /// Returns the text after the first '=' of the first segment whose key matches, ignoring
        /// case and surrounding spaces, and does not trim that value. It returns an empty string
        /// when no segment matches. For {"Server=db", " port = 3306"} and key "Port", the key "
        /// port " trims to "PORT" and the result is " 3306".
        /// </summary>
        private static string GetValue(string[] prms, string key)
        {
            foreach(string s in prms){
                string[] values = s.Split('=');
                if (values[0].ToUpper().Trim() == key.Trim().ToUpper())
                {
                    return values[1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Legge dal file xml il testo SQL della query indicata
        /// </summary>
        /// <param name="xmlFileName"></param>
        /// <param name="queryName"></param>
        /// <returns></returns>
        public static string GetSQLFromXml(string xmlFileName, string queryName)
        {
            // Reloads the whole file on every call, with no caching, and returns the inner text of
            // the element at SQL/<queryName>. queryName must therefore be a valid XPath step
            // naming a direct child of the SQL root. A missing element makes SelectSingleNode
            // return null and the InnerText access fail; that failure, a missing file and bad XML
            // are all rethrown with the "GetSQLFromXml - " prefix.
            string q = null;

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(xmlFileName);
                XmlNode j = xDoc.SelectSingleNode("SQL/" + queryName);
                q = j.InnerText;
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("GetSQLFromXml - " + e.Message);
                throw Eret;
            }

            return q;
        }

        public static string GetEncodedString(string stringParam)
        {
            try
            {
                decimal test;
                // Converts only when the text is non-empty, mustEncoding is set and the text does
                // not parse as a decimal in the current culture, so numbers such as "12" and empty
                // strings pass through unchanged. The text is encoded to bytes with Windows1252
                // and decoded again with the system default code page. A null argument fails on
                // Equals and is rethrown with this method's prefix.
                if (!stringParam.Equals(string.Empty) && mustEncoding && !decimal.TryParse(stringParam,out test))
                {
                    stringParam = Encoding.Default.GetString(Windows1252.GetBytes(stringParam));
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("GetEncodedString - " + e.Message);
                throw Eret;
            }
            return stringParam;
        }

        /// <summary>
        /// Dato un certo nome di variabile ritorno una lista con tutti i valori di questa variabile
        /// attraverso le tipologie che la variabile ha.
        /// </summary>
        /// <param name="VarName"></param>
        /// <param name="Tipo"></param>
        /// <returns></returns>
        public static List<AccessoriVar> dalGetVar(string VarName, int Tipo)
        {
            // Builds one AccessoriVar per row of GET_VAR, with VarName and Tipo bound as @VarName
            // and @DoorWin. An empty list means no row matched.
            List<AccessoriVar> listVar = new List<AccessoriVar>();

            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ACCESSORICS.XML", "GET_VAR");

                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@VarName", VarName);
                    // OleDb binds parameters by position, not by name, so the order of the Add
                    // calls must follow the placeholders in the XML SQL.
                    cmd.Parameters.Add(param);

                    DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@DoorWin", Tipo);
                    cmd.Parameters.Add(param1);


                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Columns are read by ordinal: 0, 1, 4 and 6 must be strings, and 2, 3
                            // and 5 must be 16-bit integers. A NULL in any of them makes the typed
                            // getter throw, which ends the whole call with the "dalGetVar - "
                            // prefix.
                            AccessoriVar accVar = new AccessoriVar();
                            accVar.nome = reader.GetString(0);
                            accVar.descrizione = reader.GetString(1);
                            accVar.nozero = reader.GetInt16(2);
                            accVar.noedit = reader.GetInt16(3);
                            accVar.valore = reader.GetString(4);
                            accVar.predefinito = reader.GetInt16(5);
                            accVar.variabile_standard_eq = reader.GetString(6);
                            listVar.Add(accVar);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetVar - " + e.Message);
                throw Eret;
            }

            return listVar;
        }

        /// <summary>
        /// Cerca il nome e la descrizione di una stringa dato il nome file
        /// </summary>
        /// <param name="NomeFile"></param>
        /// <returns></returns>
        public static bool dalGetStrName(string NomeFile, out string out_StrName, out string out_Descr)
        {
            // Outputs start empty, so callers get "" and false when no row matches. Only the first
            // row is read, with the name taken from column 2 and the description from column 7,
            // both by ordinal.
            out_StrName = "";
            out_Descr = "";
            bool ret = false;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    // Converts the lookup value to the same '|' form that dalInsStrPathNames
                    // stores, so "C:\a\f.str" becomes "C:|a|f.str".
                    NomeFile = NomeFile.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_NAME");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            // ToString turns a NULL column into an empty string, so a matching row
                            // with no name still returns true.
                            out_StrName = reader[2].ToString();
                            out_Descr = reader[7].ToString();
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetStrName - " + e.Message);
                throw Eret;
            }

            return ret;
        }

        /// <summary>
        /// Cerca i dati di un blocco dato il nome file
        /// </summary>
        /// <param name="NomeFile"></param>
        /// <returns></returns>
        public static bool dalGetBlkName(string NomeFile, out string out_BlkName, out long out_TipoBloccoId, out int out_DoorWin, out long out_TipoPRMId, out int out_NumAnte, out string out_Descr)
        {
            // Every output is given a default first, so a miss returns false with empty strings
            // and zeros.
            out_BlkName = "";

            out_Descr = "";
            out_TipoBloccoId = 0;
            out_DoorWin = 0;
            out_TipoPRMId = 0;
            out_NumAnte = 0;

            bool ret = false;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    NomeFile = NomeFile.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_BLK_NAME");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            // Columns are read by name, and each NULL falls back to "" or 0.
                            // Numeric columns go through Convert.ToInt32, so stored values must
                            // fit in an int before they are widened into the long outputs.
                            out_BlkName = (reader["NomeBlk"] == DBNull.Value) ? string.Empty : reader["NomeBlk"].ToString();
                            out_TipoBloccoId = (reader["TipoBloccoId"] == DBNull.Value) ? 0 : Convert.ToInt32(reader["TipoBloccoId"]);
                            out_DoorWin = (reader["DoorWin"] == DBNull.Value) ? 0 : Convert.ToInt32(reader["DoorWin"]);
                            out_TipoPRMId = (reader["TipoPRMId"] == DBNull.Value) ? 0 : Convert.ToInt32(reader["TipoPRMId"]);
                            out_NumAnte = (reader["NumAnte"] == DBNull.Value) ? 0 : Convert.ToInt32(reader["NumAnte"]);
                            out_Descr = (reader["Descr"] == DBNull.Value) ? string.Empty : reader["Descr"].ToString();
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetBlkName - " + e.Message);
                throw Eret;
            }

            return ret;
        }


        /// <summary>
        /// Ritorna la pkid di una stringa
        /// </summary>
        /// <param name="NomeFile"></param>
        /// <returns></returns>
        public static long dalGetStrPkId(string NomeFile)
        {
            // Returns the first column of the first GET_STR_PKID row as an int, or 0 when there is
            // no row. The initial -1 is always overwritten unless the call throws, and callers
            // treat a value above 0 as an existing record.
            int pkId = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    NomeFile = NomeFile.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_PKID");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader != null && reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            // GetInt32 requires the key column to hold a 32-bit integer.
                            pkId = reader.GetInt32(0);
                        }
                        else
                            pkId = 0;
                    }
                    else
                    {
                        pkId = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetVar - " + e.Message);
                throw Eret;
            }

            return pkId;
        }

        /// <summary>
        /// Ritorna la pkid di un blocco
        /// </summary>
        /// <param name="NomeFile"></param>
        /// <returns></returns>
        public static long dalGetBlkPkId(string NomeFile)
        {
            // Same lookup as dalGetStrPkId, but against GET_BLK_PKID. It returns the first column
            // of the first row, or 0 when nothing matches.
            int pkId = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    NomeFile = NomeFile.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_BLK_PKID");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader != null && reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            pkId = reader.GetInt32(0);
                        }
                        else
                            pkId = 0;
                    }
                    else
                    {
                        pkId = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetBlkPkId - " + e.Message);
                throw Eret;
            }

            return pkId;
        }


        /// <summary>
        /// Inserisce o aggiorna una stringa dato il nome file.
        /// </summary>
        /// <returns></returns>
        public static int dalInsStrNames(string fileName, string strName, string Descr, string CodiceFlussoProduttivo)
        {
            // Upsert keyed on the file name: a key above 0 routes to the update and anything else
            // to the insert. The result is that method's affected row count, or -1.
            long PkId = dalGetStrPkId(fileName);

            if (PkId > 0)
            {
                //
                // <pkId> > 0 vuol dire che la stringa è già presente nel 
                // database per cui faccio l'update del path e di tutto il resto
                //
                return dalUpdStrPathNames(PkId, fileName, strName, Descr, CodiceFlussoProduttivo);
            }
            else
            {
                //
                // Non ci sono stringhe trovate per cui devo fare l'insert.
                //
                return dalInsStrPathNames(fileName, strName, Descr,CodiceFlussoProduttivo);
            }
        }

        /// <summary>
        /// Inserisce o aggiorna un blocco dato il nome file.
        /// </summary>
        /// <returns></returns>
        public static int dalInsBlkNames(string fileName, string blkName, long TipoBloccoId, int DoorWin, long TipoPRMId, int NumAnte, string Descr)
        {
            // Same upsert as dalInsStrNames, keyed on dalGetBlkPkId and passing every block field
            // through unchanged.
            long PkId = dalGetBlkPkId(fileName);

            if (PkId > 0)
            {
                //
                // <pkId> > 0 vuol dire che il blocco è già presente nel 
                // database per cui faccio l'update del path e di tutto il resto
                //
                return dalUpdBlkPathNames(PkId, fileName, blkName, TipoBloccoId, DoorWin, TipoPRMId, NumAnte, Descr);
            }
            else
            {
                //
                // Non ci sono blocchi trovati per cui devo fare l'insert.
                //
                return dalInsBlkPathNames(fileName, blkName, TipoBloccoId, DoorWin, TipoPRMId, NumAnte, Descr);
            }
        }

        public static int dalInsStrPathNames(string FileName, string StrName, string Descr, string CodiceFlussoProduttivo)
        {
            int ret = -1;

            // Returns -1 early only when both the file name and the string name are null or empty;
            // either one alone is enough to continue.
            if ((FileName == "" || FileName == null) && (StrName == "" || StrName == null))
                return ret;

            // Builds the folder with a trailing backslash, so "C:\a\b\f.str" gives "C:\a\b\",
            // which dalGetStrPathRef splits into the nodes "C:", "a" and "b". The append is
            // skipped only when the folder is exactly "\".
            string FileDir = System.IO.Path.GetDirectoryName(FileName);
            if (FileDir != @"\")
                FileDir += "\\";
            string FileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(FileName);
            string FileExt = System.IO.Path.GetExtension(FileName);

            string PathRoot = System.IO.Path.GetPathRoot(FileName);

            string NomeFile = FileName;
            // Backslashes become "|", matching the form used by the lookup queries for the same
            // file.
            NomeFile = NomeFile.Replace(@"\", @"|");

            string NomeStr = StrName;

            // The bare file name with its extension, such as "f.str" for the example above.
            string NomeFileDir = FileNameNoExt + FileExt;

            string _Descr = Descr;

            string _FlussoProduttivo = CodiceFlussoProduttivo;

            long Rif = 0;
            // The file row is written only when the folder chain resolves. Rif then holds the key
            // of the deepest folder node, or 0 for a root-only path. A failed resolution returns
            // -1 without inserting the file row.
            if (dalGetStrPathRef(FileDir, out Rif) == 1)
            {
                try
                {
                    using (DbConnection cn = m_dbProvider.CreateConnection())
                    {
                        cn.ConnectionString = m_connectionString;
                        cn.Open();

                        DbCommand cmd = m_dbProvider.CreateCommand();
                        cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "INS_STRPATH_NAMES");
                        cmd.Connection = cn;

                        // Parameters
                        DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                        cmd.Parameters.Add(param);

                        DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@NomeStr", NomeStr);
                        cmd.Parameters.Add(param1);

                        // Keys are passed as double, as every key parameter in these methods is.
                        DbParameter param2 = DataAccessHelper.CreateParameter(cmd, "@Rif", (double)Rif);
                        cmd.Parameters.Add(param2);

                        DbParameter param3 = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", NomeFileDir);
                        cmd.Parameters.Add(param3);

                        DbParameter param4 = DataAccessHelper.CreateParameter(cmd, "@Descr", _Descr);
                        cmd.Parameters.Add(param4);

                        DbParameter param5 = DataAccessHelper.CreateParameter(cmd, "@FlussoProduttivo", _FlussoProduttivo);
                        cmd.Parameters.Add(param5);

                        // ExecuteReader runs the INSERT, and RecordsAffected on the reader gives
                        // the inserted row count. Anything below 1 returns -1.
                        DbDataReader reader = cmd.ExecuteReader();

                        if (reader.RecordsAffected >= 1)
                        {
                            ret = reader.RecordsAffected;
                        }
                        else
                        {
                            ret = -1;
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception Eret = new Exception("dalUpdStrPathNames - " + e.Message);
                    throw Eret;
                }
            }

            return ret;
        }



        /// <summary>
        /// Rewrites the stored row with key PkId from a possibly new FileName. The folder chain is
        /// resolved again from the new directory, so a file moved to another folder points at the
        /// new folder node, and the stored '|' name and bare file name are replaced as well.
        /// Returns the updated row count, or -1, including when the folder cannot be resolved.
        /// </summary>
        public static int dalUpdStrPathNames(long PkId, string FileName, string StrName, string Descr, string CodiceFlussoProduttivo)
        {
            int ret = -1;

            if ((FileName == "" || FileName == null) && (StrName == "" || StrName == null))
                return ret;

            string fileNameDir;
            long Rif;
            
            dalGetStrPathFileNameDir(PkId, out fileNameDir, out Rif);

            string FileDir = System.IO.Path.GetDirectoryName(FileName);
            if (FileDir != @"\")
                FileDir += "\\";
            string FileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(FileName);
            string FileExt = System.IO.Path.GetExtension(FileName);

            string PathRoot = System.IO.Path.GetPathRoot(FileName);

            string NomeFile = FileName;
            NomeFile = NomeFile.Replace(@"\", @"|");

            string NomeStr = StrName;

            string NomeFileDir = FileNameNoExt + FileExt;

            string _Descr = Descr;

            string _FlussoProduttivo = CodiceFlussoProduttivo;

            long Rif2 = 0;
            // Resolves the folder the same way as the insert does, creating any missing nodes
            // before the update runs.
            if (dalGetStrPathRef(FileDir, out Rif2) == 1)
            {
                try
                {
                    using (DbConnection cn = m_dbProvider.CreateConnection())
                    {
                        cn.ConnectionString = m_connectionString;
                        cn.Open();

                        DbCommand cmd = m_dbProvider.CreateCommand();
                        cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "UPD_STRPATH_NAMES");
                        cmd.Connection = cn;

                        // Parameters
                        DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomeFile);
                        cmd.Parameters.Add(param);

                        DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@NomeStr", NomeStr);
                        cmd.Parameters.Add(param1);

                        DbParameter param2 = DataAccessHelper.CreateParameter(cmd, "@Rif", (double)Rif2);
                        cmd.Parameters.Add(param2);

                        DbParameter param3 = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", NomeFileDir);
                        cmd.Parameters.Add(param3);

                        DbParameter param4 = DataAccessHelper.CreateParameter(cmd, "@Descr", _Descr);
                        cmd.Parameters.Add(param4);

                        DbParameter param5 = DataAccessHelper.CreateParameter(cmd, "@FlussoProduttivo", _FlussoProduttivo);
                        cmd.Parameters.Add(param5);

                        // @PkId is added last, so under positional OleDb binding it must match the
                        // last placeholder in UPD_STRPATH_NAMES.
                        DbParameter param6 = DataAccessHelper.CreateParameter(cmd, "@PkId", (double)PkId);
                        cmd.Parameters.Add(param6);
                        


                        DbDataReader reader = cmd.ExecuteReader();

                        if (reader.RecordsAffected >= 1)
                        {
                            ret = reader.RecordsAffected;
                        }
                        else
                        {
                            ret = -1;
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception Eret = new Exception("dalUpdStrPathNames - " + e.Message);
                    throw Eret;
                }
            }

            return ret;
        }


        /// <summary>
        /// Reads one path node by key. It returns 1 with the node's name and parent key, or 0 with
        /// "" and -1 when the key has no row. dalDelStrPathNames uses it to climb from a folder
        /// node to its parent.
        /// </summary>
        private static int dalGetStrPathFileNameDir(long PathRef, out string outString_FileNameDir, out long outlong_FatherPathRef)
        {
            outString_FileNameDir = "";
            outlong_FatherPathRef = -1;

            int ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STRPATH_FILENAMEDIR");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@PkId", (double)PathRef);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            outString_FileNameDir = reader[0].ToString();
                            // The parent key column must hold a 32-bit integer, which is widened
                            // to long.
                            outlong_FatherPathRef = reader.GetInt32(1);
                            ret = 1;
                        }
                        else
                            ret = 0;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetStrPathFileNameDir - " + e.Message);
                throw Eret;
            }

            return ret;
        }


        /// <summary>
        /// Estrae da una path completa l'id della path e lo mette in PathRef.
        /// Se la path non esiste la crea e mette in PathRef l'id appena creato
        /// </summary>
        /// <param name="FullPath"></param>
        /// <param name="PathRef"></param>
        /// <returns></returns>
        public static int dalGetStrPathRef(string FullPath, out long PathRef)
        {
            // Walks the folder chain from the root, starting with parent key 0. Each segment is
            // looked up under the current parent and inserted if missing, and its key becomes the
            // parent for the next segment. For example, "C:\a\" becomes "C:|a|"; "C:" is found or
            // created under 0, say as key 3, then "a" under 3, say as key 5, and PathRef ends as 5
            // with result 1.
            int ret = -1;

            PathRef = 0;
            string path;
            long FatherPk = 0;
            long ChildPk = 0;
            path = FullPath;
            path = path.Replace(@"\", @"|");

            path = path.Trim();
            // Empty input, or a single character such as "\" (now "|"), counts as the root: key 0
            // and success, with no query run.
            if (path == "" || path.Length == 1) //Root
            {
                PathRef = 0;
                ret = 1;
            }
            else
            {
                string[] split_path = path.Split('|');
                foreach (string s in split_path)
                {
                    // Empty segments come from leading, trailing or doubled separators and are
                    // skipped. If every segment is empty, ret stays -1 and PathRef stays 0.
                    if (s == "")
                        continue;

                    ChildPk = dalGetStrPathPkId(s, FatherPk);

                    if (ChildPk > 0)
                    {
                        ret = 1;
                    }
                    else
                    {
                        ret = 1;
                        // A missing node is inserted and then read back, because dalSetStrPath
                        // reports only a row count and not the new key. If either step fails, the
                        // walk stops with -1, and any nodes already created stay in place.
                        if (dalSetStrPath(s, FatherPk) <= 0)
                        {
                            ret = -1;
                            break;
                        }

                        ChildPk = dalGetStrPathPkId(s, FatherPk);
                        if (ChildPk <= 0)
                        {
                            ret = -1;
                            break;
                        }
                    }
                    // The found or new key becomes the parent for the next segment, so nodes with
                    // the same name under different parents stay distinct.
                    FatherPk = ChildPk;
                }

                if (ret == 1)
                {
                    // PathRef is set only on success; on failure the caller sees 0.
                    PathRef = ChildPk;
                }
            }


            return ret;
        }


        /// <summary>
        /// Inserts one path node named Path under parent key PathRef. Returns the affected row
        /// count, or -1 when no row was affected.
        /// </summary>
        public static int dalSetStrPath(string Path, long PathRef)
        {
            int ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "INS_STRPATH");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@Rif", (double)PathRef);
                    DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", Path);
                    // Under OleDb the Add order (@Rif, then @NomeFileDir) is the binding order,
                    // whatever order the parameters were created in.
                    cmd.Parameters.Add(param);
                    cmd.Parameters.Add(param1);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.RecordsAffected >= 1)
                    {
                        ret = reader.RecordsAffected;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalSetStrPath - " + e.Message);
                throw Eret;
            }

            return ret;
        }

        /// <summary>
        /// Returns the key of the node named Path under parent PkId, or 0 when no row matches. The
        /// value stays -1 only if a row was reported but could not be read.
        /// </summary>
        public static long dalGetStrPathPkId(string Path, long PkId)
        {

            long ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STRPATH_PKID");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", Path);
                    DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@Rif", (double)PkId);
                    cmd.Parameters.Add(param);
                    cmd.Parameters.Add(param1);


                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            object obj = reader.GetValue(0);
                            // Convert.ChangeType turns whatever numeric type the provider returns
                            // into long. A NULL key throws and is rethrown with this method's
                            // prefix.
                            ret = (long)Convert.ChangeType(obj, typeof(long));
                        }
                    }
                    else
                        ret = 0;
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetStrPathPkId - " + e.Message);
                throw Eret;
            }


            return ret;
        }



        /// <summary>
        /// Cancella le stringhe accessorie con un dato nomefile
        /// </summary>
        /// <param name="FileNameWithPath"></param>
        /// <returns></returns>
        public static int dalDelStrNames(string FileNameWithPath)
        {
            // Deletes the file rows stored under the '|' form of FileNameWithPath, then prunes
            // folder nodes above them. Returns the deleted row count, or -1 for empty input or
            // when nothing was deleted; the pruning result is not reported.
            int ret = -1;

            if (FileNameWithPath == "" || FileNameWithPath == null)
                return ret;

            string FilePath = System.IO.Path.GetDirectoryName(FileNameWithPath);
            string FileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(FileNameWithPath);
            string FileExt = System.IO.Path.GetExtension(FileNameWithPath);

            string PathRoot = System.IO.Path.GetPathRoot(FileNameWithPath);

            long PathRef = 0;

            string FileName = FileNameNoExt + FileExt;
            // The folder key is fetched before the delete runs, giving the pruning step after it a
            // starting node.
            PathRef = dalGetStrPathRefId(FileNameWithPath, FileName);

            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    FileNameWithPath = FileNameWithPath.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "DEL_STR_NAMES");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", FileNameWithPath);
                    cmd.Parameters.Add(param);


                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.RecordsAffected >= 1)
                    {
                        ret = reader.RecordsAffected;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalDelStrNames - " + e.Message);
                throw Eret;
            }


            // Runs only after the delete has finished. A PathRef of 0 or less makes it return at
            // once.
            dalDelStrPathNames(PathRef);

            return ret;
        }

        public static long dalGetStrPathRefId(string FileNameWithPath, string FileName)
        {
            // Looks up a folder key from both the bare file name and the '|' form of the full
            // name. Returns the first column as long, or 0 when no row matches.
            long ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    FileNameWithPath = FileNameWithPath.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STRPATH_REFID");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", FileName);
                    DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@NomeFile", FileNameWithPath);
                    cmd.Parameters.Add(param);
                    cmd.Parameters.Add(param1);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            object obj = reader.GetValue(0);
                            ret = (long)Convert.ChangeType(obj, typeof(long));
                        }
                    }
                    else
                        ret = 0;
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetStrPathRefId - " + e.Message);
                throw Eret;
            }

            return ret;
        }

        /// <summary>
        /// Climbs from folder key PkId toward the root, deleting each node for which
        /// GET_STRPATH_NUMBER returns 0. For example, with b = 7 under a = 5 under C: = 3, if 7
        /// returns 0 it is deleted and the walk moves to 5; if 5 returns 2, the walk ends and a
        /// stays. Returns -1 for PkId of 0 or less, otherwise 1 however many nodes were deleted.
        /// </summary>
        public static int dalDelStrPathNames(long PkId)
        {
            int ret = -1;
            if (PkId <= 0)
                return ret;

            ret = 1;

            long i = PkId;
            string Path;
            long Rif = 0;

            // Only exactly 0 continues the loop, so a -1 from dalGetStrPathNumber also ends it.
            while (dalGetStrPathNumber(i) == 0)
            {
                if (dalGetStrPathFileNameDir(i, out Path, out Rif) == 1)
                {
                    // The node is deleted by name plus parent key, and that parent key becomes the
                    // next node to check. The delete's own result is not checked.
                    dalDelStrPath(Path, Rif);
                    i = Rif;
                }
                else
                {
                    // A key with no node row ends the climb.
                    break;
                }
            }

            return ret;
        }

        public static long dalGetStrPathNumber(long PathRef)
        {
            // Runs GET_STRPATH_NUMBER with @Rid set to PathRef and returns its first column as
            // long, or 0 when there is no row. dalDelStrPathNames deletes a node only when this
            // value is 0.
            long ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STRPATH_NUMBER");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@Rid", (double)PathRef);
                    cmd.Parameters.Add(param);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            object obj = reader.GetValue(0);
                            ret = (long)Convert.ChangeType(obj, typeof(long));
                        }
                    }
                    else
                        ret = 0;
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetStrPathNumber - " + e.Message);
                throw Eret;
            }

            return ret;
        }


        public static int dalDelStrPath(string FileNameWithPath, long PathRef)
        {
            // Deletes the path node matching the given name and parent key. Returns the affected
            // count, or -1.
            int ret = -1;
            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();

                    // Applies the same '|' conversion as for file names. Node names made by
                    // dalGetStrPathRef come from splitting on '|', so they contain no backslash
                    // and pass through unchanged.
                    FileNameWithPath = FileNameWithPath.Replace('\\', '|');
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "DEL_STRPATH");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFileDir", FileNameWithPath);
                    cmd.Parameters.Add(param);
                    DbParameter param1 = DataAccessHelper.CreateParameter(cmd, "@Rid", (double)PathRef);
                    cmd.Parameters.Add(param1);

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.RecordsAffected >= 1)
                    {
                        ret = reader.RecordsAffected;
                    }
                    else
                    {
                        ret = -1;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalDelStrPath - " + e.Message);
                throw Eret;
            }


            return ret;
        }

        public static List<Tuple<string,string>> dalGetFlussoProduttivo(string Codice, string Descrizione)
        {
            // Returns every row of GET_FLUSSO_PRODUTTIVO as a pair of its first two columns turned
            // into strings. NULLs become empty strings through ToString, and no rows gives an
            // empty list.
            List<Tuple<string,string>> lista = new List<Tuple<string, string>>();

            try
            {
                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_FLUSSO_PRODUTTIVO");
                    cmd.Connection = cn;

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            Tuple<string, string> temp = new Tuple<string, string>(reader[0].ToString(),reader[1].ToString());
                            lista.Add(temp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetFlussoProduttivo - " + e.Message);
                throw Eret;
            }

            return lista;
        }

        public static int dalGetStrFlussoProduttivo(string NomeFile, ref string CodiceFlussoProduttivo)
        {
            // Looks up the code stored for a file by the trimmed '|' form of its name. It writes
            // the code into CodiceFlussoProduttivo only when a row is read, so otherwise the
            // caller's value is left as it was.
            int ret = -1;
            try
            {
                // Backslashes are swapped to match the stored file-name form used elsewhere.
                string NomePathRif = NomeFile;
                NomePathRif = NomePathRif.Replace(@"\", @"|");
                NomePathRif = NomePathRif.Trim();

                using (DbConnection cn = m_dbProvider.CreateConnection())
                {
                    cn.ConnectionString = m_connectionString;
                    cn.Open();

                    DbCommand cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_FLUSSO_PRODUTTIVO");
                    cmd.Connection = cn;

                    // Parameters
                    DbParameter param = DataAccessHelper.CreateParameter(cmd, "@NomeFile", NomePathRif);
                    cmd.Parameters.Add(param);


                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        if (reader.Read())
                        {
                            object obj = reader.GetValue(0);
                            // Only the first row is used; its first column is converted to a
                            // string by Convert.ChangeType.
                            CodiceFlussoProduttivo = (string)Convert.ChangeType(obj, typeof(string));
                        }
                    }
                    else
                    {
                        ret = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Exception Eret = new Exception("dalGetFlussoProduttivo - " + e.Message);
                throw Eret;
            }

            return ret;
        }
    }
}
