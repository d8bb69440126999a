namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of an interface for the Expanded Model of Quality relations between Non-Conformity and Checks
    /// </summary>
    public interface IJobQualityExpNcByCheck
    {
        /// <summary>
        /// Gets or sets the descrizione.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Descrizione { get; set; }
    }
}
