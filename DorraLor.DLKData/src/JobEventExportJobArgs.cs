/*
 * Event data raised before a job is exported, with the job and two check counts; a handler may set
 * Cancel, which the manager reads back once the handler returns.
 */
using DorraLor.DLKitWorkSpace.Dtos.Job;

namespace DorraLor.DLKData
{
    public class JobEventExportJobArgs : JobEventArgs
    {

        private readonly IJob _job;
        private readonly int _checkNotVerified;
        private readonly int _checkNotCompliant;

        private bool? _cancel = null;

        public IJob Job { get { return _job; } }
        public int CheckNotVerified { get { return _checkNotVerified; } }
        public int CheckNotCompliant { get { return _checkNotCompliant; } }
        /// <summary>
        /// An unset value reads as false, so the export goes ahead unless a handler sets it to
        /// true.
        /// </summary>
        public bool Cancel { get { return _cancel ?? false; } set { _cancel = value; } }

        /// <summary>
        /// The not-compliant count comes before the not-verified count in the parameter list, which
        /// is the reverse of the field order.
        /// </summary>
        internal JobEventExportJobArgs(IJob job, int checkNotCompliant, int checkNotVerified)
            : base(JobEventProcessType.InsertJob)
        {
            _job = job;
            _checkNotCompliant = checkNotCompliant;
            _checkNotVerified = checkNotVerified;
        }
    }
}
