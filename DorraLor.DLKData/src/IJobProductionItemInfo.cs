namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production item info
    /// </summary>
    /// <seealso cref="DorraLor.DLKData.IJobItemInfo" />
    /// <seealso cref="DorraLor.DLKData.IJobBarCode" />
    public interface IJobProductionItemInfo : IJobItemInfo, IJobBarCode
    {
        /// <summary>
        /// Gets the parent production job.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        IJobProduction Parent { get; }

        /// <summary>
        /// ItemDocs belong to the item alone, Docs also cover the item's parent job; each Count
        /// gives the length of its array.
        /// </summary>
        string[] ItemDocs { get; }
        string[] Docs { get; }
        int ItemDocsCount { get; }
        int DocsCount { get; }

        /// <summary>
        /// Gets the job production item.
        /// </summary>
        /// <returns>IJobProductionItem.</returns>
        IJobProductionItem GetItem();
        /// <summary>
        /// Gets the next job production item. 
        /// If the item is the last, this method return the same item.
        /// </summary>
        /// <returns>IJobProductionItem.</returns>
        IJobProductionItem GetNextItem();
        /// <summary>
        /// Gets the prev job production item.
        /// If the item is the first, this method return the same item.
        /// </summary>
        /// <returns>IJobProductionItem.</returns>
        IJobProductionItem GetPrevItem();

        /// <summary>
        /// Adds a register to the item's Registers list.
        /// </summary>
        void AddRegister(string register);

        /// <summary>
        /// Gets the quality set.
        /// </summary>
        /// <param name="phase">The phase.</param>
        /// <returns>JobQualityProductionCheckSetCollection.</returns>
        JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase);
    }
}
