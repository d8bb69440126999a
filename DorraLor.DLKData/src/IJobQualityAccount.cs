using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality account model
    /// </summary>
    public interface IJobQualityAccount
    {
        /// <summary>
        /// Gets or sets the account name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }

        /// <summary>
        /// Gets or sets the account description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Description { get; set; }

        /// <summary>
        /// Gets or sets the account password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        String Password { get; set; }
    }
}
