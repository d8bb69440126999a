/*
 * Wraps a quality production check in read-only properties for display or binding. Each getter
 * reads the wrapped source on every access, so nothing is cached and changes in the source show up
 * at once. The phase getters share one pattern: they read the source's Phase and return an empty
 * string, None or zero when it is null. The job item getters fall back the same way when JobItem
 * is null. The source must not be null, since every getter except Source dereferences it.
 */
using System;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    public class JobQualityProductionCheckMappedDataSource
    {
        /// <summary>
        /// The wrapped check, set once by the constructor and never replaced.
        /// </summary>
        readonly IJobQualityProductionCheckMapped _source = null;

        //costruttore
        public JobQualityProductionCheckMappedDataSource(IJobQualityProductionCheckMapped source)
        {
            _source = source;
        }

        //proprietà
        public IJobQualityProductionCheckMapped Source
        {
            get { return _source; }
        }
        public IJob Job
        {
            get { return _source.Job; }
        }
        public IJobItemInfo JobItemInfo
        {
            get { return _source.JobItem; }
        }

        public string Name
        {
            get { return _source.Name; }
        }
        public string Description
        {
            // Joins name and description, so "A" and "B" give "A: B".
            get { return string.Format("{0}: {1}", _source.Name, _source.Description); }
        }
        public JobItemType JobItemType
        {
            get { return _source.JobItemType; }
        }
        public string JobItemTypeDescription
        {
            get { return _source.JobItemTypeDescription; }
        }
        public string Phase
        {
            get
            {
                IJobQualityPhase obj = _source.Phase;
                if (obj != null)
                    return obj.Name;
                else
                    return string.Empty;
            }
        }
        public string PhaseDescription
        {
            get
            {
                IJobQualityPhase obj = _source.Phase;
                // Same "Name: Description" format as Description, taken from the phase.
                if (obj != null)
                    return string.Format("{0}: {1}", obj.Name, obj.Description);
                else
                    return string.Empty;
            }
        }
        public JobQualityPhaseType PhaseType
        {
            get
            {
                IJobQualityPhase obj = _source.Phase;
                // None when there is no phase, which makes IsJobPhase and IsJobItemPhase both
                // false.
                if (obj != null)
                    return obj.Type;
                else
                    return JobQualityPhaseType.None;
            }
        }
        public string PhaseTypeDescription
        {
            get
            {
                IJobQualityPhase obj = _source.Phase;
                if (obj != null)
                    return obj.TypeDescription;
                else
                    return string.Empty;
            }
        }
        public int PhasePosition
        {
            get
            {
                IJobQualityPhase obj = _source.Phase;
                if (obj != null)
                    return obj.Position;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Goes through PhaseType, so a missing phase counts as neither kind.
        /// </summary>
        public bool IsJobPhase
        {
            get { return this.PhaseType == JobQualityPhaseType.Job; }
        }
        public bool IsJobItemPhase
        {
            get { return this.PhaseType == JobQualityPhaseType.JobItem; }
        }
        public int Position
        {
            get { return _source.Position; }
        }

        public bool IsJobItemInfoValid
        {
            get { return _source.JobItem != null; }
        }
        public int JobItemInfoID
        {
            // Returns 0 when there is no job item.
            get { return _source.JobItem != null ? _source.JobItem.ID : 0; }
        }
        public byte[] JobItemInfoImageData
        {
            get
            {
                // Any exception thrown while building the image is swallowed and the getter
                // returns null, the same result as a missing job item.
                try
                {
                    if (_source.JobItem != null)
                        return _source.JobItem.GetImageStream(System.Drawing.Imaging.ImageFormat.Bmp, 50, 50);
                }
                catch { }
                return null;
            }
        }
        public string JobItemInfoDescription
        {
            // Falls back to the translated no-info label when there is no job item.
            get { return _source.JobItem != null ? _source.JobItem.ToString() : Translator.LabelNOINFO; }
        }

        public string SamplingDescription
        {
            get
            {
                var obj = _source.Sampling;
                // A nonzero frequency is multiplied by 100 and shown with two decimals, so a
                // frequency of 1 gives "Desc (100.00%)". A zero frequency shows the description
                // alone.
                if (obj != null)
                    return (obj.Frequency != 0) ? string.Format("{0} ({1:F2}%)", obj.Description, obj.Frequency * 100) : obj.Description;
                else
                    return string.Empty;
            }
        }
    }
}
