using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of an interface for the Expanded Model of Quality relations between Checks and Phases
    /// </summary>
    public interface IJobQualityExpCheckByPhase
    {
        /// <summary>
        /// Gets or sets the PK.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        int PK { get; set; }
        
        /// <summary>
        /// Gets or sets the descrizione.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Descrizione { get; set; }
        
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        int Index { get; set; }
        
    }
}
