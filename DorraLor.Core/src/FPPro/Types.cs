using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DorraLor.Core.FPPro {
    /// <summary>
    /// The underlying type is short, so a value stored as a number must fit in 16 bits; members
    /// take 0 to 15 in declaration order, so inserting or reordering names changes the number of
    /// every later language.
    /// </summary>
    public enum LanguageSetup : short {
        ITALIANO, ENGLISH, DEUTSCH, FRANCAIS, ESPAGNOL, PORTUGUES, GREEK, RUSSIAN, POLSKI, HRVATSKI, SLOVENSCINA, BULGARIAN, TURKISH, CATALA, CZECK, CHINESE,
        CSY = CHINESE
    }

    /// <summary>
    /// These are plain strings rather than an enum, so values read from settings compare by exact,
    /// case-sensitive text; "right" matches none of them.
    /// </summary>
    public static class LogoPosType {
        public const string BOTH = "BOTH";
        public const string LEFT = "LEFT";
        public const string RIGHT = "RIGHT";
        public const string RIGHT_SMALL = "RIGHT_SMALL";
    }

    /// <summary>
    /// The numbers are not in declaration order (AlettaEsterna is 2, CameraEsterna is 1), so code
    /// that stores or compares these must use the explicit values, never the position in the list.
    /// </summary>
    public enum MacListMeasureReference : short {
        AlettaEsterna = 2,
        CameraEsterna = 1,
        CameraInterna = 3,
        AlettaInterna = 4,
        IngombroMassimo = 5,
        Glass = CameraEsterna,
        Wing = AlettaEsterna,
        InternalGlass = CameraInterna,
        InternalWing = AlettaInterna,
        TotalOverall = IngombroMassimo
    }

    /// <summary>
    /// Numbering starts at 1, so default(MacListMode) is 0 and matches no named member; a value
    /// left unset must be checked before use.
    /// </summary>
    public enum MacListMode : short {
        PuntaAlta = 1,
        PuntaBassa = 2,
        Fresatrice = 3,
        Punta_alta = PuntaAlta,
        Punta_bassa = PuntaBassa
    }

    /// <summary>
    /// Zero is not a member here either, so an uninitialised field holds a value outside ByUse and
    /// ByCode.
    /// </summary>
    public enum MacListPiecesSorting : short {
        ByUse = 1,
        ByCode = 2,
        ByUtilization = ByUse
    }

    /// <summary>
    /// Descending is 1 and Ascending is 2, the reverse of what the order of names suggests;
    /// persisted numbers keep these values.
    /// </summary>
    public enum MacListSortLength : short {
        Ascending = 2,
        Descending = 1
    }

    /// <summary>
    /// Pack = 1 removes padding between fields in the native layout, so the int and double fields
    /// sit at unaligned offsets when this struct is marshalled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VarItemData {
        public string jobName;                  // Nome commessa
        public string jobDescription;           // Descrizione commessa
        /// <summary>
        /// Zero and an empty label both mean the variable belongs to the whole job rather than to
        /// one item.
        /// </summary>
        public int item;                        // Item dell'elemento associato alla variabile, se 0, si riferisce alla commessa
        public string label;                    // Nome elemento associata alla variabile, se "", si riferisce alla commessa
        public string varName;                  // Nome della variabile
        public double varValue;                 // Valore della variabile
        /// <summary>
        /// Only 1, 2 and 3 are described; any other number has no stated meaning.
        /// </summary>
        public int varUsed;                     // Uso della variabile, 1: variabile standard, 2: valori di ingresso, 3: valori di uscita
        public string varDescription;           // Descrizione della variabile
    }

    #region Job element interfaces
    /// <summary>
    /// Byte-backed with Unknown as 0, so a default value reads as Unknown and there is room for at
    /// most 256 members.
    /// </summary>
    public enum JobType : byte {
        Unknown,
        Job,
        Item,
        Fitting,
        Piece,
        Glass,
        Panel,
        FittingDash,
        FittingLine
    }

    /// <summary>
    /// Job element internal component interface.
    /// </summary>
    public interface IJobProductionItemComponent {
        /// <summary>
        /// The collection of codes (or code).
        /// </summary>
        IList<string> Codes { get; }
        /// <summary>
        /// The number of codes in code collection.
        /// </summary>
        int CodesCount { get; }
        /// <summary>
        /// The element type.
        /// </summary>
        JobType Type { get; }
        /// <summary>
        /// The layer reference.
        /// </summary>
        string layerRef { get; }
        /// <summary>
        /// Return the nth code.
        /// </summary>
        ///
        /// <returns>
        /// The code.
        /// </returns>
        string this[int index] { get; }
        /// <summary>
        /// Find a code in the code collection.
        /// </summary>
        ///
        /// <param name="code">
        /// The code to find.
        /// </param>
        ///
        /// <returns>
        /// True if it is found.
        /// </returns>
        bool ContainsCode(string code);
        /// <summary>
        /// Components points in machine reference system.
        /// </summary>
        JobProductionItemComponentPointCollection Points { get; }
    }

    /// <summary>
    /// Job element internal component interface.
    /// </summary>
    public interface IJobProductionItemComponentPoint : IComparable<IJobProductionItemComponentPoint> {
        /// <summary>
        /// Point ID.
        /// </summary>
        int ID { get; }
        /// <summary>
        /// The point x coordinate.
        /// </summary>
        double X { get; }
        /// <summary>
        /// The point y coordinate.
        /// </summary>
        double Y { get; }
    }
    #endregion

    #region Ini File interfaces

    /// <summary>
    /// Every member holds text, including the port, so a caller must parse Db_Port and check it is
    /// a valid number before connecting.
    /// </summary>
    public interface IFPProIniMySqlSection {
        /// <summary>
        /// MySql data base name.  MySQL only.
        /// </summary>
        string Db_Name { get; set; }

        /// <summary>
        /// The full name of Mysql server.  MySQL only.
        /// </summary>
        string Db_Server_Name { get; set; }

        /// <summary>
        /// MySql user name.  MySQL only.
        /// </summary>
        string Db_User { get; set; }

        /// <summary>
        /// MySql password.  MySQL only.
        /// </summary>
        string Db_Passord { get; set; }

        /// <summary>
        /// Necessità di cambiare MDB di lavoro (On/Off).  MySQL only.
        /// </summary>
        string Db_Option { get; set; }

        /// <summary>
        /// The TCP/IP port number used to connected to MySQL DBMS.  MySQL only.
        /// </summary>
        string Db_Port { get; set; }
    }

    /// <summary>
    /// When AllowNegativeAvailableQuantity is false, stock checks are expected to reject any
    /// withdrawal that would take availability below zero.
    /// </summary>
    public interface IFPProIniStockSection {
        /// <summary>
        /// Flag to sepcify if the available quantity can be negative, and exceeds in the ordered quantity is allowed.
        /// </summary>
        bool AllowNegativeAvailableQuantity { get; set; }
        /// <summary>
        /// ProfUnit is free text, so the unit it names is not checked against any fixed list here.
        /// </summary>
        string ProfUnit { get; set; }
    }

    public interface IFPProIniPrintSection {
        /// <summary>
        /// Report automatic print mode.
        /// </summary>
        string AutoPrint { get; set; }
    }

    public interface IFPProIniSystemSection {
        string StartPath { get; set; }
        string JobPath { get; set; }
        string JobPathArchive { get; set; }
        string DxfPath { get; set; }
        string FitPicsPath { get; set; }
        string MdbPath { get; set; }
        bool ManualMachine { get; set; }
        /// <summary>
        /// Database type (0: mda, 1: MySQL 5 and greater).
        /// </summary>
        int DbType { get; set; }
        string ExportPath { get; set; }
        string WS_ExportPath { get; set; }
        string TmpPath { get; set; }
        /// <summary>
        /// Abilita il tasto di riorientamento profilo dal punto di vista di produzione.
        /// </summary>
        string JobShowOrientedProfiles { get; set; }
        string LogPath { get; set; }
        string LDTPath { get; set; }
        string SQLPath { get; set; }
        string PRMPath { get; set; }
        string IRDPath { get; set; }
        string PresentMachine { get; set; }
        string DocCePath { get; set; }
        string TerminalServer { get; set; }
        string AttachedPath { get; set; }
        /// <summary>
        /// These two limits bound the length of the recent and most-used lists; zero or a negative
        /// value leaves no room for any entry.
        /// </summary>
        int Recent_MaxNumElements { get; set; }
        int MostUsed_MaxNumElements { get; set; }
        string LastUsedSTRLoadSavePath { get; set; }
        string LastUsedBLKLoadSavePath { get; set; }
        string StrPath { get; set; }
    }

    public interface IFPProIniGeneralSection {
        double GasketsCorrection { get; set; }

        double LinearFittingsCorrection { get; set; }

        int MaxSectPerPage { get; set; }

        bool LstItemsCompressed { get; set; }

        bool ManufacturingList { get; set; }

        bool ShowLstItems { get; set; }

        bool ShowUnoptCuttingLst { get; set; }

        bool DistintaCompostiLst { get; set; }

        bool OptResLst { get; set; }

        bool GlassesLst { get; set; }

        bool PanelsLst { get; set; }

        bool ItemPanelsLst { get; set; }

        bool ItemGlassesLst { get; set; }

        bool ItemProfilesLst { get; set; }

        bool ShowOptCuttingLst { get; set; }

        string OptSortMode { get; set; }

        bool BarrotillosList { get; set; }

        bool AssemblyList { get; set; }

        bool FittingList { get; set; }

        bool ArcList { get; set; }

        bool ShowMacLst { get; set; }

        bool ShowMacLstForItems { get; set; }

        bool ShowQuoteEnabled { get; set; }

        bool ShowQuoteEnabledSchema { get; set; }

        bool IgnoreItemFromPrinting { get; set; }

        bool ShowQuotaTroncatrice { get; set; }

        /// <summary>
        /// Read-only, unlike most members, so the measurement unit cannot be changed through this
        /// contract.
        /// </summary>
        string MeasurementUnit { get; }

        bool ManualMachine { get; set; }

        bool PrintProfilesByClass { get; set; }
        bool PrintOptProfilesByClass { get; set; }
        bool PrintOptProfilesWeight { get; set; }

        bool PrintProfilesByClassMac { get; set; }

        bool CheckListInstallazione { get; set; }

        bool ReportFinestreMisure { get; set; }
        bool ReportDoghe { get; set; }

        bool ReportFinestreMisurePagineSeparate { get; set; }

        /// <summary>
        /// This holds text, not the LanguageSetup enum, so turning it into an enum value needs a
        /// parse that can fail.
        /// </summary>
        string LanguageSetup { get; set; }

        /// <summary>
        /// The cutting list uses its own set of option types, separate from the MacList ones below,
        /// so the two lists can be set independently.
        /// </summary>
        CuttingListMode CuttingListMode { get; set; }
        CuttingListMeasureReference CuttingListReference { get; set; }
        CuttingListSortLength CuttingListOrder { get; set; }
        CuttingListPiecesSorting CuttingListPiecesSorting { get; set; }

        MacListMode MacListMode { get; set; }
        MacListMeasureReference MacListReference { get; set; }
        MacListSortLength MacListOrder { get; set; }
        MacListPiecesSorting MacListPiecesSorting { get; set; }

        bool ShowStyle { get; set; }
        bool ShowWeight { get; set; }


        bool ShowSections1 { get; set; }
        bool ShowSections2 { get; set; }
        bool JobShowOrientedProfiles { get; set; }
        string ShowBarCode { get; set; }
        string ShowOptQt { get; set; }
        string ShowLstQt { get; set; }
        string ShowFitIgnoreItem { get; set; }
        bool FitByClass { get; set; }

        bool PrintJobMaterialPerItem { get; set; }
        bool PrintJobMPIProfiles { get; set; }
        bool PrintJobMPINoArcProfiles { get; set; }
        bool PrintJobMPIGlasses { get; set; }
        bool PrintJobMPIPanels { get; set; }
        bool PrintJobMPIFittings { get; set; }
        bool PrintJobMPIMachinings { get; set; }
        string PrintJobMPITipoResoconto { get; set; }
        bool PrintManufList_Ext { get; set; }
        bool PrintManufList_Lav { get; set; }
        string OnlyNumDigits { get; set; }
        string Default_manteiner { get; set; }
        string Default_installer { get; set; }
        string Default_Iden { get; set; }
        string MobileCe_Lang { get; set; }

        int TTNumCifre { get; set; }
        bool ShowProductionFlow { get; set; }
        bool SinglePieceFlag { get; set; }
        bool IdWithoutPoint { get; set; }
        bool AutoFrontRear { get; set; }

        /// <summary>
        /// Read-only, so it can be obtained through this contract but never assigned.
        /// </summary>
        bool SightInt { get; }
    }
    #endregion
}
