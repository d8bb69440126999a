/*
 * Progress events for inserting a job and its items, deleting a job and upgrading, in groups that
 * each end with commit, rollback and cancelled. Values are implicit, from InsertJobFittingCategory
 * (0) to UpgradeRestore (38).
 */
namespace DorraLor.DLKData
{
    // !!!! ATTENZIONE !!!!
    // se dobbiamo aggiungere nuovi valori, aggiungerli sempre alla fine
    // perchè spesso questi valori vengono salvati

    public enum JobEventType
    {
        InsertJobFittingCategory, 
        InsertJob, InsertJobDocuments,
        InsertJobItemInfoStarting, InsertJobItemInfo, InsertJobItemDocuments, InsertJobItemPieces, InsertJobItemGlasses, InsertJobItemPanels, InsertJobItemFittings, InsertJobItemSections, InsertJobItemComponents,
        /// <summary>
        /// In this group Documents is last (20), while in the single-item group above it is third
        /// (5).
        /// </summary>
        InsertJobItemsInfoStarting, InsertJobItemsInfo, InsertJobItemsPieces, InsertJobItemsGlasses, InsertJobItemsPanels, InsertJobItemsFittings, InsertJobItemsSections, InsertJobItemsComponents, InsertJobItemsDocuments,
        InsertJobStockBars, InsertJobStockFittings,
        InsertJobCommit, InsertJobRollBack, InsertJobCancelled, 
        DeleteJob, DeleteJobCommit, DeleteJobRollBack, DeleteJobCancelled,
        /// <summary>
        /// Upgrade events run 30 to 38, and UpgradeRestore (38) comes after UpgradeCancelled (37).
        /// </summary>
        UpgradeClearBackup, UpgradeSaveBackup, UpgradeCheckVersion, Upgrade, UpgradeVersion, UpgradeCommit, UpgradeRollBack, UpgradeCancelled, UpgradeRestore }
}
