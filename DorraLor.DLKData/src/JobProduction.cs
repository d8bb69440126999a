/*
 * Holds a production job's header data read from a data source: codes, names, customer, site,
 * status, dates and stock counts, plus the data source configuration. Almost every setter is
 * internal, so only this assembly fills a job. JobProductionItem reads Configuration through a
 * cast to build its image paths.
 */
using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A production job as read from a data source. The members that need a data manager throw
    /// in this class; the manager's own job class overrides them.
    /// </summary>
    public class JobProduction : IJobProduction
    {
        /// <summary>
        /// String fields start empty rather than null, so a fresh job gives "[] " from
        /// FullDescription and "" from ToString.
        /// </summary>
        private string _code = String.Empty;
        private string _fullCode = String.Empty;
        private string _name = String.Empty;
        private string _description = String.Empty;
        private string _customer = String.Empty;
        private string _site = String.Empty;
        private JobStatus _status;
        private DateTime _startProductionDate;
        private DateTime _endProductionDate;
        private int _stockQuantity;
        private int _stockQuantityCompleted;
        private int _stockQuantityUnloaded;
        /// <summary>
        /// Set only within the assembly; while it stays null, items of this job return an empty
        /// FullImage.
        /// </summary>
        private IDLKitDataSourceConfiguration _configuration;

        /// <summary>
        /// Folders of the data source the job comes from (images, DXF, sections, documents).
        /// </summary>
        internal IDLKitDataSourceConfiguration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public string Code { get { return _code; } internal set { _code = value; } }
        public string FullCode { get { return _fullCode; } internal set { _fullCode = value; } }
        public string Name { get { return _name; } internal set { _name = value; } }
        public string Description { get { return _description; } internal set { _description = value; } }
        /// <summary>
        /// Built from FullCode, not Code, plus Description: FullCode "J1-A" with Description
        /// "Front" gives "[J1-A] Front".
        /// </summary>
        public string FullDescription { get { return String.Format("[{0}] {1}", _fullCode, _description); } }
        public string Customer { get { return _customer; } internal set { _customer = value; } }
        public string Site { get { return _site; } internal set { _site = value; } }
        public JobStatus Status { get { return _status; } internal set { _status = value; } }
        /// <summary>
        /// Unlike the other members, the two production dates have public setters, so code outside
        /// the assembly can change them.
        /// </summary>
        public DateTime StartProductionDate { get { return _startProductionDate; } set { _startProductionDate = value; } }
        public DateTime EndProductionDate { get { return _endProductionDate; } set { _endProductionDate = value; } }
        /// <summary>
        /// The three stock counts are plain integers, and no relation between them is enforced
        /// here.
        /// </summary>
        public int StockQuantity { get { return _stockQuantity; } internal set { _stockQuantity = value; } }
        public int StockQuantityCompleted { get { return _stockQuantityCompleted; } internal set { _stockQuantityCompleted = value; } }
        public int StockQuantityUnloaded { get { return _stockQuantityUnloaded; } internal set { _stockQuantityUnloaded = value; } }

        /// <summary>
        /// Passes the short Code, not FullCode, to the shared barcode helper together with the
        /// requested type.
        /// </summary>
        public string GetBarCode(JobBarCodeType type)
        {
            return Utility.GetBarCode(type, _code);
        }

        /// <summary>
        /// Returns Name, which is empty on a fresh job.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Every member from here to the end throws a plain Exception on any call, so a
        /// JobProduction that is not an overriding subclass gives no documents, items, stock,
        /// quality data or saving.
        /// </summary>
        public virtual string[] Docs { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual int DocsCount { get { throw new Exception("The method or operation is not implemented."); } }

        public virtual JobProductionItemInfoCollection GetItems() { throw new Exception("The method or operation is not implemented."); }
        public virtual IJobProductionItemInfo GetItem(string code) { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionFittingCollection GetFittings() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionProfileCollection GetProfiles() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionProfileCollection LoadProfiles(JobStockProductionProfileCollection profiles) { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionProfileCollection UnloadProfiles(JobStockProductionProfileCollection profiles) { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionFittingCollection LoadFittings(JobStockProductionFittingCollection fittings) { throw new Exception("The method or operation is not implemented."); }
        public virtual JobStockProductionFittingCollection UnloadFittings(JobStockProductionFittingCollection fittings) { throw new Exception("The method or operation is not implemented."); }
        /// <summary>
        /// Save throws like the rest, so nothing in this class stores changes made through the
        /// setters.
        /// </summary>
        public virtual void Save() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobQualityHistoryCheckSetCollection GetQualitySetHistory() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobQualityProductionCheckMappedCollection GetQualityCheckMapped() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase) { throw new Exception("The method or operation is not implemented."); }
        public virtual void DeleteQualityCheck() { throw new Exception("The method or operation is not implemented."); }
        public virtual void DeleteQualityCheckMapped() { throw new Exception("The method or operation is not implemented."); }
        public virtual void DeleteQualityCheckExec() { throw new Exception("The method or operation is not implemented."); }
    }
}
