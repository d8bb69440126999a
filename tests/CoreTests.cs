/*
 * Tests the INI settings classes, the .dlj job-file readers, the NC list, per-piece layer marks,
 * item geometry, the form translator and the numeric text box against files written into a fresh
 * temp folder. The constructor writes FP_PRO.INI and DLKIT.INI there and makes that folder the
 * current directory, and Dispose puts the old one back. ItemBytes and WriteJob build .dlj files
 * byte by byte for a chosen format version, and WriteNcl adds a matching NC list. Reading tests
 * first point FPProJidReader at the folder through SetJobPath.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DorraLor.Core.FPPro;
using DorraLor.Core.FPPro.Jid;
using DorraLor.Core.Forms;
using DorraLor.Core.Globalization;
using DorraLor.DLKData;
using DorraLor.FPPro.Dlj;
using Xunit;
using static Tests.TestSetup;

namespace Tests
{
    public class CoreTests : IDisposable
    {
        private readonly string _dir;
        private readonly string _oldDir;

        // FPProIni and DLKitIni use FP_PRO.INI / DLKIT.INI of the current directory (no per-user copy
        // exists here), so each test works in a temp folder holding both files.
        public CoreTests()
        {
            // The Guid gives each test instance its own folder, so tests that all write a job
            // named JOB1 never see each other's files.
            _dir = Path.Combine(Path.GetTempPath(), "core" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            // The MYSQL block, with its padded DB_NAME and empty DB_USER, and the two
            // JOB_SHOW_SECTIONS values are the cases the first test checks; JOB_PATH points back
            // at this folder and is read back as is.
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"),
                "[SYSTEM]\nJOB_PATH=" + _dir + "\nCONN_STR_FP_PRO=1\nDB_USER=sysuser\n" +
                "[GENERAL]\nGASKETS_CORRECTION=1.5\nJOB_SHOW_SECTIONS=YES\nJOB_SHOW_SECTIONS2=yes\n" +
                "[MYSQL]\nDB_NAME = fppro \nDB_USER=\n");
            // The password is stored as Encrypt writes it, so reading it back as plain text shows
            // that DLKitIni.Decrypt reverses that encoding; BACKUP=3 days is expected to read as
            // the number 3.
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"),
                "[msadbdatamanager]\nPASSWORD=" + Encrypt(7, "s3cret") + "\nRESTORE=true\nBACKUP=3 days\n" +
                "[DLKITDRIVER]\nIMPORTLEVEL=full\nLOGLEVEL=Warning\n");
            _oldDir = Environment.CurrentDirectory;
            // Changed only after the old directory is saved, so Dispose can restore it; the
            // setting is process-wide, not per test.
            Environment.CurrentDirectory = _dir;
            // NcListManager is used only through static calls, so Free runs here and again in
            // Dispose, around each test.
            NcListManager.Free();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
            NcListManager.Free();
        }

        // Inverse of DLKitIni.Decrypt: key byte first, then each byte XOR the running key.
        private static string Encrypt(byte key, string text)
        {
            byte[] plain = Encoding.ASCII.GetBytes(text);
            // One extra byte in front holds the starting key, which a decoder needs before it can
            // undo the first character.
            byte[] buffer = new byte[plain.Length + 1];
            buffer[0] = key;
            for (int i = 0; i < plain.Length; i++)
            {
                buffer[i + 1] = (byte)(plain[i] ^ key);
                // Example: Encrypt(7, "s3") gives the bytes 7, 's' XOR 7 and '3' XOR 8, then
                // Base64. The key steps modulo 255, so after 254 it wraps to 0 and never takes the
                // value 255.
                key = (byte)((key + 1) % 255);
            }
            return Convert.ToBase64String(buffer);
        }

        [Fact]
        public void IniFilesReadSectionsDefaultsAndPassword()
        {
            Assert.Equal(_dir, FPProIni.System.JobPath);
            Assert.Equal(1, FPProIni.System.DbType);
            Assert.Equal("fppro", FPProIni.MySql.Db_Name);       // key asked as "DB_NAME ", value trimmed
            Assert.Equal("sysuser", FPProIni.MySql.Db_User);     // empty in MYSQL: falls back to SYSTEM
            Assert.Equal("NO", FPProIni.Print.AutoPrint);        // missing key: default
            Assert.Equal(1.5, FPProIni.General.GasketsCorrection);
            Assert.True(FPProIni.General.ShowSections1);
            Assert.False(FPProIni.General.ShowSections2);        // only "YES" is true

            Assert.Equal("s3cret", DLKitIni.MSADBDataManager.Password);
            Assert.True(DLKitIni.MSADBDataManager.Restore);
            Assert.Equal(3, DLKitIni.MSADBDataManager.Backup);
            Assert.Equal(JobImportType.Full, DLKitIni.Driver.ImportLevel);
            Assert.Equal(SourceLevels.Warning, DLKitIni.Driver.LogLevel);
            // No ENABLED key is written under DLKITDRIVER, so false here is the value for a
            // missing key.
            Assert.False(DLKitIni.Driver.Enabled);
            // An empty input is expected to give an empty string, not an error from the missing
            // key byte.
            Assert.Equal(string.Empty, DLKitIni.Decrypt(""));
        }

        [Fact]
        public void IniWriteKeepsOtherKeysAndReadsBack()
        {
            // Each setter must persist its value: the reads that follow go through the same
            // properties, and the JobPath check shows that writing TmpPath left the other SYSTEM
            // keys in place.
            FPProIni.System.TmpPath = "/tmp/x";
            FPProIni.General.GasketsCorrection = 2.25;
            DLKitIni.Driver.ImportLevel = JobImportType.Quality;

            Assert.Equal("/tmp/x", FPProIni.System.TmpPath);
            Assert.Equal(2.25, FPProIni.General.GasketsCorrection);
            // A negative value must round-trip too, so the sign is written and read back with the
            // double.
            FPProIni.General.GasketsCorrection = -0.5;
            Assert.Equal(-0.5, FPProIni.General.GasketsCorrection);
            Assert.Equal(JobImportType.Quality, DLKitIni.Driver.ImportLevel);
            Assert.Equal(_dir, FPProIni.System.JobPath);
            // The enum must be stored in the file itself by its upper-case name, not only kept in
            // memory.
            Assert.Contains("IMPORTLEVEL=QUALITY", File.ReadAllText(Path.Combine(_dir, "DLKIT.INI")));
        }

        // --- .dlj writer (layout read by FPProJidReader: 272-byte header, 255-byte item header,
        // outline, pieces with the v>=5 extended header) ---
        private class Piece
        {
            /// <summary>
            /// One piece record as ItemBytes writes it. Pts holds x,y pairs, so its length must be
            /// even. Node and OldId are written only for version 5 and up, and Layer only above 5.
            /// </summary>
            public ushort Type; public short Id; public string Code, OldId, Layer; public int Node;
            public double[] Pts;
        }

        /// <summary>
        /// Builds one item record: a 255-byte header of body size, a flag byte, a 100-character
        /// name, piece count, the outline's extent 100 by 50, the outline point count 4, id, label,
        /// a C-prefixed code and 95 padding bytes, followed by the body. The body goes into its own
        /// stream first because the header opens with its length, and that length is what lets a
        /// reader skip to the next item.
        /// </summary>
        private static byte[] ItemBytes(short id, string label, int version, params Piece[] pieces)
        {
            var body = new MemoryStream();
            var bw = new BinaryWriter(body);
            // Outline of the item: corners (0,0), (100,0), (100,50) and (0,50) as x,y doubles, so
            // the third vertex has y 50.
            foreach (double v in new double[] { 0, 0, 100, 0, 100, 50, 0, 50 }) bw.Write(v);
            foreach (Piece p in pieces)
            {
                // Piece header: type, point count (Pts.Length / 2, so ProfileA's six doubles give
                // 3 points), id and a 20-character code.
                bw.Write(p.Type); bw.Write((ushort)(p.Pts.Length / 2)); bw.Write(p.Id); Str(bw, p.Code, 20);
                // With a base of 26 bytes, versions below 5 add 6 zero bytes for a 32-byte piece
                // header. Version 5 adds node, old id and 2 padding bytes for 50, and version 6
                // adds a 10-character layer for 60.
                if (version < 5) bw.Write(new byte[6]);
                else
                {
                    bw.Write(p.Node); Str(bw, p.OldId, 18);
                    if (version > 5) Str(bw, p.Layer, 10);
                    bw.Write(new byte[2]);
                }
                foreach (double v in p.Pts) bw.Write(v);
            }
            // Flushed so every written byte is in the stream before its length and contents are
            // taken.
            bw.Flush();
            var item = new MemoryStream();
            var w = new BinaryWriter(item);
            // Header layout, as far as the reader needs it: the body length comes first so the
            // next item can be found, and the piece count must match the pieces written into the
            // body.
            w.Write((uint)body.Length); w.Write((byte)1); Str(w, "item " + id, 100);
            w.Write((ushort)pieces.Length); w.Write(100.0); w.Write(50.0); w.Write((short)4); w.Write(id);
            Str(w, label, 20); Str(w, "C" + id, 13); w.Write(new byte[95]);
            w.Write(body.ToArray());
            w.Flush();
            return item.ToArray();
        }

        private void WriteJob(string job, int version, params byte[][] items)
        {
            Directory.CreateDirectory(Path.Combine(_dir, job));
            using (var w = new BinaryWriter(File.Create(Path.Combine(_dir, job, job + ".dlj"))))
            {
                // The version tag padded to 17 bytes, the 2-byte item count and 253 zero bytes
                // make the 272-byte job header. For version 6 the tag is "DLJ 0006".
                Str(w, "DLJ " + version.ToString("D4"), 17);
                w.Write((ushort)items.Length);
                w.Write(new byte[253]);
                // Items follow back to back in the given order; only each header's body length
                // separates them.
                foreach (byte[] item in items) w.Write(item);
            }
        }

        /// <summary>
        /// The old ids of ProfileA and ProfileB begin with 00112345 and 00112346, the ITEM values
        /// of the first two WriteNcl rows. Glass has an empty old id and layer 2_1.
        /// </summary>
        private static readonly Piece ProfileA = new Piece { Type = 0, Id = 1, Code = "000100010001", OldId = "00112345X", Layer = "1_2", Node = 7, Pts = new double[] { 0, 0, 100, 0, 100, 10 } };
        /// <summary>
        /// ProfileB carries an empty layer, which the multilayer test expects to come back marked
        /// "-*".
        /// </summary>
        private static readonly Piece ProfileB = new Piece { Type = 0, Id = 2, Code = "000100010002", OldId = "00112346Y", Layer = "", Node = 8, Pts = new double[] { 0, 40, 100, 40 } };
        private static readonly Piece Glass = new Piece { Type = 1, Id = 3, Code = "000100010003", OldId = "", Layer = "2_1", Node = 0, Pts = new double[] { 10, 10, 90, 10, 90, 40, 10, 40 } };

        [Fact]
        public void DljJobReadsItemsPiecesVerticesAndLayers()
        {
            // Item 1 holds both profiles and item 2 the glass, all at version 6, so every piece
            // has a layer field.
            WriteJob("JOB1", 6, ItemBytes(1, "W1", 6, ProfileA, ProfileB), ItemBytes(2, "W2", 6, Glass));
            FPProJidReader.SetJobPath(_dir);

            FPProJidItemData[] items = FPProJidReader.GetItemsData("JOB1");
            Assert.Equal(2, items.Length);
            Assert.Equal("W1", items[0].label);
            Assert.Equal(4, items[0].vertix.Length);
            Assert.Equal(50.0, items[0].vertix[2].y);
            Assert.Equal(2, items[0].pieces.Length);
            Assert.Equal("000100010002", items[0].pieces[1].code);
            Assert.Equal(7, items[0].pieces[0].nodeCode);
            Assert.Equal("1_2", items[0].pieces[0].layerRef);
            Assert.Equal(100.0, items[0].pieces[0].vertix[2].x);

            // The second item is found by skipping the first through its data size.
            FPProJidPieceData[] glass = FPProJidReader.GetItemPieces("JOB1", 2);
            Assert.Single(glass);
            Assert.Equal((ushort)1, glass[0].type);
            Assert.Equal("2_1", glass[0].layerRef);
            // An item id absent from the file and a job with no folder both give null rather than
            // throwing.
            Assert.Null(FPProJidReader.GetItemPieces("JOB1", 9));
            Assert.Null(FPProJidReader.GetItemPieces("NOJOB", 1));
            // Version 6 passes this check; OlderDljHasNoLayerMarks shows that version 5 does not.
            Assert.True(FPProJidReader.IsDLJVersionOk("JOB1"));

            var dlj = new DljReader(Path.Combine(_dir, "JOB1", "JOB1.dlj"));
            Assert.Equal(6, dlj.Version);
            Assert.Equal("W2", dlj.Items[1].Label);
            Assert.Equal("000100010001", dlj.Items[0].Pieces[0].BarCode);
            // Points[1][1] is expected at y 40, a value in item 1 only among ProfileB's points. So
            // Points is indexed by piece and does not include the outline.
            Assert.Equal(40.0, dlj.Items[0].Points[1][1].Y);
        }

        [Fact]
        public void OlderDljHasNoLayerMarks()
        {
            // Version 5 writes node and old id but no layer; version 4 writes neither, only 6
            // padding bytes.
            WriteJob("JOB5", 5, ItemBytes(1, "W1", 5, ProfileA, Glass));
            WriteJob("JOB4", 4, ItemBytes(1, "W1", 4, ProfileA));
            FPProJidReader.SetJobPath(_dir);

            FPProJidPieceData[] v5 = FPProJidReader.GetItemPieces("JOB5", 1);
            Assert.Equal(2, v5.Length);
            Assert.Equal("00112345X", v5[0].oldIdCode);
            Assert.Equal("", v5[0].layerRef);
            // Glass, read after ProfileA, still yields its four vertices, so the reader stepped
            // over the 50-byte version 5 header correctly.
            Assert.Equal(4, v5[1].vertix.Length);
            Assert.False(FPProJidReader.IsDLJVersionOk("JOB5"));

            FPProJidPieceData[] v4 = FPProJidReader.GetItemPieces("JOB4", 1);
            Assert.Equal(0, v4[0].nodeCode);
            Assert.Equal("", v4[0].oldIdCode);
            // ProfileA's third point (100,10) is still found after the shorter version 4 header,
            // and the absent node and old id come back as 0 and empty.
            Assert.Equal(10.0, v4[0].vertix[2].y);
        }

        private void WriteNcl(string job)
        {
            // A header line plus three rows of ITEM, NEW, COMP, DXF and T. The first two ITEM
            // values are the old-id prefixes of ProfileA and ProfileB, and the third starts with
            // 002.
            File.WriteAllText(Path.Combine(_dir, job, job + ".NCL"),
                "ITEM,NEW,COMP,DXF,T\n" +
                "00112345,NEWA,0000077,PRF001XX,P\n" +
                "00112346,NEWB,0000078,PRF002XX,P\n" +
                "00212347,NEWC,0000079,PRF003XX,G\n");
        }

        [Fact]
        public void NcListParsesLinesAndFindsByCode()
        {
            WriteJob("JOB1", 6, ItemBytes(1, "W1", 6, ProfileA));
            WriteNcl("JOB1");
            FPProJidReader.SetJobPath(_dir);

            List<NcList> all = NcListManager.GetNcList("JOB1");
            Assert.Equal(3, all.Count);                          // header line skipped
            // CompressedCode joins the first three characters of ITEM to COMP with a dot, so
            // 00112345 and 0000077 give 001.0000077. DxFCode keeps the first six characters of
            // PRF001XX.
            Assert.Equal("001.0000077", all[0].CompressedCode);
            Assert.Equal("PRF001", all[0].DxFCode);
            Assert.Equal("NEWA", all[0].CodeNew);
            Assert.Equal("G", all[2].TreeType);
            // Only the third row's ITEM starts with 002, the item id 2 in its first three
            // characters.
            Assert.Single(NcListManager.GetNcListFromItemId("JOB1", 2));
            Assert.Equal("NEWB", NcListManager.GetListFromNC("JOB1", "00112346ZZ")[0].CodeNew);
            Assert.Empty(NcListManager.GetListFromNC("JOB1", "00112346"));   // 8 characters: no match
            Assert.Single(NcListManager.GetLineFromNcAndCodeDxf("JOB1", "00112345X", "PRF001"));
            // A job with no NCL file throws FileNotFoundException instead of returning an empty
            // list.
            Assert.Throws<FileNotFoundException>(() => NcListManager.GetLineFromNcAndCodeDxf("NOJOB", "00112345X", "PRF001"));
            Assert.Equal(3, all.Count);                          // a failed load keeps the earlier list
            Assert.Throws<FileNotFoundException>(() => NcListManager.GetNcList("NOJOB"));
            Assert.Throws<FileNotFoundException>(() => NcListManager.GetNcList("NOJOB"));   // not JOB1's list
        }

        [Fact]
        public void MultilayerDataAppendsLayerMarksOfMatchingPieces()
        {
            WriteJob("JOB1", 6, ItemBytes(1, "W1", 6, ProfileA, ProfileB));
            WriteNcl("JOB1");
            FPProJidReader.SetJobPath(_dir);
            // a gets ProfileA's layer 1_2 with * appended. Its id starts with 001.0000077 and its
            // code is PRF001, matching NC row 1. That row's ITEM, 00112345, begins ProfileA's old
            // id. b reaches ProfileB the same way through row 2.
            var a = new FPProItemData { id = "001.0000077.1", code = "PRF001" };
            var b = new FPProItemData { id = "001.0000078", code = "PRF002" };
            // shortId is too short to hold a full compressed code, and no NC row has DXF PRF009,
            // so both items keep an empty LayerRef.
            var shortId = new FPProItemData { id = "001.00000", code = "PRF001" };
            var otherCode = new FPProItemData { id = "001.0000077", code = "PRF009" };
            var list = new List<FPProItemData> { a, b, shortId, otherCode };

            FPProJidReader.SetMultilayerData("JOB1", 1, ref list);

            Assert.Equal("1_2*", a.LayerRef);
            Assert.Equal("-*", b.LayerRef);                      // matched piece without a mark
            Assert.Equal("", shortId.LayerRef);
            Assert.Equal("", otherCode.LayerRef);
            // A missing job throws a plain Exception; Assert.Throws requires that exact type, not
            // a subclass.
            Assert.Throws<Exception>(() => FPProJidReader.SetMultilayerData("NOJOB", 1, ref list));
        }

        [Fact]
        public void ItemGeometryWithNoPieceSelectedDrawsWithoutHighlight()
        {
            // The piece's old id and the item id share their first nine characters and differ only
            // in the last two.
            var coded = new Piece { Type = 0, Id = 4, Code = "000100010004", OldId = "001123459XY", Layer = "", Node = 9, Pts = new double[] { 0, 0, 100, 0, 100, 10 } };
            WriteJob("JOB1", 6, ItemBytes(1, "W1", 6, coded));
            WriteNcl("JOB1");
            FPProJidReader.SetJobPath(_dir);
            var items = new List<FPProItemData> { new FPProItemData { id = "001123459AB", code = "PRF001" } };
            var types = new List<DorraLor.Core.FPPro.JobType>();

            // null and the empty string are both tried as the selected piece, and each must be
            // treated as no selection.
            foreach (string none in new[] { null, "" })
            {
                List<System.Drawing.Drawing2D.GraphicsPath> all = FPProJidReader.GetAllItemsGeometry("JOB1", 1, items, ref types, none);
                Assert.NotEqual(0, all[0].PointCount);          // the piece is drawn
                Assert.Equal(0, all[1].PointCount);             // nothing highlighted
                // SaveJobItemAll takes the same inputs and must also return an empty second,
                // highlight path.
                Assert.Equal(0, FPProJidReader.SaveJobItemAll("JOB1", 1, items, none, "")[1].PointCount);
            }
        }

        [Fact]
        public void TranslatorTranslatesFormTexts()
        {
            string file = Path.Combine(_dir, "lang.txt");
            // Lines are KEY=value. The ';' line and the line without '=' must not stop loading,
            // and %who% is a placeholder filled from an Argument.
            File.WriteAllText(file, "; comment\nFRM_Title=Titolo\nFRM_OK=Conferma\nFRM_Name=Nome\nFRM_Col=Colonna\nbad line\nMSG_Hi=Ciao %who%!\n");
            var tr = new FENLERENTranslator(file);
            using (var form = new Form { Text = "Title" })
            {
                var panel = new Panel();
                var label = new Label { Text = "Name" };
                var untranslated = new Button { Text = "Cancel" };
                panel.Controls.Add(label);
                form.Controls.Add(panel);
                form.Controls.Add(new Button { Text = "OK" });
                form.Controls.Add(untranslated);
                var list = new ListView();
                list.Columns.Add("Col");
                form.Controls.Add(list);

                // The key is the prefix plus the control's current text, so Title looks up
                // FRM_Title. With true the label nested in the panel is reached. Cancel has no
                // FRM_Cancel key and keeps its text. Column headers are handled by the separate
                // Run call on the list.
                tr.Run("FRM_", form, true);
                tr.Run("FRM_", list);

                Assert.Equal("Titolo", form.Text);
                Assert.Equal("Nome", label.Text);
                Assert.Equal("Cancel", untranslated.Text);
                Assert.Equal("Colonna", list.Columns[0].Text);
            }
            // Load registers the translator under a shared name; Unload at the end keeps it from
            // reaching other tests.
            FENLERENTranslator.Load("core", tr);
            Assert.Equal("Ciao Anna!", FENLERENTranslator.Translate("core", "MSG_Hi", new FENLERENTranslator.Argument("who", "Anna")));
            // The line without '=' gives no key, so asking for it returns an empty string.
            Assert.Equal(string.Empty, FENLERENTranslator.Translate("core", "bad line"));
            FENLERENTranslator.Unload("core");
        }

        private class Box : NumericTextBox
        {
            /// <summary>
            /// Calls the protected OnKeyPress directly; Handled set to true means the box rejected
            /// the character.
            /// </summary>
            public bool Refuses(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return e.Handled;
            }
        }

        [Fact]
        public void NumericTextBoxAcceptsDigitsRefusesLetters()
        {
            using (var box = new Box())
            {
                Assert.False(box.Refuses('7'));
                Assert.False(box.Refuses('\b'));
                // The negative sign and the group separator come from the current culture, so the
                // expectations hold on any machine culture.
                Assert.False(box.Refuses(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0]));
                Assert.True(box.Refuses('a'));
                box.Text = "42";
                Assert.Equal(42, box.IntValue);
                box.Text = "1" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator + "000";
                Assert.Equal(1000, box.IntValue);
                Assert.Equal(1000u, box.UIntValue);
                box.Text = "-5";
                // -5 is a valid number but not an unsigned one, and reading it as such throws
                // OverflowException.
                Assert.Throws<OverflowException>(() => box.UIntValue);
            }
        }
    }
}
