/*
 * Holds one quality check listed by phase for the export, with its key, description and position
 * in the phase read from an OleDb row. Every constructor chains into the full one, which sets the
 * data source and fills the fields only when a reader is given. The data manager can be left null
 * and supplied later through DataSource; until then the Manager property throws UndefinedProvider.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityExpCheckByPhase per MS Access
    /// </summary>
    internal class MSADBJobQualityExpCheckByPhase : JobQualityExpCheckByPhase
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
        #region Constructors Destructors Dispose
        /// <summary>
        /// Nuova
        /// </summary>
        public MSADBJobQualityExpCheckByPhase() : this(null, null) { }
        /// <summary>
        /// New con reader
        /// </summary>
        internal MSADBJobQualityExpCheckByPhase(OleDbDataReader reader) : this(null, reader) { }
        /// <summary>
        /// New con DataManager
        /// </summary>
        internal MSADBJobQualityExpCheckByPhase(MSADBDataManager dataSource) : this(dataSource, null) { }
        /// <summary>
        /// New completo
        /// </summary>
        internal MSADBJobQualityExpCheckByPhase(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            this._dataSource = dataSource;
            // Without a reader the object keeps its base defaults. With one, the three columns are
            // cast directly, so a database null in any of them throws.
            if (reader != null)
            {
                this.PK = (int)reader["PK"];
                this.Descrizione = (string)reader["Descrizione"];
                this.Index = (int)reader["PosizioneInFase"];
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
