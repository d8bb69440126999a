namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality acceptance model
    /// </summary>
    public interface IJobQualityProductionAcceptance : IJobQualityAcceptance
    {
        /// <summary>
        /// Gets the checks collection.
        /// </summary>
        /// <value>
        /// The checks.
        /// </value>
        JobQualityProductionCheckCollection Checks { get; }
        /// <summary>
        /// Gets the checks count.
        /// </summary>
        /// <value>
        /// The checks count.
        /// </value>
        int ChecksCount { get; }

        /// <summary>
        /// Saves this quality accetance model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality accetance model.
        /// </summary>
        void Delete();
    }
}
