using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityNcByCheck per MS Access
    /// </summary>
    internal class MSADBJobQualityExpNcByCheck : JobQualityExpNcByCheck
    {
        // dichiarazioni
        private MSADBDataManager _dataSource;

        /// <summary>
        /// Metodo privato Get della Proprietà Manager
        /// </summary>
        private MSADBDataManager Manager
        {
            get
            {
                // Throws UndefinedProvider when no data manager was given, as the parameterless
                // constructor leaves it.
                if (this._dataSource == null)
                    throw new JobException(JobError.UndefinedProvider);
                else
                    return this._dataSource;
            }
        }
        #region Constructors Destructors Dispose
        /// <summary>
        /// Nuova
        /// </summary>
        public MSADBJobQualityExpNcByCheck() : this(null, null) { }
        /// <summary>
        /// New con reader
        /// </summary>
        internal MSADBJobQualityExpNcByCheck(OleDbDataReader reader) : this(null, reader) { }
        /// <summary>
        /// New con DataManager
        /// </summary>
        internal MSADBJobQualityExpNcByCheck(MSADBDataManager dataSource) : this(dataSource, null) { }
        /// <summary>
        /// New completo
        /// </summary>
        internal MSADBJobQualityExpNcByCheck(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            this._dataSource = dataSource;
            // Only the description is read; a DBNull in it throws on the cast.
            if (reader != null)
            {
                this.Descrizione = (string)reader["Descrizione"];
            }
        } 
        #endregion
        /// <summary>
        /// Accesso al dataSource
        /// </summary>
        internal MSADBDataManager DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }
    }
}
