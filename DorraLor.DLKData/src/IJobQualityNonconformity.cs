using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality nonconformity model
    /// </summary>
    public interface IJobQualityNonconformity
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
    }
}
