namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of an interface for the Expanded Model of Quality Plan_Phase_Check
    /// </summary>
    public interface IJobQualityExpPFC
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
        /// Gets or sets the type of the job quality exp PDF.
        /// </summary>
        /// <value>
        /// The type of the job quality exp PDF.
        /// </value>
        JobQualityExpPDFType JobQualityExpPDFType { get; set; }
        
        /// <summary>
        /// Gets or sets the type of the job quality exp lang PDF.
        /// </summary>
        /// <value>
        /// The type of the job quality exp lang PDF.
        /// </value>
        JobQualityExpLangPDFType JobQualityExpLangPDFType { get; set; }
        
        /// <summary>
        /// Gets or sets the type of the job quality exp target PDF.
        /// </summary>
        /// <value>
        /// The type of the job quality exp target PDF.
        /// </value>
        JobQualityExpTargetPDFType JobQualityExpTargetPDFType { get; set; }
    }
}
