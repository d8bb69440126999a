using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality feature model
    /// </summary>
    public interface IJobQualityFeature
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
