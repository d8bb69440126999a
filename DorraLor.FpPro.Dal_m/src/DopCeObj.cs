/*
 * Two string fields, both set to empty strings by the constructor.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class DopCeObj
    {
        public string Anno;
        public string ProgressivoCertPrest;

        public DopCeObj()
        {
            Anno = string.Empty;
            ProgressivoCertPrest = string.Empty;
        }
    }
}
