using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality tool model
    /// </summary>
    public interface IJobQualityUtensil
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

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>
        /// The expiration.
        /// </value>
        DateTime Expiration { get; set; }
        /// <summary>
        /// Gets or sets the if the expiration date is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if expiration is valid, otherwise <c>false</c>.
        /// </value>
        Boolean IsExpirationValid { get; set; }
    }
}
