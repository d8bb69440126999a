/*
 * Describes a fixed-layout variable record, a name with a double value, for unmanaged interop.
 */
namespace DorraLor.Core.FPPro
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FPProVarItemData
    {
        /// <summary>
        /// The 0x15 (21) character buffer keeps at most 20 characters, so this jobName is wider
        /// than the 9-character jobName in the item records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x15)]
        public string jobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x100)]
        public string jobDescription;
        public int item;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string label;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x1a)]
        public string VarName;
        public double VarValue;
        public short USED;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x33)]
        public string description;
    }
}
