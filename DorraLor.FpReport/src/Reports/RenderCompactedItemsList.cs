/*
 * Builds a compact job-item report table for a C1 print document, placing three or four items side
 * by side in bands across an eight-column grid of label/value pairs. The constructor reads the
 * column count, image type, fonts and field visibility from configuration, sizes the columns and
 * then takes one of two paths. With no image type it builds a text-only nested table of per-item
 * figures and weights. Otherwise RenderItems adds, per band, a header row, a picture row, optional
 * labelled rows and a quantity/size block, and measures band heights by briefly adding the table
 * to the document to decide page breaks. AddQtySizeRow accumulates area, perimeter and weight
 * totals in fields that AddTot prints last, so AddTot has to run after every AddQtySizeRow call.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;
using C1.C1Preview;
using C1.C1Report;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using FppUtilities;



namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A table whose columns come in pairs: item k of a band uses column 2k for labels and column
    /// 2k+1 for values. New rows are always inserted before the last row, so the table grows while
    /// its final row stays at the bottom.
    /// </summary>
    public class RenderCompactedItemsList : RenderTable
    {
        #region Costant
        /// <summary>
        /// Eight columns give four label/value pairs; in three-per-band mode the constructor
        /// deletes one of them.
        /// </summary>
        private const int TOT_COLS = 8;
        /// <summary>
        /// Starting row count handed to the base table; the render paths insert further rows before
        /// the last of these.
        /// </summary>
        private const int TOT_ROWS = 4;
        #endregion

        #region  Local variable
        /// <summary>
        /// Items in report order; RenderItems reads them in strides of _itemInRow, and text mode
        /// reads one per row.
        /// </summary>
        private List<DataSources.JobItemInfo> _items;
        /// <summary>
        /// Starts at 1 and is incremented only by RenderItems when it decides on a page break, so
        /// text mode always reports one page through totPages.
        /// </summary>
        private int _currPage = 1;
        /// <summary>
        /// Items per band, overwritten from configuration; the layout code treats 3 as a special
        /// case and gives every other value the four-item widths, and only in mode 4 is a fourth
        /// item per band read.
        /// </summary>
        private int _itemInRow = 4;
        /// <summary>
        /// Regular font size taken from the page options; smaller and larger sizes elsewhere are
        /// derived from it (-1 in the quantity block, +2 in item headers, /3 for section labels).
        /// </summary>
        private int _currentRegularFontSize;
        /// <summary>
        /// Sum of area × quantity over every item passed to AddQtySizeRow, printed by AddTot.
        /// </summary>
        private double totcommarea;
        /// <summary>
        /// Sum of perimeter × quantity over every item passed to AddQtySizeRow, printed by AddTot.
        /// </summary>
        private double totcommperimetro;
        /// <summary>
        /// Sum of weight × quantity, added only while ShowWeight is set, so it stays zero when
        /// weights are hidden.
        /// </summary>
        private double totcommpeso;
        /// <summary>
        /// Filled at the end of either render path with a translated list label, the total piece
        /// count and a translated pieces label; it stays empty if the path throws first or, in
        /// graphic mode, if there are no items.
        /// </summary>
        public string TitleMessage = string.Empty;
        /// <summary>
        /// Total table width; the column widths in the constructor add up to it (3×20 + 130 or 4×15
        /// + 130 = 190), and it is also the width passed to CalcSize when measuring bands.
        /// </summary>
        private const int PAGE_W = 190;
        /// <summary>
        /// Height given to each picture row and the drawing box size used in QUOTES mode.
        /// </summary>
        private const int BMP_H = 50;

        /// <summary>
        /// Width of column 0 and height of row 0 in the sections table, where the main drawing
        /// goes.
        /// </summary>
        private const int MEAS_MAIN_SEC_DRAW = 60;
        /// <summary>
        /// Size of the second row and second column in the sections table, which hold the
        /// horizontal and vertical section drawings.
        /// </summary>
        private const int MEAS_SECOND_SEC_DRAW = 35;

        /// <summary>
        /// Inch fractions are used only when this flag is set and the global measurement unit is
        /// "INCHES"; otherwise FormatDistance is used.
        /// </summary>
        private bool _isInchFraction = false;

        /// <summary>
        /// Maps configured field titles to visibility; RenderItems draws an optional row only when
        /// its key is present and true, and a title repeated in configuration makes Add throw in
        /// the constructor.
        /// </summary>
        Dictionary<string, bool> _dictCheck = new Dictionary<string, bool>();
        #endregion

        #region  Public variable

        #endregion

        #region  Class Methodss & Overloads
        /// <summary>
        /// Leaves all fields at their defaults and builds no layout; the other constructor does all
        /// the work.
        /// </summary>
        public RenderCompactedItemsList() { }
        /// <summary>
        /// Configuration has to be read and _dictCheck filled before the render call, because both
        /// render paths depend on these fields; totPages is assigned only after rendering, when
        /// _currPage holds the final count.
        /// </summary>
        public RenderCompactedItemsList(C1PrintDocument doc, List<DataSources.JobItemInfo> items, out int totPages, bool isPossibleSightAlt, bool currentRibBtnSightIntClicked)
            : base(TOT_ROWS, TOT_COLS)
        {
            // Decides three- or four-item bands before the column widths below are set.
            _itemInRow = Config.ConfigRead.GetCompactedItemColNum("RENDERCOMPACTEDITEMSLIST");
            _isPossibleSightAlt = isPossibleSightAlt;
            _currentRibBtnSightIntClicked = currentRibBtnSightIntClicked;
            _isInchFraction = Config.ConfigRead.GetIsInchFraction();

            _items = items;

            // The configured integer is cast to ImageType; NESSUNA chooses the text-only path
            // further down.
            _currImageType = (ImageType)Config.ConfigRead.GetRCILImageType();

            this.Width = PAGE_W;

            // Three items per band: three label columns of 20 plus 130 split three ways, giving 60
            // + 130 = 190.
            if ((_itemInRow == 3))
            {
                // Drops the last of the eight columns, leaving columns 0 to 6 for three pairs.
                this.Cols.Delete(this.Cols.Count - 1);
                this.Cols[0].Width = 20;

                //colonna di separazione tra 3 pezzi
                this.Cols[2].Width = 20;
                this.Cols[4].Width = this.Cols[2].Width;

                // The 130d literal keeps the division in floating point: 130 / 3 ≈ 43.33 per value
                // column here, and 130 / 4 = 32.5 in the four-item branch.
                this.Cols[1].Width = 130d / _itemInRow;
                this.Cols[3].Width = this.Cols[1].Width;
                this.Cols[5].Width = this.Cols[3].Width;
            }
            else
            {
                // Four items per band: 4 × 15 + 4 × 32.5 = 190, the same total width as the
                // three-item layout.
                this.Cols[0].Width = 15;

                //colonna di separazione tra 4 pezzi
                this.Cols[2].Width = 15;
                this.Cols[4].Width = this.Cols[2].Width;
                this.Cols[6].Width = this.Cols[4].Width;

                this.Cols[1].Width = 130d / _itemInRow;
                this.Cols[3].Width = this.Cols[1].Width;
                this.Cols[5].Width = this.Cols[3].Width;
                this.Cols[7].Width = this.Cols[5].Width;
            }

            this.RowSizingMode = TableSizingModeEnum.Expand;
            Style.Padding.Top = 1;

            // Font size and line width both come from this one page-options block.
            Config.DrawPageOptions dro = Config.ConfigRead.ReadPageDrawOpt("RENDERCOMPACTEDITEMSLIST", "PAGEOPTIONS");
            _currentRegularFontSize = dro.pageFontSize;
            // Line width stays an int; later drawing calls divide it by 5 with integer division.
            _currentRegularLineWidth = dro.pageLineDrawWidth * 1;

            // Visibility is read from the ITEMLISTTABLE section; text mode reads its own column
            // list from TEXTLISTTABLE.
            List<Config.ColumnDetailCompItems> tmpListCol = Config.ConfigRead.ReadColDataCompItems("RENDERCOMPACTEDITEMSLIST", "ITEMLISTTABLE");
            foreach (Config.ColumnDetailCompItems cl in tmpListCol)
            {
                _dictCheck.Add(cl.title, cl.isVisible);
            }

            // Exactly one path runs; both fill the base table's cells and set TitleMessage.
            if (_currImageType == ImageType.NESSUNA)
                RenderItemsTextMode(doc);
            else
                RenderItems(doc);

            // In text mode this is still 1 because only RenderItems increments _currPage.
            totPages = _currPage;
        }

        /// <summary>
        /// Chosen in the constructor; AddItem switches on it to pick the picture for each item.
        /// </summary>
        protected ImageType _currImageType;
        /// <summary>
        /// Passed to the drawing calls, divided by 5 in the QUOTES and main section drawings and
        /// unchanged for the section views.
        /// </summary>
        protected int _currentRegularLineWidth;
        #endregion

        // modifica del 01/10/2024 per utilizzare la vista alternativa alla prospicente e/o interna.
        private bool _isPossibleSightAlt;
        private bool _currentRibBtnSightIntClicked;

        /// <summary>
        /// Builds a header table with one title per configured text column and an item table with
        /// one row per item plus a closing total row, then places both in the base table. Cells are
        /// written at the fixed indexes 0 to 7. Any exception is logged and ends the method,
        /// leaving whatever was filled so far and TitleMessage unchanged.
        /// </summary>
        private void RenderItemsTextMode(C1PrintDocument doc)
        {
            try
            {
                int totQtyItemsInJob = 0;

                List<Config.ColumnDetailCompItems> tmpListCol = new List<Config.ColumnDetailCompItems>();

                // The number of configured columns sets the width of both nested tables.
                tmpListCol = Config.ConfigRead.ReadColDataTextCompItems("RENDERCOMPACTEDITEMSLIST", "TEXTLISTTABLE");

                int tot_cols = tmpListCol.Count;


                // Only the translated titles go in this table; it ends up in base cell [0,0].
                RenderTable headRT = new RenderTable(1, tot_cols);
                int colRT = 0;


                foreach (Config.ColumnDetailCompItems cl in tmpListCol)
                {
                    FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(headRT.Cells[1, colRT], FppTranslator.FppTranslatorMsg.GetValue(cl.title, ""),
                                                             true, C1.C1Preview.AlignHorzEnum.Center,
                                                             _currentRegularFontSize, true);

                    colRT++;
                }


                // Starts with one row and gains one per item at the end of the loop, so after n
                // items it has n + 1 rows and row n holds the totals.
                RenderTable itemRT = new RenderTable(1, tot_cols);

                int ind = 0;
                double curweight = 0;
                double tottotweight = 0;
                int totQty = 0;

                foreach (DataSources.JobItemInfo ji in _items)
                {
                    // Counts pieces for TitleMessage; totQty below sums the same quantities for
                    // the total row.
                    totQtyItemsInJob += ji.quantity;

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 0],
                                   ji.item.ToString(), true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 1],
                       ji.label, true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 2],
                       ji.NameStr, true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    var measure = string.Empty;
                    // Length and height are formatted the same way: inch fractions only when both
                    // conditions hold, otherwise FormatDistance.
                    if ((_isInchFraction == true) && (DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES"))
                    {
                        measure = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(ji.length, 3)), false, (decimal)0.0625);
                    }
                    else
                    {
                        measure = MeasurementUnits.FormatDistance(ji.length, false, true, 1, -1, false, true);
                    }

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 3],
                       measure, true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    var measure2 = string.Empty;
                    if ((_isInchFraction == true) && (DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES"))
                    {
                        measure2 = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(ji.height, 3)), false, (decimal)0.0625);
                    }
                    else
                    {
                        measure2 = MeasurementUnits.FormatDistance(ji.height, false, true, 1, -1, false, true);
                    }

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 4],
                       measure2, true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    // Glass weight per item: each glass adds density × (area × multiply) / 1000,
                    // rounded to 3 decimals, and glasses whose density is not above zero add
                    // nothing. With density 2500, area 2000 and multiply 1 it adds 5000.
                    double gtcurweight = 0;
                    foreach (Core.FPPro.FPProItemData glss in ji.GLSList)
                    {
                        double density = DataSources.Cache.ProfileCache.GetGlassDensity(glss.code);
                        if (density > 0)
                        {
                            gtcurweight += Math.Round(density * (glss.area * glss.multiply) / 1000, 3);
                        }
                    }

                    curweight += gtcurweight;

                    // The glass figure is divided by 1000 again before display, so the 5000 from
                    // the example is passed to FormatMass as 5.
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 5],
                       MeasurementUnits.FormatMass(gtcurweight / 1000, true, 1, 1), true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    // Profile weight: every entry of both profile lists adds density × (length ×
                    // quantity) / 1000, rounded to 3 decimals, so density 2, length 1500 and
                    // quantity 2 add 6. Unlike the glass figure it is displayed without a further
                    // division.
                    double tgtottotweight = 0;
                    foreach (Core.FPPro.FPProItemData ls in ji.LSTList)
                    {
                        double density = DataSources.Cache.ProfileCache.GetDensity(ls.code);
                        if (density > 0)
                        {
                            tgtottotweight += Math.Round(density * (ls.length * ls.quantity) / 1000, 3);
                        }
                    }

                    foreach (Core.FPPro.FPProItemData ls in ji.LSAList)
                    {
                        double density = DataSources.Cache.ProfileCache.GetDensity(ls.code);
                        if (density > 0)
                        {
                            tgtottotweight += Math.Round(density * (ls.length * ls.quantity) / 1000, 3);
                        }
                    }

                    // Job-wide profile weight used in the total row.
                    tottotweight += tgtottotweight;

                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 6],
                       MeasurementUnits.FormatMass(tgtottotweight, true, 1, 1), true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);

                    totQty += ji.quantity;
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(itemRT.Cells[ind, 7],
                     ji.quantity.ToString(), true, false, _currentRegularFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);
                    ind++;

                    // Adds the row for the next item only after the current one is filled, which
                    // also leaves the final row free for the totals.
                    itemRT.Rows.Count++; //aumento il numero di righe dinamicamente
                }

                // ind now equals the item count, which is the extra row added on the last pass.
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(itemRT.Cells[ind, 0], FppTranslator.FppTranslatorMsg.GetValue("ID_TOTALE", ""),
                                                                  true, C1.C1Preview.AlignHorzEnum.Center,
                                                                  _currentRegularFontSize, true);
                // The label covers columns 0 to 4 so the totals line up under the weight and
                // quantity columns 5 to 7.
                itemRT.Cells[ind, 0].SpanCols = 5;
                // The glass total goes through the same /1000 as the per-row glass figures.
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(itemRT.Cells[ind, 5], MeasurementUnits.FormatMass(curweight / 1000, true, 1, 1),
                                                                 true, C1.C1Preview.AlignHorzEnum.Center,
                                                                 _currentRegularFontSize, true);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(itemRT.Cells[ind, 6], MeasurementUnits.FormatMass(tottotweight, true, 1, 1),
                                                                 true, C1.C1Preview.AlignHorzEnum.Center,
                                                                 _currentRegularFontSize, true);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(itemRT.Cells[ind, 7], totQty.ToString(),
                                                                 true, C1.C1Preview.AlignHorzEnum.Center,
                                                                 _currentRegularFontSize, true);

                // The header spans all eight base columns in row 0.
                base.Cells[0, 0].RenderObject = headRT;
                base.Cells[0, 0].SpanCols = 8;

                // The item table fills base rows 1 to 3, so the four starting rows hold the whole
                // text layout.
                base.Cells[1, 0].RenderObject = itemRT;
                base.Cells[1, 0].SpanCols = 8;
                base.Cells[1, 0].SpanRows = 3;

                TitleMessage = string.Format("{0}-{1} {2}",FppTranslator.FppTranslatorMsg.GetValue("LISTA_VOCI_3", ""),
                                                            totQtyItemsInJob,
                                                            FppTranslator.FppTranslatorMsg.GetValue("PEZZI_2", "")
                                                            );
            }

            //Catch any exception that may occur and write error log file
            catch (Exception ex)
            {
                // Logged with the class and method name; the exception is not rethrown.
                LogUtils.WriteLogException("(RenderCompactedItemsList) RenderItemsTextMode - " + ex.Message);
            }
        }

        /// <summary>
        /// Lays out items band by band. Each band gets a header row and a picture row from AddItem,
        /// one row per visible optional field and a quantity/size row, with curEmptyRow marking the
        /// last row filled. The first two bands are measured to predict band height, and when the
        /// next band would overflow the page a section header with a page break is put before it. A
        /// spacer row and the totals block follow the last band.
        /// </summary>
        private void RenderItems(C1PrintDocument doc)
        {
            // Index of the last row written; the next band starts at curEmptyRow + 1.
            int curEmptyRow = 0;
            // Holds the row of every section header inserted, the first one at 0.
            List<int> rowBreakHeader = new List<int>();
            // Height of the first band plus its section header, measured once after the first
            // band.
            int rowH1 = 0;
            // Height of the second band, used as the estimate for every later band; zero until the
            // second band has been measured.
            int rowH0 = 0;
            // Set at the end of a band when the next band will not fit, and cleared when that band
            // starts with a new header.
            bool needToBreak = false;
            // Bands placed on the current later page; reset to 0 whenever a new section header is
            // inserted.
            int rowOffset = 0;
            int totQtyItemsInJob = 0;
            // Each pass handles one band: with 4 per band, i runs 0, 4, 8 and so on.
            for (int i = 0; i < _items.Count(); i += _itemInRow)
            {
                // One-based band number: i = 8 with 4 per band gives band 3.
                int totRow = i / _itemInRow + 1;

                // i is always below the count, so g1 exists; the others are read only when their
                // index is in range and the entry is not null. With 6 items and 4 per band, the
                // second band gets items 4 and 5, and g3 and g4 stay null.
                DataSources.JobItemInfo g1 = _items[i];
                DataSources.JobItemInfo g2 = null;
                DataSources.JobItemInfo g3 = null;
                DataSources.JobItemInfo g4 = null;
                // Quantities are counted as each item is picked up, for TitleMessage at the end.
                totQtyItemsInJob += g1.quantity;

                if ((_items.Count() > i + 1) && _items[i + 1] != null)
                {                 
                g2 = _items[i + 1];
                totQtyItemsInJob += g2.quantity;
                }

                if ((_items.Count() > i + 2) && _items[i + 2] != null)
                {                 
                 g3 = _items[i + 2];
                 totQtyItemsInJob += g3.quantity;
                }

                if ((_itemInRow == 4) && (_items.Count() > i + 3) && (_items[i + 3] != null))
                {                 
                 g4 = _items[i + 3];
                 totQtyItemsInJob += g4.quantity;
                }
                    
                // Every band after the first: three rows are inserted for its header, picture and
                // quantity rows, and the optional fields insert their own rows later, so the rows
                // inserted always match the rows this band uses.
                if (i > (_itemInRow - 1))
                {
                    // Inserting before the last row keeps that row at the bottom of the table.
                    this.Rows.Insert(base.Rows.Count - 1);
                    this.Rows.Insert(base.Rows.Count - 1);
                    this.Rows.Insert(base.Rows.Count - 1);
                    curEmptyRow++;
                    if (needToBreak)
                    {
                        // Puts the header, with its page break, at the new band's first row; the
                        // helper inserts two rows (title and spacer), so curEmptyRow moves past
                        // both before the band is written.
                        InsertSectionPageHeaderTitle(curEmptyRow, true);
                        rowBreakHeader.Add(curEmptyRow);
                        curEmptyRow += 2;
                        rowOffset = 0;
                        needToBreak = false;
                    }
                    else
                    {
                        // With no break, a top border on the new band's header row marks it off
                        // from the band above, across the band's label/value columns.
                        for (int col = 0; col < _itemInRow * 2; col++)
                            base.Cells[curEmptyRow, col].Style.Borders.Top = LineDef.Default;
                    }

                }
                else if (i == 0)
                {
                    // The first band always begins with a section header at row 0 and no page
                    // break; its two rows push the four starting rows down to rows 2 to 5.
                    InsertSectionPageHeaderTitle(0, false);
                    curEmptyRow += 2;
                    rowBreakHeader.Add(0);
                }

                // Writes the header row at curEmptyRow and the picture row at curEmptyRow + 1.
                AddItem(curEmptyRow, 0, g1);
                // Counted once per band, and only once a break has happened, which is what the
                // later-page height check compares against.
                if (_currPage > 1)
                    rowOffset++;

                if (g2 != null)
                    AddItem(curEmptyRow, 2, g2);
                if (g3 != null)
                    AddItem(curEmptyRow, 4, g3);

                if (g4 != null)
                    AddItem(curEmptyRow, 6, g4);

                // Moves to the picture row; each visible optional field below inserts one row and
                // steps onto it.
                curEmptyRow++;
                // The view row shows, for each item, the internal or external label chosen by
                // GetCurrentView from its alternative-sight result.
                if (_dictCheck.ContainsKey("VISTA"))
                {
                    if (_dictCheck["VISTA"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string tmpCurView = string.Empty;                      
                        
                        var mustUseAltSight = false;
                        mustUseAltSight = g1.mustUseAltSight(_currentRibBtnSightIntClicked, _isPossibleSightAlt);
                        tmpCurView = g1.GetCurrentView(mustUseAltSight, FppTranslator.FppTranslatorMsg.GetValue("INTERNA", ""), FppTranslator.FppTranslatorMsg.GetValue("ESTERNA", ""));
                        AddOption(curEmptyRow, 0, FppTranslator.FppTranslatorMsg.GetValue("VISTA", ""), tmpCurView);

                        if (g2 != null)
                        {
                            mustUseAltSight = g2.mustUseAltSight(_currentRibBtnSightIntClicked, _isPossibleSightAlt);
                            tmpCurView = g2.GetCurrentView(mustUseAltSight, FppTranslator.FppTranslatorMsg.GetValue("INTERNA", ""), FppTranslator.FppTranslatorMsg.GetValue("ESTERNA", ""));
                            AddOption(curEmptyRow, 2, FppTranslator.FppTranslatorMsg.GetValue("VISTA", ""), tmpCurView);
                        }
                        if (g3 != null)
                        {
                            mustUseAltSight = g3.mustUseAltSight(_currentRibBtnSightIntClicked, _isPossibleSightAlt);
                            tmpCurView = g3.GetCurrentView(mustUseAltSight, FppTranslator.FppTranslatorMsg.GetValue("INTERNA", ""), FppTranslator.FppTranslatorMsg.GetValue("ESTERNA", ""));
                            AddOption(curEmptyRow, 4, FppTranslator.FppTranslatorMsg.GetValue("VISTA", ""), tmpCurView);
                        }
                        if (g4 != null)
                        {
                            mustUseAltSight = g4.mustUseAltSight(_currentRibBtnSightIntClicked, _isPossibleSightAlt);
                            tmpCurView = g4.GetCurrentView(mustUseAltSight, FppTranslator.FppTranslatorMsg.GetValue("INTERNA", ""), FppTranslator.FppTranslatorMsg.GetValue("ESTERNA", ""));
                            AddOption(curEmptyRow, 6, FppTranslator.FppTranslatorMsg.GetValue("VISTA", ""), tmpCurView);
                        }
                    }
                }

                // The type row shows each item's label.
                if (_dictCheck.ContainsKey("TIPO_2"))
                {
                    if (_dictCheck["TIPO_2"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        AddOption(curEmptyRow, 0, FppTranslator.FppTranslatorMsg.GetValue("TIPO_2", ":"), g1.label);

                        if (g2 != null)
                            AddOption(curEmptyRow, 2, FppTranslator.FppTranslatorMsg.GetValue("TIPO_2", ":"), g2.label);
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, FppTranslator.FppTranslatorMsg.GetValue("TIPO_2", ":"), g3.label);
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, FppTranslator.FppTranslatorMsg.GetValue("TIPO_2", ":"), g4.label);
                    }
                }

                // The series row shows each item's filtered profile series under one translated
                // label.
                if (_dictCheck.ContainsKey("SERIE_PROF"))
                {
                    if (_dictCheck["SERIE_PROF"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string serieProflabel = FppTranslator.FppTranslatorMsg.GetValue("SERIE_PROF", ":");
                        AddOption(curEmptyRow, 0, serieProflabel, g1.GetFilteredProfileSeries('/'));

                        if (g2 != null)
                            AddOption(curEmptyRow, 2, serieProflabel, g2.GetFilteredProfileSeries());
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, serieProflabel, g3.GetFilteredProfileSeries());
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, serieProflabel, g4.GetFilteredProfileSeries());
                    }

                }

                // The quantity/size row needs no insert of its own: it is the third row added at
                // the start of the band, or one of the starting rows for the first band.
                curEmptyRow++;
                // Besides filling the cell, this adds the item to the area, perimeter and weight
                // totals AddTot prints.
                AddQtySizeRow(curEmptyRow, 0, g1);
                if (g2 != null)
                    AddQtySizeRow(curEmptyRow, 2, g2);
                if (g3 != null)
                    AddQtySizeRow(curEmptyRow, 4, g3);
                if (g4 != null)
                    AddQtySizeRow(curEmptyRow, 6, g4);


                // External finish, one value per item under a shared label.
                if (_dictCheck.ContainsKey("FINIT_ESTER"))
                {
                    if (_dictCheck["FINIT_ESTER"])
                    {
                        string labelStr = FppTranslator.FppTranslatorMsg.GetValue("FINIT_ESTER", ":");
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        AddOption(curEmptyRow, 0, labelStr, g1.externalTreatment);
                        if (g2 != null)
                            AddOption(curEmptyRow, 2, labelStr, g2.externalTreatment);
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, labelStr, g3.externalTreatment);
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, labelStr, g4.externalTreatment);
                    }
                }

                // Internal finish, one value per item under a shared label.
                if (_dictCheck.ContainsKey("FINIT_INTER"))
                {
                    if (_dictCheck["FINIT_INTER"])
                    {
                        string labelStr = FppTranslator.FppTranslatorMsg.GetValue("FINIT_INTER", ":");
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        AddOption(curEmptyRow, 0, labelStr, g1.internalTreatment);
                        if (g2 != null)
                            AddOption(curEmptyRow, 2, labelStr, g2.internalTreatment);
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, labelStr, g3.internalTreatment);
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, labelStr, g4.internalTreatment);
                    }
                }

                // Accessory colours, taken from each item's fitTreatment.
                if (_dictCheck.ContainsKey("COLORI_ACC"))
                {
                    if (_dictCheck["COLORI_ACC"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string labelStr = FppTranslator.FppTranslatorMsg.GetValue("COLORI_ACC", ":");
                        AddOption(curEmptyRow, 0, labelStr, g1.fitTreatment);
                        if (g2 != null)
                            AddOption(curEmptyRow, 2, labelStr, g2.fitTreatment);
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, labelStr, g3.fitTreatment);
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, labelStr, g4.fitTreatment);
                    }
                }

                // Lists each item's glass codes, adding the treatment name in brackets when it is
                // not empty.
                if (_dictCheck.ContainsKey("VETRI"))
                {
                    if (_dictCheck["VETRI"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string tempStr = "";
                        // Keys are code plus treatment name (or just the code); Add throws
                        // ArgumentException on a repeated key before the string is extended, so a
                        // repeat is left out. Two glasses "A" with treatment "T" produce "A(T) "
                        // once. The dictionary is cleared for each item, so repeats are filtered
                        // only within one item.
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        for (int id1 = 0; id1 < g1.GLSList.Count; id1++)
                        {
                          

                            try
                            {
                                if ((g1.GLSList.ElementAt(id1).treatment).name != "")
                                {
                                    dict.Add(g1.GLSList.ElementAt(id1).code + (g1.GLSList.ElementAt(id1).treatment).name.ToString(), 
                                             g1.GLSList.ElementAt(id1).code + "(" + (g1.GLSList.ElementAt(id1).treatment).name.ToString() + ") " );
                                    tempStr = tempStr + g1.GLSList.ElementAt(id1).code + "(" + (g1.GLSList.ElementAt(id1).treatment).name.ToString() + ") ";
                                }
                                else
                                {
                                    dict.Add(g1.GLSList.ElementAt(id1).code ,
                                             g1.GLSList.ElementAt(id1).code );
                                    tempStr = tempStr + g1.GLSList.ElementAt(id1).code + " ";
                                }
                            }
                            catch (ArgumentException)
                            {
                                Console.WriteLine("An element with Key = \"txt\" already exists.");
                            }
                        }
                        // The string ends with a trailing space, and it is empty when the item has
                        // no glasses.
                        AddOption(curEmptyRow, 0, FppTranslator.FppTranslatorMsg.GetValue("VETRI", ":"), tempStr);


                        if (g2 != null)
                        {
                            tempStr = "";
                            // Cleared so codes seen on the previous item do not hide this item's
                            // codes.
                            dict.Clear();
                            for (int ig2 = 0; ig2 < g2.GLSList.Count; ig2++)
                            {
                                try
                                {
                                    if ((g2.GLSList.ElementAt(ig2).treatment).name != "")
                                    {
                                        dict.Add(g2.GLSList.ElementAt(ig2).code + (g2.GLSList.ElementAt(ig2).treatment).name.ToString(),
                                                 g2.GLSList.ElementAt(ig2).code + "(" + (g2.GLSList.ElementAt(ig2).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g2.GLSList.ElementAt(ig2).code + "(" + (g2.GLSList.ElementAt(ig2).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g2.GLSList.ElementAt(ig2).code,
                                                 g2.GLSList.ElementAt(ig2).code);
                                        tempStr = tempStr + g2.GLSList.ElementAt(ig2).code + " ";
                                    }
                                }
                                //Catch any exception that may occur and write error log file
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }


                            }
                            AddOption(curEmptyRow, 2, FppTranslator.FppTranslatorMsg.GetValue("VETRI", ":"), tempStr);
                        }

                        if (g3 != null)
                        {
                            tempStr = "";
                            // Cleared so codes seen on earlier items of the band do not hide this
                            // item's codes.
                            dict.Clear();
                            for (int ig3 = 0; ig3 < g3.GLSList.Count; ig3++)
                            {
                                try
                                {
                                    if ((g3.GLSList.ElementAt(ig3).treatment).name != "")
                                    {
                                        dict.Add(g3.GLSList.ElementAt(ig3).code + (g3.GLSList.ElementAt(ig3).treatment).name.ToString(),
                                                 g3.GLSList.ElementAt(ig3).code + "(" + (g3.GLSList.ElementAt(ig3).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g3.GLSList.ElementAt(ig3).code + "(" + (g3.GLSList.ElementAt(ig3).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g3.GLSList.ElementAt(ig3).code,
                                                 g3.GLSList.ElementAt(ig3).code);
                                        tempStr = tempStr + g3.GLSList.ElementAt(ig3).code + " ";
                                    }
                                }
                                //Catch any exception that may occur and write error log file
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }
                            }
                            AddOption(curEmptyRow, 4, FppTranslator.FppTranslatorMsg.GetValue("VETRI", ":"), tempStr);
                        }

                        if (g4 != null)
                        {
                            tempStr = "";
                            // Cleared so codes seen on earlier items of the band do not hide this
                            // item's codes.
                            dict.Clear();
                            for (int ig4 = 0; ig4 < g4.GLSList.Count; ig4++)
                            {
                                try
                                {
                                    if ((g4.GLSList.ElementAt(ig4).treatment).name != "")
                                    {
                                        dict.Add(g4.GLSList.ElementAt(ig4).code + (g4.GLSList.ElementAt(ig4).treatment).name.ToString(),
                                                 g4.GLSList.ElementAt(ig4).code + "(" + (g4.GLSList.ElementAt(ig4).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g4.GLSList.ElementAt(ig4).code + "(" + (g4.GLSList.ElementAt(ig4).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g4.GLSList.ElementAt(ig4).code,
                                                 g4.GLSList.ElementAt(ig4).code);
                                        tempStr = tempStr + g4.GLSList.ElementAt(ig4).code + " ";
                                    }
                                }
                                //Catch any exception that may occur and write error log file
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }
                            }
                            AddOption(curEmptyRow, 6, FppTranslator.FppTranslatorMsg.GetValue("VETRI", ":"), tempStr);
                        }
                    }
                }

                // Same listing as the glass row, built from each item's panel list with the same
                // per-item filtering of repeated code and treatment pairs.
                if (_dictCheck.ContainsKey("PANNELLI_2"))
                {
                    if (_dictCheck["PANNELLI_2"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string tempStr = "";
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        for (int id1 = 0; id1 < g1.PANList.Count; id1++)
                        {
                            try
                            {
                                if ((g1.PANList.ElementAt(id1).treatment).name != "")
                                {
                                    dict.Add(g1.PANList.ElementAt(id1).code + (g1.PANList.ElementAt(id1).treatment).name.ToString(),
                                             g1.PANList.ElementAt(id1).code + "(" + (g1.PANList.ElementAt(id1).treatment).name.ToString() + ") ");
                                    tempStr = tempStr + g1.PANList.ElementAt(id1).code + "(" + (g1.PANList.ElementAt(id1).treatment).name.ToString() + ") ";
                                }
                                else
                                {
                                    dict.Add(g1.PANList.ElementAt(id1).code,
                                             g1.PANList.ElementAt(id1).code);
                                    tempStr = tempStr + g1.PANList.ElementAt(id1).code + " ";
                                }
                            }
                            catch (ArgumentException)
                            {
                                Console.WriteLine("An element with Key = \"txt\" already exists.");
                            }
                        }
                        AddOption(curEmptyRow, 0, FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", ""), tempStr);


                        if (g2 != null)
                        {
                            tempStr = "";
                            // Cleared so panel codes seen on the first item do not hide this
                            // item's codes.
                            dict.Clear();
                            for (int i31 = 0; i31 < g2.PANList.Count; i31++)
                            {
                                try
                                {
                                    if ((g2.PANList.ElementAt(i31).treatment).name != "")
                                    {
                                        dict.Add(g2.PANList.ElementAt(i31).code + (g2.PANList.ElementAt(i31).treatment).name.ToString(),
                                                 g2.PANList.ElementAt(i31).code + "(" + (g2.PANList.ElementAt(i31).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g2.PANList.ElementAt(i31).code + "(" + (g2.PANList.ElementAt(i31).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g2.PANList.ElementAt(i31).code,
                                                 g2.PANList.ElementAt(i31).code);
                                        tempStr = tempStr + g2.PANList.ElementAt(i31).code + " ";
                                    }
                                }
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }

                            }
                            AddOption(curEmptyRow, 2, FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", ""), tempStr);
                        }

                        if (g3 != null)
                        {
                            tempStr = "";
                            // Cleared so panel codes seen on earlier items do not hide this item's
                            // codes.
                            dict.Clear();
                            for (int i32 = 0; i32 < g3.PANList.Count; i32++)
                            {
                                try
                                {
                                    if ((g3.PANList.ElementAt(i32).treatment).name != "")
                                    {
                                        dict.Add(g3.PANList.ElementAt(i32).code + (g3.PANList.ElementAt(i32).treatment).name.ToString(),
                                                 g3.PANList.ElementAt(i32).code + "(" + (g3.PANList.ElementAt(i32).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g3.PANList.ElementAt(i32).code + "(" + (g3.PANList.ElementAt(i32).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g3.PANList.ElementAt(i32).code,
                                                 g3.PANList.ElementAt(i32).code);
                                        tempStr = tempStr + g3.PANList.ElementAt(i32).code + " ";
                                    }
                                }
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }

                            }
                            AddOption(curEmptyRow, 4, FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", ""), tempStr);
                        }

                        if (g4 != null)
                        {
                            tempStr = "";
                            // Cleared so panel codes seen on earlier items do not hide this item's
                            // codes.
                            dict.Clear();
                            for (int i34 = 0; i34 < g4.PANList.Count; i34++)
                            {
                                try
                                {
                                    if ((g4.PANList.ElementAt(i34).treatment).name != "")
                                    {
                                        dict.Add(g4.PANList.ElementAt(i34).code + (g4.PANList.ElementAt(i34).treatment).name.ToString(),
                                                 g4.PANList.ElementAt(i34).code + "(" + (g4.PANList.ElementAt(i34).treatment).name.ToString() + ") ");
                                        tempStr = tempStr + g4.PANList.ElementAt(i34).code + "(" + (g4.PANList.ElementAt(i34).treatment).name.ToString() + ") ";
                                    }
                                    else
                                    {
                                        dict.Add(g4.PANList.ElementAt(i34).code,
                                                 g4.PANList.ElementAt(i34).code);
                                        tempStr = tempStr + g4.PANList.ElementAt(i34).code + " ";
                                    }
                                }
                                catch (ArgumentException)
                                {
                                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                                }

                            }
                            AddOption(curEmptyRow, 6, FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", ""), tempStr);
                        }
                    }
                }

                // The location row shows each item's location field.
                if (_dictCheck.ContainsKey("ID_UBICAZIONE"))
                {
                    if (_dictCheck["ID_UBICAZIONE"])
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;

                        string labelStr = FppTranslator.FppTranslatorMsg.GetValue("ID_UBICAZIONE", ":");

                        AddOption(curEmptyRow, 0, labelStr, g1.location);
                        if (g2 != null)
                            AddOption(curEmptyRow, 2, labelStr, g2.location);
                        if (g3 != null)
                            AddOption(curEmptyRow, 4, labelStr, g3.location);
                        if (g4 != null)
                            AddOption(curEmptyRow, 6, labelStr, g4.location);
                    }
                }

                // Barcodes appear only when the field is visible and the current job is an order
                // (JobIsOrder == 1); otherwise no row is inserted.
                if (_dictCheck.ContainsKey("CODICE_3"))
                {
                    if (_dictCheck["CODICE_3"] && (CurrentJob.JobIsOrder == 1))
                    {
                        this.Rows.Insert(base.Rows.Count - 1);
                        curEmptyRow++;
                        try
                        {
                            // Each item is wrapped on its own, so an ArgumentException for one
                            // barcode does not stop the others in the band.
                            AddOptionBarCode(curEmptyRow, 0, FppTranslator.FppTranslatorMsg.GetValue("CODICE_3", ""), g1.BarCode, g1.item);
                        }
                        catch (ArgumentException)
                        {
                            Console.WriteLine("An element with Key = \"txt\" already exists.");
                        }

                        if (g2 != null)
                        {
                            try
                            {
                                AddOptionBarCode(curEmptyRow, 2, FppTranslator.FppTranslatorMsg.GetValue("CODICE_3", ""), g2.BarCode, g2.item);
                            }
                            catch (ArgumentException)
                            {
                                Console.WriteLine("An element with Key = \"txt\" already exists.");
                            }
                        }
                        if (g3 != null)
                        {
                            try
                            {
                                AddOptionBarCode(curEmptyRow, 4, FppTranslator.FppTranslatorMsg.GetValue("CODICE_3", ""), g3.BarCode, g3.item);
                            }
                            catch (ArgumentException)
                            {
                                Console.WriteLine("An element with Key = \"txt\" already exists.");
                            }
                        }
                        if (g4 != null)
                        {
                            try
                            {
                                AddOptionBarCode(curEmptyRow, 6, FppTranslator.FppTranslatorMsg.GetValue("CODICE_3", ""), g4.BarCode, g4.item);
                            }
                            catch (ArgumentException)
                            {
                                Console.WriteLine("An element with Key = \"txt\" already exists.");
                            }
                        }
                    }
                }

                // Measures the first band, header included: the table is added to the body only so
                // CalcSize can run at PAGE_W and is removed straight away. A measured 80.6 becomes
                // (int)80.6 + 1 = 81.
                if (i == 0)
                {
                    doc.Body.Children.Add(this);
                    C1.C1Preview.SizeD tmpmisrc = this.CalcSize(PAGE_W, Unit.Auto);
                    rowH1 = (int)tmpmisrc.Height + 1;
                    doc.Body.Children.Remove(this);
                }
                else if (i == _itemInRow)
                {
                    // After the second band the full height minus rowH1 gives that band's height:
                    // 140.2 measured with rowH1 81 gives 140 − 81 = 59.
                    doc.Body.Children.Add(this);
                    rowH0 = (int)this.CalcSize(PAGE_W, Unit.Auto).Height - rowH1;
                    doc.Body.Children.Remove(this);
                }


                // Only from the second band on, by which point rowH0 has been measured.
                if (totRow > 1)
                {
                    int h1 = Template.Default(doc).BodyHeightFirstPage;

                    // On the first page the current height plus one more band is compared with the
                    // first-page body: rowH1 81, rowH0 59 and band 3 give 59 × 2 + 81 + 59 = 258,
                    // which breaks if the first-page body is 250. The header with the page break
                    // goes on the next band.
                    if (((rowH0 * (totRow - 1)) + rowH1 + rowH0 > h1) && (_currPage == 1))
                    {
                        needToBreak = true;
                        _currPage++;
                        // Called only when leaving the first page, once _currPage has reached 2.
                        Template.Default(doc).RenderDefaultPage();
                    }
                    else
                    {
                        // Later pages use the default page body height, which can differ from the
                        // first-page height.
                        int h = Template.Default(doc).BodyHeightDefaultPage;

                        // On later pages, rowOffset + 1 groups of height rowH0 are compared with
                        // the default body height.
                        if ((rowH0 * (rowOffset + 1) > h) && (_currPage > 1))
                        {
                            // For example, with rowH0 59 and a body of 260, four bands already
                            // placed give 59 × 5 = 295 > 260, so the next band starts a new page.
                            needToBreak = true;
                            _currPage++;
                        }
                    }
                }
            }

            // A 5-high spacer row keeps the totals apart from the last band.
            this.Rows.Insert(base.Rows.Count - 1);
            curEmptyRow++;
            base.Rows[curEmptyRow].Height = 5;
            this.Rows.Insert(base.Rows.Count - 1);
            curEmptyRow++;
            // The totals block starts at column 2 and AddTot spans it over three columns; it reads
            // the fields filled by every AddQtySizeRow call above.
            AddTot(curEmptyRow, 2);
            // Runs once per header but sets the same value each time; with no items the list is
            // empty and TitleMessage keeps its previous value.
            for (int idx = 0; idx < rowBreakHeader.Count; idx++)
                TitleMessage = string.Format("{0}-{1} {2}", FppTranslator.FppTranslatorMsg.GetValue("LISTA_VOCI_3", ""), totQtyItemsInJob, FppTranslator.FppTranslatorMsg.GetValue("PEZZI_2", ""));
        }


        /// <summary>
        /// Inserisce la sezione del titolo di pagina, com'è trascritto nella tabella table.axt
        /// </summary>
        /// <param name="rowIndex">Indice di riga dove inserire la sezione</param>
        private void InsertSectionPageHeaderTitle(int rowIndex, bool mustBreakPage)
        {
            // Inserts two rows at rowIndex: the shaded title row and a spacer 1 high below it, so
            // callers must advance their row counter by 2. The bold bottom border is set before
            // the spacer goes in, so it belongs to the title row.
            this.Rows.Insert(rowIndex);
            if (mustBreakPage)
                this.Rows[rowIndex].PageBreakBehavior = PageBreakBehaviorEnum.Before;
            for (int idx = 0; idx < TOT_COLS; idx++)
            {
                base.Cells[rowIndex, idx].CellStyle.Borders.Bottom = C1.C1Preview.LineDef.DefaultBold;
            }
            this.Rows.Insert(rowIndex + 1);
            this.Rows[rowIndex].Style.BackColor = FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor;
            base.Rows[rowIndex + 1].Height = 1;
            // The title cell spans every current column, so it fits the seven-column and
            // eight-column layouts alike.
            base.Cells[rowIndex, 0].SpanCols = this.Cols.Count;
            base.Rows[rowIndex].Height = FppUtilities.FppUtility.RepStyle.RowSectionTitleHeight;
            base.Cells[rowIndex, 0].Style.BackColor = FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor;
            // Side borders in the background colour set the shaded band 3 pixels wider on each
            // side.
            base.Cells[rowIndex, 0].CellStyle.Borders.Left = new LineDef("3pix", FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor);
            base.Cells[rowIndex, 0].CellStyle.Borders.Right = new LineDef("3pix", FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor);
            base.Cells[rowIndex, 0].CellStyle.Padding.Right = 1;
            base.Cells[rowIndex, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
            base.Cells[rowIndex, 0].Style.TextAlignVert = AlignVertEnum.Center;
            base.Cells[rowIndex, 0].Style.Font = FppUtilities.FppUtility.RepStyle.SectionHeaderFontTitle;
        }

        /// <summary>
        /// Writes the header row for one item: a translated prefix and the item number in bold at
        /// font size + 2 in the label column, and the description on a shaded background in the
        /// value column.
        /// </summary>
        private void AddHeaderItem(int row, int col, DataSources.JobItemInfo jobItemInfo)
        {
            base.Cells[row, col].Style.Font = FppUtilities.FontCache.GetFontObject(FppUtilities.FppUtility.RepStyle.RepFontName, _currentRegularFontSize + 2, System.Drawing.FontStyle.Bold);
            base.Cells[row, col].Text = FppTranslator.FppTranslatorMsg.GetValue("VOCE_2", " ") + jobItemInfo.item.ToString();
            base.Cells[row, col].CellStyle.Spacing.Left = 1;
            // Column 6 is the last pair in four-item bands, so no separator is drawn at the
            // table's right edge.
            if (col != 6)
                base.Cells[row, col + 1].Style.Borders.Right = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
            base.Cells[row, col + 1].CellStyle.BackColor = FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor;

            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(base.Cells[row, col + 1], jobItemInfo.description, false, _currentRegularFontSize, 0.5);
        }

        /// <summary>
        /// Puts a label in the even column and its value in the odd column beside it, with a
        /// separator on the right except after column 6.
        /// </summary>
        private void AddOption(int row, int col, string label, string value)
        {
            FppUtilities.FppUtility.RepStyle.SetCellStyle(base.Cells[row, col], label, true, false, _currentRegularFontSize);
            FppUtilities.FppUtility.RepStyle.SetCellStyle(base.Cells[row, col + 1], value, true, false, _currentRegularFontSize);

            if (col != 6)
                base.Cells[row, col + 1].Style.Borders.Right = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
        }

        /// <summary>
        /// Like AddOption, but SetCellBarCode fills the value cell from the code, the item id and
        /// the job's order flag, and a dashed bottom border is added.
        /// </summary>
        private void AddOptionBarCode(int row, int col, string label, string Code, int id)
        {
            FppUtilities.FppUtility.RepStyle.SetCellStyle(base.Cells[row, col], label, true, false, _currentRegularFontSize);
            FppUtilities.FppUtility.RepStyle.SetCellBarCode(base.Cells[row, col + 1], Code, id, CurrentJob.JobIsOrder);

            base.Cells[row, col + 1].CellStyle.Borders.Bottom = FppUtilities.FppUtility.RepStyle.GridLineDashedStyle;
            //spaziatura delle colonne a destra sulle celle
            if (col != 6)
                base.Cells[row, col + 1].Style.Borders.Right = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
        }

        /// <summary>
        /// Fills one item's quantity/size cell, spanning its label and value columns, with a
        /// four-row nested table: quantity and sizes, area, perimeter and, when ShowWeight is set,
        /// weight. Each line shows quantity × per-piece value = total; area 1.5 and quantity 2 give
        /// "2x1.5 = 3". The item is also added to the running totals, so calling this twice for one
        /// item would count it twice in AddTot.
        /// </summary>
        private void AddQtySizeRow(int row, int col, DataSources.JobItemInfo jobItemInfo)
        {
            base.Cells[row, col].SpanCols = 2;
            base.Cells[row, col].Style.BackColor = FppUtilities.FppUtility.RepStyle.SectionHeaderBackgroundColor;
            RenderTable tbcell = new RenderTable(4, 1);
            // Area and perimeter totals are always added; weight is added further down only when
            // weights are shown.
            totcommarea += (jobItemInfo.area * jobItemInfo.quantity);
            totcommperimetro += (jobItemInfo.Perimeter * jobItemInfo.quantity);

            var measureHeight = string.Empty;
            var measureWidth = string.Empty;
            // Width comes from the item's length and height from its height, formatted as inch
            // fractions under the same two conditions as elsewhere.
            if ((_isInchFraction == true) && (DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES"))
            {
                var curLength = Convert.ToDecimal(MeasurementUnits.ConvertToInches(jobItemInfo.length, 3));
                var curHeight = Convert.ToDecimal(MeasurementUnits.ConvertToInches(jobItemInfo.height, 3));

                measureWidth = MeasurementUnits.ConvertMMtoInchFract(curLength, false, (decimal)0.0625);
                measureHeight = MeasurementUnits.ConvertMMtoInchFract(curHeight, false, (decimal)0.0625);
            }
            else
            {
                measureWidth = MeasurementUnits.FormatDistance(jobItemInfo.length, true, false, -1, -1, false, false);
                measureHeight = MeasurementUnits.FormatDistance(jobItemInfo.height, true, false, -1, -1, false, false);
            }

            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(tbcell.Cells[0, 0], string.Format("{0}: {1}, {2}: {3}x{4}", FppTranslator.FppTranslatorMsg.GetValue("Quantita_ABR", ""), jobItemInfo.quantity.ToString(), FppTranslator.FppTranslatorMsg.GetValue("MISURE_LXH", ""), measureWidth, measureHeight), false, _currentRegularFontSize - 1, 0.5);

            string partialStr = string.Empty;
            string totStr = string.Empty;

            partialStr = MeasurementUnits.FormatArea(jobItemInfo.area, true, 1, 1);
            totStr = MeasurementUnits.FormatArea((jobItemInfo.area * jobItemInfo.quantity), true, 1, 1);

            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(tbcell.Cells[1, 0], string.Format("{0}{1}x{2} = {3}", FppTranslator.FppTranslatorMsg.GetValue("AREA_TOTALE", ": "), jobItemInfo.quantity, partialStr, totStr), false, _currentRegularFontSize - 1, 0.5);

            string partialStr1 = string.Empty;
            string totStr1 = string.Empty;
            // Perimeter uses the feet-and-inch fraction converter on the inch path, unlike width
            // and height, and the total is converted from perimeter × quantity rather than by
            // multiplying the formatted string.
            if ((_isInchFraction == true) && (DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES"))
            {
                var per1 = Convert.ToDecimal(MeasurementUnits.ConvertToInches(jobItemInfo.Perimeter, 3));
                var per2 = Convert.ToDecimal(MeasurementUnits.ConvertToInches(jobItemInfo.Perimeter * jobItemInfo.quantity, 3));

                partialStr1 = MeasurementUnits.ConvertInchDotToFeetAndInchFract(per1, false, (decimal)0.0625);
                totStr1 = MeasurementUnits.ConvertInchDotToFeetAndInchFract(per2, false, (decimal)0.0625);
            }
            else
            {
                partialStr1 = MeasurementUnits.FormatDistance(jobItemInfo.Perimeter, false, true, -1, -1, false, false);
                totStr1 = MeasurementUnits.FormatDistance((jobItemInfo.Perimeter * jobItemInfo.quantity), false, true, -1, -1, false, false);
            }

            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(tbcell.Cells[2, 0], string.Format("{0}{1}x{2} = {3}", FppTranslator.FppTranslatorMsg.GetValue("PERIMETRO_2", ": "), jobItemInfo.quantity, partialStr1, totStr1), false, _currentRegularFontSize - 1, 0.5);

            // Row 3 of the nested table stays empty when weights are hidden.
            if (DorraLor.Core.FPPro.FPProIni.General.ShowWeight)
            {
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(tbcell.Cells[3, 0], string.Format("{0}{1}x{2} = {3}", FppTranslator.FppTranslatorMsg.GetValue("PESO_TOTALE_2", ": "), jobItemInfo.quantity, MeasurementUnits.FormatMass(jobItemInfo.Weight, true, 1, 1), MeasurementUnits.FormatMass(jobItemInfo.Weight * jobItemInfo.quantity, true, 1, 1)), true, _currentRegularFontSize - 1, 0.5);
                totcommpeso += jobItemInfo.Weight * jobItemInfo.quantity;
            }
            base.Cells[row, col].RenderObject = tbcell;
            if (col != 6)
                base.Cells[row, col].Style.Borders.Right = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
        }

        /// <summary>
        /// Builds one item's header row and, in the row below, a picture spanning both of its
        /// columns. The picture source depends on _currImageType: a bitmap from the item, a drawing
        /// of the item's .PRN file, or the section table. NESSUNA never reaches this method because
        /// the constructor routes it to text mode.
        /// </summary>
        private void AddItem(int row, int col, DataSources.JobItemInfo jobItemInfo)
        {
            AddHeaderItem(row, col, jobItemInfo);

            base.Cells[row + 1, col].SpanCols = 2;
 
            var mustUseAltSight = false;
            // Worked out once and used both for the bitmap choice and for the drawing layers.
            mustUseAltSight = jobItemInfo.mustUseAltSight(_currentRibBtnSightIntClicked, _isPossibleSightAlt);

            switch (_currImageType)
            {
                case ImageType.BITMAP:
                    base.Cells[row + 1, col].Image = jobItemInfo.GetBitmap(mustUseAltSight);
                    break;
                case ImageType.QUOTES:
                    C1.C1Preview.RenderGraphics rgp = new C1.C1Preview.RenderGraphics();
                    // The file name is "_" plus the three-digit item number: item 7 gives
                    // "_007.PRN" inside the job's DXF folder.
                    string currentProf = "_" + string.Format("{0:D3}{1}", jobItemInfo.item, ".PRN");
                    currentProf = Path.Combine(CurrentJob.FullDxfPath, currentProf);
                    string currentLayer;
                    // The regular and alternative layer lists name the same layers, the
                    // alternative ones ending in _ALT_SIGHT.
                    if (mustUseAltSight == false)
                    {
                        currentLayer = "_MODEL,QUOTE,_PRM,LABEL,GPLABEL,_INGLE";
                    }
                    else
                    {
                        currentLayer = "_MODEL_ALT_SIGHT,QUOTE_ALT_SIGHT,_PRM_ALT_SIGHT,LABEL_ALT_SIGHT,GPLABEL_ALT_SIGHT,_INGLE_ALT_SIGHT";
                    }
                    bool isInchFraction = false;
                    if ((_isInchFraction == true) && (DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES"))
                    {
                        isInchFraction = true;
                    }

                    DxfDocument doc = new DxfDocument();
                    // Draws into the RenderGraphics at offset 10, -50 in a BMP_H square; the line
                    // width uses integer division, so a width of 7 passes 1.
                    doc.DrawDXFProfileDirectly(rgp.Graphics, 10, -50, BMP_H, BMP_H, currentProf, false, false, false, 0, currentLayer, 2, false, _currentRegularLineWidth / 5, false, false, isInchFraction, mustUseAltSight);

                    base.Cells[row + 1, col].Style.ImageAlign.KeepAspectRatio = true;
                    base.Cells[row + 1, col].CellStyle.ImageAlign.KeepAspectRatio = true;
                    base.Cells[row + 1, col].RenderObject = rgp;
                    base.Cells[row + 1, col].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
                    base.Cells[row + 1, col].Style.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;
                    break;
                case ImageType.SECTIONS:
                    base.Cells[row + 1, col].RenderObject = RenderImageSections(jobItemInfo, mustUseAltSight);
                    break;
            }
            // Row height is fixed at BMP_H for every image type, so the pictures in a band share
            // one height.
            base.Cells[row + 1, col].Style.ImageAlign.KeepAspectRatio = true;
            base.Rows[row + 1].Height = BMP_H;
            if (col != 6)
                base.Cells[row + 1, col].Style.Borders.Right = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
        }

        /// <summary>
        /// Returns a 2×2 table: the item's main drawing at [0,0], the first horizontal section file
        /// found at [1,0] and the first vertical one at [0,1]. Any exception is logged and the
        /// table is returned as far as it got, so the caller always receives an object to place.
        /// </summary>
        protected RenderObject RenderImageSections(DataSources.JobItemInfo jobItemInfo, bool mustUseAltSight)
        {
            RenderTable resImg = new RenderTable(2, 2);
            try
            {
                bool isDraftProfile = false;
                string un = "";

                // modificato x usare i layer della vista alt
                string currentLayer;
                // The layers chosen here apply only to the main drawing; the section drawings get
                // the empty string un as their layer argument.
                if (mustUseAltSight == false)
                {
                    currentLayer = "_MODEL,_PRM,_INGLE";
                }
                else
                {
                    currentLayer = "_MODEL_ALT_SIGHT,_PRM_ALT_SIGHT,_INGLE_ALT_SIGHT";
                }

                string tmpS1 = Path.Combine(new string[] { CurrentJob.FullDxfPath });
                //conto quanti file ci sono
                string tmpS2 = "_" + String.Format("{0:D3}", jobItemInfo.item) + "_SECT*_V.PRN";
                string[] files = System.IO.Directory.GetFiles(@tmpS1, tmpS2, SearchOption.AllDirectories);
                int totSect = files.Length; //numero dei file

                tmpS2 = "_" + String.Format("{0:D3}", jobItemInfo.item) + "_SECT*_H.PRN";
                files = System.IO.Directory.GetFiles(@tmpS1, tmpS2, SearchOption.AllDirectories);
                int totSect1 = files.Length; //numero dei file

                int spr = 1;
                int spc = 1;
                // Integer division: font size 9 gives 3.
                int fsize = _currentRegularFontSize / 3;

                // Cell [0,0] is MEAS_MAIN_SEC_DRAW square, and the vertical section beside it is
                // later drawn at that row's height.
                resImg.Cols[0].Width = MEAS_MAIN_SEC_DRAW; //mm
                resImg.Rows[0].Height = MEAS_MAIN_SEC_DRAW;//mm

                C1.C1Preview.RenderGraphics rgp = new C1.C1Preview.RenderGraphics();

                string curPath = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", jobItemInfo.item, ".PRN"));
                DxfDocument doc = new DxfDocument();
                // Drawn into a 10 × 10 box at offset 10, -10, with the line width again divided by
                // 5 as an integer.
                doc.DrawDXFProfileDirectly(rgp.Graphics, 10, -10, 10, 10, curPath, false, false, false, 0, currentLayer, 0.3, false, _currentRegularLineWidth / 5, false, false, false, mustUseAltSight);

                resImg.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                resImg.Cells[0, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
                resImg.Cells[0, 0].RenderObject = rgp;
                resImg.Cells[0, 0].Style.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;
                resImg.Cells[0, 0].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
                resImg.Cells[0, 0].SpanCols = spc;
                resImg.Cells[0, 0].SpanRows = spr;

                //now let's start with section
                System.IO.DirectoryInfo dir2 = new System.IO.DirectoryInfo(CurrentJob.FullDxfPath);
                int curIndexSV = 0;
                int curIndexSH = 0;

                bool doInsertSectionsH = false;
                bool doInsertSectionsV = false;

                // Scans the job's DXF folder, not its subfolders, in GetFiles order and stops as
                // soon as one horizontal and one vertical section have been placed; files that
                // match later are ignored.
                foreach (System.IO.FileInfo c in dir2.GetFiles())
                {
                    //check if contains specli file
                    if (doInsertSectionsH && doInsertSectionsV)
                        break;

                    string curName = "";

                    if (mustUseAltSight == false)
                        curName = "_" + string.Format("{0:D3}{1}", jobItemInfo.item, "_SECT");
                    else
                        curName = "_" + string.Format("{0:D3}{1}", jobItemInfo.item, "_SECT");


                    // Only files whose name contains "_" plus the three-digit item number and
                    // "_SECT" are considered, e.g. "_007_SECT" for item 7.
                    if (c.Name.Contains(curName.ToString()))
                    {
                        // horizontal sections
                        if (c.Name.Contains("_H") && c.Name.Contains("PRN") && !c.Name.Contains("LEVEL") && !doInsertSectionsH)
                        {
                            //nuova riga per SECTION
                            C1.C1Preview.RenderGraphics renImgSec = new C1.C1Preview.RenderGraphics();
                            // The second row is set only when a horizontal section exists, and the
                            // section is drawn at column 0's width (60) by this row's height (35).
                            resImg.Rows[1].Height = MEAS_SECOND_SEC_DRAW;
                            int curWSec1 = (int)(resImg.Cols[0].Width.Value);          
                            int curHSec1 = (int)(resImg.Rows[1].Height.Value);
                            DxfDocument doc12 = new DxfDocument();                           
                            doc12.DrawDXFProfileDirectly(renImgSec.Graphics, 0, 0, curWSec1, curHSec1, c.FullName, false, false, false, 0, un, fsize, isDraftProfile, _currentRegularLineWidth, true, false, false, false);
                            resImg.Cells[1, 0].Style.ImageAlign.BestFit = true;
                            resImg.Cells[1, 0].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
                            resImg.Cells[1, 0].RenderObject = renImgSec;
                            resImg.Cells[1, 0].SpanCols = spc;
                            curIndexSV += 1;
                            doInsertSectionsH = true;
                        }
                        //Vertical
                        if (c.Name.Contains("_V") && c.Name.Contains("PRN") && !c.Name.Contains("LEVEL") && !doInsertSectionsV)
                        {
                            resImg.Cols[1].Width = MEAS_SECOND_SEC_DRAW;
                            C1.C1Preview.RenderGraphics renImgSec = new C1.C1Preview.RenderGraphics();
                            int curWSec1 = (int)(resImg.Cols[1].Width.Value);
                            int curHSec1 = (int)(resImg.Rows[0].Height.Value);

                            DxfDocument doc1 = new DxfDocument();                           
                            doc1.DrawDXFProfileDirectly(renImgSec.Graphics, 200, 0, curWSec1, curHSec1, c.FullName, false, false, false, 0, un, fsize, isDraftProfile, _currentRegularLineWidth, true, false, false, false);
                            resImg.Cells[0, 1].Style.ImageAlign.BestFit = true;
                            resImg.Cells[0, 1].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
                            resImg.Cells[0, 1].SpanRows = spr;

                            resImg.Cells[0, 1].RenderObject = renImgSec;
                            curIndexSH += 1;
                            doInsertSectionsV = true;
                        }
                    }
                }
            }

            //Catch any exception that may occur and write error log file
            catch (Exception ex)
            {
                // Logged, not rethrown, so directory or drawing errors leave the sections table
                // partly filled.
                LogUtils.WriteLogException("(RenderManufacturingCompact) RenderImage - " + ex.Message);
            }
            return resImg;
        }

        /// <summary>
        /// Builds the totals block from the fields summed by AddQtySizeRow: a bold title across
        /// both columns, then rows for area, perimeter and, when ShowWeight is set, weight. It sits
        /// in base cell [row, col], spanning three columns with a border on all sides.
        /// </summary>
        private void AddTot(int row, int col)
        {
            RenderTable rcell = new RenderTable(4, 2);
            // The nested table gets no cell borders of its own; the outer cell's border frames it.
            rcell.CellStyle.Borders.All = null;
            rcell.Cols[0].Width = 150;
            rcell.Cols[1].Width = 150;
            rcell.Cells[0, 0].SpanCols = 2;
            rcell.Cells[0, 0].CellStyle.Borders.Bottom = C1.C1Preview.LineDef.DefaultBold;
            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[0, 0], FppTranslator.FppTranslatorMsg.GetValue("TOTALI", ""), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Center, _currentRegularFontSize, true);


            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[1, 0], FppTranslator.FppTranslatorMsg.GetValue("AREA\t", ""), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, false);

            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[2, 0], FppTranslator.FppTranslatorMsg.GetValue("PERIMETRO", ""), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, true);
            if (DorraLor.Core.FPPro.FPProIni.General.ShowWeight)
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[3, 0], FppTranslator.FppTranslatorMsg.GetValue("PESO", ""), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, false);

            string at1 = string.Empty;
            string wt1 = string.Empty;
            // The perimeter total uses the same feet-and-inch fraction path as the per-item
            // perimeter lines; area is always formatted by FormatArea.
            if (_isInchFraction == true && DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES")
            {
                var tmp0 = Convert.ToDecimal(MeasurementUnits.ConvertToInches(totcommperimetro, 3));
                at1 = MeasurementUnits.ConvertInchDotToFeetAndInchFract(tmp0, false, (decimal)0.0625);
            }
            else
            {

                at1 = MeasurementUnits.FormatDistance(totcommperimetro, false, true, -1, -1, false, false);
            }

            wt1 = MeasurementUnits.FormatArea(totcommarea, true, 2, 1);
            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[1, 1], wt1, false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, false);
            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[2, 1], at1, false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, true);
            // Uses the same ShowWeight check as AddQtySizeRow, so the label and value appear
            // together and totcommpeso is zero whenever they are hidden.
            if (DorraLor.Core.FPPro.FPProIni.General.ShowWeight)
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rcell.Cells[3, 1], MeasurementUnits.FormatMass(totcommpeso, true, 2, 1), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize, false);

            base.Cells[row, col].RenderObject = rcell;
            // Spanning three columns from column 2 takes the block across the middle of the grid.
            base.Cells[row, col].SpanCols = 3;
            base.Cells[row, col].CellStyle.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            base.Cells[row, col].CellStyle.Borders.All = LineDef.Default;
        }

        #region Methods Functions
        #endregion


        #region Events Handler
        #endregion






    }
}
