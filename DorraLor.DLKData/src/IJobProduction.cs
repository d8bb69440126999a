namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a production job
    /// </summary>
    public interface IJobProduction : IJob, IJobBarCode
    {
        /// <summary>
        /// Docs holds the document names and DocsCount is its length.
        /// </summary>
        string[] Docs { get; }
        int DocsCount { get; }

        /// <summary>
        /// Gets the quantity to produce.
        /// </summary>
        /// <value>
        /// The quantity to produce.
        /// </value>
        int StockQuantity { get; }
        /// <summary>
        /// Gets the quantity to produce completed.
        /// </summary>
        /// <value>
        /// The quantity to production completed.
        /// </value>
        int StockQuantityCompleted { get; }
        /// <summary>
        /// Gets the quantity to produce unloaded.
        /// </summary>
        /// <value>
        /// The quantity to produce unloaded.
        /// </value>
        int StockQuantityUnloaded { get; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <returns>JobProductionItemInfoCollection.</returns>
        JobProductionItemInfoCollection GetItems();

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>IJobProductionItemInfo.</returns>
        IJobProductionItemInfo GetItem(string code);

        /// <summary>
        /// Gets the fittings.
        /// </summary>
        /// <returns>JobStockProductionFittingCollection.</returns>
        JobStockProductionFittingCollection GetFittings();
        /// <summary>
        /// Gets the profiles.
        /// </summary>
        /// <returns>JobStockProductionProfileCollection.</returns>
        JobStockProductionProfileCollection GetProfiles();
        /// <summary>
        /// Loads the profiles.
        /// </summary>
        /// <param name="profiles">The profiles.</param>
        /// <returns>JobStockProductionProfileCollection.</returns>
        JobStockProductionProfileCollection LoadProfiles(JobStockProductionProfileCollection profiles);
        /// <summary>
        /// Unloads the profiles.
        /// </summary>
        /// <param name="profiles">The profiles.</param>
        /// <returns>JobStockProductionProfileCollection.</returns>
        JobStockProductionProfileCollection UnloadProfiles(JobStockProductionProfileCollection profiles);
        /// <summary>
        /// Loads the fittings.
        /// </summary>
        /// <param name="fittings">The fittings.</param>
        /// <returns>JobStockProductionFittingCollection.</returns>
        JobStockProductionFittingCollection LoadFittings(JobStockProductionFittingCollection fittings);
        /// <summary>
        /// Unloads the fittings.
        /// </summary>
        /// <param name="fittings">The fittings.</param>
        /// <returns>JobStockProductionFittingCollection.</returns>
        JobStockProductionFittingCollection UnloadFittings(JobStockProductionFittingCollection fittings);

        /// <summary>
        /// Gets the quality set.
        /// </summary>
        /// <param name="phase">The phase.</param>
        /// <returns>JobQualityProductionCheckSetCollection.</returns>
        JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase);

        /// <summary>
        /// The three deletes remove different quality data: plain checks, mapped checks and
        /// executed checks.
        /// </summary>
        void DeleteQualityCheck();
        void DeleteQualityCheckMapped();
        void DeleteQualityCheckExec();
    }
}
