/*
 * Event data that carries one production sampling; the constructor stores it, and Sampling returns
 * it unchanged, null included.
 */
using DorraLor.DLKData;

namespace DorraLor.FPQuality.Events
{
    public class JobQualitySamplingEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionSampling _sampling = null;

        public IJobQualityProductionSampling Sampling
        {
            get { return _sampling; }
        }

        public JobQualitySamplingEventArgs(IJobQualityProductionSampling sampling)
        {
            _sampling = sampling;
        }
    }
}
