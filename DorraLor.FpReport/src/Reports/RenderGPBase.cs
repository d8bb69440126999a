/*
 * Builds C1 report table pieces for glass and panel item lists on top of a RenderTable base.
 * Column and table layout is read per print page and table key ("SQUARETABLE", "OFFSQUARETABLE"),
 * and each configured column's untranslated title picks which item field is formatted into its
 * cell through FppUtility.RepStyle. DrawSquareTableHeader and DrawSquareTableData give a header
 * row and one data row per call, while DrawOffSquareTable puts a .prn drawing beside a vertical
 * label/value table. updateRPSDFromDB fills a profile structure's description and thermal
 * transmittance from the database. The drawing methods read the shared fields _jobItems,
 * _mainMenuExp and _sp_PrintNotLabel, so constructors or callers must set them first.
 */
using System;
using System.Collections.Generic;
using FppUtilities;
using DorraLor.Core.FPPro;
using System.IO;
using DorraLor.FpPro.Dal_m;
using System.IO.Compression;
using C1.C1Preview;
using DorraLor.FpReport.Reports.Drawings;
using FppCoreLib;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Config;
using FppTranslator;
using FppFileManager;

namespace DorraLor.FpReport.Reports
{
    public class RenderGPBase : RenderTable
    {
        public int _currentRegularFontSize;
        public int _currentRegularLineWidth;
        public string _sp_printPage = string.Empty;
        /// <summary>
        /// When true, the ID, TIPO_2 and VOCE_2 cells in both table builders print "-" instead of
        /// the item's values.
        /// </summary>
        public bool _sp_PrintNotLabel;

        public int _bodyHDefaultPage;
        public int _bodyHFirstPage;

        /// <summary>
        /// Its rdbMPIRs radio button, together with the header argument, decides whether
        /// DrawSquareTableData shows per-job-piece values; it must be non-null there, and IsChecked
        /// must hold a value or Nullable.Value throws.
        /// </summary>
        public MainMenuExp _mainMenuExp;
        /// <summary>
        /// Only the first element is read, as the divisor for per-piece values in
        /// DrawSquareTableData.
        /// </summary>
        public List<JobItemInfo> _jobItems;

        /// <summary>
        /// Leaves _jobItems and _mainMenuExp null, so DrawSquareTableData needs them assigned
        /// before it runs.
        /// </summary>
        public RenderGPBase() { }

        /// <summary>
        /// The base table is always created with 1 row and 7 columns; rowCount and colCount are not
        /// passed on. The single job item is wrapped in a new one-element list.
        /// </summary>
        public RenderGPBase(int rowCount, int colCount, JobItemInfo jobItemInfo, MainMenuExp mainMenuExp)
            : base(1,7)
        {
            _mainMenuExp = mainMenuExp;
            _jobItems = new List<JobItemInfo>();
            _jobItems.Add(jobItemInfo);
        }

        /// <summary>
        /// Passes the dimensions through and stores the caller's list reference itself, so later
        /// changes to that list are seen here.
        /// </summary>
        public RenderGPBase(int p1, int p2, List<JobItemInfo> jobItemInfo, MainMenuExp mainMenuExp):base(p1, p2)
        {
            _jobItems = jobItemInfo;
            _mainMenuExp = mainMenuExp;

        }

        /// <summary>
        /// Points QueryHandler at the configured database, then loads the glass or panel record
        /// matching _rpsd.code and the external treatment name and writes its description and
        /// transmittance back into _rpsd. For reader types other than GLAS and PANN no query runs
        /// and _rpsd is left unchanged.
        /// </summary>
        public void updateRPSDFromDB(RenderProfileStructData _rpsd, FPReaderType tipo)
        {

            try
            {
                // The FPPro connection is the default; only the MySql database type switches to
                // the MySql connection string.
                String connectionString = FPPDbConnIni.FPPro.ConnectionString;

                if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                {
                    connectionString = FPPDbConnIni.FPProMySql.ConnectionString;
                }


                //define the main fpPro db path
                QueryHandler.InitQueryHandler(connectionString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

                // This placeholder is replaced by the query result in both handled cases.
                GlasPanDb inf = new GlasPanDb();

                switch (tipo)
                {
                    case FPReaderType.GLAS:

                        inf = QueryHandler.GetGls(_rpsd.code, _rpsd.externalTreatment.name);

                        _rpsd.Description = inf.descrizione;

                        // Three-way choice: a found treatment (Id not -1) supplies its own
                        // transmittance; a treatment name that was asked for but not found (Id -1)
                        // gives 0.0; with no name and no treatment the record's base value is
                        // used. Example: name "" and Id -1 takes inf.trasmittanzaTermica.
                        if (inf.trattamentoEsterno.IdTrattamentiSuperficiali != -1)
                        {
                            _rpsd.trasmittanzaTermica = inf.trattamentoEsterno.trasmittanzaTermicaTrattamento;
                        }
                        else if (_rpsd.externalTreatment.name != "" && inf.trattamentoEsterno.IdTrattamentiSuperficiali == -1)
                        {
                            _rpsd.trasmittanzaTermica = 0.0;
                        }
                        else
                        {
                            _rpsd.trasmittanzaTermica = inf.trasmittanzaTermica;
                        }

                        break;

                    case FPReaderType.PANN:

                        // Panels follow the same transmittance rule as glass.
                        inf = QueryHandler.GetPnl(_rpsd.code, _rpsd.externalTreatment.name);
                        
                        _rpsd.Description = inf.descrizione;

                        if (inf.trattamentoEsterno.IdTrattamentiSuperficiali != -1)
                        {
                            _rpsd.trasmittanzaTermica = inf.trattamentoEsterno.trasmittanzaTermicaTrattamento;
                        }
                        else if (_rpsd.externalTreatment.name != "" && inf.trattamentoEsterno.IdTrattamentiSuperficiali == -1)
                        {
                            _rpsd.trasmittanzaTermica = 0.0;
                        }
                        else
                        {
                            _rpsd.trasmittanzaTermica = inf.trasmittanzaTermica;
                        }

                        break;

                }


                LogUtils.WriteLogDebug("RenderGlassPanList - Fine fase 'updateRPSDFromDB'");

            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Returns a one-row table whose column count and row height come from the SQUARETABLE
        /// config of the page, with each configured column's translated title set bold on the
        /// header background.
        /// </summary>
        public RenderTable DrawSquareTableHeader(int currentRegularFontSize, string sp_printPage)
        {

            List<ColumnDetailBase> items = ConfigRead.ReadColDataCUTL(sp_printPage, "SQUARETABLE");
            TableDrawCUTL tabConfig = ConfigRead.ReadTabDataCUTL(sp_printPage, "SQUARETABLE");
            RenderTable table = new RenderTable(1, tabConfig.tabColCount);
            table.Rows[0].Height = (Unit)tabConfig.tabRowHeight;

            foreach (var item in items)
            {
                string title = FppTranslatorMsg.GetValue(item.title, "");

                // The check compares translated texts, so any column whose title translates to the
                // same text as IDL_MQ is relabelled as square feet when the measurement unit is
                // INCHES.
                if (FppTranslatorMsg.GetValue(item.title, "").Equals(FppTranslatorMsg.GetValue("IDL_MQ", "")) && FPProIni.General.MeasurementUnit == "INCHES")
                {
                    title = FppTranslatorMsg.GetValue("SQFT", "");
                }

                // Spans come from config, so a column index plus its span must fit within
                // tabColCount.
                table.Cells[0, item.col].SpanCols = item.spanCol;
                FppUtility.RepStyle.SetBoldCellStyle(table.Cells[0, item.col], title, false, AlignHorzEnum.Left, currentRegularFontSize, true);

            }

            return table;
        }

        /// <summary>
        /// Returns one data row for an item, laid out like the header from the same SQUARETABLE
        /// config. When header is true and rdbMPIRs is checked, quantity, perimeter, area and total
        /// weight are shown per job piece using t; otherwise they are multiplied by the item's own
        /// quantity.
        /// </summary>
        public RenderTable DrawSquareTableData(FPProItemData GPItemPrint, bool backColor, double dens, int currentRegularFontSize, string sp_printPage, bool header = false)
        {
            List<ColumnDetailBase> items = ConfigRead.ReadColDataCUTL(sp_printPage, "SQUARETABLE");
            TableDrawCUTL tabConfig = ConfigRead.ReadTabDataCUTL(sp_printPage, "SQUARETABLE");
            RenderTable table = new RenderTable(1, tabConfig.tabColCount);
            FppUtility.ConvertNewId(GPItemPrint.barCode);

            // The density looked up for the page only decides whether a weight is computed; pages
            // other than RENDERGLASSLIST and RENDERPANNLIST keep it 0, so weight stays 0.
            double gDens = 0;

            if (sp_printPage == "RENDERGLASSLIST")
            {
                gDens = ProfileCache.GetGlassDensity(GPItemPrint.code);
            }
            else if (sp_printPage == "RENDERPANNLIST")
            {
                gDens = ProfileCache.GetPannDensity(GPItemPrint.code);
            }

            double weight = 0;
            if (gDens > 0)
            {
                // The weight itself uses the dens argument: with dens 25 and area 2000 it is 25 *
                // 2000 / 1000 = 50, rounded to 3 decimals; the weight cells later divide it by
                // 1000 again.
                weight = Math.Round(dens * GPItemPrint.area / 1000, 3); //peso di un pezzo per articolo
            }
            // Alternating row colour is switched off here when the table config disables it,
            // whatever the caller passed.
            if (!tabConfig.tabAlternateColor)
            {
                backColor = false;
            }

            // Ratio of the item's multiply to the first job item's quantity; for multiply 6 and
            // job quantity 3 it is 2, used as the per-piece factor.
            double t = GPItemPrint.multiply / this._jobItems[0].quantity;

            foreach (var item in items)
            {
                string datalabel = string.Empty;
                bool isVisible = item.isVisible;

                table.Cells[0, item.col].SpanCols = item.spanCol;

                // Matching is on the untranslated config title; a title not listed here leaves the
                // cell text empty.
                switch (item.title)
                {
                    case "ID":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        // The barcode is preferred over the id, and both go through ConvertNewId
                        // before display.
                        if (!string.IsNullOrEmpty(GPItemPrint.barCode))
                        {
                            datalabel = FppUtility.ConvertNewId(GPItemPrint.barCode);
                        }
                        else
                        {
                            datalabel = FppUtility.ConvertNewId(GPItemPrint.id);
                        }

                        break;

                    case "QUANTITA":
                        if ((this._mainMenuExp.rdbMPIRs.IsChecked.Value) && header)
                            datalabel = t.ToString();
                        else
                            datalabel = GPItemPrint.quantity.ToString();
                        break;

                    case "MISURE_LXH":
                        datalabel = MeasurementUnits.FormatDistance(GPItemPrint.length, true, false, 0, -1, false, false) + " x " + MeasurementUnits.FormatDistance(GPItemPrint.height, true, false, 0, -1, false, false);
                        break;

                    case "PERIMETRO_2":

                        // Per-piece perimeter uses two decimals; the total branch uses one decimal
                        // and a different last formatting flag.
                        if ((this._mainMenuExp.rdbMPIRs.IsChecked.Value) && header)
                            datalabel = MeasurementUnits.FormatDistance((GPItemPrint.quantity / this._jobItems[0].quantity) * GPItemPrint.perimeter, false, true, 2, -1, false, false);
                        else
                            datalabel = MeasurementUnits.FormatDistance((GPItemPrint.quantity * GPItemPrint.perimeter), false, true, 1, -1, false, true);

                        break;

                    case "IDL_MQ":
                        if ((this._mainMenuExp.rdbMPIRs.IsChecked.Value) && header)
                            datalabel = MeasurementUnits.FormatArea((t * GPItemPrint.area), true, 1, 1);
                        else
                            datalabel = MeasurementUnits.FormatArea((GPItemPrint.quantity * GPItemPrint.area), true, 1, 1);
                        break;

                    case "TIPO_2":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        // Drops the first five characters of the label text, which must be at
                        // least five long or Substring throws ArgumentOutOfRangeException.
                        datalabel = GPItemPrint.ItemLabel.ToString().Substring(5).ToString();
                        break;

                    case "VOCE_2":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        datalabel = GPItemPrint.item.ToString();
                        break;

                    case "PESO_UNITARIO":
                        // Unit weight is the computed weight divided by 1000; for the 50 above
                        // this formats 0.05.
                        datalabel = MeasurementUnits.FormatMass((weight / 1000), true, 1, 1);
                        break;

                    case "PESO_TOTALE_2":

                        if ((this._mainMenuExp.rdbMPIRs.IsChecked.Value) && header)
                            datalabel = MeasurementUnits.FormatMass((weight / 1000) * t, true, 1, 1);
                        else
                            datalabel = MeasurementUnits.FormatMass((weight / 1000) * GPItemPrint.quantity, true, 1, 1);

                        break;

                    case "LUNGHEZZA":
                        {
                            // CDINN items show their HDoghe value as length instead of the item
                            // length.
                            if (GPItemPrint.readerType == FPReaderType.CDINN)
                            {
                                datalabel = MeasurementUnits.FormatDistance(GPItemPrint.HDoghe, true, false, -1, -1, false, false);
                            }
                            else
                            {
                                datalabel = MeasurementUnits.FormatDistance(GPItemPrint.length, true, false, -1, -1, false, false);
                            }
                        }
                        break;
                    case "CODICE":
                        {
                            datalabel = GPItemPrint.code;
                        }
                        break;
                    case "DESCRIZIONE":
                        {
                            datalabel =  GPItemPrint.Description;
                        }
                        break;
                }

                // Hidden columns still get their span set above but receive no text, style or
                // border.
                if (isVisible)
                {
                    if (item.isBold)
                    {
                        FppUtility.RepStyle.SetBoldCellStyle(table.Cells[0, item.col], datalabel, false, AlignHorzEnum.Left, currentRegularFontSize, backColor);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(table.Cells[0, item.col], datalabel, false, backColor, currentRegularFontSize);
                    }

                    // The grid flag applies per cell, giving every visible cell either default
                    // borders or none.
                    if (tabConfig.tabShowGrid)
                    {
                        table.Cells[0, item.col].Style.Borders.All = LineDef.Default;
                    }
                    else
                    {
                        table.Cells[0, item.col].Style.Borders.All = LineDef.Empty;
                    }

                }


            }

            return table;

        }


        /// <summary>
        /// Returns a one-row, two-cell table: cell 0 holds a drawing loaded from the item's .prn
        /// file, cell 1 an inner table with one label/value row per OFFSQUARETABLE config entry.
        /// The outer row height is the sum of the configured row heights, and the drawing is scaled
        /// into that height and half the report width.
        /// </summary>
        public RenderTable DrawOffSquareTable(int currentRegularFontSize, String sp_printPage, FPProItemData GPItemPrint, bool backColor, double dens, bool separate = false, int quantity = 0)
        {
            List<ColDetailOffSqGP> items = ConfigRead.ReadColDataOffSqGP(sp_printPage, "OFFSQUARETABLE");
            TableDrawOffSqGP tabConfig = ConfigRead.ReadTabDataOffSqGP(sp_printPage, "OFFSQUARETABLE");

            RenderTable renderTable = new RenderTable(1, 2);

            string filename;

            if (GPItemPrint.readerType == FPReaderType.CDINN)
            {
                // CDINN items use a slat file name: item 7 with NumCode 2 becomes
                // "_007_DOGHE_2.prn" in the job's DXF folder.
                string itemDoghe = String.Format("{0:000}", GPItemPrint.item);
                string code = "_" + itemDoghe + "_DOGHE_" + GPItemPrint.NumCode;
                filename = Path.Combine(CurrentJob.FullDxfPath, code) + ".prn";
            }
            else
            {
                // Other reader types use the item id as the file name in the job's DXF folder.
                filename = Path.Combine(CurrentJob.FullDxfPath, GPItemPrint.id) + ".prn";
            }

            RenderGraphics renderGraphics = new RenderGraphics();

            if (!tabConfig.tabAlternateColor)
            {
                backColor = false;
            }
            // Grows by tabRowHeight once per config entry, so three entries at 20 give 60; two
            // entries sharing a row still add twice.
            int s = 0;

            RenderTable tableContent = new RenderTable(tabConfig.tabRowCount, tabConfig.tabColCount);
            foreach (var item in items)
            {
                string title = FppTranslatorMsg.GetValue(item.title, "");

                if (FppTranslatorMsg.GetValue(item.title, "").Equals(FppTranslatorMsg.GetValue("IDL_MQ", "")) && FPProIni.General.MeasurementUnit == "INCHES")
                {
                    title = FppTranslatorMsg.GetValue("SQFT", "");
                }


                // Column 0 holds the bold label on the header background; column 1 receives the
                // value below.
                FppUtility.RepStyle.SetBoldCellStyle(tableContent.Cells[item.row, 0], FppTranslatorMsg.GetValue(title, ""), false, AlignHorzEnum.Left, currentRegularFontSize, true);
                tableContent.Rows[item.row].Height = (Unit)tabConfig.tabRowHeight;
                s = s + tabConfig.tabRowHeight;
                string datalabel = string.Empty;

                switch (item.title)
                {
                    case "ID":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        if (!string.IsNullOrEmpty(GPItemPrint.barCode))
                        {
                            datalabel = FppUtility.ConvertNewId(GPItemPrint.barCode);
                        }
                        else
                        {
                            datalabel = FppUtility.ConvertNewId(GPItemPrint.id);
                        }
                        break;
                    case "QUANTITA":
                        if (GPItemPrint.readerType == FPReaderType.CDINN)
                        {
                            datalabel = GPItemPrint.quantity.ToString();
                        }
                        else
                        {
                            if (separate)
                            {
                                // With separate set, quantity is the divisor, so the default of 0
                                // cannot be combined with separate true. CDINN items always show
                                // the raw quantity.
                                datalabel = (GPItemPrint.quantity / quantity).ToString();
                            }
                            else
                            {
                                datalabel = GPItemPrint.quantity.ToString();
                            }
                        }


                        break;
                    case "MISURE_LXH":
                        if (GPItemPrint.readerType == FPReaderType.CDINN)
                        {
                            // CDINN items show LDoghe x HDoghe with default precision instead of
                            // the item's length and height.
                            datalabel = MeasurementUnits.FormatDistance(GPItemPrint.LDoghe, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(GPItemPrint.HDoghe, true, false, -1, -1, false, false);
                        }
                        else
                        {
                            datalabel = MeasurementUnits.FormatDistance(GPItemPrint.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(GPItemPrint.height, true, false, -1, -1, false, false);
                        }
                        break;
                    case "PERIMETRO_2":
                        // Unlike the square table, perimeter and area here are per item, not
                        // multiplied by quantity.
                        datalabel = MeasurementUnits.FormatDistance(GPItemPrint.perimeter, false, true, 2, -1, false, false);
                        break;
                    case "IDL_MQ":
                        datalabel = MeasurementUnits.FormatArea(GPItemPrint.area, true, 1, 1);
                        break;
                    case "TIPO_2":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        datalabel = GPItemPrint.ItemLabel.ToString().Substring(5).ToString();
                        break;
                    case "VOCE_2":
                        if (this._sp_PrintNotLabel)
                        {
                            datalabel = "-";
                            break;
                        }
                        datalabel = GPItemPrint.item.ToString();
                        break;
                    case "PESO_UNITARIO_TOT":
                        {
                            if (GPItemPrint.readerType == FPReaderType.CDINN)
                            {
                                // CDINN items show their stored WeightDoghe and skip the density
                                // lookup.
                                datalabel = MeasurementUnits.FormatMass(GPItemPrint.WeightDoghe, false, -1, -1);
                            }
                            else
                            {
                                double gDens = 0;
                                if (sp_printPage == "RENDERGLASSLIST")
                                {
                                    gDens = ProfileCache.GetGlassDensity(GPItemPrint.code);
                                }
                                else if (sp_printPage == "RENDERPANNLIST")
                                {
                                    gDens = ProfileCache.GetPannDensity(GPItemPrint.code);
                                }
                                double weight = 0;
                                if (gDens > 0)
                                {

                                    // With labels suppressed or not, the weight covers the whole
                                    // quantity. Either way, the
                                    // slash-separated output below divides by quantity to give a
                                    // per-piece value and a total.
                                    if (this._sp_PrintNotLabel)
                                    {
                                        weight = Math.Round(dens * (GPItemPrint.area * GPItemPrint.quantity) / 1000, 3);

                                    }
                                    else
                                    {
                                        weight = Math.Round(dens * (GPItemPrint.area * GPItemPrint.quantity) / 1000, 3);
                                    }


                                }
                                // Values are joined with a backslash. Example: dens 25, area 2000,
                                // quantity 4 gives weight 200, so without separate the cell reads
                                // FormatMass(0.05) then FormatMass(0.2); with separate and
                                // quantity 2 it reads 0.025 and 0.1.
                                if (separate)
                                {
                                    datalabel = MeasurementUnits.FormatMass((weight / quantity / 1000) / GPItemPrint.quantity, true, 1, 1) + "\\" + MeasurementUnits.FormatMass((weight / quantity / 1000), true, 1, 1);
                                }
                                else
                                {
                                    datalabel = MeasurementUnits.FormatMass((weight / 1000) / GPItemPrint.quantity, true, 1, 1) + "\\" + MeasurementUnits.FormatMass((weight / 1000), true, 1, 1);
                                }

                            }
                            break;
                        }
                    case "RIFILATURA_DOGHE":
                        // Non-CDINN items leave this cell empty.
                        if (GPItemPrint.readerType == FPReaderType.CDINN)
                        {
                            datalabel = MeasurementUnits.FormatDistance(GPItemPrint.RefillDoghe, true, false, -1, -1, false, false);
                        }
                        break;
                }
                if (item.isBold)
                {
                    FppUtility.RepStyle.SetBoldCellStyle(tableContent.Cells[item.row, 1], datalabel, false, AlignHorzEnum.Left, currentRegularFontSize, backColor);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(tableContent.Cells[item.row, 1], datalabel, true, backColor, currentRegularFontSize);
                }

                if (tabConfig.tabShowGrid)
                {
                    tableContent.Cells[item.row, 1].Style.Borders.All = LineDef.Default;
                }
                else
                {
                    tableContent.Cells[item.row, 1].Style.Borders.All = LineDef.Empty;
                }
            }
            // The outer row takes the summed height so the drawing and the label table line up.
            renderTable.Rows[0].Height = (Unit)s;
            
            DxfDocument gx = new DxfDocument();
            // Renders the .prn drawing from the top-left corner into a box half the report width
            // wide and as tall as the row set just above.
            gx.DrawDXFProfileDirectly(renderGraphics.Graphics, 0, 0, FppUtility.RepWidth / 2, (int)renderTable.Rows[0].Height.Value, filename, true, false, false, 0.0, "", 2.0, false, 1, false, false, false, false);
            renderTable.Cells[0, 0].RenderObject = renderGraphics;

            // The inner label/value table sits in the right cell with a default border around it.
            renderTable.Cells[0, 1].RenderObject = tableContent;
            renderTable.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

            return renderTable;
        }


    }
}
