using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job profile
    /// </summary>
    public interface IJobProfile
    {
        /// <summary>
        /// Gets the series of a job profile.
        /// </summary>
        /// <value>
        /// The series.
        /// </value>
        string Series { get; }
        /// <summary>
        /// Gets the type of a job profile.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        string Type { get; }
        /// <summary>
        /// Gets the class of a job profile.
        /// </summary>
        /// <value>
        /// The class.
        /// </value>
        string Class { get; }
        /// <summary>
        /// Gets the description of a job profile.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; }
        /// <summary>
        /// Gets the shape of a job profile.
        /// </summary>
        /// <value>
        /// The shape.
        /// </value>
        int Shape { get; }
        /// <summary>
        /// Gets the usage of a job profile.
        /// </summary>
        /// <value>
        /// The usage.
        /// </value>
        int Usage { get; }
        /// <summary>
        /// Gets the usage description of a job profile.
        /// </summary>
        /// <value>
        /// The usage description.
        /// </value>
        string UsageDescription { get; }
        /// <summary>
        /// Gets the quantity of a job profile.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        int Quantity { get; }
        /// <summary>
        /// Gets the length of a job profile.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        int Length { get; }
        /// <summary>
        /// Gets the internal treatment of a job profile.
        /// </summary>
        /// <value>
        /// The internal treatment.
        /// </value>
        JobTreatment InternalTreatment { get; }
        /// <summary>
        /// Gets the external treatment of a job profile.
        /// </summary>
        /// <value>
        /// The external treatment.
        /// </value>
        JobTreatment ExternalTreatment { get; }
    }
}
