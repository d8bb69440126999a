using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality plan model
    /// </summary>
    public interface IJobQualityPlan
    {
        /// <summary>
        /// Gets or sets the name of plan.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the description of plan.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }
        /// <summary>
        /// Gets or sets the type of item associate to the plan.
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
        /// Gets or sets the option.
        /// </summary>
        /// <value>
        /// The option.
        /// </value>
        JobQualityPlanOption Option { get; set; }
    }
}
