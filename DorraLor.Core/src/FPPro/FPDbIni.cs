/*
 * Reads two INI files of the design program through lazily created single instances. FPPDbConnIni
 * hands out connection strings through small Section views. FPDbIni exposes its report settings
 * through section interfaces that it implements explicitly, so callers reach each key only through
 * the matching static property. Each class locates its file once, on the first use of Instance,
 * and every later read goes back to that same object. The stock section's setters write back
 * through SetString. Boolean settings are true only when the stored text is exactly YES.
 */
using DorraLor.Core.IO;

namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Connection strings of the design-program database, read from FPPDBCONN.INI
    /// (&lt;ApplicationData&gt;/DorraLor/FP_PRO/FPPDBCONN.INI, else the current directory):
    /// [FPPRO] CONNECTION_STRING (Access, may hold the [MDB_PATH] token) and
    /// [FPPROMYSQL] CONNECTION_STRING (MySQL).
    /// </summary>
    public class FPPDbConnIni : Ini
    {
        public const string FileName = "FPPDBCONN.INI";

        /// <summary>
        /// A light view over one section name that holds no values of its own, so each
        /// ConnectionString read goes back to the shared INI object.
        /// </summary>
        public class Section
        {
            private readonly Ini _ini;
            private readonly string _name;

            internal Section(Ini ini, string name)
            {
                _ini = ini;
                _name = name;
            }

            public string ConnectionString
            {
                get { return _ini.GetString(_name, "CONNECTION_STRING"); }
            }
        }

        /// <summary>
        /// Created on the first Instance access and kept for the life of the process, so the file
        /// location is resolved only once.
        /// </summary>
        private static FPPDbConnIni _instance;

        public static FPPDbConnIni Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new FPPDbConnIni(Locate("FP_PRO", FileName));
                return _instance;
            }
        }

        /// <summary>
        /// Each access builds a new Section over the shared instance; the two properties differ
        /// only in the section name they pass.
        /// </summary>
        public static Section FPPro { get { return new Section(Instance, "FPPRO"); } }
        public static Section FPProMySql { get { return new Section(Instance, "FPPROMYSQL"); } }

        private FPPDbConnIni(string ini) : base(ini) { }
    }

    /// <summary>
    /// Each member of these section interfaces maps to one key of the named section in FPDbIni's
    /// explicit implementations below.
    /// </summary>
    public interface IFPDbIniGeneralSection
    {
        bool IndicazioneValuta { get; }
        string LogoPersonal { get; }
        string StylePicsPath { get; }
        string fileTermotrasmittanza { get; }
    }

    public interface IFPDbIniOrderSection
    {
        bool PrintDivByType { get; }
        bool UseMinSupply { get; }
        string Ordinamento { get; }
        bool ShowOrderPrice { get; }
    }

    public interface IFPDbIniEstimateSection
    {
        bool EuroTot { get; }
        string PrintOrder { get; }
        string TempLogo { get; }
        bool ShowPics { get; }
    }

    public interface IFPDbIniCertificatiCESection
    {
        bool ChooseCeLang { get; }
    }

    /// <summary>
    /// Report and database-document settings, read from FPDB.INI (&lt;ApplicationData&gt;/DorraLor/FP_PRO/FPDB.INI,
    /// else the current directory); sections GENERAL, ORDER, ESTIMATE, STOCK, CERTIFICATI_CE.
    /// Flags are YES/NO as in FP_PRO.INI.
    /// </summary>
    public class FPDbIni : Ini, IFPDbIniGeneralSection, IFPDbIniOrderSection, IFPDbIniEstimateSection,
        IFPProIniStockSection, IFPDbIniCertificatiCESection
    {
        public const string FileName = "FPDB.INI";
        /// <summary>
        /// Compared exactly, so yes, Yes or 1 in the file all read as false.
        /// </summary>
        const string YES = "YES";

        private static FPDbIni _instance;

        public static FPDbIni Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new FPDbIni(Locate("FP_PRO", FileName));
                return _instance;
            }
        }

        /// <summary>
        /// Every section property returns the same instance cast to an interface; the explicit
        /// implementations below can be reached only through these casts.
        /// </summary>
        public static IFPDbIniGeneralSection General { get { return Instance; } }
        public static IFPDbIniOrderSection Order { get { return Instance; } }
        public static IFPDbIniEstimateSection Estimate { get { return Instance; } }
        public static IFPProIniStockSection Stock { get { return Instance; } }
        public static IFPDbIniCertificatiCESection CertificatiCE { get { return Instance; } }

        private FPDbIni(string ini) : base(ini) { }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality with YES, so NO, an empty value or any
        /// other text reads as false.
        /// </summary>
        private bool GetBool(string section, string key)
        {
            return GetString(section, key) == YES;
        }

        bool IFPDbIniGeneralSection.IndicazioneValuta { get { return GetBool("GENERAL", "INDICAZIONE_VALUTA"); } }
        /// <summary>
        /// Unlike the other text keys, this one and PRINT_ORDER pass an explicit default: NO for
        /// the logo and 0 for the print order.
        /// </summary>
        string IFPDbIniGeneralSection.LogoPersonal { get { return GetString("GENERAL", "LOGO_PERSONAL", "NO"); } }
        string IFPDbIniGeneralSection.StylePicsPath { get { return GetString("GENERAL", "STYLE_PICS_PATH"); } }
        string IFPDbIniGeneralSection.fileTermotrasmittanza { get { return GetString("GENERAL", "FILE_TERMOTRASMITTANZA"); } }

        bool IFPDbIniOrderSection.PrintDivByType { get { return GetBool("ORDER", "PRINT_DIV_BY_TYPE"); } }
        bool IFPDbIniOrderSection.UseMinSupply { get { return GetBool("ORDER", "USE_MIN_SUPPLY"); } }
        string IFPDbIniOrderSection.Ordinamento { get { return GetString("ORDER", "ORDINAMENTO"); } }
        bool IFPDbIniOrderSection.ShowOrderPrice { get { return GetBool("ORDER", "SHOW_ORDER_PRICE"); } }

        bool IFPDbIniEstimateSection.EuroTot { get { return GetBool("ESTIMATE", "EURO_TOT"); } }
        string IFPDbIniEstimateSection.PrintOrder { get { return GetString("ESTIMATE", "PRINT_ORDER", "0"); } }
        string IFPDbIniEstimateSection.TempLogo { get { return GetString("ESTIMATE", "TEMP_LOGO"); } }
        bool IFPDbIniEstimateSection.ShowPics { get { return GetBool("ESTIMATE", "SHOW_PICS"); } }

        bool IFPProIniStockSection.AllowNegativeAvailableQuantity
        {
            get { return GetBool("STOCK", "ALLOW_NEGATIVE_AVAILABLE_QUANTITY"); }
            // Writes YES or NO, the two forms GetBool tells apart, so a value set here reads back
            // unchanged through the getter.
            set { SetString("STOCK", "ALLOW_NEGATIVE_AVAILABLE_QUANTITY", value ? YES : "NO"); }
        }
        string IFPProIniStockSection.ProfUnit
        {
            get { return GetString("STOCK", "PROF_UNIT"); }
            set { SetString("STOCK", "PROF_UNIT", value); }
        }

        bool IFPDbIniCertificatiCESection.ChooseCeLang { get { return GetBool("CERTIFICATI_CE", "CHOOSE_CE_LANG"); } }
    }
}
