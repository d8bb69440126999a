/*
 * Holds six string fields, such as NomeCommessa, Label, NumCertificato and CodiceProva. The
 * constructor sets each one to an empty string so that none starts null.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class StructValCeObj
    {
        public string NomeCommessa;
        public string Label;
        public string Descrizione;
        public string NumCertificato;
        public string DirettivaRiferimento;
        public string CodiceProva;

        public StructValCeObj()
        {
            NomeCommessa = string.Empty;
            Label  = string.Empty;
            Descrizione  = string.Empty;
            NumCertificato  = string.Empty;
            DirettivaRiferimento = string.Empty;
            CodiceProva = string.Empty;
        }
    }
}
