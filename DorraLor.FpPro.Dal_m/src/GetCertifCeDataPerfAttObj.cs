/*
 * Holds twelve string fields that add certification details such as Laboratorio and NumCertificato
 * to the six fields of CertifInfoObj (TipoApertura, Marca, Serie, DescrUso, DirettivaRiferimento,
 * StatoCommesseStruttureId). The constructor empties all twelve.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class GetCertifCeDataPerfAttObj
    {
        public string DescrUso;
        /// <summary>
        /// The field is spelled AOC1 here, while CertificatiCeObj and GetCertifiCeDataByGuidCeObj
        /// use AoC1, so code copying between them has to map the name by hand.
        /// </summary>
        public string AOC1;
        public string Laboratorio;
        public string NumCertificato;
        public string NumIdentif;
        public string NumeroCertificatoCe;
        public string NomeCertificatore;
        public string TipoApertura;
        public string Marca;
        public string Serie;
        public string DirettivaRiferimento;
        public string StatoCommesseStruttureId;

        public GetCertifCeDataPerfAttObj()
        {
            DescrUso = string.Empty;
            AOC1 = string.Empty;
            Laboratorio = string.Empty;
            NumCertificato = string.Empty;
            NumIdentif = string.Empty;
            NumeroCertificatoCe = string.Empty;
            NomeCertificatore = string.Empty;
            TipoApertura = string.Empty;
            Marca = string.Empty;
            Serie = string.Empty;
            DirettivaRiferimento = string.Empty;
            StatoCommesseStruttureId = string.Empty;
        }
    }
}
