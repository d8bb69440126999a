/*
 * Holds one quality plan for the export, with its key and name read from an OleDb row, optionally
 * tied to the data manager that loaded it. Every constructor chains into the full one, which reads
 * the row only when a reader is given. A null data source is allowed at construction and can be
 * set later through DataSource; until then Manager throws UndefinedProvider.
 */
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityExpPFC per MS Access
    /// </summary>
    internal class MSADBJobQualityExpPFC : JobQualityExpPFC
    {
        #region Declarations
        private MSADBDataManager _dataSource;
        #endregion
        #region Properties
        /// <summary>
        /// Metodo privato Get della Proprietà Manager
        /// </summary>
        private MSADBDataManager Manager
        {
            get
            {
                // Code that needs the database goes through this property, so it fails with a
                // clear job error instead of a null reference when no data source was given.
                if (this._dataSource == null)
                    throw new JobException(JobError.UndefinedProvider);
                else
                    return this._dataSource;
            }
        }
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
        #endregion
        #region Constructors Destructors Dispose
        /// <summary>
        /// Nuova
        /// </summary>
        public MSADBJobQualityExpPFC() : this(null, null) { }
        /// <summary>
        /// New con reader
        /// </summary>
        internal MSADBJobQualityExpPFC(OleDbDataReader reader) : this(null, reader) { }
        /// <summary>
        /// New con DataManager
        /// </summary>
        internal MSADBJobQualityExpPFC(MSADBDataManager dataSource) : this(dataSource, null) { }
        /// <summary>
        /// New completo
        /// </summary>
        internal MSADBJobQualityExpPFC(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            this._dataSource = dataSource;
            if (reader != null)
            {
                // PK and Nome are cast directly, so a database null in either column throws.
                this.PK = (int)(reader["PK"]);
                this.Nome = (string)(reader["Nome"]);
                this.JobQualityExpPDFType = this.JobQualityExpPDFType;
                this.JobQualityExpLangPDFType = this.JobQualityExpLangPDFType;
                this.JobQualityExpTargetPDFType = this.JobQualityExpTargetPDFType;
            }
        }
        #endregion
    }
}
