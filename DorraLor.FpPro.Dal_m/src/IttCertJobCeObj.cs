/*
 * Holds five string fields. IdDescr, Porta, Finestra and Codice use the same names as fields in
 * ProvaIttObj. Each field starts as an empty string.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class IttCertJobCeObj
    {
        public string IdDescr;
        public string Porta;
        public string Finestra;
        public string Codice;
        public string Valore;

        public IttCertJobCeObj()
        {
            IdDescr = string.Empty;
            Porta = string.Empty;
            Finestra = string.Empty;
            Codice = string.Empty;
            Valore = string.Empty;
        }
    }
}
