using System;


namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a production job item
    /// </summary>
    public interface IJobProductionItem : IJobProductionItemInfo, IJobItemInfo, IJobBarCode
    {
        /// <summary>
        /// Finds the element identify by code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="element">The element.</param>
        /// <returns><b>true</b> if element is found, otherwise <b>false</b></returns>
        bool FindElement(String code, out IJobItemElement element);
        /// <summary>
        /// First/Last/Next/Previous walk the item's elements in order; each returns false and
        /// leaves element unset when there is no such element.
        /// </summary>
        bool FindFirstElement(out IJobItemElement element);
        bool FindLastElement(out IJobItemElement element);
        /// <summary>
        /// The code names the element to start from; that element itself is not returned.
        /// </summary>
        bool FindNextElement(String code, out IJobItemElement element);
        bool FindPreviousElement(String code, out IJobItemElement element);

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <returns>JobProductionItemComponentCollection.</returns>
        JobProductionItemComponentCollection GetComponents();

        /// <summary>
        /// Gets the fittings filter by line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>JobProductionItemFittingCollection.</returns>
        JobProductionItemFittingCollection GetFittings(String line);
         
        /// <summary>
        /// Gets the fittings.
        /// </summary>
        /// <returns>JobProductionItemFittingCollection.</returns>
        JobProductionItemFittingCollection GetFittings();

        /// <summary>
        /// Gets the fittings types.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>System.String.</returns>
        string GetFittingsTypes(string category);
        /// <summary>
        /// Gets the glasses.
        /// </summary>
        /// <returns>JobProductionItemGlassCollection.</returns>
        JobProductionItemGlassCollection GetGlasses();
        /// <summary>
        /// Gets the glasses types.
        /// </summary>
        /// <returns>System.String.</returns>
        string GetGlassesTypes();
        /// <summary>
        /// Gets the panels.
        /// </summary>
        /// <returns>JobProductionItemPanelCollection.</returns>
        JobProductionItemPanelCollection GetPanels();
        /// <summary>
        /// Gets the panels types.
        /// </summary>
        /// <returns>System.String.</returns>
        string GetPanelsTypes();
        /// <summary>
        /// Gets the profiles.
        /// </summary>
        /// <returns>JobProductionItemProfileCollection.</returns>
        JobProductionItemProfileCollection GetProfiles();
        /// <summary>
        /// Gets the profiles series.
        /// </summary>
        /// <returns>System.String.</returns>
        string GetProfilesSeries();
        /// <summary>
        /// Gets the sections.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <returns>JobProductionItemSectionCollection.</returns>
        JobProductionItemSectionCollection GetSections(JobOrientationType orientation);
    }
}
