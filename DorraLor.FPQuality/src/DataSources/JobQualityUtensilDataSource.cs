using System;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    /// <summary>
    /// Read-only wrapper of a utensil for the utensil grid; the expiry shows as a short date, or
    /// empty when the utensil has none.
    /// </summary>
    public class JobQualityUtensilDataSource
    {
        private readonly IJobQualityProductionUtensil _source = null;

        public IJobQualityProductionUtensil Source { get { return _source; } }
        public string Name { get { return _source.Name; } }
        public string Description { get { return _source.Description; } }
        public string Expiration { get { return _source.IsExpirationValid ? _source.Expiration.ToShortDateString() : string.Empty; } }

        public JobQualityUtensilDataSource(IJobQualityProductionUtensil source)
        {
            _source = source;
        }
    }
}
