/*
 * Names the report pages as string constants whose values equal their own names. PrintPages lists
 * them all in the order they are declared, for code that must go over every page.
 */
using System.Collections.Generic;

namespace DorraLor.FpReport.Config
{
    /// <summary>
    /// Names of the PAGE elements of fpreport.cfg, one per report page (the section names are in
    /// PrintSection); PrintPages lists them all, in the order of the file.
    /// </summary>
    public static class PrintPage
    {
        /// <summary>
        /// Each value is spelled exactly as its constant, odd spellings such as RENDERDCOUMENTCE
        /// included. Changing a value changes the key that is matched, while renaming only the
        /// constant leaves the key as it was.
        /// </summary>
        public const string RENDERCOMPACTEDITEMSLIST = "RENDERCOMPACTEDITEMSLIST";
        public const string RENDERSTYLESECTIONS = "RENDERSTYLESECTIONS";
        public const string RENDERSECTIONS = "RENDERSECTIONS";
        public const string RENDERASSEMBLYDIAGRAMA = "RENDERASSEMBLYDIAGRAMA";
        public const string RENDERMANUFACTURINGLIST = "RENDERMANUFACTURINGLIST";
        public const string RENDERMATERIALITEM = "RENDERMATERIALITEM";
        public const string RENDERUNOPTCUTTINGLIST = "RENDERUNOPTCUTTINGLIST";
        public const string RENDEROPTCUTTINGLIST = "RENDEROPTCUTTINGLIST";
        public const string RENDERGLASSLIST = "RENDERGLASSLIST";
        public const string RENDERPANNLIST = "RENDERPANNLIST";
        public const string RENDERREPORTDOGHE = "RENDERREPORTDOGHE";
        public const string RENDERFITTINGSLIST = "RENDERFITTINGSLIST";
        public const string RENDERMACHININGLIST = "RENDERMACHININGLIST";
        public const string RENDEROPTRESULTS = "RENDEROPTRESULTS";
        public const string RENDERCHECKINSTALLAZIONE = "RENDERCHECKINSTALLAZIONE";
        public const string RENDERREPORTFINESTREMISURE = "RENDERREPORTFINESTREMISURE";
        public const string RENDERDCOUMENTCE = "RENDERDCOUMENTCE";
        public const string RENDERDOCCEDICPRESTAZIONE = "RENDERDOCCEDICPRESTAZIONE";
        public const string RENDERFASI = "RENDERFASI";
        public const string RENDERDBCLIENTE = "RENDERDBCLIENTE";
        public const string RENDERDBFORNITORE = "RENDERDBFORNITORE";

        /// <summary>
        /// Each read builds a new array of the 21 keys, so a caller that casts the result to an
        /// array and changes it leaves later reads untouched. A new page needs both its constant
        /// and an entry in this array, since only the array is enumerated.
        /// </summary>
        public static IEnumerable<string> PrintPages
        {
            get
            {
                return new[] { RENDERCOMPACTEDITEMSLIST, RENDERSTYLESECTIONS, RENDERSECTIONS, RENDERASSEMBLYDIAGRAMA,
                    RENDERMANUFACTURINGLIST, RENDERMATERIALITEM, RENDERUNOPTCUTTINGLIST, RENDEROPTCUTTINGLIST,
                    RENDERGLASSLIST, RENDERPANNLIST, RENDERREPORTDOGHE, RENDERFITTINGSLIST, RENDERMACHININGLIST,
                    RENDEROPTRESULTS, RENDERCHECKINSTALLAZIONE, RENDERREPORTFINESTREMISURE, RENDERDCOUMENTCE,
                    RENDERDOCCEDICPRESTAZIONE, RENDERFASI, RENDERDBCLIENTE, RENDERDBFORNITORE };
            }
        }
    }
}
