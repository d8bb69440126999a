using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality check set model
    /// </summary>
    public interface IJobQualityProductionCheckSet
    {
        /// <summary>
        /// Gets the code of set.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        String Code { get; }
        /// <summary>
        /// Gets the job of quality set.
        /// </summary>
        /// <value>
        /// The job.
        /// </value>
        IJobProduction Job { get; }
        /// <summary>
        /// Gets the job item of quality set.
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
        /// Gets or sets the date and time of effective execution of the quality set.
        /// </summary>
        /// <value>
        /// The verification date.
        /// </value>
        DateTime VerificationDate { get; set; }

        /// <summary>
        /// Gets the checks collection.
        /// </summary>
        /// <value>
        /// The checks.
        /// </value>
        JobQualityProductionCheckExecCollection Checks { get; }
        /// <summary>
        /// Gets the count of checks.
        /// </summary>
        /// <value>
        /// The checks count.
        /// </value>
        int ChecksCount { get; }

        /// <summary>
        /// Gets a value indicating whether the set contains at least one check executed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if any checks are executed, otherwise <c>false</c>.
        /// </value>
        bool IsExecuted { get; }
        /// <summary>
        /// Gets a value indicating whether this set contains all the executed checks.
        /// </summary>
        /// <value>
        ///   <c>true</c> if all the executed checks, otherwise <c>false</c>.
        /// </value>
        bool IsCompleted { get; }

        /// <summary>
        /// Saves this quality set model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality set model.
        /// </summary>
        void Delete();
    }
}
