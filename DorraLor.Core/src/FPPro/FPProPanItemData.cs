/*
 * Describes a second fixed-layout item record for unmanaged interop with the same packing rules as
 * the other item record. Its fields appear in a different order, so the two layouts are not
 * interchangeable.
 */
namespace DorraLor.Core.FPPro
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FPProPanItemData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
        public string jobName;
        public int item;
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
        /// The treatment data is embedded inline, so its size decides where barCode and every later
        /// field begin.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public FPProTreatmentData treatment;
        /// <summary>
        /// With a 0x23 (35) character buffer, at most 34 characters are kept because the last slot
        /// holds the null terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x23)]
        public string barCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0xeb)]
        public string ItemDescription;
        /// <summary>
        /// Here Values comes before Description, unlike in the other item record, and it must again
        /// contain exactly 100 doubles when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=100, ArraySubType=UnmanagedType.R8)]
        public double[] Values;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x29)]
        public string id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string ItemLabel;
    }
}
