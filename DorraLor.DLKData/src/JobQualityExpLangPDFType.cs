namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the language types
    /// </summary>
    public enum JobQualityExpLangPDFType
    {
        /// <summary>
        /// The italian
        /// </summary>
        it,
        /// <summary>
        /// The english
        /// </summary>
        en,
        /// <summary>
        /// The french
        /// </summary>
        fr,
        /// <summary>
        /// The german
        /// </summary>
        de,
        /// <summary>
        /// The spanish
        /// </summary>
        es,
        /// <summary>
        /// The portuguese
        /// </summary>
        pt,
        /// <summary>
        /// The greek
        /// </summary>
        el
    }
}
