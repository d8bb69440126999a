using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of an interface for the Expanded Model of Quality Plan are containers of Phase
    /// </summary>
    public interface IJobQualityExpPhaseByPFC
    {
        /// <summary>
        /// Gets or sets the pk.
        /// </summary>
        /// <value>
        /// The pk.
        /// </value>
        int PK { get; set; }

        /// <summary>
        /// Gets or sets the nome.
        /// </summary>
        /// <value>
        /// The pk.
        /// </value>
        string Nome { get; set; }

        /// <summary>
        /// Gets or sets the posizione.
        /// </summary>
        /// <value>
        /// The pk.
        /// </value>
        int Posizione { get; set; }

        /// <summary>
        /// Gets or sets the bar code.
        /// </summary>
        /// <value>
        /// The pk.
        /// </value>
        String BarCode { get; set; }

        /// <summary>
        /// Gets or sets the type of the job quality exp name mobile by phase index.
        /// </summary>
        /// <value>
        /// The type of the job quality exp name mobile by phase index.
        /// </value>
        JobQualityExpNameMobileByPhaseIndexType JobQualityExpNameMobileByPhaseIndexType { get; set; }

    }
}
