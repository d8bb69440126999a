/*
 * Declares the record shapes that FPProFileReader hands out. FPProJobItemData and FPProGlsItemData
 * are sequential marshaling layouts that ReadRecords copies straight from file bytes. For those
 * two, field order, widths and Pack=4 fix the file format. The other structs here are plain
 * containers that the reader fills field by field.
 */
namespace DorraLor.Core.FPPro
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Job name and description (FPProFileReader.GetJobDescription).
    /// </summary>
    public struct FPProJobData
    {
        public string name;
        public string description;
    }

    /// <summary>
    /// One structure of the job. The &lt;job&gt;.JOB file is the sequence of these records as
    /// declared (Pack=4, ByValTStr strings).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FPProJobItemData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string jobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string jobDescription;
        /// <summary>
        /// jobName and jobDescription take 21 and 256 bytes, 277 in all, so Pack=4 pads 3 bytes and
        /// item starts at offset 280.
        /// </summary>
        public int item;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string label;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=235)]
        public string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string note;
        public int quantity;
        public int length;
        public int height;
        /// <summary>
        /// With Pack=4 this double is aligned to 4 bytes rather than 8, which keeps the record
        /// matching the file's packing.
        /// </summary>
        public double area;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string internalTreatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string externalTreatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string fitTreatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string panelTreatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string glassTreatment;
        public double cuttingTime;
        public double machiningTime;
        public double mountingTime;
        public double placingTime;
    }

    /// <summary>
    /// A piece of the linear (.LST) list.
    /// </summary>
    public struct FPProLstItemData
    {
        /// <summary>
        /// Filled field by field from one piece record, with quantity widened from the 16-bit piece
        /// multiplier.
        /// </summary>
        public string jobName;
        public int item;
        public string id;
        public string barCode;
        public string series;
        public string code;
        public string classType;
        public string dxfFile;
        public string Description;
        public int ElementType;
        public int usage;
        public int quantity;
        public int length;
        public short ProfileMirroring;
        public FPProTreatmentData externalTreatment;
        public FPProTreatmentData internalTreatment;
        /// <summary>
        /// This is the same array ReadPiece built, at least 100 slots long, with the piece length
        /// in slot 12.
        /// </summary>
        public double[] Values;
    }

    /// <summary>
    /// A piece of the arc (.LSA) list; length, height and width from value slots 4, 5 and 6.
    /// </summary>
    public struct FPProLsaItemData
    {
        public string jobName;
        public int item;
        public string id;
        public string barCode;
        public string series;
        public string code;
        public string classType;
        public string dxfFile;
        public string Description;
        public int usage;
        public int quantity;
        public int length;
        public int height;
        public int width;
        public short ProfileMirroring;
        public FPProTreatmentData externalTreatment;
        public FPProTreatmentData internalTreatment;
    }

    /// <summary>
    /// A glass of the job. The &lt;job&gt;.GLS file is the sequence of these records as declared;
    /// same shape as FPProPanItemData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FPProGlsItemData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
        public string jobName;
        /// <summary>
        /// The 9-byte name plus 3 padding bytes puts item at offset 12.
        /// </summary>
        public int item;
        /// <summary>
        /// 0x1f is 31 and 0x41 is 65, the same widths the piece reader uses for series, code, class
        /// and DXF file.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string series;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string code;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string classType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x41)]
        public string dxfFile;
        public int quantity;
        public int vertix;
        public int length;
        public int height;
        public int ous;
        public double area;
        public double perimeter;
        /// <summary>
        /// The treatment struct is embedded inline, so its own layout is part of this record's size
        /// and of every later field's offset.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public FPProTreatmentData treatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x23)]
        public string barCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string ItemLabel;
    }

    /// <summary>
    /// A fitting of the job (.FIT).
    /// </summary>
    public struct FPProFitItemData
    {
        public string jobName;
        public int item;
        public string brand;
        public string series;
        public string code;
        public string classType;
        public string category;
        public int length;
        public int height;
        public int ous;
        /// <summary>
        /// multiply is read by ReadFit as a double, unlike the integer quantity of the other lists.
        /// </summary>
        public double multiply;
        public FPProTreatmentData treatment;
    }
}
