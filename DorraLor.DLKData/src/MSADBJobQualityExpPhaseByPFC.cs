/*
 * Holds one phase of a quality plan for the export, read from an OleDb row as key, name and
 * position, and derives a phase index value from that position. Every constructor chains into the
 * full one, which fills the fields only when a reader is given. A null data source is allowed at
 * construction and can be set later through DataSource; until then Manager throws
 * UndefinedProvider.
 */
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityPhaseByPFC per MS Access
    /// </summary>
    internal class MSADBJobQualityExpPhaseByPFC : JobQualityExpPhaseByPFC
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
        #region Constructors Destructors Dispose
        /// <summary>
        /// Nuova
        /// </summary>
        public MSADBJobQualityExpPhaseByPFC() : this(null, null) { }
        /// <summary>
        /// New con reader
        /// </summary>
        internal MSADBJobQualityExpPhaseByPFC(OleDbDataReader reader) : this(null, reader) { }
        /// <summary>
        /// New con DataManager
        /// </summary>
        internal MSADBJobQualityExpPhaseByPFC(MSADBDataManager dataSource) : this(dataSource, null) { }
        /// <summary>
        /// New completo
        /// </summary>
        internal MSADBJobQualityExpPhaseByPFC(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            this._dataSource = dataSource;
            if (reader != null)
            {
                // All three columns are cast directly, so a database null in any of them throws;
                // without a reader the base defaults stay.
                this.PK = (int)(reader["PK"]);
                this.Nome = (string)(reader["Nome"]);
                this.Posizione = (int)(reader["Posizione"]);
                // Positions 1 to 5 each map to their own index value, in the order the cases list
                // them; every other position, including zero and negative ones, gives indefinito.
                // Example: Posizione 3 gives lavorazione, and Posizione 6 gives indefinito.
                switch (this.Posizione)
                {
                    case 1:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.incoming_materials;
                        break;
                    case 2:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.taglio;
                        break;
                    case 3:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.lavorazione;
                        break;
                    case 4:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.assemblaggio;
                        break;
                    case 5:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.collaudo;
                        break;
                    default:
                        this.JobQualityExpNameMobileByPhaseIndexType = JobQualityExpNameMobileByPhaseIndexType.indefinito;
                        break;
                }
            }
        }
        #endregion
    }
}
