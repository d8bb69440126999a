namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the index types for mobile interface by DLKit Desktop
    /// </summary>
    public enum JobQualityExpNameMobileByPhaseIndexType
    {
        /// <summary>
        /// Undefined phase index
        /// </summary>
        indefinito = 0,
        /// <summary>
        /// The incoming materials phase index
        /// </summary>
        incoming_materials = 1,
        /// <summary>
        /// The cut phase index.
        /// </summary>
        taglio = 2,
        /// <summary>
        /// The processing phase index
        /// </summary>
        lavorazione = 3,
        /// <summary>
        /// The assembly phase index
        /// </summary>
        assemblaggio = 4,
        /// <summary>
        /// The test and Quality Assurance phase index.
        /// </summary>
        collaudo = 5
    }
}
