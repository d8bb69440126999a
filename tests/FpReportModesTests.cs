/*
 * Tests the report program's modes that run without the menu. The database tests seed rows through
 * Sql, keyed by this instance's job name, and then build report objects from them. The print-file
 * tests write TT and JX XML files into the temp folder that the base class sets up, then read them
 * back with the readers. Report types that are reached by name or have non-public methods are
 * created and invoked through reflection. Each test asserts on the texts of the resulting
 * C1PrintDocument objects. OpenDatabase must run before any query, and the constructor fills the
 * font cache the renderers use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using FppTranslator;
using Xunit;
using static Tests.FpReportTests;
using static Tests.DalTests;

namespace Tests
{
    /// <summary>
    /// The report program's other modes at the level Mono can load (no WPF menu type): the CE
    /// labels and declaration of performance on MariaDB rows, the TT and JX print files, the
    /// customer offer's costs and totals and the supplier order pages. Each test works in a temp
    /// folder holding the settings files, the language file and the program's fpreport/ folder,
    /// with its own rows.
    /// </summary>
    public class FpReportModesTests : FpReportStartPath
    {
        /// <summary>
        /// The report program's assembly, used to create report types from their full names through
        /// Activator.
        /// </summary>
        private static readonly Assembly FpReport = typeof(RendererBaseDB).Assembly;
        /// <summary>
        /// "M" plus the first ten hex digits of a new Guid gives eleven characters. xUnit builds a
        /// new instance for each test, so each test gets its own job name, and rows or folders left
        /// by earlier runs never match it.
        /// </summary>
        private readonly string _job = "M" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The base receives the folder name and the text of the three settings files. The JX test
        /// relies on the ~/tmp temp path resolving to _dir/tmp, because it writes its print file
        /// there and reads it back through FPProIni.System.TmpPath.
        /// </summary>
        public FpReportModesTests()
            : base("modes", "TMP_PATH=~/tmp\nDOCCE_PATH=~/fpreport/DocCE/\n", "TT_NUMCIFRE=2\n",
                "[GENERAL]\nLOGO_PERSONAL=NO\n[CERTIFICATI_CE]\nCHOOSE_CE_LANG=NO\n")
        {
            // The list is only created when it is null, so a cache already filled earlier in the
            // same process is kept.
            if (FppUtilities.FontCache.FontList == null)   // as MainForm does
                FppUtilities.FontCache.FontList = new List<FppUtilities.FontCache.Modelfont>();
        }

        // As RendererBase does: the design database in MySQL mode ("MySql.Data.MySqlClient" is put
        // in the provider table, the runner's config being the one in force).
        private static void OpenDatabase()
        {
            // The providers are registered before InitQueryHandler is given the MySQL connection
            // string, database type and SQL path from the settings.
            RegisterProviders(true);
            QueryHandler.InitQueryHandler(FPPDbConnIni.FPProMySql.ConnectionString, "", FPProIni.System.DbType, FPProIni.System.SQLPath);
        }

        // The texts of a document's body (FpReportTests.Texts).
        private static IEnumerable<string> Texts(C1PrintDocument doc)
        {
            // Each top-level body object is flattened in document order. The tests that use
            // IndexOf or SkipWhile depend on this order.
            return doc.Body.Children.Cast<RenderObject>().SelectMany(FpReportTests.Texts);
        }

        /// <summary>
        /// Returns a 3x2 bitmap as base64 BMP data. The TT and JX tests embed it and then check
        /// that the readers write it back as a 3x2 image file.
        /// </summary>
        private static string Picture()
        {
            using (var bmp = new Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                // ToArray copies the whole stream whatever its position, so the stream does not
                // need rewinding after Save.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        [Fact]
        public void CeLabelsAndDeclarationOfPerformance()
        {
            // The settings check runs before ReadDocCePageCfg reads the CE page settings.
            ConfigRead.CheckConfigFileCompatibility();
            OpenDatabase();
            string cert = "C" + _job;
            // FirmInfo is emptied so the one firm row read by the label and the declaration is
            // this one. The other tables are tied to this run through _job.
            Sql("DELETE FROM FirmInfo");
            Sql("INSERT INTO FirmInfo (RagSoc, Indirizzo, CAP, Citta, Prov, PartIva) VALUES ('Serramenti Srl', 'Via Po 2', '12042', 'Bra', 'CN', '0123')");
            // The int that Sql returns is used as the new row's id, and the rows below take it as
            // a foreign key.
            int cli = Sql("INSERT INTO Clienti (RagSoc) VALUES ('Rossi Srl')");
            int sc = Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine, Descrizione, Ordine) VALUES (@p0, @p0, 'Finestre', 1)", _job);
            Sql("INSERT INTO CommesseInOrdine (IDStatoCommesse, IDCliente, DataConsegna) VALUES (@p0, @p1, '2024-05-17')", sc, cli);
            // The label A1 matches the key added to DictJobItemsLabelAltDescr, and NumCertificato
            // links the structure to the CertificatiCe row inserted next.
            int str = Sql("INSERT INTO Stato_Commesse_Strutture (stato_commesse_id, label, NumCertificato, Laboratorio, SerieProfili) " +
                "VALUES (@p0, 'A1', @p1, 'ISTEDIL Roma', 'S70')", sc, cert);
            int certId = Sql("INSERT INTO CertificatiCe (NumCertificato, Laboratorio, TipoApertura, Marca, Serie, DescrUso, DirettivaRiferimento, AoC1) " +
                "VALUES (@p0, 'ISTEDIL Roma', 'Anta ribalta', 'Alu', 'S70', 'Finestra esterna', 'EN 14351-1', '3')", cert);
            // The norm row uses the same norm and AoC value ("3") as the certificate and names the
            // RTF template for the declaration. The AoC value shows up in the "ID_SISTEMA 3"
            // check.
            Sql("INSERT INTO NormeMarcaturaCe (Norma, Aoc, ModelloDichiarazioneDop) VALUES ('EN 14351-1', '3', 'DichiarazionePrestazione.rtf')");
            // Two tests of the item, named by their codes; the air permeability also stands in the certificate.
            foreach (string[] test in new[] { new[] { "ID_TRASM_TERMICA", "1.456", "UW" }, new[] { "ID_PERMEAB_ARIA", "Classe 4", "AR" } })
            {
                // The code carries the _job suffix so test codes stay unique across runs. The
                // value row below refers to the test by this code, not by an id.
                Sql("INSERT INTO ProvaItt (IdDescr, Codice) VALUES (@p0, @p1)", test[0], test[2] + _job);
                Sql("INSERT INTO Stato_Commesse_Strutture_ValCe (StatoCommesseStrutture, IdProvaItt, Valore) VALUES (@p0, @p1, @p2)", str, test[2] + _job, test[1]);
            }
            Sql("INSERT INTO CertificatiCe_Prestazioni (CertificatiCeId, Descrizione, Valore, DirettivaRiferimento) VALUES (@p0, 'ID_PERMEAB_ARIA', 'Classe 4', 'EN 14351-1')", certId);
            // Two serial numbers for one structure. The declaration joins them with a comma and no
            // space.
            Sql("INSERT INTO MatricoleCe (StatoCommesseStruttureId, Matricola) VALUES (@p0, 'S-1'), (@p0, 'S-2')", str);
            // DOC_CE mode. DocCEReference is the text expected in the page footer.
            var fpo = new FpReportParamObject { fpReportMode = FpReportParamObject.FpReportMode.DOC_CE, DocCEReference = "Rif. 7" };
            fpo.DictJobItemsLabelAltDescr.Add("A1", "");
            DocumentCePageCfg dcpf = ConfigRead.ReadDocCePageCfg();

            // The minimal CE label: the mark, the firm, the norm; the reference at the foot of the page.
            var doc = new C1PrintDocument();
            // The constructor takes (doc, job, parameters, page settings) and writes into doc,
            // which is why the footer is asserted on doc's default layout. Cell [0,1] of the
            // returned table holds the first label.
            var labels = (RenderTable)Activator.CreateInstance(FpReport.GetType("DorraLor.FpReport.Reports.RenderCompactItemsDocCE"), doc, _job, fpo, dcpf);
            var label = (RenderTable)labels.Cells[0, 1].RenderObject;
            Assert.NotNull(label.Cells[0, 0].RenderObject);
            Assert.Equal("Serramenti Srl", label.Cells[0, 1].Text);
            Assert.Equal("EN 14351-1", label.Cells[1, 1].Text);
            Assert.Equal("Rif. 7", ((RenderTable)doc.PageLayouts.Default.PageFooter).Cells[0, 0].Text);

            // The declaration: the template's tags filled, then the table of the item's tests.
            object dop = Activator.CreateInstance(FpReport.GetType("DorraLor.FpReport.Reports.RenderPerfAttestationDocCE"), _job, fpo, dcpf);
            // PrintDocList holds two documents: the declaration filled from the RTF template, then
            // the table of the item's tests.
            var pages = (List<C1PrintDocument>)dop.GetType().GetProperty("PrintDocList").GetValue(dop);
            Assert.Equal(2, pages.Count);
            // Single requires exactly one text of the first document to be RTF.
            string rtf = Texts(pages[0]).Single(t => t.StartsWith("{\\rtf1"));
            // The number is read back after the report is built and must match the one written
            // into the RTF. Its end is "-CPR-" and today's date as yyyy-MM-dd.
            string number = QueryHandler.GetAndUpdateJobNameDOP(_job);
            Assert.EndsWith("-CPR-" + DateTime.Now.ToString("yyyy-MM-dd"), number);
            Assert.Contains("N. " + number, rtf);
            Assert.Contains("Alu S70 ", rtf);
            Assert.Contains("Numeri di serie: S-1,S-2", rtf);
            Assert.Contains("Serramenti Srl, Via Po 2, 12042 Bra CN, 0123", rtf);
            Assert.Contains("Uso previsto: Finestra esterna", rtf);
            Assert.Contains("ISTEDIL Roma (N.B. 0529)", rtf);
            Assert.Contains(FppTranslatorMsg.GetValue("ID_SISTEMA", "") + " 3", rtf);
            Assert.Contains("Cliente: Rossi Srl", rtf);
            Assert.Contains("Consegna: 17/05/2024", rtf);
            // With no "[" left, every bracketed tag of the template has been replaced.
            Assert.DoesNotContain("[", rtf.Replace("{\\fonttbl", ""));
            // The page as exported: the declaration's text, tags filled, in the PDF.
            pages[0].Export(Path.Combine(_dir, "dop.pdf"), new C1.C1Preview.Export.PdfExportProvider(), new OutputRange(), false);
            // The file is opened in import mode. Each Tj operator of the first page's content
            // shows one string, so the whole heading and the whole "uso previsto" line must each
            // be written as a single run.
            using (var pdf = PdfSharp.Pdf.IO.PdfReader.Open(Path.Combine(_dir, "dop.pdf"), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
            {
                List<string> lines = PdfSharp.Pdf.Content.ContentReader.ReadContent(pdf.Pages[0]).OfType<PdfSharp.Pdf.Content.Objects.COperator>()
                    .Where(o => o.OpCode.Name == "Tj").Select(o => ((PdfSharp.Pdf.Content.Objects.CString)o.Operands[0]).Value).ToList();
                Assert.Contains("DICHIARAZIONE DI PRESTAZIONE N. " + number, lines);
                Assert.Contains("3. Uso previsto: Finestra esterna", lines);
            }
            List<string> table = Texts(pages[1]).ToList();
            // The translated label is located first, and the three texts after it are checked. The
            // value "1.456" appears as "1.46", followed by the certificate number and the
            // laboratory.
            int tt = table.IndexOf(FppTranslatorMsg.GetValue("ID_TRASM_TERMICA", ""));
            Assert.Equal(new[] { "1.46", cert, "ISTEDIL Roma" }, table.Skip(tt + 1).Take(3));
            Assert.Contains("Classe 4", table);
            Assert.Contains(number, table);
        }

        [Fact]
        public void TtItemsHeaderAndCalculationSheet()
        {
            // The TT print file: a header seen from inside (SightInt 0), and one item (JobItem 3)
            // with two profiles, both colours, a glass, its thermal data and a picture.
            string xml = Path.Combine(_dir, "TMPPRINT.XML");
            new XDocument(new XElement("FP_PRINT",
                new XElement("FP_HEADER", new XAttribute("JobName", _job), new XAttribute("ItemsNum", 1), new XAttribute("SightInt", 0),
                    new XAttribute("PrintFontSize", 9), new XAttribute("UwAverage", "1.30")),
                new XElement("FP_ITEM", new XAttribute("JobItem", 3), new XAttribute("JobLabel", "F1"), new XAttribute("Multiply", 2),
                    new XElement("FP_PROFILES", new XAttribute("ItemsNum", 2), new XElement("FP_PROFILES_ITEM", new XAttribute("Name", "S70")),
                        new XElement("FP_PROFILES_ITEM", new XAttribute("Name", "S90"))),
                    new XElement("FP_EXTERNAL_COLOR", new XElement("FP_COLOR_ITEM", new XAttribute("Name", "RAL 9010"))),
                    new XElement("FP_INTERNAL_COLOR", new XElement("FP_COLOR_ITEM", new XAttribute("Name", "Noce"))),
                    new XElement("FP_GLASSES", new XElement("FP_GLASSES_ITEM", new XAttribute("Name", "4-16-4"))),
                    new XElement("FP_THERMALTRANSMITTANCE", new XAttribute("Uw", "1.3"), new XAttribute("Ag", "1.2"), new XAttribute("Af", "0.4"),
                        new XAttribute("Lg", "5"), new XAttribute("UgM", "1.1"), new XAttribute("UfM", "1.8"), new XAttribute("PSIgM", "0.06"),
                        new XAttribute("UgCustom", "1.0"), new XAttribute("Variant", "<EMPTY>"),
                        new XElement("FP_TTPROFILESLIST", new XElement("FP_TTPROFCOMB", new XAttribute("Uf", "1.8"), new XAttribute("BStdSerie", "1"),
                            new XElement("SERIE", "S70"), new XElement("CODE", "P100")))),
                    new XElement("FP_PICTURE", Picture())))).Save(xml);
            var reader = new TTXmlRead();

            Assert.Equal(9, reader.readFpHeaderTT(xml).PrintFontSize);
            // The "<EMPTY>" variant comes back as an empty string.
            FPItemTT item = Assert.Single(reader.readFpItemTT(xml));
            Assert.Equal("F1", item.JobLabel);
            Assert.Equal("", item.TT_Variant);
            TTProfComb comb = Assert.Single(item.ATTProfComb);
            // Uf is formatted with the invariant culture so "1.8" does not depend on the machine's
            // decimal separator.
            Assert.Equal(new[] { "S70", "P100", "1.8" }, new[] { comb.ASerie.Single(), comb.ACode.Single(), comb.Uf.ToString(System.Globalization.CultureInfo.InvariantCulture) });
            Assert.True(comb.BStandardSerie);
            // The picture is saved under tmp/bmp, named by JobItem padded to eight digits: 3
            // becomes 00000003.BMP.
            Assert.Equal(Path.Combine(_dir, "tmp", "bmp", "00000003.BMP"), item.imageItem);
            using (Image image = Image.FromFile(item.imageItem))
                Assert.Equal(new Size(3, 2), image.Size);

            // Seen from inside (SightInt 0) the colours swap; lists are joined with " - ".
            string serie, interno, esterno, vetri, pannelli;
            reader.valorizzaHeaderStandard(item, 0, out serie, out interno, out esterno, out vetri, out pannelli);
            // With SightInt 0, the external colour RAL 9010 comes out as interno. The item has no
            // panels, so that output is empty.
            Assert.Equal(new[] { "S70 - S90", "RAL 9010", "Noce", "4-16-4", "" }, new[] { serie, interno, esterno, vetri, pannelli });
            string final, unit;
            bool onlyDeltaR;
            // Returns false for this item; its outputs are not checked.
            Assert.False(reader.valorizzaHeaderStandardValoreFinale(item, out final, out unit, out onlyDeltaR));

            // The window sheet (Uwm 0, no facade): the custom Ug wins when the glass has an area.
            string rtf = File.ReadAllText(Path.Combine(_dir, "fpreport/TT/Termotrasmittanza.rtf"));
            // An empty header is passed, so the tags are filled from the item alone. Ag 1.2 is not
            // zero, so UgCustom 1.0 is used instead of UgM 1.1.
            reader.ReplaceTagsRtfFile(ref rtf, new FpHeaderTT(), item);
            Assert.Contains("Ug = 1.0 W", rtf);
            Assert.Contains("Uf = 1.8 W", rtf);
            Assert.Contains("Uw = 1.3 W", rtf);
            Assert.DoesNotContain("[", rtf.Replace("{\\fonttbl", ""));

            // Items written with nothing between them are all read.
            File.WriteAllText(xml, "<FP_PRINT><FP_ITEM JobLabel=\"F1\"/><FP_ITEM JobLabel=\"F2\"/><FP_ITEM JobLabel=\"F3\"/></FP_PRINT>");
            // F1, F2 and F3 in order shows that no sibling is skipped after an item is read.
            Assert.Equal(new[] { "F1", "F2", "F3" }, reader.readFpItemTT(xml).Select(i => i.JobLabel));

            // An empty print file: the XML reader's error, which the TT report passes on.
            File.WriteAllText(xml, "");
            // The header reader lets the XmlException through unchanged.
            Assert.Throws<XmlException>(() => reader.readFpHeaderTT(xml));
            // Assert.Throws needs the exact Exception type. The item reader wraps the error in an
            // exception whose message starts with its source and method.
            Assert.StartsWith("TTUtils.cs - readFpItemTT", Assert.Throws<Exception>(() => reader.readFpItemTT(xml)).Message);
        }

        [Fact]
        public void JxItemsWithStaticCalculationsAndJobRecordPicture()
        {
            // The temp folder is created first because the print file is written there and then
            // read from TmpPath.
            Directory.CreateDirectory(Path.Combine(_dir, "tmp"));
            // The JX file has two items. F1 carries the static data (Jx, Q, H) and wind data, with
            // the "_EMPTY_" province. F2 carries neither.
            new XDocument(new XElement("FP_PRINT",
                new XElement("FP_HEADER", new XAttribute("JobName", _job), new XAttribute("ItemsNum", 2), new XAttribute("SightInt", 1),
                    new XAttribute("DxfJx", Path.Combine(_dir, "P100.dxf"))),
                new XElement("FP_ITEM", new XAttribute("JobItem", 3), new XAttribute("JobLabel", "F1"),
                    new XElement("FP_PROFILES", new XElement("FP_PROFILES_ITEM", new XAttribute("Name", "S70"))),
                    new XElement("FP_STATICMNT", new XAttribute("Jx", "12.5"), new XAttribute("Q", "80"), new XAttribute("H", "2400")),
                    new XElement("FP_STATICVENTO", new XAttribute("Zona", "1"), new XAttribute("Provincia", "_EMPTY_"), new XAttribute("QRef", "390"))),
                new XElement("FP_ITEM", new XAttribute("JobItem", 4), new XAttribute("JobLabel", "F2")))).Save(Path.Combine(_dir, "tmp", "TJXPPRINT.XML"));
            // The job record of item 3 is saved as <job>/<job>_jobrecord_03.XML, with the item
            // number in two digits. The reader takes the item picture from this file.
            Directory.CreateDirectory(Path.Combine(_dir, _job));
            new XDocument(new XElement("FP_JOBRECORD", new XElement("picture", Picture())))
                .Save(Path.Combine(_dir, _job, _job + "_jobrecord_03.XML"));
            var reader = new JXXmlRead();
            string file = Path.Combine(FPProIni.System.TmpPath, "TJXPPRINT.XML");

            FpHeaderJX header = reader.readFpHeaderJX(file);
            // For this header the print title is the translated STAMPA_INTERA_COMMESSA message.
            Assert.Equal(FppTranslatorMsg.GetValue("STAMPA_INTERA_COMMESSA", ""), header.titoloStampa);
            Assert.Equal("P100", Path.GetFileNameWithoutExtension(header.DxfJx));
            List<FPItemJX> items = reader.readFpItemJX(file);
            Assert.Equal(new[] { "F1", "F2" }, items.Select(i => i.JobLabel));
            // The static-calculation flags follow the presence of FP_STATICMNT and FP_STATICVENTO.
            // F2 has neither element, so its flags are false.
            Assert.True(items[0].DoMntStaticCalc && items[0].DoVentoStaticCalc);
            Assert.False(items[1].DoMntStaticCalc || items[1].DoTrvStaticCalc);
            // JX values stay as the strings in the file. "_EMPTY_" is kept as it is, unlike the TT
            // variant's "<EMPTY>".
            Assert.Equal(new[] { "12.5", "80", "2400", "390", "_EMPTY_" },
                new[] { items[0].JX_Jx, items[0].JX_Q, items[0].JX_H, items[0].VENTO_QRef, items[0].VENTO_Provincia });
            // The item picture comes from the job record of the item (none for item 4).
            Assert.Equal(Path.Combine(_dir, "tmp", "bmp", "00000003.BMP"), items[0].imageItem);
            Assert.True(File.Exists(items[0].imageItem));
            // Item 4 has no job record file, so it has no picture path.
            Assert.True(string.IsNullOrEmpty(items[1].imageItem));
            // Items written with nothing between them are all read.
            File.WriteAllText(file, "<FP_PRINT><FP_ITEM JobLabel=\"F1\"/><FP_ITEM JobLabel=\"F2\"/><FP_ITEM JobLabel=\"F3\"/></FP_PRINT>");
            Assert.Equal(new[] { "F1", "F2", "F3" }, reader.readFpItemJX(file).Select(i => i.JobLabel));
        }

        /// <summary>The supplier-order pages the order and detail reports are made of (RendererBaseDB).</summary>
        private class OrderPages : RendererBaseDB
        {
            /// <summary>
            /// Calls the base's page methods in the order the order report uses: supplier block,
            /// then order and delivery block (flag true, currency "Euro"), then the accessory-piece
            /// detail rows into a new table.
            /// </summary>
            public void Print(C1PrintDocument doc, Ordine order)
            {
                StampaDatiFornitore(doc, order);
                StampaDatiOrdineConsegna(doc, order, true, "Euro");
                StampaItemDettaglio(doc, new RenderTable(), order.ListaDettaglioAccessoriPezzo);
            }
        }

        [Fact]
        public void SupplierOrderPages()
        {
            OpenDatabase();
            // Valute is emptied and given one base currency with two decimals and a rate of 1, so
            // the amounts are printed unconverted.
            Sql("DELETE FROM Valute");
            Sql("INSERT INTO Valute (descr, valuta, simbolo, cifredec, euro2val, isvalbase) VALUES ('Euro', 1, 'E', 2, 1, 1)");
            int sc = Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine) VALUES (@p0, @p0)", _job);
            int forn = Sql("INSERT INTO Fornitori (nome, indirizzo, citta, partiva) VALUES ('Ferramenta Nord', 'Via Dora 3', 'Torino', '0456')");
            // The order id is supplied, not generated, so a random value keeps this run's order
            // apart from rows left by earlier runs.
            int idordine = new Random().Next(100000, 2000000000);
            Sql("INSERT INTO OrdiniFornitore (idordine, IdCommessa, fornitoreid, pagamento, dataconsegna, descr) VALUES (@p0, @p1, @p2, '30 gg', '2024-06-03', 'Maniglie')",
                idordine, sc, forn);
            // The KIT_ACC_PZ type places the row in ListaDettaglioAccessoriPezzo, which Print
            // renders. 10 ordered and 4 delivered leave 6 missing.
            Sql("INSERT INTO DettaglioOrdini (idordine, tipo, marca, codice, l, qtaordinata, qtaconsegnata) VALUES (@p0, @p1, 'Hoppe', 'M1', 1200, 10, 4)",
                idordine, (int)DataBaseEnum.TipoElementoOrd.KIT_ACC_PZ);

            // ListaOrdini mode, restricted to the single order id.
            var orders = new DBOrdineFornitore((int)DBOrdineFornitore.OrdFornType.ListaOrdini, "", new List<int> { idordine });
            var doc = new C1PrintDocument();
            new OrderPages().Print(doc, Assert.Single(orders.ListaOrdini));
            List<string> texts = Texts(doc).ToList();
            Assert.Contains("Ferramenta Nord", texts);
            Assert.Contains("0456", texts);
            // The text right after the translated order-number label is the order id.
            Assert.Equal(idordine.ToString(), texts[texts.IndexOf(FppTranslatorMsg.GetValue("ID_Numero_Ordine", "") + ":") + 1]);
            Assert.Contains("30 gg", texts);
            // The delivery date is shown as day/month/year.
            Assert.Contains("03/06/2024", texts);
            Assert.Contains(_job, texts);
            // Detail row: brand, code, size, ordered 10, still missing 6, delivered 4.
            List<string> row = texts.SkipWhile(t => t != "Hoppe").ToList();
            Assert.Equal(new[] { "Hoppe", "M1", FppUtilities.MeasurementUnits.FormatDistance(1200), "10", "6", "4" }, row);
        }

        [Fact]
        public void CustomerOfferCostsAndTotals()
        {
            OpenDatabase();
            Sql("DELETE FROM Valute");
            Sql("INSERT INTO Valute (descr, valuta, simbolo, cifredec, euro2val, isvalbase) VALUES ('Euro', 1, 'E', 2, 1, 1)");
            Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine) VALUES (@p0, @p0)", _job);
            Sql("INSERT INTO TestataCommessa (nomecommessa, idversionecommessa, nomeversione, datadicalcolo, datavalidita) VALUES (@p0, 1, 'V1', '2024-01-10', '2024-02-10')", _job);
            // Item row (voce 1): industrial cost 1000, VAT 0.22.
            Sql("INSERT INTO VociCommessa (nome, idversionecommessa, voce, label, CostoIndustriale, iva, itemdescription) VALUES (@p0, 1, 1, 'A', 1000, 0.22, '[1200x1400] Finestra')", _job);
            // Voce 0 holds the offer's totals: taxable 1000, discount 100, VAT 0.22, total with
            // VAT 1098.
            Sql("INSERT INTO VociCommessa (nome, idversionecommessa, voce, ImponibileImposto, sconto, iva, ImponibileIvato) VALUES (@p0, 1, 0, 1000, 100, 0.22, 1098)", _job);
            // Transport is 10% of the item and has isaddtot 1. Stamp duty is a fixed 15 with
            // isaddtot 0. The checks below place them under included and excluded respectively.
            Sql("INSERT INTO SpeseVarie (nomecommessa, idversionecommessa, voce, descrspesa, percvoce, isaddtot) VALUES (@p0, 1, 1, 'Trasporto', 0.1, 1)", _job);
            Sql("INSERT INTO SpeseVarie (nomecommessa, idversionecommessa, voce, descrspesa, prezzofisso, isaddtot) VALUES (@p0, 1, 1, 'Bolli', 15, 0)", _job);

            var offer = new DBOffertaCliente(_job, 1);
            // Single shows that the voce 0 row is not counted as an item.
            VociCommessa item = Assert.Single(offer.InfoVociCommessa);
            var table = new RenderTable();
            int row = 0;
            // row is passed by reference and advanced for each row written: two group headers and
            // two costs make 4.
            new RenderDBConfermaOffertaCliente().RenderSpeseVarie(table, ref row, item);

            // The costs included in the item's price, then those outside it, each group under its total.
            Assert.Equal(4, row);
            string tot = FppTranslatorMsg.GetValue("ID_Totale", ""), incl = FppTranslatorMsg.GetValue("ID_Incluso", ""), escl = FppTranslatorMsg.GetValue("ID_Escluso", "");
            Assert.Equal(tot + "(" + incl + ")" + item.SpeseVarieVoceTotalIncluse, table.Cells[0, 0].Text);
            Assert.StartsWith("  Trasporto(" + incl + ")", table.Cells[1, 0].Text);
            Assert.Equal(tot + "(" + escl + ")" + item.SpeseVarieVoceTotalEscluse, table.Cells[2, 0].Text);
            Assert.StartsWith("  Bolli(" + escl + ")", table.Cells[3, 0].Text);

            // The item's row in the offer: no structures counted, so no unit price (0) beside the total.
            var line = (RenderTable)typeof(RenderDBConfermaOffertaCliente).GetMethod("RenderSingleLabelItem", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new RenderDBConfermaOffertaCliente(), new object[] { new RenderTable(), item, "", 1 });
            // The expected "N" text is built with the current culture, as the report does.
            Assert.Equal(new[] { 0m.ToString("N"), "0" }, new[] { line.Cells[0, 1].Text, line.Cells[0, 2].Text });

            // The offer's totals (item 0, in the base currency the menu starts on): taxable, discount,
            // net, VAT on the net, total with VAT (900 + 198 = 1098).
            offer.valutaCorrente = offer.valutaBase;
            var doc = new C1PrintDocument();
            // The method adds one table to the body. Column 2 of rows 0, 1, 2, 3 and 5 holds the
            // checked amounts; row 4 is not checked.
            typeof(RenderDBConfermaOffertaCliente).GetMethod("RenderTableValoriTotali", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new RenderDBConfermaOffertaCliente(), new object[] { doc, offer });
            var totals = (RenderTable)doc.Body.Children.Single();
            // 1000 − 100 = 900; 900 × 0.22 = 198; 900 + 198 = 1098.
            Assert.Equal(new[] { 1000m, 100m, 900m, 198m, 1098m }.Select(v => v.ToString("N")),
                         new[] { 0, 1, 2, 3, 5 }.Select(r => totals.Cells[r, 2].Text));
        }

        [Fact]
        public void ArcTestCasesOfAJobWithoutTheirRecordDrawNothing()
        {
            // A job with no cte_lx record: each case button leaves the box as it is.
            Directory.CreateDirectory(Path.Combine(_dir, _job));
            // The current job is one whose folder exists but holds no record.
            CurrentJob.JobName = _job;
            // Each click handler is called by name through reflection, with the form as sender.
            // The test passes when none of them throws, since reflection would report a failure as
            // a TargetInvocationException.
            using (var form = new DorraLor.FpReport.Forms.arcTest())
                foreach (int button in new[] { 2, 5, 6, 7, 8, 9, 10 })
                    form.GetType().GetMethod("button" + button + "_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
