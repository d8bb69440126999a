namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality check set model
    /// </summary>
    /// <seealso cref="DorraLor.DLKData.IJobQualityCheck" />
    public interface IJobQualityProductionCheckMapped : IJobQualityCheck
    {
        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        string Code { get; }
        /// <summary>
        /// Gets the job of quality check.
        /// </summary>
        /// <value>
        /// The job.
        /// </value>
        IJobProduction Job { get; }
        /// <summary>
        /// Gets the job item of quality check.
        /// </summary>
        /// <value>
        /// The job item.
        /// </value>
        IJobProductionItemInfo JobItem { get; }

        /// <summary>
        /// Gets the phase.
        /// </summary>
        /// <value>
        /// The phase.
        /// </value>
        IJobQualityPhase Phase { get; }
        /// <summary>
        /// Gets the plan.
        /// </summary>
        /// <value>
        /// The plan.
        /// </value>
        IJobQualityPlan Plan { get; }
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
    }
}
