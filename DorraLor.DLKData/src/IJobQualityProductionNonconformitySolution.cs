namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality nonconformity solution model
    /// </summary>
    public interface IJobQualityProductionNonconformitySolution : IJobQualityNonconformitySolution
    {
        /// <summary>
        /// Saves this quality nonconformity solution model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality nonconformity solution model.
        /// </summary>
        void Delete();
    }
}
