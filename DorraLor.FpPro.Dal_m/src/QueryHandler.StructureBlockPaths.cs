/*
 * Keeps a folder tree and per-file records for block and structure files in the database, along
 * with their use counts and favorite flags. Each method that runs a query opens its own connection
 * from m_dbProvider and m_connectionString, loads its SQL by key from STRBLKCS.XML under
 * m_queriesXmlPath, and rethrows any failure as a new Exception whose message starts with the
 * method name. File and folder names are stored with '|' in place of '\', so paths are converted
 * on the way in and converted back on the way out. Folders are rows that hold a name and the id of
 * their parent, with 0 as the parent of top-level folders. dalGetBlkPathRef walks or builds that
 * chain when a block is renamed, and dalDelBlkNames walks it upward to drop folders that are empty
 * after a delete. The list readers can keep only names for which rootPath joined with the relative
 * name exists on disk.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        #region STRBLKCS

        /// <summary>
        /// Tells whether the first segment of a backslash path is a known top-level block folder,
        /// meaning dalGetBlkPathLK finds it under parent 0 with a positive result. For
        /// "Levers\Ring\A.pml" only "Levers" is looked up. A path that starts with a backslash has
        /// an empty first segment and returns false without touching the database. A null Path
        /// throws inside the try and is rethrown with this method's name.
        /// </summary>
        public static bool dalGetBlkRootLK( string Path )
        {
            try
            {
                String[] vettore = Path.Split( '\\' );

                if ( vettore.Count() < 1 || vettore[0] == "" ) return false;

                return dalGetBlkPathLK( vettore[0], 0 ) > 0;
            }
            catch ( Exception ex )
            {
                // Callers get a plain Exception that keeps only the inner message behind the
                // method-name prefix, not the original exception type.
                Exception e = new Exception( "dalGetBlkRootLK - " + ex.Message );
                throw e;
            }
        }

        public static long dalGetBlkPathLK( string Path, long PkId )
        {
            long result = -1;
            try
            {
                // The using block closes the connection on every exit, including the rethrow
                // below.
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // The SQL text comes from the XML file under this key, so the parameter names
                    // bound below must match the names used in that query.
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLKPATH_LK" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", Path );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rif", PkId );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            Object obj = dbDataReader.GetValue( 0 );
                            // Convert.ChangeType accepts whatever integer type the provider
                            // returns for the id column, such as int or long.
                            result = (long)Convert.ChangeType( obj, typeof( long ) );
                        }
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetBlkPathLK - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Structure counterpart of dalGetBlkRootLK: the first backslash segment is checked with
        /// dalGetStrPathLK under parent 0, and an empty first segment returns false.
        /// </summary>
        public static bool dalGetStrRootLK( string Path )
        {
            try
            {
                String[] vettore = Path.Split( '\\' );
                if ( vettore.Count() < 1 || vettore[0] == "" ) return false;

                return dalGetStrPathLK( vettore[0], 0 ) > 0;
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrRootLK - " + ex.Message );
                throw e;
            }
        }

        /// <summary>
        /// Same lookup as dalGetBlkPathLK but through GET_STRPATH_LK: 0 when there are no rows,
        /// otherwise the first column as a long.
        /// </summary>
        public static long dalGetStrPathLK( string Path, long PkId )
        {
            long result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_STRPATH_LK" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", Path );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rif", PkId );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            Object obj = dbDataReader.GetValue( 0 );
                            result = (long)Convert.ChangeType( obj, typeof( long ) );
                        }
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrPathLK - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Reads the stored use count for one file, with IsBlock choosing the block or structure
        /// query. A row whose first column is DBNull gives 0. No row at all leaves -1, unlike the
        /// folder lookups above, which return 0 when there are no rows.
        /// </summary>
        public static long dalGetStrBlkUsesNumber( string NomeFileAndPath, bool IsBlock )
        {
            long result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // Stored names use '|' as separator, so "Levers\A.pml" is sent as
                    // "Levers|A.pml".
                    NomeFileAndPath = NomeFileAndPath.Replace( '\\', '|' );
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLK_USESNUMBER" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_USESNUMBER" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", NomeFileAndPath );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            // The DBNull test comes before GetValue because converting DBNull to
                            // long would throw.
                            if ( !dbDataReader.IsDBNull( 0 ) )
                            {
                                Object obj = dbDataReader.GetValue( 0 );
                                result = (long)Convert.ChangeType( obj, typeof( long ) );
                            }
                            else
                                result = 0;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrBlkUsesNumber - " + ex.Message );
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Writes UsesNumber for one file through UPD_BLK_USESNUMBER or UPD_STR_USESNUMBER and
        /// returns true when the reader reports at least one affected row. An empty name returns
        /// false with no database work. A null name passes that test and throws at Replace, outside
        /// the try, so it is not wrapped.
        /// </summary>
        public static bool dalUpdStrBlkUsesNumber( string NomeFileAndPath, bool IsBlock, long UsesNumber )
        {
            bool result = false;

            if ( NomeFileAndPath == "" ) return result;

            string strNomeFile = NomeFileAndPath;
            strNomeFile = strNomeFile.Replace( "\\", "|" );
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "UPD_BLK_USESNUMBER" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "UPD_STR_USESNUMBER" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@UsesNumber", UsesNumber );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", strNomeFile );
                    dbCommand.Parameters.Add( dbParam );

                    int rowCount = 0;
                    rowCount = dbCommand.ExecuteNonQuery();

                    // The result is taken from RecordsAffected of this reader.
                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.RecordsAffected >= 1 )
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalUpdStrPathNames - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Returns up to MaxNumElements relative names, in the order the GET_BLK_MOSTCOMMON or
        /// GET_STR_MOSTCOMMON query yields them, converted back to backslash form. Rows with a
        /// DBNull first column are skipped. With checkExistence set, a row whose file is missing
        /// under rootPath is also skipped and does not count toward the limit. The loop stops at
        /// the first non-null row read after the limit is reached, so a MaxNumElements of 0 or less
        /// yields an empty list.
        /// </summary>
        public static List<string> dalGetStrBlkMostCommon( bool IsBlock, int MaxNumElements, string rootPath, bool checkExistence )
        {
            List<string> MostCommonList = new List<string>();
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLK_MOSTCOMMON" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_MOSTCOMMON" );
                    dbCommand.Connection = connection;

                    // This query takes no parameters, so the ranking and order come entirely from
                    // the SQL.
                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        int Count = 0;
                        while ( dbDataReader.Read() )
                        {
                            if ( !dbDataReader.IsDBNull( 0 ) )
                            {
                                if ( Count < MaxNumElements )
                                {
                                    string relPath = dbDataReader[0].ToString();
                                    relPath = relPath.Replace( "|", "\\" );
                                    // GetDirectoryName returns "\" for a name directly under the
                                    // root that is written with a leading backslash, such as
                                    // "\A.pml". That name is appended as is, giving rootPath +
                                    // "\A.pml". Any other name gets a separator in between, so
                                    // "Levers\A.pml" becomes rootPath + "\Levers\A.pml".
                                    String relativeNameWithoutExt = System.IO.Path.GetDirectoryName( relPath );
                                    string fullpath = rootPath;
                                    if ( relativeNameWithoutExt == "\\" )
                                        fullpath += relPath;
                                    else
                                        fullpath += "\\" + relPath;

                                    bool aggiungere = false;
                                    // File.Exists returns false for missing files and also for
                                    // paths it cannot check, so both kinds are dropped when
                                    // checkExistence is set.
                                    if ( checkExistence )
                                    {
                                        if ( File.Exists( fullpath ) ) aggiungere = true;
                                    }
                                    else aggiungere = true;

                                    if ( aggiungere )
                                    {
                                        // The list holds the relative name in backslash form, not
                                        // the full path built for the check.
                                        MostCommonList.Add( relPath );
                                        // Count moves only on kept rows, so rows skipped for
                                        // missing files let later rows fill the limit.
                                        Count++;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrBlkMostCommon - " + ex.Message );
                throw e;
            }

            return MostCommonList;
        }

        /// <summary>
        ///   Delete C And S coded Blocks/Structure files
        /// </summary>
        /// <param name="FileNameWithPath">
        ///   Es.: \Maniglie\Lever_Ring-OpenPositions_00.pml = File with Folder name
        /// </param>
        /// <returns>
        ///   -1 = Error or the file was not found, >0 = the number of the deleted obj in table
        /// </returns>
        public static int dalDelBlkNames( string FileNameWithPath )
        {
            int result = -1;
            if ( FileNameWithPath == "" || FileNameWithPath == null )
            {
                return result;
            }
            else
            {
                string strPath = Path.GetDirectoryName( FileNameWithPath );
                string strNomeFile = Path.GetFileNameWithoutExtension( FileNameWithPath );
                string strEstensione = Path.GetExtension( FileNameWithPath );
                string strPathRoot = Path.GetPathRoot( FileNameWithPath );
                long PathPkId = 0;

                // For "\Maniglie\Lever_Ring-OpenPositions_00.pml" this is
                // "Lever_Ring-OpenPositions_00.pml", which dalGetBlkPathRefId pairs with the full
                // name to find the folder id.
                string nomeFileConEstensione = strNomeFile + strEstensione;
                // The folder id is read before the file row is deleted, and dalDelBlkPathNames
                // starts from it after the delete. A failure here throws before anything is
                // deleted.
                PathPkId = QueryHandler.dalGetBlkPathRefId( FileNameWithPath, nomeFileConEstensione );
                try
                {
                    using ( DbConnection connection = m_dbProvider.CreateConnection() )
                    {
                        connection.ConnectionString = m_connectionString;
                        connection.Open();

                        DbCommand dbCommand = m_dbProvider.CreateCommand();
                        // The delete matches the full name in '|' form, such as
                        // "|Maniglie|Lever_Ring-OpenPositions_00.pml".
                        FileNameWithPath = FileNameWithPath.Replace( '\\', '|' );
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "DEL_BLK_NAMES" );
                        dbCommand.Connection = connection;

                        DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", FileNameWithPath );
                        dbCommand.Parameters.Add( dbParam );

                        DbDataReader dbDataReader = dbCommand.ExecuteReader();
                        if ( dbDataReader.RecordsAffected >= 1 )
                        {
                            result = dbDataReader.RecordsAffected;
                        }
                    }
                }
                catch ( Exception ex )
                {
                    Exception e = new Exception( "dalDelBlkNames - " + ex.Message );
                    throw e;
                }

                // Folder pruning runs after the delete even when no row matched. When the id from
                // dalGetBlkPathRefId is 0 or -1, dalDelBlkPathNames returns at once. Its result
                // does not change what this method returns.
                QueryHandler.dalDelBlkPathNames( PathPkId );

                return result;
            }
        }

        public static long dalGetBlkPathRefId( string FileNameWithPath, string FileName )
        {
            long result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    FileNameWithPath = FileNameWithPath.Replace( '\\', '|' );
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLKPATH_REFID" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", FileName );
                    DbParameter dbParam1 = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", FileNameWithPath );
                    dbCommand.Parameters.Add( dbParam );
                    dbCommand.Parameters.Add( dbParam1 );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            Object obj = dbDataReader.GetValue( 0 );
                            result = (long)Convert.ChangeType( obj, typeof( long ) );
                        }
                    }
                    else
                        result = 0;
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetBlkPathRefId - " + ex.Message );
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Walks up the folder chain from PkId and deletes each folder for which
        /// dalGetBlkPathNumber returns 0. It stops at the first folder with a non-zero count or
        /// whose row can no longer be read. Example: folder 7 "Maniglie" under parent 3 has a count
        /// of 0, so ("Maniglie", 3) is read, that row is deleted and the walk moves to 3; if the
        /// count for 3 is 2, the loop ends. Returns -1 for a PkId of 0 or less, otherwise 1
        /// whatever was deleted.
        /// </summary>
        public static int dalDelBlkPathNames( long PkId )
        {
            int result = -1;
            if ( PkId <= 0 ) return result;

            result = 1;

            long CurPathRefId = PkId;
            string NewPathName = "";
            long IdFatherPath = 0;
            // Only a count of exactly 0 continues, so a -1 (rows reported but unreadable) also
            // ends the loop.
            while ( QueryHandler.dalGetBlkPathNumber( CurPathRefId ) == 0 )
            {
                if ( dalGetBlkPathFileNameDir( CurPathRefId, out NewPathName, out IdFatherPath ) == 1 )
                {
                    // The folder is deleted by name and parent, not by id. The delete's result is
                    // not checked, and the walk moves to the parent either way.
                    dalDelBlkPath( NewPathName, IdFatherPath );
                    CurPathRefId = IdFatherPath;
                }
                else break;
            }

            return result;
        }

        public static long dalGetBlkPathNumber( long PathRef )
        {
            long result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLKPATH_NUMBER" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rid", PathRef );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            Object obj = dbDataReader.GetValue( 0 );
                            result = (long)Convert.ChangeType( obj, typeof( long ) );
                        }
                    }
                    else
                        result = 0;
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetBlkPathNumber - " + ex.Message );
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Reads the stored name and parent id of the folder with id PathRef. Returns 1 with both
        /// outputs set when a row is found, and 0 otherwise. The outputs start as "" and -1 so they
        /// are defined on the 0 path. Used by dalDelBlkPathNames to climb the tree and by
        /// dalUpdBlkPathNames.
        /// </summary>
        private static int dalGetBlkPathFileNameDir( long PathRef, out string outString_FileNameDir, out long outlong_FatherPathRef )
        {
            outString_FileNameDir = "";
            outlong_FatherPathRef = -1;

            int result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLKPATH_FILENAMEDIR" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@PkId", PathRef );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            // Column 0 is turned to text with ToString, so a DBNull name becomes
                            // an empty string instead of throwing.
                            outString_FileNameDir = dbDataReader[0].ToString();
                            // The parent id is read with GetInt32 and widened to long, so that
                            // column must be readable as a 32-bit integer.
                            outlong_FatherPathRef = dbDataReader.GetInt32( 1 );
                            result = 1;
                        }
                        else
                            result = 0;
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetBlkPathFileNameDir - " + ex.Message );
                throw e;
            }
            return result;
        }

        /// <summary>
        ///   Delete a folder entry of the Blocks paths
        /// </summary>
        /// <param name="FileNameWithPath">
        ///   Name of the folder
        /// </param>
        /// <param name="PathRef">
        ///   Id of the father folder
        /// </param>
        /// <returns>
        ///   -1 = Error or the folder was not found, >0 = the number of the deleted obj in table
        /// </returns>
        public static int dalDelBlkPath( string FileNameWithPath, long PathRef )
        {
            int result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // The name is converted to '|' form like every stored name, then matched
                    // together with the parent id in @Rid.
                    FileNameWithPath = FileNameWithPath.Replace( '\\', '|' );
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "DEL_BLKPATH" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", FileNameWithPath );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rid", PathRef );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    // The reader exposes RecordsAffected even though the delete returns no rows.
                    // No matching row gives -1.
                    if ( dbDataReader.RecordsAffected >= 1 )
                    {
                        result = dbDataReader.RecordsAffected;
                    }
                    else
                    {
                        result = -1;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalDelBlkPath - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Lists the favorite files under one folder through GET_FAVORITES_BLK_FROM_PATH or
        /// GET_FAVORITES_STR_FROM_PATH and returns their names in backslash form. Unlike the
        /// overload further down, it narrows the list by RelativePath. Unlike
        /// dalGetStrBlkMostCommon, it has no limit on the number of entries. Rows with a DBNull
        /// first column are skipped.
        /// </summary>
        public static List<string> dalGetStrBlkFavoriteList( string RelativePath, bool IsBlock, string rootPath, bool checkExistence )
        {
            List<string> responseList = new List<string>();
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_FAVORITES_BLK_FROM_PATH" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_FAVORITES_STR_FROM_PATH" );
                    dbCommand.Connection = connection;

                    string storedRelativePath = RelativePath.Replace( "\\", "|" );
                    // Both values end in '%', the SQL LIKE wildcard. For RelativePath "Levers\",
                    // the stored form "Levers|" yields "Levers|%" and "Levers|%|%". The first fits
                    // every name below that folder, and the second fits every name with one more
                    // separator, so matching the first and not the second, as the parameter names
                    // read, leaves direct children only. Without a trailing backslash, "Levers%"
                    // also fits names such as "LeversOld|A.pml".
                    string tempRelativePathMatch = storedRelativePath + "%";
                    string tempRelativePathNotMatch = storedRelativePath + "%|%";

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@RelativePathMatch", tempRelativePathMatch );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@RelativePathDoesntMatch", tempRelativePathNotMatch );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        int count = 0;
                        while ( dbDataReader.Read() )
                        {
                            if ( !dbDataReader.IsDBNull( 0 ) )
                            {
                                string nomeFile = dbDataReader[0].ToString().Replace( "|", "\\" );
                                // The existence check always puts a separator between rootPath and
                                // the name, unlike dalGetStrBlkMostCommon, which leaves it out for
                                // names under "\".
                                string fullpath = rootPath + "\\" + nomeFile;

                                bool aggiungere = false;
                                if ( checkExistence )
                                {
                                    if ( File.Exists( fullpath ) ) aggiungere = true;
                                }
                                else aggiungere = true;

                                if ( aggiungere )
                                {
                                    responseList.Add( nomeFile );
                                    count++;
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrBlkFavoriteList - " + ex.Message );
                throw e;
            }

            return responseList;
        }

        /// <summary>
        /// Returns the Favorite column for one file: its integer value, or 0 when that column is
        /// DBNull. -1 means no row was found or the row's first column is DBNull. -2 means a row
        /// was found but, with checkExistence set, rootPath + "\" + name does not exist, and that
        /// replaces the favorite value. The existence check runs only once a row is found, so a
        /// missing file with no row still gives -1.
        /// </summary>
        public static int dalGetStrBlkFavoriteFromFilename( string FileNameAndRelativePath, string rootPath, bool IsBlock, bool checkExistence )
        {
            int result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_FAVORITE_BLK_FROM_FILENAME" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_FAVORITE_STR_FROM_FILENAME" );
                    dbCommand.Connection = connection;

                    FileNameAndRelativePath = FileNameAndRelativePath.Replace( "\\", "|" );

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@FileName", FileNameAndRelativePath );
                    dbCommand.Parameters.Add( dbParam );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            if ( !dbDataReader.IsDBNull( 0 ) )
                            { 
                                // The value is read by the column name "Favorite", so both
                                // favorite queries must return a column with that name.
                                // Convert.ToInt32 also accepts a boolean there, giving 1 or 0.
                                result = dbDataReader["Favorite"] == DBNull.Value ? 0 : Convert.ToInt32( dbDataReader["Favorite"] );

                                // The name goes back to backslash form only to build the path for
                                // File.Exists.
                                FileNameAndRelativePath = FileNameAndRelativePath.Replace("|", "\\" );
                                string fullpath = rootPath + "\\" + FileNameAndRelativePath;

                                if ( checkExistence )
                                {
                                    if ( !File.Exists( fullpath ) ) result = -2;
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrBlkFavorite - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Sets the Favorite value for one file through UPD_FAVORITE_BLK_FILENAME or
        /// UPD_FAVORITE_STR_FILENAME and returns true when the reader reports at least one affected
        /// row. An empty name returns false at once. A null name throws at Replace, outside the
        /// try, and is not wrapped.
        /// </summary>
        public static bool dalUpdFavoriteStrBlk( string FileNameAndRelativePath, bool IsBlock, int Favorite )
        {
            bool result = false;
            if ( FileNameAndRelativePath == "" ) return result;

            string strNomeFile = FileNameAndRelativePath;
            strNomeFile = strNomeFile.Replace( "\\", "|" );
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "UPD_FAVORITE_BLK_FILENAME" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "UPD_FAVORITE_STR_FILENAME" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Favorite", Favorite );
                    dbCommand.Parameters.Add( dbParam );
                    dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", strNomeFile );
                    dbCommand.Parameters.Add( dbParam );

                    int rowCount = 0;
                    rowCount = dbCommand.ExecuteNonQuery();

                    // As in dalUpdStrBlkUsesNumber, the reader's RecordsAffected decides the
                    // result.
                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.RecordsAffected >= 1 )
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalUpdFavoriteStrBlk - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Lists every favorite block or structure file through GET_BLK_FAVORITE or
        /// GET_STR_FAVORITE, with no folder filter and no limit. Names come back in backslash form.
        /// Rows with a DBNull first column are skipped, and with checkExistence set so are files
        /// missing under rootPath. The parameter order differs from the folder overload: here
        /// checkExistence comes before rootPath.
        /// </summary>
        public static List<string> dalGetStrBlkFavoriteList( bool IsBlock, bool checkExistence, string rootPath )
        {
            List<string> responseList = new List<string>();
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    if ( IsBlock )
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLK_FAVORITE" );
                    else
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_STR_FAVORITE" );
                    dbCommand.Connection = connection;

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();
                    if ( dbDataReader.HasRows )
                    {
                        while ( dbDataReader.Read() )
                        {
                            if ( !dbDataReader.IsDBNull( 0 ) )
                            { 
                                string relPath = dbDataReader[0].ToString();
                                relPath = relPath.Replace( "|", "\\" );
                                string fullpath = rootPath + "\\" + relPath;

                                bool aggiungere = false;
                                if (checkExistence)
                                {
                                    if (File.Exists(fullpath)) aggiungere = true;
                                }
                                else aggiungere = true;

                                if (aggiungere) 
                                { 
                                    responseList.Add(relPath); 
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetStrBlkFavoriteList - " + ex.Message );
                throw e;
            }

            return responseList;
        }

        /// <summary>
        ///   Update C And S coded Blocks/Structure files
        /// </summary>
        /// <param name="OldFileName">
        ///   Es.: Levers\Lever_Ring-OpenPositions_00.pml = File with path
        /// </param>
        /// <param name="NewFileName"> 
        ///   Es.: Levers\Lever_Ring-OpenPositions_00.pml = File with path       
        /// </param>
        /// <returns>
        ///   -1 if Error or no Update, otherwise the result of the update or of the insert
        /// </returns>
        public static int dalUpdBlkNames( string OldFileName, string NewFileName, string BlkName, long TipoBloccoId, int DoorWin, long TipoPRMId, int NumAnte, string Descr )
        {
            int result = -1;
            // Nothing happens and -1 is returned when either name is null or empty, or when the
            // two are equal. The comparison is ordinal and case-sensitive, so "levers\A.pml" and
            // "Levers\A.pml" count as a rename.
            if ( !string.IsNullOrEmpty(OldFileName) && !string.IsNullOrEmpty(NewFileName) &&
                 OldFileName != NewFileName )
            {
                // The id is looked up by the old name. A positive id leads to an update of that
                // record, and anything else leads to an insert under the new name.
                long lIdElement = QueryHandler.dalGetBlkPkId( OldFileName );
                if ( lIdElement > 0 )
                {
                    // Any entry already stored under the new name is deleted first through
                    // dalDelBlkNames, which also prunes block folders left empty. Only then is the
                    // old record moved onto the new name. The delete's result is not checked.
                    QueryHandler.dalDelBlkNames( NewFileName );
                    result = QueryHandler.dalUpdBlkPathNames( lIdElement, NewFileName, BlkName, TipoBloccoId, DoorWin, TipoPRMId, NumAnte, Descr );
                }
                else
                {
                    result = QueryHandler.dalInsBlkNames( NewFileName, BlkName, TipoBloccoId, DoorWin, TipoPRMId, NumAnte, Descr );
                }
            }
            return result;
        }

        /// <summary>
        /// Structure counterpart of dalUpdBlkNames. It applies the same guards on the two names,
        /// then either updates the record found under OldFileName after deleting whatever is stored
        /// under NewFileName, or inserts when the old name has no positive id. Returns -1 when the
        /// guards fail.
        /// </summary>
        public static int dalUpdStrNames( string OldFileName, string NewFileName, string StrName, string Descr, string CodiceFlussoProduttivo )
        {
            int result = -1;
            if ( !string.IsNullOrEmpty( OldFileName ) && !string.IsNullOrEmpty( NewFileName ) &&
                OldFileName != NewFileName )
            {
                long lIdElement = QueryHandler.dalGetStrPkId( OldFileName );
                if ( lIdElement > 0 )
                {
                    QueryHandler.dalDelStrNames( NewFileName );
                    result = QueryHandler.dalUpdStrPathNames( lIdElement, NewFileName, StrName, Descr, CodiceFlussoProduttivo );
                }
                else
                {
                    result = QueryHandler.dalInsStrNames( NewFileName, StrName, Descr, CodiceFlussoProduttivo );
                }
            }
            return result;
        }

        /// <summary>
        ///   Update C And S coded Blocks/Structure files
        /// </summary>
        /// <param name="FileName"> 
        ///   Es.: \Levers\Lever_Ring-OpenPositions_00.pml     
        /// </param>
        /// <returns>
        ///   -1 = Error or nothing updated, >0 = the number of the updated obj in table
        /// </returns>
        public static int dalUpdBlkPathNames( long PkId, string FileName, string BlkName, long TipoBloccoId, int DoorWin, long TipoPRMId, int NumAnte, string Descr )
        {
            int result = -1;
            // The update is skipped only when both FileName and BlkName are empty. With just one
            // of them empty, the code goes on, and a null FileName throws at Replace before the
            // try block.
            if ( string.IsNullOrEmpty( FileName ) && string.IsNullOrEmpty( BlkName ) ) return result;

            string strPath, strName, strPathRoot;
            long FatherFileName = 0;
            QueryHandler.dalGetBlkPathFileNameDir( PkId, out strName, out FatherFileName );

            // The folder part is rebuilt with a trailing separator for dalGetBlkPathRef.
            // "\Levers\A.pml" gives "\Levers" and then "\Levers\". A bare "A.pml" gives "" and
            // then "\", which dalGetBlkPathRef maps to parent 0.
            strPath = Path.GetDirectoryName( FileName );
            if ( strPath != "\\" ) strPath += "\\";
            string strFileName = Path.GetFileNameWithoutExtension( FileName );
            string strEstensione = Path.GetExtension( FileName );
            strPathRoot = Path.GetPathRoot( FileName );

            string strNomeFile = FileName;
            // The full name is stored in '|' form, such as "|Levers|A.pml", while @NomeFileDir
            // below gets only "A.pml".
            strNomeFile = strNomeFile.Replace( "\\", "|" );

            // strPkId holds BlkName and is bound to @NomeBlk, not to the @PkId parameter.
            string strPkId = BlkName;

            string strNomeFileDir = strFileName + strEstensione;

            string strDescr = Descr;

            // PathRef receives the id of the last folder in the chain, and missing folders are
            // created on the way. When that fails, the update is skipped and -1 is returned.
            long PathRef = 0;
            // Get Path
            if ( QueryHandler.dalGetBlkPathRef( strPath, out PathRef ) == 1 )
            {
                try
                {
                    using ( DbConnection connection = m_dbProvider.CreateConnection() )
                    {
                        connection.ConnectionString = m_connectionString;
                        connection.Open();

                        DbCommand dbCommand = m_dbProvider.CreateCommand();
                        dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "UPD_BLKPATH_NAMES" );
                        dbCommand.Connection = connection;

                        DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFile", strNomeFile );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeBlk", strPkId );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rif", PathRef );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", strNomeFileDir );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@TipoBloccoId", TipoBloccoId );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@DoorWin", DoorWin );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@TipoPRMId", TipoPRMId );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NumAnte", NumAnte );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Descr", strDescr );
                        dbCommand.Parameters.Add( dbParam );
                        dbParam = DataAccessHelper.CreateParameter( dbCommand, "@PkId", PkId );
                        dbCommand.Parameters.Add( dbParam );

                        DbDataReader dbDataReader = dbCommand.ExecuteReader();
                        if ( dbDataReader.RecordsAffected >= 1 )
                        {
                            result = dbDataReader.RecordsAffected;
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                }
                catch ( Exception ex )
                {
                    Exception e = new Exception( "dalUpdStrPathNames - " + ex.Message );
                    throw e;
                }
            }

            return result;
        }

        /// <summary>
        ///   Get Id Path    
        /// </summary>
        /// <param name="FullPath">
        ///   Es.: User\\ fullPathname = User
        /// </param>
        /// <param name="PathRef"> 
        ///   Es.: PathRef = Id identify the path name       
        /// </param>
        /// <returns>
        ///   -1 if the path could not be found or inserted, 1 if OK
        /// </returns>
        public static int dalGetBlkPathRef( string FullPath, out long PathRef )
        {
            int result = -1;
            PathRef = 0;
            long lPathRef = 0;
            long lIdRoot = 0;

            // Backslashes become '|' and surrounding spaces are trimmed. An empty result, or one
            // of a single character such as "\" turned into "|", means the root: PathRef 0 and
            // result 1 with no database work. A one-letter folder name such as "A" is treated the
            // same way.
            string strFolderPath = FullPath;
            strFolderPath = strFolderPath.Replace( "\\", "|" );
            strFolderPath = strFolderPath.Trim();
            if ( strFolderPath == "" || strFolderPath.Length == 1 )
            {
                PathRef = 0;
                result = 1;
            }
            else
            {
                // Each segment is resolved under the id of the previous one, starting from parent
                // 0. Trace for "\Levers\Ring\": the segments are "", "Levers", "Ring" and "". The
                // empty ones are skipped, and "Levers" is found under 0 with id 5. "Ring" is not
                // found under 5, so it is inserted and read back with its new id, for example 9,
                // and PathRef becomes 9.
                String[] vettore = strFolderPath.Split( '|' );
                foreach ( String str in vettore )
                {
                    if ( str == "" ) continue;

                    // A -1 from the lookup (rows reported but unreadable) takes the insert branch,
                    // just like 0.
                    lIdRoot = dalGetBlkPathPkId( str, lPathRef );
                    if ( lIdRoot > 0 )
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 1;
                        // A failed insert or a failed read-back stops the walk with -1. Folders
                        // already inserted for earlier segments stay in place.
                        if ( QueryHandler.dalSetBlkPath( str, lPathRef ) <= 0 ) // Not Inserted
                        {
                            result = -1;
                            break;
                        }

                        //Find Path Id
                        lIdRoot = dalGetBlkPathPkId( str, lPathRef );
                        if ( lIdRoot <= 0 )
                        {
                            result = -1;
                            break;
                        }
                    }
                    // The found or new id becomes the parent for the next segment.
                    lPathRef = lIdRoot;
                }
                // If every segment was empty, as in "||", result stays -1 and PathRef stays 0.
                if ( result == 1 )
                {
                    PathRef = lIdRoot;
                }
            }        
            return result;
        }

        /// <summary>
        /// Finds a folder id by name and parent id through GET_BLKPATH_PKID and returns 0 when
        /// there are no rows, otherwise the first column as a long. dalGetBlkPathRef calls it
        /// before and after each insert. The name is bound as given, without the '|' conversion.
        /// </summary>
        public static long dalGetBlkPathPkId( string Path, long PkId )
        {
            long result = -1;
            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "GET_BLKPATH_PKID" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", Path );
                    DbParameter dbParam1 = DataAccessHelper.CreateParameter( dbCommand, "@Rif", PkId );
                    dbCommand.Parameters.Add( dbParam );
                    dbCommand.Parameters.Add( dbParam1 );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    if ( dbDataReader.HasRows )
                    {
                        if ( dbDataReader.Read() )
                        {
                            Object obj = dbDataReader.GetValue( 0 );
                            result = (long)Convert.ChangeType( obj, typeof( long ) );
                        }
                    }
                    else
                        result = 0;
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalGetBlkPathPkId - " + ex.Message );
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Inserts one folder row, with name Path under parent PathRef, through INS_BLKPATH.
        /// Returns the affected-row count, or -1 when there is none. It does not return the new id;
        /// dalGetBlkPathRef reads that back with dalGetBlkPathPkId.
        /// </summary>
        public static int dalSetBlkPath( string Path, long PathRef )
        {
            int result = -1;

            try
            {
                using ( DbConnection connection = m_dbProvider.CreateConnection() )
                {
                    connection.ConnectionString = m_connectionString;
                    connection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = QueryHandler.GetSQLFromXml( m_queriesXmlPath + "STRBLKCS.XML", "INS_BLKPATH" );
                    dbCommand.Connection = connection;

                    DbParameter dbParam = DataAccessHelper.CreateParameter( dbCommand, "@Rif", PathRef );
                    DbParameter dbParam1 = DataAccessHelper.CreateParameter( dbCommand, "@NomeFileDir", Path );

                    // @Rif is added before @NomeFileDir here, the reverse of the lookups, which
                    // matters only for providers that bind parameters by position.
                    dbCommand.Parameters.Add( dbParam );
                    dbCommand.Parameters.Add( dbParam1 );

                    DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    if ( dbDataReader.RecordsAffected >= 1 )
                    {
                        result = dbDataReader.RecordsAffected;
                    }
                }
            }
            catch ( Exception ex )
            {
                Exception e = new Exception( "dalSetBlkPath - " + ex.Message );
                throw e;
            }

            return result;
        }

        #endregion STRBLKCS
    }
}
