/*
 * Builds the manufacturing list for one job item as a C1 preview table of TOT_COLS columns. It
 * holds a header block with the item's data, weights and section drawings, then profile rows
 * grouped by class, then glass, panel and fitting rows. The constructor does all the work: it
 * reads page options, sets up the fixed rows and column widths, then calls AddProfSectionMac
 * (which ends by calling AddGlass and AddPanels) and AddFittings, so that call order fixes the
 * order of the sections. Each content row is inserted just above the table's last row, which stays
 * at the bottom. Data comes from the JobItemInfo lists, ProfileCache densities, and PRN drawings
 * and text files under CurrentJob.FullDxfPath. Checkbox and radio choices on MainMenuExp also
 * steer the output.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppTranslator;
using FppUtilities;
using Color = System.Drawing.Color;
using UnionType = FppUtilities.DxfTables.UnionType;

#endregion



namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The whole list is one table. The constructor fills the instance state (font size, line
    /// width, row cursors), and every Add method reads it while appending rows.
    /// </summary>
    public class RenderManufacturingListSec : RenderTable
    {
        #region Constants and Fields

        /// <summary>
        /// Column count of the outer table. Full-width rows span all of them, profile sub-tables
        /// use TOT_COLS - 3 = 9 columns, and fitting sub-tables use TOT_COLS - 8 = 4.
        /// </summary>
        private const int TOT_COLS = 12;
        /// <summary>
        /// The constructor fills this with the translated value of the DISTINTA_DI_FABR key. It
        /// stays empty when the parameterless constructor is used.
        /// </summary>
        public string TitleMessage = string.Empty;
        /// <summary>
        /// The constructor adds a single 0 entry, and the list is handed to RenderMacInfo for every
        /// machining row.
        /// </summary>
        private readonly List<int> lstCellsPgHeaderRowIndex = new List<int>();
   

        /// <summary>
        /// Size of the main section drawing cell (both width and height in the picture table). Also
        /// the width of outer column 1, the last column of each profile sub-table and the code
        /// column of each fitting sub-table.
        /// </summary>
        private const int MEAS_MAIN_SEC_DRAW = 60;
        /// <summary>
        /// Size of the secondary H and V section drawings, and the width of outer columns 7 to 10.
        /// </summary>
        private const int MEAS_SECOND_SEC_DRAW = 35;
        private MainMenuExp _mainMenuExp;
        private JobItemInfo _jobItemInfo;
        /// <summary>
        /// Read from the RENDERMANUFACTURINGLIST page options. Every cell in the report is styled
        /// with this font size.
        /// </summary>
        private int _currentRegularFontSize;
        /// <summary>
        /// Also from the page options. It is passed to the H and V drawing calls as is, and to the
        /// main drawing call divided by 5 with integer division.
        /// </summary>
        private int _currentRegularLineWidth;
        /// <summary>
        /// Body height of the page template. The constructor picks it from the first-page or
        /// default-page template, and AddProfMac passes it by reference into RenderMacInfo.
        /// </summary>
        private int defaultTempHeight;
        /// <summary>
        /// Row index of the first profile class heading. It is set only while it is still 0, so
        /// later groups leave it unchanged.
        /// </summary>
        private int _indexFirstProfAdded;
        /// <summary>
        /// Static, so all instances share it. AddProfSectionMac overwrites it for every profile it
        /// builds, and FindProfByCodeAndDescr compares against whatever value it last held.
        /// </summary>
        private static ProfileManLstview _currentProf;
        /// <summary>
        /// Starts at 1 and is passed by reference to RenderMacInfo for each machining row.
        /// </summary>
        private int totPgs = 1;
        /// <summary>
        /// Row cursor for AddFittings: the outer row where the next fitting heading, column header
        /// or data row is written.
        /// </summary>
        private int _currentFitInd;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Builds nothing. The fields keep their initializers, and no report content is added; all
        /// content comes from the other constructor.
        /// </summary>
        public RenderManufacturingListSec()
        {
        }

        /// <summary>
        /// base(3, TOT_COLS) creates a table of 3 rows and 12 columns before this body runs.
        /// </summary>
        public RenderManufacturingListSec(C1PrintDocument doc, JobItemInfo jobItemInfo, MainMenuExp mainMenuExp)
            : base(3, TOT_COLS)
        {
            _mainMenuExp = mainMenuExp;
            _jobItemInfo = jobItemInfo;
            // Font size and line width for the whole report come from the RENDERMANUFACTURINGLIST
            // section, PAGEOPTIONS key, of the configuration.
            DrawPageOptions dPageOps = ConfigRead.ReadPageDrawOpt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS");
            _currentRegularFontSize = dPageOps.pageFontSize;
            _currentRegularLineWidth = dPageOps.pageLineDrawWidth;
            lstCellsPgHeaderRowIndex.Add(0);

            // The shared RendererCutList.CurrentRepPageNumber decides the template: 0 uses the
            // first-page body height, and any other value uses the default-page body height.
            if (RendererCutList.CurrentRepPageNumber == 0)
            {
                defaultTempHeight = Template.Default(doc).BodyHeightFirstPage;
            }
            else
            {
                defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;
            }


            // The title text is translated once here and is not placed in any cell by this class.
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_DI_FABR");

            // Inserting at 0 shifts the three base rows down, giving rows 0 to 3. The header block
            // goes into row 2, which was base row 1.
            Rows.Insert(0);
            Cells[2, 0].SpanCols = TOT_COLS;
            Cells[2, 0].RenderObject = TablePageHeader(doc);

            // A second insert at 3 gives five rows. Row 3 gets the separator border set below, and
            // row 4 stays last, which is why every Add method inserts at Rows.Count - 1.
            Rows.Insert(3);
            Cells[3, 0].SpanCols = TOT_COLS;

            // Row 1 spans the full width but gets no content here.
            Cells[1, 0].SpanCols = TOT_COLS;

         
            // Columns 7 to 10 share the secondary drawing size and column 1 takes the main drawing
            // size. Column 11 keeps its default width.
            Cols[0].Width = 20;
            Cols[1].Width = MEAS_MAIN_SEC_DRAW;
            Cols[2].Width = 20;
            Cols[3].Width = 15;
            Cols[4].Width = 25;
            Cols[5].Width = 15;
            Cols[6].Width = 10;
            Cols[7].Width = MEAS_SECOND_SEC_DRAW;
            Cols[8].Width = MEAS_SECOND_SEC_DRAW;
            Cols[9].Width = MEAS_SECOND_SEC_DRAW;
            Cols[10].Width = MEAS_SECOND_SEC_DRAW;
            // The top border of row 3 draws the section separator line under the header block.
            Cells[3, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;

            // AddProfSectionMac must run first because it appends the profile, glass and panel
            // rows. AddFittings then starts from whatever row count those sections left.
            AddProfSectionMac();
            AddFittings();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a 16-row, 4-column header table. Column 0 spans all 16 rows and holds the section
        /// picture, and column 1 is a 5-wide gap. Column 2 holds the bold labels and column 3 the
        /// item's values, one label/value pair per row from 0 to 15.
        /// </summary>
        private RenderTable TablePageHeader(C1PrintDocument doc)
        {
            var rt = new RenderTable(16, 4);
            rt.Cols[2].Width = 25;

            rt.Cells[0, 0].SpanRows = 16;
            rt.Cells[0, 0].RenderObject = RenderStyleSectionsPicture();
            rt.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            rt.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

            rt.Cols[1].Width = 5;
            // Labels come from FppTranslatorMsg keys and values from _jobItemInfo. The item number
            // and quantity are printed with the invariant culture.
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("VOCE_2"), true,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 3], _jobItemInfo.item.ToString(CultureInfo.InvariantCulture),
                true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[1, 2], FppTranslatorMsg.GetValue("TIPO"), true,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[1, 3], _jobItemInfo.label, true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[2, 2], FppTranslatorMsg.GetValue("MISURE"), true,
                _currentRegularFontSize);
            // Shows length x height. Each side is formatted by MeasurementUnits.FormatDistance
            // with the same arguments used later for glass and panel sizes.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[2, 3],
                string.Format("{0}x{1}",
                    MeasurementUnits.FormatDistance(_jobItemInfo.length, true, false, -1, -1, false, false),
                    MeasurementUnits.FormatDistance(_jobItemInfo.height, true, false, -1, -1, false, false)), true, false,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[3, 2], FppTranslatorMsg.GetValue("AREA"), true,
                _currentRegularFontSize);
            // The item area is formatted by MeasurementUnits.FormatArea with the arguments 2 and
            // 3, then turned into text.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[3, 3], MeasurementUnits.FormatArea(_jobItemInfo.area, true, 2, 3).ToString(),
                true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[4, 2], FppTranslatorMsg.GetValue("DESCRIZIONE"), true,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[4, 3], _jobItemInfo.description, true, false,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[5, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ":"), true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[5, 3], _jobItemInfo.quantity.ToString(CultureInfo.InvariantCulture), true, false,
                _currentRegularFontSize);
            // The profile series list is joined with '/' by GetFilteredProfileSeries.
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[6, 2], FppTranslatorMsg.GetValue("SERIE"), true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[6, 3], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[7, 2], FppTranslatorMsg.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize);
            // The external and internal treatments are joined by one space, so two empty
            // treatments still produce a single space.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[7, 3], _jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment, true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[8, 2], FppTranslatorMsg.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[8, 3], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[9, 2], FppTranslatorMsg.GetValue("VETRO_2", ":"), true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[9, 3], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[10, 2], FppTranslatorMsg.GetValue("PANNELLO_2", ":"), true,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[10, 3], _jobItemInfo.GetFilteredPanelsCode(), true, false,
                _currentRegularFontSize);
            // The optional comment file is named dmlist_ plus the item number padded to three
            // digits. For example, item 7 gives dmlist_007.txt in the DXF folder. Without the
            // file, row 11 shows an empty value.
            string commentFilePath = Path.Combine(CurrentJob.FullDxfPath,
                "dmlist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, @".txt"));
            string infoText = "";
            if (File.Exists(commentFilePath))
            {
                infoText = File.ReadAllText(commentFilePath);
            }
            // Pipe separators become spaces, and the ID_V and ID_H tokens are replaced with
            // translated text, before the text goes into row 11.
            infoText = infoText.Replace('|', ' ');
            infoText = infoText.Replace("ID_V", FppTranslatorMsg.GetValue("IDL_L_2"));
            infoText = infoText.Replace("ID_H", FppTranslatorMsg.GetValue("IDL_H_2"));
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[11, 2], FppTranslatorMsg.GetValue("QUOTE", ":"), true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[11, 3], infoText, true, false, _currentRegularFontSize);
            //glass weight
            double weightGlassInGrams = 0;
            // Each glass adds density x (area x multiply / 1000), rounded to 3 decimals. A density
            // of 0 or less adds nothing. Example: density 25, area 2000 and multiply 1 give 25 x 2
            // = 50.
            foreach (FPProItemData glass in _jobItemInfo.GLSList)
            {
                double currentGlassDensity = ProfileCache.GetGlassDensity(glass.code);
                if (currentGlassDensity > 0)
                {
                    weightGlassInGrams +=
                        (Math.Round(currentGlassDensity * (glass.area * glass.multiply / 1000), 3));
                }
            }
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[12, 2], FppTranslatorMsg.GetValue("PESO_VETRI", "") + ":",
                true, _currentRegularFontSize);
            // The glass sum is divided by 1000 before FormatMass, so the 50 above is shown from
            // 0.05. The profile sum in row 13 is passed without that division.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[12, 3],
                MeasurementUnits.FormatMass(weightGlassInGrams / 1000, true, 1, 1), true, false, _currentRegularFontSize);

            //sections weight
            double weightProfInKg = 0;
            // Straight (LSTList) and arc (LSAList) profiles both add density x (length x quantity
            // / 1000), rounded to 3 decimals. Example: density 1.2, length 2500 and quantity 2 add
            // 1.2 x 5 = 6.
            foreach (FPProItemData prof in _jobItemInfo.LSTList)
            {
                double currentProfDensity = ProfileCache.GetDensity(prof.code);
                if (currentProfDensity > 0)
                {
                    weightProfInKg +=
                        (Math.Round(currentProfDensity * (prof.length * prof.quantity / 1000), 3));
                }
            }
            foreach (FPProItemData prof in _jobItemInfo.LSAList)
            {
                double currentProfDensity = ProfileCache.GetDensity(prof.code);
                if (currentProfDensity > 0)
                {
                    weightProfInKg +=
                        (Math.Round(currentProfDensity * (prof.length * prof.quantity / 1000), 3));
                }
            }
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[13, 2], FppTranslatorMsg.GetValue("PESO_STRUTTURA", "") + ":",
                true, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[13, 3], MeasurementUnits.FormatMass(weightProfInKg, true, 1, 1),
                true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[14, 2], FppTranslatorMsg.GetValue("PESO_TOTALE_2", "") + ":",
                true, _currentRegularFontSize);
            // Row 14 uses GetItemTotalWeight, which repeats the glass and profile sums and also
            // adds the panels.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[14, 3],
                MeasurementUnits.FormatMass(GetItemTotalWeight(), true, 1, 1), true, false, _currentRegularFontSize);
            // The notes pair passes false as the third argument of both style helpers, where the
            // other rows pass true.
            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[15, 2], FppTranslatorMsg.GetValue("NOTE"), false,
                _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[15, 3], _jobItemInfo.note, false, false,
                _currentRegularFontSize);

            // These are C1 position expressions. X places the table at the right edge of the
            // previous object, and the Y expression evaluates to zero.
            rt.X = "prev.right";
            rt.Y = "prev.height-prev.height";
            return rt;
        }
        /// <summary>The get item total weight.
        /// </summary>
        /// <returns>The <see cref="double"/>.</returns>
        private double GetItemTotalWeight()
        {
            // Sums the glass, panel and profile contributions into one value. Glass and panel
            // terms are divided by 1000 after rounding and profile terms are not, which is the
            // same scale as the separate weight rows of the header.
            double itemWeight = 0;
            try
            {

   

                // Same glass formula as the header row, with each rounded term divided by 1000 as
                // it is added.
                foreach (FPProItemData glass in _jobItemInfo.GLSList)
                {
                    double currentGlassDensity = ProfileCache.GetGlassDensity(glass.code);
                    if (currentGlassDensity > 0)
                    {
                        itemWeight +=
                            (Math.Round(currentGlassDensity * (glass.area * glass.multiply / 1000), 3))/1000;
                     
                    }
                }
                // Panels use GetPannDensity with area x multiply, like glass. Example: density 10,
                // area 1500 and multiply 2 give 30, which is added as 0.03.
                foreach (FPProItemData panel in _jobItemInfo.PANList)
                {
                    double currentPanelDensity = ProfileCache.GetPannDensity(panel.code);
                    if (currentPanelDensity > 0)
                    {
                        itemWeight +=
                            (Math.Round(currentPanelDensity * (panel.area * panel.multiply / 1000), 3))/1000;

                    }
                }
                // Straight and arc profiles are added at full scale, so one profile of density
                // 1.2, length 2500 and quantity 2 adds 6.
                foreach (FPProItemData prof in _jobItemInfo.LSTList)
                {
                    double currentProfDensity = ProfileCache.GetDensity(prof.code);
                    if (currentProfDensity > 0)
                    {
                        itemWeight +=
                            (Math.Round(currentProfDensity * (prof.length * prof.quantity / 1000), 3));
                    }
                }
                foreach (FPProItemData prof in _jobItemInfo.LSAList)
                {
                    double currentProfDensity = ProfileCache.GetDensity(prof.code);
                    if (currentProfDensity > 0)
                    {
                        itemWeight +=
                            (Math.Round(currentProfDensity * (prof.length * prof.quantity / 1000), 3));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from a density lookup or a list is logged, and the partial sum
                // built before it is returned, so the header still shows a number.
                LogUtils.WriteLogException("(RenderManufacturingList) GetItemTotalWeight - " + ex.Message);
            }
            return itemWeight;
        }

        /// <summary>
        /// Returns a 2x2 table. Cell [0,0] holds the item's main section drawing, cell [1,0] the
        /// first matching H section file and cell [0,1] the first matching V section file. Files
        /// are looked up in CurrentJob.FullDxfPath by the item number padded to three digits. Any
        /// exception is logged, and the table is returned with whatever was filled in before it.
        /// </summary>
        public RenderTable RenderStyleSectionsPicture()
        {
            var rt = new RenderTable(2, 2);
            try
            {
                bool isOther = false;
                var allLayers = "_MODEL,_PRM";
                var singleLayer = "";

                // Path.Combine with a single element returns that path unchanged.
                string cartella = Path.Combine(new[] { CurrentJob.FullDxfPath });
                string fileName = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_V.PRN";
                // These counts use a recursive wildcard search; for example, item 7 matches
                // _007_SECT*_V.PRN. A missing folder makes GetFiles throw here, which sends
                // control to the catch block before any drawing is placed.
                int fileCountV = Directory.GetFiles(cartella, fileName, SearchOption.AllDirectories).Length;

                fileName = "_" + String.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_H.PRN";
                int fileCountH = Directory.GetFiles(cartella, fileName, SearchOption.AllDirectories).Length;

                int mainSectRows = 1;
                int currMainSectCols = 1;

                // Integer division: a font size of 12 gives 4, and anything below 3 gives 0.
                int sectionFont = _currentRegularFontSize / 3;

                // The main drawing cell is MEAS_MAIN_SEC_DRAW wide and high, and its values are
                // read back as the drawing box size.
                rt.Cols[0].Width = MEAS_MAIN_SEC_DRAW;
                rt.Rows[0].Height = MEAS_MAIN_SEC_DRAW;
                var mainSectRend = new RenderGraphics();


                var rtWidth = rt.Cols[0].Width.Value;
                var rtHeight = rt.Rows[0].Height.Value;

                // The main drawing file is the padded item number with a .PRN extension, for
                // example _007.PRN. It is drawn with the _MODEL and _PRM layers and a fifth of the
                // line width.
                var sectFileName = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));
                new FppUtilities.DxfDocument().DrawDXFProfileDirectly(mainSectRend.Graphics, 10, -10, 10, 10, sectFileName,
                                false, false, false, 0, allLayers, 0.3, false, _currentRegularLineWidth / 5, false);

                // Aspect ratio is kept on both Style and CellStyle so the main drawing is not
                // stretched to the square cell.
                rt.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                rt.Cells[0, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
                rt.Cells[0, 0].RenderObject = mainSectRend;
                rt.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                rt.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                rt.Cells[0, 0].SpanCols = currMainSectCols;
                rt.Cells[0, 0].SpanRows = mainSectRows;
                var directory = new DirectoryInfo(CurrentJob.FullDxfPath);

                int i = 0;
                int j = 0;
                bool hV = false;
                bool vV = false;
                // Scans only the top level of the folder, in the order GetFiles returns, and stops
                // once both an H and a V drawing have been placed. A name containing both _H and
                // _V can fill both cells in one pass. Names containing LEVEL are skipped.
                foreach (FileInfo file in directory.GetFiles())
                {

                    if (hV && vV)
                    {
                        break;
                    }

                    // The match prefix is rebuilt on every file, for example _007_SECT for item 7.
                    // A file only qualifies when its name contains it.
                    fileName = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT";

                    if (file.Name.Contains(fileName.ToString(CultureInfo.InvariantCulture)))
                    {
                        // The first H file gets row 1, with height MEAS_SECOND_SEC_DRAW, under the
                        // main drawing. It is drawn to column 0's width and row 1's height with
                        // best fit.
                        if (file.Name.Contains("_H") && file.Name.Contains("PRN") && !file.Name.Contains("LEVEL") && hV == false)
                        {
                            var sectRend = new RenderGraphics();
                            rt.Rows[1].Height = MEAS_SECOND_SEC_DRAW;

                            int rtCol0Width = (int)rt.Cols[0].Width.Value;
                            int rtRow0Height = (int)rt.Rows[1].Height.Value;
                            new DxfDocument().DrawDXFProfileDirectly(sectRend.Graphics, 0, 0, rtCol0Width,
                                rtRow0Height, file.FullName, false, false, false, 0, singleLayer, sectionFont, isOther,
                                _currentRegularLineWidth,true);

                            rt.Cells[1, 0].Style.ImageAlign.BestFit = true;
                            rt.Cells[1, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            rt.Cells[1, 0].RenderObject = sectRend;
                            rt.Cells[1, 0].SpanCols = currMainSectCols;
                            j++;
                            hV = true;
                        }
                    
                        // The first V file gets column 1, with width MEAS_SECOND_SEC_DRAW, beside
                        // the main drawing. It is drawn to that width and row 0's height, and
                        // passes 200 where the H call passes 0.
                        if (file.Name.Contains("_V") && file.Name.Contains("PRN") && !file.Name.Contains("LEVEL") && vV == false)
                        {
                            rt.Cols[1].Width = MEAS_SECOND_SEC_DRAW;
                            var sectRend = new RenderGraphics();

                            int rtCol0Width = (int)rt.Cols[1].Width.Value;
                            int rtRow0Height = (int)rt.Rows[0].Height.Value;

                            new DxfDocument().DrawDXFProfileDirectly(sectRend.Graphics, 200, 0, rtCol0Width,
                                rtRow0Height, file.FullName, false, false, false, 0, singleLayer, sectionFont, isOther,
                                _currentRegularLineWidth,true);
                            rt.Cells[0, 1].Style.ImageAlign.BestFit = true;
                            rt.Cells[0, 1].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            rt.Cells[0, 1].SpanRows = mainSectRows;
                            rt.Cells[0, 1].RenderObject = sectRend;
                            i++;
                            vV = true;
                        }

                            
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged. The caller receives the table as far as it was
                // built.
                LogUtils.WriteLogException("(RenderManufacturingList) RenderStyleSectionsPicture - " + ex.Message);
            }

            return rt;
        }

        /// <summary>
        /// Turns the straight and arc profile lists into ProfileManLstview rows and groups them by
        /// class. For each group it writes a heading row and a column header row, then one row per
        /// profile through AddProfMac. It finishes by appending the glass and panel sections.
        /// </summary>
        private void AddProfSectionMac()
        {
            var isFirstProf = false;
            var profilesList = new List<ProfileManLstview>();
            // Straight profiles take the length from the CuttingList index, multiply as quantity
            // and classe as class. Both angles come from the MachiningsList indices for the
            // profile's mirroring and are rounded to 2 decimals, so 44.996 becomes 45.
            for (int i = 0; i < _jobItemInfo.LSTList.Count(); i++)
            {
                FPProItemData prof = _jobItemInfo.LSTList[i];
                double tmpAngSx = prof.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.MachiningsList, prof.ProfileMirroring)];
                double tmpAngDx = prof.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.MachiningsList, prof.ProfileMirroring)];

                tmpAngSx = Math.Round(tmpAngSx, 2);
                tmpAngDx = Math.Round(tmpAngDx, 2);
                // Each new view object is also stored in the static _currentProf, so after the
                // loops it holds the last profile built.
                _currentProf = new ProfileManLstview(prof.ElementTypeDescription,
                                                     prof.code,
                                                     prof.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)],
                                                     prof.multiply,
                                                     prof.classe,
                                                     tmpAngSx,
                                                     tmpAngDx,
                                                     prof.id,
                                                     prof.item,
                                                     prof.barCode);

                profilesList.Add(_currentProf);

            }
            // 5 - Lista_Profili_Arco - Length
            for (int i = 0; i < _jobItemInfo.LSAList.Count(); i++)
            {
                // Arc profiles differ in four ways. The length comes from the CuttingListArc
                // index, quantity replaces multiply, Description replaces ElementTypeDescription
                // and classType replaces classe.
                FPProItemData prof = _jobItemInfo.LSAList[i];
                double tmpAngSx = prof.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.MachiningsList, prof.ProfileMirroring)];
                double tmpAngDx = prof.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.MachiningsList, prof.ProfileMirroring)];
                tmpAngSx = Math.Round(tmpAngSx, 2);
                tmpAngDx = Math.Round(tmpAngDx, 2);
                _currentProf = new ProfileManLstview(prof.Description,
                                                     prof.code,
                                                     prof.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)],
                                                     prof.quantity,
                                                     prof.classType,
                                                     tmpAngSx,
                                                     tmpAngDx,
                                                     prof.id,
                                                     prof.item,
                                                     prof.barCode);

                profilesList.Add(_currentProf);

            }
            // GroupBy keeps the order in which each class first appears. Tuple<string> keys
            // compare by value, so straight and arc profiles with equal ClassType strings share
            // one group.
            var profGroupedXa = profilesList.GroupBy(lst => new Tuple<string>(lst.ClassType)).ToList();

           
            foreach (IGrouping<Tuple<string>, ProfileManLstview> profGroup in profGroupedXa)
            {
                int j = 0;
                {
                    foreach (ProfileManLstview gr in profGroup)
                    {
                        // The first profile of a group adds two full-width rows above the trailing
                        // row. The first is a bold class heading with a bottom separator and a
                        // white top line, and the second is a 9-column header table whose widths
                        // match the rows AddProfMac builds.
                        if (j == 0)
                        {
                            Rows.Insert(Rows.Count - 1);
                            // Only the first heading of the whole list is recorded, because later
                            // groups find the index already non-zero.
                            if (_indexFirstProfAdded == 0)
                            {
                                _indexFirstProfAdded = Rows.Count - 2;
                            }

                            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
                            Cells[Rows.Count - 2, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                       
                            // The heading reads the translated PROFILI and upper-cased CLASSE
                            // texts joined by '-', then ':' and the group's ClassType.
                            FppUtility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0],
                                               string.Format("{0}-{1}",
                                                   FppTranslatorMsg.GetValue("PROFILI"),
                                                   FppTranslatorMsg.GetValue("CLASSE").ToUpper()) + ":" +
                                               profGroup.ElementAt(j).ClassType, false, _currentRegularFontSize);  

                            Cells[Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef("4pix",System.Drawing.Color.White);
                            Rows.Insert(Rows.Count - 1);
                            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
                            var rt = new RenderTable(1, TOT_COLS - 3);
                            rt.Cols[0].Width = 10;
                            rt.Cols[1].Width = 15;
                            rt.Cols[2].Width = 5;
                            rt.Cols[3].Width = 8;
                            rt.Cols[4].Width = 10;
                            rt.Cols[5].Width = 4;
                            rt.Cols[6].Width = 15;
                            rt.Cols[7].Width = 10;
                            rt.Cols[8].Width = MEAS_MAIN_SEC_DRAW;

                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], FppTranslatorMsg.GetValue("LUNGHEZZA_TOTALE_ABR"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 4], FppTranslatorMsg.GetValue("ANGOLO"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 5], FppTranslatorMsg.GetValue("ID_DIR"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 6], FppTranslatorMsg.GetValue("ID"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE"), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 8], FppTranslatorMsg.GetValue("PAGEMACHININGLIST"), true, _currentRegularFontSize);

                            Cells[Rows.Count - 2, 0].RenderObject = rt;
                            profGroup.ElementAt(j);

                            // isFirstProf is set to true at each heading and toggled after each
                            // profile, so each group's rows alternate shading starting with true.
                            isFirstProf = true;

                        }

                        string description = gr.Descr;
                        string code = gr.Code;
                        var quantity = gr.Quantity;
                        // Every profile, including the first of its group, gets its own row
                        // through AddProfMac. The quantity is passed as text.
                        AddProfMac(description, code, quantity.ToString(), gr.Measure, isFirstProf, gr.angleSx, gr.angleDx, gr.ID, gr.Item, j, gr.Barcode);

                        j++;
                        isFirstProf = !isFirstProf;
                    }
                }
            }
            // The glass and panel sections come after all profile groups because they are appended
            // from here.
            AddGlass();
            AddPanels();
        }

        /// <summary>
        /// A predicate that is true when prof has the same Code and Descr as the static
        /// _currentProf, using ordinal string equality. The result depends on the last profile
        /// AddProfSectionMac built.
        /// </summary>
        private static bool FindProfByCodeAndDescr(ProfileManLstview prof)
        {
            bool bRetVal = false;

            if (prof.Code == _currentProf.Code &&
                prof.Descr == _currentProf.Descr)
            {
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// Appends the fittings section. Fittings are sorted and split into groups wherever the
        /// type or class changes. Groups alternate between a left block (columns 0-4) and a right
        /// block (columns 7-11), each spanning 5 columns, so two groups sit side by side.
        /// </summary>
        private void AddFittings()
        {
            var currentFitType = string.Empty;
            var currentFitClass = string.Empty;
            var isFirstFit = false;
            // Sorting by classType, then Type, brand and code makes fittings of one type and class
            // adjacent, so each group opens once.
            List<FPProItemData> fitGroupedSorted = _jobItemInfo.FITList.OrderBy(x => x.classType).ThenBy(x => x.Type).ThenBy(x => x.brand).ThenBy(x => x.code).ToList();
            // The section heading is a full-width row with separators above and below and a white
            // top line, like the profile class headings.
            Rows.Insert(Rows.Count - 1);
            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
            Cells[Rows.Count - 2, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
            Cells[Rows.Count - 2, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
            FppUtility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0],
                string.Format("{0}-{1}", FppTranslatorMsg.GetValue("ACCESSORI"),
                    FppTranslatorMsg.GetValue("CLASSE").ToUpper()), false, _currentRegularFontSize);
            Cells[Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef("4pix", System.Drawing.Color.White);

            // Starting at 7 makes the first group toggle to column 0.
            int sectIdx = 7;
            int i = 0;
            // i holds the trailing-row index recorded when the previous group began, which is
            // where the next group on the same side as the one before that may start.
            i = Rows.Count - 1;
            foreach (FPProItemData fit in fitGroupedSorted)
            {
                // Fittings of Type 1 with an FMultiply of 0 are left out of the list entirely.
                if (fit.Type == 1 && fit.FMultiply == 0)
                {
                    continue;
                }
                else
                {
                    // A new group starts on the first fitting, because currentFitType is still
                    // empty, and whenever the type, compared as text, or the class differs from
                    // the previous fitting.
                    if (string.IsNullOrEmpty(currentFitType) ||
                        currentFitType != fit.Type.ToString() ||
                        currentFitClass != fit.classType)
                    {
                        // Toggles between 0 and 7, so the groups fill the left, right, left, right
                        // blocks in turn.
                        if (sectIdx == 0)
                        {
                            sectIdx = 7;
                        }
                        else
                        {
                            sectIdx = 0;
                        }
                        // Trace: the heading row is at R-1 and i = R. Group 1 starts at R in
                        // column 0, with 2 fittings at R+2 and R+3, and leaves the trailing row at
                        // R+4. Group 2 then starts back at R in column 7, beside group 1. Group 3
                        // starts at R+4, in column 0 below group 1.
                        _currentFitInd = i;
                        i = Rows.Count - 1;

                        // A row is inserted only when the cursor has reached the trailing row.
                        // Otherwise the existing row, already used by the other block, is reused.
                        if (_currentFitInd > Rows.Count - 2)
                        {
                            Rows.Insert(Rows.Count - 1);
                        }
                        Cells[_currentFitInd, sectIdx].SpanCols = 5;

                        // The heading text is the unit name from TranlastorFitUM for the type,
                        // plus the upper-cased CLASSE label and the class when the class is not
                        // empty.
                        FppUtility.RepStyle.SetBoldCellStyle(Cells[_currentFitInd, sectIdx],
                            FppTranslatorMsg.TranlastorFitUM(fit.Type) + " " +
                            (fit.classType != ""
                                ? FppTranslatorMsg.GetValue("CLASSE", ":").ToUpper()
                                : "") + fit.classType, true, _currentRegularFontSize);
                        _currentFitInd++;

                        if (_currentFitInd > Rows.Count - 2)
                        {
                            Rows.Insert(Rows.Count - 1);
                        }
                        Cells[_currentFitInd, sectIdx].SpanCols = 5;
                        // The column header is a 4-column sub-table with code, description, unit
                        // and quantity. The data rows repeat its widths.
                        var rt = new RenderTable(1, TOT_COLS - 8);
                        rt.Cols[0].Width = MEAS_MAIN_SEC_DRAW;
                        rt.Cols[1].Width = 50;
                        rt.Cols[2].Width = 10;
                        rt.Cols[3].Width = 20;
                        FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3"), true, _currentRegularFontSize);
                        FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6"), true, _currentRegularFontSize);
                        FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("UNITA_2"), true, _currentRegularFontSize);
                        FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], FppTranslatorMsg.GetValue("Quantita_ABR"), true, _currentRegularFontSize);
                        Cells[_currentFitInd, sectIdx].RenderObject = rt;
                        currentFitType = fit.Type.ToString();
                        currentFitClass = fit.classType;
                        // Resetting isFirstFit here means the toggle below makes each group's
                        // first data row true.
                        isFirstFit = false;
                    }
                    // Each fitting moves the cursor down one row and adds a row if the cursor has
                    // reached the trailing row.
                    _currentFitInd++;
                    isFirstFit = !isFirstFit;
                    if (_currentFitInd > Rows.Count - 2)
                    {
                        Rows.Insert(Rows.Count - 1);
                    }
                    Cells[_currentFitInd, sectIdx].SpanCols = 5;

                    var tdata = new RenderTable(1, TOT_COLS - 8);
                    tdata.Cols[0].Width = MEAS_MAIN_SEC_DRAW;
                    tdata.Cols[1].Width = 50;
                    tdata.Cols[2].Width = 10;
                    tdata.Cols[3].Width = 20;
                    // When NeedColor is non-zero, the code cell shows AltCode, or code when
                    // AltCode is empty, followed by " - " and the treatment name. The colour and
                    // description are appended when they are not empty. Example: code X1, name T,
                    // empty colour and description D give "X1 - T - D".
                    if (fit.NeedColor != 0)
                    {
                        string codeTreat = "";
                        if (fit.AltCode != "")
                        {
                            codeTreat = fit.AltCode + " - " + fit.treatment.name;
                           
                        }
                        else
                        {
                            codeTreat = fit.code + " - " + fit.treatment.name;
                           
                        }
                        if (fit.treatment.color != "")
                        {
                            codeTreat = codeTreat + " - " + fit.treatment.color;
                        }
                        if (fit.treatment.description != "")
                        {
                            codeTreat= codeTreat+ " - " + fit.treatment.description;
                        }
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 0], codeTreat,
                                    true, isFirstFit, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 0], fit.code,
                                  true, isFirstFit, _currentRegularFontSize);
                    }

                  
                    // The description is shown with a trailing " - ".
                    FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 1], fit.Description + " - ", true, isFirstFit, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 1], fit.Description + " - ", true, isFirstFit, _currentRegularFontSize);

                    // Gaskets add GasketsCorrection percent to the length, parsed with the
                    // invariant culture so the decimal point is '.'. Example: length 1000 and
                    // correction "5" give 1000 + 1000 x 5 / 100 = 1050.
                    if (fit.Type == (short) UnionType.Gasket)
                    {
                        double noCorrLength = fit.length;
                        string fitLength =
                            MeasurementUnits.FormatDistance(
                                noCorrLength +
                                (noCorrLength *
                                 Convert.ToDouble(FPProIni.General.GasketsCorrection,
                                     CultureInfo.InvariantCulture.NumberFormat)) /
                                100, false, true);
                        // The unit label depends on an exact match with "MM". Any other setting
                        // shows the IDL_FT label.
                        if (FPProIni.General.MeasurementUnit == "MM")
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("IDL_M").ToUpper(), true,
                                isFirstFit, _currentRegularFontSize);
                        } 
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("IDL_FT").ToUpper(), true,
                                 isFirstFit, _currentRegularFontSize);
                        }
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 3], fitLength, true,
                            isFirstFit, _currentRegularFontSize);
                    }
                    else if (fit.Type == (short) UnionType.Linearfitting)
                    {
                        // Linear fittings apply LinearFittingsCorrection the same way. The
                        // quantity cell shows FMultiply, " x " and the corrected length, so
                        // FMultiply 2 gives "2 x " followed by that length.
                        double noCorrLength = fit.length;
                        string fitLength =
                            MeasurementUnits.FormatDistance(
                                noCorrLength +
                                (noCorrLength *
                                 Convert.ToDouble(FPProIni.General.LinearFittingsCorrection,
                                     CultureInfo.InvariantCulture.NumberFormat)) /
                                100, false, true);
                        if (FPProIni.General.MeasurementUnit == "MM")
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("IDL_M").ToUpper(), true,
                                isFirstFit, _currentRegularFontSize);
                        } 
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("IDL_FT").ToUpper(), true,
                                isFirstFit, _currentRegularFontSize);
                        }
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 3], fit.FMultiply + " x " + fitLength, true,
                            isFirstFit, _currentRegularFontSize);
                    }
                    else if (fit.Type == (short) UnionType.Squarefitting)
                    {
                        // Square fittings also use LinearFittingsCorrection. Their unit label is
                        // IDL_MQ for "MM" and SQFT otherwise, and the quantity cell shows only the
                        // corrected length.
                        double noCorrLength = fit.length;
                        string fitLength =
                            MeasurementUnits.FormatDistance(
                                noCorrLength +
                                (noCorrLength *
                                 Convert.ToDouble(FPProIni.General.LinearFittingsCorrection,
                                     CultureInfo.InvariantCulture.NumberFormat)) /
                                100, false, true);
                        if (FPProIni.General.MeasurementUnit == "MM")
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("IDL_MQ").ToUpper(), true,
                                isFirstFit, _currentRegularFontSize);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("SQFT").ToUpper(), true,
                                 isFirstFit, _currentRegularFontSize);
                        }
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 3], fitLength, true,
                            isFirstFit, _currentRegularFontSize);
                    }
                    else if (fit.Type == (short) UnionType.Fitting)
                    {
                        // Plain fittings show quantity x FMultiply when quantity is positive, and
                        // otherwise FMultiply alone. For example, 2 and 3 give 6, and 0 and 3 give
                        // 3.
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 2], FppTranslatorMsg.GetValue("ID_UMPEZZO").ToUpper(),
                            true, isFirstFit, _currentRegularFontSize);
                        FppUtility.RepStyle.SetCellStyle(tdata.Cells[0, 3], (fit.quantity > 0 ? fit.quantity * fit.FMultiply : fit.FMultiply).ToString()
                                                                            , true, isFirstFit, _currentRegularFontSize);
                    }
                    // For any other Type, the unit and quantity cells stay blank, but the row is
                    // still placed.
                    Cells[_currentFitInd, sectIdx].RenderObject = tdata;
                }
            }
        }

        /// <summary>The add prof mac.
        /// </summary>
        /// <param name="description">
        /// </param>
        /// <param name="code">
        /// </param>
        /// <param name="quantity">
        /// </param>
        /// <param name="length">
        /// </param>
        /// <param name="setBackColor">
        /// </param>
        /// <param name="angSx">
        /// </param>
        /// <param name="angDx">
        /// </param>
        /// <param name="id">
        /// </param>
        /// <param name="item">
        /// </param>
        private void AddProfMac(
                     string description,
                     string code,
                     string quantity,
                     double length,
                     bool setBackColor,
                     double angSx,
                     double angDx,
                     string id,
                     int item,
                     int profIndex,
                     string barcode)
        {
            // Each profile is one full-width row inserted above the trailing row, with a dashed
            // top border separating it from the previous profile.
            Rows.Insert(Rows.Count - 1);
            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
            Rows[(Rows.Count - 2)].CellStyle.Borders.Top = FppUtility.RepStyle.GridLineDashedStyle;
            // IsBevelledAngle takes each angle by reference, so the value shown is the one it
            // leaves in angSx or angDx.
            bool isBevelledAngSx = FppUtility.IsBevelledAngle(angSx, ref angSx);
            bool isBevelledAngDx = FppUtility.IsBevelledAngle(angDx, ref angDx);

            // Bevelled angles get a "! " prefix. For example, non-bevelled angles 45 and 90 give
            // "45-90" in column 4.
            string sAngSx = isBevelledAngSx ? string.Format("! {0}", angSx.ToString()) : angSx.ToString();
            string sAngDx = isBevelledAngDx ? string.Format("! {0}", angDx.ToString()) : angDx.ToString();

            // The 9-column layout repeats the widths of the header table written in
            // AddProfSectionMac, so the columns line up.
            var rt = new RenderTable(1, TOT_COLS - 3);
            rt.Cols[0].Width = 10;
            rt.Cols[1].Width = 15;
            rt.Cols[2].Width = 5;
            rt.Cols[3].Width = 8;
            rt.Cols[4].Width = 10;
            rt.Cols[5].Width = 4;
            rt.Cols[6].Width = 15;
            rt.Cols[7].Width = 10;
            rt.Cols[8].Width = MEAS_MAIN_SEC_DRAW;
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 0], code, true, setBackColor, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 1], description, true, setBackColor, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 2], quantity, true, setBackColor, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 3],
                MeasurementUnits.FormatDistance(length, true, false, -1, -1, false, false), true, setBackColor, _currentRegularFontSize);
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4], string.Concat(sAngSx, "-", sAngDx), true, setBackColor, _currentRegularFontSize);
            // Column 5 shows id from index 16 on. An id shorter than 16 characters makes Substring
            // throw ArgumentOutOfRangeException, which this method does not catch.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 5], id.Substring(16).ToString(), true, setBackColor, _currentRegularFontSize);

            // Column 6 uses the barcode when it is present and the id otherwise. An exact
            // OnlyNumDigits value of "YES" converts it with ConvertOnlyDigitsId, and any other
            // value uses ConvertNewId.
            if (string.IsNullOrEmpty(barcode))
            {
               
                if (FPProIni.General.OnlyNumDigits == "YES")
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(id), true, setBackColor, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertNewId(id), true, setBackColor, _currentRegularFontSize);
                }
            }
            else
            {
                if (FPProIni.General.OnlyNumDigits == "YES")
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(barcode), true, setBackColor, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertNewId(barcode), true, setBackColor, _currentRegularFontSize);
                }
            }

            // The notes column is filled with a single space so the cell is drawn with the row's
            // style.
            FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 7], " ", true, setBackColor, _currentRegularFontSize);
            // When the machinings checkbox is ticked, column 8 receives a nested table of this
            // profile's machinings. Otherwise it stays empty.
            if (_mainMenuExp.chkManufacturingLstShowMAc.IsChecked.Value)
            {
                foreach (FPProItemData lst in _jobItemInfo.MACList)
                {
                    // A MACList entry belongs to this profile when its id equals the profile id.
                    // If several entries match, the last one's table is the one left in column 8.
                    if (id == lst.id)
                    {
                        // The nested table starts with one header row. Its last column is set to
                        // span 4 columns.
                        var mRtMach = new RenderTable(1, 4);
                        mRtMach.Cols[0].Width = 20;
                        mRtMach.Cols[1].Width = 15;
                        mRtMach.Cols[2].Width = 20;
                        mRtMach.Cols[3].Width = 30;
                        int currRows = 0;
                        bool currSetBackColor = false;
                        // Machining rows start with the opposite shading to the profile row, and
                        // RenderMacInfo toggles the flag after each row.
                        currSetBackColor = !setBackColor;
                        FppUtility.RepStyle.SetBoldCellStyle(mRtMach.Cells[0, 0], FppTranslatorMsg.GetValue("LAVORAZIONI"), true, _currentRegularFontSize);
                        FppUtility.RepStyle.SetBoldCellStyle(mRtMach.Cells[0, 1], FppTranslatorMsg.GetValue("QUOTA"), true, _currentRegularFontSize);
                        FppUtility.RepStyle.SetBoldCellStyle(mRtMach.Cells[0, 2], FppTranslatorMsg.GetValue("MACCHINA"), true, _currentRegularFontSize);
                        mRtMach.Cells[0, 3].SpanCols = 4;
                        FppUtility.RepStyle.SetBoldCellStyle(mRtMach.Cells[0, 3], FppTranslatorMsg.GetValue("DESCR").ToString(CultureInfo.InvariantCulture), true, _currentRegularFontSize);
                        // Machinings are listed by Quote1, then Quote2.
                        List<App_Mac_Record> recs = lst.Machinings.OrderBy(x => x.Quote1).ThenBy(x => x.Quote2).ToList();

                        for (int macRecCount = 0; macRecCount < (recs.Count()); macRecCount++)
                        {
                            App_Mac_Record Lst = recs.ElementAt(macRecCount);

                            // Each machining grows the nested table by one row, and currRows,
                            // starting at 1 below the header, is the row RenderMacInfo fills.
                            mRtMach.Rows.Count = (mRtMach.Rows.Count + 1);
                            currRows++;

                            RenderMacInfo(ref mRtMach, ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, currRows, ref currSetBackColor, lst, Lst);
                        }
                        rt.Cells[0, 8].RenderObject = mRtMach;
                    }

                }
            }
            else
            {
                setBackColor = !setBackColor;
            }

            // The finished 9-column table becomes the content of the row inserted at the start of
            // this method.
            Cells[Rows.Count - 2, 0].RenderObject = rt;

        }

        /// <summary>
        /// Fills one row of a machining table. Column 0 holds the name, column 1 the quote or a
        /// note, column 2 the machine and column 3 the description. Before returning it flips
        /// setBackColor through the reference, so the caller's next row gets the other shading.
        /// </summary>
        private void RenderMacInfo(ref RenderTable RtProfFat, 
                                              ref int defaultTempHeight, 
                                              ref int totPgs,
                                              List<int> lstCellsPgHeaderRowIndex,
                                              int currRows, 
                                              ref bool setBackColor, 
                                              FPProItemData lst,   
                                              App_Mac_Record mac)
        {
            FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 0], mac.Name.ToString(), true, setBackColor, _currentRegularFontSize);
      
            // A machining with NeedQuote 1 shows the quote from MainMenuExp.GetMacQuota, formatted
            // with 2 and 3 as FormatDistance arguments. Any other value shows the translated
            // ASSOLUTA text in parentheses.
            if (mac.NeedQuote == 1)
            {
                double quota = _mainMenuExp.GetMacQuota(mac, mac.ProfileMirroring);
                FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1],
                    MeasurementUnits.FormatDistance(quota, true, false, 2, 3, false, false), true,
                    setBackColor, _currentRegularFontSize);
            }
            else
            {
                FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1],
                    "(" + FppTranslatorMsg.GetValue("ASSOLUTA") + ")", true, setBackColor, _currentRegularFontSize);
            }
            // MachiningType -1 overwrites column 1 with the translated MANUALE text in parentheses
            // and fills column 3 with the description. Column 2 stays empty.
            if (mac.MachiningType == -1)
            {
                FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1],
                   "(" + FppTranslatorMsg.GetValue("MANUALE") + ")", true, setBackColor, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3],
                    mac.Description, true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                // When the list entry has a non-empty MachineNameLav that differs from the
                // machining's machine name, column 2 shows both names, for example "M1 - [M2]".
                // The comparison uses CompareTo, so it follows the current culture.
                if (lst.MachineNameLav.Length > 0 &&
                    (lst.MachineNameLav.CompareTo(mac.MachineName)) != 0)
                {
                    // A "~" is added inside the brackets when the entry's ProfileMirroringLav
                    // differs from its ProfileMirroring, giving "M1 - [M2~]".
                    if (lst.ProfileMirroringLav != lst.ProfileMirroring)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2],
                            mac.MachineName + " - [" + lst.MachineNameLav + "~]", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2],
                            mac.MachineName + " - [" + lst.MachineNameLav + "]", true, setBackColor, _currentRegularFontSize);
                    }

                    // In this branch the description is shown alone whatever NeedQuote is.
                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3],
                            mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3],
                            mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2],
                        mac.MachineName, true, setBackColor, _currentRegularFontSize);

                    // When the machine names agree or MachineNameLav is empty, a quoted machining
                    // has its VarName appended in parentheses after the description.
                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3],
                            mac.Description + " (" + mac.VarName + ")", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3],
                            mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }
            }
            // Toggling the caller's flag is what makes successive machining rows alternate.
            setBackColor = !setBackColor;

        }

        /// <summary>The get mac quota.
        /// </summary>
        /// <param name="Lst">
        /// </param>
        /// <param name="ProfileMirroring">
        /// </param>
        /// <returns>The <see cref="double"/>.
        /// </returns>
        private double GetMacQuota(App_Mac_Record Lst, int ProfileMirroring)
        {
            // Returns 0 when none of the three radio buttons is checked.
            double quote = 0;
            // Both the PuntAlta and Fresatrice choices start from Quote1.
            if (_mainMenuExp.rdbPuntAltaMac.IsChecked.Value || _mainMenuExp.rdbFresatriceMac.IsChecked.Value)
            {
                quote = Lst.Quote1;

                // With Fresatrice checked and ProfileMirroring 1, Quote2 is used instead. For
                // example, Quote1 10 and Quote2 20 return 20 for a mirrored profile and 10
                // otherwise.
                if ((_mainMenuExp.rdbFresatriceMac.IsChecked.Value) && (ProfileMirroring == 1))
                    quote = Lst.Quote2;
            }
            else if (_mainMenuExp.rdbPuntaBassaMac.IsChecked.Value)
            {
                // The PuntaBassa choice always returns Quote2.
                quote = Lst.Quote2;
            }

            return quote;
        }

        /// <summary>The add glass.
        /// </summary>
        private void AddGlass()
        {
            // Reads the optional gplist_ file for this item, for example gplist_007.txt, split on
            // '|'. Each piece is searched for a glass name, and the reference text found there
            // fills the RIF column. Without the file, itemComment stays empty and no reference is
            // shown.
            string commentFilePath = Path.Combine(CurrentJob.FullDxfPath,
                                                 "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, @".txt"));
            string[] itemComment = new string[0];
            if (File.Exists(commentFilePath))
            {
                string tmpComment = File.ReadAllText(commentFilePath);
                itemComment = tmpComment.Split('|');
            }

            // Inserting at Rows.Count - 1 keeps the glass rows above the trailing row. row
            // advances by one for each inserted row.
            int row = Rows.Count - 1;
            // The heading and column header are written only when there is at least one glass, so
            // an empty list adds no rows at all.
            if (_jobItemInfo.GLSList.Count() > 0)
            {
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                FppUtility.RepStyle.SetBoldCellStyle(Cells[row, 0], FppTranslatorMsg.GetValue("VETRI"), false, _currentRegularFontSize);
                Cells[row, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                Cells[row, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
                row++;
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                // An 8-column header table: code, description, quantity, sizes, shape, reference,
                // id and notes.
                var rt = new RenderTable(1, 8);
                rt.Cols[0].Width = 15;
                rt.Cols[1].Width = 15;
                rt.Cols[2].Width = 5;
                rt.Cols[3].Width = 10;
                rt.Cols[4].Width = 5;
                rt.Cols[5].Width = 4;
                rt.Cols[6].Width = 15;
                rt.Cols[7].Width = 11;
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 5], FppTranslatorMsg.GetValue("RIF"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 6], FppTranslatorMsg.GetValue("ID"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE"), true, _currentRegularFontSize);
                Cells[row, 0].RenderObject = rt;
            }
            // rowspan is the shading flag, starting true and flipped after each glass so the rows
            // alternate.
            bool rowspan = true;
            foreach (FPProItemData glass in _jobItemInfo.GLSList)
            {
                row++;
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                var rt = new RenderTable(1, 8);
                rt.Cols[0].Width = 15;
                rt.Cols[1].Width = 15;
                rt.Cols[2].Width = 5;
                rt.Cols[3].Width = 10;
                rt.Cols[4].Width = 5;
                rt.Cols[5].Width = 4;
                rt.Cols[6].Width = 15;
                rt.Cols[7].Width = 11;
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 0], glass.code, true, rowspan, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 1], glass.Description, true, rowspan, _currentRegularFontSize);
                // A non-zero ous marks the glass with the N_RETTANGOLARE text, and zero with
                // RETTANGOLARE.
                if (glass.ous != 0)
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4],
                        FppTranslatorMsg.GetValue("N_RETTANGOLARE"), true, rowspan, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4],
                        FppTranslatorMsg.GetValue("RETTANGOLARE"), true, rowspan, _currentRegularFontSize);
                }

                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 2], glass.quantity.ToString(), true, rowspan, _currentRegularFontSize);
                try
                {
                    // Each comment piece is tested in turn. The first piece that contains one of
                    // the candidate names supplies the reference, and the loop index is then
                    // pushed to the end to stop.
                    for (int j = 0; j < itemComment.Length; j++)
                    {
                        if (j < itemComment.Length)
                        {
                            var allGlassNames = new List<string>();
                            // Nine candidate names are built, with length and height each shifted
                            // by -1, 0 and +1, so a comment with a size one unit off still
                            // matches. With a treatment name, the form is "code (name) - L x H".
                            // For example, code G, treatment T and size 500 x 700 yield "G (T) -
                            // 499 x 699" up to "G (T) - 501 x 701".
                            if (glass.treatment.name != "")
                            {
                                for (int lengthNameCheck = -1; lengthNameCheck <= 1; lengthNameCheck++)
                                {
                                    for (int heightNameCheck = -1; heightNameCheck <= 1; heightNameCheck++)
                                    {
                                        string glassNameForComment = glass.code + " (" + glass.treatment.name + ") - " +
                                                                     (glass.length + lengthNameCheck).ToString() + " x " +
                                                                     (glass.height + heightNameCheck).ToString();
                                        allGlassNames.Add(glassNameForComment);
                                    }
                                }
                            }
                            else
                            {
                                // Without a treatment name, the candidates have the form "code - L
                                // x H" over the same nine size combinations.
                                for (int heightNameCheck = -1; heightNameCheck <= 1; heightNameCheck++)
                                {
                                    for (int widthNameCheck = -1; widthNameCheck <= 1; widthNameCheck++)
                                    {
                                        string glassNameForComment = glass.code + " - " +
                                                                     (glass.length + heightNameCheck).ToString() + " x " +
                                                                     (glass.height + widthNameCheck).ToString();
                                        allGlassNames.Add(glassNameForComment);
                                    }
                                }
                            }
                            // Stays -1 when no candidate appears in the current piece, and then
                            // the next piece is tried.
                            int selectedCommentLine = -1;
                            foreach (var commentName in allGlassNames)
                            {
                                selectedCommentLine = itemComment[j].IndexOf(commentName);
                                if (selectedCommentLine > -1)
                                {
                                    break;
                                }
                            }
                            // The reference is the text between the first character of the piece
                            // and its first ')'. For example, "(A3) G - 500 x 700" gives "A3".
                            if (selectedCommentLine >= 0)
                            {
                                int nextComma = itemComment[j].IndexOf(")");
                                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 5], itemComment[j].Substring(1, nextComma - 1),
                                    true, rowspan, _currentRegularFontSize);
                                j = itemComment.Length;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4], " ", true, rowspan, _currentRegularFontSize);
                }
                // The ID column uses the barcode when there is one and the id otherwise. Only an
                // OnlyNumDigits value of "YES" converts it, and other values show it unconverted,
                // unlike the profile rows.
                if (string.IsNullOrEmpty(glass.barCode))
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(glass.id), true, rowspan, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], glass.id, true, rowspan, _currentRegularFontSize);
                    }
                }
                else
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(glass.barCode), true, rowspan, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], glass.barCode, true, rowspan, _currentRegularFontSize);
                    }
                }
                // Sizes are length x height, each formatted like the header's item measures.
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 3],
                    MeasurementUnits.FormatDistance(glass.length, true, false, -1, -1, false, false) + "x" +
                    MeasurementUnits.FormatDistance(glass.height, true, false, -1, -1, false, false), true, rowspan, _currentRegularFontSize);

                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 7], " ", true, rowspan, _currentRegularFontSize);
                Cells[row, 0].RenderObject = rt;
                // Flipping the flag after each glass alternates the row shading.
                rowspan = !rowspan;
            }
        }

        /// <summary>
        /// Mirrors AddGlass for the panel list and reads the same gplist_ comment file. It matches
        /// a single exact name per panel instead of nine size variants.
        /// </summary>
        private void AddPanels()
        {
            string commentFilePath = Path.Combine(CurrentJob.FullDxfPath,
                                                 "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, @".txt"));
            string[] itemComment = new string[0];
            if (File.Exists(commentFilePath))
            {
                string tmpComment = File.ReadAllText(commentFilePath);
                itemComment = tmpComment.Split('|');
            }

            // Panel rows are inserted above the trailing row, after the glass rows that AddGlass
            // has already added.
            int row = Rows.Count - 1;
            // The heading and column header appear only when PANList has entries.
            if (_jobItemInfo.PANList.Count() > 0)
            {
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                FppUtility.RepStyle.SetBoldCellStyle(Cells[row, 0], FppTranslatorMsg.GetValue("PANNELLI"), false, _currentRegularFontSize);
                Cells[row, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                Cells[row, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
                row++;
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                var rt = new RenderTable(1, 8);
                rt.Cols[0].Width = 15;
                rt.Cols[1].Width = 15;
                rt.Cols[2].Width = 5;
                rt.Cols[3].Width = 10;
                rt.Cols[4].Width = 5;
                rt.Cols[5].Width = 4;
                rt.Cols[6].Width = 15;
                rt.Cols[7].Width = 11;
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 5], FppTranslatorMsg.GetValue("RIF"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 6], FppTranslatorMsg.GetValue("ID"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE"), true, _currentRegularFontSize);
                Cells[row, 0].RenderObject = rt;
            }
            bool rowspan = true;
            foreach (FPProItemData panel in _jobItemInfo.PANList)
            {
                row++;
                Rows.Insert(row);
                Cells[row, 0].SpanCols = TOT_COLS;
                var rt = new RenderTable(1, 8);
                rt.Cols[0].Width = 15;
                rt.Cols[1].Width = 15;
                rt.Cols[2].Width = 5;
                rt.Cols[3].Width = 10;
                rt.Cols[4].Width = 5;
                rt.Cols[5].Width = 4;
                rt.Cols[6].Width = 15;
                rt.Cols[7].Width = 11;
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 0], panel.code, true, rowspan, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 1], panel.Description, true, rowspan, _currentRegularFontSize);
                // Unlike glass, only an ous of exactly 1 shows the N_RETTANGOLARE text, and every
                // other value shows RETTANGOLARE.
                if (panel.ous == 1)
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4],
                        FppTranslatorMsg.GetValue("N_RETTANGOLARE"), true, rowspan, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4],
                        FppTranslatorMsg.GetValue("RETTANGOLARE"), true, rowspan, _currentRegularFontSize);
                }
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 2], panel.quantity.ToString(), true, rowspan, _currentRegularFontSize);
                try
                {
                    for (int j = 0; j < itemComment.Length; j++)
                    {
                        if (j < itemComment.Length)
                        {
                            // The name uses the treatment description, not the treatment name.
                            // With a description, code P, description D and size 600 x 400 give "P
                            // (D) - 600 x 400". Without one, the name is "P - 600 x 400".
                            string panName = panel.code;
                            if (panel.treatment.description != "")
                            {
                                panName = panName + " (" + panel.treatment.description + ") - " +
                                          panel.length.ToString() + " x " + panel.height.ToString();
                            }
                            else
                            {
                                panName = panName + " - " + panel.length.ToString() + " x " + panel.height.ToString();
                            }

                            // A piece matches only when it contains this exact name.
                            if (itemComment[j].IndexOf(panName) >= 0)
                            {
                                // As for glass, the reference is the text between the first
                                // character and the first ')' of the matching piece, and the loop
                                // then stops.
                                int nextPar = itemComment[j].IndexOf(")");
                                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 5],
                                    itemComment[j].Substring(1, nextPar - 1), true, rowspan, _currentRegularFontSize);
                                j = itemComment.Length;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // A Substring failure on a piece without ')' lands here and blanks the shape
                    // cell in column 4.
                    FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 4], " ", true, rowspan, _currentRegularFontSize);
                }
                // The ID column follows the same barcode-or-id and OnlyNumDigits rule as the glass
                // rows.
                if (string.IsNullOrEmpty(panel.barCode))
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(panel.id), true, rowspan, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], panel.id, true, rowspan, _currentRegularFontSize);
                    }
                }
                else
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(panel.barCode), true, rowspan, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 6], panel.barCode, true, rowspan, _currentRegularFontSize);
                    }
                }
                // Sizes are panel length x height, formatted like the glass sizes.
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 3],
                    MeasurementUnits.FormatDistance(panel.length, true, false, -1, -1, false, false) + "x" +
                    MeasurementUnits.FormatDistance(panel.height, true, false, -1, -1, false, false), true, rowspan, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[0, 7], " ", true, rowspan, _currentRegularFontSize);
                Cells[row, 0].RenderObject = rt;
                // The shading flag flips after every panel, starting from true for the first.
                rowspan = !rowspan;
            }
        }

      

        #endregion
    }
}
