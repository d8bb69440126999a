/*
 * Holds one test value with its ids and a translated description. VieneDaCe is an int here and
 * starts at 0; the string fields start empty.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class TestsInfoObj
    {
        public string IdDescr;
        public string Valore;
        public string IdProvaItt;
        public int VieneDaCe;
        public string TransDescr;

        public TestsInfoObj()
        {
            IdDescr = string.Empty;
            Valore = string.Empty;
            IdProvaItt = string.Empty;
            VieneDaCe = 0;
            TransDescr = string.Empty;
        }
    }
}
