/*
 * Two list types wrap production items in data-source objects, one per item, in the source
 * collection's enumeration order. The check list adds a parameterless Sort. It orders by phase
 * position, phase text, position and then name. The job item info ID is an extra key only between
 * valid job-item phases.
 */
using System;
using System.Collections.Generic;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    public class JobQualityUtensilDataSourceCollection : List<JobQualityUtensilDataSource>
    {
        public JobQualityUtensilDataSourceCollection() 
        { }

        public JobQualityUtensilDataSourceCollection(JobQualityProductionUtensilCollection utensilCollection)
        {
            foreach (IJobQualityProductionUtensil utensil in utensilCollection)
                Add(new JobQualityUtensilDataSource(utensil));
        }
    }

    public class JobQualityProductionCheckMappedDataSourceCollection : List<JobQualityProductionCheckMappedDataSource>
    {
        /// <summary>
        /// Orders by PhasePosition, then by a case-sensitive String.Compare of Phase, then by
        /// Position and a case-insensitive compare of Name. When both checks are valid job-item
        /// phases, JobItemInfoID is compared before Position. Example: two checks with the same
        /// phase position and phase, both valid job items, with IDs 7 and 3; the one with ID 3
        /// sorts first whatever their Position.
        /// </summary>
        private int Compare(JobQualityProductionCheckMappedDataSource x, JobQualityProductionCheckMappedDataSource y)
        {
            if (x.PhasePosition < y.PhasePosition) return -1;
            else if (x.PhasePosition > y.PhasePosition) return 1;
            else
            {
                int result = String.Compare(x.Phase, y.Phase);
                if (result == 0)
                {
                    // If either side is not a valid job item, the IDs are ignored and the
                    // comparison goes straight to Position and Name.
                    if (x.PhaseType == JobQualityPhaseType.JobItem && y.PhaseType == JobQualityPhaseType.JobItem && x.IsJobItemInfoValid && y.IsJobItemInfoValid)
                    {
                        if (x.JobItemInfoID < y.JobItemInfoID) return -1;
                        else if (x.JobItemInfoID > y.JobItemInfoID) return 1;
                        else
                        {
                            if (x.Position < y.Position) return -1;
                            else if (x.Position > y.Position) return 1;
                            else return String.Compare(x.Name, y.Name, true);
                        }
                    }
                    else 
                    {
                        if (x.Position < y.Position) return -1;
                        else if (x.Position > y.Position) return 1;
                        else return String.Compare(x.Name, y.Name, true);
                    }
                }
                else return result;
            }
        }

        public JobQualityProductionCheckMappedDataSourceCollection()
        { }

        public JobQualityProductionCheckMappedDataSourceCollection(JobQualityProductionCheckMappedCollection checkCollection)
        {
            foreach (IJobQualityProductionCheckMapped check in checkCollection)
                Add(new JobQualityProductionCheckMappedDataSource(check));
        }

        /// <summary>
        /// Hides List.Sort() rather than overriding it, so a call made through a List reference
        /// still uses the default comparer.
        /// </summary>
        public void Sort()
        {
            Sort(Compare);
        }
        
    }
}
