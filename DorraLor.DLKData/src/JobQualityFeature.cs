/*
 * Holds the text of one quality feature. A null Description is stored as an empty string, so reads
 * and ToString never give null.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityFeature : IJobQualityFeature
    {
        private string _description = string.Empty;

        public virtual string Description
        {
            get => _description == null
                ? string.Empty
                : _description;
            set
            {
                if (value == null)
                    _description = string.Empty;
                else
                    _description = value;
            }
        }

        public override String ToString()
        {
            return Description;
        }
    }
}
