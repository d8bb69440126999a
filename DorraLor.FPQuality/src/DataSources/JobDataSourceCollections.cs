using System;
using System.Collections.Generic;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    public class JobDataSourceCollection : List<JobDataSource>
    {
        public JobDataSourceCollection(IEnumerable<IJob> jobCollection)
        {
            foreach (IJob job in jobCollection)
                Add(new JobDataSource(job));
        }

        /// <summary>
        /// Orders jobs by name ignoring case.
        /// </summary>
        public void Sort()
        {
            Sort((x, y) => String.Compare(x.Name, y.Name, true));
        }
    }

    public class JobQualityHistoryCheckDataSourceCollection : List<JobQualityHistoryCheckDataSource>
    {
    }

    public class JobQualityHistoryCheckSetDataSourceCollection : List<JobQualityHistoryCheckSetDataSource>
    {
        /// <summary>
        /// Sets are numbered from 1 in the order the history returns them; the number is the Set of
        /// their checks.
        /// </summary>
        public JobQualityHistoryCheckSetDataSourceCollection(JobQualityHistoryCheckSetCollection setCollection)
        {
            foreach (IJobQualityHistoryCheckSet set in setCollection)
                Add(new JobQualityHistoryCheckSetDataSource(set, Count + 1));
        }

        /// <summary>
        /// Orders sets by phase position and name, then by job item, then by verification date.
        /// </summary>
        public void Sort()
        {
            Sort(delegate (JobQualityHistoryCheckSetDataSource x, JobQualityHistoryCheckSetDataSource y)
            {
                int result = x.PhasePosition.CompareTo(y.PhasePosition);
                if (result == 0) result = String.Compare(x.Phase, y.Phase, true);
                if (result == 0) result = x.JobItemInfoID.CompareTo(y.JobItemInfoID);
                if (result == 0) result = DateTime.Compare(x.VerificationDate, y.VerificationDate);
                return result;
            });
        }

        /// <summary>
        /// Names of the phases of the sets, each once, in set order.
        /// </summary>
        public string[] Phases
        {
            get
            {
                List<string> phases = new List<string>();
                foreach (JobQualityHistoryCheckSetDataSource set in this)
                    if (!phases.Contains(set.Phase))
                        phases.Add(set.Phase);
                return phases.ToArray();
            }
        }

        public IEnumerable<JobQualityHistoryCheckSetDataSource> FilterByPhase(string phase)
        {
            return FindAll(set => set.Phase == phase);
        }
    }
}
