namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality phase model
    /// </summary>
    public interface IJobQualityProductionPhase : IJobQualityPhase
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
        /// Saves this quality phase model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality phase model.
        /// </summary>
        void Delete();
    }
}
