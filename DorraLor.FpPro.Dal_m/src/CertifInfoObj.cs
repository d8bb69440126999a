/*
 * Carries six text values as public fields; the constructor sets each one to an empty string, so a
 * new instance has no null field for readers to guard against.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class CertifInfoObj
    {
        public string TipoApertura;
        public string Marca;
        public string Serie;
        public string DescrUso;
        public string DirettivaRiferimento;
        public string StatoCommesseStruttureId;

        public CertifInfoObj()
        {
            TipoApertura = string.Empty;
            Marca = string.Empty;
            Serie = string.Empty;
            DescrUso = string.Empty;
            DirettivaRiferimento = string.Empty;
            StatoCommesseStruttureId = string.Empty;
        }
    }
}
