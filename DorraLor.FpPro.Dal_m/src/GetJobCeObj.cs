/*
 * Two string fields, NumCertificato and Laboratorio, both set to empty strings by the constructor.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class GetJobCeObj
    {
        public string NumCertificato;
        public string Laboratorio;

        public GetJobCeObj()
        {
            NumCertificato = string.Empty;
            Laboratorio = string.Empty;
        }
    }
}
