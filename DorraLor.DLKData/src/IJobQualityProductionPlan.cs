using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality plan model
    /// </summary>
    public interface IJobQualityProductionPlan : IJobQualityPlan
    {
        /// <summary>
        /// Gets the quality checks collection associate.
        /// </summary>
        /// <value>
        /// The checks.
        /// </value>
        JobQualityProductionCheckCollection Checks { get; }
        /// <summary>
        /// Gets the count of quality check associated.
        /// </summary>
        /// <value>
        /// The checks count.
        /// </value>
        int ChecksCount { get; }

        /// <summary>
        /// Gets the phases collection associated.
        /// </summary>
        /// <value>
        /// The phases.
        /// </value>
        JobQualityProductionPhaseCollection Phases { get; }
        /// <summary>
        /// Gets the count of phase's associated.
        /// </summary>
        /// <value>
        /// The phases count.
        /// </value>
        int PhasesCount { get; }

        /// <summary>
        /// Gets the profile's series associated.
        /// </summary>
        /// <value>
        /// The series.
        /// </value>
        JobQualityProductionProfileserieCollection Series { get; }
        /// <summary>
        /// Gets or sets the profile's series associated to be updated
        /// </summary>
        /// <value>
        /// The series update.
        /// </value>
        List<String> SeriesUpdate { get; set; }
        /// <summary>
        /// Gets the count of profile's series associated.
        /// </summary>
        /// <value>
        /// The series count.
        /// </value>
        int SeriesCount { get; }

        /// <summary>
        /// Saves this quality plan model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality plan model.
        /// </summary>
        void Delete();

    /// <summary>
    /// Adds the specified profile associate to this quality plan.
    /// </summary>
    /// <param name="profile">The profile serie.</param>
    void AddSerie(JobQualityProductionProfileserie profile);
        /// <summary>
        /// Adds the specified profile's collection associate to this quality plan.
        /// </summary>
        /// <param name="profileCollection">The profile's collection.</param>
        void AddSerie(IEnumerable<JobQualityProductionProfileserie> profileCollection);
        /// <summary>
        /// Removes all profile associate to this quality plan.
        /// </summary>
        void RemoveSerie();
        /// <summary>
        /// Removes the specified profile associate to this quality plan.
        /// </summary>
        /// <param name="serie">The serie.</param>
        void RemoveSerie(JobQualityProductionProfileserie serie);
        /// <summary>
        /// Removes the specified profiles's collection associate to this quality plan.
        /// </summary>
        /// <param name="serieCollection">The profiles's collection.</param>
        void RemoveSerie(IEnumerable<JobQualityProductionProfileserie> serieCollection);
        /// <summary>
        /// Gets the collection of serie associated.
        /// </summary>
        /// <returns>Collection of serie.</returns>
        Dictionary<String, String> GetSerie();

        /// <summary>
        /// Adds the specified check associate to this quality plan.
        /// </summary>
        /// <param name="check">The check.</param>
        void AddCheck(IJobQualityProductionCheck check);
        /// <summary>
        /// Adds the specified check's collection associate to this quality plan.
        /// </summary>
        /// <param name="checkCollection">The check's collection.</param>
        void AddCheck(IEnumerable<IJobQualityProductionCheck> checkCollection);
        /// <summary>
        /// Removes all checks associate to this quality plan.
        /// </summary>
        void RemoveCheck();
        /// <summary>
        /// Removes the specified check associate to this quality plan.
        /// </summary>
        /// <param name="check">The check.</param>
        void RemoveCheck(IJobQualityProductionCheck check);
        /// <summary>
        /// Removes the specified check's collection associate to this quality plan.
        /// </summary>
        /// <param name="checkCollection">The check's collection.</param>
        void RemoveCheck(IEnumerable<IJobQualityProductionCheck> checkCollection);
        /// <summary>
        /// Gets the check collection by the specified phase.
        /// </summary>
        /// <param name="phase">The phase.</param>
        /// <returns>JobQualityProductionCheckCollection.</returns>
        JobQualityProductionCheckCollection GetChecks(String phase);
        /// <summary>
        /// Gets the check collection by the specified phase.
        /// </summary>
        /// <param name="phase">The phase.</param>
        /// <returns>JobQualityProductionCheckCollection.</returns>
        JobQualityProductionCheckCollection GetChecks(IJobQualityProductionPhase phase);
    }
}
