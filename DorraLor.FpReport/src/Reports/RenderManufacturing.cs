/*
 * Builds the manufacturing list of one job item as a C1 print-preview table that starts with 3
 * rows and TOT_COLS columns. The constructor reads layout options and the image, table and split
 * types from configuration, and loads the printable classes through QueryHandler. TablePageHeader
 * pairs an item drawing, mostly taken from the item's PRN file in the job DXF folder, with rows of
 * item data. AddProfSectionMac appends profiles grouped by class with their machinings, then
 * glasses and panels. AddFittings adds the fittings of printable classes. Rows are inserted ahead
 * of the table's last row, which therefore stays at the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.C1Preview;
using System.IO;
using C1.Win.C1Report;
using System.Windows.Forms;
using System.Xml.Linq;
using FppFileManager;
using System.Drawing;
using System.ComponentModel;
using FppUtilities;
using System.Windows.Media;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Wpf.CC;
using static DorraLor.FpReport.Config.ConfigRead;
using static DorraLor.FpReport.Config.ConfigWrite;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpPro.Dal_m;
using System.CodeDom;
using DorraLor.Core.FPPro;
using C1.C1Pdf;
using DorraLor.FpReport.Wpf.LibConverter;
using FppTranslator;
using static DorraLor.FpReport.Wpf.CC.MainMenuExp;
using System.Globalization;
using QRCoder;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The base table rows act as a list body. Section methods insert new rows just ahead of the
    /// last row and then fill them, usually addressing the new row as Rows.Count - 2, so the last
    /// of the three initial rows always stays as the closing row.
    /// </summary>
    public class RenderManufacturing : RenderTable
    {
        #region Private members
        //---------------------------------------------------------------
        /// <summary>
        /// number of total columns
        /// </summary>
        protected const int TOT_COLS = 13;

        /// <summary>
        /// Main-menu view consulted for angle and length value indices, machining quotas and
        /// printable-class listing. It is null after the parameterless constructor.
        /// </summary>
        protected MainMenuExp _mainMenuExp = null;

        /// <summary>
        /// Job item being printed. It supplies the header data, the profile, fitting, glass and
        /// panel lists, and the item number used in every file name.
        /// </summary>
        protected JobItemInfo _jobItemInfo = null;

        /// <summary>
        /// Font size for regular cells, read in the constructor from the PAGEOPTIONS entry of
        /// RENDERMANUFACTURINGLIST.
        /// </summary>
        protected int _currentRegularFontSize;

        /// <summary>
        /// Line width from the same page options. The main item drawings receive it divided by 5
        /// with integer division, so a width of 7 becomes 1 and anything below 5 becomes 0; section
        /// drawings get it undivided.
        /// </summary>
        protected int _currentRegularLineWidth;

        /// <summary>
        /// Passed by reference to RenderMacInfoV and RenderMacInfoH together with totPgs and
        /// lstCellsPgHeaderRowIndex; neither method assigns it.
        /// </summary>
        protected int defaultTempHeight;

        /// <summary>
        /// Picks which drawing fills the image cell of the layer-less TablePageHeader: bitmap,
        /// modules, quotes or sections.
        /// </summary>
        protected ImageType _currImageType;

        /// <summary>
        /// Profile layout. EXTENDED_MAC_H puts machinings in an extra column of each profile row,
        /// EXTENDED_MAC_V lists them in rows below the profile, and EXTENDED_MAC_NO prints profiles
        /// without machinings.
        /// </summary>
        protected TableType _currTableType;

        protected SplitType _currSplitType;

        protected SplitFacadeType _currSplitFacType;

        /// <summary>
        /// Printable-class records loaded once in the constructor. CheckIfClassIsPrintable searches
        /// them by class name, so this list must be filled before fittings are added.
        /// </summary>
        private List<GruppiStampaInfo> _printableClass = null;

        /// <summary>
        /// Row index of the first profile class title. It is set only while it is still 0, so later
        /// classes and later calls keep the first value.
        /// </summary>
        protected int _indexFirstProfAdded;

        /// <summary>
        /// Static, so it is shared by every instance. AddProfSectionMac overwrites it for each
        /// profile it reads, and FindProfByCodeAndDescr compares against it.
        /// </summary>
        protected static ProfileManLstview _currentProf;

        /// <summary>
        /// Row cursor used by AddFittings while filling a fitting block; it moves down one row for
        /// each title, header and item.
        /// </summary>
        protected int _currentFitInd;

        /// <summary>
        /// Translated list title, set in the constructor.
        /// </summary>
        public string TitleMessage = string.Empty;

        /// <summary>
        /// Row-index list handed to RenderMacInfoV and RenderMacInfoH along with totPgs.
        /// </summary>
        protected List<int> lstCellsPgHeaderRowIndex = new List<int>();

        /// <summary>
        /// Page count starting at 1, passed by reference to the machining row methods.
        /// </summary>
        protected int totPgs = 1;

        /// <summary>
        /// A single space marks "no module list". The image methods then draw the PRN file instead
        /// of the module outline. TablePageHeader takes its own ModuleList parameter, which hides
        /// this field inside that method.
        /// </summary>
        protected string ModuleList = " ";
        /// <summary>
        /// Node codes passed to FPProJidReader.SaveJobItemComponent when RenderImageModules draws
        /// the module outline.
        /// </summary>
        protected List<Int32> listNodeCode = new List<Int32>();

        /// <summary>
        /// Piece tuples. Only Item5 is read here, as the barcode of each FPProItemData built for
        /// the module outline drawing.
        /// </summary>
        protected List<Tuple<XElement, string, string, string, string, string>> PiecesLit = new List<Tuple<XElement, string, string, string, string, string>>();

        //---------------------------------------------------------------
        #endregion

        #region Private (const) attributes
        //---------------------------------------------------------------
        private const int MEAS_MAIN_SEC_DRAW = 60;

        /// <summary>
        /// MEAS_MAIN_SEC_DRAW sizes the main cell of the section image (column 0 width and row 0
        /// height). This constant sizes the side cells that hold the horizontal and vertical
        /// section drawings.
        /// </summary>
        private const int MEAS_SECOND_SEC_DRAW = 35;
        //---------------------------------------------------------------
        #endregion

        #region Constructors
        //---------------------------------------------------------------
        public RenderManufacturing()
        {

        }

        /// <summary>
        /// Sets up a table of 3 rows and TOT_COLS columns and loads everything the rendering
        /// methods later read from configuration and the database. The parameterless constructor
        /// skips all of this and leaves the job item, main menu and printable-class list null.
        /// </summary>
        public RenderManufacturing(C1PrintDocument doc, JobItemInfo jobItemInfo, MainMenuExp mainMenuExp, bool mustUseAltSight)
            : base(3, TOT_COLS)
        {
            _mainMenuExp = mainMenuExp;
            _jobItemInfo = jobItemInfo;

            // Font size and line width come from the PAGEOPTIONS entry of the
            // RENDERMANUFACTURINGLIST configuration.
            var pageOptions = ConfigRead.ReadPageDrawOpt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS");

            _currentRegularFontSize = pageOptions.pageFontSize;
            _currentRegularLineWidth = pageOptions.pageLineDrawWidth;

            // Configuration numbers are cast straight to the enums. A number outside an enum's
            // named values is kept as is and matches no case in TablePageHeader's switch, which
            // leaves the image cell empty.
            _currImageType = (ImageType)ConfigRead.GetRMImageType();
            _currTableType = (TableType)ConfigRead.GetRMTableType();
            _currSplitType = (SplitType)ConfigRead.GetRMSplitType();
            _currSplitFacType = (SplitFacadeType)ConfigRead.GetRMSplitFacadeType();

            // Title text is looked up by its translation key with an empty default.
            TitleMessage = FppTranslator.FppTranslatorMsg.GetValue("DISTINTA_DI_FABR", "");

            // Default connection string. It is replaced by the MySQL one only when the configured
            // DbType equals FppDBTypes.MySql.
            string connectionString = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
            {
                connectionString = FPPDbConnIni.FPProMySql.ConnectionString;
            }
            // Initialisation comes first so that the printable-class query below runs with this
            // connection string and these database settings.
            QueryHandler.InitQueryHandler(connectionString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
            _printableClass = QueryHandler.GetAllPrintableClass();
        }
        //---------------------------------------------------------------
        #endregion

        #region New methods
        //---------------------------------------------------------------
        protected RenderObject RenderImageBmp(bool mustUseAltSight = false)
        {
            // Single-cell table holding the item bitmap, scaled with its aspect ratio kept. If
            // GetBitmap throws, the error is logged and the empty table is still returned.
            var res = new C1.C1Preview.RenderTable(1, 1);
            try
            {
                res.Cells[0, 0].Image = _jobItemInfo.GetBitmap(mustUseAltSight); ;
                res.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) RenderImageBmp - " + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Draws the item's PRN file with its quote and label layers. A non-empty layer replaces
        /// the default layer list and turns on flipAll; otherwise the normal or alternate-sight
        /// layer set is used. Failures are logged and the blank graphics object is returned.
        /// </summary>
        protected RenderObject RenderImageQuotes(string layer = "", bool mustUseAltSight = false)
        {
            var res = new C1.C1Preview.RenderGraphics();
            try
            {
                bool flipAll = false;

                // File name is '_' plus the item number padded to three digits plus '.PRN'; item 7
                // gives '_007.PRN' in the job's DXF folder.
                var previewFilePath = Path.Combine(CurrentJob.FullDxfPath, "_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));
                var visibleLayers = "";
                if (!mustUseAltSight)
                {
                    visibleLayers = "_MODEL,QUOTE,_PRM,LABEL,GPLABEL";
                }
                else
                {
                    visibleLayers = "_MODEL_ALT_SIGHT,QUOTE_ALT_SIGHT,_PRM_ALT_SIGHT,LABEL_ALT_SIGHT,GPLABEL_ALT_SIGHT";
                }

                if (!string.IsNullOrEmpty(layer))
                {
                    visibleLayers = layer;
                    flipAll = true;
                }

                var dxfDoc = new DxfDocument();
                // The line width passed is _currentRegularLineWidth / 5 with integer division, so
                // a configured width of 12 gives 2.
                dxfDoc.DrawDXFProfileDirectly(res.Graphics, 10, -10, 10, 10, previewFilePath, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: visibleLayers, lineWeight: 0.3, colorToGray: false, manLstLineDrawWidth: _currentRegularLineWidth / 5, allLayers: false, flipAll: flipAll, inchFraction: false, mustUseAltSight: mustUseAltSight);
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) RenderImageQuotes - " + ex.Message);
            }

            return res;
        }

        /// <summary>
        /// returns the render object corresponding to the image's section
        /// </summary>

        protected RenderObject RenderImageModules(bool mustUseAltSight = false)
        {
            // Returns either the plain model drawing of the PRN file or, when ModuleList holds a
            // selection, the outline of the selected modules. Errors are logged and the graphics
            // object is returned as far as it was drawn.
            var res = new C1.C1Preview.RenderGraphics();
            try
            {
                // Node codes are copied into an array for SaveJobItemComponent.
                int[] codenode = listNodeCode.ToArray();

                var previewFilePath = Path.Combine(CurrentJob.FullDxfPath, "_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));

                var visibleLayers = "";
                if (!mustUseAltSight)
                {
                    visibleLayers = "_MODEL,_PRM";
                }
                else
                {
                    visibleLayers = "_MODEL_ALT_SIGHT,_PRM_ALT_SIGHT";
                }

                // ' ' is ModuleList's initial value and means there is no module selection, so the
                // model and profile layers of the whole item are drawn.
                if (ModuleList == " ")
                {
                    var dxfDoc = new DxfDocument();
                    dxfDoc.DrawDXFProfileDirectly(res.Graphics, 0, 0, 10, 10, previewFilePath, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: visibleLayers, lineWeight: 0.4, colorToGray: false, manLstLineDrawWidth: _currentRegularLineWidth / 5, allLayers: false, flipAll: false, inchFraction: false, mustUseAltSight: mustUseAltSight);
                }
                else
                {
                    // Only barcodes are filled in: each PiecesLit entry becomes one item whose
                    // barCode is the tuple's Item5.
                    List<FPProItemData> itemData = new List<FPProItemData>();

                    foreach (Tuple<XElement, string, string, string, string, string> iterPiecesLit in PiecesLit)
                    {
                        FPProItemData _itemData = new FPProItemData();
                        _itemData.barCode = iterPiecesLit.Item5;
                        itemData.Add(_itemData);
                    }

                    System.Drawing.Pen blackPen = new System.Drawing.Pen(System.Drawing.Color.Black, 0.01f);
                    // Fixed 40 by 40 object, with the graphics measured in pixels and sized to the
                    // object, so the path coordinates are read as pixels.
                    res.Width = 40;
                    res.Height = 40;
                    res.Graphics.PageUnit = GraphicsUnit.Pixel;
                    res.GraphicsSizeEqualToObjectSize = true;
                    // High-quality pixel offset applies only while the path is drawn; it is reset
                    // to HighSpeed afterwards.
                    res.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                    // The path returned for this job, item, barcode list and node codes is stroked
                    // with a thin black pen.
                    res.Graphics.DrawPath(blackPen, FPProJidReader.SaveJobItemComponent(CurrentJob.JobName, _jobItemInfo.item, itemData, codenode));
                    res.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) RenderImageModules - " + ex.Message);
            }
            return res;
        }
        /// <summary>
        /// returns the render object corresponding to the image's section
        /// </summary>

        protected RenderObject RenderImageSections(bool mustUseAltSight = false)
        {
            // 2 by 2 table. The main drawing sits in cell (0,0), a horizontal section below it in
            // (1,0) and a vertical section beside it in (0,1). Cells with no matching section file
            // stay empty.
            var res = new C1.C1Preview.RenderTable(2, 2);
            try
            {
                bool flipAll = false;

                var visibleLayers = "";
                if (!mustUseAltSight)
                {
                    visibleLayers = "_MODEL,_PRM";
                }
                else
                {
                    visibleLayers = "_MODEL_ALT_SIGHT,_PRM_ALT_SIGHT";
                }
                var pieceLabel = "";

                var fileNameStart = CurrentJob.FullDxfPath;
                int countV = 0;
                int countH = 0;
                int row = 1;
                int col = 1;
                // Section line weight is a third of the font size with integer division; font size
                // 10 gives 3.
                var l_size = _currentRegularFontSize / 3;
                // Main cell is MEAS_MAIN_SEC_DRAW wide and tall.
                res.Cols[0].Width = Tween.fix(MEAS_MAIN_SEC_DRAW);
                res.Rows[0].Height = Tween.fix(MEAS_MAIN_SEC_DRAW);
                var img = new C1.C1Preview.RenderGraphics();

                var width = res.Cols[0].Width.Value;
                var height = res.Rows[0].Height.Value;

                var previewFilePath = Path.Combine(CurrentJob.FullDxfPath, "_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));

                var dxfDoc = new DxfDocument();
                // Main drawing uses the same offset and 10 by 10 box as RenderImageQuotes,
                // restricted to the model and profile layers.
                dxfDoc.DrawDXFProfileDirectly(img.Graphics, 10, -10, 10, 10, previewFilePath, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: visibleLayers, lineWeight: 0.3, colorToGray: false, manLstLineDrawWidth: _currentRegularLineWidth / 5, allLayers: false, flipAll: false, inchFraction: false, mustUseAltSight: false);

                res.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                res.Cells[0, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
                res.Cells[0, 0].RenderObject = img;
                res.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                res.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                res.Cells[0, 0].SpanCols = col;
                res.Cells[0, 0].SpanRows = row;
                // Scans every file in the job's DXF folder. GetFiles gives no guaranteed order, so
                // when several files match, which one is drawn depends on the file system.
                DirectoryInfo d = new DirectoryInfo(CurrentJob.FullDxfPath);
                bool bH = false;
                bool bV = false;
                foreach (FileInfo file in d.GetFiles())
                {
                    // Stops once one horizontal and one vertical section have been placed.
                    if (bH && bV)
                        break;
                    // Section files carry '_', the three-digit item number and '_SECT'; item 7
                    // gives '_007_SECT'.
                    pieceLabel = "_" + String.Format("{0:D3}", _jobItemInfo.item) + "_SECT";
                    if (file.Name.Contains(pieceLabel.ToString()))
                    {
                        // A horizontal section is a PRN file whose name has '_H' and not 'LEVEL';
                        // only the first one found is used. One file name can satisfy both this
                        // test and the vertical one.
                        if (file.Name.Contains("_H") && file.Name.Contains("PRN") && !file.Name.Contains("LEVEL") && !bH)
                        {
                            C1.C1Preview.RenderGraphics img1 = new C1.C1Preview.RenderGraphics();
                            // Row 1 gets its height only when a horizontal section exists. Its
                            // drawing box uses column 0's width and this height.
                            res.Rows[1].Height = Tween.fix(MEAS_SECOND_SEC_DRAW);
                            var width1 = (int)res.Cols[0].Width.Value;
                            var height1 = (int)res.Rows[1].Height.Value;
                            // Section files are drawn with all layers and the full line width, not
                            // the divided one used for the main drawing.
                            dxfDoc.DrawDXFProfileDirectly(img1.Graphics, 0, 0, width1, height1, file.FullName, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: "", lineWeight: l_size, colorToGray: flipAll, manLstLineDrawWidth: _currentRegularLineWidth, allLayers: true, flipAll: false, inchFraction: false, mustUseAltSight: false);
                            res.Cells[1, 0].Style.ImageAlign.BestFit = true;
                            res.Cells[1, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            res.Cells[1, 0].RenderObject = img1;
                            res.Cells[1, 0].SpanCols = col;
                            countH++;
                            bH = true;
                        }
                        if (file.Name.Contains("_V") && file.Name.Contains("PRN") && !file.Name.Contains("LEVEL") && !bV)
                        {
                            // Column 1 gets its width only when a vertical section exists. The
                            // drawing uses that width and the main row's height, with an x offset
                            // of 200.
                            res.Cols[1].Width = Tween.fix(MEAS_SECOND_SEC_DRAW);
                            C1.C1Preview.RenderGraphics img1 = new C1.C1Preview.RenderGraphics();
                            var width1 = (int)res.Cols[1].Width.Value;
                            var height1 = (int)res.Rows[0].Height.Value;
                            dxfDoc.DrawDXFProfileDirectly(img1.Graphics, 200, 0, width1, height1, file.FullName, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: "", lineWeight: l_size, colorToGray: flipAll, manLstLineDrawWidth: _currentRegularLineWidth, allLayers: true, flipAll: false, inchFraction: false, mustUseAltSight: false);
                            res.Cells[0, 1].Style.ImageAlign.BestFit = true;
                            res.Cells[0, 1].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            res.Cells[0, 1].SpanRows = row;
                            res.Cells[0, 1].RenderObject = img1;
                            countV++;
                            bV = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturingCompact) RenderImage - " + ex.Message);
            }
            return res;
        }
        /// <summary>
        /// returns the render table corresponding to the page's header
        /// </summary>
        protected C1.C1Preview.RenderArea TablePageHeader(double L, double H, string ModuleList, int Qta, int[] Nodecode, bool mustUseAltSight = false)
        {
            // Header for a given size: an area holding the item drawing followed by a 10 by 8
            // table of item data. L and H give the measures and, multiplied, the area. ModuleList,
            // Qta and Nodecode come from the caller.
            var res = new C1.C1Preview.RenderArea();
            var rt = new C1.C1Preview.RenderTable(10, 8);
            try
            {
                // Column 0 has zero width; its cell spans nine rows.
                rt.Cols[0].Width = Tween.fix(0);

                rt.Cols[1].Width = Tween.fix(20);
                rt.Cols[7].Width = Tween.fix(30);

                // The loop covers column 7 too, so column 7 ends at width 23 like columns 2 to 6.
                for (int i = 2; i < 8; i++)
                {
                    rt.Cols[i].Width = Tween.fix(23);
                }

                // Row 0 keeps its automatic height; rows 1 to 8 are fixed at 3.7.
                for (int j = 1; j < 9; j++)
                {
                    rt.Rows[j].Height = Tween.fix(3.7);
                }
                rt.Cells[0, 0].SpanRows = 9;

                for (int i = 1; i < 9; i++)
                {
                    rt.Cells[i, 2].SpanCols = 6;
                    rt.Cells[i, 3].SpanCols = 6;
                }

                var img = new C1.C1Preview.RenderGraphics();

                // Create PRM file name
                var previewFilePath = Path.Combine(CurrentJob.FullDxfPath, "_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));
                var visibleLayers = "";

                // Set Visible Layers to draw
                if (!mustUseAltSight)
                {
                    visibleLayers = "_MODEL,_PRM";
                }
                else
                {
                    visibleLayers = "_MODEL_ALT_SIGHT,_PRM_ALT_SIGHT";
                }

                // Same choice as RenderImageModules, but it tests the ModuleList argument and
                // draws with the Nodecode argument instead of listNodeCode.
                if (ModuleList == " ")
                {
                    var dxfDoc = new DxfDocument();
                    dxfDoc.DrawDXFProfileDirectly(img.Graphics, 0, 0, 10, 10, previewFilePath, bWelded: false, bWpfDrawing: false, silhouette: false, angle: 0, visibleLayers: visibleLayers, lineWeight: 0.4, colorToGray: false, manLstLineDrawWidth: _currentRegularLineWidth / 5, allLayers: false, flipAll: false, inchFraction: false, mustUseAltSight: false);
                }
                else
                {
                    List<FPProItemData> itemData = new List<FPProItemData>();

                    foreach (Tuple<XElement, string, string, string, string, string> iterPiecesLit in PiecesLit)
                    {
                        FPProItemData _itemData = new FPProItemData();
                        _itemData.barCode = iterPiecesLit.Item5;
                        itemData.Add(_itemData);
                    }

                    System.Drawing.Pen blackPen = new System.Drawing.Pen(System.Drawing.Color.Black, 0.01f);
                    img.Width = 40;
                    img.Height = 40;
                    img.Graphics.PageUnit = GraphicsUnit.Pixel;
                    img.GraphicsSizeEqualToObjectSize = true;
                    img.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                    img.Graphics.DrawPath(blackPen, FPProJidReader.SaveJobItemComponent(CurrentJob.JobName, _jobItemInfo.item, itemData, Nodecode));
                    img.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                }
                res.Children.Add(img);

                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], FppTranslatorMsg.GetValue("VOCE_2", "") + " " + _jobItemInfo.item.ToString(), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], FppTranslatorMsg.GetValue("TIPO", "") + " " + _jobItemInfo.label, true, _currentRegularFontSize);
                // Measures read 'LxH' with both values formatted as distances. The area cell
                // passes their product to FormatArea, so 1.2 by 1.5 gives 1.8.
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE", "") + " " + string.Format("{0}x{1}", MeasurementUnits.FormatDistance(L, true), MeasurementUnits.FormatDistance(H, true)), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[0, 4], string.Format("{0} {1}", FppTranslatorMsg.GetValue("AREA", ""), MeasurementUnits.FormatArea((L) * (H), true, 2, 3)), true, AlignHorzEnum.Right, _currentRegularFontSize);

                // Real modules of which machining it is composed + piece number (n of M.M)
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[1, 1], FppTranslatorMsg.GetValue("MODULI", ""), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[1, 2], ModuleList, true, false, _currentRegularFontSize);

                // Rows 1 to 7 pair a bold translated label in column 1 with its value in column 2,
                // taken from the job item or from the arguments.
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[2, 1], FppTranslatorMsg.GetValue("Quantita_ABR", ":"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[2, 2], Qta.ToString(), true, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[3, 1], FppTranslatorMsg.GetValue("SERIE", ""), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[4, 1], FppTranslatorMsg.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize);
                // Treatment shows the external then the internal treatment, separated by a space.
                FppUtility.RepStyle.SetCellStyle(rt.Cells[4, 2], _jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment, true, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[5, 1], FppTranslatorMsg.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[6, 1], FppTranslatorMsg.GetValue("VETRO_2", ":"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[7, 1], FppTranslatorMsg.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(rt.Cells[7, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

                // The area cell spans columns 4 and 5.
                rt.Cells[0, 4].SpanCols = 2;

                res.Children.Add(rt);
                // The table is placed right after the drawing in the area, with a vertical offset
                // expression that cancels to zero.
                rt.X = Tween.relative("prev.right");
                rt.Y = Tween.relative("prev.height-prev.height");
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) TablePageHeader - " + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Configurable header. The table size comes from the manufacturing-list tab metrics, with
        /// the item drawing in column 0, the visible data lines in columns 2 and 3, and an optional
        /// barcode in the bottom-left cell.
        /// </summary>
        protected C1.C1Preview.RenderTable TablePageHeader(string layer="", bool mustUseAltSight = false)
        {
            // Ordered list of the possible data lines with their visibility, from section
            // INFORMAZIONI_STRUTTURA_2.
            List<ColumnDetailBase_Compact> colVisibility = ConfigRead.ReadColDataMinimal("RENDERMANUFACTURINGLIST", "INFORMAZIONI_STRUTTURA_2");

            TableDrawManufList tabMetric = ConfigRead.ReadTabDrawDataManufList();

            var rt = new C1.C1Preview.RenderTable(tabMetric.tabRowCount, tabMetric.tabColCount);
            try
            {
                var _tabFontSize = tabMetric.tabFontSize;

                //  image

                rt.Cells[0, 0].SpanRows = tabMetric.tabRowCount;

                // Without a layer, _currImageType picks the drawing. With a layer, the quotes
                // drawing is always used, restricted to that layer and flipped.
                if (string.IsNullOrEmpty(layer))
                {
                    switch (_currImageType)
                    {
                        case ImageType.BITMAP:
                            rt.Cells[0, 0].RenderObject = RenderImageBmp(mustUseAltSight);
                            break;

                        case ImageType.MODULE:
                            rt.Cells[0, 0].RenderObject = RenderImageModules(mustUseAltSight);
                            break;

                        case ImageType.QUOTES:
                            rt.Cells[0, 0].RenderObject = RenderImageQuotes("", mustUseAltSight);
                            break;

                        case ImageType.SECTIONS:
                            rt.Cells[0, 0].RenderObject = RenderImageSections(mustUseAltSight);
                            break;
                    }

                }
                else
                {
                    rt.Cells[0, 0].RenderObject = RenderImageQuotes(layer, mustUseAltSight);
                }

                rt.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                rt.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                // When barcodes are on, the image stops one row short so the last row of column 0
                // is free for the barcode. ShowBarCode must equal 'YES' exactly; any other value,
                // including 'Yes', hides the barcode.
                if (FPProIni.General.ShowBarCode == "YES")
                    rt.Cells[0, 0].SpanRows = tabMetric.tabRowCount - 1;
                else
                    rt.Cells[0, 0].SpanRows = tabMetric.tabRowCount;

                //  tabella
                rt.Cols[0].Width = Tween.fix(tabMetric.tabFstColWidth);
                rt.Cols[1].Width = Tween.fix(5);
                // Column 2 takes a quarter of the report width left after columns 0 and 1. A
                // report width of 190 and a first column of 60 give (190 - 60 - 5) / 4 = 31.25.
                rt.Cols[2].Width = Tween.fix((FppUtility.RepWidth - (double)rt.Cols[0].Width - (double)rt.Cols[1].Width) / 4);

                // rowIdx advances only for visible lines, so hidden lines leave no gap.
                var rowIdx = 0;   //  multi colonna
                foreach (var item in colVisibility)
                {
                    var itemTitle = FppTranslatorMsg.GetValue(item.title, "");
                    var itemValue = string.Empty; var lineVisible = true;
                    // Each known title sets its value and takes its visibility from the config
                    // item. A title not matched here keeps lineVisible true and an empty value, so
                    // it prints as a label with no value.
                    switch (item.title)
                    {
                        case "VOCE_2":
                            itemValue = _jobItemInfo.item.ToString();
                            lineVisible = item.isVisible;
                            break;
                        case "TIPO":
                            itemValue = _jobItemInfo.label;
                            lineVisible = item.isVisible;
                            break;
                        case "MISURE":
                            itemValue = string.Format("{0}x{1}", MeasurementUnits.FormatDistance(_jobItemInfo.length, true), MeasurementUnits.FormatDistance(_jobItemInfo.height, true));
                            lineVisible = item.isVisible;
                            break;
                        case "AREA":
                            itemValue = MeasurementUnits.FormatArea(_jobItemInfo.area, true, 2, 3).ToString();
                            lineVisible = item.isVisible;
                            break;
                        case "DESCRIZIONE":
                            itemValue = _jobItemInfo.description;
                            lineVisible = item.isVisible;
                            break;
                        case "Quantita_ABR":
                            itemValue = _jobItemInfo.quantity.ToString();
                            lineVisible = item.isVisible;
                            break;
                        case "SERIE":
                            itemValue = _jobItemInfo.GetFilteredProfileSeries('/');
                            lineVisible = item.isVisible;
                            break;
                        case "TRATTAMENTO":
                            itemValue = _jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment;
                            lineVisible = item.isVisible;
                            break;
                        case "ACCESSORIO":
                            itemValue = _jobItemInfo.GetFilteredFittingsSeries();
                            lineVisible = item.isVisible;
                            break;
                        case "VETRO_2":
                            itemValue = _jobItemInfo.GetFilteredGlassesCodeTreat();
                            lineVisible = item.isVisible;
                            break;
                        case "PANNELLO_2":
                            itemValue = _jobItemInfo.GetFilteredPanelsCode();
                            lineVisible = item.isVisible;
                            break;
                        case "QUOTE":
                            // QUOTE reads dmlist_ plus the three-digit item number, for example
                            // dmlist_007.txt. When that file does not exist the value is empty.
                            var filePathQList = Path.Combine(CurrentJob.FullDxfPath, "dmlist_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));
                            string qlListTxt = "";
                            if (File.Exists(filePathQList))
                            {
                                qlListTxt = File.ReadAllText(filePathQList);
                            }

                            // in qlist instead of text labels now we have just letters (ID_V, ID_H)
                            qlListTxt = qlListTxt.Replace('|', ' ');
                            // Each '|' has already become a space; now the ID_V and ID_H markers
                            // are swapped for their translated captions.
                            qlListTxt = qlListTxt.Replace("ID_V", FppTranslatorMsg.GetValue("IDL_L_2", "").ToString());
                            qlListTxt = qlListTxt.Replace("ID_H", FppTranslatorMsg.GetValue("IDL_H_2", "").ToString());
                            itemValue = qlListTxt;
                            lineVisible = item.isVisible;
                            break;
                        case "PESO_VETRI":
                            itemValue = MeasurementUnits.FormatMass(_jobItemInfo.StyleWeightGlass, true, 1, 1);
                            lineVisible = item.isVisible;
                            break;
                        case "PESO_STRUTTURA":
                            itemValue = MeasurementUnits.FormatMass(_jobItemInfo.StyleWeightProfile, true, 1, 1);
                            lineVisible = item.isVisible;
                            break;
                        case "PESO_TOTALE_2":
                            // The total weight shown here is _jobItemInfo.Weight, not the sum
                            // computed by GetItemTotalWeight.
                            itemValue = MeasurementUnits.FormatMass(_jobItemInfo.Weight, true, 1, 1);
                            lineVisible = item.isVisible;
                            break;
                        case "NOTE":
                            itemValue = _jobItemInfo.note;
                            lineVisible = item.isVisible;
                            break;
                    }

                    if (lineVisible)
                    {
                        FppUtility.RepStyle.SetBoldCellStyle(rt.Cells[rowIdx, 2], itemTitle, false, _tabFontSize);
                        FppUtility.RepStyle.SetCellStyle(rt.Cells[rowIdx, 3], itemValue, true, false, _tabFontSize);
                        rowIdx++;
                    }
                }

                if (FPProIni.General.ShowBarCode == "YES")
                {
                    // The barcode goes in column 0 of the last table row, the cell left free by
                    // the shorter image span. It receives the item barcode, the item number and
                    // whether the job is an order.
                    FppUtility.RepStyle.SetCellBarCode(rt.Cells[tabMetric.tabRowCount - 1, 0], _jobItemInfo.BarCode, _jobItemInfo.item, CurrentJob.JobIsOrder);

                    rt.Cells[tabMetric.tabRowCount - 1, 0].Style.TextAlignVert = AlignVertEnum.Center;
                    rt.Cells[tabMetric.tabRowCount - 1, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) TablePageHeader - " + ex.Message);
            }
            return rt;
        }

        protected double GetItemTotalWeight()
        {
            // Sums the glass, panel, profile and fitting weights of the job item. If a read
            // throws, the error is logged and the sum reached so far is returned.
            double weight = 0;
            try
            {
                weight += _jobItemInfo.StyleWeightGlass;
                weight += _jobItemInfo.StyleWeightPanel;
                weight += _jobItemInfo.StyleWeightProfile;
                weight += _jobItemInfo.fitWeight;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturingCompact) GetItemTotalWeight - " + ex.Message);
            }
            return weight;
        }

        protected static bool FindProfByCodeAndDescr(ProfileManLstview prof)
        {
            // Predicate matching a profile by both code and description against the static
            // _currentProf. It throws NullReferenceException if either profile is null.
            if (prof.Code == _currentProf.Code && prof.Descr == _currentProf.Descr)
            {
                return true;
            }
            return false;
        }
        //---------------------------------------------------------------
        #endregion

        #region Protected methods
        //---------------------------------------------------------------

        protected virtual void AddFittings(List<FPProItemData> managedList = null)
        {
            // Adds the fittings section: a section title, then one block per fitting type and
            // class, each with a title row, a column header and one row per fitting. Blocks
            // alternate between column 0 and column 7, each spanning 5 columns, so consecutive
            // blocks sit side by side. A managed list replaces the job item's FITList when given.
            try
            {
                string desc = string.Empty;
                string code = string.Empty;
                bool setAltCol = false;
                List<FPProItemData> keylst = new List<FPProItemData>();
                if (managedList == null)
                {
                    // Sorted by class, type, brand and code so that all fittings of one type and
                    // class are adjacent. The block-change test below compares each fitting only
                    // with the previous one, so without this order a type could be split into
                    // several blocks.
                    keylst = _jobItemInfo.FITList.OrderBy(x => x.classType).ThenBy(x => x.Type)
                        .ThenBy(x => x.brand)
                        .ThenBy(x => x.code).ToList();
                }
                else
                {
                    keylst = managedList.OrderBy(x => x.classType).ThenBy(x => x.Type)
                        .ThenBy(x => x.brand)
                        .ThenBy(x => x.code).ToList();
                }

                // Counted before anything is added, so the section title appears only when at
                // least one fitting's class is printable.
                int totFitToAdd = 0;
                foreach (FPProItemData iterkeylst in keylst)
                {
                    if (CheckIfClassIsPrintable(iterkeylst.classType))
                    {
                        totFitToAdd++;
                    }
                }
                if (totFitToAdd > 0)
                {
                    // Section title row, inserted ahead of the last row and spanning all columns.
                    this.Rows.Insert(this.Rows.Count - 1);
                    this.Cells[this.Rows.Count - 2, 0].SpanCols = TOT_COLS;
                    this.Cells[this.Rows.Count - 2, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                    this.Cells[this.Rows.Count - 2, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 0], $"{FppTranslatorMsg.GetValue("ACCESSORI", "")}-{FppTranslatorMsg.GetValue("CLASSE", "").ToUpper()}", size: _currentRegularFontSize);
                    // A 4-pixel white top border on the cell style leaves a visible gap above the
                    // title.
                    this.Cells[this.Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef("4pix", System.Drawing.Color.White);

                    // Starts at 7 so that the first block toggles to column 0.
                    var alternateCell = 7;

                    int indexFirstFitAdded = 0;
                    // Index of the last table row at this point, which is the first row after the
                    // section title; the first block starts there.
                    indexFirstFitAdded = this.Rows.Count - 1;
                    foreach (FPProItemData iterkeylst in keylst)
                    {
                        if (CheckIfClassIsPrintable(iterkeylst.classType))
                        {
                            // Spare parts with a zero multiplier are skipped entirely.
                            if (iterkeylst.Type != (int)FPProItemData.FittingsTypes.FittingORSparePart || iterkeylst.FMultiply != 0)
                            {
                                // A new block starts when the type or class differs from that of
                                // the previous printed fitting. desc holds the previous type as
                                // text and code holds its class.
                                if (string.IsNullOrEmpty(desc) || desc != iterkeylst.Type.ToString() || code != iterkeylst.classType)
                                {
                                    {
                                        if (alternateCell == 0)
                                        {
                                            alternateCell = 7;
                                        }
                                        else
                                        {
                                            alternateCell = 0;
                                        }
                                    }
                                    // Each block starts at the row recorded when the block before
                                    // it started, and records the current last-row index for the
                                    // next block. For example, block A in column 0 fills rows r to
                                    // r+3. Block B in column 7 also starts at r and reuses those
                                    // rows. Block C in column 0 starts at r+4, where the last row
                                    // was when B began.
                                    _currentFitInd = indexFirstFitAdded;
                                    indexFirstFitAdded = this.Rows.Count - 1;
                                    // Rows are inserted only when the cursor reaches the last row,
                                    // so a block in column 7 reuses rows already made by the block
                                    // beside it.
                                    if ((_currentFitInd > this.Rows.Count - 2))
                                        this.Rows.Insert(this.Rows.Count - 1);

                                    this.Cells[_currentFitInd, alternateCell].SpanCols = 5;
                                    // Block title: the unit text for the fitting type, then, when
                                    // a class is set, the translated CLASSE label and the class.
                                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, alternateCell], FppTranslatorMsg.TranlastorFitUM(iterkeylst.Type) + " " + (iterkeylst.classType != "" ? FppTranslatorMsg.GetValue("CLASSE", ":").ToUpper() : "") + iterkeylst.classType, true, _currentRegularFontSize);

                                    _currentFitInd += 1;
                                    if ((_currentFitInd > this.Rows.Count - 2))
                                        this.Rows.Insert(this.Rows.Count - 1);
                                    this.Cells[_currentFitInd, alternateCell].SpanCols = 5;
                                    // The block's column header is a nested 1 by 4 table: code,
                                    // description, unit, quantity.
                                    var packageFith = new RenderTable(1, 4);
                                    packageFith.Cols[0].Width = Tween.fix(50);
                                    packageFith.Cols[1].Width = Tween.fix(50);
                                    packageFith.Cols[2].Width = Tween.fix(10);
                                    packageFith.Cols[3].Width = Tween.fix(30);

                                    FppUtility.RepStyle.SetBoldCellStyle(packageFith.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetBoldCellStyle(packageFith.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetBoldCellStyle(packageFith.Cells[0, 2], FppTranslatorMsg.GetValue("UNITA_2", ""), true, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetBoldCellStyle(packageFith.Cells[0, 3], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                                    this.Cells[_currentFitInd, alternateCell].RenderObject = packageFith;
                                    desc = iterkeylst.Type.ToString();
                                    code = iterkeylst.classType;
                                    // Shading restarts with each block. setAltCol flips before
                                    // each fitting, so the first fitting of a block is drawn with
                                    // true.
                                    setAltCol = false;
                                }
                                _currentFitInd += 1;
                                setAltCol = !setAltCol;
                                if ((_currentFitInd > this.Rows.Count - 2))
                                    this.Rows.Insert(this.Rows.Count - 1);
                                this.Cells[_currentFitInd, alternateCell].SpanCols = 5;
                                var package = new RenderTable(1, 4);

                                package.Cols[0].Width = Tween.fix(50);
                                package.Cols[1].Width = Tween.fix(50);
                                package.Cols[2].Width = Tween.fix(10);
                                package.Cols[3].Width = Tween.fix(30);
                                // Coloured fittings show AltCode, or the code when AltCode is
                                // empty, joined with ' - ' to the treatment name, then to the
                                // treatment colour and description when those are non-empty. Code
                                // X with treatment T and colour C gives 'X - T - C'.
                                if (iterkeylst.NeedColor != 0)
                                {
                                    string codeDescr = "";
                                    if (iterkeylst.AltCode != "")
                                    {
                                        codeDescr = iterkeylst.AltCode + " - " + iterkeylst.treatment.name;

                                        if (iterkeylst.treatment.color != "")
                                            codeDescr = codeDescr + " - " + iterkeylst.treatment.color;

                                        if (iterkeylst.treatment.description != "")
                                            codeDescr = codeDescr + " - " + iterkeylst.treatment.description;
                                    }
                                    else
                                    {
                                        codeDescr = iterkeylst.code + " - " + iterkeylst.treatment.name;

                                        if (iterkeylst.treatment.color != "")
                                            codeDescr = codeDescr + " - " + iterkeylst.treatment.color;

                                        if (iterkeylst.treatment.description != "")
                                            codeDescr = codeDescr + " - " + iterkeylst.treatment.description;
                                    }
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 0], codeDescr, true, setAltCol, _currentRegularFontSize);
                                }
                                else
                                {
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 0], iterkeylst.code, true, setAltCol, _currentRegularFontSize);
                                }

                                // The description cell always ends with ' - '.
                                FppUtility.RepStyle.SetCellStyle(package.Cells[0, 1], iterkeylst.Description + " - ", true, setAltCol, _currentRegularFontSize);
                                if (iterkeylst.Type == (int)FPProItemData.FittingsTypes.Gasket)
                                {
                                    // Gasket length gains GasketsCorrection percent, parsed with
                                    // the invariant culture, so '.' is the decimal point. Length
                                    // 1000 with correction 2.5 prints 1025. A non-numeric setting
                                    // throws and ends the whole section through the outer catch.
                                    double convertedGaskLength = Convert.ToDouble(iterkeylst.length);
                                    string gaskLength = MeasurementUnits.FormatDistance(convertedGaskLength + (convertedGaskLength * (Convert.ToDouble(FPProIni.General.GasketsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100d), false);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 2], MeasurementUnits.CurrentDistanceUnit(false), true, setAltCol, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 3], gaskLength, true, setAltCol, _currentRegularFontSize);
                                }
                                else if (iterkeylst.Type == (int)FPProItemData.FittingsTypes.LinearFitting)
                                {
                                    // Linear fittings apply LinearFittingsCorrection the same way
                                    // and prefix the multiplier, so FMultiply 2 and a corrected
                                    // length of 1025 print as '2x ' followed by the formatted
                                    // 1025.
                                    double convertedFittingLength = iterkeylst.length;
                                    string length = MeasurementUnits.FormatDistance(convertedFittingLength + (convertedFittingLength * (Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100d), true);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 2], MeasurementUnits.CurrentDistanceUnit(true), true, setAltCol, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 3], iterkeylst.FMultiply + "x " + length, true, setAltCol, _currentRegularFontSize);
                                }
                                else if (iterkeylst.Type == (int)FPProItemData.FittingsTypes.SquareFitting)
                                {
                                    // Square fittings correct both length and height with
                                    // LinearFittingsCorrection and print 'FMultiply x (length x
                                    // height)'.
                                    double convertedFittingLength = Convert.ToDouble(iterkeylst.length.ToString());
                                    string length1 = MeasurementUnits.FormatDistance(convertedFittingLength + (convertedFittingLength * (Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100d), true);
                                    double convertedFittingHeight = Convert.ToDouble(iterkeylst.height.ToString());
                                    string height1 = MeasurementUnits.FormatDistance(convertedFittingHeight + (convertedFittingHeight * (Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100d), true);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 2], MeasurementUnits.CurrentDistanceUnit(true), true, setAltCol, _currentRegularFontSize);
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 3], iterkeylst.FMultiply + "x (" + length1 + " x " + height1 + ")", true, setAltCol, _currentRegularFontSize);
                                }
                                else if (iterkeylst.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart)
                                {
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 2], FppTranslatorMsg.GetValue("ID_UMPEZZO", "").ToUpper(), true, setAltCol, _currentRegularFontSize);
                                    // For pieces, a quantity of 0 or less shows only FMultiply;
                                    // otherwise quantity times FMultiply is shown, so 3 and 2 give
                                    // 6.
                                    FppUtility.RepStyle.SetCellStyle(package.Cells[0, 3], iterkeylst.quantity <= 0 ? iterkeylst.FMultiply.ToString() : (iterkeylst.quantity * iterkeylst.FMultiply).ToString(), true, setAltCol, _currentRegularFontSize);
                                }
                                this.Cells[_currentFitInd, alternateCell].RenderObject = package;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddFittings - " + ex.Message);
            }
        }

        protected virtual void AddGlass(List<FPProItemData> managedList = null)
        {
            // Gets worked glasses list
            try
            {
                // Glass section: a title row, a column header row, then one row per glass, each a
                // nested 8-column table spanning all columns. The reference column is looked up in
                // the item's gplist file, named gplist_ plus the three-digit item number.
                var filePath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));
                string[] groups = new string[] { };
                // With no gplist file, groups stays empty and every reference cell stays blank.
                if (File.Exists(filePath))
                {
                    var rawData = File.ReadAllText(filePath, Encoding.Default);
                    groups = rawData.Split('|');
                }
                List<FPProItemData> glslist = new List<FPProItemData>();

                if (managedList != null)
                {
                    glslist = managedList;
                }
                else
                {
                    glslist = _jobItemInfo.GLSList;
                }

                // indGl starts at the index of the last row. Inserting there pushes the last row
                // down, and each further insert at indGl + 1 keeps it below.
                int indGl = this.Rows.Count - 1;
                // With an empty list no title or header is added, and the loop below adds nothing.
                if (glslist.Count() > 0)
                {
                    this.Rows.Insert(indGl);
                    this.Rows[indGl].Height = Tween.fix((double)3.5);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[indGl, 0], FppTranslatorMsg.GetValue("VETRI", ""), size: _currentRegularFontSize);
                    this.Cells[indGl, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                    this.Cells[indGl, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
                    indGl += 1;
                    this.Rows.Insert(indGl);
                    this.Rows[indGl].Height = Tween.fix((double)3.5);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    var glasses = new RenderTable(1, 8);
                    glasses.Rows[0].Height = Tween.fix((double)3.5);
                    glasses.Cols[0].Width = Tween.fix(15);
                    glasses.Cols[1].Width = Tween.fix(15);
                    glasses.Cols[2].Width = Tween.fix(5);
                    glasses.Cols[3].Width = Tween.fix(10);
                    glasses.Cols[4].Width = Tween.fix(5);
                    glasses.Cols[5].Width = Tween.fix(4);
                    glasses.Cols[6].Width = Tween.fix(15);
                    glasses.Cols[7].Width = Tween.fix(11);

                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 5], FppTranslatorMsg.GetValue("RIF", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 6], FppTranslatorMsg.GetValue("ID", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE", ""), true, _currentRegularFontSize);
                    this.Cells[indGl, 0].RenderObject = glasses;
                }
                var setGlassCl = true;
                // Shading alternates from glass to glass, starting with true.
                foreach (var item in glslist)
                {
                    indGl += 1;
                    this.Rows.Insert(indGl);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    var glasses = new RenderTable(1, 8);
                    glasses.Rows[0].Height = Tween.fix((double)3.5);
                    glasses.Cols[0].Width = Tween.fix(15);
                    glasses.Cols[1].Width = Tween.fix(15);
                    glasses.Cols[2].Width = Tween.fix(5);
                    glasses.Cols[3].Width = Tween.fix(10);
                    glasses.Cols[4].Width = Tween.fix(5);
                    glasses.Cols[5].Width = Tween.fix(4);
                    glasses.Cols[6].Width = Tween.fix(15);
                    glasses.Cols[7].Width = Tween.fix(11);

                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 0], item.code, true, setGlassCl, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 1], item.Description, true, setGlassCl, _currentRegularFontSize);
                    // Any non-zero ous marks the glass as non-rectangular; AddPanels tests ous ==
                    // 1 instead.
                    if (item.ous != 0)
                    {
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, setGlassCl, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, setGlassCl, _currentRegularFontSize);
                    }
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 2], item.quantity.ToString(), true, setGlassCl, _currentRegularFontSize);
                    try
                    {
                        // Searches the groups for one naming this glass, to take its reference.
                        // The caption allows 1 unit either way on both measures, nine variants in
                        // all: length 500 and height 700 try '499 x 699' up to '501 x 701'.
                        for (int i = 0; i < groups.Length; i++)
                        {
                            if (i < groups.Length)
                            {
                                List<string> glGroupList = new List<string>();
                                // With a treatment name the caption is 'code (name) - L x H';
                                // otherwise it is 'code - L x H'.
                                if (item.treatment.name != "")
                                {
                                    for (int j = -1; j <= 1; j++)
                                    {
                                        for (int k = -1; k <= 1; k++)
                                        {
                                            string group_caption = item.code + " (" + item.treatment.name + ") - " + (item.length + j).ToString() + " x " + (item.height + k).ToString();
                                            glGroupList.Add(group_caption);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int j = -1; j <= 1; j++)
                                    {
                                        for (int k = -1; k <= 1; k++)
                                        {
                                            string group_caption = item.code + " - " + (item.length + j).ToString() + " x " + (item.height + k).ToString();
                                            glGroupList.Add(group_caption);
                                        }
                                    }
                                }
                                int index = -1;
                                foreach(string caption in glGroupList)
                                {
                                    index = groups[i].IndexOf(caption);
                                    if (index > -1)
                                        break;
                                }
                                // The reference is the text from the second character up to the
                                // first ')', so a group starting '(12)' gives '12'. Setting i to
                                // groups.Length ends the search at the first match.
                                if (index >= 0)
                                {
                                    int idx = groups[i].IndexOf(")");
                                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 5], groups[i].Substring(1, idx - 1), true, setGlassCl, _currentRegularFontSize);
                                    i = groups.Length;
                                }
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        // If the matched group has no ')', Substring throws
                        // ArgumentOutOfRangeException, which derives from ArgumentException. The
                        // shape cell is then blanked and the remaining cells of this glass are
                        // still filled.
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], " ", true, setGlassCl, _currentRegularFontSize);
                    }

                    // The ID shows the barcode when there is one, otherwise the id. When
                    // OnlyNumDigits is 'YES' the value goes through ConvertOnlyDigitsId.
                    if (String.IsNullOrEmpty(item.barCode))
                    {
                        if (FPProIni.General.OnlyNumDigits == "YES")
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(item.id), true, setGlassCl, _currentRegularFontSize);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], item.id, true, setGlassCl, _currentRegularFontSize);
                        }
                    }
                    else
                    {
                        if (FPProIni.General.OnlyNumDigits == "YES")
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(item.barCode), true, setGlassCl, _currentRegularFontSize);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], item.barCode, true, setGlassCl, _currentRegularFontSize);
                        }
                    }


                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 3], string.Format("{0}x{1}", MeasurementUnits.FormatDistance(item.length, true), MeasurementUnits.FormatDistance(item.height, true)), true, setGlassCl, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 7], " ", true, setGlassCl, _currentRegularFontSize);
                    this.Cells[indGl, 0].RenderObject = glasses;
                    setGlassCl = !setGlassCl;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddGlass - " + ex.Message);
            }
        }

        protected virtual void AddPanels(List<FPProItemData> managedList = null)
        {
            // Same layout as AddGlass under the PANNELLI title. The reference lookup here needs an
            // exact match and uses the treatment description, not its name, in 'code (description)
            // - L x H'.
            try
            {
                // Gets worked panels list
                var filePath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + String.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));
                string[] groups = new string[] { };
                if (File.Exists(filePath))
                {
                    var rawData = File.ReadAllText(filePath, Encoding.Default);
                    groups = rawData.Split('|');
                }
                // Taken before the list is chosen; rows are inserted with the same scheme as in
                // AddGlass.
                int indGl = this.Rows.Count - 1;
                List<FPProItemData> panlist = new List<FPProItemData>();

                if (managedList != null)
                {
                    panlist = managedList;
                }
                else
                {
                    panlist = _jobItemInfo.PANList;
                }

                if (panlist.Count() > 0)
                {
                    this.Rows.Insert(indGl);
                    this.Rows[indGl].Height = Tween.fix((double)3.5);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[indGl, 0], FppTranslatorMsg.GetValue("PANNELLI", ""), size: _currentRegularFontSize);
                    this.Cells[indGl, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                    this.Cells[indGl, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
                    indGl += 1;
                    this.Rows.Insert(indGl);
                    this.Rows[indGl].Height = Tween.fix((double)3.5);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    var glasses = new RenderTable(1, 8);
                    glasses.Rows[0].Height = Tween.fix((double)3.5);
                    glasses.Cols[0].Width = Tween.fix(15);
                    glasses.Cols[1].Width = Tween.fix(15);
                    glasses.Cols[2].Width = Tween.fix(5);
                    glasses.Cols[3].Width = Tween.fix(10);
                    glasses.Cols[4].Width = Tween.fix(5);
                    glasses.Cols[5].Width = Tween.fix(4);
                    glasses.Cols[6].Width = Tween.fix(15);
                    glasses.Cols[7].Width = Tween.fix(11);

                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 5], FppTranslatorMsg.GetValue("RIF", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 6], FppTranslatorMsg.GetValue("ID", ""), true, _currentRegularFontSize);
                    FppUtility.RepStyle.SetBoldCellStyle(glasses.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE", ""), true, _currentRegularFontSize);
                    this.Cells[indGl, 0].RenderObject = glasses;
                }
                var setGlassCl = true;
                foreach (var item in panlist)
                {
                    indGl += 1;
                    this.Rows.Insert(indGl);
                    this.Cells[indGl, 0].SpanCols = TOT_COLS;
                    var glasses = new RenderTable(1, 8);
                    glasses.Rows[0].Height = Tween.fix((double)3.5);
                    glasses.Cols[0].Width = Tween.fix(15);
                    glasses.Cols[1].Width = Tween.fix(15);
                    glasses.Cols[2].Width = Tween.fix(5);
                    glasses.Cols[3].Width = Tween.fix(10);
                    glasses.Cols[4].Width = Tween.fix(5);
                    glasses.Cols[5].Width = Tween.fix(4);
                    glasses.Cols[6].Width = Tween.fix(15);
                    glasses.Cols[7].Width = Tween.fix(11);

                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 0], item.code, true, setGlassCl, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 1], item.Description, true, setGlassCl, _currentRegularFontSize);
                    // Only an ous value of exactly 1 marks a panel as non-rectangular.
                    if (item.ous == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, setGlassCl, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, setGlassCl, _currentRegularFontSize);
                    }
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 2], item.quantity.ToString(), true, setGlassCl, _currentRegularFontSize);
                    try
                    {
                        for (int i = 0; i < groups.Length; i++)
                        {
                            if (i < groups.Length)
                            {
                                // There is no tolerance here: length and height must appear
                                // exactly as ToString prints them, for example '1000 x 500'.
                                string group_caption = item.code;
                                if (item.treatment.description != "")
                                {
                                    group_caption = group_caption + " (" + item.treatment.description + ") - " + item.length.ToString() + " x " + item.height.ToString();
                                }
                                else
                                {
                                    group_caption = group_caption + " - " + item.length.ToString() + " x " + item.height.ToString();
                                }

                                if (groups[i].IndexOf(group_caption) >= 0)
                                {
                                    // The reference is extracted as in AddGlass, from the second
                                    // character up to the first ')'.
                                    int index = groups[i].IndexOf(")");
                                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 5], groups[i].Substring(1, index - 1), true, setGlassCl, _currentRegularFontSize);
                                    i = groups.Length;
                                }
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 4], " ", true, setGlassCl, _currentRegularFontSize);
                    }
                    if (String.IsNullOrEmpty(item.barCode))
                    {
                        if (FPProIni.General.OnlyNumDigits == "YES")
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(item.id), true, setGlassCl, _currentRegularFontSize);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], item.id, true, setGlassCl, _currentRegularFontSize);
                        }
                    }
                    else
                    {
                        if (FPProIni.General.OnlyNumDigits == "YES")
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], FppUtility.ConvertOnlyDigitsId(item.barCode), true, setGlassCl, _currentRegularFontSize);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 6], item.barCode, true, setGlassCl, _currentRegularFontSize);
                        }
                    }
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 3], string.Format("{0}x{1}", MeasurementUnits.FormatDistance(item.length, true), MeasurementUnits.FormatDistance(item.height, true)), true, setGlassCl, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(glasses.Cells[0, 7], " ", true, setGlassCl, _currentRegularFontSize);
                    this.Cells[indGl, 0].RenderObject = glasses;
                    setGlassCl = !setGlassCl;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddPanels - " + ex.Message);
            }
        }

        /// <summary>
        /// Adds one profile row, a nested table of the visible header columns. For EXTENDED_MAC_H
        /// and EXTENDED_MAC_V it also adds a machining header row and one row per machining of the
        /// profile. AddProfSectionMac calls it for EXTENDED_MAC_V and EXTENDED_MAC_NO, so with NO
        /// only the profile row is added.
        /// </summary>
        protected void AddProfMacExtV(string description, string code, string quantity, double length, bool setAltCol, double angSx, double angDx, string id, int itemNumber, int profIndex, string barcode, int headerColNum)
        {
            try
            {
                this.Rows.Insert(this.Rows.Count - 1);
                // Fixed row height of 3.5; AddProfMacExtH does not set one.
                this.Rows[this.Rows.Count - 2].Height = Tween.fix((double)3.5);
                this.Cells[this.Rows.Count - 2, 0].SpanCols = TOT_COLS;
                // A dashed top border separates consecutive profiles.
                this.Rows[this.Rows.Count - 2].CellStyle.Borders.Top = FppUtility.RepStyle.GridLineDashedStyle;
                // IsBevelledAngle overwrites the angle through its ref argument. Bevelled angles
                // get a "! " prefix, for example "! 45-90".
                bool bevelAngleSx = FppUtility.IsBevelledAngle(angSx, ref angSx);
                bool bevelAngleDx = FppUtility.IsBevelledAngle(angDx, ref angDx);
                string angleSx = bevelAngleSx ? $"! {angSx}" : angSx.ToString();
                string angleDx = bevelAngleDx ? $"! {angDx}" : angDx.ToString();

                // Column cursor of the nested details table. It advances once for each visible
                // column other than PAGEMACHININGLIST.
                int rowIndex = 0;

                //  table with header
                RenderTable details = new RenderTable(1, headerColNum);
              
                // columns visualized alternatively on different pages
                List<ColDetHeaderManufactProf> colVisibility = ConfigRead.ReadColDetHeaderManufactProf("RENDERMANUFACTURINGLIST", "HEADERTABLE");

                // Columns appear in configuration order; hidden ones are skipped and leave no gap.
                foreach (var item in colVisibility)
                {
                    var itemTitle = FppTranslatorMsg.GetValue(item.title, "");
                    var itemValue = string.Empty;

                    if (item.isVisible)
                    {
                        switch (item.title)
                        {
                            case "CODICE_3":
                                itemValue = code;
                                break;
                            case "DESCRIZIONE_6":
                                itemValue = description;
                                break;
                            case "Quantita_ABR":
                                itemValue = quantity;
                                break;
                            case "LUNGHEZZA_TOTALE_ABR":
                                itemValue = MeasurementUnits.FormatDistance(length, true);
                                break;
                            case "ANGOLO":
                                itemValue = angleSx + "-" + angleDx;
                                break;
                            case "ID_DIR":
                                // ID_DIR shows the id from its 17th character onward. An id
                                // shorter than 16 characters throws, and the outer catch then
                                // leaves this profile's row empty and adds no machinings.
                                itemValue = id.Substring(16).ToString();
                                break;
                            case "ID":
                                // The barcode takes precedence over the id. The value is converted
                                // with ConvertOnlyDigitsId when OnlyNumDigits is 'YES', otherwise
                                // with ConvertNewId.
                                if (String.IsNullOrEmpty(barcode))
                                {
                                    if (FPProIni.General.OnlyNumDigits == "YES")
                                    {
                                        itemValue = FppUtility.ConvertOnlyDigitsId(id);
                                    }
                                    else
                                    {
                                        itemValue = FppUtility.ConvertNewId(id);
                                    }
                                }
                                else
                                {
                                    if (FPProIni.General.OnlyNumDigits == "YES")
                                    {
                                        itemValue = FppUtility.ConvertOnlyDigitsId(barcode);
                                    }
                                    else
                                    {
                                        itemValue = FppUtility.ConvertNewId(barcode);
                                    }
                                }
                                break;
                            case "NOTE":
                                itemValue = " ";
                                break;

                        }

                        // PAGEMACHININGLIST gets no column in this layout; machinings go in rows
                        // below instead.
                        if (item.title != ("PAGEMACHININGLIST"))
                        {
                            FppUtility.RepStyle.SetCellStyle(details.Cells[0, rowIndex], itemValue, true, setAltCol, _currentRegularFontSize);
                            details.Cols[rowIndex].Width = Tween.fix(item.colWidth);
                            rowIndex++;
                        }
                    }
                }

                // Assigned only after all columns are built.
                this.Cells[this.Rows.Count - 2, 0].RenderObject = details;

                if (_currTableType == TableType.EXTENDED_MAC_H || _currTableType == TableType.EXTENDED_MAC_V)
                {                    
                    //  adds table header
                    bool setBackColor = false;
                    // Machining shading starts opposite to the profile row.
                    setBackColor = !setAltCol;
                    // The header row is added only if some MACList entry has this profile's id,
                    // and only once because of the break.
                    for (int k = 0; k < _jobItemInfo.MACList.Count(); k++)
                    {
                        FPProItemData lst = _jobItemInfo.MACList.ElementAt(k);
                        if (id == lst.id)
                        {
                            this.Rows.Insert(this.Rows.Count - 1);
                            this.Rows[this.Rows.Count - 2].Height = Tween.fix((double)3.5);
                            // Column 0 is left empty so machining rows appear indented under the
                            // profile.
                            this.Cells[this.Rows.Count - 2, 1].SpanCols = TOT_COLS - 1;

                            RenderTable machineInfo = new RenderTable(1, 7);
                            machineInfo.Rows[0].Height = Tween.fix((double)3.5);

                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 0], FppTranslatorMsg.GetValue("LAVORAZIONI", ""), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 1], FppTranslatorMsg.GetValue("QUOTA", ""), true, _currentRegularFontSize);
                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 2], FppTranslatorMsg.GetValue("MACCHINA", ""), true, _currentRegularFontSize);
                            machineInfo.Cells[0, 3].SpanCols = 4;
                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 3], FppTranslatorMsg.GetValue("DESCR", "").ToString(), true, _currentRegularFontSize);
                            this.Cells[this.Rows.Count - 2, 1].RenderObject = machineInfo;

                            break;
                        }
                    }

                    foreach (FPProItemData fPProItemData in _jobItemInfo.MACList)
                    {
                        // Machinings are listed by Quote1, then by Quote2.
                        var origins = fPProItemData.Machinings.OrderBy(x => x.Quote1).ThenBy(x => x.Quote2).ToList();

                        for (int j = 0; j < origins.Count(); j++)
                        {
                            App_Mac_Record mac = origins.ElementAt(j);

                            // Only machinings of entries with this profile's id are written. Each
                            // gets its own row ahead of the last row, filled by RenderMacInfoV.
                            if (id == fPProItemData.id)
                            {
                                {
                                    this.Rows.Insert(this.Rows.Count - 1);
                                    this.Rows[this.Rows.Count - 2].Height = Tween.fix((double)3.5);
                                    int rows = this.Rows.Count - 2;

                                    // rows holds the new row's index; defaultTempHeight, totPgs
                                    // and the index list are the instance fields.
                                    RenderMacInfoV(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref rows, ref setBackColor, fPProItemData, mac);
                                }
                            }

                        }
                    }


                    if (_jobItemInfo.MACList.Count > 0)
                    {
                        setAltCol = !setBackColor;
                    }
                }
                else
                {
                    setAltCol = !setAltCol;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddProfMacExtV - " + ex.Message);
            }
        }

        /// <summary>
        /// Horizontal variant: a single profile row whose PAGEMACHININGLIST column holds a nested
        /// table of all machinings of the profile. The row height is left unset.
        /// </summary>
        private void AddProfMacExtH(string description, string code, string quantity, double length, bool setAltCol, double angSx, double angDx, string id, int itemNumber, int profIndex, string barcode, int headerColNum)
        {
            try
            {
                this.Rows.Insert(this.Rows.Count - 1);
                this.Cells[this.Rows.Count - 2, 0].SpanCols = TOT_COLS;
                this.Rows[this.Rows.Count - 2].CellStyle.Borders.Top = FppUtility.RepStyle.GridLineDashedStyle;
                bool bevelAngleSx = FppUtility.IsBevelledAngle(angSx, ref angSx);
                bool bevelAngleDx = FppUtility.IsBevelledAngle(angDx, ref angDx);
                string angleSx = bevelAngleSx ? $"! {angSx}" : angSx.ToString();
                string angleDx = bevelAngleDx ? $"! {angDx}" : angDx.ToString();
                int rowIndex = 0;

                RenderTable details = new RenderTable(1, headerColNum);

                // columns visualized alternatively on different pages
                List<ColDetHeaderManufactProf> colVisibility = ConfigRead.ReadColDetHeaderManufactProf("RENDERMANUFACTURINGLIST", "HEADERTABLE");                

                foreach (var item in colVisibility)
                {
                    var itemTitle = FppTranslatorMsg.GetValue(item.title, "");
                    var itemValue = string.Empty;

                    if (item.isVisible)
                    {
                        switch (item.title)
                        {
                            case "CODICE_3":
                                itemValue = code;
                                break;
                            case "DESCRIZIONE_6":
                                itemValue = description;
                                break;
                            case "Quantita_ABR":
                                itemValue = quantity;
                                break;
                            case "LUNGHEZZA_TOTALE_ABR":
                                itemValue = MeasurementUnits.FormatDistance(length, true);
                                break;
                            case "ANGOLO":
                                itemValue = angleSx + "-" + angleDx;
                                break;
                            case "ID_DIR":
                                itemValue = id.Substring(16).ToString();
                                break;
                            case "ID":
                                if (String.IsNullOrEmpty(barcode))
                                {
                                    if (FPProIni.General.OnlyNumDigits == "YES")
                                    {
                                        itemValue = FppUtility.ConvertOnlyDigitsId(id);
                                    }
                                    else
                                    {
                                        itemValue = FppUtility.ConvertNewId(id);
                                    }
                                }
                                else
                                {
                                    if (FPProIni.General.OnlyNumDigits == "YES")
                                    {
                                        itemValue = FppUtility.ConvertOnlyDigitsId(barcode);
                                    }
                                    else
                                    {
                                        itemValue = FppUtility.ConvertNewId(barcode);
                                    }
                                }
                                break;
                            case "NOTE":
                                itemValue = " ";
                                break;
                            // The machining column is first blanked. For EXTENDED_MAC_H or
                            // EXTENDED_MAC_V it is then replaced by a nested 4-column table: a
                            // header row, then one row per machining ordered by Quote1 and Quote2,
                            // filled by RenderMacInfoH.
                            case "PAGEMACHININGLIST":
                                FppUtility.RepStyle.SetCellStyle(details.Cells[0, rowIndex], " ", true, setAltCol, _currentRegularFontSize);
                                details.Cols[rowIndex].Width = Tween.fix(item.colWidth);

                                if (_currTableType == TableType.EXTENDED_MAC_H || _currTableType == TableType.EXTENDED_MAC_V)
                                {
                                    foreach (FPProItemData fPProItemData in _jobItemInfo.MACList)
                                    {

                                        if (id == fPProItemData.id)
                                        {                                            
                                            RenderTable machineInfo = new RenderTable(1, 4);
                                            machineInfo.Cols[0].Width = Tween.fix(20);
                                            machineInfo.Cols[1].Width = Tween.fix(15);
                                            machineInfo.Cols[2].Width = Tween.fix(20);
                                            machineInfo.Cols[3].Width = Tween.fix(30);

                                            int indRow = 0;
                                            bool setBackColor = false;
                                            setBackColor = !setAltCol;

                                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 0], FppTranslatorMsg.GetValue("LAVORAZIONI", ""), true, _currentRegularFontSize);
                                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 1], FppTranslatorMsg.GetValue("QUOTA", ""), true, _currentRegularFontSize);
                                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 2], FppTranslatorMsg.GetValue("MACCHINA", ""), true, _currentRegularFontSize);
                                            machineInfo.Cells[0, 3].SpanCols = 4;
                                            FppUtility.RepStyle.SetBoldCellStyle(machineInfo.Cells[0, 3], FppTranslatorMsg.GetValue("DESCR", "").ToString(), true, _currentRegularFontSize);

                                            var origins = fPProItemData.Machinings.OrderBy(x => x.Quote1).ThenBy(x => x.Quote2).ToList();

                                            for (int j = 0; j < origins.Count(); j++)
                                            {
                                                App_Mac_Record mac = origins.ElementAt(j);

                                                // Appends a row at the end of the nested table. Row
                                                // 0 is the header, so indRow equals the new row's
                                                // index: 1, 2 and so on.
                                                machineInfo.Rows.Insert(machineInfo.Rows.Count);
                                                indRow++;

                                                RenderMacInfoH(ref machineInfo, ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, indRow, ref setBackColor, fPProItemData, mac);

                                            }
                                            details.Cells[0, rowIndex].RenderObject = machineInfo;
                                            details.Cols[rowIndex].Width = Tween.fix(item.colWidth);
                                        }
                                    }

                                    // This break leaves the switch; the column is then counted by
                                    // the else branch below without writing itemValue.
                                    break;
                                }
                                else
                                {
                                    // For other table types the column stays blank and setAltCol
                                    // flips, so the columns after it use the opposite shading.
                                    itemValue = " ";
                                    setAltCol = !setAltCol;
                                }                                                                    
                                break;

                        }
                        if (item.title != ("PAGEMACHININGLIST"))
                        {
                            FppUtility.RepStyle.SetCellStyle(details.Cells[0, rowIndex], itemValue, true, setAltCol, _currentRegularFontSize);
                            details.Cols[rowIndex].Width = Tween.fix(item.colWidth);
                            rowIndex++;
                        }
                        else
                        {
                            // PAGEMACHININGLIST still takes a column here, unlike in
                            // AddProfMacExtV; AddProfSectionMac adds one extra column for it in
                            // this layout.
                            rowIndex++;
                        }                        
                    }
                }
                // An exception earlier in this method leaves the inserted row empty.
                this.Cells[this.Rows.Count - 2, 0].RenderObject = details;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddProfMacExtH - " + ex.Message);
            }
        }


        #endregion Protected methods


        #region CC methods (controller call back)
        //---------------------------------------------------------------
        /// <summary>
        /// adds the profiles grouped by class with their machinings, then the glasses and the panels
        /// </summary>
        protected void AddProfSectionMac(List<FPProItemData> managedList = null)
        {
            try
            {
                bool setAltCol = false;
                List<ProfileManLstview> proflist = new List<ProfileManLstview>();
                // Without a managed list, straight profiles come from LSTList and arcs from
                // LSAList. Arcs use Description, the CuttingListArc length index, quantity and
                // classType, where straight profiles use ElementTypeDescription, the CuttingList
                // index, multiply and classe.
                if (managedList == null)
                {
                    for (int i = 0; i < _jobItemInfo.LSTList.Count; i++) //  profiles                
                    {
                        FPProItemData lst = _jobItemInfo.LSTList[i];

                        // introduced to avoid problems with angle values eg 90 degrees vs 90.00001
                        double valueSx = lst.Values[_mainMenuExp.GetValuesIdx_AngoloSx(ValuesIdxType.MachiningsList, lst.ProfileMirroring)];
                        double valueDx = lst.Values[_mainMenuExp.GetValuesIdx_AngoloDx(ValuesIdxType.MachiningsList, lst.ProfileMirroring)];
                        // Rounded to 2 decimals, so 89.999996 becomes 90.
                        valueSx = Math.Round(valueSx, 2);
                        valueDx = Math.Round(valueDx, 2);

                        // The profile code is the treatment code when one is set, otherwise the
                        // base code.
                        string prof_code = "";
                        if (String.IsNullOrEmpty(lst.TreatmentCode))
                        {
                            prof_code = lst.code;
                        }
                        else
                        {
                            prof_code = lst.TreatmentCode;
                        }

                        // _currentProf is replaced for every profile read, so after the loops it
                        // holds the last one.
                        _currentProf = new ProfileManLstview(lst.ElementTypeDescription, prof_code, lst.Values[_mainMenuExp.GetValuesIdx_Lunghezza(ValuesIdxType.CuttingList)], lst.multiply, lst.classe, valueSx, valueDx, lst.id, lst.item, lst.barCode);
                        proflist.Add(_currentProf);
                    }
                    
                    for (int i = 0; i < _jobItemInfo.LSAList.Count; i++) //  profiles                
                    {
                        FPProItemData lsa = _jobItemInfo.LSAList[i];

                        // introduced to avoid problems with angle values eg 90 degrees vs 90.00001
                        double valueSx = lsa.Values[_mainMenuExp.GetValuesIdx_AngoloSx(ValuesIdxType.MachiningsList, lsa.ProfileMirroring)];
                        double valueDx = lsa.Values[_mainMenuExp.GetValuesIdx_AngoloDx(ValuesIdxType.MachiningsList, lsa.ProfileMirroring)];
                        valueSx = Math.Round(valueSx, 2);
                        valueDx = Math.Round(valueDx, 2);

                        string prof_code = "";
                        if (String.IsNullOrEmpty(lsa.TreatmentCode))
                        {
                            prof_code = lsa.code;
                        }
                        else
                        {
                            prof_code = lsa.TreatmentCode;
                        }

                        _currentProf = new ProfileManLstview(lsa.Description, prof_code, lsa.Values[_mainMenuExp.GetValuesIdx_Lunghezza(ValuesIdxType.CuttingListArc)], lsa.quantity, lsa.classType, valueSx, valueDx, lsa.id, lsa.item, lsa.barCode);
                        proflist.Add(_currentProf);
                    }

                }
                else
                {
                    List<FPProItemData> profListAndArc = new List<FPProItemData>();
                    // From a managed list, straight profiles are taken first and arcs after them.
                    // Items of other reader types are used only for the glass and panel sections
                    // below.
                    profListAndArc.AddRange(managedList.Where(x => x.readerType == FPReaderType.rPrf_Machine).ToList());
                    profListAndArc.AddRange(managedList.Where(x => x.readerType == FPReaderType.rArc_Machine).ToList());
                    
                    for (int i = 0; i < profListAndArc.Count; i++)
                    {
                        FPProItemData profArcLst = profListAndArc[i];
                        // Per-item switch between the straight and arc fields, matching the two
                        // loops above.
                        bool isArc = profArcLst.readerType == FPReaderType.rArc_Machine;

                        // introduced to avoid problems with angle values eg 90 degrees vs 90.00001
                        double valueSx = profArcLst.Values[_mainMenuExp.GetValuesIdx_AngoloSx(ValuesIdxType.MachiningsList, profArcLst.ProfileMirroring)];
                        double valueDx = profArcLst.Values[_mainMenuExp.GetValuesIdx_AngoloDx(ValuesIdxType.MachiningsList, profArcLst.ProfileMirroring)];
                        valueSx = Math.Round(valueSx, 2);
                        valueDx = Math.Round(valueDx, 2);

                        string prof_code = "";
                        if (String.IsNullOrEmpty(profArcLst.TreatmentCode))
                        {
                            prof_code = profArcLst.code;
                        }
                        else
                        {
                            prof_code = profArcLst.TreatmentCode;
                        }

                        // As above, arcs take their length from the CuttingListArc value index, and
                        // quantity and classType in place of multiply and classe.
                        _currentProf = new ProfileManLstview(profArcLst.ElementTypeDescription, prof_code, profArcLst.Values[_mainMenuExp.GetValuesIdx_Lunghezza(isArc ? ValuesIdxType.CuttingListArc : ValuesIdxType.CuttingList)], isArc ? profArcLst.quantity : profArcLst.multiply, isArc ? profArcLst.classType : profArcLst.classe, valueSx, valueDx, profArcLst.id, profArcLst.item, profArcLst.barCode);
                        proflist.Add(_currentProf);
                    }
                }

                // Groups by class. LINQ GroupBy keeps the order in which each class first appears,
                // and profiles keep their list order inside a group, so straight profiles precede
                // arcs of the same class.
                var query = proflist.GroupBy(lst => new { lst.ClassType });
                // Only tabColCount is used from this table description. It sets the column count
                // of each nested header and profile row.
                var rt = ConfigRead.ReadTabDataBase("RENDERMANUFACTURINGLIST", "HEADERTABLE");

                //  Define data headers visibility
                foreach (var profClass in query)
                {
                    // Reset for each class, so the extra EXTENDED_MAC_H column is added once per
                    // class.
                    int numCols = rt.tabColCount;
                    int iterProfClass = 0;

                    foreach (var prof in profClass)
                    {                        
                        // The first profile of each class adds a title row 'PROFILI-CLASSE:class'
                        // and a column header row.
                        if (iterProfClass == 0)
                        {
                            this.Rows.Insert(this.Rows.Count - 1);
                            // Only the first title row of the table is recorded.
                            if (_indexFirstProfAdded == 0)
                            {
                                _indexFirstProfAdded = this.Rows.Count - 2;
                            }
                            this.Cells[this.Rows.Count - 2, 0].SpanCols = TOT_COLS;
                            this.Cells[this.Rows.Count - 2, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;
                            FppUtility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 0], $"{FppTranslatorMsg.GetValue("PROFILI", "")}-{FppTranslatorMsg.GetValue("CLASSE", "").ToUpper()}" + ":" + profClass.ElementAt(iterProfClass).ClassType, size: _currentRegularFontSize);
                            this.Cells[this.Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef("4pix", System.Drawing.Color.White);

                            //  Table header
                            this.Rows.Insert(this.Rows.Count - 1);
                            this.Cells[this.Rows.Count - 2, 0].SpanCols = TOT_COLS;
                            // The horizontal layout needs one more column for the machining table.
                            if (_currTableType == TableType.EXTENDED_MAC_H)
                            {
                                numCols++;
                            }
                            RenderTable packageH = new RenderTable(1, numCols);

                            int colCounter = 0;

                            // columns visualized alternatively on different pages
                            List<ColDetHeaderManufactProf> colVisibility = ConfigRead.ReadColDetHeaderManufactProf("RENDERMANUFACTURINGLIST", "HEADERTABLE");


                            foreach (var item in colVisibility)
                            {
                                var itemTitle = FppTranslatorMsg.GetValue(item.title, "");
                                var itemValue = string.Empty;

                                if (item.isVisible)
                                {
                                    // The PAGEMACHININGLIST header appears only in the horizontal
                                    // layout, matching AddProfMacExtV, which skips that column.
                                    if (item.title == ("PAGEMACHININGLIST"))
                                    {
                                        if (_currTableType == TableType.EXTENDED_MAC_H)
                                        {
                                            FppUtility.RepStyle.SetBoldCellStyle(packageH.Cells[0, colCounter], FppTranslatorMsg.GetValue(item.title, ""), true, _currentRegularFontSize);
                                            packageH.Cols[colCounter].Width = Tween.fix(item.colWidth);
                                            colCounter++;
                                        }
                                    }
                                    else
                                    {
                                        FppUtility.RepStyle.SetBoldCellStyle(packageH.Cells[0, colCounter], FppTranslatorMsg.GetValue(item.title, ""), true, _currentRegularFontSize);
                                        packageH.Cols[colCounter].Width = Tween.fix(item.colWidth);
                                        colCounter++;
                                    }
                                }
                            }

                            this.Cells[this.Rows.Count - 2, 0].RenderObject = packageH;

                            // The first profile of a class is drawn with setAltCol true; shading
                            // then flips after each profile.
                            setAltCol = true;

                        }
                        // The table type chooses the row builder. Any other type adds class
                        // headers but no profile rows.
                        if (_currTableType == TableType.EXTENDED_MAC_H)
                        {
                            string desc = prof.Descr;
                            string code = prof.Code;
                            int qty = prof.Quantity;

                            AddProfMacExtH(desc, code, qty.ToString(), prof.Measure, setAltCol, prof.angleSx, prof.angleDx, prof.ID, prof.Item, iterProfClass, prof.Barcode, numCols);
                        }
                        else if (_currTableType == TableType.EXTENDED_MAC_V || _currTableType == TableType.EXTENDED_MAC_NO)  //EXTENDED_MAC_V OR EXTENDED_MAC_NO
                        {
                            string desc = prof.Descr;
                            string code = prof.Code;
                            int qty = prof.Quantity;

                            AddProfMacExtV(desc, code, qty.ToString(), prof.Measure, setAltCol, prof.angleSx, prof.angleDx, prof.ID, prof.Item, iterProfClass, prof.Barcode, numCols);
                        }
                        iterProfClass++;
                        setAltCol = !setAltCol;
                    }
                }
                // A managed list passes only its glass and panel items to the next sections;
                // otherwise those sections read the job item's own lists.
                if (managedList != null)
                {
                    AddGlass(managedList.Where(x => x.readerType == FPReaderType.rGls_Machine).ToList());
                    AddPanels(managedList.Where(x => x.readerType == FPReaderType.rPnl_Machine).ToList());
                }

                else
                {
                    AddGlass();
                    AddPanels();
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) AddProfSectionMac - " + ex.Message);
            }
        }

        /// <summary>
        /// Fills row currRows, already inserted by the caller, with one machining: name, quota,
        /// machine and description, in a nested 7-column table whose description cell spans 4
        /// columns. Of the ref arguments, only setBackColor is changed, flipped at the end.
        /// </summary>
        protected void RenderMacInfoV(ref int defaultTempHeight, ref int totPgs, List<Int32> lstCellsPgHeaderRowIndex, ref int currRows, ref bool setBackColor, FPProItemData lst, App_Mac_Record mac)
        {
            try
            {
                this.Rows[currRows].Height = Tween.fix((double)3.5);
                this.Cells[currRows, 1].SpanCols = TOT_COLS - 1;

                RenderTable details = new RenderTable(1, 7);
                details.Cells[0, 3].SpanCols = 4;
                details.Rows[0].Height = Tween.fix((double)3.5);
                FppUtility.RepStyle.SetCellStyle(details.Cells[0, 0], mac.Name.ToString(), true, setBackColor, _currentRegularFontSize);
                // Quotas are computed by the main menu for the profile's mirroring. Machinings
                // without a quota are shown as ASSOLUTA.
                if (mac.NeedQuote == 1)
                {
                    double macQuota = _mainMenuExp.GetMacQuota(mac, lst.ProfileMirroring);
                    FppUtility.RepStyle.SetCellStyle(details.Cells[0, 1], MeasurementUnits.FormatDistance(macQuota, true, false, 2, 3), true, setBackColor, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(details.Cells[0, 1], "(" + FppTranslatorMsg.GetValue("ASSOLUTA", "") + ")", true, setBackColor, _currentRegularFontSize);
                }
                // Manual machinings (type -1) overwrite the quota cell with MANUALE and show no
                // machine name.
                if (mac.MachiningType == -1)
                {
                    FppUtility.RepStyle.SetCellStyle(details.Cells[0, 1], "(" + FppTranslatorMsg.GetValue("MANUALE", "") + ")", true, setBackColor, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(details.Cells[0, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                }
                else if (lst.MachineName.Length > 0 && (lst.MachineName.CompareTo(mac.MachineName) != 0))
                {
                    // Reached when the profile names a machine that differs from this machining's.
                    // ' [~]' marks a mirroring mismatch between profile and machining.
                    if (lst.ProfileMirroring != mac.ProfileMirroring)
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 2], mac.MachineName + " [~]", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 2], mac.MachineName, true, setBackColor, _currentRegularFontSize);
                    }
                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }
                else
                {
                    // Same machine, or no machine named on the profile. Quoted machinings also
                    // show their variable name in brackets, so description D with variable V gives
                    // 'D (V)'.
                    FppUtility.RepStyle.SetCellStyle(details.Cells[0, 2], mac.MachineName, true, setBackColor, _currentRegularFontSize);

                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 3], mac.Description + " (" + mac.VarName + ")", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(details.Cells[0, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }
                this.Cells[currRows, 1].RenderObject = details;

                // Flipped through ref so consecutive machining rows alternate their shading.
                setBackColor = !setBackColor;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) RenderMacInfoV - " + ex.Message);
            }
        }

        /// <summary>
        /// Horizontal counterpart of RenderMacInfoV. It writes into row currRows, columns 0 to 3,
        /// of the nested table RtProfFat, follows the same rules for quotas, manual machinings and
        /// machine names, and flips setBackColor.
        /// </summary>
        protected void RenderMacInfoH(ref RenderTable RtProfFat, ref int defaultTempHeight, ref int totPgs, List<Int32> lstCellsPgHeaderRowIndex, int currRows, ref bool setBackColor, FPProItemData lst, App_Mac_Record mac)
        {
            try
            {
                FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 0], mac.Name.ToString(), true, setBackColor, _currentRegularFontSize);

                if (mac.NeedQuote == 1)
                {
                    double macQuota = _mainMenuExp.GetMacQuota(mac, lst.ProfileMirroring);
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1], MeasurementUnits.FormatDistance(macQuota, true, false, 2, 3), true, setBackColor, _currentRegularFontSize);
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1], "(" + FppTranslatorMsg.GetValue("ASSOLUTA", "") + ")", true, setBackColor, _currentRegularFontSize);
                }
                if (mac.MachiningType == -1)
                {
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 1], "(" + FppTranslatorMsg.GetValue("MANUALE", "") + ")", true, setBackColor, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                }
                else if (lst.MachineName.Length > 0 && (lst.MachineName.CompareTo(mac.MachineName) != 0))
                {
                    if (lst.ProfileMirroring != mac.ProfileMirroring)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2], mac.MachineName + " [~]", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2], mac.MachineName, true, setBackColor, _currentRegularFontSize);
                    }
                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }
                else
                {
                    FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 2], mac.MachineName, true, setBackColor, _currentRegularFontSize);

                    if (mac.NeedQuote == 1)
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3], mac.Description + " (" + mac.VarName + ")", true, setBackColor, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtility.RepStyle.SetCellStyle(RtProfFat.Cells[currRows, 3], mac.Description, true, setBackColor, _currentRegularFontSize);
                    }
                }

                setBackColor = !setBackColor;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturing) RenderMacInfoH - " + ex.Message);
            }
        }

        private double GetMacQuota(App_Mac_Record mac, int ProfileMirroring)
        {
            double macQuota = 0;
            // rdbPuntAltaMac or rdbFresatriceMac gives Quote1, except that rdbFresatriceMac with
            // ProfileMirroring 1 gives Quote2. rdbPuntaBassaMac gives Quote2, and none checked
            // gives 0. IsChecked.Value throws InvalidOperationException if a button's IsChecked is
            // null.
            if (_mainMenuExp.rdbPuntAltaMac.IsChecked.Value || _mainMenuExp.rdbFresatriceMac.IsChecked.Value)
            {
                macQuota = mac.Quote1;
                if (_mainMenuExp.rdbFresatriceMac.IsChecked.Value)
                {
                    if (ProfileMirroring == 1)
                    {
                        macQuota = mac.Quote2;
                    }
                }
            }
            else if (_mainMenuExp.rdbPuntaBassaMac.IsChecked.Value)
            {
                macQuota = mac.Quote2;
            }
            return macQuota;
        }
        
        /// <summary>
        /// returns true if the class is not in the printable classes list or is marked as printable
        /// </summary>
        /// <param name="ClassName"></param>
        /// <returns></returns>
        protected bool CheckIfClassIsPrintable(string ClassName)
        {
            // Only the text before the first '|' is the class name, so 'X|Y' is looked up as 'X'.
            // A null ClassName throws.
            string[] liststring = ClassName.Split(new char[] { '|' });
            _mainMenuExp.ListPrintableClasses(liststring[0]);
            // A class absent from the printable list counts as printable. Only a listed class with
            // IsPrintable false is filtered out.
            var gstmp = _printableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == liststring[0]);
            if (gstmp == null || gstmp.IsPrintable == true)
            {                
                return true;
            }
            else
            {                
                return false;
            }
        }
        #endregion CC methods
    }
}
