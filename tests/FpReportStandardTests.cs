using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Wpf.CC;
using FppFileManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The STANDARD reports' logic that loads no WPF type under Mono: the items list and assembly
    /// page of a job loaded as RendererBase loads it.
    /// The menu itself (a WPF control) and the reports and workshop PDFs that read it cannot be
    /// built here. Each test works in a temp folder holding FP_PRO.INI, the language file, the
    /// program's fpreport/ folder and a job folder.
    /// </summary>
    public class FpReportStandardTests : FpReportStartPath
    {
        private readonly string _job = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public FpReportStandardTests()
            : base("std", "TMP_PATH=~/tmp/\nDXF_PATH=~\n", "SHOW_BARCODE=NO\nCUTTING_LIST_REFERENCE=2\n", null)
        {
            Directory.CreateDirectory(Path.Combine(_dir, "tmp/bmp"));
            Directory.CreateDirectory(Path.Combine(_dir, _job, "support"));
            CurrentJob.JobName = _job;
            CurrentJob.JobState = 0;
            // MySqlConnector registered as the tests' App.config does; the design-program database.
            DalTests.RegisterProviders(true);
            QueryHandler.InitQueryHandler(FPPDbConnIni.FPProMySql.ConnectionString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
        }

        /// <summary>The job's items as RendererBase loads them (RendererCutList takes the WPF menu).</summary>
        private class JobItems : RendererBase
        {
            public JobItems(out bool ok) : base(new C1MultiDocument(), out ok) { }
        }

        [Fact]
        public void TheItemsListAndAssemblyPageShowTheJobsItemsAsLoaded()
        {
            ConfigRead.CheckConfigFileCompatibility();
            FppUtilities.FontCache.FontList = new List<FppUtilities.FontCache.Modelfont>();
            FppUtilities.DXFCache.DXFList = new List<FppUtilities.DXFCache.ModelDXF>();
            DorraLor.FpReport.DataSources.Cache.ProfileCache.DicDensProf.Clear();
            new FppFileManagerTests(_dir, _job, "S1").WriteJob();
            File.WriteAllText("P100.dxf", "0\nSECTION\nDENS:1.5\n0\nEOF\n");
            File.WriteAllText(Path.Combine(_job, "support", "_001.PRN"), string.Join("\n", "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "_MODEL", "10", "0", "20", "0", "11", "1200", "21", "0", "0", "TEXT", "8", "LABEL", "10", "600", "20", "10", "1", "1", "0", "ENDSEC", "0", "EOF") + "\n");

            bool ok;
            List<JobItemInfo> items = new JobItems(out ok)._itemsComputed;
            Assert.True(ok);
            // As RendererCutList: the job's lists the pages read.
            CurrentJob.LSTItems = RendererBase._fppFileManagerData.FpProDataList.Where(x => x.readerType == FPReaderType.rPrf_Machine).ToList();
            CurrentJob.LSAItems = RendererBase._fppFileManagerData.FpProDataList.Where(x => x.readerType == FPReaderType.rArc_Machine).ToList();
            CurrentJob.VARItems = RendererBase._fppFileManagerData.VarItemsList;
            Assert.Equal(new[] { "2 1 2 2", "1 0 0 1" }, items.Select(x => string.Join(" ", x.LSTList.Count, x.LSAList.Count, x.FITList.Count, x.MACList.Count)));
            Assert.True(File.Exists(Path.Combine(_dir, "tmp", "bmp", "00000001.bmp")));

            var doc = new C1PrintDocument();
            int pages;
            var list = new RenderCompactedItemsList(doc, items, out pages, false, false);
            doc.Body.Children.Add(list);
            var page = new RenderAssembly(doc, items[0], 1, 1, false);
            doc.Body.Children.Add(page);
            doc.Generate();

            // The items list with the items' pictures and quantities; the assembly page with the
            // item's pieces, the arc at the length the arcs list reads.
            Assert.Equal("LISTA_VOCI_3-3 PEZZI_2", list.TitleMessage);
            Assert.Equal(FppTranslator.FppTranslatorMsg.GetValue("DISTINTA_MONTAGGIO", ""), page.TitleMessage);
            Assert.NotNull(list.Cells[3, 2].Image);
            Assert.Contains("Quantita_ABR: 2, MISURE_LXH: 1000x1400", FpReportTests.Texts(list));
            var pieces = (RenderTable)page.Cells[4, 0].RenderObject;
            Assert.Equal(new[] { "1500", "1200", "800" }, Enumerable.Range(1, 3).Select(r => pieces.Cells[r, 2].Text));
            Assert.Equal(1500, items[0].LSAList[0].Values[ValuesSlots.Length(true, (int)FPProIni.General.CuttingListReference)]);
            Assert.Equal(new[] { "1", "1" }, Enumerable.Range(2, 2).Select(r => pieces.Cells[r, 3].Text));
            Assert.IsType<RenderGraphics>(page.Cells[3, 0].RenderObject);

            // The list as text: the items' profile weights.
            XDocument cfg = XDocument.Load("fpreport.cfg");
            cfg.Descendants("PROPERTY").Single(p => (string)p.Attribute("Name") == "ImageTypeLV").SetAttributeValue("Value", (int)ImageType.NESSUNA);
            cfg.Save("fpreport.cfg");
            Assert.Contains(FppUtilities.MeasurementUnits.FormatMass(3, true, 1, 1), FpReportTests.Texts(new RenderCompactedItemsList(new C1PrintDocument(), items, out pages, false, false)));
        }
    }
}
