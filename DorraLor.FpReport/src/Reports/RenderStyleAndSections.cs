/*
 * Builds the C1 preview tables for one job item's style page: a label/value header grid, a drawing
 * of the item read from its PRN file, optional section drawings, a free-text label row and a
 * note/barcode row. The base class reads font size, line width and inch settings from config when
 * constructed. TablePageHeader sets _notesRowHeight, which RenderStyleSectionsPicture later
 * subtracts when sizing its rows, so the header must be built before the picture. Both derived
 * constructors lay out the same 12-column table and lay it into a throwaway document to measure
 * the header's bounds on the page. They then pass those bounds to the picture builder; RenderStyle
 * asks for the style drawing only, RenderStyleAndSectionsList also places section drawings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using C1.C1Preview;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Config;
using FppUtilities;
using FppTranslator;
using DorraLor.Core.FPPro;
using RepStyle = FppUtilities.FppUtility.RepStyle;

namespace DorraLor.FpReport.Reports
{

    #region RenderStyleAndSectionsBase Class

    /// <summary>
    /// Shared base table holding the job item and the config-read drawing settings; its three
    /// builder methods return sub-tables that the derived constructors drop into their own spanning
    /// cells.
    /// </summary>
    public class RenderStyleAndSectionsBase : RenderTable
    {

        //fields
        public string TitleMessage = string.Empty;
        /// <summary>
        /// Must be assigned before TablePageHeader, DrawNoteBarcodeRow or
        /// RenderStyleSectionsPicture runs, since all of them dereference it; both derived
        /// constructors assign it first.
        /// </summary>
        public JobItemInfo _jobItemInfo;

        // readed from Ini File
        public int _currentRegularFontSize;
        /// <summary>
        /// Passed as the line width to every DXF drawing call in RenderStyleSectionsPicture.
        /// </summary>
        int _currentRegularLineWidth;
        /// <summary>
        /// Zero until TablePageHeader runs; RenderStyleSectionsPicture subtracts it from the space
        /// left for the picture rows.
        /// </summary>
        public int _notesRowHeight;
        /// <summary>
        /// Fractional-inch output is used only when this is true and the general measurement unit
        /// is "INCHES"; otherwise distances go through FormatDistance.
        /// </summary>
        protected Boolean _isInchFraction;


        /// <summary>
        /// Constructor
        /// </summary>
        public RenderStyleAndSectionsBase() { }



        /// <summary>
        /// The parameterless constructor leaves font size, line width and the inch flag at their
        /// defaults (zero and false); this one loads them from the RENDERSTYLESECTIONS /
        /// PAGEOPTIONS config entries.
        /// </summary>
        public RenderStyleAndSectionsBase(int rowCount, int colCount, bool mustUseAltSight)
            :base(rowCount, colCount)
        {

            _isInchFraction = ConfigRead.GetIsInchFraction();

            //read drawing properties from config file

            DrawPageOptions page = ConfigRead.ReadPageDrawOpt("RENDERSTYLESECTIONS", "PAGEOPTIONS");
            _currentRegularFontSize = page.pageFontSize;
            _currentRegularLineWidth = page.pageLineDrawWidth;
        }


        /// <summary>
        /// Table Page Header
        /// </summary>
        public RenderTable TablePageHeader()
        {
            // Each cell entry gives the row and column of a label cell; its value is written one
            // column to the right, so every entry uses two columns.
            List<CellDetailRP> cellDetail = ConfigRead.ReadCellDataRP("RENDERSTYLESECTIONS", "HEADERTABLE", false);
            TableDrawStSe tabSettings = ConfigRead.ReadTabDrawDataStSe("RENDERSTYLESECTIONS", "HEADERTABLE");

            // Row and column counts come from the HEADERTABLE settings and must cover every row
            // and col+1 named by the cell entries.
            RenderTable tablePageHeader = new RenderTable(tabSettings.tabRowCount, tabSettings.tabColCount);

            //calculate note height
            _notesRowHeight = tabSettings.tabRowHeight / 2 * tabSettings.tabMaxNoteRows;

            // The note height computed just above divides before multiplying, in integers: a row
            // height of 9 and 3 note rows give 9 / 2 = 4, then 4 * 3 = 12.
            foreach (CellDetailRP cd in cellDetail)
            {
                string label = FppTranslatorMsg.GetValue(cd.title, "");
                // A colon is appended to the translated label only when it has none, so "Type"
                // becomes "Type:" and "Type:" stays as is.
                if (!label.Contains(":"))
                {
                    label = label + ":";
                }
                // PEZZO entries swap the label for the PEZZI_2 key, which the styling call below
                // translates; the colon added above is dropped for this entry.
                if (cd.title == "PEZZO")
                {
                    label = "PEZZI_2";
                }
                // Row height and column width are set per entry, so when two entries share a row
                // or column the later entry's width wins.
                RepStyle.SetBoldCellStyle(tablePageHeader.Cells[cd.row, cd.col], FppTranslatorMsg.GetValue(label, ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                tablePageHeader.Rows[cd.row].Height = (Unit)tabSettings.tabRowHeight;
                tablePageHeader.Cols[cd.col].Width = (Unit)cd.colWidth;

                string cellValue = "";
                // Titles not listed here leave the value cell empty but still styled.
                switch (cd.title)
                {
                    case "VOCE_2":
                        cellValue = _jobItemInfo.item.ToString();
                        break;
                    case "TIPO":
                        cellValue = _jobItemInfo.label;
                        break;
                    case "PEZZO":
                        cellValue = _jobItemInfo.quantity.ToString();
                        break;
                    case "MISURE":
                        string length = "";
                        string height = "";
                        // Lengths are first converted to inches at three decimals, then turned
                        // into a fraction string; 625 / 10000 is 0.0625 (one sixteenth) and is
                        // passed as the third argument.
                        if (_isInchFraction && FPProIni.General.MeasurementUnit == "INCHES")
                        {
                            length = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.length, 3)), false, Convert.ToDecimal(625)/10000);
                            height = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.height, 3)), false, Convert.ToDecimal(625)/10000); ;
                            cellValue = string.Format("{0}x{1}", length, height);
                        }
                        else
                        {
                            // Default path: both sizes formatted as distances and joined with "x",
                            // for example "1200x1400" in the configured unit.
                            cellValue = string.Format("{0}x{1}", MeasurementUnits.FormatDistance(_jobItemInfo.length, true), MeasurementUnits.FormatDistance(_jobItemInfo.height, true));
                        }
                        break;
                    case "AREA":
                        cellValue = MeasurementUnits.FormatArea(_jobItemInfo.area, true);
                        break;
                    case "DESCRIZIONE":
                        cellValue = _jobItemInfo.description;
                        break;
                    case "ID_UBICAZIONE":
                        cellValue = _jobItemInfo.location.ToString();
                        break;
                    case "SERIE":
                        cellValue = _jobItemInfo.GetFilteredProfileSeries('/');
                        break;
                    case "FINIT_ESTER":
                        cellValue = _jobItemInfo.externalTreatment;
                        break;
                    case "FINIT_INTER":
                        cellValue = _jobItemInfo.internalTreatment;
                        break;
                    case "COLORE_ACC":
                        cellValue = _jobItemInfo.fitTreatment;
                        break;
                    case "VETRO_2":
                        cellValue = _jobItemInfo.GetFilteredGlassesSeries();
                        break;
                    case "PANNELLO_2":
                        cellValue = _jobItemInfo.GetFilteredPanelsSeries();
                        break;
                    case "VARIABILI":
                        cellValue = _jobItemInfo.GetFilteredVars();
                        break;
                }
                // The value cell spans cd.spanCol columns starting just right of the label.
                tablePageHeader.Cells[cd.row, cd.col + 1].SpanCols = cd.spanCol;
                RepStyle.SetCellStyle(tablePageHeader.Cells[cd.row, cd.col + 1], cellValue, false, cd.isBackColoGrey, _currentRegularFontSize);
                tablePageHeader.Cols[cd.col + 1].Width = (Unit)cd.colWidth;

                // The border choice applies to the whole table and is reset on every entry with
                // the same result; with no cell entries the table keeps its default borders.
                if (tabSettings.tabShowBorder)
                {
                    tablePageHeader.Style.Borders.All = LineDef.Default;
                }
                else
                {
                    tablePageHeader.Style.Borders.All = LineDef.Empty;
                }
            }
            return tablePageHeader;
        }


        /// <summary>
        /// DrawNoteBarcodeRow
        /// </summary>
        public RenderTable DrawNoteBarcodeRow()
        {
            // Reuses the HEADERTABLE settings so this row has the same column count as the header
            // grid above it.
            TableDrawStSe tabSettings = ConfigRead.ReadTabDrawDataStSe("RENDERSTYLESECTIONS", "HEADERTABLE");

            RenderTable noteAndBarCodeTable = new RenderTable(1, tabSettings.tabColCount);

            // cellsCounter is the column of the note label and cellValueIndex the column of the
            // note text; a barcode in column 0 shifts both right by one.
            int cellsCounter = 0;
            int cellValueIndex = 1;

            // With the barcode shown, the label lands in column 1 and the text in column 2,
            // spanning tabColCount - 2 columns; without it, the label is in column 0 and the text
            // spans tabColCount - 1 from column 1.
            if (FPProIni.General.ShowBarCode == "YES")
            {
                RepStyle.SetCellBarCode(noteAndBarCodeTable.Cells[0, 0], _jobItemInfo.BarCode, _jobItemInfo.item, CurrentJob.JobIsOrder);
                noteAndBarCodeTable.Cols[0].Width = (Unit)tabSettings.tabBarcodeRowW;
                cellsCounter++;
                cellValueIndex++;
            }

            // With notes hidden the row holds only the barcode, or nothing at all if the barcode
            // is off too.
            if (tabSettings.tabShowNote)
            {
                RepStyle.SetBoldCellStyle(noteAndBarCodeTable.Cells[0, cellsCounter], FppTranslatorMsg.GetValue("NOTE", ""), false, _currentRegularFontSize, 0.5);
                RepStyle.SetCellStyle(noteAndBarCodeTable.Cells[0, cellValueIndex], _jobItemInfo.note, false, false, _currentRegularFontSize);
                noteAndBarCodeTable.Cells[0, cellValueIndex].SpanCols = tabSettings.tabColCount - cellValueIndex;
                noteAndBarCodeTable.Cells[0, cellsCounter].Style.TextAlignHorz = AlignHorzEnum.Center;
                noteAndBarCodeTable.Cols[cellsCounter].Width = (Unit)tabSettings.tabNoteLabelW;
            }

            return noteAndBarCodeTable;
        }

        /// <summary>
        /// Builds a grid whose top-left cells hold the main drawing, with horizontal sections
        /// filling the bottom rows and vertical sections filling the right columns; styleOnly
        /// suppresses the sections and gives the whole grid to the main drawing.
        /// </summary>
        public RenderTable RenderStyleSectionsPicture(C1PrintDocument doc, RectangleD rect, bool styleOnly, bool mustUseAltSight)
        {
            bool showGrid = false;

            // The component list goes only to the main drawing call; section drawings pass an
            // empty list. The alternate-sight names are used when mustUseAltSight is set, and a
            // QUOTE entry is added when quotes are enabled.
            string componentList;
            if (!mustUseAltSight)
            {
                componentList = "_MODEL,_PRM,_SECTLINE,LABEL,GPLABEL";
                //when quote is enabled add it to the list of components
                if (FPProIni.General.ShowQuoteEnabled)
                {
                    componentList = "_MODEL,QUOTE,_PRM,_SECTLINE,LABEL,GPLABEL";
                }
            }
            else
            {
                componentList = "_MODEL_ALT_SIGHT,_PRM_ALT_SIGHT,_SECTLINE_ALT_SECT,LABEL_ALT_SIGHT,GPLABEL_ALT_SIGHT";
                //when quote is enabled add it to the list of components
                if (FPProIni.General.ShowQuoteEnabled)
                {
                    componentList = "_MODEL_ALT_SIGHT,QUOTE_ALT_SIGH,_PRM_ALT_SIGHT,_SECTLINE_ALT_SECT,LABEL_ALT_SIGHT,GPLABEL_ALT_SIGHT";
                }
            }

            int vSections;
            int hSections;

            // Counts the section files: item 7 gives the patterns "_007_SECT*_V.PRN" and
            // "_007_SECT*_H.PRN", searched in subfolders too, while the placement loop further
            // down scans only the top folder.
            var dirXMLPath = Path.Combine(new string[] { CurrentJob.FullDxfPath });
            var dxfFileTest = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_V.PRN";
            vSections = Directory.GetFiles(dirXMLPath, dxfFileTest, SearchOption.AllDirectories).Length;

            //check horizontal
            dxfFileTest = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_H.PRN";
            hSections = Directory.GetFiles(dirXMLPath, dxfFileTest, SearchOption.AllDirectories).Length;

            int rowSpan = 1;
            int colSpan = 1;

            int bodyHeight;
            // Page index 0 uses the first-page body height; every other page uses the default body
            // height.
            if (RendererCutList.CurrentRepPageNumber == 0)
            {
                bodyHeight = Template.Default(doc).BodyHeightFirstPage;
            }
            else
            {
                bodyHeight = Template.Default(doc).BodyHeightDefaultPage;
            }

            TableDrawImgStSe tabSettings = ConfigRead.ReadTabDrawImgDataStSe("RENDERSTYLESECTIONS", "STYLESECTIONSPICTURE");

            // When only one kind of section exists and config allows exactly one of that kind, the
            // grid is forced to 2 x 2. This also changes the row and column counts used for the
            // caps and spans below.
            if ((vSections == 0 && hSections >= 1 && tabSettings.tabHSectionsNum == 1) ||
                (vSections >= 1 && hSections == 0 && tabSettings.tabVSectionsNum == 1))
            {
                tabSettings.tabColCount = 2;
                tabSettings.tabRowCount = 2;
            }


            RenderTable STYLESECTIONSPICTURE = new RenderTable(tabSettings.tabRowCount, tabSettings.tabColCount);

            if (showGrid)
            {
                STYLESECTIONSPICTURE.CellStyle.Borders.All = LineDef.Default;
                STYLESECTIONSPICTURE.Style.Borders.All = LineDef.DefaultBold;
            }


            // Counts are capped at the configured maxima so the spans below never go negative from
            // having too many files.
            if (vSections > tabSettings.tabVSectionsNum)
            {
                vSections = tabSettings.tabVSectionsNum;
            }
            if (hSections > tabSettings.tabHSectionsNum)
            {
                hSections = tabSettings.tabHSectionsNum;
            }
            // Zeroing both counts makes the main drawing span the full grid.
            if (styleOnly)
            {
                vSections = 0;
                hSections = 0;
            }

            // Cells left for the main drawing: 4 columns with 1 vertical section give colSpan 3; 3
            // rows with 2 horizontal sections give rowSpan 1.
            colSpan = tabSettings.tabColCount - vSections;
            rowSpan = tabSettings.tabRowCount - hSections;

            // Integer division: a font size of 10 gives a text line width of 3.
            int lineWidthText = _currentRegularFontSize / 3;

            // imposta altezza righe e larghezza colonne
            for (int i = 0; i < STYLESECTIONSPICTURE.Rows.Count; i++)
            {
                // Each row gets an equal share of the height left after the header bounds, the
                // first page's header, the page footer and the notes height. For example, body
                // 250, header bounds 28, page header 20, footer 10, notes 12 and 3 rows give (250
                // - 28 - 20 - 10 - 12) / 3 = 60.
                STYLESECTIONSPICTURE.Rows[i].Height = (Unit)((bodyHeight - rect.Height - (double)doc.PageLayouts.FirstPage.PageHeader.Height - (double)doc.PageLayout.PageFooter.Height - _notesRowHeight) / tabSettings.tabRowCount);
            }
            for (int i = 0; i <STYLESECTIONSPICTURE.Cols.Count; i++)
            {
                // Columns split the report width evenly across the grid.
                STYLESECTIONSPICTURE.Cols[i].Width = (Unit)(double)(FppUtility.RepWidth / tabSettings.tabColCount);
            }

            //render main graphic model
            var mainRenderGraph = new RenderGraphics();

            // The main drawing is sized to cover its spanned cells, using the width of column 0
            // and the height of row 0 since all cells are equal.
            var drawWidth = (int)(STYLESECTIONSPICTURE.Cols[0].Width.Value * colSpan);
            int drawHeight = (int)(STYLESECTIONSPICTURE.Rows[0].Height.Value * rowSpan);

            // The main drawing file is "_" plus the three-digit item plus ".PRN", for example
            // "_007.PRN" in the job's drawing folder.
            string filePath = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN"));

            Boolean isImperialUnit = false;
            // Mirrors the fractional-inch test used in TablePageHeader so the drawing labels match
            // the header's units.
            if (_isInchFraction && FPProIni.General.MeasurementUnit == "INCHES")
            { isImperialUnit = true; }

            new DxfDocument().DrawDXFProfileDirectly(mainRenderGraph.Graphics, 50, -100, drawWidth, drawHeight, filePath, false, false, false, 0, componentList, (double)lineWidthText, showGrid, _currentRegularLineWidth, false, false, isImperialUnit, mustUseAltSight);


            // The main drawing is anchored at the top-left cell and spans the colSpan by rowSpan
            // block left free of sections.
            STYLESECTIONSPICTURE.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
            STYLESECTIONSPICTURE.Cells[0, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            STYLESECTIONSPICTURE.Cells[0, 0].RenderObject = mainRenderGraph;
            STYLESECTIONSPICTURE.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
            STYLESECTIONSPICTURE.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            STYLESECTIONSPICTURE.Cells[0, 0].SpanCols = colSpan;
            STYLESECTIONSPICTURE.Cells[0, 0].SpanRows = rowSpan;

            //try to draw sections
            var directoryInfo = new DirectoryInfo(CurrentJob.FullDxfPath);

            // Running counts of placed sections; each also selects the next row or column to fill.
            int numHSections = 0;
            int numVSections = 0;

            bool horComplete = false;
            bool verComplete = false;

            // The main picture's spans are already fixed above. The increment below only affects
            // the section cells: horizontal sections span colSpan columns and vertical ones span
            // rowSpan rows.
            if (!styleOnly)
            {
                // Example with a 4 x 4 grid and one section of each kind, so both spans start at
                // 3. A wider-than-tall item gets colSpan 4, so the horizontal section in row 3
                // spans all columns while the vertical one in column 3 covers rows 0 to 2.
                // Otherwise rowSpan becomes 4, the vertical section covers all rows and the
                // horizontal one spans columns 0 to 2.
                if (_jobItemInfo.length > _jobItemInfo.height)
                {
                    if (colSpan < tabSettings.tabColCount)
                    {
                        colSpan++;
                    }
                }
                else
                {
                    if (rowSpan < tabSettings.tabRowCount)
                    {
                        rowSpan++;
                    }
                }

                //FILE PRN-DXF EXISTS; RENDER PROFILE
                foreach (var myFile in directoryInfo.GetFiles())
                {
                    if (horComplete && verComplete)
                    {
                        break;
                    }
                    string myDxfFile = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT";
                    // Matching uses Contains, so the item's "_SECT" prefix, the "_H"/"_V" marker
                    // and "PRN" may appear anywhere in the name; names containing "LEVEL" are
                    // skipped.
                    if (myFile.Name.Contains(myDxfFile.ToString()))
                    {
                        if (myFile.Name.Contains("_H") && myFile.Name.Contains("PRN") && !myFile.Name.Contains("LEVEL"))
                        {
                            if (!horComplete)
                            {
                                // Horizontal sections fill upward from the last row; with 4 rows
                                // and 2 allowed, the first goes to row 3 and the second to row 2.
                                var rowIndex = tabSettings.tabRowCount - 1 - numHSections;
                                // Each horizontal section is as wide as the spanned columns and as
                                // tall as its own row.
                                var renderGraph = new RenderGraphics();
                                var sectDrawWidth = (int)(STYLESECTIONSPICTURE.Cols[0].Width.Value * colSpan);
                                int sectDrawHeight = (int)(STYLESECTIONSPICTURE.Rows[rowIndex].Height.Value);


                                // Section drawings pass an empty component list and the true flag
                                // in the position where the main drawing passes false.
                                new DxfDocument().DrawDXFProfileDirectly(renderGraph.Graphics, 0, -90, sectDrawWidth, sectDrawHeight, myFile.FullName, false, false, false, 0, "", lineWidthText, showGrid, _currentRegularLineWidth, true, false, isImperialUnit, false);
                                STYLESECTIONSPICTURE.Cells[rowIndex, 0].Style.ImageAlign.BestFit = true;
                                STYLESECTIONSPICTURE.Cells[rowIndex, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                STYLESECTIONSPICTURE.Cells[rowIndex, 0].RenderObject = renderGraph;
                                STYLESECTIONSPICTURE.Cells[rowIndex, 0].SpanCols = colSpan;

                                numHSections++;
                                if (numHSections >= tabSettings.tabHSectionsNum)
                                {
                                    horComplete = true;
                                }
                            }
                        }
                        if (myFile.Name.Contains("_V") && myFile.Name.Contains("PRN") && !myFile.Name.Contains("LEVEL"))
                        {
                            if (!verComplete)
                            {
                                // Vertical sections fill leftward in the same way; with 4 columns
                                // and 2 allowed, the first goes to column 3 and the second to
                                // column 2.
                                var colIndex = tabSettings.tabColCount - 1 - numVSections;
                                // Each vertical section is as wide as its own column and as tall
                                // as the spanned rows.
                                var renderGraph = new RenderGraphics();
                                var sectDrawWidth = (int)STYLESECTIONSPICTURE.Cols[colIndex].Width.Value;
                                int sectDrawHeight = (int)(STYLESECTIONSPICTURE.Rows[0].Height.Value * rowSpan);

                                new DxfDocument().DrawDXFProfileDirectly(renderGraph.Graphics, 500, 0, sectDrawWidth, sectDrawHeight, myFile.FullName, false, false, false, 0, "", lineWidthText, showGrid, _currentRegularLineWidth, true, false, isImperialUnit, false);
                                STYLESECTIONSPICTURE.Cells[0, colIndex].Style.ImageAlign.BestFit = true;
                                STYLESECTIONSPICTURE.Cells[0, colIndex].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                STYLESECTIONSPICTURE.Cells[0, colIndex].SpanRows = rowSpan;
                                STYLESECTIONSPICTURE.Cells[0, colIndex].RenderObject = renderGraph;

                                numVSections++;
                                // Once the cap is reached, later vertical files are ignored even
                                // if the loop keeps running for horizontal ones.
                                if (numVSections >= tabSettings.tabVSectionsNum)
                                {
                                    verComplete = true;
                                }
                            }
                        }
                    }
                }

            }
            return STYLESECTIONSPICTURE;
        }

    }
    #endregion
    /// <summary>
    /// Style-only page variant: the picture is drawn with styleOnly set, so no section drawings are
    /// placed.
    /// </summary>
    public class RenderStyle : RenderStyleAndSectionsBase
    {
        public  RenderStyle() { }
        /// <summary>
        /// Every spanning cell in the constructor uses this count so its content covers the full
        /// table width.
        /// </summary>
        private const int TOT_COLS = 12; // tot table columns

        /// <summary>
        /// Row layout after the inserts: 0 title, 2 header grid, 3 separator, 4 label text, 5
        /// empty, 6 picture, 7 note/barcode. The table starts with 5 rows, and inserts at 3, 4 and
        /// Count - 1 bring it to 8.
        /// </summary>
        public RenderStyle(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, bool mustUseAltSight)
            : base(5, TOT_COLS, mustUseAltSight)
        {


            // Must precede TablePageHeader below, which reads the item's fields.
            _jobItemInfo = jobItemInfo;

            // Set style table page header
            RepStyle.SetSectionHeaderTitleStyleTwoCol(this, 0, true);

            //auto size picture
            CellStyle.ImageAlign.StretchHorz = true;
            CellStyle.ImageAlign.StretchVert = true;
            CellStyle.ImageAlign.BestFit = true;
            CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;


            Cells[2, 0].SpanCols = TOT_COLS;
            // Building the header here also sets _notesRowHeight, which the picture call at the
            // end relies on.
            Cells[2, 0].RenderObject = TablePageHeader();


            // Both view strings replace ")" in the first translation with " - ", then append the
            // glass text and close the parenthesis again.
            string exInString = " " + FppTranslatorMsg.GetValue("VISTA_ESTERNA_QUOTE_SU_ALETTA_INTERNA", "").Replace(")", " - ") + FppTranslatorMsg.GetValue("VETRI_INGOMBRO_MASSIMO", "") + ") ";
            string inExString = " " + FppTranslatorMsg.GetValue("VISTA_INTERNA_QUOTE_SU_CAMERA_ESTERNA", "").Replace(")", " - ") + FppTranslatorMsg.GetValue("VETRI_INGOMBRO_MASSIMO", "") + ") ";
            _jobItemInfo.GetCurrentView(mustUseAltSight, inExString, exInString);

            TitleMessage = FppTranslatorMsg.GetValue("DISEGNI_STRUTTURE_SEZIONI", "");

            Rows.Insert(3);
            Cells[3, 0].SpanCols = TOT_COLS;

            Cells[1, 0].SpanCols = TOT_COLS;

            // Columns 7 to 9 keep their default widths.
            Cols[0].Width = 15;
            Cols[1].Width = 40;
            Cols[2].Width = 15;
            Cols[3].Width = 10;
            Cols[4].Width = 20;
            Cols[5].Width = 1;
            Cols[6].Width = 1;
            Cols[10].Width = 25;
            Cols[11].Width = 10;

            //draw gplabel (self added message)
            Rows.Insert(4);
            Cells[4, 0].SpanCols = TOT_COLS;
            Cells[4, 0].Style.Borders.Bottom = RepStyle.GridLineSepSectionStyle;

            // Optional per-item text file "gplist_" plus the three-digit item plus ".txt"; when it
            // is absent the row is styled with empty text.
            var dirTxtPath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));
            string text = "";
            if (File.Exists(dirTxtPath))
            {
                text = File.ReadAllText(dirTxtPath, System.Text.Encoding.Default);
            }
            // The first character is dropped and each "|" becomes " ** ", so "|A|B" shows as "A **
            // B"; empty text is left as is.
            RepStyle.SetCellStyle(Cells[4, 0], (text.Length > 0 ? text.Substring(1) : text).Replace("|", " ** "), true, false, _currentRegularFontSize);

            // get needed draw area for picture
            var dummyDoc = new C1PrintDocument();
            dummyDoc.Clear();

            dummyDoc.DefaultUnit = UnitTypeEnum.Millimeter;
            dummyDoc.ResolvedUnit = UnitTypeEnum.Millimeter;
            dummyDoc.UseGdiPlusTextRendering = true;

            dummyDoc.Body.Children.Add(this);

            dummyDoc.Generate();

            RectangleD headerBounds = new RectangleD();

            try
            {
                // If the header never got a rendered fragment this throws, and the fixed
                // millimetre bounds below are used instead.
                headerBounds = Cells[2, 0].RenderObject.FirstFragment.BoundsOnPage;
            }
            catch (Exception)
            {
                headerBounds = new RectangleD(25.89, 35.89, 158.19, 28.00);
            }

            // Detached again so the table is no longer a child of the measuring document.
            dummyDoc.Body.Children.Remove(this);
            dummyDoc.Clear();

            Cells[3, 0].Style.Borders.Top = RepStyle.GridLineSepSectionStyle;
            Cols[5].Style.Borders.Right = RepStyle.GridLineSepSectionStyle;

            Cols[7].CellStyle.Padding.Left = 1;
            Cols[0].CellStyle.Padding.Left = 1;


            // customer picture ** some object are relative styleOnly

            Rows.Insert(Rows.Count - 1);
            // The picture row is the one inserted just before the last row, leaving the last row
            // for notes and barcode.
            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
            Cells[Rows.Count - 2, 0].RenderObject = RenderStyleSectionsPicture(doc, headerBounds, true, mustUseAltSight);
            // END customer picture

            Cells[Rows.Count - 1, 0].SpanCols = TOT_COLS;
            // Built last, so the barcode and notes sit below the picture.
            Cells[Rows.Count - 1, 0].RenderObject = DrawNoteBarcodeRow();
        }


    }

    /// <summary>
    /// Full variant: draws the style with its section drawings, shows the current view text in the
    /// title cell and converts label text to inch fractions when enabled.
    /// </summary>
    public class RenderStyleAndSectionsList : RenderStyleAndSectionsBase
    {
        public RenderStyleAndSectionsList() { }
        private const int TOT_COLS = 12; // tot table columns

        public RenderStyleAndSectionsList(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, bool mustUseAltSight)
            : base(5, TOT_COLS, mustUseAltSight)
        {

            _jobItemInfo = jobItemInfo;

            // Set style table page header
            RepStyle.SetSectionHeaderTitleStyleTwoCol(this, 0, true);

            //auto size picture
            CellStyle.ImageAlign.StretchHorz = true;
            CellStyle.ImageAlign.StretchVert = true;
            CellStyle.ImageAlign.BestFit = true;
            CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;


            Cells[2, 0].SpanCols = TOT_COLS;
            Cells[2, 0].RenderObject = TablePageHeader();

            string exInString = " " + FppTranslatorMsg.GetValue("VISTA_ESTERNA_QUOTE_SU_ALETTA_INTERNA", "").Replace(")", " - ") + FppTranslatorMsg.GetValue("VETRI_INGOMBRO_MASSIMO", "") + ") ";
            string inExString = " " + FppTranslatorMsg.GetValue("VISTA_INTERNA_QUOTE_SU_CAMERA_ESTERNA", "").Replace(")", " - ") + FppTranslatorMsg.GetValue("VETRI_INGOMBRO_MASSIMO", "") + ") ";
            string currentView = _jobItemInfo.GetCurrentView(mustUseAltSight, inExString, exInString);

            // Unlike RenderStyle, the view text returned here is written into the title cell.
            Cells[0, 0].Text = currentView;

            TitleMessage = FppTranslatorMsg.GetValue("DISEGNI_STRUTTURE_SEZIONI", "");

            Rows.Insert(3);
            // The separator row inserted here is fixed at a height of 2.
            Rows[3].Height = 2;
            Cells[3, 0].SpanCols = TOT_COLS;

            Cells[1, 0].SpanCols = TOT_COLS;

            Cols[0].Width = 15;
            Cols[1].Width = 40;
            Cols[2].Width = 15;
            Cols[3].Width = 10;
            Cols[4].Width = 20;
            Cols[5].Width = 1;
            Cols[6].Width = 1;
            Cols[10].Width = 25;
            Cols[11].Width = 10;


            //draw gplabel (self added message)
            Rows.Insert(4);

            Cells[4, 0].SpanCols = TOT_COLS;
            Cells[4, 0].Style.Borders.Bottom = RepStyle.GridLineSepSectionStyle;


            var dirTxtPath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));
            string text = "";
            string[] linesArray = new string[0];
            if (File.Exists(dirTxtPath))
            {
                text = File.ReadAllText(dirTxtPath, System.Text.Encoding.Default);
                // Splitting on "|" only serves to count segments for the inch-conversion test
                // below.
                linesArray = text.Split(new char[] { '|' });
            }
            // Conversion runs only when fractional inches are active and the text holds at least
            // one "|"; for example "|A" splits into two pieces and qualifies.
            if (_isInchFraction && FPProIni.General.MeasurementUnit == "INCHES" && linesArray.Length > 1)
            {
                string convertedText = StringsUtil.parseInchToInchFraction(text);
                RepStyle.SetCellStyle(Cells[4, 0], convertedText.Substring(1).Replace("|", " ** "), true, false, _currentRegularFontSize);
            }
            else
            {
                // Same treatment as in RenderStyle: the first character is dropped and each "|"
                // becomes " ** ".
                RepStyle.SetCellStyle(Cells[4, 0], (text.Length > 0 ? text.Substring(1) : text).Replace("|", " ** "), true, false, _currentRegularFontSize);
            }


            // Same measuring step as in RenderStyle, giving the header bounds used to size the
            // picture rows.
            var dummyDoc = new C1PrintDocument();

            dummyDoc.Clear();
            dummyDoc.DefaultUnit = UnitTypeEnum.Millimeter;
            dummyDoc.ResolvedUnit = UnitTypeEnum.Millimeter;
            dummyDoc.UseGdiPlusTextRendering = true;
            dummyDoc.Body.Children.Add(this);

            dummyDoc.Generate();

            RectangleD headerBounds = new RectangleD();

            try
            {
                // Falls back to the fixed bounds below if the header has no rendered fragment.
                headerBounds = Cells[2, 0].RenderObject.FirstFragment.BoundsOnPage;
            }
            catch (Exception)
            {
                headerBounds = new RectangleD(25.89, 35.89, 158.19, 28.00);
            }

            dummyDoc.Body.Children.Remove(this);

            dummyDoc.Clear();

            Cells[3, 0].Style.Borders.Top = RepStyle.GridLineSepSectionStyle;
            Cols[5].Style.Borders.Right = RepStyle.GridLineSepSectionStyle;

            // customer picture ** some object are relative styleOnly

            Rows.Insert(Rows.Count - 1);
            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
            // styleOnly is false here, so horizontal and vertical section files are placed around
            // the main drawing.
            Cells[Rows.Count - 2, 0].RenderObject = RenderStyleSectionsPicture(doc, headerBounds, false, mustUseAltSight);
            // END customer picture
            Cells[Rows.Count - 2, 0].CellStyle.ImageAlign.StretchHorz = true;
            // Stretch flags are set on both the cell style and the style so the picture sub-table
            // fills its cell both ways.
            Cells[Rows.Count - 2, 0].Style.ImageAlign.StretchHorz = true;
            Cells[Rows.Count - 2, 0].CellStyle.ImageAlign.StretchVert = true;
            Cells[Rows.Count - 2, 0].Style.ImageAlign.StretchVert = true;

            Cells[Rows.Count - 1, 0].SpanCols = TOT_COLS;
            // Note and barcode row, built from the same HEADERTABLE settings as the header grid.
            Cells[Rows.Count - 1, 0].RenderObject = DrawNoteBarcodeRow();
        }


    }

}
