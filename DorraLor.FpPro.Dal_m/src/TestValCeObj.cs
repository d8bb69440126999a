/*
 * Three string fields, PkId, ProvaItt and Valore, all set to empty strings by the constructor.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class TestValCeObj
    {
        public string PkId;
        public string ProvaItt;
        public string Valore;

        public TestValCeObj()
        {
            PkId = string.Empty;
            ProvaItt = string.Empty;
            Valore = string.Empty;
        }
    }
}
