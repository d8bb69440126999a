/*
 * Wraps one quality-check history record and exposes its nested job item, phase, utensil,
 * document, sampling and nonconformity data as flat properties. The constructor stores the record
 * and a set number. Each getter reads from the record on every access, so nothing is cached. Where
 * the job item, note or nonconformity may be missing, the getters return a placeholder, an empty
 * string, zero, false or null instead. The image getters also catch any exception and return false
 * or null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;


using DorraLor.DLKData;


namespace DorraLor.FPQuality.DataSources
{
    public class JobQualityHistoryCheckDataSource
    {
        /// <summary>
        /// Set only in the single constructor, so the -1 initializer is always replaced by the
        /// caller's value before any read.
        /// </summary>
        readonly int _set = -1;
        public int Set
        {
            get
            {
                return _set;
            }
        }

        /// <summary>
        /// Every property except Set reads through this reference, so it must be non-null for those
        /// getters to work.
        /// </summary>
        readonly IJobQualityHistoryCheckExec _source = null;
        public IJobQualityHistoryCheckExec Source
        {
            get
            {
                return _source;
            }
        }

        public IJob Job
        {
            get
            {
                return _source.Job;
            }
        }

        public IJobItemInfo JobItemInfo
        {
            get
            {
                return _source.JobItem;
            }
        }

        public string Name
        {
            get
            {
                return _source.Name;
            }
        }

        public string Description
        {
            get
            {
                return _source.Description;
            }
        }

        /// <summary>
        /// Joins the name and description with a colon, e.g. Name "A" and Description "B" give "A:
        /// B".
        /// </summary>
        public string FullDescription
        {
            get
            {
                return string.Format("{0}: {1}", _source.Name, _source.Description);
            }
        }

        public JobItemType JobItemType
        {
            get
            {
                return _source.JobItemType;
            }
        }

        public string JobItemTypeDescription
        {
            get
            {
                return _source.JobItemTypeDescription;
            }
        }

        /// <summary>
        /// This getter and the other nested getters below (Acceptance, Sampling, Document, Utensil,
        /// Phase) dereference the sub-object without a null check, unlike the JobItem and
        /// Nonconformity getters.
        /// </summary>
        public string Feature
        {
            get
            {
                return _source.Feature.Description;
            }
        }

        public string Acceptance
        {
            get
            {
                return _source.Acceptance.Description;
            }
        }
        
        public string Sampling
        {
            get
            {
                return _source.Sampling.Description;
            }
        }

        public double SamplingFrequency
        {
            get
            {
                return _source.Sampling.Frequency;
            }
        }

        public string Document
        {
            get
            {
                return _source.Document.Name;
            }
        }

        public string DocumentDescription
        {
            get
            {
                return _source.Document.Description;
            }
        }

        public string DocumentAttachment
        {
            get
            {
                return _source.Document.Document;
            }
        }

        public string Utensil
        {
            get
            {
                return _source.Utensil.Name;
            }
        }

        public string UtensilDescription
        {
            get
            {
                return _source.Utensil.Description;
            }
        }

        public DateTime UtensilExpiration
        {
            get
            {
                return _source.Utensil.Expiration;
            }
        }

        public bool UtensilIsExpirationValid
        {
            get
            {
                return _source.Utensil.IsExpirationValid;
            }
        }

        public string Phase
        {
            get
            {
                return _source.Phase.Name;
            }
        }

        public string PhaseDescription
        {
            get
            {
                return _source.Phase.Description;
            }
        }

        public string PhaseFullDescription
        {
            get
            {
                return string.Format("{0}: {1}", _source.Phase, _source.Phase.Description);
            }
        }

        public JobQualityPhaseType PhaseType
        {
            get
            {
                return _source.Phase.Type;
            }
        }

        public string PhaseTypeDescription
        {
            get
            {
                return _source.Phase.TypeDescription;
            }
        }

        public int Position
        {
            get
            {
                return _source.Position;
            }
        }

        public DateTime VerificationDate
        {
            get
            {
                return _source.VerificationDate;
            }
        }

        public string VerificationDateDescription
        {
            get
            {
                // Uses the parameterless DateTime.ToString, so the text follows the current thread
                // culture.
                return _source.VerificationDate.ToString();
            }
        }

        public string Account
        {
            get
            {
                return _source.Account;
            }
        }

        public JobQualityCheckStatus Status
        {
            get
            {
                return _source.Status;
            }
        }

        public string StatusDescription
        {
            get
            {
                // The text comes from Translator.Run applied to the current status value, not from
                // a stored string.
                return Translator.Run(_source.Status);
            }
        }

        public string Note
        {
            get
            {
                // A null or empty note is replaced by Translator.LabelNOINFO. Callers that need to
                // tell that placeholder from a real note should check IsNoteValid, which reads the
                // raw note.
                return string.IsNullOrEmpty(_source.Note) ? Translator.LabelNOINFO : _source.Note;
            }
        }

        public bool IsNoteValid
        {
            get
            {
                return string.IsNullOrEmpty(_source.Note) ? false : true;
            }
        }

        public bool HasNonconformity
        {
            get
            {
                // Only NotCompliant and NotCompliantSolved count as a nonconformity. Any other status gives false
                // even if Nonconformity is set.
                return _source.Status == JobQualityCheckStatus.NotCompliant || _source.Status == JobQualityCheckStatus.NotCompliantSolved;
            }
        }

        public bool IsJobItemInfoValid
        {
            get
            {
                // A false result also makes JobItemInfoID return 0 and JobItemInfoDescription
                // return the LabelNOINFO placeholder.
                return _source.JobItem == null ? false : true;
            }
        }

        public int JobItemInfoID
        {
            get
            {
                // A missing job item yields 0, so a 0 here does not tell a missing item apart from
                // a real item whose ID is 0.
                return _source.JobItem == null ? 0 : _source.JobItem.ID;
            }
        }

        public bool IsJobItemInfoImageDataValid
        {
            get
            {
                // Any exception thrown while reading JobItem or IsImageValid is swallowed and
                // reported as false.
                try
                {
                    IJobItemInfo item = _source.JobItem;
                    if (item != null && item.IsImageValid)
                        return true;
                }
                catch { }
                return false;
            }
        }

        public byte[] JobItemInfoImageData
        {
            get
            {
                // Uses the same null and IsImageValid test as IsJobItemInfoImageDataValid, so the
                // two agree. The result is null when there is no item, the image is not valid, or
                // any exception is thrown.
                try
                {
                    IJobItemInfo item = _source.JobItem;
                    if (item != null && item.IsImageValid)
                        return item.GetImageStream(ImageFormat.Bmp, 50, 50);
                }
                catch { }
                return null;
            }
        }

        public string JobItemInfoDescription
        {
            get
            {
                return _source.JobItem == null ? Translator.LabelNOINFO : _source.JobItem.FullDescription;
            }
        }

        public string Nonconformity
        {
            get
            {
                // A missing nonconformity gives an empty string here and in
                // NonconformityDescription. NonconformityFullDescription gives LabelNOINFO
                // instead, so the short and full forms differ for the same record.
                return _source.Nonconformity == null ? string.Empty : _source.Nonconformity.Name;
            }
        }

        public string NonconformityDescription
        {
            get
            {
                return _source.Nonconformity == null ? string.Empty : _source.Nonconformity.Description;
            }
        }

        public string NonconformityFullDescription
        {
            get
            {
                // With a nonconformity named "N1" and described "Scratch", this returns "N1:
                // Scratch".
                return _source.Nonconformity == null ? Translator.LabelNOINFO : string.Format("{0}: {1}", _source.Nonconformity.Name, _source.Nonconformity.Description);
            }
        }

        public string NonconformitySolution
        {
            get
            {
                // Follows the same rule as the nonconformity getters: an empty string for the name
                // and description parts, and LabelNOINFO for the full form when there is no
                // solution.
                return _source.NonconformitySolution == null ? string.Empty : _source.NonconformitySolution.Name;
            }
        }

        public string NonconformitySolutionDescription
        {
            get
            {
                return _source.NonconformitySolution == null ? string.Empty : _source.NonconformitySolution.Description;
            }
        }

        public string NonconformitySolutionFullDescription
        {
            get
            {
                return _source.NonconformitySolution == null ? Translator.LabelNOINFO : string.Format("{0}: {1}", _source.NonconformitySolution.Name, _source.NonconformitySolution.Description);
            }
        }

        /// <summary>
        /// Neither argument is checked. A null source is only noticed when a property that reads it
        /// is accessed.
        /// </summary>
        public JobQualityHistoryCheckDataSource(IJobQualityHistoryCheckExec source, int set)
        {
            _source = source;

            _set = set;
        }

        /// <summary>
        /// Passes width and height straight to GetImage. Returns null when there is no job item,
        /// its image is not valid, or any exception occurs while reading or building the image.
        /// </summary>
        public Image GetJobItemInfoImage(int width, int height)
        {
            try
            {
                IJobItemInfo item = _source.JobItem;
                if (item != null && item.IsImageValid)
                    return item.GetImage(width, height);
            }
            catch { }
            return null;
        }
    }
}
