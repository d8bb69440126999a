/*
 * Holds five string fields, including StatoCommesseStruttureId and NumCertificato as text. The
 * constructor empties each field so that none starts null.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class JobCertifInfoObj
    {
        public string PkId;
        public string StatoCommesseStruttureId;
        public string NumCertificato;
        public string Laboratorio;
        public string TipoAperturaCertificato;

        public JobCertifInfoObj()
        {
            PkId = string.Empty;
            StatoCommesseStruttureId = string.Empty;
            NumCertificato = string.Empty;
            Laboratorio = string.Empty;
            TipoAperturaCertificato = string.Empty;
        }
    }
}
