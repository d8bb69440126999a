namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality check exec model
    /// </summary>
    /// <seealso cref="DorraLor.DLKData.IJobQualityCheck" />
    public interface IJobQualityProductionCheckExec : IJobQualityCheck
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
        /// Gets the quality plan associated.
        /// </summary>
        /// <value>
        /// The counters.
        /// </value>
        JobQualityProductionCheckExecCounter Counters { get; }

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
        /// Gets the nonconformities.
        /// </summary>
        /// <value>
        /// The nonconformities.
        /// </value>
        JobQualityProductionNonconformityCollection Nonconformities { get; }
        /// <summary>
        /// Gets the count of nonconformities.
        /// </summary>
        /// <value>
        /// The nonconformities count.
        /// </value>
        int NonconformitiesCount { get; }

        /// <summary>
        /// Gets the nonconformity solutions.
        /// </summary>
        /// <value>
        /// The nonconformity solutions.
        /// </value>
        JobQualityProductionNonconformitySolutionCollection NonconformitySolutions { get; }
        /// <summary>
        /// Gets the count of nonconformity solutions.
        /// </summary>
        /// <value>
        /// The nonconformity solutions count.
        /// </value>
        int NonconformitySolutionsCount { get; }

        /// <summary>
        /// Gets or sets the account associated.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        string Account { get; set; }
        /// <summary>
        /// Gets or sets the nonconformity.
        /// </summary>
        /// <value>
        /// The nonconformity.
        /// </value>
        IJobQualityNonconformity Nonconformity { get; set; }
        /// <summary>
        /// Gets or sets the nonconformity solution.
        /// </summary>
        /// <value>
        /// The nonconformity solution.
        /// </value>
        IJobQualityNonconformitySolution NonconformitySolution { get; set; }

        /// <summary>
        /// Gets or sets the date and time of effective execution of the quality check.
        /// </summary>
        /// <value>
        /// The verification date.
        /// </value>
        System.DateTime VerificationDate { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        string Note { get; set; }
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        JobQualityCheckStatus Status { get; set; }

        /// <summary>
        /// Gets a value indicating whether the check is executed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the check is executed, otherwise <c>false</c>.
        /// </value>
        bool IsExecuted { get; }
        /// <summary>
        /// Gets a value indicating whether the check is verified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the check is verified, otherwise <c>false</c>.
        /// </value>
        bool IsVerified { get; }

        /// <summary>
        /// Copy the execute properties to this instance.
        /// </summary>
        /// <param name="source">The source instance.</param>
        void Copy(IJobQualityProductionCheckExec source);
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>An instance with a cloned properties.</returns>
        IJobQualityProductionCheckExec Clone();
    }
}
