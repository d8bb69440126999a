/*
 * Holds a record with a numeric key, a description text and an index. Descrizione turns null into
 * the empty string; PK and Index keep any value.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityExpCheckByPhase : IJobQualityExpCheckByPhase
    {

        private int _pk;
        public int PK
        {
            get
            {
                return _pk;
            }
            set
            {
                _pk = value;
            }
        }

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

        private int _index;
        public virtual int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public override string ToString()
        {
            // Joins key and text with one space: PK 12 with Descrizione "Visual" gives "12
            // Visual", and an empty text leaves a trailing space, "12 ".
            return Convert.ToString(PK) + " " + Descrizione;
        }

    }
}
