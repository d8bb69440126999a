/*
 * Lays out an optimisation results report as a C1 preview table. Each profile becomes a nested
 * RenderProfile row, with an optional stacked-bar image of the used, reusable and scrap
 * percentages. Classes get a header block and a weight summary table. DrawProfileTable,
 * RenderResocontoTable and RenderByClassInfo share the _currRows cursor: each call advances it and
 * inserts rows there, so rows appear in call order. Callers must set _totWeight, _totLength and
 * _profCount before DrawProfileTable, and _mainMenuExp and _lstPrintableClass before any class
 * check. GroupByUse and GroupByProfClass fill nested dictionaries that the caller owns, and the
 * static chart helpers return rendered images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.IO;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using C1.C1Preview;
using C1.Win.C1Chart;
using System.Collections;

using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Wpf.WinForm;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Config;

using DorraLor.FpPro.Dal;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources.Cache;

using FppUtilities;
using FppTranslator;

using ns = DorraLor.FpReport.Wpf.CC;
using FppPreview = DorraLor.FpReport.Wpf.CC.FppPreview;
using FppReport = DorraLor.FpReport.Wpf.CC.FppReport;
using AlignHorzEnum = C1.C1Preview.AlignHorzEnum;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A report table that keeps its own row cursor and running totals, so one instance should be
    /// used for one report at a time.
    /// </summary>
    public class RenderOptTableBase : RenderTable
    {
        /// <summary>
        /// Needed by CheckIfClassIsPrintable and RenderByClassInfo, which read its printable-class
        /// listing and its separate-page checkbox; it must be assigned before either is called.
        /// </summary>
        public MainMenuExp _mainMenuExp;
        /// <summary>
        /// Filled by UpdateReportTitle; it stays empty until that method runs.
        /// </summary>
        public string TitleMessage = string.Empty;

        /// <summary>
        /// Searched by exact class name in CheckIfClassIsPrintable; classes with no entry count as
        /// printable.
        /// </summary>
        public List<FpPro.Dal_m.BL.GruppiStampaInfo> _lstPrintableClass;

        /// <summary>
        /// Both values come from configuration in the sized constructor; the parameterless
        /// constructor leaves them at 0.
        /// </summary>
        public int _currentRegularFontSize;
        public int _currentRegularLineWidth;

        public bool _printClass;
        /// <summary>
        /// 0 selects bar items and the bar title; 1 selects arc items (OPAItems) in
        /// RenderResocontoTable, and any non-zero value adds the arc suffix to the title.
        /// </summary>
        public int _isArc;
        public int _defaultTempHeight;

        public int INFOLEGEND_HEIGHT = 15;
        /// <summary>
        /// Index of the last row filled; every rendering method advances it before inserting, so
        /// the first content lands at row 1 when it starts at 0.
        /// </summary>
        public int _currRows;
        public int _totPgs = 1; //Pagine Totali

        public int _profCount;
        /// <summary>
        /// Used to derive the scrap weight in DrawProfileTable: reusable plus scrap percent of this
        /// total.
        /// </summary>
        public double _totWeight;
        /// <summary>
        /// DrawProfileTable replaces a value of 0 with 1, but only after copying it into the
        /// profile data.
        /// </summary>
        public double _totLength;
        /// <summary>
        /// Hold the percentages of the last profile drawn, which feed the bar image.
        /// </summary>
        public double _Utilizzo;
        public double _Recupera;
        public double _Perdere;

        public int _bodyHDefaultPage;

        #region Costruttore

        /// <summary>
        /// Skips the configuration read, so font size and line width stay 0 unless set by hand.
        /// </summary>
        public RenderOptTableBase() { }

        public RenderOptTableBase(int rowCount, int colCount)
            : base(rowCount, colCount)
        {
            // Font size and line width for the whole report come from the RENDEROPTRESULTS /
            // PAGEOPTIONS page options.
            DrawPageOptions pgOpts = ConfigRead.ReadPageDrawOpt("RENDEROPTRESULTS", "PAGEOPTIONS");
            this._currentRegularFontSize = pgOpts.pageFontSize;
            this._currentRegularLineWidth = pgOpts.pageLineDrawWidth;
        }
        #endregion Costruttore

        #region Metodi

        #region Stampa

        /// <summary>
        /// Appends one profile row: it advances the cursor, builds a RenderProfile from opt and the
        /// running totals, and may draw the usage bar into a configured cell. The profile is then
        /// placed in column 0, spanning every column of this table.
        /// </summary>
        public void DrawProfileTable(FPProItemData opt, bool Arc = false)
        {
            base.Rows.Count += 1;
            this._currRows = _currRows + 1;
            // The new row sits at the advanced cursor, which is where the profile is placed at the
            // end.
            base.Rows.Insert(_currRows);

            // Weight lost to cuts; for example, PercReusable 10, PercScrap 5 and _totWeight 200
            // give (15 * 200) / 100 = 30.
            double PesoScarto = ((opt.PercReusable + opt.PercScrap) * this._totWeight) / 100;
            RenderProfileStructData prfStructData = new RenderProfileStructData();
            prfStructData.currentRegularLineWidth = _currentRegularLineWidth;
            prfStructData.totNumbPieces = this._profCount;
            prfStructData.dxfFile = opt.dxfFile;
            prfStructData.usage = opt.usage;
            prfStructData.series = opt.series;
            // A non-empty treatment code replaces the plain profile code, and the DXF lookup below
            // then searches with the treatment code.
            if (string.IsNullOrEmpty(opt.TreatmentCode))
            {
                prfStructData.code = opt.code;

            }
            else
            {
                prfStructData.code = opt.TreatmentCode;
            }
            prfStructData.length = opt.length;
            prfStructData.stock_code = opt.stock_code;
            prfStructData.externalTreatment = opt.externalTreatment;
            prfStructData.internalTreatment = opt.internalTreatment;
            prfStructData.Description = opt.Description;
            prfStructData.totLength = this._totLength;
            prfStructData.totWeight = this._totWeight;
            prfStructData.Resoconto = true;
            prfStructData.PesoScarto = PesoScarto;
            DxfDocument dxfDoc = new DxfDocument();
            // The length is passed as its default string form, together with series and code, to
            // find an alternative bar-length code in the DXF data.
            prfStructData.barLenAltCode = dxfDoc.ReadAlternativeCodeBarLenFromDxf(prfStructData.length.ToString(), prfStructData.series, prfStructData.code);

            RenderProfile RenderProfile = new RenderProfile(prfStructData, "RENDEROPTRESULTS", "RENDERPROFILE", null, 0);

            // The profile data has already copied _totLength, so this guard only changes what
            // later calls pass on, giving 1 in place of 0.
            if (this._totLength == 0)
            {
                this._totLength = 1;
            }
            this._Utilizzo = opt.PercUsed;
            this._Recupera = opt.PercReusable;
            this._Perdere = opt.PercScrap;

            // The bar image is built only when the IMAGE_GRAPH column is visible in the
            // OPTBARIMAGE configuration; otherwise the profile keeps its default width.
            if (ConfigRead.IsColumnVisibleCUTL("RENDEROPTRESULTS", "OPTBARIMAGE", "IMAGE_GRAPH"))
            {
                ColumnDetailBarGraph colBarData = ConfigRead.ReadColDataBarGraph("RENDEROPTRESULTS", "OPTBARIMAGE");
                // Scrap is passed in, but AddBar recalculates it as 100 minus the other two
                // percentages.
                System.Drawing.Image imgBar = AddBar(RenderProfile.Cells[colBarData.row, colBarData.col], this._Utilizzo, this._Recupera, this._Perdere);
                // The chart image is written as PNG to memory and loaded again into a RenderImage,
                // whose image is what the cell receives.
                MemoryStream stream = new MemoryStream();
                imgBar.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                RenderImage barRenderImage = new RenderImage(System.Drawing.Image.FromStream(stream));
                // The configured row and column spans let the bar cover several profile cells from
                // the configured origin.
                RenderProfile.Cells[colBarData.row, colBarData.col].SpanCols = colBarData.spanCol; ;
                RenderProfile.Cells[colBarData.row, colBarData.col].SpanRows = colBarData.spanRow;
                RenderProfile.Cells[colBarData.row, colBarData.col].Image = barRenderImage.Image;
                RenderProfile.Cells[colBarData.row, colBarData.col].Style.Borders.All = C1.C1Preview.LineDef.Default;
                RenderProfile.Width = FppUtility.RepWidth;
            }

            // The whole profile is a single nested object in column 0, so column widths here do
            // not affect its inner layout.
            Cells[_currRows, 0].RenderObject = RenderProfile;
            Cells[_currRows, 0].SpanCols = Cols.Count;
        }

        // per cambiare il titolo della stampa per archi e barre
        public void UpdateReportTitle(int totPieces)
        {
            // Bars get the plain translated title; any other _isArc value appends a space and the
            // translated arc word.
            if (this._isArc == 0)
            {
                TitleMessage = FppTranslatorMsg.GetValue("RESOCONTO_OTTIMIZZAZIONE_BARRE_2", "");
            }
            else
            {
                TitleMessage = FppTranslatorMsg.GetValue("RESOCONTO_OTTIMIZZAZIONE_BARRE_2", "") + " " + FppTranslatorMsg.GetValue("ARCHI", "");
            }
        }

        /// <summary>
        /// Returns false only when a matching entry exists and is marked not printable. A class
        /// with no entry, or with IsPrintable true, returns true.
        /// </summary>
        public bool CheckIfClassIsPrintable(string profileClassName)
        {
            // Called on every check, before the list lookup.
            _mainMenuExp.ListPrintableClasses(profileClassName);
            // Find returns the first entry whose ClassName equals the argument exactly, case
            // included.
            FpPro.Dal_m.BL.GruppiStampaInfo grpStmpInfo = _lstPrintableClass.Find(
                    delegate (FpPro.Dal_m.BL.GruppiStampaInfo grpPrntInfo) { return ((grpPrntInfo.ClassName == profileClassName)); }
                );
            if (grpStmpInfo != null)
            {
                if (grpStmpInfo.IsPrintable == false)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        #region Methods

        /// <summary>
        /// Splits lstProf by ElementType and files each part under outer[type][profCode]. For
        /// example, code "A" with types 1, 1, 2 yields outer[1]["A"] with two items and
        /// outer[2]["A"] with one.
        /// </summary>
        public void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProItemData>>> dctLstGroupedByUse, List<FPProItemData> lstProf)
        {
            var lstGrpByUse = lstProf.GroupBy(use => use.ElementType);

            foreach (var grpByUse in lstGrpByUse)
            {
                // TryGetValue overwrites this with null on a miss, which is why the miss branch
                // builds its own dictionary.
                Dictionary<string, List<FPProItemData>> dctFpProDataByProfileCode = new Dictionary<string, List<FPProItemData>>();
                // verifico la presenza in dizionario della chiave corrente
                if (!dctLstGroupedByUse.TryGetValue(grpByUse.Key, out dctFpProDataByProfileCode))
                {
                    //se non presente inserisco 
                    Dictionary<string, List<FPProItemData>> dctFPProItemData = new Dictionary<string, List<FPProItemData>>();
                    // A type seen for the first time gets a new inner dictionary holding only this
                    // code.
                    dctFPProItemData.Add(profCode, grpByUse.ToList());
                    // Dictionary.Add throws if profCode is already listed under an existing type,
                    // so each code must be grouped once per outer dictionary.
                    dctLstGroupedByUse.Add(grpByUse.Key, dctFPProItemData);
                }
                else
                {
                    //se presente inserisco ed aggiorno in dizionario la chiave corrente
                    dctFpProDataByProfileCode.Add(profCode, grpByUse.ToList());
                }
            }
        }

        #endregion Methods

        #endregion Stampa

        #region Informazioni

        /// <summary>
        /// Renders the three percentages as an image from an off-screen C1Chart that is 800 x 100
        /// at scale 2. Type 0 gives a horizontal stacked 100% bar with hidden axes; any other type
        /// gives a pie. The legend shows each series' percentage text.
        /// </summary>
        public static Image AddBar(TableCell Cell, double Utilizzo = 0, double Recupera = 0, double Perdere = 0, int type = 0)
        {
            int scale = 2;

            C1Chart BarChartPrintControl = new C1Chart();
            // The cell bounds only set the chart's position; the size is fixed by scale.
            BarChartPrintControl.Left = Cell.Bounds.Left;
            BarChartPrintControl.Top = Cell.Bounds.Top;
            BarChartPrintControl.Width = 400 * scale;
            BarChartPrintControl.Height = 50 * scale;

            BarChartPrintControl.Style.BackColor = Color.Transparent; //assign transparent back color to entire chart control
            BarChartPrintControl.Style.Border.BorderStyle = BorderStyleEnum.Solid; //Border around chart
            BarChartPrintControl.Style.HatchStyle = HatchStyleEnum.None;

            //Style legend          
            C1.Win.C1Chart.Legend Legend = BarChartPrintControl.Legend;

            Legend.Compass = CompassEnum.East;
            Legend.Style.Border.BorderStyle = BorderStyleEnum.Solid;
            Legend.Style.Border.Color = Color.White;
            Legend.Style.Border.Thickness = 1;
            Legend.Style.Font = FontCache.GetFontObject("Arial", 6, FontStyle.Regular);
            Legend.Style.HorizontalAlignment = C1.Win.C1Chart.AlignHorzEnum.Center;
            Legend.Visible = true;

            //Style Area
            Area BarChartArea = BarChartPrintControl.ChartArea;

            BarChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
            BarChartArea.Style.Border.Thickness = 1;

            //Style Label Default
            BarChartPrintControl.ChartLabels.DefaultLabelStyle.BackColor = SystemColors.Info;
            BarChartPrintControl.ChartLabels.DefaultLabelStyle.Border.BorderStyle = BorderStyleEnum.DashDot;

            // All series and styling go into the first chart group.
            ChartGroup ACG = BarChartPrintControl.ChartGroups[0] as ChartGroup;

            if (type == 0)
            {
                ACG.ChartType = Chart2DTypeEnum.Bar;
                ACG.Stacked = true;
                ACG.Is100Percent = true;
                ACG.Use3D = true;
                // Inverting the area turns the vertical stacked bar horizontal, so the segments
                // run left to right.
                BarChartArea.Inverted = true;
                BarChartArea.AxisX.Visible = false;
                BarChartArea.AxisY.Visible = false;
            }
            else
            {
                ACG.ChartType = Chart2DTypeEnum.Pie;
                ACG.Pie.OtherOffset = 0;
            }

            ChartData CD = ACG.ChartData; //CD Stand For Chart Data

            // Clearing first ensures the chart holds exactly the three series added below.
            CD.SeriesList.Clear();

            Utilizzo = Math.Round(Utilizzo, 2);
            Recupera = Math.Round(Recupera, 2);
            // The scrap argument is ignored: for example, 82.456 and 10.1 round to 82.46 and 10.1,
            // and scrap becomes round(100 - 82.46 - 10.1, 2) = 7.44.
            Perdere = Math.Round((100 - Utilizzo - Recupera), 2);


            Double[] chartData = { Utilizzo, Recupera, Perdere };
            Color[] colDraw = { Color.Green, Color.Orange, Color.Gray };

            // Series 0 is used material (green, cross hatch), 1 is reusable scrap (orange, light
            // diagonal) and 2 is lost scrap (gray, solid fill).
            for (int i = 0; i < chartData.Length; i++)
            {
                ChartDataSeries ACDS = CD.SeriesList.AddNewSeries(); //ACDS Stand For A Chart Data Series

                ACDS.PointData.Length = 1; //sets number of Points its to be a collection of 1 point           
                // Each series has one point at x = 1, so the stacked parts share one bar and
                // together make 100%.
                ACDS.PointData[0] = new PointF(1, (float)chartData[i]); // here we are attaching 1 point to the data index


                //style the points
                if (i == 0)
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Hatch;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.DiagonalCross;
                }
                else if (i == 1)
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Hatch;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.LightDownwardDiagonal;
                }
                else
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Solid;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.BackwardDiagonal;
                }


                ACDS.LineStyle.Color = colDraw[i];
                // This placeholder label is replaced at the end of the iteration by the percentage
                // text.
                ACDS.Label = i.ToString();


                //style the percentage label

                // adding a label to draw the values next to points
                Label ALBeer = BarChartPrintControl.ChartLabels.LabelsCollection.AddNewLabel();
                // The label is tied to point 0 of series i in group 0; it stays hidden, and only
                // its text is used.
                ALBeer.AttachMethod = AttachMethodEnum.DataIndex;

                AttachMethodData AMDBeer = ALBeer.AttachMethodData;
                AMDBeer.GroupIndex = 0;             // Id Of Our TopMost Group
                AMDBeer.PointIndex = 0;             // Id Of Our Index We Plotted, Remember Count Starts at 0
                AMDBeer.SeriesIndex = i;    // The Index of the series containing the point
                // Set on every pass, this Consolas 16 font replaces the Arial 6 legend font set
                // above.
                BarChartPrintControl.Legend.Style.Font = FontCache.GetFontObject("Consolas", 8 * scale, FontStyle.Regular);

                if (i == 0)
                {
                    string space = "";
                    int LarghezzaMassima = "99.99%".Length;
                    // The text is the rounded value in its default culture form plus "%", for
                    // example "82.46%" or "0%".
                    string valorePercentuale = chartData[i].ToString() + "%";
                    int LarghezzaScelta = valorePercentuale.Length;
                    if (LarghezzaScelta < LarghezzaMassima)
                    {
                        int fino = LarghezzaMassima - LarghezzaScelta;
                        for (int k = 0; k < fino; k++)
                        {
                            space += " ";
                        }
                    }
                    if (chartData[i] == 0)
                    {
                        space = " ";
                    }
                    valorePercentuale = chartData[i].ToString() + "%";
                    ALBeer.Text = valorePercentuale; // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    // Used material keeps an offset of 5; the two scrap labels use 10.
                    ALBeer.Offset = 5;
                    ALBeer.Visible = false;
                }
                if (i == 1)
                {
                    string space = "";
                    int LarghezzaMassima = "99.99%".Length;
                    string valorePercentuale = chartData[i].ToString() + "%";
                    int LarghezzaScelta = valorePercentuale.Length;
                    if (LarghezzaScelta < LarghezzaMassima)
                    {
                        int fino = LarghezzaMassima - LarghezzaScelta;
                        for (int k = 0; k < fino; k++)
                        {
                            space += " ";
                        }
                    }
                    if (chartData[i] == 0)
                    {
                        space = " ";
                    }
                    valorePercentuale = chartData[i].ToString() + "%";
                    ALBeer.Text = valorePercentuale; // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    ALBeer.Offset = 10;
                    ALBeer.Visible = false;
                }
                if (i == 2)
                {
                    string space = "";
                    int LarghezzaMassima = "99.99%".Length;
                    string valorePercentuale = chartData[i].ToString() + "%";
                    int LarghezzaScelta = valorePercentuale.Length;
                    if (LarghezzaScelta < LarghezzaMassima)
                    {
                        int fino = LarghezzaMassima - LarghezzaScelta;
                        for (int k = 0; k < fino; k++)
                        {
                            space += " ";
                        }
                    }
                    if (chartData[i] == 0)
                    {
                        space = " ";
                    }
                    valorePercentuale = chartData[i].ToString() + "%";
                    ALBeer.Text = valorePercentuale; // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    ALBeer.Offset = 10;
                    ALBeer.Visible = false;
                }
                // The legend shows series labels, so each legend entry reads as that segment's
                // percentage.
                ACDS.Label = ALBeer.Text;
            }

            BarChartPrintControl.ChartGroups[0].ShowOutline = true; // shows outline of bar       

            // The off-screen control is drawn to an image; no form is involved.
            Image barChart = BarChartPrintControl.GetImage();
            return barChart;
        }

        /// <summary>
        /// Builds the same bar chart but 400 x 100 and with the chart group hidden, so the image
        /// carries only the legend. Each legend entry is a translated caption for used, reusable
        /// and lost material instead of a number. The values and type are not reflected in the
        /// result beyond the legend order.
        /// </summary>
        public static Image AddGraphLegend(TableCell Cell, double Utilizzo = 0, double Recupera = 0, double Perdere = 0, int type = 0)
        {
            int scale = 2;

            C1Chart BarChartPrintControl = new C1Chart();
            BarChartPrintControl.Left = Cell.Bounds.Left;
            BarChartPrintControl.Top = Cell.Bounds.Top;
            BarChartPrintControl.Width = 200 * scale;
            BarChartPrintControl.Height = 50 * scale;

            BarChartPrintControl.Style.BackColor = Color.Transparent; //assign transparent back color to entire chart control
            BarChartPrintControl.Style.Border.BorderStyle = BorderStyleEnum.Solid; //Border around chart
            BarChartPrintControl.Style.HatchStyle = HatchStyleEnum.None;

            //Style legend          
            C1.Win.C1Chart.Legend Legend = BarChartPrintControl.Legend;

            Legend.Compass = CompassEnum.East;
            Legend.Style.Border.BorderStyle = BorderStyleEnum.Solid;
            Legend.Style.Border.Color = Color.White;
            Legend.Style.Border.Thickness = 1;
            Legend.Style.Font = FontCache.GetFontObject("Arial", 6, FontStyle.Regular);
            Legend.Style.HorizontalAlignment = C1.Win.C1Chart.AlignHorzEnum.Center;
            Legend.Visible = true;

            //Style Area
            Area BarChartArea = BarChartPrintControl.ChartArea;

            BarChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
            BarChartArea.Style.Border.Thickness = 1;

            //Style Label Default
            BarChartPrintControl.ChartLabels.DefaultLabelStyle.BackColor = SystemColors.Info;
            BarChartPrintControl.ChartLabels.DefaultLabelStyle.Border.BorderStyle = BorderStyleEnum.DashDot;

            ChartGroup ACG = BarChartPrintControl.ChartGroups[0] as ChartGroup;
            ACG.ChartType = Chart2DTypeEnum.Bar;
            ACG.Stacked = true;
            ACG.Is100Percent = true;
            ACG.Use3D = true;
            BarChartArea.Inverted = true;
            BarChartArea.AxisX.Visible = false;
            BarChartArea.AxisY.Visible = false;
            // Hiding the group leaves the legend, which still lists the three series added below.
            ACG.Visible = false;

            ChartData CD = ACG.ChartData; //CD Stand For Chart Data

            CD.SeriesList.Clear();

            Utilizzo = Math.Round(Utilizzo, 2);
            Recupera = Math.Round(Recupera, 2);
            // The same rounding as AddBar keeps the series order and count identical between the
            // two images.
            Perdere = Math.Round((100 - Utilizzo - Recupera), 2);


            Double[] chartData = { Utilizzo, Recupera, Perdere };
            Color[] colDraw = { System.Drawing.Color.Green, System.Drawing.Color.Orange, System.Drawing.Color.Gray };

            for (int i = 0; i < chartData.Length; i++)
            {
                ChartDataSeries ACDS = CD.SeriesList.AddNewSeries(); //ACDS Stand For A Chart Data Series

                ACDS.PointData.Length = 1; //sets number of Points its to be a collection of 1 point           
                ACDS.PointData[0] = new PointF(1, (float)chartData[i]); // here we are attaching 1 point to the data index


                //style the points
                if (i == 0)
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Hatch;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.DiagonalCross;
                }
                else if (i == 1)
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Hatch;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.LightDownwardDiagonal;
                }
                else
                {
                    ACDS.FillStyle.FillType = FillTypeEnum.Solid;
                    ACDS.FillStyle.HatchStyle = HatchStyleEnum.BackwardDiagonal;
                }


                ACDS.LineStyle.Color = colDraw[i];
                ACDS.Label = i.ToString();


                //style the percentage label

                // adding a label to draw the values next to points
                Label ALBeer = BarChartPrintControl.ChartLabels.LabelsCollection.AddNewLabel();
                ALBeer.AttachMethod = AttachMethodEnum.DataIndex;

                AttachMethodData AMDBeer = ALBeer.AttachMethodData;
                AMDBeer.GroupIndex = 0;             // Id Of Our TopMost Group
                AMDBeer.PointIndex = 0;             // Id Of Our Index We Plotted, Remember Count Starts at 0
                AMDBeer.SeriesIndex = i;    // The Index of the series containing the point
                BarChartPrintControl.Legend.Style.Font = FontCache.GetFontObject("Consolas", 8 * scale, FontStyle.Regular);

                if (i == 0)
                {
                    // The caption replaces the percentage, so this image serves as a key for the
                    // bars made by AddBar.
                    ALBeer.Text = FppTranslatorMsg.GetValue("UTILIZZO_4", ""); // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    ALBeer.Offset = 5;
                    ALBeer.Visible = false;
                }
                if (i == 1)
                {
                    ALBeer.Text = FppTranslatorMsg.GetValue("SCARTO_RECUPERABILE_4", ""); // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    ALBeer.Offset = 10;
                    ALBeer.Visible = false;
                }
                if (i == 2)
                {
                    ALBeer.Text = FppTranslatorMsg.GetValue("SCARTO_A_PERDERE_4", ""); // a string of data we can pass to the label
                    ALBeer.Compass = LabelCompassEnum.North;
                    ALBeer.Connected = true;
                    ALBeer.Offset = 10;
                    ALBeer.Visible = false;
                }
                // Translated captions become the legend entries in green, orange and gray order.
                ACDS.Label = ALBeer.Text;
            }

            BarChartPrintControl.ChartGroups[0].ShowOutline = true; // shows outline of bar       

            Image barChart = BarChartPrintControl.GetImage();
            return barChart;
        }
        #endregion Informazioni


        #region Resoconto

        #region Methods

        /// <summary>
        /// Merges profile-code groups into outer[classType][code]. The class comes from the first
        /// item of each group, and an existing code entry gets the new items appended.
        /// </summary>
        public void GroupByProfClass(Dictionary<string, Dictionary<string, List<FPProItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProItemData>> groupedByProfCode)
        {
            // GroupBy never yields empty groups, so reading element 0 below cannot fail on an
            // empty group.
            foreach (var fgrp in groupedByProfCode)
            {
                // TryGetValue replaces this with null on a miss, so the miss branch creates a new
                // dictionary.
                Dictionary<string, List<FPProItemData>> dcLstCurrentClass = new Dictionary<string, List<FPProItemData>>();
                // Aggiorna Dizionario delle diverse classi        
                if (dcLstGroupedByClassByCode.TryGetValue(fgrp.ToList()[0].classType, out dcLstCurrentClass))
                {
                    List<FPProItemData> lstProfData = new List<FPProItemData>();
                    //già presente
                    if (dcLstCurrentClass.TryGetValue(fgrp.Key.Trim().ToUpper(), out lstProfData))
                    {
                        // Appends to the list already stored, so repeated calls collect all items
                        // for a class and code.
                        lstProfData.AddRange(fgrp);
                    }
                    else //non presente
                    {
                        lstProfData = new List<FPProItemData>();
                        lstProfData.AddRange(fgrp);
                        // Dictionary.Add throws if the same key is already present in this class.
                        dcLstCurrentClass.Add(fgrp.Key, lstProfData); //aggiungo
                    }
                }
                else // non presente
                {
                    dcLstCurrentClass = new Dictionary<string, List<FPProItemData>>();
                    dcLstCurrentClass.Add(fgrp.Key, fgrp.ToList());
                    // The new class entry starts with this code's items as a fresh list.
                    dcLstGroupedByClassByCode.Add(fgrp.ToList()[0].classType, dcLstCurrentClass);
                }
            }
        }

        /// <summary>
        /// Computes one weight per class from the current job's items and adds a centred summary
        /// table with title, header, one row per class and a total. The table goes into the next
        /// row of this table, at column 3.
        /// </summary>
        public void RenderResocontoTable(Dictionary<string, Dictionary<string, List<FPProItemData>>> dcLstGroupedByClassByCode)
        {
            double totClasstotWeightInDestinationUnit = 0;
            Dictionary<string, double> dctWeightForClass = new Dictionary<string, double>();
            // Arc or bar items are chosen by _isArc and filtered again by isarc, then grouped by
            // class. The classes are distinct, so the dictionary Add below cannot collide.
            foreach (var classOpt in (this._isArc == 1 ? CurrentJob.OPAItems : CurrentJob.OPTItems).Where(x => x.isarc == this._isArc).GroupBy(opt => new{ opt.classType}))
            {
                double classTotWeight = 0;
                double barTotLengthInDestinationUnit = 0;
                FPProItemData opt = classOpt.First();
                // Only printable classes not excluded from driver export add weight; the check
                // reads the first item of the class only.
                if (CheckIfClassIsPrintable(opt.classType) && (opt.ExcludeFromDriverExport == 0))
                {
                    // Each bar ID counts once, using its first item's length and quantity.
                    foreach (var groupedByBarIDOpt in classOpt.ToList().GroupBy(FPProItemData => FPProItemData.BarId))
                    {
                        FPProItemData barOpt = groupedByBarIDOpt.First();
                        barTotLengthInDestinationUnit = 0;
                        barTotLengthInDestinationUnit += barOpt.length * barOpt.quantity;
                        double cmpDensity = ProfileCache.GetDensity(barOpt.code);
                        // Weight is density x length x quantity / 1000, rounded to 3 places; for
                        // example, density 1.5, length 6000 and quantity 2 give 18. Profiles with
                        // zero or negative density add nothing.
                        if (cmpDensity > 0) { classTotWeight += Math.Round(((cmpDensity * barTotLengthInDestinationUnit) / (1000)), 3); }

                    }
                    totClasstotWeightInDestinationUnit += classTotWeight;
                }
                // Classes that fail the check are still listed, with weight 0, and add nothing to
                // the total.
                dctWeightForClass.Add(opt.classType, classTotWeight);
            }

            // Nothing is inserted and the cursor does not move when there are no classes.
            if (dctWeightForClass.Count > 0)
            {
                this._currRows = _currRows + 1;
                base.Rows.Insert(_currRows);

                // Rows: 0 is the title, 1 the header, 2..n+1 the classes and n+2 the total; for
                // example, 2 classes give 5 rows with the total in row 4.
                RenderTable _ResocontoPesiTable = new RenderTable(dctWeightForClass.Count + 3, 2);

                _ResocontoPesiTable.Height = 0;

                // Height is 4 per row, for example 20 for 5 rows, because it is summed from 0.
                for (int i = 0; i < _ResocontoPesiTable.Rows.Count; i++)
                {
                    _ResocontoPesiTable.Rows[i].Height = 4;
                    _ResocontoPesiTable.Height = _ResocontoPesiTable.Height + 4;
                }

                _ResocontoPesiTable.Width = 100;
                _ResocontoPesiTable.Cols[1].Width = 15;

                int i1 = 0;
                foreach (KeyValuePair<string, double> class_W in dctWeightForClass)
                {
                    // Classes appear in dictionary order, starting at row 2 below the title and
                    // header.
                    FppUtility.RepStyle.SetCellStyle(_ResocontoPesiTable.Cells[i1 + 2, 0], class_W.Key, false, false, this._currentRegularFontSize);
                    // Weights are formatted in the current mass unit, the same unit named in the
                    // header.
                    FppUtility.RepStyle.SetCellStyle(_ResocontoPesiTable.Cells[i1 + 2, 1], MeasurementUnits.FormatMass(class_W.Value), false, false, this._currentRegularFontSize);
                    _ResocontoPesiTable.Cells[i1 + 2, 1].CellStyle.TextAlignHorz = AlignHorzEnum.Right;
                    _ResocontoPesiTable.Cells[i1 + 2, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                    _ResocontoPesiTable.Style.GridLines.All = FppUtility.RepStyle.GridLineStyle;
                    i1++;
                }

                // The title spans both columns of the summary.
                _ResocontoPesiTable.Cells[0, 0].SpanCols = 2;
                FppUtility.RepStyle.SetBoldCellStyle(_ResocontoPesiTable.Cells[0, 0],
                    FppTranslatorMsg.GetValue("RESOCONTO_PESI_PER_CLASSE_2", ""),
                    false, AlignVertEnum.Center, AlignHorzEnum.Center, this._currentRegularFontSize, true);

                FppUtility.RepStyle.SetBoldCellStyle(
                    _ResocontoPesiTable.Cells[1, 0],
                    FppTranslatorMsg.GetValue("CLASSE", ""),
                    false, AlignHorzEnum.Left, this._currentRegularFontSize, true);
                FppUtility.RepStyle.SetBoldCellStyle(
                    _ResocontoPesiTable.Cells[1, 1],
                    string.Format("{0}({1})", FppTranslatorMsg.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit),
                    false, AlignHorzEnum.Right, this._currentRegularFontSize, true);

                // The table is 100 wide, so subtracting 50 from half the A4 width centres it.
                _ResocontoPesiTable.X = FppUtility.GetA4Width / 2 - 50;

                FppUtility.RepStyle.SetBoldCellStyle(_ResocontoPesiTable.Cells[dctWeightForClass.Count + 2, 0],
                    FppTranslatorMsg.GetValue("Tot", ""),
                    false, AlignHorzEnum.Left, this._currentRegularFontSize, true);
                FppUtility.RepStyle.SetBoldCellStyle(_ResocontoPesiTable.Cells[dctWeightForClass.Count + 2, 1],
                    MeasurementUnits.FormatMass(totClasstotWeightInDestinationUnit),
                    false, AlignHorzEnum.Right, this._currentRegularFontSize, true);

                _ResocontoPesiTable.X = FppUtility.GetA4Width / 2 - 50;
                // Column index 3 must exist in this table for the summary to be placed.
                Cells[_currRows, 3].RenderObject = _ResocontoPesiTable;
                Cells[_currRows, 3].SpanCols = 4;
            }
        }

        /// <summary>
        /// Starts a class section and returns a one-row, six-column header with the caption and the
        /// class name. The caller places the returned table. From the second class on, it inserts
        /// separator rows and moves the cursor first.
        /// </summary>
        public RenderTable RenderByClassInfo(ref bool pgBroken, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            // ***********************************************
            // RenderTable per la stampa degli elementi per classe
            // ***********************************************

            RenderTable _prfData4Class = new RenderTable(1, 6);

            //**************
            //SEPARATORE DI CLASSE - DELIMITER OPTIONS
            //**************

            totClasses += 1;
            // Only sections after the first get the separator, a blank row then an empty row,
            // moving the cursor by 2.
            if (totClasses > 1)
            {
                base.Rows.Count += 1;
                this._currRows = _currRows + 1;
                base.Rows.Insert(_currRows);
                Cells[_currRows, 0].Text = " ";
                base.Rows.Count += 1;
                this._currRows = _currRows + 1;
                base.Rows.Insert(_currRows);
            }

            // IsChecked is nullable, so .Value throws if the checkbox is indeterminate; the first
            // class never asks for a page break.
            if (_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value && totClasses > 1)
            {
                pgBroken = true;
            }
            else
            {
                pgBroken = false;
            }

            //Start With One Class

            FppUtility.RepStyle.SetBoldCellStyle(_prfData4Class.Cells[0, 0], FppTranslatorMsg.GetValue("CLASSE", ":"), false, this._currentRegularFontSize, 0.5);
            // The class name spans columns 1 to 4 of the header.
            FppUtility.RepStyle.SetCellStyle(_prfData4Class.Cells[0, 1], classTypeName, false, true, this._currentRegularFontSize);
            _prfData4Class.Cells[0, 1].SpanCols = 4;

            // Reports the cursor after any separators so the caller can find this section's row,
            // and resets the piece count to 0 for the caller to add to.
            curRowTotPiece = this._currRows;
            totPieces = 0;
            return _prfData4Class;
            //End With One Class

        }
        #endregion Methods



        #endregion Resoconto


        #endregion Metodi
    }
}
