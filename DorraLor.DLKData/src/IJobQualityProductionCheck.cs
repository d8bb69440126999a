namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality check model
    /// </summary>
    /// <seealso cref="DorraLor.DLKData.IJobQualityCheck" />
    public interface IJobQualityProductionCheck : IJobQualityCheck
    {
        /// <summary>
        /// Gets the quality plan's collection.
        /// </summary>
        /// <value>
        /// The quality plan's collection.
        /// </value>
        JobQualityProductionPlanCollection Plans { get; }
        /// <summary>
        /// Gets the count of quality plan associated.
        /// </summary>
        /// <value>
        /// The plans count.
        /// </value>
        int PlansCount { get; }

        /// <summary>
        /// Gets the quality nonconformity's collection.
        /// </summary>
        /// <value>
        /// The nonconformities.
        /// </value>
        JobQualityProductionNonconformityCollection Nonconformities { get; }
        /// <summary>
        /// Gets the count of quality nonconformity associated.
        /// </summary>
        /// <value>
        /// The nonconformities count.
        /// </value>
        int NonconformitiesCount { get; }

        /// <summary>
        /// Gets or sets the quality phase associated.
        /// </summary>
        /// <value>
        /// The phase.
        /// </value>
        IJobQualityProductionPhase Phase { get; set; }
        /// <summary>
        /// Gets or sets the quality feature associated.
        /// </summary>
        /// <value>
        /// The feature.
        /// </value>
        IJobQualityProductionFeature Feature { get; set; }
        /// <summary>
        /// Gets or sets the quality acceptance associated.
        /// </summary>
        /// <value>
        /// The acceptance.
        /// </value>
        IJobQualityProductionAcceptance Acceptance { get; set; }
        /// <summary>
        /// Gets or sets the quality document associated.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        IJobQualityProductionDocument Document { get; set; }
        /// <summary>
        /// Gets or sets the quality utensil associated.
        /// </summary>
        /// <value>
        /// The utensil.
        /// </value>
        IJobQualityProductionUtensil Utensil { get; set; }
        /// <summary>
        /// Gets or sets the quality sampling associated.
        /// </summary>
        /// <value>
        /// The sampling.
        /// </value>
        IJobQualityProductionSampling Sampling { get; set; }

        /// <summary>
        /// Saves this quality check model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality check model.
        /// </summary>
        void Delete();

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A new instance with cloned properties.</returns>
        IJobQualityProductionCheck Clone(System.String name);

        /// <summary>
        /// Check if the specified phase is associated to this check.
        /// </summary>
        /// <param name="phase">The phase.</param>
        /// <returns><c>true</c> if the phase is associated to check, otherwise <c>false</c>.</returns>
        bool HasPhase(IJobQualityProductionPhase phase);

        /// <summary>
        /// Adds the nonconformity associated.
        /// </summary>
        /// <param name="nonconformity">The nonconformity.</param>
        void AddNonconformity(IJobQualityProductionNonconformity nonconformity);

        /// <summary>
        /// Adds the nonconformity's collection associated.
        /// </summary>
        /// <param name="nonconformityCollection">The nonconformity's collection.</param>
        void AddNonconformity(System.Collections.Generic.IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection);

        /// <summary>
        /// Removes all the nonconformity associated.
        /// </summary>
        void RemoveNonconformity();

        /// <summary>
        /// Removes the specified nonconformity.
        /// </summary>
        /// <param name="nonconformity">The nonconformity.</param>
        void RemoveNonconformity(IJobQualityProductionNonconformity nonconformity);

        /// <summary>
        /// Removes the specified nonconformity's collection.
        /// </summary>
        /// <param name="nonconformityCollection">The nonconformity's collection.</param>
        void RemoveNonconformity(System.Collections.Generic.IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection);
    }
}
