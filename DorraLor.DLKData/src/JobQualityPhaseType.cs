namespace DorraLor.DLKData
{
    /// <summary>
    /// Possible phase types
    /// </summary>
    public enum JobQualityPhaseType
    {
        /// <summary>
        /// The none, phase associates with a check
        /// </summary>
        None,
        /// <summary>
        /// The job, phase associates directly with a check of the job
        /// </summary>
        Job,
        /// <summary>
        /// The job item, phase associates directly with a check of the job item
        /// </summary>
        JobItem,
        /// <summary>
        /// Not a stored type; left out of the type descriptions
        /// </summary>
        Undefined = -1
    }
}
