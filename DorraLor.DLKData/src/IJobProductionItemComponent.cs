using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of the component assignable to a job profile
    /// </summary>
    public interface IJobProductionItemComponent
    {
        /// <summary>
        /// Element index
        /// </summary>
        /// <param name="index">Element index</param>
        /// <returns></returns>
        string this[int index] { get; }
        /// <summary>
        /// Component assignable codes
        /// </summary>
        /// <value>
        /// The codes.
        /// </value>
        IList<string> Codes { get; }

        /// <summary>
        /// Count of the assignable codes for the component
        /// </summary>
        /// <value>
        /// The count of codes.
        /// </value>
        int CodesCount { get; }

        /// <summary>
        /// Type of the assignable component
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        JobType Type { get; }

        /// <summary>
        /// Assignable position of the component.
        /// If <b>null</b> the component is non-positionable.
        /// </summary>
        /// <value>
        /// The end of the inside line.
        /// </value>
        JobProductionItemComponentPointCollection Points { get; }

        /// <summary>
        /// Determines whether this instance contains the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns><c>true</c> if it contains the specified code; otherwise, <c>false</c>.</returns>
        bool ContainsCode(String code);
        /// <summary>
        /// Determines whether this instance contains the specified code.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns><c>true</c> if it contains the specified code; otherwise, <c>false</c>.</returns>
        bool ContainsCode(JobItemElementCollection collection);
        /// <summary>
        /// Determines whether this instance contains the specified code.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if it contains the specified code; otherwise, <c>false</c>.</returns>
        bool ContainsCode(IJobItemElement element);
    }
}
