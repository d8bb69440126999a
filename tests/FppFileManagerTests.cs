/*
 * Builds a job folder with random names under the temp directory and writes its binary and text
 * files with the same record structs that FppFileManagerClass reads. Each test then loads the
 * folder through Load and checks the resulting lists, orderings, saved edits, layer filters and
 * archive lookup. The public constructor writes both INI files, makes the temp root the current
 * directory, registers the database providers and inserts a series with profile P100. Dispose
 * restores the old directory. The internal constructor only sets the job names, so the report
 * tests can call WriteJob into a folder they have prepared themselves. A test must write the job
 * files (WriteJob or its own) before calling Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DorraLor.Core.FPPro;
using FppFileManager;
using FppFileManager.Repository;
using Xunit;
using static Tests.TestSetup;

namespace Tests
{
    // Needs the design-program database: DorraLor.FpPro.Dal_m/sql/start-mariadb.sh.
    public class FppFileManagerTests : IDisposable
    {
        /// <summary>
        /// _dir is the temp root and stays the current directory while a test runs. _oldDir is what
        /// Dispose puts back. _jobs holds the job folders. _job and _serie share one random id.
        /// </summary>
        private readonly string _dir, _oldDir, _jobs, _job, _serie;

        public FppFileManagerTests()
        {
            // Six hex characters from a new Guid give "FM"+id for the job, "S"+id for the series
            // and "ffm"+id for the temp folder, so each test instance works on its own files and
            // database rows.
            string id = Guid.NewGuid().ToString("N").Substring(0, 6);
            _job = "FM" + id;
            _serie = "S" + id;
            _dir = Path.Combine(Path.GetTempPath(), "ffm" + id);
            _jobs = Path.Combine(_dir, "jobs");
            Directory.CreateDirectory(Path.Combine(_jobs, _job));
            Directory.CreateDirectory(Path.Combine(_dir, "tmp"));
            // The SQL folder is found four levels above the test assembly's folder. SQL_PATH in
            // the INI points there, so it only works while that relative layout holds.
            string sql = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(FppFileManagerTests).Assembly.Location), "../../../../DorraLor.FpPro.Dal_m/sql/"));
            // The INI gives the job, archive, tmp, log and SQL folders, all under _dir, plus the
            // database connection entries. The archive test moves the job below the archive path
            // written here.
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"),
                "[SYSTEM]\nCONN_STR_FP_PRO=1\nJOB_PATH=" + _jobs + "\nJOB_ARCHIVE_PATH=" + _dir + "/archive\nTMP_PATH=" + _dir + "/tmp\n" +
                "LOG_PATH=" + _dir + "\nSQL_PATH=" + sql + "\n" +
                "[MYSQL]\nDB_SERVER_NAME=127.0.0.1\nDB_PORT=3306\nDB_NAME=fppro\nDB_USER=fpp\nDB_PASSWORD=fpp\n");
            // A second INI with one connection string for the same database the [MYSQL] section
            // names.
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"), "[FPPROMYSQL]\nCONNECTION_STRING=Server=127.0.0.1;Port=3306;Database=fppro;user=fpp;Password=fpp;\n");
            _oldDir = Environment.CurrentDirectory;
            // From here on, relative file names used by this class and by the report tests resolve
            // against _dir.
            Environment.CurrentDirectory = _dir;
            // MySqlConnector registered as the tests' App.config does (DalTests).
            DalTests.RegisterProviders(true);
            // The series row is inserted first, and LAST_INSERT_ID ties profile P100 to it. This
            // is where the loaded LST piece gets the description "Profile 100" that the first test
            // checks.
            DalTests.Sql("INSERT INTO serie_profili (Serie) VALUES (@p0); INSERT INTO profili (SerieId, Codice, Descr) VALUES (LAST_INSERT_ID(), 'P100', 'Profile 100')", _serie);
        }

        // The job's files alone, for the report tests (FpReportStandardTests).
        internal FppFileManagerTests(string jobs, string job, string serie)
        {
            // Only the three names that WriteJob needs are set. No INI, no database row and no
            // directory change is made here, so the caller must have done all of that.
            _jobs = jobs;
            _job = job;
            _serie = serie;
        }

        public void Dispose()
        {
            // Puts back the directory taken in the constructor, so later tests do not resolve
            // paths against this instance's temp folder.
            Environment.CurrentDirectory = _oldDir;
        }

        // --- job files, written with the records FppFileManager reads ---
        private static long_double LD(double v)
        {
            // Holds the eight raw bytes of the double in the host's byte order, which is how the
            // job records store their measures.
            return new long_double { value = BitConverter.GetBytes(v) };
        }

        /// <summary>
        /// One treatment is shared by every record's external and internal colour. The dictionary
        /// keys in the ordering tests append its string form twice.
        /// </summary>
        private static readonly FPProTreatmentData Ral = new FPProTreatmentData { name = "RAL", color = "9010", description = "" };

        private string P(string file)
        {
            // For example, P(".LST") gives <jobs>/FMxxxxxx/FMxxxxxx.LST, with the job name used
            // both as the folder name and as the file name stem.
            return Path.Combine(_jobs, _job, _job + file);
        }

        private LST_RECORD Rec(int item, string cls, string code, string id, int use, short values)
        {
            // The record carries item label "Voce n", job description "Job "+job (checked as
            // jobDescription), a DXF name made from the code, one applied machining and multiply
            // 1. The caller must write machinings to match AppliedMachinings.
            return new LST_RECORD { JobName = _job, JobDescription = "Job " + _job, ItemNumber = item, ItemLabel = "Voce " + item,
                Class = cls, Serie = _serie, Code = code, DXFFile = code + ".dxf", ID = id, ElementType = use, Multiply = 1, ValuesNumber = values,
                AppliedMachinings = 1, ExternalColor = Ral, InternalColor = Ral };
        }

        // Record, its values (the length in slot 12) and its machinings.
        private static void Piece<T>(BinaryWriter w, T rec, double len, short values = 13, int macs = 1)
        {
            w.Write(Raw(rec));
            // Slot 12 always gets len. With fewer than 13 values, every slot i holds len+i: the
            // 4-value panel with len 500 writes 500..503, matching the checks area 500 and length
            // 503. The 10-value arc with len 1496 gets 1500 in slot 4. With 13 values, the slots
            // other than 12 just hold their index.
            for (int i = 0; i < values; i++)
                w.Write(Raw(LD(i == 12 ? len : values < 13 ? len + i : i)));
            // macs copies of the same FORO machining with quotes 10 and 20. The count must agree
            // with the record's AppliedMachinings, which is why P2 lowers both to zero.
            for (int i = 0; i < macs; i++)
                w.Write(Raw(new APP_MAC_RECORD_LD { Name = "FORO", Quote1 = LD(10), Quote2 = LD(20) }));
        }

        internal void WriteJob()
        {
            // The file starts with the 17-byte version text, then the pieces. The save test skips
            // those 17 bytes when it builds a longer temp file.
            using (var w = new BinaryWriter(File.Create(P(".LST"))))
            {
                w.Write(Encoding.ASCII.GetBytes("FILE_VERSION 0002"));
                // Item 1 gets P1 (800) and P2 (1200); item 2 gets P3 (1000) and the 4-value panel
                // G1. This gives the LST counts 2 and 1, and the single panel, that the tests
                // check.
                Piece(w, Rec(1, "A", "P100", "P1", 2, 13), 800);
                LST_RECORD p2 = Rec(1, "A", "P100", "P2", 2, 13);
                // Lowered together with the macs argument below, so the record and the bytes after
                // it agree.
                p2.AppliedMachinings = 0;
                Piece(w, p2, 1200, 13, 0);
                Piece(w, Rec(2, "B", "P100", "P3", 3, 13), 1000);
                Piece(w, Rec(2, "B", "PAN", "G1", 8500, 4), 500, 4);
            }
            // An arc of 1500 (slot 4), 1501 high and 1502 wide.
            using (var w = new BinaryWriter(File.Create(P(".LSA"))))
                Piece(w, new LST_RECORD_OLD { JobName = _job, ItemNumber = 1, ItemLabel = "Voce 1", Class = "A", Serie = _serie,
                    Code = "P100", ID = "P4", ElementType = 2, Multiply = 1, ValuesNumber = 10, AppliedMachinings = 1 }, 1496, 10);
            // The OPT file has two bars with Multiply 2 and 1, each holding two pieces: 4 OPT
            // entries and 2×2 + 2×1 = 6 cutting cycles. The OPA file has one bar, so 2 entries.
            WriteOpt(P(".OPT"), 2, 1);
            WriteOpt(P(".OPA"), 1);
            // Two fittings for item 1 with Multiply 2.5 and Length 12. After loading, both carry
            // quantity 2 and length 12.
            using (var w = new BinaryWriter(File.Create(P(".FIT"))))
                foreach (string code in new[] { "F1", "F2" })
                    w.Write(Raw(new FIT_RECORD { JobName = _job, ItemNumber = 1, ItemLabel = "Voce 1", Class = "CL", Brand = "B", Serie = "S",
                        Code = code, Description = "Hinge " + code, Category = "CAT", Treatment = Ral, Multiply = LD(2.5), Length = LD(12), Height = LD(0) }));
            WriteDlj();
            // As the design program writes them: item quantities and notes, item pictures, variables, the NC list.
            File.WriteAllBytes(P(".JOB"), Raw(new FPProJobItemData { jobName = _job, item = 1, quantity = 2, note = "Nota 1" })
                .Concat(Raw(new FPProJobItemData { jobName = _job, item = 2, quantity = 1 })).ToArray());
            // A 3×2 bitmap is saved as BMP in memory. The same bytes serve as the picture for both
            // items.
            byte[] bmp;
            using (var b = new System.Drawing.Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                b.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                bmp = ms.ToArray();
            }
            using (var w = new BinaryWriter(File.Create(P(".MBM"))))
                foreach (int item in new[] { 1, 2 })
                {
                    // Each .MBM entry is the item number, the byte count, then the bitmap bytes.
                    // After loading, the tests expect tmp/bmp/00000001.bmp and 00000002.bmp.
                    w.Write(item);
                    w.Write(bmp.Length);
                    w.Write(bmp);
                }
            // One variable per item: H = 1500 for item 1 and L = 800 for item 2. The label filter
            // test selects only Voce_1.
            File.WriteAllBytes(P(".VAR"), Raw(new FPProVarItemData { jobName = _job, item = 1, label = "Voce_1", VarName = "H", VarValue = 1500, USED = 2 })
                .Concat(Raw(new FPProVarItemData { jobName = _job, item = 2, label = "Voce_2", VarName = "L", VarValue = 800, USED = 1 })).ToArray());
            // A one-line NC list written as plain text.
            File.WriteAllText(P(".NCL"), "00100000,NEWC,77,P10000,P\n");
        }

        // One profile; each bar (Multiply given) holds two pieces of item 1.
        private void WriteOpt(string file, params short[] barMultiply)
        {
            // Layout: one optimisation header, one profile header whose bar and record counts
            // equal barMultiply.Length, then, for each bar, a bar header followed by its two
            // pieces. The header's PercUsed of 88.25 is checked again after a save.
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(Raw(new OPT_HEADER_LD { FrontWaste = LD(5), EndWaste = LD(6), PositioningWaste = LD(7), BladeWaste = LD(4),
                    PercUsed = LD(88.25), PercReusable = LD(0), PercScrap = LD(0) }));
                w.Write(Raw(new PROFILE_HEADER_LD { Serie = _serie, Code = "P100", ExternalColor = Ral, InternalColor = Ral, BarLength = LD(6500),
                    BarsNumber = (short)barMultiply.Length, RecordsNumber = (short)barMultiply.Length, MultiBar = 1,
                    PercUsed = LD(90), PercReusable = LD(5), PercScrap = LD(5), ReusableScrap = LD(300) }));
                for (int b = 0; b < barMultiply.Length; b++)
                {
                    // Residue is 100 + b so the bars differ. RecordsNumber 2 matches the two Piece
                    // calls that follow.
                    w.Write(Raw(new BAR_HEADER_LD { BarLength = LD(6500), Thickness = LD(4), Residue = LD(100 + b), MultiBar = 1,
                        Multiply = barMultiply[b], RecordsNumber = 2 }));
                    // Ids run O0a, O0b, O1a, O1b. Ordering by decreasing length puts O0b (2000)
                    // before O0a (900) within the first bar.
                    Piece(w, Rec(1, "A", "P100", "O" + b + "a", 2, 13), 900);
                    Piece(w, Rec(1, "A", "P100", "O" + b + "b", 2, 13), 2000);
                }
            }
        }

        // Item 1 with one piece of old id code (no layer), item 2 (no pieces) and item 3, whose
        // two pieces lie on layers 1_2 and 1_3.
        private void WriteDlj()
        {
            // Layout: the version text in 17 bytes, a ushort item count of 3, 253 zero bytes, then
            // each item's header followed by its layer records.
            using (var w = new BinaryWriter(File.Create(P(".dlj"))))
            {
                Str(w, "DLJ_VERSION 0006", 17);
                w.Write((ushort)3);
                w.Write(new byte[253]);
                for (short id = 1; id <= 3; id++)
                {
                    // Item 1 has one record with an empty layer, item 2 has none, and item 3 has
                    // layers 1_2 and 1_3.
                    string[] layers = id == 3 ? new[] { "1_2", "1_3" } : id == 1 ? new[] { "" } : new string[0];
                    // 60 bytes per layer matches the widths written in the loop below:
                    // 2+2+2+20+4+18+10+2 = 60.
                    w.Write((uint)(layers.Length * 60));
                    w.Write((byte)0);
                    Str(w, "Window " + id, 100);
                    w.Write((ushort)layers.Length);
                    // Width 1000 and height 1400 as doubles. The report test reads them back as
                    // "1000x1400".
                    w.Write(1000.0);
                    w.Write(1400.0);
                    w.Write((short)0);
                    // The item id, followed by its label (the id as text) and its "W" code.
                    w.Write(id);
                    Str(w, id.ToString(), 20);
                    Str(w, "W" + id, 13);
                    w.Write(new byte[95]);
                    foreach (string layer in layers)
                    {
                        w.Write((ushort)1);
                        w.Write((ushort)0);
                        w.Write(id);
                        Str(w, "P100", 20);
                        w.Write(0);
                        // The old id is "OLD" plus the layer, so item 3's second record is
                        // "OLD1_3". GetMLayersList(3, "OLD1_3") is expected to give back "1_3".
                        Str(w, "OLD" + layer, 18);
                        Str(w, layer, 10);
                        w.Write((short)0);
                    }
                }
            }
        }

        private FppFileManagerClass Load(string labels = "")
        {
            bool ok;
            // The bitmap folder is tmp/bmp under the temp root, the NET load mode is used, and
            // labels is passed as the filter (empty means no filter). Every call here requires ok
            // to be true.
            var mgr = new FppFileManagerClass(_jobs, _job, _dir + "/tmp/bmp", out ok, FppFileManagerClass.FFMLoadMode.FFMLOADMODE_NET, labels);
            Assert.True(ok);
            return mgr;
        }

        [Fact]
        public void LoadsJobFolderWithAndWithoutLabelFilter()
        {
            WriteJob();
            var mgr = Load();

            // Only P1–P3 come back as LST entries. The panel G1 from the same file is reported
            // under its own reader type.
            var lst = mgr.FpProDataList.Where(x => x.readerType == FPReaderType.LST_READER).ToList();
            Assert.Equal(new[] { "P1", "P2", "P3" }, lst.Select(x => x.id));
            Assert.Equal(1200, lst[1].length);
            Assert.Equal("Profile 100", lst[0].Description);
            Assert.Equal("FORO", lst[0].Machinings.Single().Name);
            var panel = mgr.FpProDataList.Single(x => x.readerType == FPReaderType.READER_FP3_PANNELLO);
            Assert.Equal(500, panel.area);
            Assert.Equal(503, panel.length);
            var lsa = mgr.FpProDataList.Single(x => x.readerType == FPReaderType.LSA_READER);
            Assert.Equal(1, lsa.isarc);
            // 1500 is slot 4 of the arc's values, 1496 + 4.
            Assert.Equal(1500, lsa.length);
            Assert.Equal(4, mgr.FpProDataList.Count(x => x.readerType == FPReaderType.OPT_READER));
            Assert.Equal(2, mgr.FpProDataList.Count(x => x.readerType == FPReaderType.OPA_READER));
            var fit = mgr.FpProDataList.Where(x => x.readerType == FPReaderType.rFit_Machine).ToList();
            Assert.Equal(new[] { "F1", "F2" }, fit.Select(x => x.code));
            Assert.Equal(2.5, fit[0].FMultiply);
            Assert.Equal(2, fit[0].quantity);
            Assert.Equal(4, mgr.OPTHeaderData.BladeWaste);
            Assert.Equal(5, mgr.OPAHeaderData.FrontWaste);
            // Item 3 exists only in the .dlj file. The expected count line below shows all of its
            // lists as zero.
            Assert.Equal(new[] { 1, 1, 0 }, mgr.JobItemsList.Select(x => x.Computed));
            Assert.Equal("Job " + _job, mgr.JobItemsList[0].jobDescription);
            // Each item's pieces by list (LST, LSA, FIT, MAC, OPT, OPA, PAN, VAR), its quantity and note, its picture.
            Assert.Equal(new[] { "2 1 2 2 4 2 0 1", "1 0 0 1 0 0 1 1", "0 0 0 0 0 0 0 0" }, mgr.JobItemsList.Select(x => string.Join(" ",
                x.LSTList.Count, x.LSAList.Count, x.FITList.Count, x.MACList.Count, x.OPTList.Count, x.OPAList.Count, x.PANList.Count, x.VARList.Count)));
            // Quantities come from the .JOB file. Item 3, absent from it, is expected to show 0.
            Assert.Equal(new[] { 2, 1, 0 }, mgr.JobItemsList.Select(x => x.quantity));
            Assert.Equal("Nota 1", mgr.JobItemsList[0].note);
            Assert.True(File.Exists(_dir + "/tmp/bmp/00000002.bmp"));
            Assert.Equal(new[] { "H", "L" }, mgr.VarItemsList.Select(x => x.varName));
            Assert.Equal(1500, mgr.VarItemsList[0].varValue);
            // With no label filter, nothing is selected.
            Assert.Empty(mgr.FpProDataListSelected);

            // Labels are separated by a vertical tab. The 11 selected entries are the sum of item
            // 1's LST, LSA, FIT, OPT and OPA counts above (2+1+2+4+2). Item 3 is still selected,
            // although it has no pieces.
            mgr = Load("1\v3");
            Assert.All(mgr.FpProDataListSelected, x => Assert.Equal(1, x.item));
            Assert.Equal(11, mgr.FpProDataListSelected.Count);
            Assert.Equal(new[] { 1, 3 }, mgr.JobItemsListSelected.Select(x => x.item));
            Assert.Equal("Voce_1", mgr.VarItemsListSelected.Single().label);
        }

        [Fact]
        public void OldLayoutPanelTakesItsMeasures()
        {
            // The old-layout record is written with no version text in front. The panel's measures
            // must still come out as area 500 and length 503.
            using (var w = new BinaryWriter(File.Create(P(".LST"))))
                Piece(w, new LST_RECORD_OLD { JobName = _job, ItemNumber = 1, ItemLabel = "Voce 1", Class = "B", Serie = _serie,
                    Code = "PAN", ID = "G1", ElementType = 8500, Multiply = 1, ValuesNumber = 4, AppliedMachinings = 1 }, 500, 4);
            var panel = Load().FpProDataList.Single(x => x.readerType == FPReaderType.READER_FP3_PANNELLO);
            Assert.Equal(500, panel.area);
            Assert.Equal(503, panel.length);
        }

        [Fact]
        public void OrdersLstaPiecesByCodeAndByClassUsage()
        {
            WriteJob();
            var mgr = Load();
            // The code key is the series, the code and the two treatment strings concatenated.
            string key = _serie + "P100" + Ral + Ral;

            // With the slot-12 lengths ordered decreasing under the code key, P2 (1200), P3
            // (1000), P1 (800) are expected across both items.
            mgr.OrderLSTAPieceItems(ItemDataOrderType.ORDER_ITEM, ItemDataOrderType.ORDER_CODE, ItemDataOrderType.ORDER_LEN_DEC, 12, FPReaderType.FPPRO200);
            Assert.Equal(new[] { "P2", "P3", "P1" }, mgr.DictByCodeLSTA[key].Select(x => x.id));

            // Classes A and B, then uses "2" and "3" from ElementType, then the code key with the
            // use appended.
            mgr.OrderLSTAPieceItems(ItemDataOrderType.ORDER_CLASS, ItemDataOrderType.ORDER_UTIL, ItemDataOrderType.ORDER_LEN_CRE, 12, FPReaderType.FPPRO200);
            Assert.Equal(new[] { "A", "B" }, mgr.DictByClassUseLSTA.Keys);
            Assert.Equal(new[] { "P1", "P2" }, mgr.DictByClassUseLSTA["A"]["2"][key + "2"].Select(x => x.id));
            Assert.Equal(new[] { "P3" }, mgr.DictByClassUseLSTA["B"]["3"][key + "3"].Select(x => x.id));
            Assert.Equal(new[] { "2" }, mgr.DictByClassUseLSTA["A"].Keys);

            mgr.OrderLSTAPieceItems(ItemDataOrderType.ORDER_CLASS, ItemDataOrderType.ORDER_CODE, ItemDataOrderType.ORDER_LEN_CRE, 12, FPReaderType.FPPRO200);
            Assert.Equal(new[] { "A", "B" }, mgr.DictByClassCodeLSTA.Keys);
            Assert.Equal(new[] { "P3" }, mgr.DictByClassCodeLSTA["B"].Single().Value.Select(x => x.id));

            mgr.OrderLSTAPieceItems(ItemDataOrderType.ORDER_ITEM, ItemDataOrderType.ORDER_UTIL, ItemDataOrderType.ORDER_LEN_CRE, 12, FPReaderType.FPPRO200);
            Assert.Equal(new[] { key + "2" }, mgr.DictByUseLSTA["2"].Keys);
        }

        [Fact]
        public void OrdersOptaBarsAndCountsCuttingCycles()
        {
            WriteJob();
            var mgr = Load();

            // Under class grouping, the key gains the class "A" in front. There are two bars, each
            // ordered by decreasing length.
            mgr.OrderOPTAPieceItems(ItemDataOrderType.ORDER_CLASS, ItemDataOrderType.ORDER_CODE, ItemDataOrderType.ORDER_LEN_DEC, 12, FPReaderType.OPT_READER);
            var bars = mgr.DictByClassCodeOPTA["A"]["A" + _serie + "P100" + Ral + Ral];
            Assert.Equal(2, bars.Count);
            Assert.Equal(new[] { "O0b", "O0a" }, bars.First().Value.Select(x => x.id));
            // bar 1: 2 pieces x Multiply 2, bar 2: 2 pieces x 1
            Assert.Equal(6, mgr.GetOptCycleCuts());

            mgr.OrderOPTAPieceItems(ItemDataOrderType.ORDER_ITEM, ItemDataOrderType.ORDER_UTIL, ItemDataOrderType.ORDER_LEN_CRE, 12, FPReaderType.OPT_READER);
            Assert.Equal(2, mgr.DictByUseOPTA[_serie + "P100" + Ral + Ral].Count);
        }

        [Fact]
        public void SavesEditedItemsAndReloadsThem()
        {
            WriteJob();
            // Temp files left longer by a save cut short are written over, not appended to.
            byte[] lst = File.ReadAllBytes(P(".LST")), opt = File.ReadAllBytes(P(".OPT"));
            // Each temp file is the real file plus its body again (after the 17-byte version text,
            // or after the OPT header), so it is longer than what the save writes. If the save
            // added to it, the reload counts of 4 would grow.
            File.WriteAllBytes(P(".LST.tmp"), lst.Concat(lst.Skip(17)).ToArray());
            File.WriteAllBytes(P(".OPT.tmp"), opt.Concat(opt.Skip(System.Runtime.InteropServices.Marshal.SizeOf(typeof(OPT_HEADER_LD)))).ToArray());
            var mgr = Load();
            // Three edits: slot 12 of the first LST piece, the code of the first OPT entry and the
            // first fitting's Multiply. Only those three lists are flagged for saving.
            mgr.FpProDataList.First(x => x.readerType == FPReaderType.LST_READER).Values[12] = 850;
            mgr.FpProDataList.First(x => x.readerType == FPReaderType.OPT_READER).code = "P200";
            mgr.FpProDataList.First(x => x.readerType == FPReaderType.rFit_Machine).FMultiply = 7;
            mgr.SaveLSTA = mgr.SaveOPTA = mgr.SaveFIT = true;
            mgr.WriteAllItems();
            // Polls for the fitting backup every 100 ms, at most 100 times (about 10 s), before
            // reloading.
            for (int i = 0; i < 100 && !File.Exists(P(".FIT.bck")); i++)
                Thread.Sleep(100);

            mgr = Load();
            Assert.Equal(850, mgr.FpProDataList.First(x => x.readerType == FPReaderType.LST_READER).Values[12]);
            Assert.Equal(new[] { "P200", "P100", "P100", "P100" }, mgr.FpProDataList.Where(x => x.readerType == FPReaderType.OPT_READER).Select(x => x.code));
            Assert.Equal(new[] { 7.0, 2.5 }, mgr.FpProDataList.Where(x => x.readerType == FPReaderType.rFit_Machine).Select(x => x.FMultiply));
            Assert.Equal(4, mgr.FpProDataList.Count(x => x.readerType == FPReaderType.LST_READER || x.readerType == FPReaderType.READER_FP3_PANNELLO));
            Assert.Equal(88.25, mgr.OPTHeaderData.PercUsed);
            // Backups of the arc and OPA files are expected too, although neither list was edited.
            Assert.True(File.Exists(P(".LSA.bck")) && File.Exists(P(".OPA.bck")));
        }

        [Fact]
        public void FiltersFittingsAndPiecesByLayer()
        {
            WriteJob();
            string xml = P(".xml");
            // Item 1's outer opening holds fitting F1 (qty 1.000) and piece P2. A nested opening
            // on layer 1_2 holds F2 with qty 3.000 and length 40.
            File.WriteAllText(xml, "<lot><job><item><label>1</label><opening>" +
                "<fitting><brand>B</brand><series>S</series><code>F1</code><description>Hinge F1</description><class>CL</class>" +
                "<category>CAT</category><qty>1.000</qty><treatment><tr_type>RAL</tr_type><code>9010</code><color_descr/></treatment></fitting>" +
                "<pieces><piece><classic_id>P2</classic_id></piece></pieces>" +
                "<opening layer_ref=\"1_2\"><fitting><brand>B</brand><series>S</series><code>F2</code><description>Hinge F2</description>" +
                "<class>CL</class><category>CAT</category><qty>3.000</qty><length>40</length>" +
                "<treatment><tr_type>RAL</tr_type><code>9010</code><color_descr/></treatment></fitting></opening>" +
                "</opening></item></job></lot>");
            var mgr = Load();

            // The suffix "_0" selects the outer opening, "_2" the layer 1_2 opening. For F1 the
            // expected quantity is 2, against qty 1.000 in the XML.
            var fit0 = mgr.GetFitListFromLayer(xml, "1", "_0").Single();
            Assert.Equal("F1", fit0.code);
            Assert.Equal(2, fit0.quantity);
            var fit2 = mgr.GetFitListFromLayer(xml, "1", "_2").Single();
            Assert.Equal(3, fit2.quantity);
            Assert.Equal(40, fit2.length);
            Assert.Equal("P2", mgr.GetPieceListFromLayer(xml, "1", "_0").Single().id);

            // Item 3's layers 1_2 and 1_3 give "2" and "3", with opening "1". Item 1's only record
            // has an empty layer, so its list is empty.
            Assert.Equal(new[] { "2", "3" }, mgr.GetLayersList(3));
            Assert.Equal(new[] { "1" }, mgr.GetOpeningMLList(3));
            Assert.Equal(new[] { "1_3" }, mgr.GetMLayersList(3, "OLD1_3"));
            Assert.Empty(mgr.GetLayersList(1));
        }

        [Fact]
        public void LayerListsLeaveTheLoadedEntriesAsRead()
        {
            WriteJob();
            string xml = P(".xml");
            string fit = "<fitting><brand>B</brand><series>S</series><code>F2</code><description>Hinge F2</description><class>CL</class><category>CAT</category>" +
                "<qty>{0}</qty>{1}<treatment><tr_type>RAL</tr_type><code>9010</code><color_descr/></treatment></fitting>";
            // Two F2 fittings on layer 1_2: qty 3 with length 40, and qty 1 with no length
            // element.
            File.WriteAllText(xml, "<lot><job><item><label>1</label><opening><pieces><piece><classic_id>P2</classic_id></piece></pieces>" +
                "<opening layer_ref=\"1_2\">" + string.Format(fit, "3.000", "<length>40</length>") + string.Format(fit, "1.000", "") + "</opening></opening></item></job></lot>");
            var mgr = Load();
            // The loaded P2 is changed first, so the checks below can tell whether the layer reads
            // alter the loaded entries.
            mgr.FpProDataList.Single(x => x.id == "P2").quantity = 2;

            var fits = mgr.GetFitListFromLayer(xml, "1", "_2");
            // The fitting without a length element comes back with 12, the same length as the
            // loaded F2.
            Assert.Equal(new[] { 3, 1 }, fits.Select(x => x.quantity));
            Assert.Equal(new[] { 40.0, 12.0 }, fits.Select(x => x.length));
            Assert.Equal(1, mgr.GetPieceListFromLayer(xml, "1", "_0").Single().quantity);
            var loaded = mgr.FpProDataList.Single(x => x.readerType == FPReaderType.rFit_Machine && x.code == "F2");
            Assert.Equal(new[] { 2.0, 12.0 }, new[] { loaded.quantity, loaded.length });
            Assert.Equal(2, mgr.FpProDataList.Single(x => x.id == "P2").quantity);
        }

        [Fact]
        public void MissingFilesLoadNothingAndMissingTempFolderFails()
        {
            // With no job files at all, the load still succeeds and every list is empty.
            var mgr = Load();
            Assert.Empty(mgr.FpProDataList);
            Assert.Empty(mgr.JobItemsList);

            WriteJob();
            // With the tmp folder gone and an empty bitmap folder passed with the default load
            // mode, the constructor is expected to report failure and load no items.
            Directory.Delete(Path.Combine(_dir, "tmp"), true);
            bool ok;
            mgr = new FppFileManagerClass(_jobs, _job, "", out ok);
            Assert.False(ok);
            Assert.Empty(mgr.JobItemsList);
        }

        [Fact]
        public void ArchivedJobIsReadFromTheYearFolder()
        {
            WriteJob();
            // The job folder is moved under archive/<year> and a statocommesse row records that
            // year. The counts after loading must equal those of the unarchived job.
            Directory.CreateDirectory(Path.Combine(_dir, "archive", "2023"));
            Directory.Move(Path.Combine(_jobs, _job), Path.Combine(_dir, "archive", "2023", _job));
            DalTests.Sql("INSERT INTO statocommesse (NomeCommessa, AnnoArchiviazione) VALUES (@p0, 2023)", _job);
            var mgr = Load();
            Assert.Equal(4, mgr.FpProDataList.Count(x => x.readerType == FPReaderType.LST_READER || x.readerType == FPReaderType.READER_FP3_PANNELLO));
            Assert.Equal(new[] { 2, 1, 0 }, mgr.JobItemsList.Select(x => x.LSTList.Count));
            Assert.Equal(2, mgr.VarItemsList.Count);
        }

        [Fact]
        public void NewIdIsFormattedWithEveryLeadingCharacter()
        {
            // Nineteen digits in; the first seventeen come out grouped 2-4-2-8-1 with dots,
            // keeping the leading zero, and the trailing "78" is not in the result.
            Assert.Equal("01.2345.67.89012345.6", FppUtilities.FppUtility.ConvertNewId("0123456789012345678"));
        }
    }
}
