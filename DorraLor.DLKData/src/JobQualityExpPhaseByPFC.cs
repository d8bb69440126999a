/*
 * Holds a record with a numeric key, a name, a position, a bar code and an enum value. Nome and
 * BarCode treat null as the empty string on both write and read; PK, Posizione and the enum hold
 * whatever is assigned.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityExpPhaseByPFC : IJobQualityExpPhaseByPFC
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

        private string _nome = string.Empty;
        public virtual string Nome
        {
            get
            {
                if (_nome == null) return string.Empty;
                return _nome;
            }
            set
            {
                if (value == null) value = string.Empty;
                _nome = value;
            }
        }

        private int _posizioneIndex;
        /// <summary>
        /// Backed by _posizioneIndex; unlike JobQualityPhase.Position, this property stores
        /// negative values as given.
        /// </summary>
        public virtual int Posizione
        {
            get
            {
                return _posizioneIndex;
            }
            set
            {
                _posizioneIndex = value;
            }
        }

        private string _barCode = string.Empty;
        public virtual string BarCode
        {
            get
            {
                if (_barCode == null) return string.Empty;
                return _barCode;
            }
            set
            {
                if (value == null) value = string.Empty;
                // Any non-null string is accepted, with no format check on the code.
                _barCode = value;
            }
        }

        private JobQualityExpNameMobileByPhaseIndexType _JobQualityExpNameMobileByPhaseIndexType;
        public virtual JobQualityExpNameMobileByPhaseIndexType JobQualityExpNameMobileByPhaseIndexType
        {
            get
            {
                return _JobQualityExpNameMobileByPhaseIndexType;
            }
            set
            {
                _JobQualityExpNameMobileByPhaseIndexType = value;
            }
        }

        public override string ToString()
        {
            // Uses the same "PK Nome" format as the other records: PK 3 with Nome "Cut" gives "3
            // Cut".
            return Convert.ToString(PK) + " " + Nome;
        }
    }
}
