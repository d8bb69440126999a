namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality feature model
    /// </summary>
    public interface IJobQualityProductionFeature : IJobQualityFeature
    {
        /// <summary>
        /// Gets the checks collection.
        /// </summary>
        /// <value>
        /// The checks.
        /// </value>
        JobQualityProductionCheckCollection Checks { get; }
        /// <summary>
        /// Gets the count of checks.
        /// </summary>
        /// <value>
        /// The checks count.
        /// </value>
        int ChecksCount { get; }

        /// <summary>
        /// Saves this quality feature model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality feature model.
        /// </summary>
        void Delete();
    }
}
