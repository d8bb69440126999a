/*
 * Reads and writes the FP_PRO.INI settings file through the Ini base class's GetString, SetString,
 * GetInt and SetInt, and exposes each key as a typed property grouped into system, general, print
 * and MySQL interfaces. One lazily created instance is shared through Instance. The static Print,
 * System, General and MySql properties return that same object, each seen through one interface.
 * Getters convert stored text on the way out: YES/NO flags become booleans, numeric strings become
 * ints, doubles or enum values, and some settings fall back to another key when their own is
 * empty. No property keeps its own copy of a value, so every access goes through the base class.
 */
using System;
using System.Globalization;

namespace DorraLor.Core.FPPro {
	/// <summary>
	/// The interface-only members below are explicit implementations, so callers reach them only
	/// through those interfaces, for example through the static Print or System properties.
	/// </summary>
	public class FPProIni :
		DorraLor.Core.IO.Ini, IFPProIniSystemSection, IFPProIniGeneralSection,
		IFPProIniPrintSection, IFPProIniMySqlSection {
		/// <summary>
		/// Each of these four accessors casts the shared Instance with "as". The class implements
		/// all four interfaces, so the cast yields the same object and is never null once Instance
		/// exists.
		/// </summary>
		public static  IFPProIniPrintSection Print	{get{return FPProIni.Instance as IFPProIniPrintSection;}}
		/// <summary>
		/// Inside this class the name System resolves to this property, which is why framework
		/// types here are reached through global::System.
		/// </summary>
		public static  IFPProIniSystemSection System	{get{return FPProIni.Instance as IFPProIniSystemSection;}}
		public static  IFPProIniGeneralSection General	{get{return FPProIni.Instance as IFPProIniGeneralSection;}}
		public static  IFPProIniMySqlSection MySql	{get{return FPProIni.Instance as IFPProIniMySqlSection;}}
		
		/// <summary>
		/// These are the exact strings ConvertFromBool writes and ConvertToBool accepts; NO is also
		/// passed as the default for several string settings.
		/// </summary>
		const string NO="NO";
		const string YES="YES";
		
		/// <summary>
		/// Section names shared by most properties. PRINT and MYSQL are written inline at their few
		/// uses.
		/// </summary>
		const string GENERAL_SECT="GENERAL";
		const string SYSTEM_SECT="SYSTEM";
		
		/// <summary>
		/// Created on the first read of Instance and never reset, so the file chosen then stays in
		/// use for the rest of the process.
		/// </summary>
		static FPProIni _instance;
		public static FPProIni Instance {
			get {
				if (_instance==null) {
					// This builds the per-user path, for example
					// "<ApplicationData>\DorraLor\FP_PRO\FP_PRO.INI". The separator is inserted
					// through the format string so the two folder levels join in one Combine call.
					string appDataIni=global::System.IO.Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
						string.Format("DorraLor{0}FP_PRO{0}{1}",
						              global::System.IO.Path.DirectorySeparatorChar,FileName));
					// The per-user copy takes priority. Only when it is absent does the instance
					// open the bare FileName, which is passed to the base class unchanged.
					if (global::System.IO.File.Exists(appDataIni))
						_instance=new FPProIni(appDataIni);
					else
						_instance=new FPProIni(FileName);
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Private, so Instance is the only path that creates an object.
		/// </summary>
		private FPProIni(string ini):base(ini) {
		}
		
		#region IFPProIniSystemSection
		/// <summary>
		/// Instance uses this name to build both candidate paths.
		/// </summary>
		public	const string FileName="FP_PRO.INI";
		
		#region my_print_section
		/// <summary>
		/// Reads PRINT/AUTO_START with NO as the default. The setter stores whatever text it is
		/// given, without checking for YES or NO.
		/// </summary>
		string IFPProIniPrintSection.AutoPrint{
			get {return GetString("PRINT","AUTO_START",NO);}
			set {SetString("PRINT","AUTO_START",value);}
		}
		#endregion
		
		string IFPProIniSystemSection.StartPath{
			get {return GetString(SYSTEM_SECT,"START_PATH");}
			set {SetString(SYSTEM_SECT,"START_PATH",value);}
		}
		string IFPProIniSystemSection.ExportPath{
			get {return GetString(SYSTEM_SECT,"EXPORT_PATH");}
			set {SetString(SYSTEM_SECT,"EXPORT_PATH",value);}
		}
		string IFPProIniSystemSection.WS_ExportPath{
			get {return GetString(SYSTEM_SECT,"WS_Export_Path");}
			set {SetString(SYSTEM_SECT,"WS_Export_Path",value);}
		}
		string IFPProIniSystemSection.JobPath{
			get {return GetString(SYSTEM_SECT,"JOB_PATH");}
			set {SetString(SYSTEM_SECT,"JOB_PATH",value);}
		}
		string IFPProIniSystemSection.JobPathArchive{
			get {return GetString(SYSTEM_SECT,"JOB_ARCHIVE_PATH");}
			set {SetString(SYSTEM_SECT,"JOB_ARCHIVE_PATH",value);}
		}
		string IFPProIniSystemSection.MdbPath{
			get {return GetString(SYSTEM_SECT,"MDB_PATH");}
			set {SetString(SYSTEM_SECT,"MDB_PATH",value);}
		}
		/// <summary>
		/// The integer code is stored under the CONN_STR_FP_PRO key of SYSTEM, not under a key
		/// named after the property.
		/// </summary>
		int IFPProIniSystemSection.DbType{
			get {return GetInt(SYSTEM_SECT,"CONN_STR_FP_PRO");}
			set {SetInt(SYSTEM_SECT,"CONN_STR_FP_PRO",value);}
		}
		string IFPProIniSystemSection.TmpPath{
			get {return GetString(SYSTEM_SECT,"TMP_PATH");}
			set {SetString(SYSTEM_SECT,"TMP_PATH",value);}
		}
		string IFPProIniSystemSection.LogPath{
			get {return GetString(SYSTEM_SECT,"LOG_PATH");}
			set {SetString(SYSTEM_SECT,"LOG_PATH",value);}
		}
		
		string IFPProIniSystemSection.SQLPath{
			get {return GetString(SYSTEM_SECT,"SQL_PATH");}
			set {SetString(SYSTEM_SECT,"SQL_PATH",value);}
		}
		
		string IFPProIniSystemSection.PRMPath{
			get {return GetString(SYSTEM_SECT,"PRM_PATH");}
			set {SetString(SYSTEM_SECT,"PRM_PATH",value);}
		}
		string IFPProIniSystemSection.IRDPath{
			get {return GetString(SYSTEM_SECT,"IRD_PATH");}
			set {SetString(SYSTEM_SECT,"IRD_PATH",value);}
		}
		string IFPProIniSystemSection.LDTPath{
			get {return GetString(SYSTEM_SECT,"LDT_PATH");}
			set {SetString(SYSTEM_SECT,"LDT_PATH",value);}
		}
		string IFPProIniSystemSection.StrPath{
			get {return GetString(SYSTEM_SECT,"STR_PATH");}
			set {SetString(SYSTEM_SECT,"STR_PATH",value);}
		}
		
		
		/// <summary>
		/// This string setting lives in SYSTEM. The public bool JobShowOrientedProfiles further
		/// down uses the same key name in GENERAL, so the two are separate entries that can hold
		/// different values.
		/// </summary>
		string IFPProIniSystemSection.JobShowOrientedProfiles{
			get {return GetString(SYSTEM_SECT,"JOB_SHOW_ORIENTED_PROFILES");}
			set {SetString(SYSTEM_SECT,"JOB_SHOW_ORIENTED_PROFILES",value);}
		}
		string IFPProIniSystemSection.PresentMachine{
			get {return GetString(SYSTEM_SECT,"PRESENT_MACHINE");}
			set {SetString(SYSTEM_SECT,"PRESENT_MACHINE",value);}
		}
		string IFPProIniSystemSection.DocCePath{
			get {return GetString(SYSTEM_SECT,"DOCCE_PATH");}
			set {SetString(SYSTEM_SECT,"DOCCE_PATH",value);}
		}
		
		/// <summary>
		/// Passes NO as the default, like AutoPrint and OnlyNumDigits.
		/// </summary>
		string IFPProIniSystemSection.TerminalServer{
			get {return GetString(SYSTEM_SECT,"TERMINAL_SERVICES",NO);}
			set {SetString(SYSTEM_SECT,"TERMINAL_SERVICES",value);}
		}
		string IFPProIniSystemSection.AttachedPath{
			get {return GetString(SYSTEM_SECT,"ATTACHED_PATH");}
			set {SetString(SYSTEM_SECT,"ATTACHED_PATH",value);}
		}
		
		/// <summary>
		/// Read and written as an integer through the base class's GetInt/SetInt rather than parsed
		/// here.
		/// </summary>
		int IFPProIniSystemSection.Recent_MaxNumElements{
			get {return GetInt(SYSTEM_SECT,"RECENT_MAXNUMELEMENTS");}
			set {SetInt(SYSTEM_SECT,"RECENT_MAXNUMELEMENTS",value);}
		}
		int IFPProIniSystemSection.MostUsed_MaxNumElements{
			get {return GetInt(SYSTEM_SECT,"MOSTUSED_MAXNUMELEMENTS");}
			set {SetInt(SYSTEM_SECT,"MOSTUSED_MAXNUMELEMENTS",value);}
		}
		
		string IFPProIniSystemSection.LastUsedSTRLoadSavePath{
			get {return GetString(SYSTEM_SECT,"LAST_USED_STR_LOADSAVE_PATH");}
			set {SetString(SYSTEM_SECT,"LAST_USED_STR_LOADSAVE_PATH",value);}
		}
		string IFPProIniSystemSection.LastUsedBLKLoadSavePath{
			get {return GetString(SYSTEM_SECT,"LAST_USED_BLK_LOADSAVE_PATH");}
			set {SetString(SYSTEM_SECT,"LAST_USED_BLK_LOADSAVE_PATH",value);}
		}
		
		#endregion
		#region IFPProIniGeneralSection
		string IFPProIniGeneralSection.ShowOptQt{
			get {return GetString(GENERAL_SECT,"OPT_SHOW_QT");}
			set {SetString(GENERAL_SECT,"OPT_SHOW_QT",value);}
		}
		string IFPProIniGeneralSection.ShowLstQt{
			get {return GetString(GENERAL_SECT,"LST_SHOW_QT");}
			set {SetString(GENERAL_SECT,"LST_SHOW_QT",value);}
		}
		string IFPProIniGeneralSection.ShowFitIgnoreItem{
			get {return GetString(GENERAL_SECT,"FIT_IGNORE_ITEM");}
			set {SetString(GENERAL_SECT,"FIT_IGNORE_ITEM",value);}
		}
		string IFPProIniGeneralSection.ShowBarCode{
			get {return GetString(GENERAL_SECT,"SHOW_BARCODE");}
			set {SetString(GENERAL_SECT,"SHOW_BARCODE",value);}
		}
		/// <summary>
		/// A missing key reads as "4". Any text int.Parse rejects, such as "four" or "4.5", is
		/// caught and also yields 4. NumberStyles.Integer allows surrounding whitespace and a
		/// leading sign, so " -2 " reads as -2.
		/// </summary>
		int IFPProIniGeneralSection.MaxSectPerPage{
			get {
				try {
					return int.Parse(GetString(GENERAL_SECT,"JOB_SHOW_MAXN_SECTIONS_PER_PAGE","4"),NumberStyles.Integer,NumberFormatInfo.InvariantInfo);
				} catch {
					return 4;
				}
			}
			// D1 writes at least one digit with invariant formatting, so 4 is stored as "4" and 12
			// as "12", text the getter parses back unchanged.
			set {SetString(GENERAL_SECT,"JOB_SHOW_MAXN_SECTIONS_PER_PAGE",value.ToString("D1",NumberFormatInfo.InvariantInfo));}
		}
		double IFPProIniGeneralSection.GasketsCorrection{
			get {
				try {
					// AllowDecimalPoint and AllowLeadingSign permit a point and a leading sign but no
					// thousands separator. "1.25" reads as 1.25 and "-0.5" as -0.5, while "1,25"
					// throws and the getter returns 0.
					return double.Parse(GetString(GENERAL_SECT,"GASKETS_CORRECTION","0.0"),NumberStyles.AllowDecimalPoint|NumberStyles.AllowLeadingSign,NumberFormatInfo.InvariantInfo);
				} catch {
					return 0;
				}
			}
			// F6 writes six decimals with a point, so 1.25 becomes "1.250000" and -0.5 becomes
			// "-0.500000", and the getter's styles read both back. Digits past the sixth decimal
			// are rounded away.
			set {SetString(GENERAL_SECT,"GASKETS_CORRECTION",value.ToString("F6",NumberFormatInfo.InvariantInfo));}
		}
		double IFPProIniGeneralSection.LinearFittingsCorrection{
			get {
				try {
					// Uses the same parse styles, the same "0.0" default and the same fallback to
					// 0 as GasketsCorrection.
					return double.Parse(GetString(GENERAL_SECT,"LINEAR_FITTINGS_CORRECTION","0.0"),NumberStyles.AllowDecimalPoint|NumberStyles.AllowLeadingSign,NumberFormatInfo.InvariantInfo);
				} catch {
					return 0;
				}
			}
			set {SetString(GENERAL_SECT,"LINEAR_FITTINGS_CORRECTION",value.ToString("F6",NumberFormatInfo.InvariantInfo));}
		}
		string IFPProIniGeneralSection.OnlyNumDigits{
			// A missing key reads as NO. The value stays a string and is not run through
			// ConvertToBool.
			get {return GetString(GENERAL_SECT,"ID_ONLY_NUM_DIGITS",NO);}
			set {SetString(GENERAL_SECT,"ID_ONLY_NUM_DIGITS",value);}
		}
		string IFPProIniGeneralSection.Default_manteiner{
			get {return GetString(GENERAL_SECT,"DEFAULT_MANTEINER","");}
			set {SetString(GENERAL_SECT,"DEFAULT_MANTEINER",value);}
		}
		string IFPProIniGeneralSection.Default_installer{
			get {return GetString(GENERAL_SECT,"DEFAULT_INSTALLER","");}
			set {SetString(GENERAL_SECT,"DEFAULT_INSTALLER",value);}
		}
		string IFPProIniGeneralSection.Default_Iden{
			// The default is the text "False", not the NO constant used by the YES/NO flags.
			get {return GetString(GENERAL_SECT,"DEFAULT_IDEN","False");}
			set {SetString(GENERAL_SECT,"DEFAULT_IDEN",value);}
		}
		string IFPProIniGeneralSection.MobileCe_Lang{
			get {return GetString(GENERAL_SECT,"MOBILECE_LANG","ITA");}
			set {SetString(GENERAL_SECT,"MOBILECE_LANG",value);}
		}
		//Now is read-only
		bool IFPProIniGeneralSection.SightInt{
			// Convert.ToInt16 turns the text into a number and Convert.ToBoolean maps 0 to false
			// and any other value to true, so "1" or "2" give true. Text that is not a whole
			// number makes Convert.ToInt16 throw, and nothing here catches it.
			get {return Convert.ToBoolean(Convert.ToInt16(GetString(GENERAL_SECT,"SIGHT_INT")));}
		}
		#endregion
		
		/// <summary>
		/// Only the exact, case-sensitive text YES gives true. "yes", "Y", "1", an empty string or
		/// any other value gives false.
		/// </summary>
		private bool ConvertToBool(string value){
			if (value==YES)
				return true;
			return false;
		}
		/// <summary>
		/// Produces the only two strings ConvertToBool distinguishes, so writing and reading a flag
		/// round-trips.
		/// </summary>
		private string ConvertFromBool(bool value){
			if (value) return YES;
			return NO;
		}
		
		#region IFPProIniGeneralSection implementataion
		/// <summary>
		/// Each flag in this region reads through ConvertToBool and writes YES or NO through
		/// ConvertFromBool. Any stored text other than YES therefore reads as false.
		/// </summary>
		public bool LstItemsCompressed {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_ITEMS_LIST_COMP"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_ITEMS_LIST_COMP",ConvertFromBool(value));}
		}
		public bool ShowSections1{
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_SECTIONS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_SECTIONS",ConvertFromBool(value));}
		}
		/// <summary>
		/// Stored in GENERAL as YES/NO, separate from the SYSTEM string property of the same name
		/// above.
		/// </summary>
		public bool JobShowOrientedProfiles {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_ORIENTED_PROFILES"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_ORIENTED_PROFILES",ConvertFromBool(value));}
		}
		public bool ShowSections2{
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_SECTIONS2"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_SECTIONS2",ConvertFromBool(value));}
		}
		public bool ShowWeight{
			get{return ConvertToBool(GetString(GENERAL_SECT,"CALC_WEIGHT"));}
			set{SetString(GENERAL_SECT,"CALC_WEIGHT",ConvertFromBool(value));}
		}
		public string LanguageSetup{
			get{return GetString(GENERAL_SECT,"FP_PRO_LANG");}
			set{SetString(GENERAL_SECT,"FP_PRO_LANG",value);}
		}
		/// <summary>
		/// Has no setter; the value can only be read here.
		/// </summary>
		public string MeasurementUnit {
			get{return GetString(GENERAL_SECT,"MEASUREMENT_UNIT");}
		}
		public bool ManufacturingList {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MANUFACTURING_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MANUFACTURING_LIST",ConvertFromBool(value));}
		}
		public bool ShowUnoptCuttingLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_CAN_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_CAN_LIST",ConvertFromBool(value));}
		}
		public bool ShowOptCuttingLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_OPT_CAN_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_OPT_CAN_LIST",ConvertFromBool(value));}
		}
		public string OptSortMode {
			get{return GetString(GENERAL_SECT,"OPT_SORTING_MODE");}
			set{SetString(GENERAL_SECT,"OPT_SORTING_MODE",value);}
		}
		
		public bool FitByClass {
			get{return ConvertToBool(GetString(GENERAL_SECT,"CLASSIFY_FITTINGS"));}
			set{SetString(GENERAL_SECT,"CLASSIFY_FITTINGS",ConvertFromBool(value));}
		}
		public bool PanelsLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_PANELS_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_PANELS_LIST",ConvertFromBool(value));}
		}
		public bool GlassesLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_GLASSES_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_GLASSES_LIST",ConvertFromBool(value));}
		}
		/// <summary>
		/// ItemPanelsLst and PrintJobMPIPanels both use JOB_SHOW_MPI_PANELS, so setting one changes
		/// what the other reads. ItemGlassesLst with PrintJobMPIGlasses, and ItemProfilesLst with
		/// PrintJobMPIProfiles, share keys the same way.
		/// </summary>
		public bool ItemPanelsLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_PANELS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_PANELS",ConvertFromBool(value));}
		}
		public bool ItemGlassesLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_GLASSES"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_GLASSES",ConvertFromBool(value));}
		}
		public bool ItemProfilesLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_PROFILES"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_PROFILES",ConvertFromBool(value));}
		}
		public bool DistintaCompostiLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_OPT_ASSEMBLY"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_OPT_ASSEMBLY",ConvertFromBool(value));}
		}
		
		public bool CheckListInstallazione {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_CHECKLISTINSTALLAZIONE"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_CHECKLISTINSTALLAZIONE",ConvertFromBool(value));}
		}
		public bool ReportFinestreMisure {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_REPORTFINESTREMISURE"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_REPORTFINESTREMISURE",ConvertFromBool(value));}
		}
		public bool ReportDoghe {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_REPORTDOGHE"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_REPORTDOGHE",ConvertFromBool(value));}
		}
		public bool ReportFinestreMisurePagineSeparate {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_REPORTFINESTREMISURE_PAGINESEPARATE"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_REPORTFINESTREMISURE_PAGINESEPARATE",ConvertFromBool(value));}
		}

		
		public bool OptResLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_OPT_RESULT"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_OPT_RESULT",ConvertFromBool(value));}
		}
		public bool BarrotillosList {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_BARROTILLOS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_BARROTILLOS",ConvertFromBool(value));}
		}
		public bool AssemblyList {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_LABELS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_LABELS",ConvertFromBool(value));}
		}
		public bool FittingList {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_FITTINGS_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_FITTINGS_LIST",ConvertFromBool(value));}
		}
		public bool ArcList {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_NO_ARCS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_NO_ARCS",ConvertFromBool(value));}
		}
		public bool ShowMacLst {
			get{return ConvertToBool(GetString(GENERAL_SECT,"MAC_SHOW"));}
			set{SetString(GENERAL_SECT,"MAC_SHOW",ConvertFromBool(value));}
		}
		public bool ShowStyle {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_DRAWINGS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_DRAWINGS",ConvertFromBool(value));}
		}
		public bool ShowLstItems {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_ITEMS_LIST"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_ITEMS_LIST",ConvertFromBool(value));}
		}
		public bool IgnoreItemFromPrinting {
			get{return ConvertToBool(GetString(GENERAL_SECT,"IGNORE_ITEM"));}
			set{SetString(GENERAL_SECT,"IGNORE_ITEM",ConvertFromBool(value));}
		}
		public bool ShowQuotaTroncatrice{
			get{return ConvertToBool(GetString(GENERAL_SECT,"SHW_QUOTA_TRONCATRICE"));}
			set{SetString(GENERAL_SECT,"SHW_QUOTA_TRONCATRICE",ConvertFromBool(value));}
		}
		public bool ManualMachine{
			get{return ConvertToBool(GetString(GENERAL_SECT,"MANUAL_MACHINE"));}
			set{SetString(GENERAL_SECT,"MANUAL_MACHINE",ConvertFromBool(value));}
		}
		public bool PrintProfilesByClass {
			get{return ConvertToBool(GetString(GENERAL_SECT,"CLASSIFY_PROFILES"));}
			set{SetString(GENERAL_SECT,"CLASSIFY_PROFILES",ConvertFromBool(value));}
		}
		public bool PrintOptProfilesByClass {
			get{return ConvertToBool(GetString(GENERAL_SECT,"OPT_CLASSIFY_PROFILES"));}
			set{SetString(GENERAL_SECT,"OPT_CLASSIFY_PROFILES",ConvertFromBool(value));}
		}
		public bool PrintOptProfilesWeight {
			get{return ConvertToBool(GetString(GENERAL_SECT,"OPT_WEIGHT_SUMMARY"));}
			set{SetString(GENERAL_SECT,"OPT_WEIGHT_SUMMARY",ConvertFromBool(value));}
		}
		public CuttingListMode CuttingListMode{
			// A missing key defaults to "1". The text is parsed as a short with the current
			// culture and cast to the enum without checking that it names a defined member, so "7"
			// gives an enum holding 7. Non-numeric text makes short.Parse throw out of the getter.
			get{return (CuttingListMode)short.Parse(GetString(GENERAL_SECT,"CUTTING_LIST_MODE","1"));}
			// Stores the enum's underlying number as text, the form the getter parses.
			set{SetString(GENERAL_SECT,"CUTTING_LIST_MODE",((short)value).ToString());}
		}
		public bool ShowMacLstForItems {
			get{return ConvertToBool(GetString(GENERAL_SECT,"MAC_SHOW_FOR_ITEMS"));}
			set{SetString(GENERAL_SECT,"MAC_SHOW_FOR_ITEMS",ConvertFromBool(value));}
		}
		public bool ShowQuoteEnabled {
			get{return ConvertToBool(GetString(GENERAL_SECT,"SHOW_QUOTE_ENABLED"));}
			set{SetString(GENERAL_SECT,"SHOW_QUOTE_ENABLED",ConvertFromBool(value));}
		}
		public bool ShowQuoteEnabledSchema {
			get{return ConvertToBool(GetString(GENERAL_SECT,"SHOW_QUOTES_IN_SCHEMA"));}
			set{SetString(GENERAL_SECT,"SHOW_QUOTES_IN_SCHEMA",ConvertFromBool(value));}
		}
		
		public CuttingListMeasureReference CuttingListReference{
			// The default here is "2", while the other cutting-list enums default to "1".
			get{return (CuttingListMeasureReference)short.Parse(GetString(GENERAL_SECT,"CUTTING_LIST_REFERENCE","2"));}
			set{SetString(GENERAL_SECT,"CUTTING_LIST_REFERENCE",((short)value).ToString());}
		}
		public CuttingListSortLength CuttingListOrder{
			get{return (CuttingListSortLength)short.Parse(GetString(GENERAL_SECT,"CUTTING_LIST_ORDER","1"));}
			set{SetString(GENERAL_SECT,"CUTTING_LIST_ORDER",((short)value).ToString());}
		}
		public CuttingListPiecesSorting CuttingListPiecesSorting{
			get{return (CuttingListPiecesSorting)short.Parse(GetString(GENERAL_SECT,"CUTTING_LIST_PIECES_SORTING","1"));}
			set{SetString(GENERAL_SECT,"CUTTING_LIST_PIECES_SORTING",((short)value).ToString());}
		}
		
		public MacListPiecesSorting MacListPiecesSorting{
			get{
				// An empty MAC_LIST_PIECES_SORTING makes this setting follow the cutting-list one.
				// General is the shared instance, which is this object because only Instance
				// constructs one. The enum is converted by its underlying number, so a stored
				// CUTTING_LIST_PIECES_SORTING of "3" yields the member with value 3.
				string ret=GetString(GENERAL_SECT,"MAC_LIST_PIECES_SORTING");
				if (ret.Length>0)
					return (MacListPiecesSorting)short.Parse(ret);
				else
					return (MacListPiecesSorting)General.CuttingListPiecesSorting;
			}
			// Once a value is written, this setting no longer follows CuttingListPiecesSorting.
			set{SetString(GENERAL_SECT,"MAC_LIST_PIECES_SORTING",((short)value).ToString());}
		}
		
		public bool ShowQuotaTroncatriceMac {
			get{return ConvertToBool(GetString(GENERAL_SECT,"SHW_QUOTA_TRONCATRICE_MAC"));}
			set{SetString(GENERAL_SECT,"SHW_QUOTA_TRONCATRICE_MAC",ConvertFromBool(value));}
		}
		public bool PrintProfilesByClassMac {
			get{return ConvertToBool(GetString(GENERAL_SECT,"CLASSIFY_PROFILES_MAC"));}
			set{SetString(GENERAL_SECT,"CLASSIFY_PROFILES_MAC",ConvertFromBool(value));}
		}
		
		public MacListMode MacListMode{
			get{
				// Same fallback pattern: an empty MAC_LIST_MODE reads CuttingListMode and converts
				// it by underlying value.
				string ret=GetString(GENERAL_SECT,"MAC_LIST_MODE");
				if (ret.Length>0)
					return (MacListMode)short.Parse(ret);
				else return (MacListMode)General.CuttingListMode;
			}
			set{SetString(GENERAL_SECT,"MAC_LIST_MODE",((short)value).ToString());}
		}
		public MacListMeasureReference MacListReference{
			get{
				// An empty MAC_LIST_REFERENCE falls back to CuttingListReference, whose own
				// default is "2".
				string ret=GetString(GENERAL_SECT,"MAC_LIST_REFERENCE");
				if (ret.Length>0)
					return (MacListMeasureReference)short.Parse(ret);
				else return (MacListMeasureReference)General.CuttingListReference;
			}
			set{SetString(GENERAL_SECT,"MAC_LIST_REFERENCE",((short)value).ToString());}
		}
		public MacListSortLength MacListOrder{
			get{
				// An empty MAC_LIST_ORDER falls back to CuttingListOrder.
				string ret=GetString(GENERAL_SECT,"MAC_LIST_ORDER");
				if (ret.Length>0)
					return (MacListSortLength)short.Parse(ret);
				else
					return (MacListSortLength)General.CuttingListOrder;
			}
			set{SetString(GENERAL_SECT,"MAC_LIST_ORDER",((short)value).ToString());}
		}
		public bool PrintJobMaterialPerItem {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MATERIALS_PER_ITEM"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MATERIALS_PER_ITEM",ConvertFromBool(value));}
		}
		/// <summary>
		/// Shares JOB_SHOW_MPI_PROFILES with ItemProfilesLst, so both always read the same flag.
		/// </summary>
		public bool PrintJobMPIProfiles {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_PROFILES"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_PROFILES",ConvertFromBool(value));}
		}
		public bool PrintJobMPINoArcProfiles {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_NO_ARCS_PROF"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_NO_ARCS_PROF",ConvertFromBool(value));}
		}
		public bool  PrintJobMPIGlasses {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_GLASSES"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_GLASSES",ConvertFromBool(value));}
		}
		public bool PrintJobMPIPanels {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_PANELS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_PANELS",ConvertFromBool(value));}
		}
		public bool PrintJobMPIFittings {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_FITTINGS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_FITTINGS",ConvertFromBool(value));}
		}
		public bool PrintJobMPIMachinings {
			get{return ConvertToBool(GetString(GENERAL_SECT,"JOB_SHOW_MPI_MACHININGS"));}
			set{SetString(GENERAL_SECT,"JOB_SHOW_MPI_MACHININGS",ConvertFromBool(value));}
		}
		/// <summary>
		/// Free text with no default passed and no conversion.
		/// </summary>
		public string PrintJobMPITipoResoconto {
			get{return GetString(GENERAL_SECT,"CONFIG_LST_REPORT_TYPE");}
			set{SetString(GENERAL_SECT,"CONFIG_LST_REPORT_TYPE",value);}
		}
		public bool PrintManufList_Ext {
			get{return ConvertToBool(GetString(GENERAL_SECT,"PRINTMANUFLIST_EXT"));}
			set{SetString(GENERAL_SECT,"PRINTMANUFLIST_EXT",ConvertFromBool(value));}
		}
		public bool PrintManufList_Lav {
			get{return ConvertToBool(GetString(GENERAL_SECT,"PRINTMANUFLIST_LAV"));}
			set{SetString(GENERAL_SECT,"PRINTMANUFLIST_LAV",ConvertFromBool(value));}
		}
		public bool EnablePolyline {
			get{return ConvertToBool(GetString(GENERAL_SECT,"ENABLE_POLYLINE"));}
			set{SetString(GENERAL_SECT,"ENABLE_POLYLINE",ConvertFromBool(value));}
		}
		
		int IFPProIniGeneralSection.TTNumCifre{
			get {
				try {
					// A missing key reads as "2", and unparsable text also yields 2, using the
					// same parse rules as MaxSectPerPage.
					return int.Parse(GetString(GENERAL_SECT,"TT_NUMCIFRE","2"),NumberStyles.Integer,NumberFormatInfo.InvariantInfo);
				} catch {
					return 2;
				}
			}
			// D1 with invariant formatting, so 3 is stored as "3".
			set {SetString(GENERAL_SECT,"TT_NUMCIFRE",value.ToString("D1",NumberFormatInfo.InvariantInfo));}
		}
		
		public bool ShowProductionFlow {
			get{return ConvertToBool(GetString(GENERAL_SECT,"SHOW_PRODUCTION_FLOW"));}
			set{SetString(GENERAL_SECT,"SHOW_PRODUCTION_FLOW",ConvertFromBool(value));}
		}
		public bool SinglePieceFlag {
			get{return ConvertToBool(GetString(GENERAL_SECT,"SINGLE_PIECE_FLAG"));}
			set{SetString(GENERAL_SECT,"SINGLE_PIECE_FLAG",ConvertFromBool(value));}
		}
		public bool IdWithoutPoint {
			get{return ConvertToBool(GetString(GENERAL_SECT,"ID_WITHOUT_POINT"));}
			set{SetString(GENERAL_SECT,"ID_WITHOUT_POINT",ConvertFromBool(value));}
		}
		public bool AutoFrontRear {
			get{return ConvertToBool(GetString(GENERAL_SECT,"AUTO_FRONT_REAR"));}
			set{SetString(GENERAL_SECT,"AUTO_FRONT_REAR",ConvertFromBool(value));}
		}
		
		#endregion
		
		#region IFPProIniSystemSection implementation
		/// <summary>
		/// A public property of the SYSTEM section, unlike most SYSTEM members above, which are
		/// explicit interface implementations.
		/// </summary>
		public string DxfPath {
			get{return GetString(SYSTEM_SECT,"DXF_PATH");}
			set{SetString(SYSTEM_SECT,"DXF_PATH",value);}
		}
		public string FitPicsPath {
			get{return GetString(SYSTEM_SECT,"FITPICS_PATH");}
			set{SetString(SYSTEM_SECT,"FITPICS_PATH",value);}
		}
		#endregion IFPProIniSystemSection
		
		#region IMySqlIniSection
		/// <summary>
		/// Looks in the MYSQL section first. If that gives an empty string, it reads the same-named
		/// key from SYSTEM, so a file that has the value only in SYSTEM still yields it. The setter
		/// writes to MYSQL only and leaves SYSTEM as it is.
		/// </summary>
		string IFPProIniMySqlSection.Db_Name {
			get { string dbName= string.Empty;
				dbName=GetString("MYSQL","DB_NAME ");
				if ( dbName== string.Empty){dbName=GetString(SYSTEM_SECT,"DB_NAME ");}
				return dbName;
			}
			set { SetString("MYSQL","DB_NAME",value); }
		}
		
		/// <summary>
		/// Uses the same MYSQL-then-SYSTEM lookup as Db_Name; only an empty string, not a null,
		/// triggers the fallback.
		/// </summary>
		string IFPProIniMySqlSection.Db_Server_Name {
			get { string dbServerName= string.Empty;
				dbServerName=GetString("MYSQL","DB_SERVER_NAME");
				if ( dbServerName== string.Empty){dbServerName=GetString(SYSTEM_SECT,"DB_SERVER_NAME");}
				return dbServerName;
			}
			set { SetString("MYSQL","DB_SERVER_NAME ",value); }
		}
		
		/// <summary>
		/// Uses the same MYSQL-then-SYSTEM lookup as Db_Name.
		/// </summary>
		string IFPProIniMySqlSection.Db_User{
			get { string dbUser= string.Empty;
				dbUser=GetString("MYSQL","DB_USER");
				if ( dbUser== string.Empty){dbUser=GetString(SYSTEM_SECT,"DB_USER");}
				return dbUser;
			}
			set { SetString("MYSQL","DB_USER ",value); }
		}
		/// <summary>
		/// Uses the same MYSQL-then-SYSTEM lookup as Db_Name. The value is returned as stored text.
		/// </summary>
		string IFPProIniMySqlSection.Db_Passord{
			get { string dbPassword= string.Empty;
				dbPassword=GetString("MYSQL","DB_PASSWORD");
				if ( dbPassword== string.Empty){dbPassword=GetString(SYSTEM_SECT,"DB_PASSWORD");}
				return dbPassword;
				
			}
			set { SetString("MYSQL","DB_PASSWORD ",value); }
		}
		
		/// <summary>
		/// Uses the same MYSQL-then-SYSTEM lookup as Db_Name.
		/// </summary>
		string IFPProIniMySqlSection.Db_Option {
			get { string dbOption= string.Empty;
				dbOption=GetString("MYSQL","DB_OPTION");
				if ( dbOption== string.Empty){dbOption=GetString(SYSTEM_SECT,"DB_OPTION");}
				return dbOption;
				
			}
			set { SetString("MYSQL","DB_OPTION ",value); }
		}
		
		/// <summary>
		/// The port is kept as a string and is not parsed here. It uses the same MYSQL-then-SYSTEM
		/// lookup as Db_Name.
		/// </summary>
		string IFPProIniMySqlSection.Db_Port {
			get { string dbPort= string.Empty;
				dbPort=GetString("MYSQL","DB_PORT");
				if ( dbPort== string.Empty){dbPort=GetString(SYSTEM_SECT,"DB_PORT");}
				return dbPort;
				
			}
			set { SetString("MYSQL","DB_PORT  ",value); }
		}
		#endregion
	}
	
}
