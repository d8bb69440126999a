using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality check model
    /// </summary>
    public interface IJobQualityCheck
    {
        /// <summary>
        /// Gets or sets the name of check.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the description of check.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
        /// <summary>
        /// Gets or sets the type of item associate to the check.
        /// </summary>
        /// <value>
        /// The type of item.
        /// </value>
        JobItemType JobItemType { get; set; }
        /// <summary>
        /// Gets the type of the description of item.
        /// </summary>
        /// <value>
        /// The type of the description of item.
        /// </value>
        String JobItemTypeDescription { get; }
        /// <summary>
        /// Gets or sets the position of item.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        Int32 Position { get; set; }
    }
}
