/*
 * Wraps quality records of checks, features, documents, samplings, phases, plans and nonconformity
 * solutions in small classes. Each class holds one record and re-reads a few of its fields on
 * every property get. Each wrapper class pairs with a List-derived collection whose constructor
 * walks an enumerable of records once and adds one wrapper per record, in the same order. Nothing
 * is cached or copied, so a bound grid shows the record's values as they are when the row is read.
 * The wrappers have no setters, so edits go through the record reached by Source.
 */
using System.Collections.Generic;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    // Read-only wrappers of the quality records for the list screens, on the pattern of
    // JobQualityUtensilDataSource: a grid binds the wrapper's own properties.

    public class JobQualityCheckDataSource
    {
        /// <summary>
        /// The field is readonly, so a wrapper stays tied to the record given to its constructor.
        /// The constructor does not check for null, and with a null record every getter except
        /// Source throws a NullReferenceException.
        /// </summary>
        private readonly IJobQualityProductionCheck _source = null;

        public IJobQualityProductionCheck Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        public string Description { get { return _source.Description; } }
        public string JobItemTypeDescription { get { return _source.JobItemTypeDescription; } }

        /// <summary>
        /// Every wrapper below follows the same pattern: one readonly field set here, and getters
        /// that forward to it.
        /// </summary>
        public JobQualityCheckDataSource(IJobQualityProductionCheck source)
        {
            _source = source;
        }
    }

    public class JobQualityCheckDataSourceCollection : List<JobQualityCheckDataSource>
    {
        public JobQualityCheckDataSourceCollection(IEnumerable<IJobQualityProductionCheck> collection)
        {
            // Enumerates the input once and keeps its order. An empty input gives an empty
            // collection, and a null input throws when foreach starts. Duplicates are kept, each
            // in its own wrapper.
            foreach (IJobQualityProductionCheck item in collection)
                Add(new JobQualityCheckDataSource(item));
        }
    }

    public class JobQualityFeatureDataSource
    {
        private readonly IJobQualityProductionFeature _source = null;

        public IJobQualityProductionFeature Source { get { return _source; } }
        /// <summary>
        /// Only Description is exposed, so a grid bound to this wrapper can show no other field of
        /// a feature.
        /// </summary>
        public string Description { get { return _source.Description; } }

        public JobQualityFeatureDataSource(IJobQualityProductionFeature source)
        {
            _source = source;
        }
    }

    public class JobQualityFeatureDataSourceCollection : List<JobQualityFeatureDataSource>
    {
        public JobQualityFeatureDataSourceCollection(IEnumerable<IJobQualityProductionFeature> collection)
        {
            foreach (IJobQualityProductionFeature item in collection)
                Add(new JobQualityFeatureDataSource(item));
        }
    }

    public class JobQualityDocumentDataSource
    {
        private readonly IJobQualityProductionDocument _source = null;

        public IJobQualityProductionDocument Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        public string Description { get { return _source.Description; } }
        public string Document { get { return _source.Document; } }

        public JobQualityDocumentDataSource(IJobQualityProductionDocument source)
        {
            _source = source;
        }
    }

    public class JobQualityDocumentDataSourceCollection : List<JobQualityDocumentDataSource>
    {
        public JobQualityDocumentDataSourceCollection(IEnumerable<IJobQualityProductionDocument> collection)
        {
            foreach (IJobQualityProductionDocument item in collection)
                Add(new JobQualityDocumentDataSource(item));
        }
    }

    public class JobQualitySamplingDataSource
    {
        private readonly IJobQualityProductionSampling _source = null;

        public IJobQualityProductionSampling Source { get { return _source; } }
        public string Description { get { return _source.Description; } }
        /// <summary>
        /// Frequency is passed on as the raw double, with no rounding or formatting; any display
        /// format is left to the bound column.
        /// </summary>
        public double Frequency { get { return _source.Frequency; } }

        public JobQualitySamplingDataSource(IJobQualityProductionSampling source)
        {
            _source = source;
        }
    }

    public class JobQualitySamplingDataSourceCollection : List<JobQualitySamplingDataSource>
    {
        public JobQualitySamplingDataSourceCollection(IEnumerable<IJobQualityProductionSampling> collection)
        {
            foreach (IJobQualityProductionSampling item in collection)
                Add(new JobQualitySamplingDataSource(item));
        }
    }

    public class JobQualityPhaseDataSource
    {
        private readonly IJobQualityProductionPhase _source = null;

        public IJobQualityProductionPhase Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        public string Description { get { return _source.Description; } }
        public string TypeDescription { get { return _source.TypeDescription; } }
        /// <summary>
        /// Position is exposed as an int, so sorting a bound column orders phases numerically: 2
        /// comes before 10, where text order would put 10 first.
        /// </summary>
        public int Position { get { return _source.Position; } }

        public JobQualityPhaseDataSource(IJobQualityProductionPhase source)
        {
            _source = source;
        }
    }

    public class JobQualityPhaseDataSourceCollection : List<JobQualityPhaseDataSource>
    {
        public JobQualityPhaseDataSourceCollection(IEnumerable<IJobQualityProductionPhase> collection)
        {
            foreach (IJobQualityProductionPhase item in collection)
                Add(new JobQualityPhaseDataSource(item));
        }
    }

    public class JobQualityPlanDataSource
    {
        private readonly IJobQualityProductionPlan _source = null;

        public IJobQualityProductionPlan Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        public string Description { get { return _source.Description; } }
        /// <summary>
        /// Plans carry the same three text fields as checks: Name, Description and
        /// JobItemTypeDescription.
        /// </summary>
        public string JobItemTypeDescription { get { return _source.JobItemTypeDescription; } }

        public JobQualityPlanDataSource(IJobQualityProductionPlan source)
        {
            _source = source;
        }
    }

    public class JobQualityPlanDataSourceCollection : List<JobQualityPlanDataSource>
    {
        public JobQualityPlanDataSourceCollection(IEnumerable<IJobQualityProductionPlan> collection)
        {
            foreach (IJobQualityProductionPlan item in collection)
                Add(new JobQualityPlanDataSource(item));
        }
    }

    public class JobQualityNonconformitySolutionDataSource
    {
        private readonly IJobQualityProductionNonconformitySolution _source = null;

        public IJobQualityProductionNonconformitySolution Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        /// <summary>
        /// Solutions expose only Name and Description; the record's other members can be reached
        /// only through Source.
        /// </summary>
        public string Description { get { return _source.Description; } }

        public JobQualityNonconformitySolutionDataSource(IJobQualityProductionNonconformitySolution source)
        {
            _source = source;
        }
    }

    public class JobQualityNonconformitySolutionDataSourceCollection : List<JobQualityNonconformitySolutionDataSource>
    {
        /// <summary>
        /// Like the other collections, this is a plain List after construction. Items added later
        /// are not wrapped automatically and must already be wrapper instances.
        /// </summary>
        public JobQualityNonconformitySolutionDataSourceCollection(IEnumerable<IJobQualityProductionNonconformitySolution> collection)
        {
            foreach (IJobQualityProductionNonconformitySolution item in collection)
                Add(new JobQualityNonconformitySolutionDataSource(item));
        }
    }
}
