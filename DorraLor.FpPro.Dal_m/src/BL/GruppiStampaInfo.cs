/*
 * Carries five settable values (an integer key, a class name, a count, a code string and a
 * printable flag), set together by the full constructor or one by one after the empty one.
 */
namespace DorraLor.FpPro.Dal_m.BL {
    public class GruppiStampaInfo {
        public GruppiStampaInfo(int pkid, string className, int count, string guidCode, bool isPrintable) {
            PkId = pkid;
            ClassName = className;
            Count = count;
            GuidCode = guidCode;
            IsPrintable = isPrintable;
        }
        public GruppiStampaInfo() {
        }
        public int PkId { get; set; }
        public string ClassName { get; set; }
        public int Count { get; set; }
        public string GuidCode { get; set; }
        public bool IsPrintable { get; set; }


    }
}
