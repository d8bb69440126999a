using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality history check set model
    /// </summary>
    public interface IJobQualityHistoryCheckSet
    {
        /// <summary>
        /// Gets the code of set.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        String Code { get; }
        /// <summary>
        /// Gets the job of set.
        /// </summary>
        /// <value>
        /// The job.
        /// </value>
        IJob Job { get; }
        /// <summary>
        /// Gets the job item of set.
        /// </summary>
        /// <value>
        /// The job item.
        /// </value>
        IJobItemInfo JobItem { get; }
        /// <summary>
        /// Gets the phase.
        /// </summary>
        /// <value>
        /// The phase.
        /// </value>
        IJobQualityPhase Phase { get; }
        /// <summary>
        /// Gets the date and time of effective execution of the quality set.
        /// </summary>
        /// <value>
        /// The verification date.
        /// </value>
        DateTime VerificationDate { get; }

        /// <summary>
        /// Gets the checks collection.
        /// </summary>
        /// <value>
        /// The checks.
        /// </value>
        JobQualityHistoryCheckExecCollection Checks { get; }
        /// <summary>
        /// Gets the count of checks.
        /// </summary>
        /// <value>
        /// The checks count.
        /// </value>
        Int32 ChecksCount { get; }
    }
}
