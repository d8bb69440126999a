/*
 * Holds a set of text fields for a report, with no behaviour of its own. The constructor sets
 * every field to an empty string, so code that reads, compares or joins them never meets null.
 */
using FppUtilities;
using QRCoder;
using FppTranslator;
namespace DorraLor.FpReport.Reports
{
    public class DataDngObj
    {
        public string RtfFile;
        public string Customer;
        public string Construction;
        public string FirmInfo;
        public string InfoEtichettaCe;
        public string Date;
        public string JobDescr;
        public string DeliveryDate;
        public string LegalRepr;
        public string JobAgent;
        public string JobAgentComplete;
        public string JobDop;
        public string JobName;
        public string Manager;

        /// <summary>
        /// Each field is set here to an empty string instead of null. A new field needs its own
        /// line here for that to stay true.
        /// </summary>
        public DataDngObj()
        {
            RtfFile = string.Empty;
            JobDop = string.Empty;
            FirmInfo = string.Empty;
            InfoEtichettaCe = string.Empty;
            JobName = string.Empty;
            JobAgent = string.Empty;
            JobAgentComplete = string.Empty;
            JobDescr = string.Empty;
            Customer = string.Empty;
            Construction = string.Empty;
            Manager = string.Empty;
            LegalRepr = string.Empty;
            Date = string.Empty;
            DeliveryDate = string.Empty;

        }
    }


}
