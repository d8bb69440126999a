using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality phase model
    /// </summary>
    public interface IJobQualityPhase
    {
        /// <summary>
        /// Gets or sets the name of phase.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the description of phase.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
        /// <summary>
        /// Gets or sets the type of phase.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        JobQualityPhaseType Type { get; set; }
        /// <summary>
        /// Gets the description of type.
        /// </summary>
        /// <value>
        /// The description of type.
        /// </value>
        String TypeDescription { get; }
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        Int32 Position { get; set; }
    }
}
