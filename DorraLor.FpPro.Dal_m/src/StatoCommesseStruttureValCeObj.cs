/*
 * Holds six string fields that link a StatoCommesseStrutture record to an IdProvaItt value.
 * VieneDaCe is text here, while TestsInfoObj keeps it as an int. Each field starts as an empty
 * string.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class StatoCommesseStruttureValCeObj
    {
        public string PkId;
        public string StatoCommesseStrutture;
        public string IdProvaItt;
        public string Valore;
        public string VieneDaCe;
        public string IdProvaDescr;

        public StatoCommesseStruttureValCeObj()
        {
            PkId = string.Empty;
            StatoCommesseStrutture = string.Empty;
            IdProvaItt = string.Empty;
            Valore = string.Empty;
            VieneDaCe = string.Empty;
            IdProvaDescr = string.Empty;
        }
    }
}
