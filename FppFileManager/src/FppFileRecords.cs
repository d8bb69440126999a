using System.Collections.Generic;
using System.Runtime.InteropServices;
using DorraLor.Core.FPPro;

namespace FppFileManager
{
    // Binary records of the job files, read and written whole through Marshal (Pack=1, no gaps):
    // .LST/.LSA = [17-byte "FILE_VERSION nnnn" header when the version is 2 or more]
    //             { LST_RECORD (LST_RECORD_OLD in version 1), ValuesNumber x long_double,
    //               AppliedMachinings x APP_MAC_RECORD_LD } ...
    // .OPT/.OPA = OPT_HEADER_LD { PROFILE_HEADER_LD { BAR_HEADER_LD { LST_RECORD, values,
    //             machinings } x bar RecordsNumber } x profile RecordsNumber } ...
    // .FIT      = FIT_RECORD ... (FppFileManager.Repository)

    /// <summary>
    /// A double stored as its 8 IEEE bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct long_double
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] value;
    }

    /// <summary>
    /// Piece record of version 1 files.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct LST_RECORD_OLD
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string JobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string JobDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string ExJobName;
        public int ExJobItem;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ExJobDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Class;
        public int ItemNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 235)]
        public string ItemDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ItemLabel;
        public ushort Multiply;
        public FPProTreatmentData ExternalColor;
        public FPProTreatmentData InternalColor;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Serie;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Code;
        public short AppliedMachinings;
        public short Direction;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string DXFFile;
        public int ElementType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string ElementTypeDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ID;
        public short ProfileMirroring;
        public double ThicknessDX;
        public double ThicknessSX;
        public short ValuesNumber;
    }

    /// <summary>
    /// Piece record of version 2 and later: the version 1 fields, then the added ones.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct LST_RECORD
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string JobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string JobDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string ExJobName;
        public int ExJobItem;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ExJobDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Class;
        public int ItemNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 235)]
        public string ItemDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ItemLabel;
        public ushort Multiply;
        public FPProTreatmentData ExternalColor;
        public FPProTreatmentData InternalColor;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Serie;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Code;
        public short AppliedMachinings;
        public short Direction;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string DXFFile;
        public int ElementType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string ElementTypeDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ID;
        public short ProfileMirroring;
        public double ThicknessDX;
        public double ThicknessSX;
        public short ValuesNumber;
        public short AddChecksum;
        public short ExcludeFromDriverExport;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ID_NEW;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string MachineName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string Q3D_uniqueID;
        public short SingleCorrections;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string TreatmentCode;
    }

    /// <summary>
    /// Machining applied to a piece. Sub-element code and series hold at most 9 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct APP_MAC_RECORD_LD
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string MachineName;
        public short MachiningType;
        public short NeedQuote;
        public short ProfileMirroring;
        public short ReverseMachining;
        public short LinkedRecords;
        public long_double Quote1;
        public long_double Quote2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string SubElementSerie;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string SubElementCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string VarName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OPT_HEADER_LD
    {
        public long_double FrontWaste;
        public long_double EndWaste;
        public long_double PositioningWaste;
        public long_double BladeWaste;
        public long_double PercUsed;
        public long_double PercReusable;
        public long_double PercScrap;
    }

    /// <summary>
    /// RecordsNumber counts the bars that follow. Series and code hold at most 9 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct PROFILE_HEADER_LD
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string Serie;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string Code;
        public FPProTreatmentData ExternalColor;
        public FPProTreatmentData InternalColor;
        public long_double BarLength;
        public short BarsNumber;
        public short RecordsNumber;
        public short MultiBar;
        public short MBType;
        public long_double PercUsed;
        public long_double PercReusable;
        public long_double PercScrap;
        public long_double ReusableScrap;
    }

    /// <summary>
    /// RecordsNumber counts the pieces cut from the bar, Multiply the equal bars.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BAR_HEADER_LD
    {
        public long_double BarLength;
        public long_double Thickness;
        public long_double Residue;
        public short MultiBar;
        public short Multiply;
        public short RecordsNumber;
        public short ShortBarFlag;
    }

    /// <summary>
    /// Wastes and yields of an optimisation file (decoded OPT_HEADER_LD).
    /// </summary>
    public class OPT_Header
    {
        public double FrontWaste, EndWaste, PositioningWaste, BladeWaste;
        public double PercUsed, PercReusable, PercScrap;
    }

    /// <summary>
    /// One profile of an optimisation file with its bars (decoded PROFILE_HEADER_LD).
    /// </summary>
    public class Profile_Header
    {
        public string Serie = string.Empty, Code = string.Empty;
        public FPProTreatmentData ExternalColor, InternalColor;
        public double BarLength;
        public short BarsNumber, RecordsNumber, MultiBar, MBType;
        public double PercUsed, PercReusable, PercScrap, ReusableScrap;
        public List<Bar_Header> BarHeaders = new List<Bar_Header>();
    }

    /// <summary>
    /// One bar with the pieces cut from it (decoded BAR_HEADER_LD).
    /// </summary>
    public class Bar_Header
    {
        public double BarLength, Thickness, Residue;
        public short MultiBar, Multiply, RecordsNumber, ShortBarFlag;
        public List<FPProItemData> Items = new List<FPProItemData>();
    }
}
