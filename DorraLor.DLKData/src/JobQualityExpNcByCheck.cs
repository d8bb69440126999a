/*
 * Holds one description text: null is stored and read as the empty string, and ToString returns
 * that text unchanged, so it is never null.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityExpNcByCheck : IJobQualityExpNcByCheck
    {
        
        private string _descrizione = string.Empty;
        public virtual string Descrizione
        {
            get
            {
                if (_descrizione == null) return string.Empty;
                return _descrizione;
            }
            set
            {
                if (value == null) value = string.Empty;
                _descrizione = value;
            }
        }

        public override string ToString()
        {
            return Convert.ToString(Descrizione);
        }

    }
}
