namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the quality profile's series model production 
    /// </summary>
    public interface JobQualityProductionProfileserie : IJobQualityProfileserie
    {
        /// <summary>
        /// Saves this quality profileserie model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality profileserie model.
        /// </summary>
        void Delete();
    }
}
