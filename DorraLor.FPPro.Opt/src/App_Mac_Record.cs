/*
 * Defines a byte-packed record laid out for marshaling to and from unmanaged memory, with each
 * field at a fixed offset and size.
 */
using System.Runtime.InteropServices;

namespace DorraLor.FPPro.Opt
{
   /// <summary>
   /// Pack = 1 removes padding, so with the default ANSI character set the fields add up to 194
   /// bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct App_Mac_Record
   {
      /// <summary>
      /// ByValTStr keeps the last byte for a terminator, so at most 19 characters survive
      /// marshaling.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
      public string Name;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
      public string Description;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
      public string VarName;
      [MarshalAs(UnmanagedType.I2)]
      public short NeedQuote;
      /// <summary>
      /// Each quote takes a fixed 10-byte block.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
      public byte[] Quote1;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
      public byte[] Quote2;
      [MarshalAs(UnmanagedType.I2)]
      public short ProfileMirroring;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
      public string SubElementSerie; //9
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
      public string SubElementCode;  //9
      [MarshalAs(UnmanagedType.I2)]
      public short LinkedRecords;
      [MarshalAs(UnmanagedType.I2)]
      public short ReverseMachining;
      [MarshalAs(UnmanagedType.I2)]
      public short MachiningType;
      /// <summary>
      /// Its 26 bytes run from offset 168 to the end of the record at 194.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
      public string dummy;             //26
   };
}
