namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the exp pdf file types
    /// </summary>
    public enum JobQualityExpPDFType
    {
        /// <summary>
        /// Open of form pdf
        /// </summary>
        open,
        /// <summary>
        /// The file is not gynerated
        /// </summary>
        no,
        /// <summary>
        /// The file is generated
        /// </summary>
        create

    }
}
