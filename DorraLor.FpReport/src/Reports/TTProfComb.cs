/*
 * Carries two string lists plus numeric and flag values as public fields. The parameterless
 * constructor gives empty lists and zeros, and the other constructor takes every value from its
 * arguments.
 */
using System.Collections.Generic;

namespace DorraLor.FpReport.Reports
{
    public class TTProfComb
    {
        public List<string> ASerie;
        public List<string> ACode;
        public double Uf;
        public bool BStandardSerie;
        public int BinarioScorrevole;
        public double mFormula;
        public double qFormula;

        public TTProfComb()
        {
            Uf = 0;
            BStandardSerie = false;
            BinarioScorrevole = 0;
            ASerie = new List<string>();
            ACode = new List<string>();
            mFormula = 0;
            qFormula = 0;
        }

        /// <summary>
        /// The lists passed in are stored by reference and replace the two new lists at once, so
        /// later changes by the caller show in this object, and a null argument leaves the field
        /// null.
        /// </summary>
        public TTProfComb(List<string> _ASerie, List<string> _ACode, double _Uf, bool _BStandardSerie, int _BinarioScorrevole, double _mFormula, double _qFormula)
        {
            Uf = _Uf;
            BStandardSerie = _BStandardSerie;
            BinarioScorrevole = _BinarioScorrevole;
            ASerie = new List<string>();
            ACode = new List<string>();
            ASerie = _ASerie;
            ACode = _ACode;
            mFormula = _mFormula;
            qFormula = _qFormula;
        }
    }
}
