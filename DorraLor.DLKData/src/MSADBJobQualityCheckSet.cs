/*
 * Groups the executed quality checks of one job, or of one job item, in one quality phase and
 * stores them through the data manager. A new set comes from the constructor. LoadFromProduction
 * builds a set from a row and a known phase, and LoadFromHistory first rebuilds the phase from the
 * row's own columns. One check collection serves both the production and the history interfaces.
 * Save and Delete each open a transaction session, write through the data manager and commit, and
 * only afterwards update the checks' counters and state.
 */
using System;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A set of quality checks run on a job, or on one of its items, in one phase
    /// (INSIEMICONTROLLIQUALITAESEGUITI row). Code is the item code for item phases, the job code
    /// otherwise.
    /// </summary>
    internal class MSADBJobQualityCheckSet : IJobQualityProductionCheckSet, IJobQualityHistoryCheckSet
    {
        private readonly MSADBDataManager _dataSource;
        private readonly IJobProduction _job;
        private readonly IJobProductionItemInfo _jobItem;
        private readonly IJobQualityPhase _phase;
        private readonly JobQualityProductionCheckExecCollection _productionChecks = new JobQualityProductionCheckExecCollection();
        private int _pk;
        private DateTime _verificationDate = DateTime.Now;

        internal MSADBJobQualityCheckSet(MSADBDataManager dataSource, IJobProduction job, IJobProductionItemInfo jobItem, IJobQualityPhase phase)
        {
            // The missing data manager is checked first and raises UndefinedProvider. A job-item
            // phase without an item raises DataNotValid, while other phase types accept a null
            // item.
            if (dataSource == null)
                throw new JobException(JobError.UndefinedProvider);
            if (job == null || phase == null || (phase.Type == JobQualityPhaseType.JobItem && jobItem == null))
                throw new JobException(JobError.DataNotValid);
            _dataSource = dataSource;
            _job = job;
            _jobItem = jobItem;
            _phase = phase;
        }

        /// <summary>
        /// A stored set of the given job (and item, for an item phase) in the given phase; null
        /// when the row belongs to another job or item.
        /// </summary>
        public static MSADBJobQualityCheckSet LoadFromProduction(MSADBDataManager dataSource, OleDbDataReader reader, IJobQualityPhase phase, IJobProduction job, IJobProductionItemInfo jobItemInfo)
        {
            // The comparison ignores case, so job codes "J1" and "j1" match. A mismatch returns
            // null, which lets callers skip rows of other jobs.
            if (String.Compare(Convert.ToString(reader["Commessa"]), job.Code, true) != 0)
                return null;
            // Only a job-item phase looks at Struttura, and it compares that column with the item
            // code, also ignoring case. Other phase types ignore the column.
            if (phase.Type == JobQualityPhaseType.JobItem && (jobItemInfo == null || String.Compare(Convert.ToString(reader["Struttura"]), jobItemInfo.Code, true) != 0))
                return null;
            // The item is kept only for job-item phases, so Code and JobItemCode fall back to the
            // job for other phases even when an item was passed. The direct casts need Insieme to
            // be an int and DataCreazione a date; a DBNull would throw InvalidCastException.
            return new MSADBJobQualityCheckSet(dataSource, job, phase.Type == JobQualityPhaseType.JobItem ? jobItemInfo : null, phase)
            {
                _pk = (int)reader["Insieme"],
                _verificationDate = (DateTime)reader["DataCreazione"]
            };
        }

        /// <summary>
        /// A stored set with the phase as it was recorded.
        /// </summary>
        public static MSADBJobQualityCheckSet LoadFromHistory(MSADBDataManager dataSource, OleDbDataReader reader, IJobProduction job, IJobProductionItemInfo jobItemInfo)
        {
            // TipoFase is stored as the enum's integer value. The direct casts require every phase
            // column to be non-null.
            var phase = new MSADBJobQualityPhase
            {
                Name = (string)reader["Fase"],
                Description = (string)reader["DescrizioneFase"],
                Type = (JobQualityPhaseType)(int)reader["TipoFase"],
                TypeDescription = (string)reader["DescrizioneTipoFase"],
                Position = (int)reader["PosizioneFase"]
            };
            // The rebuilt phase then goes through the same job and item filters as a production
            // row.
            return LoadFromProduction(dataSource, reader, phase, job, jobItemInfo);
        }

        public int PK
        {
            get { return _pk; }
            set { _pk = value; }
        }

        public bool IsNew
        {
            // A zero or negative key means the set has no stored row yet; Delete sets the key back
            // to 0.
            get { return _pk <= 0; }
        }

        public string Code
        {
            // For item phases this reads _jobItem, which the constructor guarantees is not null.
            get { return _phase.Type == JobQualityPhaseType.JobItem ? _jobItem.Code : _job.Code; }
        }

        public IJobProduction Job { get { return _job; } }
        public string JobCode { get { return _job.Code; } }
        public IJobProductionItemInfo JobItem { get { return _jobItem; } }
        public string JobItemCode { get { return _jobItem != null ? _jobItem.Code : String.Empty; } }
        public IJobQualityPhase Phase { get { return _phase; } }
        public string PhaseName { get { return _phase.Name; } }
        public string PhaseDescription { get { return _phase.Description; } }
        public JobQualityPhaseType PhaseType { get { return _phase.Type; } }
        public string PhaseTypeDescription { get { return _phase.TypeDescription; } }
        public int PhasePosition { get { return _phase.Position; } }

        public DateTime VerificationDate
        {
            get { return _verificationDate; }
            set { _verificationDate = value; }
        }

        /// <summary>
        /// The checks of the set, as Save writes them.
        /// </summary>
        internal JobQualityProductionCheckExecCollection ProductionChecks
        {
            get { return _productionChecks; }
        }

        /// <summary>
        /// Returns the same instance as ProductionChecks, so a change made through either property
        /// is seen by both.
        /// </summary>
        public JobQualityProductionCheckExecCollection Checks
        {
            get { return _productionChecks; }
        }

        public int ChecksCount
        {
            get { return _productionChecks.Count; }
        }

        /// <summary>
        /// At least one check has a result.
        /// </summary>
        public bool IsExecuted
        {
            get
            {
                // Each element is cast to MSADBJobQualityExecCheck, so any other element type
                // throws. An empty collection gives false.
                foreach (MSADBJobQualityExecCheck check in _productionChecks)
                {
                    if (check.IsVerified)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every check has a result.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                foreach (MSADBJobQualityExecCheck check in _productionChecks)
                {
                    if (!check.IsVerified)
                        return false;
                }
                // With zero checks the loop does not run and Count > 0 is false, so an empty set
                // never counts as completed.
                return _productionChecks.Count > 0;
            }
        }

        IJob IJobQualityHistoryCheckSet.Job { get { return _job; } }
        IJobItemInfo IJobQualityHistoryCheckSet.JobItem { get { return _jobItem; } }

        JobQualityHistoryCheckExecCollection IJobQualityHistoryCheckSet.Checks
        {
            get
            {
                // A new collection is built on each read, so adding to it leaves the set
                // unchanged; the check objects themselves are shared.
                var checks = new JobQualityHistoryCheckExecCollection();
                foreach (MSADBJobQualityExecCheck check in _productionChecks)
                    checks.Items.Add(check);
                return checks;
            }
        }

        /// <summary>
        /// Writes the set and its new or changed checks in one transaction; the checks' counters
        /// and saved state are taken over only after the commit.
        /// </summary>
        public void Save()
        {
            // If SaveJobQualityCheckSet throws, Close(true) is skipped and Dispose rolls the
            // transaction back.
            using (MSADBDataManagerSession session = _dataSource.OpenSession(true))
            {
                _dataSource.SaveJobQualityCheckSet(session, this);
                session.Close(true);
            }
            // This loop runs after the using block, so the checks take over their counters only
            // when the commit succeeded.
            foreach (MSADBJobQualityExecCheck check in _productionChecks)
            {
                check.CommitCounters();
                check.RefreshStatus();
            }
        }

        public void Delete()
        {
            // An unsaved set has no row, so nothing is written and the checks keep their state.
            if (IsNew) return;
            using (MSADBDataManagerSession session = _dataSource.OpenSession(true))
            {
                _dataSource.DeleteJobQualityCheckSet(session, this);
                session.Close(true);
            }
            foreach (MSADBJobQualityExecCheck check in _productionChecks)
            {
                check.CommitCounters();
                // Each check is marked New, so a later Save stores it again. Resetting _pk below
                // makes IsNew true.
                check.PKExecuted = MSADBJobQualityExecCheck.New;
            }
            _pk = 0;
        }
    }
}
