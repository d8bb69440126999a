using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality account model
    /// </summary>
    public interface IJobQualityProductionAccount : IJobQualityAccount
    {
        /// <summary>
        /// Gets the i-buttons array.
        /// </summary>
        /// <value>
        /// The i-button.
        /// </value>
        String[] IButtons { get; }
        /// <summary>
        /// Gets the count of i-buttons.
        /// </summary>
        /// <value>
        /// The i-button count.
        /// </value>
        int IButtonsCount { get; }

        /// <summary>
        /// Saves this quality acoount model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality account model.
        /// </summary>
        void Delete();

        /// <summary>
        /// Saves the i-button's collection.
        /// </summary>
        /// <param name="iButtons">The i-buttons.</param>
        void SaveIButton(IEnumerable<String> iButtons);
        /// <summary>
        /// Saves the specified i-button.
        /// </summary>
        /// <param name="iButton">The i-button.</param>
        void SaveIButton(String iButton);

        /// <summary>
        /// Deletes the i-button's collection.
        /// </summary>
        /// <param name="iButtons">The i-buttons.</param>
        void DeleteIButton(IEnumerable<String> iButtons);
        /// <summary>
        /// Deletes the specified i-button.
        /// </summary>
        /// <param name="iButton">The i-button.</param>
        void DeleteIButton(String iButton);
        /// <summary>
        /// Deletes all i-buttons.
        /// </summary>
        void DeleteIButton();

        /// <summary>
        /// Adds the I-button's collection.
        /// </summary>
        /// <param name="iButtons">The i-buttons.</param>
        void AddIButton(IEnumerable<String> iButtons);
        /// <summary>
        /// Adds the specified I-button.
        /// </summary>
        /// <param name="iButton">The i-button.</param>
        void AddIButton(String iButton);

        /// <summary>
        /// Removes the i-button's collection.
        /// </summary>
        /// <param name="iButtons">The i-buttons.</param>
        void RemoveIButton(IEnumerable<String> iButtons);
        /// <summary>
        /// Removes the specified i-button.
        /// </summary>
        /// <param name="iButton">The i-button.</param>
        void RemoveIButton(String iButton);
        /// <summary>
        /// Removes all i-buttons.
        /// </summary>
        void RemoveIButton();

        /// <summary>
        /// Check for the presence of the i-button.
        /// </summary>
        /// <param name="iButton">The i-button.</param>
        /// <returns><c>true</c> if the i-button exists, otherwise <c>false</c>.</returns>
        bool HasIButton(String iButton);
    }
}
