/*
 * Event data for inserting one job: it reports the job and whether it already exists or already
 * has a quality mapping, and lets event handlers answer through three flags. The inputs are fixed
 * by the internal constructor, and only the flags can change afterwards.
 */
namespace DorraLor.DLKData
{
    public class JobEventInsertJobArgs : JobEventArgs
    {
        private readonly IJobProduction _job;
        private readonly bool _exists;
        private readonly bool _isQualityMapped;

        /// <summary>
        /// The flags are held as nullable values, but their properties read false until a handler
        /// sets them.
        /// </summary>
        private bool? _cancel = null;
        private bool? _replace = null;
        private bool? _deleteQuality = null;

        public IJobProduction Job { get { return _job; } }
        public bool Exists { get { return _exists; } }
        public bool IsQualityMapped { get { return _isQualityMapped; } }
        public bool Cancel { get { return _cancel ?? false; } set { _cancel = value; } }
        public bool Replace { get { return _replace ?? false; } set { _replace = value; } }
        public bool DeleteQuality { get { return _deleteQuality ?? false; } set { _deleteQuality = value; } }

        internal JobEventInsertJobArgs(IJobProduction job, bool exists, bool isQualityMapped)
            : base(JobEventProcessType.InsertJob)
        {
            _job = job;
            _exists = exists;
            _isQualityMapped = isQualityMapped;
        }
    }
}
