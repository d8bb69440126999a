/*
 * Plain holder of three string fields; the constructor sets each to an empty string instead of
 * leaving it null.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class CertificatiCeAppObj
    {
       public string PkId;
       public string IdCert;
       public string App;

        public CertificatiCeAppObj()
        {
            PkId = string.Empty;
            IdCert = string.Empty;
            App = string.Empty;
        }
    }
}
