using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality history check exec model
    /// </summary>
    /// <seealso cref="DorraLor.DLKData.IJobQualityCheck" />
    public interface IJobQualityHistoryCheckExec : IJobQualityCheck
    {
        /// <summary>
        /// Gets the job of quality check.
        /// </summary>
        /// <value>
        /// The job.
        /// </value>
        IJob Job { get; }
        /// <summary>
        /// Gets the job item of quality check.
        /// </summary>
        /// <value>
        /// The job item.
        /// </value>
        IJobItemInfo JobItem { get; }
        /// <summary>
        /// Gets the plan.
        /// </summary>
        /// <value>
        /// The plan.
        /// </value>
        IJobQualityPlan Plan { get; }
        /// <summary>
        /// Gets the phase.
        /// </summary>
        /// <value>
        /// The phase.
        /// </value>
        IJobQualityPhase Phase { get; }
        /// <summary>
        /// Gets the feature.
        /// </summary>
        /// <value>
        /// The feature.
        /// </value>
        IJobQualityFeature Feature { get; }
        /// <summary>
        /// Gets the acceptance.
        /// </summary>
        /// <value>
        /// The acceptance.
        /// </value>
        IJobQualityAcceptance Acceptance { get; }
        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        IJobQualityDocument Document { get; }
        /// <summary>
        /// Gets the utensil.
        /// </summary>
        /// <value>
        /// The utensil.
        /// </value>
        IJobQualityUtensil Utensil { get; }
        /// <summary>
        /// Gets the sampling.
        /// </summary>
        /// <value>
        /// The sampling.
        /// </value>
        IJobQualitySampling Sampling { get; }
        /// <summary>
        /// Gets or sets the account.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        String Account { get; }
        /// <summary>
        /// Gets or sets the nonconformity.
        /// </summary>
        /// <value>
        /// The nonconformity.
        /// </value>
        IJobQualityNonconformity Nonconformity { get; }
        /// <summary>
        /// Gets or sets the nonconformity solution.
        /// </summary>
        /// <value>
        /// The nonconformity solution.
        /// </value>
        IJobQualityNonconformitySolution NonconformitySolution { get; }
        /// <summary>
        /// Gets the date and time of effective execution of the quality check.
        /// </summary>
        /// <value>
        /// The verification date.
        /// </value>
        DateTime VerificationDate { get; }

        /// <summary>
        /// Gets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        String Note { get; }
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        JobQualityCheckStatus Status { get; }
    }
}
