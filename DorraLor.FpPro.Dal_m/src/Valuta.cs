/*
 * Describes one currency: its id, name, symbol, number of decimal digits, separators and the
 * euro2val rate. ToString gives only the name for display, and ToString2 prints every field in
 * declaration order.
 */
using DorraLor.Core.Exceptions;
using DorraLor.Core.FPPro;

namespace DorraLor.FpPro.Dal_m
{
    public class Valuta
    {
        public int pkidValuta;
        public string descr;
        public double valuta;
        public string simbolo;
        public int cifredec;
        public int usaeuro;
        /// <summary>
        /// Starts at 1 for any constructor that does not set it, so a fresh instance has a rate of
        /// 1, not 0.
        /// </summary>
        public double euro2val = 1;
        public bool isvalbase;
        public string sepdec;
        public string sepmigl;

        /// <summary>
        /// Marks the instance with id -1; all other fields keep their defaults, and euro2val keeps
        /// 1.
        /// </summary>
        public Valuta()
        {
            this.pkidValuta=-1;
        }

        public Valuta(int IDConfigPrev)
        {
        
        }

        public Valuta(int pkidValuta, string descr, double valuta, string simbolo, int cifredec, int usaeuro, double euro2val, bool isvalbase, string sepdec, string sepmigl)
        {
            this.pkidValuta = pkidValuta;
            this.descr = descr;
            this.valuta = valuta;
            this.simbolo = simbolo;
            this.cifredec = cifredec;
            this.usaeuro = usaeuro;
            this.euro2val = euro2val;
            this.isvalbase = isvalbase;
            this.sepdec = sepdec;
            this.sepmigl = sepmigl;
        }

        public override string ToString()
        {
            // Returns null for an instance whose descr was never set, such as one made by the
            // parameterless constructor.
            return descr;
        }

        public string ToString2()
        {
            return string.Format("Valuta: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", pkidValuta, descr, valuta,simbolo, cifredec, usaeuro,euro2val, isvalbase, sepdec, sepmigl);
        }
        

    }
}
