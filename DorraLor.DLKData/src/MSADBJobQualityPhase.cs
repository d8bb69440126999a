/*
 * Adds a phase-type description to the base phase, filled by the Access loaders from the
 * DescrizioneTipoFase column; null is never stored or returned, because both accessors turn it
 * into an empty string.
 */
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityPhase per MS Access
    /// </summary>
    internal class MSADBJobQualityPhase : JobQualityPhase
    {
        private string _typeDescription = string.Empty;

        /// <summary>
        /// Descrizione del tipo di fase
        /// </summary>
        public string TypeDescription
        {
            get
            {
                if (this._typeDescription == null)
                    return string.Empty;
                else
                    return this._typeDescription;
            }
            set
            {
                if (value == null)
                    this._typeDescription = string.Empty;
                else
                    this._typeDescription = value;
            }
        }        
    }
}
