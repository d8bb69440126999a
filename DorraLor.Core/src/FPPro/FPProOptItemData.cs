/*
 * Describes one fixed-size item record exchanged with unmanaged code through P/Invoke marshaling.
 * Fields are laid out in declaration order with at most 4-byte alignment, strings become fixed
 * inline ANSI character buffers, and Values becomes an inline block of 100 doubles. Reordering
 * fields, changing a field's type or changing a SizeConst moves the offset of every later field,
 * so the unmanaged side would read the wrong bytes.
 */
namespace DorraLor.Core.FPPro
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack=4 caps alignment at 4 bytes, so doubles are not padded to 8-byte boundaries. For
    /// example, the shorts MultiBar and MBType take 2 bytes each, fill 4 bytes together, and
    /// PercUsed follows them with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FPProOptItemData
    {
        /// <summary>
        /// SizeConst counts characters including the terminating null, so only 8 characters survive
        /// and longer values are cut off when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
        public string jobName;
        public int item;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string series;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string code;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x41)]
        public string dxfFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string classType;
        public int quantity;
        public int length;
        public int isShortBar;
        public int usage;
        /// <summary>
        /// The treatment struct is embedded inline, not as a pointer, so its own size shifts the
        /// offsets of every later field.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public FPProTreatmentData externalTreatment;
        [MarshalAs(UnmanagedType.Struct)]
        public FPProTreatmentData internalTreatment;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0xeb)]
        public string ItemDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string Description;
        public int PieceMolt;
        public int BarId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=100)]
        public string PieceID;
        public double Residue;
        public double PieceLen;
        public int isarc;
        public int ValuesNumer;
        /// <summary>
        /// When marshaled to unmanaged memory the array must have exactly 100 elements, or
        /// marshaling throws.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=100, ArraySubType=UnmanagedType.R8)]
        public double[] Values;
        public int ProfileMirroring;
        public double BarLengthHeader;
        public double ReusableScrap;
        public short MultiBar;
        public short MBType;
        public double PercUsed;
        public double PercReusable;
        public double PercScrap;
        public short BarsNumber;
        public short RecordsNumber;
        public int BarNum;
        public short SemiFinished;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1f)]
        public string stock_code;
        public short BProfiloDaSaltare;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string ItemLabel;
    }
}
