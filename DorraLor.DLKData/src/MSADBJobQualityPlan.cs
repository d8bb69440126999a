using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityPlan per MS Access
    /// </summary>
    internal class MSADBJobQualityPlan : JobQualityPlan
    {
        private string _jobItemTypeDescription = string.Empty;

        /// <summary>
        /// Descrizione del tipo di struttura a cui è associato il piano di controllo qualità
        /// </summary>
        public string JobItemTypeDescription
        {
            get
            {
                // The getter never returns null, and a null set is stored as empty.
                if (this._jobItemTypeDescription == null)
                    return string.Empty;
                else
                    return this._jobItemTypeDescription;
            }
            set
            {
                if (value == null)
                    this._jobItemTypeDescription = string.Empty;
                else
                    this._jobItemTypeDescription = value;
            }
        }    
    }
}
