using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality sampling model with a frequency
    /// </summary>
    public interface IJobQualitySampling
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Description { get; set; }
        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        Double Frequency { get; set; }
    }
}
