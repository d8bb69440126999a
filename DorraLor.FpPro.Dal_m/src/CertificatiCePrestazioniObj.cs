/*
 * Holds nine string fields for one value row, with CertificatiCeId holding a key as text. The
 * constructor empties each field so that none starts null.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class CertificatiCePrestazioniObj
    {
       public string PkId;
       public string CertificatiCeId;
       public string Descrizione;
       public string Valore;
       public string TipoEstend;
       public string ValoreEstend;
       public string GuidCode;
       public string UwCalcolato;
       /// <summary>
       /// DirettivaRiferimento uses the same name as the field in CertificatiCeObj and
       /// CertifInfoObj.
       /// </summary>
       public string DirettivaRiferimento;

        public CertificatiCePrestazioniObj()
        {
            PkId = string.Empty;
            CertificatiCeId =string.Empty;
            Descrizione = string.Empty;
            Valore = string.Empty;
            TipoEstend = string.Empty;
            ValoreEstend = string.Empty;
            GuidCode = string.Empty;
            UwCalcolato = string.Empty;
            DirettivaRiferimento = string.Empty;
        }
    }
}
