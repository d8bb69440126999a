/*
 * Builds one report page for a job item as a twelve-column table. The page holds a header block
 * with the item picture and the configured job fields, a line made from the item's gplist text
 * file, a grid of horizontal and vertical section drawings read from PRN files, and a closing
 * barcode and notes row. All of it is assembled in the constructor. The header is first laid out
 * in a throwaway C1PrintDocument to measure its height, and that rectangle is passed to
 * SectionRender so the drawing grid is sized to the first-page body height left below it. The
 * sectnum and QtaForPage arguments choose which run of section files appears on this page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.C1Preview;
using C1.C1Report;
using DorraLor.Core.FPPro;
using DorraLor.Fpdal;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using FppLogManager;
using FppTranslator;
using FppUtilities;

namespace DorraLor.FpReport.Reports {
    /// <summary>
    /// Page table whose row layout is fixed by the constructor: it starts with 5 rows, two inserts
    /// make 7, and a third makes 8, so row 6 holds the sections and row 7 the barcode and notes.
    /// </summary>
    public class RenderSectionsList : RenderTable {
        /// <summary>
        /// Column count used both for the base table and as the span of every full-width row, so a
        /// layout change must keep them in step.
        /// </summary>
        private const int TOT_COLS = 12;
        /// <summary>
        /// Translated page title, filled in by the constructor; it is not placed in any cell here.
        /// </summary>
        public string TitleMessage = string.Empty;

        /// <summary>
        /// Item whose fields, picture, barcode and note fill the header and the bottom row; it is
        /// set once in the constructor before any helper runs.
        /// </summary>
        private JobItemInfo _jobItemInfo;
        /// <summary>
        /// Font size and line width come from the RENDERSECTIONS/PAGEOPTIONS settings, and both
        /// helpers and the drawing calls read them, so they must be set before TablePageHeader is
        /// called.
        /// </summary>
        private int _currentRegularFontSize;
        private int _currentRegularLineWidth;
        private int _notesRowHeight;

        /// <summary>
        /// Read once in the constructor; inch-fraction text is produced only when this is true and
        /// the measurement unit is also INCHES.
        /// </summary>
        private bool _isInchFraction = false;

        public RenderSectionsList() {

        }

        /// <summary>
        /// The 5 passed to the base is the starting row count, and the later inserts depend on it.
        /// doc supplies the page sizes for the section grid, dir holds the PRN drawing files, and
        /// sectnum and QtaForPage select the window of sections to draw.
        /// </summary>
        public RenderSectionsList(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, int QtaForPage, DirectoryInfo dir, int sectnum, bool mustUseAltSight)
            : base(5, TOT_COLS)//5 = header 2 Tables + notes cell + barcode + sections
        {
            _jobItemInfo = jobItemInfo;

            DrawPageOptions ss = ConfigRead.ReadPageDrawOpt("RENDERSECTIONS", "PAGEOPTIONS");
            _isInchFraction = ConfigRead.GetIsInchFraction();
            _currentRegularFontSize = ss.pageFontSize;
            _currentRegularLineWidth = ss.pageLineDrawWidth;

            FppUtility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);

            CellStyle.ImageAlign.StretchHorz = true;
            CellStyle.ImageAlign.StretchVert = true;
            CellStyle.ImageAlign.BestFit = true;
            CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

            TitleMessage = FppTranslatorMsg.GetValue("DISEGNI_SEZIONI", "");

            // Print Header table
            Cells[2, 0].SpanCols = TOT_COLS;
            // Row 2 holds the header table; its laid-out bounds are measured below, so it must be
            // in place before the temporary Generate.
            Cells[2, 0].RenderObject = TablePageHeader(mustUseAltSight);

            // Inserting at 3 and then at 4 adds two rows under the header: row 3 carries a top
            // separator and row 4 the gplist text.
            Rows.Insert(3);

            Rows.Insert(4);
            Cells[4, 0].SpanCols = TOT_COLS;

            Cells[4, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;

            // The file name pads the item number to three digits, so item 7 reads gplist_007.txt;
            // when the file is missing, gpList stays empty and row 4 shows no text.
            string listStr = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + string.Format("{0:D3}", _jobItemInfo.item) + ".txt");
            string gpList = "";
            string[] gpArray = new string[0]; 
            if (File.Exists(listStr)) {
                gpList = File.ReadAllText(listStr, Encoding.Default);
                gpArray = gpList.Split('|');
            }

            // In every branch the first character of the text is dropped and each '|' becomes " **
            // ", so "|12|34" is shown as "12 ** 34". Only the inch-fraction branch with more than
            // one piece first converts the values to fractions.
            if (this._isInchFraction == true && FPProIni.General.MeasurementUnit == "INCHES") {
                if (gpArray.Length > 1) {
                    string gplistInchFraction = StringsUtil.parseInchToInchFraction(gpList);
                    FppUtility.RepStyle.SetCellStyle(Cells[4, 0], gplistInchFraction.Substring(1).Replace("|", " ** "), true, false, _currentRegularFontSize);
                } else {
                    // The length check keeps Substring(1) from throwing on an empty or missing
                    // file.
                    FppUtility.RepStyle.SetCellStyle(Cells[4, 0],
                        (gpList.Length > 0 ? gpList.Substring(1) : gpList).Replace("|", " ** "), true, false, _currentRegularFontSize);
                }
            } else {
                FppUtility.RepStyle.SetCellStyle(Cells[4, 0],
                    (gpList.Length > 0 ? gpList.Substring(1) : gpList).Replace("|", " ** "), true, false, _currentRegularFontSize);
            }

            Cells[3, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;

            Cols[5].Style.Borders.Right = FppUtility.RepStyle.GridLineSepSectionStyle;

            Cols[7].CellStyle.Padding.Left = 1;
            Cols[0].CellStyle.Padding.Left = 1; // Change padding to pixel 1 for spreedsheet to show gridline

            // Inserts a row before the last one, taking the table from 7 to 8 rows; its new index,
            // Rows.Count - 2, later receives the section grid.
            Rows.Insert(Rows.Count - 1);

            // A throwaway millimetre-based document is used only to lay out this table once, so
            // the header's real height is known before the section grid is sized.
            C1PrintDocument doca = new C1PrintDocument();
            doca.Clear();
            doca.DefaultUnit = UnitTypeEnum.Mm;
            doca.ResolvedUnit = UnitTypeEnum.Mm;

            doca.UseGdiPlusTextRendering = true;

            doca.Body.Children.Add(this);
            // Generate performs the layout; without it the header has no fragments and
            // BoundsOnPage cannot be read.
            doca.Generate();

            RectangleD rtd = new RectangleD();

            try {
                rtd = Cells[2, 0].RenderObject.FirstFragment.BoundsOnPage;

            } catch (Exception) {
                // If reading the bounds throws, a fixed rectangle is used so SectionRender still
                // gets a height to subtract.
                rtd = new RectangleD(25.89, 35.89, 158.19, 28.00);//Stud
            }

            // The table is detached from the temporary document and that document is cleared
            // before the remaining rows are filled.
            doca.Body.Children.Remove(this);
            doca.Clear();
            

            Cells[Rows.Count - 2, 0].SpanCols = TOT_COLS;
            // The measured header rectangle is passed on so the grid height leaves room for the
            // header.
            Cells[Rows.Count - 2, 0].RenderObject = SectionRender(QtaForPage, doc, dir, sectnum, rtd);

            // BarCode and notes row
            Cells[Rows.Count - 1, 0].SpanCols = TOT_COLS;
            // The last row holds the barcode and notes table built by DrawNoteBarcodeRow.
            Cells[Rows.Count - 1, 0].RenderObject = DrawNoteBarcodeRow();
        }

        /// <summary>
        /// Print Table First Page HEADER
        /// </summary>
        /// <returns></returns>
        private RenderTable TablePageHeader(bool mustUseAltSight = false) {
            // Both the cell list and the table shape come from the RENDERSECTIONS/HEADERTABLE
            // configuration; each entry places a label at its row and column and its value one
            // column to the right.
            List<CellDetailRP> list = ConfigRead.ReadCellDataRP("RENDERSECTIONS", "HEADERTABLE", false);
            TableDrawStSe tabstyle = ConfigRead.ReadTabDrawDataStSe("RENDERSECTIONS", "HEADERTABLE");

            RenderTable tbl = new RenderTable(tabstyle.tabRowCount, tabstyle.tabColCount);

            tbl.Cols[0].Width = tabstyle.tabFirstColwidth;

            // Column 0 shows the item picture, spanning every row; mustUseAltSight is passed
            // straight to GetBitmap.
            tbl.Cells[0, 0].Image = _jobItemInfo.GetBitmap(mustUseAltSight);
            tbl.Cells[0, 0].SpanRows = tabstyle.tabRowCount;

            this._notesRowHeight = (tabstyle.tabRowHeight / 2) * tabstyle.tabMaxNoteRows;

            foreach (CellDetailRP tagdata in list) {
                var titleWithBlank = FppTranslatorMsg.GetValue(tagdata.title, "");

                // A colon is added only when the translated title lacks one.
                if (titleWithBlank.Contains(":") == false) {
                    titleWithBlank += ":";
                }

                // For PEZZO the label key is replaced, so the label cell shows the translation of
                // PEZZI_2. The switch below still matches on the original PEZZO title.
                if (tagdata.title == "PEZZO") {
                    titleWithBlank = "PEZZI_2";
                }

                // The title is passed through the translator a second time here, so for PEZZO the
                // translated PEZZI_2 text is shown.
                FppUtility.RepStyle.SetBoldCellStyle(tbl.Cells[tagdata.row, tagdata.col], FppTranslatorMsg.GetValue(titleWithBlank, ""), false, AlignHorzEnum.Left,
                    _currentRegularFontSize, true);

                tbl.Rows[tagdata.row].Height = tabstyle.tabRowHeight;
                tbl.Cols[tagdata.col].Width = tagdata.colWidth;

                string strCell = string.Empty;

                // Titles not listed leave strCell empty, so their value cell is blank but still
                // styled.
                switch (tagdata.title) {
                    case "VOCE_2":
                        strCell = _jobItemInfo.item.ToString();
                        break;

                    case "TIPO":
                        strCell = _jobItemInfo.label;
                        break;

                    case "PEZZO":
                        strCell = _jobItemInfo.quantity.ToString();
                        break;

                    case "MISURE":
                        string strinchWidth = string.Empty;
                        string strinchHeight = string.Empty;

                        if (this._isInchFraction == true && FPProIni.General.MeasurementUnit == "INCHES") {
                            // Lengths are converted to inches and rounded to sixteenths (0.0625),
                            // so a width and height come out as two fractions joined by 'x'.
                            strinchWidth = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.length, 3)), false, new decimal(0.0625));
                            strinchHeight = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.height, 3)), false, new decimal(0.0625));
                            strCell = string.Format("{0}x{1}",
                                                    strinchWidth.ToString(CurrentJob.NumberFormat),
                                                    strinchHeight.ToString(CurrentJob.NumberFormat));
                        } else {
                            strCell = string.Format("{0}x{1}",
                                                     MeasurementUnits.FormatDistance(_jobItemInfo.length, true, false, -1, -1, false, false),
                                                     MeasurementUnits.FormatDistance(_jobItemInfo.height, true, false, -1, -1, false, false));
                        }
                        break;

                    case "AREA":
                        strCell = MeasurementUnits.FormatArea(_jobItemInfo.area, true, 2, 3);
                        break;

                    case "TRATTAMENTO":
                        strCell = _jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment;
                        break;

                    case "DESCRIZIONE":
                        strCell = _jobItemInfo.description;

                        // The description row is given twice the configured row height so longer
                        // text has room.
                        tbl.Rows[tagdata.row].Height = tabstyle.tabRowHeight * 2;
                        break;

                    case "SERIE":
                        strCell = _jobItemInfo.GetFilteredProfileSeries('/');
                        break;

                    case "ACCESSORIO":
                        strCell = _jobItemInfo.GetFilteredFittingsSeries();
                        break;

                    case "VETRO_2":
                        strCell = _jobItemInfo.GetFilteredGlassesCodeTreat();
                        break;

                    case "PANNELLO_2":
                        strCell = _jobItemInfo.GetFilteredPanelsCode();
                        break;

                    case "VARIABILI":
                        strCell = _jobItemInfo.GetFilteredVars();
                        break;

                    case "COLORE_ACC":
                        strCell = _jobItemInfo.fitTreatment;
                        break;
                }

                FppUtility.RepStyle.SetCellStyle(tbl.Cells[tagdata.row, tagdata.col + 1],
                    strCell,
                    false, tagdata.isBackColoGrey,
                    _currentRegularFontSize);

                // The value column takes the same configured width as the label column, and it
                // spans spanCol columns.
                tbl.Cols[tagdata.col + 1].Width = tagdata.colWidth;
               
                tbl.Cells[tagdata.row, tagdata.col + 1].SpanCols = tagdata.spanCol;

                // The border choice applies to the whole table and is reapplied on each entry;
                // with an empty list no border is set.
                if (tabstyle.tabShowBorder == true) {
                    tbl.Style.Borders.All = LineDef.Default;
                } else {
                    tbl.Style.Borders.All = LineDef.Empty;
                }
            }

            return tbl;
        }

        /// <summary>
        /// Print Notes and Barcode Table in Second Table Header Row
        /// </summary>
        /// <returns></returns>
        public RenderTable DrawNoteBarcodeRow() {
            // The same HEADERTABLE settings as the header are read, so this row shares its column
            // count.
            TableDrawStSe tabstyle = ConfigRead.ReadTabDrawDataStSe("RENDERSECTIONS", "HEADERTABLE");

            RenderTable tbl = new RenderTable(1, tabstyle.tabColCount);

            // Cell 0 always holds the barcode; the note cells are added only when tabShowNote is
            // set.
            FppUtility.RepStyle.SetCellBarCode(tbl.Cells[0, 0],
                _jobItemInfo.BarCode, _jobItemInfo.item, CurrentJob.JobIsOrder);
            tbl.Cols[0].Width = tabstyle.tabBarcodeRowW;

            if (tabstyle.tabShowNote == true) {
                FppUtility.RepStyle.SetBoldCellStyle(tbl.Cells[0, 1], FppTranslatorMsg.GetValue("NOTE", ""),
                        false, _currentRegularFontSize, 0.5);//50 is Half Unit

                FppUtility.RepStyle.SetCellStyle(tbl.Cells[0, 2],
                     _jobItemInfo.note, false, false, _currentRegularFontSize);
                // The note spans every column after the label, so with 6 columns it starts at
                // column 2 and spans 4 columns to the end.
                tbl.Cells[0, 2].SpanCols = tabstyle.tabColCount - 2;
                tbl.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Center;

                tbl.Cols[1].Width = tabstyle.tabNoteLabelW;
            }

            return tbl;
        }

        /// <summary>
        /// Print Sections images
        /// </summary>
        /// <param name="QtaForPage"></param>
        /// <param name="doc"></param>
        /// <param name="dir"></param>
        /// <param name="sectnum"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private RenderTable SectionRender(int QtaForPage, C1PrintDocument doc, DirectoryInfo dir, int sectnum, RectangleD rect) {
            int columns;
            // Rows and columns are both QtaForPage / 2 + 1 in integer division, so 4 sections per
            // page give a 3x3 grid and 1 gives 1x1; the grid always has at least QtaForPage cells.
            columns = (QtaForPage / 2) + 1;
            int rows;
            rows = (QtaForPage / 2) + 1;
            int h = 0;

            int w = 0;

            RenderTable render = new RenderTable(columns, rows);

            // The grid height is the first-page body height minus the measured header, twice the
            // page footer and the first-page header.
            render.Height = new Unit(Template.Default(doc).BodyHeightFirstPage - rect.Height
                                - (doc.PageLayout.PageFooter.Height * 2)
                                - doc.PageLayouts.FirstPage.PageHeader.Height);

            render.Width = FppUtility.RepWidth;

            int i = 0;

            // The legend size passed to the drawings is a third of the font size in integer
            // division, so 10 gives 3.
            int legend = _currentRegularFontSize / 3;

            bool useInches = false;
            if (this._isInchFraction == true && FPProIni.General.MeasurementUnit == "INCHES") {
                useInches = true;
            }


            //orizzontali 
            string filefilter = string.Empty;
            // Horizontal sections are matched by item number and _SECT/_H in the name; the loop
            // keeps only names that also contain PRN.
            filefilter = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_H*";

            foreach (FileInfo fileInfo in dir.GetFiles(filefilter)) {
                if (fileInfo.Name.Contains("_H") && fileInfo.Name.Contains("PRN")) {
                    ++i;
                    // The counter i runs across both the horizontal and the vertical loop, so
                    // files are numbered in one sequence. Only those from sectnum to sectnum +
                    // QtaForPage - 1 are drawn; for example sectnum 5 with QtaForPage 4 draws
                    // files 5 to 8.
                    if (i >= sectnum && i < QtaForPage + sectnum) {

                        RenderGraphics rs = new RenderGraphics();
                        DxfDocument dochoriz = new DxfDocument();
                        // Each drawing is scaled to one grid cell, the grid width and height
                        // divided by columns and rows and truncated to int.
                        dochoriz.DrawDXFProfileDirectly(rs.Graphics, 180, 0, (int)render.Width.Value / columns,
                                            (int)render.Height.Value / rows, fileInfo.FullName, false, false, false, 0,
                                            "", legend, false, _currentRegularLineWidth, false, false, useInches);

                        // Each cell is a two-row table: a label row 5 units high above the
                        // drawing.
                        RenderTable rt = new RenderTable(2, 1);
                        rt.Rows[0].Height = new Unit(5);

                        string tt;

                        tt = fileInfo.FullName;

                        int pos1;
                        pos1 = tt.IndexOf("_SECT_");
                        rt.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                        rt.Cells[0, 0].CellStyle.FontBold = true;
                        rt.Cells[0, 0].Style.FontName = FppUtility.RepStyle.RepFontName;
                        rt.Cells[0, 0].CellStyle.FontName = FppUtility.RepStyle.RepFontName;

                        // The label is the translated SEZIONE text in capitals followed by the two
                        // characters after _SECT_ in the full path.
                        rt.Cells[0, 0].Text = FppTranslatorMsg.GetValue("SEZIONE", " ").ToUpper() + tt.Substring(pos1 + 6, 2);

                        rt.Cells[1, 0].RenderObject = rs;

                        // h is the grid row and w the column, and the step below fills the grid
                        // left to right and then moves down.
                        render.Cells[h, w].RenderObject = rt;

                        // When the last column is reached, w resets to 0 and h advances, so with 3
                        // columns the cells fill in the order (0,0), (0,1), (0,2), (1,0).
                        if (w < columns - 1) {
                            w++;
                        } else if (w < columns - 1 && h == rows - 1) {
                            h = 0;
                        } else if (w == columns - 1 && h < rows - 1) {
                            w = 0;
                            h++;
                        } else {
                            h++;
                            w = 0;
                        }
                    }
                }
            }
        //Verticali
            filefilter = "_" + string.Format("{0:D3}", _jobItemInfo.item) + "_SECT*_V*";

            // Vertical sections go through the same window and grid position as the horizontal
            // ones, so they follow them on the page.
            foreach (FileInfo fileInfo in dir.GetFiles(filefilter)) {
                if (fileInfo.Name.Contains("_V") && fileInfo.Name.Contains("PRN")) {
                    ++i;
                    if (i >= sectnum && i < QtaForPage + sectnum) {

                        RenderGraphics rs = new RenderGraphics();
                        DxfDocument dochoriz = new DxfDocument();
                        dochoriz.DrawDXFProfileDirectly(rs.Graphics, 180, 0, (int)render.Width.Value / columns,
                                            (int)render.Height.Value / rows, fileInfo.FullName, false, false, false, 0,
                                            "", legend, false, _currentRegularLineWidth, false, false, useInches);

                        RenderTable rt = new RenderTable(2, 1);
                        rt.Rows[0].Height = new Unit(5);

                        string tt;

                        tt = fileInfo.FullName;

                        int pos1;
                        pos1 = tt.IndexOf("_SECT_");
                        rt.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                        rt.Cells[0, 0].CellStyle.FontBold = true;
                        rt.Cells[0, 0].Style.FontName = FppUtility.RepStyle.RepFontName;
                        rt.Cells[0, 0].CellStyle.FontName = FppUtility.RepStyle.RepFontName;
                        // The label follows the same rule as for horizontal sections.
                        rt.Cells[0, 0].Text = FppTranslatorMsg.GetValue("SEZIONE", " ").ToUpper() + tt.Substring(pos1 + 6, 2);

                        rt.Cells[1, 0].RenderObject = rs;

                        render.Cells[h, w].RenderObject = rt;

                        if (w < columns - 1) {
                            w++;
                        } else if (w < columns - 1 && h == rows - 1) {
                            h = 0;
                        } else if (w == columns - 1 && h < rows - 1) {
                            w = 0;
                            h++;
                        } else {
                            h++;
                            w = 0;
                        }
                    }
                }
            }

            // Cells with no matching file stay empty, so the grid keeps its full size even when
            // fewer sections exist.
            return render;
        }
    }
}
