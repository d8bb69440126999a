using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representation of the options associated with the quality plan model
    /// </summary>
    [Flags]
    public enum JobQualityPlanOption
    {
        /// <summary>
        /// Generic quality plan model
        /// </summary>
        Generic = 0,
        /// <summary>
        /// No option set
        /// </summary>
        Nothing = Generic,
        /// <summary>
        /// Quality plan is default for the associated job item
        /// </summary>
        Default = 1
    }
}
