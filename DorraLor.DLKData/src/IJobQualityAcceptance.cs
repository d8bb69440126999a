using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality acceptance model
    /// </summary>
    public interface IJobQualityAcceptance
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
    }
}
