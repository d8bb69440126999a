/*
 * Tests ConfigRead's static settings as they live in fpreport.cfg inside the temp folder. The
 * tests cover the defaults copied on first start, setters writing through to the file, restore
 * from the backup, and an older file merged up to the current version by config.ver entries. They
 * also check that Template fills the first-page and default-page headers from database rows that
 * NewJob inserts. The Texts helper flattens a render tree into its strings, and the
 * standard-report tests use it too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpReport;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using Xunit;
using static Tests.DalTests;

namespace Tests
{
    /// <summary>
    /// The report program's classes that take no WPF type, under Mono: fpreport.cfg read, saved and
    /// merged (ConfigRead), the .frpx template filling the page headers.
    /// Each test works in a temp folder holding FP_PRO.INI, the language file, the program's
    /// fpreport/ folder (its START_PATH) and the per-user folder (XDG_CONFIG_HOME), with its own
    /// rows in the MariaDB of DalTests.
    /// </summary>
    public class FpReportTests : FpReportStartPath
    {
        /// <summary>
        /// "R" plus ten hex digits of a new GUID, so the rows and job names of separate runs differ
        /// in the shared database.
        /// </summary>
        private readonly string _job = "R" + Guid.NewGuid().ToString("N").Substring(0, 10);

        public FpReportTests()
            : base("rep", "TMP_PATH=~/tmp\nDXF_PATH=~/dxf\n", "SHOW_BARCODE=NO\n", "[ORDER]\nSHOW_ORDER_PRICE=YES\n")
        {
        }

        /// <summary>A job with its customer and site, and the firm's data, as the page headers show them.</summary>
        private void NewJob()
        {
            // The providers must be registered before any Sql call below can open a connection.
            RegisterProviders(true);
            // The firm name carries the job name, so the header check can match this insert's text
            // rather than another run's.
            Sql("INSERT INTO FirmInfo (RagSoc, Indirizzo, Descr1, AltreInfo) VALUES (@p0, 'Via Roma 1', 'Serramenti', '')", "Ditta " + _job);
            // The value Sql returns is passed below as IDCliente, linking the order to this
            // customer.
            int cli = Sql("INSERT INTO Clienti (RagSoc, Codice) VALUES ('Rossi Srl', 'C01')");
            int site = Sql("INSERT INTO Fp_codtabindirizzi (RagSoc, Citta) VALUES ('Cantiere Nord', 'Milano')");
            // @p0 is used for both name columns, so the order name and the job name are the same.
            int sc = Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine, Utente, Ordine) VALUES (@p0, @p0, 'anna', 1)", _job);
            // Links the job's order to the customer and site above; the header joins their names
            // as "Rossi Srl/Cantiere Nord".
            Sql("INSERT INTO CommesseInOrdine (IDStatoCommesse, IDCliente, IDCantiere, DataConsegna) VALUES (@p0, @p1, @p2, '2024-05-17')", sc, cli, site);
            // CurrentJob is static; the header's job and description cells read these two values.
            CurrentJob.JobName = _job;
            CurrentJob.Description = "Finestre";
        }

        /// <summary>
        /// Each Single throws on zero or several matches, so a missing or duplicated page, section
        /// or property fails the test. Descendants reaches properties nested in a TABLE under the
        /// section.
        /// </summary>
        private static string Property(XDocument cfg, string page, string section, string name)
        {
            return cfg.Descendants("PAGE").Single(p => (string)p.Attribute("Name") == page).Elements("SECTION")
                      .Single(x => (string)x.Attribute("Name") == section).Descendants("PROPERTY")
                      .Single(x => (string)x.Attribute("Name") == name).Attribute("Value").Value;
        }

        [Fact]
        public void FirstStartCopiesTheDefaultSettingsWhichAreReadSavedAndRestored()
        {
            // With no user file yet, this call creates fpreport.cfg and the ver23 marker checked
            // next.
            ConfigRead.CheckConfigFileCompatibility();
            Assert.True(File.Exists(Path.Combine(_dir, "fpreport.cfg")));
            Assert.True(File.Exists(Path.Combine(_dir, "user/DorraLor/FP_PRO/ver23")));

            // These values are the shipped defaults, read back from the copied file.
            Assert.Equal(1, ConfigRead.GetLogLevel());
            Assert.False(ConfigRead.GetIsAutoPreview());
            Assert.Equal(8, ConfigRead.ReadPageDrawOpt("RENDERFITTINGSLIST", "PAGEOPTIONS").pageFontSize);
            // Column titles are compared in order, so a reordered default table fails the test.
            Assert.Equal(new[] { "PEZZO", "NUMERO_3", "MISURA", "QT", "ANGOLO", "VOCE_2", "PESO", "ID_CODICE_MAGAZZINO" },
                         ConfigRead.ReadColDataCUTL("RENDEROPTCUTTINGLIST", "CUTLISTTABLE").Select(c => c.title));
            Assert.True(ConfigRead.GetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE"));

            // Each setter saves to fpreport.cfg, as the reload and check at 174-175 show.
            ConfigRead.SetIsAutoPreview(true);
            ConfigRead.SetCheckedPage("RENDERGLASSLIST", true);
            ConfigRead.SetRMTableType(2);
            ConfigRead.SetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE", false);
            Assert.True(ConfigRead.GetIsAutoPreview());
            Assert.True(ConfigRead.GetCheckedPage("RENDERGLASSLIST"));
            // A page never set keeps its default unchecked state.
            Assert.False(ConfigRead.GetCheckedPage("RENDERPANNLIST"));
            Assert.Equal(2, ConfigRead.GetRMTableType());
            XDocument saved = XDocument.Load(Path.Combine(_dir, "fpreport.cfg"));
            Assert.Equal("false", Property(saved, "RENDERDBFORNITORE", "PAGECHECKS", "CheckDBORDINEFORNITORE"));

            // "Restore default settings": the backup the build ships, set up in the per-user folder as the README says.
            File.Copy(Path.Combine(Bin, "fpreport._cfg"), Path.Combine(_dir, "user/DorraLor/FP_PRO/fpreport._cfg"));
            // The restore reads the backup copied into the per-user folder, which puts AutoPreview
            // and the check back to their defaults.
            ConfigRead.RestoreBackupFile();
            Assert.False(ConfigRead.GetIsAutoPreview());
            Assert.True(ConfigRead.GetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE"));

            // Once the marker of this settings version exists, the user's file is left alone.
            File.WriteAllText(Path.Combine(_dir, "fpreport.cfg"), "<CONFIG><GENERAL><PROPERTY Name=\"LogLevel\" Value=\"3\" /></GENERAL></CONFIG>");
            // The marker already exists, so this call keeps the hand-written file and LogLevel
            // reads 3.
            ConfigRead.CheckConfigFileCompatibility();
            Assert.Equal(3, ConfigRead.GetLogLevel());

            // Settings in the per-user folder: the restore puts the default settings back there.
            File.Move(Path.Combine(_dir, "fpreport.cfg"), Path.Combine(_dir, "user/DorraLor/FP_PRO/fpreport.cfg"));
            // The file now sits only in the per-user folder, and the restore rewrites it there, so
            // LogLevel returns to 1.
            ConfigRead.RestoreBackupFile();
            Assert.True(File.Exists(Path.Combine(_dir, "user/DorraLor/FP_PRO/fpreport.cfg")));
            Assert.Equal(1, ConfigRead.GetLogLevel());
        }

        [Fact]
        public void AnOlderSettingsFileIsMergedWithTheDefaultAndUpgraded()
        {
            XDocument old = XDocument.Load(Path.Combine(_dir, "fpreport/fpreport.cfg"));
            // Version 21 makes the file older than the shipped 23, which triggers the merge.
            old.Descendants("PROPERTY").Single(p => (string)p.Attribute("Name") == "FileConfigVersion").SetAttributeValue("Value", "21");
            old.Descendants("PAGE").Single(p => (string)p.Attribute("Name") == "RENDERDBFORNITORE").Remove();
            // Setting an attribute to null removes it; the merge must bring ReportMode back.
            old.Descendants("PAGE").Single(p => (string)p.Attribute("Name") == "RENDERFASI").SetAttributeValue("ReportMode", null);
            XElement opts = old.Descendants("PAGE").Single(p => (string)p.Attribute("Name") == "RENDERFITTINGSLIST").Element("SECTION").Element("TABLE");
            // A value the user changed, which the merge must keep.
            opts.Elements().Single(p => (string)p.Attribute("Name") == "PageFontSize").SetAttributeValue("Value", "10");
            // A removed property, which the merge must restore from the default.
            opts.Elements().Single(p => (string)p.Attribute("Name") == "IgnoreItemLabel").Remove();
            old.Save(Path.Combine(_dir, "fpreport.cfg"));
            // config.ver: the changes of each settings version; the file's version is 21, so 22 and 23 apply.
            File.WriteAllText(Path.Combine(_dir, "user/DorraLor/FP_PRO/config.ver"),
                "begin_version|21\n/CONFIG/GENERAL/PROPERTY[@Name='LogLevel']|2\nend_version\n" +
                "begin_version|22\n/CONFIG/GENERAL/PROPERTY[@Name='AutoPreview']|true\nend_version\n" +
                File.ReadAllText(Path.Combine(_dir, "fpreport/config.ver")));

            // Merges the user's file with the default and applies the config.ver entries newer
            // than version 21.
            ConfigRead.CheckConfigFileCompatibility();

            XDocument merged = XDocument.Load(Path.Combine(_dir, "fpreport.cfg"));
            Assert.Equal("23", merged.Descendants("PROPERTY").Single(p => (string)p.Attribute("Name") == "FileConfigVersion").Attribute("Value").Value);
            // LogLevel stays 1 because the version-21 entry is not newer than the file.
            Assert.Equal(1, ConfigRead.GetLogLevel());
            // The version-22 entry sets AutoPreview to true.
            Assert.True(ConfigRead.GetIsAutoPreview());
            // The user's 10 survives the merge instead of being replaced by the default.
            Assert.Equal("10", Property(merged, "RENDERFITTINGSLIST", "PAGEOPTIONS", "PageFontSize"));
            Assert.Equal("false", Property(merged, "RENDERFITTINGSLIST", "PAGEOPTIONS", "IgnoreItemLabel"));
            Assert.True(ConfigRead.GetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE"));
            Assert.Equal("FP_EXPORT_DLKIT", (string)merged.Descendants("PAGE").Single(p => (string)p.Attribute("Name") == "RENDERFASI").Attribute("ReportMode"));
            // The restored page appears once, not duplicated.
            Assert.Single(merged.Descendants("PAGE").Where(p => (string)p.Attribute("Name") == "RENDERDBFORNITORE"));
        }

        [Fact]
        public void APageOptionMissingFromTheSettingsReadsAsTheFirstChoice()
        {
            ConfigRead.CheckConfigFileCompatibility();
            XDocument cfg = XDocument.Load(Path.Combine(_dir, "fpreport.cfg"));
            // Removes both image-type properties so the getters below find nothing to read.
            cfg.Descendants("PROPERTY").Where(p => (string)p.Attribute("Name") == "ImageType" || (string)p.Attribute("Name") == "ImageTypeLV").Remove();
            cfg.Save(Path.Combine(_dir, "fpreport.cfg"));

            // With the property absent, each getter falls back to BITMAP.
            Assert.Equal(ImageType.BITMAP, (ImageType)ConfigRead.GetRMImageType());
            Assert.Equal(ImageType.BITMAP, (ImageType)ConfigRead.GetRCILImageType());
        }

        [Fact]
        public void TheTemplateFillsThePageHeadersWithTheJob()
        {
            ConfigRead.CheckConfigFileCompatibility();
            NewJob();
            var doc = new C1PrintDocument();
            // Default builds the template for the default mode into doc; the two Render calls fill
            // doc.PageLayouts' first and default page headers.
            Template template = Template.Default(doc);
            template.RenderFirstPage();
            template.RenderDefaultPage();

            var first = (RenderTable)doc.PageLayouts.FirstPage.PageHeader;
            // The firm name and its description are joined with " - " in the first cell.
            Assert.Equal("Ditta " + _job + " - Serramenti", first.Cells[0, 0].Text);
            Assert.Equal("Via Roma 1", first.Cells[1, 0].Text);
            // The labels of the template are translated (the language file is read once per process).
            Assert.Equal(new[] { FppTranslator.FppTranslatorMsg.GetValue("COMMESSA", ""), _job, FppTranslator.FppTranslatorMsg.GetValue("CLIENTE_CANTIERE", ""), "Rossi Srl/Cantiere Nord" },
                         Enumerable.Range(0, 4).Select(c => first.Cells[2, c].Text));
            Assert.Equal("Finestre", first.Cells[3, 1].Text);
            // The user column of the job's StatoCommesse row.
            Assert.Equal("anna", first.Cells[4, 1].Text);
            Assert.Equal(_job, ((RenderTable)doc.PageLayouts.Default.PageHeader).Cells[0, 1].Text);
            // 30 + 5 + 6 + 8 + 8 = 57, so the first page's body height is 297 − 57 = 240.
            Assert.Equal(297 - (30 + 5 + 6 + 8 + 8), template.BodyHeightFirstPage);

            // A mode whose folder holds no template cannot print.
            File.Delete(Path.Combine(_dir, "fpreport/Data/ReportTT/report.frpx"));
            // With its report.frpx deleted, asking for the TT mode's template throws instead of
            // falling back.
            Assert.Throws<FileNotFoundException>(() => Template.Default(new C1PrintDocument(), FpReportParamObject.FpReportMode.TT));
        }

        /// <summary>The texts a render object holds, its children and table cells included.</summary>
        internal static IEnumerable<string> Texts(RenderObject o)
        {
            // A lazy iterator: nothing is walked until a caller such as Assert.Contains enumerates
            // it.
            if (o is RenderText text)
                yield return text.Text;
            // Rich text yields its raw Rtf, markup included, so a match must be a substring of
            // that markup.
            if (o is RenderRichText rtf)
                yield return rtf.Rtf;
            if (o is RenderTable table)
                for (int r = 0; r < table.Rows.Count; r++)
                    for (int c = 0; c < table.Cols.Count; c++)
                    {
                        // Cells are visited row by row, left to right.
                        TableCell cell = table.Cells[r, c];
                        // Empty cell texts are skipped, but a cell's render object is still
                        // searched.
                        if (!string.IsNullOrEmpty(cell.Text))
                            yield return cell.Text;
                        if (cell.RenderObject != null)
                            foreach (string t in Texts(cell.RenderObject))
                                yield return t;
                    }
            // Children come after the object's own text and cells, recursing to any depth.
            foreach (RenderObject child in o.Children)
                foreach (string t in Texts(child))
                    yield return t;
        }
    }
}
