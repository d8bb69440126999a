using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job
    /// </summary>
    public interface IJob
    {
        /// <summary>
        /// Gets code of the job
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        String Code { get; }
        /// <summary>
        /// Gets full code of the job
        /// </summary>
        /// <value>
        /// The full code.
        /// </value>
        String FullCode { get; }
        /// <summary>
        /// Gets name of the job
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; }
        /// <summary>
        /// Gets description of the job
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; }
        /// <summary>
        /// Gets full description of the job
        /// </summary>
        /// <value>
        /// The full description.
        /// </value>
        String FullDescription { get; }
        /// <summary>
        /// Gets customer of the job
        /// </summary>
        /// <value>
        /// The customer.
        /// </value>
        String Customer { get; }
        /// <summary>
        /// Gets site of the job
        /// </summary>
        /// <value>
        /// The site.
        /// </value>
        String Site { get; }
        /// <summary>
        /// Gets STATUS type of the job
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        JobStatus Status { get; }
        /// <summary>
        /// Gets or sets the start production date.
        /// </summary>
        /// <value>
        /// The start production date.
        /// </value>
        DateTime StartProductionDate { get; set; }
        /// <summary>
        /// Gets or sets the end production date.
        /// </summary>
        /// <value>
        /// The end production date.
        /// </value>
        DateTime EndProductionDate { get; set; }
        /// <summary>
        /// Gets the quality set history collection.
        /// </summary>
        /// <returns>JobQualityHistoryCheckSetCollection.</returns>
        JobQualityHistoryCheckSetCollection GetQualitySetHistory();
        /// <summary>
        /// Gets the quality check mapped.
        /// </summary>
        /// <returns>JobQualityProductionCheckMappedCollection.</returns>
        JobQualityProductionCheckMappedCollection GetQualityCheckMapped();
        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
