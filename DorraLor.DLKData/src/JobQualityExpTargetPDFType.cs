namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the exp pdf targets
    /// </summary>
    public enum JobQualityExpTargetPDFType
    {
        /// <summary>
        /// The FP-Pro form pdf
        /// </summary>
        fp,
        /// <summary>
        /// The Stortof form pdf
        /// </summary>
        sf
    }
}
