/*
 * Reads and writes the job's fittings file as a run of fixed-size binary records with no header,
 * mapping each record to an FPProItemData in FITDataList and back. LoadFile appends the decoded
 * records to the list. SaveFile serialises the list in order into a temporary file, then swaps
 * that file in and keeps the old one as a backup. Both methods return without doing anything when
 * the file does not exist, and they log exceptions instead of throwing. FIT_RECORD fixes the byte
 * layout that both directions rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DorraLor.Core.FPPro;
using FppFileManager.Repository;
using FppLogManager;

namespace FppFileManager
{
    /// <summary>
    /// FIT FILE (.FIT): the fittings of the job, one FIT_RECORD each, with no header.
    /// </summary>
    public class FppFileFIT : FppFileObject
    {
        public List<FPProItemData> FITDataList { get; set; }

        public FppFileFIT()
        {
            // Loading appends to this list without clearing it, so loading twice holds every
            // record twice.
            FITDataList = new List<FPProItemData>();
        }

        /// <summary>
        /// Records are read until the file ends; a read error is logged and keeps the records
        /// read so far.
        /// </summary>
        public override void LoadFile()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            try
            {
                using (BinaryReader fit = new BinaryReader(new FileStream(FileName, FileMode.Open, FileAccess.Read)))
                {
                    // The marshalled size of FIT_RECORD is the record length, and each read
                    // requests that many bytes.
                    int size = Marshal.SizeOf(typeof(FIT_RECORD));
                    while (true)
                    {
                        byte[] recordBytes = fit.ReadBytes(size);
                        // ReadBytes returns an empty array at the end of the stream, which ends
                        // the loop.
                        if (recordBytes.Length == 0)
                        {
                            break;
                        }
                        // The array is pinned so its address stays fixed while PtrToStructure
                        // copies from it; the handle is freed right after.
                        GCHandle handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                        FIT_RECORD rec = (FIT_RECORD)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(FIT_RECORD));
                        handle.Free();

                        FPProItemData itemData = new FPProItemData();
                        itemData.readerType = FPReaderType.rFit_Machine;
                        itemData.jobName = rec.JobName;
                        itemData.JobDescription = rec.JobDescription;
                        itemData.item = rec.ItemNumber;
                        itemData.ItemLabel = rec.ItemLabel;
                        itemData.ItemDescription = rec.ItemDescription;
                        itemData.classe = rec.Class;
                        // The record's Class fills both classe and classType.
                        itemData.classType = rec.Class;
                        itemData.brand = rec.Brand;
                        itemData.series = rec.Serie;
                        itemData.code = rec.Code;
                        itemData.AltCode = rec.AltCode;
                        itemData.Description = rec.Description;
                        itemData.category = rec.Category;
                        itemData.treatment = rec.Treatment;
                        itemData.Type = rec.Type;
                        itemData.NeedColor = rec.NeedColor;
                        // The quantity may be fractional (gaskets by length); multiply and quantity
                        // keep its whole part.
                        itemData.FMultiply = BitConverter.ToDouble(rec.Multiply.value, 0);
                        // Example: a Multiply of 2.5 gives FMultiply 2.5, multiply 2 and quantity
                        // 2.
                        itemData.multiply = (ushort)itemData.FMultiply;
                        itemData.quantity = (int)itemData.FMultiply;
                        // The bytes of each long_double field, starting at index 0, are read as an
                        // eight-byte double.
                        itemData.length = BitConverter.ToDouble(rec.Length.value, 0);
                        itemData.height = BitConverter.ToDouble(rec.Height.value, 0);
                        FITDataList.Add(itemData);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("LoadFile EXCEPTION FIT - " + ex.Message);
            }
        }

        /// <summary>
        /// Writes FITDataList to the temporary file, then swaps it in keeping the old file as the
        /// backup. Nothing is written when the file is missing.
        /// </summary>
        public override void SaveFile()
        {
            if (!File.Exists(FileName))
            {
                return;
            }
            try
            {
                // FileMode.Create overwrites any temporary file already at FileName_tmp.
                using (BinaryWriter objWriter = new BinaryWriter(new FileStream(FileName_tmp, FileMode.Create)))
                {
                    foreach (FPProItemData data in FITDataList)
                    {
                        FIT_RECORD rec = new FIT_RECORD();
                        rec.JobName = data.jobName;
                        rec.JobDescription = data.JobDescription;
                        rec.ItemNumber = data.item;
                        rec.ItemLabel = data.ItemLabel;
                        rec.ItemDescription = data.ItemDescription;
                        rec.Class = data.classe;
                        rec.Brand = data.brand;
                        rec.Serie = data.series;
                        rec.Code = data.code;
                        rec.AltCode = data.AltCode;
                        rec.Description = data.Description;
                        rec.Category = data.category;
                        rec.Treatment = data.treatment;
                        rec.Type = data.Type;
                        rec.NeedColor = data.NeedColor;
                        // Only FMultiply is stored. multiply, quantity, readerType and classType
                        // are not written, so a quantity change has to go into FMultiply to reach
                        // the file.
                        rec.Multiply.value = BitConverter.GetBytes(data.FMultiply);
                        rec.Length.value = BitConverter.GetBytes(data.length);
                        rec.Height.value = BitConverter.GetBytes(data.height);

                        int size = Marshal.SizeOf(typeof(FIT_RECORD));
                        IntPtr objBuffer = Marshal.AllocHGlobal(size);
                        Marshal.StructureToPtr(rec, objBuffer, true);
                        byte[] recordBytes = new byte[size];
                        // The unmanaged copy gives the record's byte image in the Pack=1 layout
                        // with ANSI strings, and it is written unchanged.
                        Marshal.Copy(objBuffer, recordBytes, 0, size);
                        Marshal.FreeHGlobal(objBuffer);
                        objWriter.Write(recordBytes);
                    }
                }
                // File.Replace moves the current file to FileName_bck and puts the temporary file
                // in its place. If writing fails before this, the exception skips the swap and the
                // original file stays as it was.
                File.Replace(FileName_tmp, FileName, FileName_bck);
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("SaveFile EXCEPTION FIT - " + ex.Message);
            }
        }
    }
}

namespace FppFileManager.Repository
{
    /// <summary>
    /// Fitting record of the .FIT file (Pack=1, no gaps). Multiply is the quantity, which may be
    /// fractional.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct FIT_RECORD
    {
        /// <summary>
        /// Each ByValTStr field takes exactly SizeConst bytes of ANSI text, including its
        /// terminator, so a longer string is cut to fit and the record size stays fixed.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string JobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string JobDescription;
        /// <summary>
        /// A four-byte integer between the strings; with Pack=1, no padding comes before it.
        /// </summary>
        public int ItemNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ItemLabel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 235)]
        public string ItemDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Class;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Brand;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Serie;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Code;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string AltCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string Category;
        /// <summary>
        /// The nested structure is marshalled inline, so its layout counts toward the record size.
        /// </summary>
        public FPProTreatmentData Treatment;
        public short Type;
        public short NeedColor;
        /// <summary>
        /// Multiply, Length and Height are byte containers. The file code converts them to and from
        /// double with BitConverter.
        /// </summary>
        public FppFileManager.long_double Multiply;
        public FppFileManager.long_double Length;
        public FppFileManager.long_double Height;
    }
}
