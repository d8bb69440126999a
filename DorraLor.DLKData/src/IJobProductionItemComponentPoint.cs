using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a component point
    /// </summary>
    public interface IJobProductionItemComponentPoint : IComparable<IJobProductionItemComponentPoint>
    {
        /// <summary>
        /// Gets the ID of a component point.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        int ID { get; }
        /// <summary>
        /// Gets the X axis coordinate of the end inside line.
        /// </summary>
        /// <value>
        /// The X coordinate of the end inside line.
        /// </value>
        double X { get; }
        /// <summary>
        /// Gets the Y axis coordinate of the end inside line.
        /// </summary>
        /// <value>
        /// The Y coordinate of the end inside line.
        /// </value>
        double Y { get; }
    }
}
