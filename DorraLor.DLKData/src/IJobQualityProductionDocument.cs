namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality document model
    /// </summary>
    public interface IJobQualityProductionDocument : IJobQualityDocument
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
        /// Saves this quality document model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality document model.
        /// </summary>
        void Delete();
    }
}
