using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the quality profile's series model
    /// </summary>
    public interface IJobQualityProfileserie
    {
        /// <summary>
        /// Gets or sets the series of profile.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        String Name { get; set; }
        /// <summary>
        /// Gets or sets the profile's material.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        String Materiale { get; set; }
    }
}
