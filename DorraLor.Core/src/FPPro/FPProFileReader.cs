/*
 * Parses the design program's binary job files into record lists that callers walk with First/Next
 * pairs. Each First call finds the file through GetState and JobFile and reads it whole. Fixed
 * structs go through ReadRecords, piece lists through ReadPieces, and .OPT and .FIT files through
 * their own readers. The result goes into a static list for that file kind, and the Next calls
 * only index into it. A new First of one kind therefore replaces the list that any earlier walk of
 * that kind was using. A missing file gives an empty list and a blank record.
 */
namespace DorraLor.Core.FPPro
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// First/Next reader of the design program's job files, &lt;job folder&gt;/&lt;job&gt;.&lt;ext&gt;.
    /// A First call reads the whole file and gives its first record; the value returned is the
    /// cursor of the next record, 0 when there is none. Next(cursor) gives that record and the
    /// following cursor. With no record left the record is blank (empty jobName).
    /// .LST/.LSA/.OPT/.OPA/.FIT follow the layouts FppFileManager reads (Pack=1 records, values and
    /// machinings after each piece); .JOB, .GLS, .PAN and .VAR are the sequence of their declared
    /// record; .MBM is the sequence of {int item, int size, size bytes of bitmap}.
    /// </summary>
    public static class FPProFileReader
    {
        /// <summary>
        /// Size in bytes of one applied-machining record. ReadPiece skips AppliedMachinings of them
        /// after the values, so a wrong size here would misalign every following piece in the file.
        /// </summary>
        private const int AppMacRecordSize = 189;

        /// <summary>
        /// Holds what ReadPiece keeps from one piece record before the First methods and ReadOpt
        /// copy it into the public item types.
        /// </summary>
        private class Piece
        {
            public string JobName, Class, ItemDescription, ItemLabel, Serie, Code, DXFFile, ElementTypeDescription, ID, BarCode;
            public int ItemNumber, ElementType;
            public ushort Multiply;
            public short AppliedMachinings, ProfileMirroring, ValuesNumber;
            public FPProTreatmentData ExternalColor, InternalColor;
            public double[] Values;
        }

        /// <summary>
        /// Each list is filled by the matching First call and read by its Next calls. The lists are
        /// shared by all callers, so two interleaved walks of the same kind would read from the
        /// most recent file.
        /// </summary>
        private static List<FPProJobItemData> _job = new List<FPProJobItemData>();
        private static List<FPProLstItemData> _lst = new List<FPProLstItemData>();
        private static List<FPProLsaItemData> _lsa = new List<FPProLsaItemData>();
        private static List<FPProGlsItemData> _gls = new List<FPProGlsItemData>();
        private static List<FPProPanItemData> _pan = new List<FPProPanItemData>();
        private static List<FPProFitItemData> _fit = new List<FPProFitItemData>();
        private static List<FPProOptItemData> _opt = new List<FPProOptItemData>();
        private static List<FPProVarItemData> _var = new List<FPProVarItemData>();

        #region Files

        /// <summary>
        /// 0 for a job in JOB_PATH, else the number of the JOB_ARCHIVE_PATH subfolder holding it.
        /// </summary>
        public static int GetState(string jobName)
        {
            // A job folder found directly under JOB_PATH wins even when a copy sits in the
            // archive, and a missing archive folder also gives 0. Only subfolders whose names
            // parse as integers count: archive/3/JOB1 gives 3, while archive/old/JOB1 is ignored.
            // If the job sits in several numbered folders, the first one returned by
            // GetDirectories decides.
            string archive = FPProIni.System.JobPathArchive;
            if (Directory.Exists(Path.Combine(FPProIni.System.JobPath, jobName)) || !Directory.Exists(archive))
                return 0;
            foreach (string dir in Directory.GetDirectories(archive))
            {
                int state;
                if (int.TryParse(Path.GetFileName(dir), out state) && Directory.Exists(Path.Combine(dir, jobName)))
                    return state;
            }
            return 0;
        }

        private static string JobFile(string jobName, string extension)
        {
            int state = GetState(jobName);
            // Rebuilds the folder from the state number. State 3 resolves JOB1 with .LST to
            // JOB_ARCHIVE_PATH/3/JOB1/JOB1.LST, and state 0 resolves it to JOB_PATH/JOB1/JOB1.LST.
            string root = state == 0 ? FPProIni.System.JobPath : Path.Combine(FPProIni.System.JobPathArchive, state.ToString());
            return Path.Combine(root, jobName, jobName + extension);
        }

        private static List<T> ReadRecords<T>(string jobName, string extension)
        {
            List<T> records = new List<T>();
            string file = JobFile(jobName, extension);
            // A missing file gives an empty list rather than an error, and the Next methods then
            // hand back their blank record.
            if (!File.Exists(file)) return records;
            byte[] bytes = File.ReadAllBytes(file);
            int size = Marshal.SizeOf(typeof(T));
            // The array is pinned so its address stays fixed while PtrToStructure reads each
            // record at base plus offset. The finally block frees the handle even when a
            // conversion throws.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                // Records lie end to end at the marshaled size of T. A trailing fragment shorter
                // than one record fails the loop test and is dropped.
                for (int offset = 0; offset + size <= bytes.Length; offset += size)
                    records.Add((T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T)));
            }
            finally
            {
                handle.Free();
            }
            return records;
        }

        private static string Str(BinaryReader reader, int size)
        {
            byte[] bytes = reader.ReadBytes(size);
            // Handles fixed-width, zero-terminated text: everything from the first zero byte on is
            // cut, and a field with no zero byte keeps all its bytes. The bytes are decoded with
            // the system's default code page.
            int length = Array.IndexOf(bytes, (byte)0);
            return Encoding.Default.GetString(bytes, 0, length < 0 ? bytes.Length : length);
        }

        /// <summary>
        /// The three fields take 31, 31 and 101 bytes, 163 in all, which is the width ReadOpt skips
        /// for each color of a profile header.
        /// </summary>
        private static FPProTreatmentData Treatment(BinaryReader reader)
        {
            FPProTreatmentData treatment = new FPProTreatmentData();
            treatment.name = Str(reader, 31);
            treatment.color = Str(reader, 31);
            treatment.description = Str(reader, 101);
            return treatment;
        }

        /// <summary>
        /// LST_RECORD (LST_RECORD_OLD when old), its values and its machinings (skipped).
        /// </summary>
        private static Piece ReadPiece(BinaryReader reader, bool old)
        {
            Piece p = new Piece();
            p.JobName = Str(reader, 21);
            reader.ReadBytes(256 + 21 + 4 + 256);   // JobDescription, ExJobName, ExJobItem, ExJobDescription
            p.Class = Str(reader, 31);
            p.ItemNumber = reader.ReadInt32();
            p.ItemDescription = Str(reader, 235);
            p.ItemLabel = Str(reader, 20);
            p.Multiply = reader.ReadUInt16();
            p.ExternalColor = Treatment(reader);
            p.InternalColor = Treatment(reader);
            p.Serie = Str(reader, 31);
            p.Code = Str(reader, 31);
            p.AppliedMachinings = reader.ReadInt16();
            reader.ReadInt16();                     // Direction
            p.DXFFile = Str(reader, 65);
            p.ElementType = reader.ReadInt32();
            p.ElementTypeDescription = Str(reader, 50);
            // The short ID also serves as the bar code unless a newer-layout record carries a
            // non-empty second ID further on.
            p.ID = p.BarCode = Str(reader, 20);
            p.ProfileMirroring = reader.ReadInt16();
            reader.ReadBytes(16);                   // ThicknessDX, ThicknessSX
            p.ValuesNumber = reader.ReadInt16();
            // Only the newer layout has these extra fields between the value count and the values.
            // Reading a file with the wrong layout flag would shift every value and every
            // following piece.
            if (!old)
            {
                reader.ReadBytes(4);                // AddChecksum, ExcludeFromDriverExport
                string idNew = Str(reader, 20);
                if (idNew.Length > 0) p.BarCode = idNew;
                reader.ReadBytes(31 + 41 + 2 + 31); // MachineName, Q3D_uniqueID, SingleCorrections, TreatmentCode
            }
            // The array gets at least 100 slots, so fixed indices used by callers, such as 12, 4,
            // 5 and 6, stay in range even when fewer values were stored; unset slots stay 0. A
            // value count of 0 or less leaves all 100 slots at 0.
            p.Values = new double[Math.Max(100, (int)p.ValuesNumber)];
            for (int i = 0; i < p.ValuesNumber; i++)
                p.Values[i] = reader.ReadDouble();
            // The machinings are not kept, but they must be consumed so the stream stops exactly
            // at the start of the next piece.
            reader.ReadBytes(p.AppliedMachinings * AppMacRecordSize);
            return p;
        }

        /// <summary>
        /// A file starting with the 17-byte "FILE_VERSION nnnn" header holds LST_RECORD pieces;
        /// without it, LST_RECORD_OLD pieces.
        /// </summary>
        private static List<Piece> ReadPieces(string jobName, string extension)
        {
            List<Piece> pieces = new List<Piece>();
            string file = JobFile(jobName, extension);
            if (!File.Exists(file)) return pieces;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                // The first 17 bytes are read as a header. If they do not contain FILE_VERSION,
                // they are the start of the first old-layout piece, so the stream is rewound to 0.
                bool old = !Encoding.Default.GetString(reader.ReadBytes(17)).Contains("FILE_VERSION");
                if (old) reader.BaseStream.Position = 0;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                    pieces.Add(ReadPiece(reader, old));
            }
            return pieces;
        }

        /// <summary>
        /// OPT_HEADER_LD (skipped), then PROFILE_HEADER_LD { BAR_HEADER_LD { pieces } } groups. One
        /// record per piece, with its bar.
        /// </summary>
        private static List<FPProOptItemData> ReadOpt(string jobName)
        {
            List<FPProOptItemData> records = new List<FPProOptItemData>();
            string file = JobFile(jobName, ".OPT");
            if (!File.Exists(file)) return records;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(7 * 8);                      // wastes, PercUsed, PercReusable, PercScrap
                // Bars are numbered from 1 across the whole file rather than per profile group, so
                // BarId also tells apart bars of different profiles.
                int barId = 0;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    reader.ReadBytes(10 + 10 + 163 + 163 + 8 + 2); // Serie, Code, colors, BarLength, BarsNumber
                    short bars = reader.ReadInt16();
                    reader.ReadBytes(2 + 2 + 4 * 8);          // MultiBar, MBType, percentages, ReusableScrap
                    // Each bar header is three doubles and four shorts, and its pieces follow in
                    // the newer piece layout, which is always read with old set to false.
                    for (int i = 0; i < bars; i++)
                    {
                        double barLength = reader.ReadDouble();
                        reader.ReadDouble();                  // Thickness
                        double residue = reader.ReadDouble();
                        short multiBar = reader.ReadInt16();
                        short multiply = reader.ReadInt16();
                        short pieces = reader.ReadInt16();
                        short shortBar = reader.ReadInt16();
                        barId++;
                        for (int j = 0; j < pieces; j++)
                        {
                            Piece p = ReadPiece(reader, false);
                            FPProOptItemData o = new FPProOptItemData();
                            o.jobName = p.JobName;
                            o.item = p.ItemNumber;
                            o.series = p.Serie;
                            o.code = p.Code;
                            o.dxfFile = p.DXFFile;
                            o.classType = p.Class;
                            // The bar quantity counts once per bar: on its first piece record.
                            o.quantity = j == 0 ? multiBar * multiply : 0;
                            // This is the bar length rounded to whole units; the piece's own
                            // length is PieceLen, taken from value slot 12.
                            o.length = (int)Math.Round(barLength);
                            o.isShortBar = shortBar;
                            o.usage = p.ElementType;
                            o.externalTreatment = p.ExternalColor;
                            o.internalTreatment = p.InternalColor;
                            o.ItemDescription = p.ItemDescription;
                            o.Description = p.ElementTypeDescription;
                            o.PieceMolt = p.Multiply;
                            o.BarId = barId;
                            o.PieceID = p.BarCode;
                            o.Residue = residue;
                            o.PieceLen = p.Values[12];
                            o.ValuesNumer = p.ValuesNumber;
                            o.Values = p.Values;
                            o.ProfileMirroring = p.ProfileMirroring;
                            o.BarLengthHeader = barLength;
                            o.MultiBar = multiBar;
                            // The same product as the first piece's quantity, but set on every
                            // piece and narrowed to short.
                            o.BarNum = (short)(multiBar * multiply);
                            o.ItemLabel = p.ItemLabel;
                            records.Add(o);
                        }
                    }
                }
            }
            return records;
        }

        /// <summary>
        /// FIT_RECORD sequence.
        /// </summary>
        private static List<FPProFitItemData> ReadFit(string jobName)
        {
            List<FPProFitItemData> records = new List<FPProFitItemData>();
            string file = JobFile(jobName, ".FIT");
            if (!File.Exists(file)) return records;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                // Records follow one another with no header and are read field by field. Each
                // skipped block must keep its exact width, or every later field and record shifts.
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    FPProFitItemData f = new FPProFitItemData();
                    f.jobName = Str(reader, 21);
                    reader.ReadBytes(256);                    // JobDescription
                    f.item = reader.ReadInt32();
                    reader.ReadBytes(20 + 235);               // ItemLabel, ItemDescription
                    f.classType = Str(reader, 31);
                    f.brand = Str(reader, 31);
                    f.series = Str(reader, 31);
                    f.code = Str(reader, 31);
                    reader.ReadBytes(31 + 101);               // AltCode, Description
                    f.category = Str(reader, 31);
                    f.treatment = Treatment(reader);
                    reader.ReadBytes(2 + 2);                  // Type, NeedColor
                    f.multiply = reader.ReadDouble();
                    // The stored doubles are rounded to the nearest integer with ties going to the
                    // even value, so 1234.5 becomes 1234 and 1235.5 becomes 1236.
                    f.length = (int)Math.Round(reader.ReadDouble());
                    f.height = (int)Math.Round(reader.ReadDouble());
                    records.Add(f);
                }
            }
            return records;
        }

        /// <summary>
        /// Returns the record at cursor, or the blank one when cursor is out of range, together
        /// with the next cursor, which wraps to 0 after the last record. With three records, cursor
        /// 0 gives record 0 and 1, cursor 1 gives record 1 and 2, and cursor 2 gives record 2 and
        /// 0. The record delivered along with 0 is therefore still valid unless it is blank; an
        /// empty list gives the blank and 0.
        /// </summary>
        private static int Next<T>(List<T> records, int cursor, ref T data, T blank)
        {
            data = cursor >= 0 && cursor < records.Count ? records[cursor] : blank;
            return cursor + 1 < records.Count ? cursor + 1 : 0;
        }

        #endregion

        #region Job

        /// <summary>
        /// Reads the whole .JOB file but uses only its first record. It returns 1 when that record
        /// exists, and 0 with data left unchanged when the file is missing or holds less than one
        /// full record.
        /// </summary>
        public static int GetJobDescription(string jobName, ref FPProJobData data)
        {
            List<FPProJobItemData> items = ReadRecords<FPProJobItemData>(jobName, ".JOB");
            if (items.Count == 0) return 0;
            data.name = items[0].jobName;
            data.description = items[0].jobDescription;
            return 1;
        }

        public static int GetJobInfoFirst(string jobName, ref FPProJobItemData data)
        {
            // Replaces the shared list, so any earlier .JOB walk now continues over this job's
            // records.
            _job = ReadRecords<FPProJobItemData>(jobName, ".JOB");
            return GetJobInfoNext(0, ref data);
        }

        public static int GetJobInfoNext(int cursor, ref FPProJobItemData data)
        {
            // The blank's empty jobName is what marks the end for the caller.
            return Next(_job, cursor, ref data, new FPProJobItemData { jobName = string.Empty });
        }

        public static int GetVarInfoFirst(string jobName, ref FPProVarItemData data)
        {
            _var = ReadRecords<FPProVarItemData>(jobName, ".VAR");
            return GetVarInfoNext(0, ref data);
        }

        public static int GetVarInfoNext(int cursor, ref FPProVarItemData data)
        {
            return Next(_var, cursor, ref data, new FPProVarItemData { jobName = string.Empty });
        }

        /// <summary>
        /// Writes the job's item bitmaps into path as &lt;item:D8&gt;.bmp; returns how many.
        /// </summary>
        public static int OpenMBM(string jobName, string path)
        {
            // Each entry is an item number, a byte count and that many bitmap bytes; item 42 is
            // written as 00000042.bmp. An existing file of that name is overwritten, and the
            // folder in path must already exist.
            string file = JobFile(jobName, ".MBM");
            if (!File.Exists(file)) return 0;
            int count = 0;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    int item = reader.ReadInt32();
                    File.WriteAllBytes(Path.Combine(path, string.Format("{0:D8}.bmp", item)), reader.ReadBytes(reader.ReadInt32()));
                    count++;
                }
            }
            return count;
        }

        #endregion

        #region Pieces

        /// <summary>
        /// The mode argument is not used: every First reads the file again.
        /// </summary>
        public static int GetLstFirst(string jobName, ref FPProLstItemData data, int mode)
        {
            // Pieces map one to one. Quantity is the 16-bit piece multiplier, ElementType fills
            // both ElementType and usage, and length is value slot 12 rounded, which is always in
            // range because Values has at least 100 slots.
            _lst = ReadPieces(jobName, ".LST").ConvertAll(p => new FPProLstItemData
            {
                jobName = p.JobName, item = p.ItemNumber, id = p.ID, barCode = p.BarCode, series = p.Serie, code = p.Code,
                classType = p.Class, dxfFile = p.DXFFile, Description = p.ElementTypeDescription, ElementType = p.ElementType,
                usage = p.ElementType, quantity = p.Multiply, length = (int)Math.Round(p.Values[12]),
                ProfileMirroring = p.ProfileMirroring, externalTreatment = p.ExternalColor, internalTreatment = p.InternalColor,
                Values = p.Values
            });
            return GetLstNext(0, ref data);
        }

        public static int GetLstNext(int cursor, ref FPProLstItemData data)
        {
            return Next(_lst, cursor, ref data, new FPProLstItemData { jobName = string.Empty });
        }

        public static int GetLsaFirst(string jobName, ref FPProLsaItemData data)
        {
            // Length, height and width come from slots 4, 5 and 6 only when the record stored that
            // many values, otherwise they are 0. Unlike the .LST mapping, the values array itself
            // is not kept.
            _lsa = ReadPieces(jobName, ".LSA").ConvertAll(p => new FPProLsaItemData
            {
                jobName = p.JobName, item = p.ItemNumber, id = p.ID, barCode = p.BarCode, series = p.Serie, code = p.Code,
                classType = p.Class, dxfFile = p.DXFFile, Description = p.ElementTypeDescription, usage = p.ElementType,
                quantity = p.Multiply, length = p.ValuesNumber > 4 ? (int)Math.Round(p.Values[4]) : 0,
                height = p.ValuesNumber > 5 ? (int)Math.Round(p.Values[5]) : 0, width = p.ValuesNumber > 6 ? (int)Math.Round(p.Values[6]) : 0,
                ProfileMirroring = p.ProfileMirroring, externalTreatment = p.ExternalColor, internalTreatment = p.InternalColor
            });
            return GetLsaNext(0, ref data);
        }

        public static int GetLsaNext(int cursor, ref FPProLsaItemData data)
        {
            return Next(_lsa, cursor, ref data, new FPProLsaItemData { jobName = string.Empty });
        }

        public static int GetGlsFirst(string jobName, ref FPProGlsItemData data)
        {
            // The file is marshaled straight into FPProGlsItemData, so it must match that layout
            // byte for byte.
            _gls = ReadRecords<FPProGlsItemData>(jobName, ".GLS");
            return GetGlsNext(0, ref data);
        }

        public static int GetGlsNext(int cursor, ref FPProGlsItemData data)
        {
            return Next(_gls, cursor, ref data, new FPProGlsItemData { jobName = string.Empty });
        }

        public static int GetPanFirst(string jobName, ref FPProPanItemData data)
        {
            _pan = ReadRecords<FPProPanItemData>(jobName, ".PAN");
            return GetPanNext(0, ref data);
        }

        public static int GetPanNext(int cursor, ref FPProPanItemData data)
        {
            return Next(_pan, cursor, ref data, new FPProPanItemData { jobName = string.Empty });
        }

        public static int GetFitFirst(string jobName, ref FPProFitItemData data)
        {
            // FPProFitItemData carries no marshaling layout, so ReadFit fills it field by field
            // instead of going through ReadRecords.
            _fit = ReadFit(jobName);
            return GetFitNext(0, ref data);
        }

        public static int GetFitNext(int cursor, ref FPProFitItemData data)
        {
            return Next(_fit, cursor, ref data, new FPProFitItemData { jobName = string.Empty });
        }

        #endregion

        #region Optimisation

        public static int GetOptFirst(string jobName, ref FPProOptItemData data)
        {
            // Gives one record per piece, so a bar with four pieces yields four records sharing
            // the same BarId and bar length.
            _opt = ReadOpt(jobName);
            return GetOptNext(0, ref data);
        }

        public static int GetOptNext(int cursor, ref FPProOptItemData data)
        {
            return Next(_opt, cursor, ref data, new FPProOptItemData { jobName = string.Empty });
        }

        #endregion
    }
}
