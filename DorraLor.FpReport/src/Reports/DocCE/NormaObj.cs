/*
 * Carries the data of one declaration of performance as plain public fields with no behaviour of
 * their own. Every text starts as an empty string and every collection starts empty. A renderer
 * can therefore fill only what it knows and read the rest without null checks, unless some writer
 * assigns null.
 */
using System.Collections.Generic;
using DorraLor.FpPro.Dal_m;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// What one declaration of performance states (one per norm and system of assessment): the
    /// texts put into the RTF template's tags and the items, tests, laboratories and
    /// certificates it covers.
    /// </summary>
    public class NormaObj
    {
        public string RtfFile = string.Empty;
        public string JobDop = string.Empty;
        public string FirmInfo = string.Empty;
        public string InfoEtichettaCe = string.Empty;
        public string JobName = string.Empty;
        public string JobAgent = string.Empty;
        public string JobAgentComplete = string.Empty;
        public string Aoc = string.Empty;
        public string NumCertCE = string.Empty;
        public string NomeCertificatoreAoc1 = string.Empty;
        public string OpeningType = string.Empty;
        public string JobNorm = string.Empty;
        public string JobDescr = string.Empty;
        public string Customer = string.Empty;
        public string Construction = string.Empty;
        public string Manager = string.Empty;
        public string LegalRepr = string.Empty;
        public string Date = string.Empty;
        public string DeliveryDate = string.Empty;
        public string BrandSerieJob = string.Empty;
        public string MatMobCE = string.Empty;
        /// <summary>
        /// The dictionaries and lists are created here, so callers add to them rather than
        /// assigning new ones; duplicate keys in the dictionaries would throw on Add.
        /// </summary>
        public Dictionary<string, string> TestDict = new Dictionary<string, string>();
        public Dictionary<string, string> DictLabs = new Dictionary<string, string>();
        public Dictionary<string, string> DictLabsId = new Dictionary<string, string>();
        public List<string> ListUsage = new List<string>();
        public List<string> ListItemsLabels = new List<string>();
        public List<GetCertifCeDataPerfAttObj> ListCertifCe = new List<GetCertifCeDataPerfAttObj>();
    }
}
