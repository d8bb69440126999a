using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality document model
    /// </summary>
    public interface IJobQualityDocument
    {
        /// <summary>
        /// Gets or sets the name of document.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the description of document.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
        /// <summary>
        /// Gets or sets the URI document.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Document { get; set; }
    }
}
