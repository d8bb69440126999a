/*
 * Presents one recorded quality check set, together with the caller-supplied id, as flat read-only
 * properties for display or binding. Most values are read straight from the wrapped source on each
 * access, and nothing is cached. The job item image members catch any exception and return false
 * or null instead of throwing. Checks wraps every recorded check in a data source that carries the
 * same id and sorts them. FilterCheckByStatus returns the checks whose status is not switched off
 * by its flags, in source order.
 */
using System;
using DorraLor.DLKData;
using System.Drawing;
using System.Drawing.Imaging;

namespace DorraLor.FPQuality.DataSources
{
    public class JobQualityHistoryCheckSetDataSource
    {
        /// <summary>
        /// Stamped onto every check data source built by Checks and FilterCheckByStatus. The
        /// constructor overwrites the initial -1.
        /// </summary>
        private readonly int _id = -1;
        private readonly IJobQualityHistoryCheckSet _source = null;

        public int Id { get { return _id; } }
        public IJobQualityHistoryCheckSet Source { get { return _source; } }

        /// <summary>
        /// Translator receives the date in DateTime.ToString form, which follows the current
        /// culture's format.
        /// </summary>
        public string Description { get { return Translator.LabelJOBQUALITYSETDESCRIPTION(VerificationDateDescription); } }
        public IJob Job { get { return _source.Job; } }
        public IJobItemInfo JobItemInfo { get { return _source.JobItem; } }

        public string Phase { get { return _source.Phase.Name; } }
        public string PhaseDescription { get { return _source.Phase.Description; } }
        public string PhaseFullDescription { get { return String.Format("{0}: {1}", _source.Phase, _source.Phase.Description); } }
        public JobQualityPhaseType PhaseType { get { return _source.Phase.Type; } }
        public string PhaseTypeDescription { get { return _source.Phase.TypeDescription; } }
        public int PhasePosition { get { return _source.Phase.Position; } }

        public DateTime VerificationDate { get { return _source.VerificationDate; } }
        public string VerificationDateDescription { get { return _source.VerificationDate.ToString(); } }

        public bool IsJobItemInfoValid { get { return _source.JobItem != null; } }
        /// <summary>
        /// Yields 0 rather than throwing when the set has no job item, so 0 also means "none".
        /// </summary>
        public Int32 JobItemInfoID { get { return _source.JobItem == null ? 0 : _source.JobItem.ID; } }
        public bool IsJobItemInfoImageDataValid 
        { 
            get 
            {
                // Any exception from reading the job item or its image flag makes the result
                // false.
                try
                {
                    IJobItemInfo jiInfo = _source.JobItem;
                    if (jiInfo != null && jiInfo.IsImageValid) return true;
                }
                catch { }
                return false;
            } 
        }
        public byte[] JobItemInfoImageData
        {
            get
            {
                try
                {
                    IJobItemInfo jiInfo = _source.JobItem;
                    // Returns a 50 by 50 bitmap encoded as BMP bytes. The result is null when
                    // there is no item, the image is invalid, or an exception occurs.
                    if (jiInfo != null && jiInfo.IsImageValid) return jiInfo.GetImageStream(ImageFormat.Bmp, 50, 50);
                }
                catch { }
                return null;
            }
        }
        public string JobItemInfoDescription { get { return _source.JobItem == null ? Translator.LabelNOINFO : _source.JobItem.FullDescription; } }
        
        /// <summary>
        /// Builds a new collection on every read, so changes made to the result never reach the
        /// source.
        /// </summary>
        public JobQualityHistoryCheckDataSourceCollection Checks 
        { 
            get 
            {
                JobQualityHistoryCheckDataSourceCollection checksDS = new JobQualityHistoryCheckDataSourceCollection();
                foreach (IJobQualityHistoryCheckExec check in _source.Checks) checksDS.Add(new JobQualityHistoryCheckDataSource(check, _id));
                // Ordering comes from CompareCheck, so equal positions are broken by name and then
                // by date.
                checksDS.Sort(new Comparison<JobQualityHistoryCheckDataSource>(this.CompareCheck));
                return checksDS;
            } 
        }


        public JobQualityHistoryCheckSetDataSource(IJobQualityHistoryCheckSet source, int id)
        {
            _source = source;
            _id = id;
        }

        /// <summary>
        /// Orders checks by Position, then by Name ignoring case, then by VerificationDate,
        /// earliest first. Example: positions 2 and 3 give -1. Names "abc" and "ABC" at the same
        /// position compare equal, so the earlier date sorts first.
        /// </summary>
        private int CompareCheck(JobQualityHistoryCheckDataSource x, JobQualityHistoryCheckDataSource y)
        {
            IJobQualityHistoryCheckExec checkExec1 = x.Source;
            IJobQualityHistoryCheckExec checkExec2 = y.Source;
            if (checkExec1.Position < checkExec2.Position) return -1;
            if (checkExec1.Position > checkExec2.Position) return 1;
            int strComparing = String.Compare(checkExec1.Name, checkExec2.Name, true);
            if (strComparing == 0) return DateTime.Compare(checkExec1.VerificationDate, checkExec2.VerificationDate); else return strComparing;
        }

        /// <summary>
        /// Uses the same guard as the byte-array property but lets the caller choose the size. Any
        /// failure returns null.
        /// </summary>
        public Image GetJobItemInfoImage(int width, int height) 
        {
            try
            {
                IJobItemInfo jiInfo = _source.JobItem;
                if (jiInfo != null && jiInfo.IsImageValid) return jiInfo.GetImage(width, height);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Each flag set to true removes that status from the result. With every flag false, all
        /// checks with a listed status are returned. Unlike Checks, the result is not sorted.
        /// </summary>
        public JobQualityHistoryCheckDataSourceCollection FilterCheckByStatus(bool filterCompliant,
                                                                              bool filterNotCompliant,
                                                                              bool filterNotCompliantSolved,
                                                                              bool filterNotVerified,
                                                                              bool filterNotExecuted)
        {
            JobQualityHistoryCheckDataSourceCollection ret = new JobQualityHistoryCheckDataSourceCollection();
            // When ChecksCount is zero, Checks is never enumerated and the empty collection is
            // returned.
            if (_source.ChecksCount > 0)
            {
                bool include;
                foreach (IJobQualityHistoryCheckExec check in _source.Checks)
                {
                    include = false;
                    switch (check.Status)
                    { 
                        case JobQualityCheckStatus.Compliant:
                            include = !filterCompliant;
                            break;
                        case JobQualityCheckStatus.NotCompliant:
                            include = !filterNotCompliant;
                            break;
                        case JobQualityCheckStatus.NotCompliantSolved:
                            include = !filterNotCompliantSolved;
                            break;
                        case JobQualityCheckStatus.NotVerified:
                            include = !filterNotVerified;
                            break;
                        // The Unknown status is controlled by the "not executed" flag.
                        case JobQualityCheckStatus.Unknown:
                            include = !filterNotExecuted;
                            break;
                        // A status not listed above is always left out, whatever flags are passed.
                        default:
                            include = false;
                            break;
                    }
                    if (include)  ret.Add(new JobQualityHistoryCheckDataSource(check, _id));
                }
            }
            return ret;
        }
    }
}
