/*
 * Event data that carries one production feature, fixed at construction and exposed read-only
 * through Feature.
 */
using DorraLor.DLKData;

namespace DorraLor.FPQuality.Events
{
    public class JobQualityFeatureEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionFeature _feature = null;

        public IJobQualityProductionFeature Feature
        {
            get { return _feature; }
        }

        public JobQualityFeatureEventArgs(IJobQualityProductionFeature feature)
        {
            _feature = feature;
        }
    }
}
