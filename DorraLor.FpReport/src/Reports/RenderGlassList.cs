/*
 * Builds a paged glass list as a C1Preview table, inserting rows one at a time from the current
 * job's glass items. The constructor sets up seven columns and a title row. It then either renders
 * one list and appends the table to the document body, or renders only the items of one class.
 * Both paths merge equal items and group them. Each group gets a summary, its rectangular rows,
 * and then a drawing with details for each out-of-square piece. A running printed height lets
 * CheckSpace decide when to insert a page header row, and UpdateReportTitle fills every recorded
 * header row with page and piece counts at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using C1.C1Preview;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Drawing;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Reports.Drawings;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A RenderTable that is itself the report body. Every title, spacer, summary and item row is
    /// inserted straight into its Rows, and most rows carry a nested table or a caption in their
    /// first cell, spanning all columns. The row cursor, the printed height and the list of header
    /// rows are threaded through the private methods, so the order of calls matters.
    /// </summary>
    public class RenderGlassList: RenderTable
    {
        #region Private data members

        /// <summary>
        /// Column count of the outer table. Most full-width caption, spacer and nested-table rows
        /// set SpanCols to this value.
        /// </summary>
        private const int TOT_COLS = 7;

        private List<JobItemInfo> _jobItems;

        /// <summary>
        /// Height used on the current page so far, in the same units as row heights and the
        /// template body height. Each inserted row adds its height here, and every page break
        /// resets it to the section header height. CheckSpace and RenderGlassListTitles subtract it
        /// from the body height to find the space left.
        /// </summary>
        private double _currTotRepPrintedHeight = 0;

        /// <summary>
        /// Target document. The main constructor replaces it with its argument, so only the
        /// parameterless constructor keeps this fresh instance.
        /// </summary>
        C1.C1Preview.C1PrintDocument _doc = new C1.C1Preview.C1PrintDocument();

        /// <summary>
        /// Options window whose check boxes choose the rendering path, the merge key, the column
        /// set and how angles are shown. IsChecked.Value is read directly, so each check box must
        /// hold true or false, not null.
        /// </summary>
        DorraLor.FpReport.Wpf.CC.MainMenuExp _mainMenuExp;

        /// <summary>
        /// Print-class settings loaded once in the constructor. CheckIfClassIsPrintable searches
        /// them for every glass item before merging.
        /// </summary>
        List<DorraLor.FpPro.Dal_m.BL.GruppiStampaInfo> _lstPrintableClass;

        /// <summary>
        /// Font size passed to every styled cell. It is read once from
        /// UnOptCuttingListSettings.DefaultFontSize when the report is built.
        /// </summary>
        int _currentRegularFontSize = 0;

        #endregion

        /// <summary>
        /// Removes every backslash, slash, colon, asterisk, question mark, angle bracket and pipe
        /// and keeps all other characters, so "A/B:C" becomes "ABC". Regex.Replace throws on a null
        /// input.
        /// </summary>
        public string PurgeExtraCharInFitting(String codeToClean)
        {
            return Regex.Replace(codeToClean, @"[\\/:*?><|\\\\]", string.Empty);
        }

        #region Constructors

        public RenderGlassList()
        {
        }

        /// <summary>
        /// Renders the whole report during construction, so the table is complete once the
        /// constructor returns. mainMenuExp must be non-null because its controls are read at once.
        /// The column widths add up to 3600, with the four middle columns at 700 each. Row 0 is
        /// styled as the first page's title, and the printed height starts at that header's height
        /// so the first page break is measured from it.
        /// </summary>
        public RenderGlassList(C1.C1Preview.C1PrintDocument doc, List<JobItemInfo> jobItems, DorraLor.FpReport.Wpf.CC.MainMenuExp mainMenuExp, string ClassType)
            : base(1, TOT_COLS)
        {
            _currentRegularFontSize = DorraLor.FpReport.ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;

            _mainMenuExp = mainMenuExp;
            // Showing the btnUnOptCuttingLst button on the options window is a side effect of
            // building this report.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = Visibility.Visible;
            _jobItems = jobItems;
            _doc = doc;
            _lstPrintableClass = DorraLor.FpPro.Dal_m.GruppiStampa.GetAllPrintableClass();

            this.Width = Utility.RepWidth;

            this.Cols[0].Width = 200;
            this.Cols[1].Width = 400;
            this.Cols[2].Width = 700;
            this.Cols[3].Width = 700;
            this.Cols[4].Width = 700;
            this.Cols[5].Width = 700;
            this.Cols[6].Width = 200;

            this.Style.Padding.Top = 0;
            this.Style.Padding.Bottom = 0;

            // Row 0 becomes the first page header. Both render paths seed their header list with
            // index 0, so UpdateReportTitle later writes the caption into this row too.
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

            // With chkPrintGlsDivByClass unchecked, one list is built and this table is appended
            // to _doc.Body. Otherwise only the items of ClassType are rendered, and the
            // constructor does not append the table itself.
            if (_mainMenuExp.chkPrintGlsDivByClass.IsChecked.Value == false)
            {
                RenderLst(ClassType);

                _doc.Body.Children.Add(this);
            }
            else
            {
                RenderLstByPage(ClassType);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs the undivided list in order: the title gap, then the grouped table, then the header
        /// captions. currRow is passed to the table step as its pieces total. After that call it
        /// holds the summed quantity shown in every page header, not a row index.
        /// </summary>
        private void RenderLst(string ClassType)
        {
            // This is only a start value. RenderGlassListTable replaces it with the first-page or
            // default body height, depending on the renderer's current page number.
            var bodyHeightDefaultPage = Template.Default(_doc).BodyHeightDefaultPage;

            int currRow = 0;

            int totPgs = 1;
            // Indexes of the header rows, seeded with row 0 from the constructor. Each page break
            // appends the index of its new header row.
            var lstCells = new List<int>(); lstCells.Add(0);

            // Row cursor shared through ref by every render step. Each insert pre-increments it,
            // so after an insert it names the row just added.
            var cellRowCount = this.Rows.Count - 2;
            RenderGlassListTitles(bodyHeightDefaultPage, ref totPgs, lstCells, ref cellRowCount);
            RenderGlassListTable(bodyHeightDefaultPage, ref totPgs, lstCells, ref cellRowCount, ref currRow);

            // Runs last because the page count and the piece total are only known once every row
            // exists.
            UpdateReportTitle(totPgs, lstCells, currRow);
        }

        /// <summary>
        /// Same sequence as RenderLst, but the table step keeps only the items whose class equals
        /// ClassType. It resets the piece total and writes a class caption for each group.
        /// </summary>
        private void RenderLstByPage(string ClassType)
        {
            var bodyHeightDefaultPage = Template.Default(_doc).BodyHeightDefaultPage;

            int currRow = 0;

            int totPgs = 1;
            var lstCells = new List<int>(); lstCells.Add(0);

            var cellRowCount = this.Rows.Count - 2;
            RenderGlassListTitles(bodyHeightDefaultPage, ref totPgs, lstCells, ref cellRowCount);
            RenderGlassListTableDivbyPage(bodyHeightDefaultPage, ref totPgs, lstCells, ref cellRowCount, ClassType, ref currRow);

            UpdateReportTitle(totPgs, lstCells, currRow);
        }

        /// <summary>
        /// Writes the same caption into each recorded header row, changing only the page number.
        /// Example: headers at rows 0 and 57, totPgs 2 and 12 pieces. Row 0 reads the translated
        /// list title, a dash, the pieces text followed by 12, then "( 1", the text for key "di",
        /// and "2 )"; row 57 reads the same with 2 as its page. The page number comes from the list
        /// position, so the list must stay in insertion order.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            for (var cnt = 0; cnt < lstCellsPgHeaderRowIndex.Count; cnt++)
            {
                this.Cells[lstCellsPgHeaderRowIndex[cnt], 0].Text = String.Format("{0} ( {1} {2} {3} )",
                        Translator.GetValue("DISTINTA_VETRI_2", "") + " - " + Translator.GetValue("NUMERO_PEZZI", "") + totPieces,
                        cnt + 1,
                        Translator.GetValue("di", ""),
                        totPgs);
            }
        }

        /// <summary>
        /// Adds the gap between the title and the list. It inserts one row, breaks the page when
        /// less than 50 of body height is left, then adds a 4-high spacer. Example: body height 250
        /// with 210 printed leaves 40, so a header row is styled and recorded, the cursor moves two
        /// rows on and totPgs grows by one. defaultTempHeight is passed by value, so a height set
        /// here stays local, and this break does not advance Renderer's page number.
        /// </summary>
        private void RenderGlassListTitles(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows)
        {
            this.Rows.Insert(++currRows);
            if (defaultTempHeight - _currTotRepPrintedHeight < 50)
            {
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                if (Renderer.CurrentRepPageNumber == 1) //prossima pagina
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            this.Rows.Insert(++currRows);
            this.Rows[currRows].Height = 4;
            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4;
        }

        /// <summary>
        /// Puts a small three-cell table into the given outer cell: the glass outline from
        /// DrawingUtils.DrawGlassTemplate in the middle and one angle on each side. With
        /// chkManualMachine checked, each angle prints as 90 minus its value, so an angSx of 30
        /// shows as 60. Otherwise the raw angle is shown. setBackColor tints the drawing and both
        /// angle cells together.
        /// </summary>
        private void RenderGlass(int cellRow, int cellCol, double angSx, double angDx, bool bottomBorderDashed, bool setBackColor, double[] Values, int Vertix, int Ous)
        {
            var angGlassTable = new RenderTable(1, 3);
            angGlassTable.Style.Borders.All = null;
            angGlassTable.Cols[0].Width = 8;
            angGlassTable.Cols[1].Width = 10;
            angGlassTable.Cols[2].Width = 8;


            var grGlass = new RenderGraphics();

            DrawingUtils.DrawGlassTemplate(grGlass.Graphics, angSx, angDx, 1,3, Values, Vertix, Ous);


            angGlassTable.Cells[0, 1].RenderObject = grGlass;
            if (setBackColor) angGlassTable.Cells[0, 1].RenderObject.Style.BackColor = Utility.RepStyle.SectionHeaderBackgroundColor;
            angGlassTable.Cells[0, 1].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;
      
            if(_mainMenuExp.chkManualMachine.IsChecked.Value)
            {
                Utility.RepStyle.SetCellStyle(angGlassTable.Cells[0, 0], (90- angSx).ToString(), true, setBackColor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(angGlassTable.Cells[0, 2], (90- angDx).ToString(), true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                Utility.RepStyle.SetCellStyle(angGlassTable.Cells[0, 0], angSx.ToString(), true, setBackColor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(angGlassTable.Cells[0, 2], angDx.ToString(), true, setBackColor, _currentRegularFontSize);
            }
            // The left angle is right-aligned with a padding of 1, so it sits next to the drawing
            // rather than at the outer edge.
            angGlassTable.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
            angGlassTable.Cells[0, 0].CellStyle.Padding.Right = 1;
            this.Cells[cellRow, cellCol].RenderObject = angGlassTable;

        }

        /// <summary>
        /// Builds the undivided list in two passes. The first pass merges equal glass items into
        /// lstGlassItems, weighting area and perimeter by quantity. The second groups them and
        /// writes, for each group, an optional class caption, a RenderProfInfo summary, the
        /// rectangular rows, and one drawing row per out-of-square piece. Every row goes through
        /// CheckSpace first, which may insert a page header, and then adds its height to
        /// _currTotRepPrintedHeight. totPieces grows by each group's quantity and is not reset
        /// here.
        /// </summary>
        private void RenderGlassListTable(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totPieces)
        {

            #region filtraggio

            // Sorting by ous and then by code puts rectangular items, with ous 0, ahead of the
            // others. The sorted list is written back to CurrentJob.GlsItems, so the job's own
            // order changes too.
            CurrentJob.GlsItems = CurrentJob.GlsItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();
            var lstGlassItems = new List<FPProGlsItemData>();
            foreach (var GlassItem in CurrentJob.GlsItems)
            {

                var classType = GlassItem.classType;

                // Items of a class marked not printable are dropped before merging, so they add to
                // no total, row or piece count.
                if (!CheckIfClassIsPrintable(classType))
                    continue;

                FPProGlsItemData glassItemFound;

                // The merge key depends on the options. In by-class mode it adds classType.
                // Otherwise, unless chkPrintGlsNotLabel is checked, it adds ItemLabel. With that
                // box checked, only series, code, length, height and treatment name must match.
                // Items whose keys differ stay as separate entries and later produce separate
                // rows.
                if (this._mainMenuExp.chkPrintGlsByClass.IsChecked.Value)
                {
                    glassItemFound =
                        lstGlassItems
                        .Find(x => x.series == GlassItem.series
                            && x.code == GlassItem.code
                            && x.code == GlassItem.code
                            && x.length == GlassItem.length
                            && x.height == GlassItem.height
                            && x.classType == GlassItem.classType
                            && x.treatment.name == GlassItem.treatment.name);
                }
                else if (!this._mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                {
                    glassItemFound =
                        lstGlassItems
                        .Find(x => x.series == GlassItem.series
                            && x.code == GlassItem.code
                            && x.code == GlassItem.code
                            && x.length == GlassItem.length
                            && x.height == GlassItem.height
                            && x.treatment.name == GlassItem.treatment.name
                            && x.ItemLabel == GlassItem.ItemLabel);

                }
                else
                {
                    glassItemFound =
                        lstGlassItems.Find(x => x.series == GlassItem.series
                            && x.code == GlassItem.code
                            && x.code == GlassItem.code
                            && x.length == GlassItem.length
                            && x.height == GlassItem.height
                            && x.treatment.name == GlassItem.treatment.name);
                }

                // List.Find returns the element type's default when nothing matches, and the null
                // series and code test reads that as a new key. An item whose own series and code
                // are both null therefore never merges with an earlier one. Example: a first item
                // with area 0.5 and quantity 3 is stored with area 1.5; a later match with area
                // 0.5 and quantity 2 raises it to area 2.5 and quantity 5.
                if (glassItemFound.series == null && glassItemFound.code == null)
                {
                    // The new item is added, taken back off the end, given its quantity-weighted
                    // area and perimeter, and added again, so the stored entry holds the totals
                    // rather than the single-piece values.
                    lstGlassItems.Add(GlassItem);
                    var l = lstGlassItems.Last();
                    lstGlassItems.Remove(l);
                    l.area = GlassItem.area * GlassItem.quantity;
                    l.perimeter = GlassItem.perimeter * GlassItem.quantity;
                    l.quantity = GlassItem.quantity;
                    lstGlassItems.Add(l);
                }
                else
                {
                    // The matched entry is taken out, raised by this item's weighted area,
                    // weighted perimeter and quantity, and stored again at the end of the list.
                    // Merged entries therefore move behind entries that have not been touched
                    // since.
                    lstGlassItems.Remove(glassItemFound);
                    glassItemFound.area += GlassItem.area * GlassItem.quantity;
                    glassItemFound.perimeter += GlassItem.perimeter * GlassItem.quantity;
                    glassItemFound.quantity += GlassItem.quantity;
                    lstGlassItems.Add(glassItemFound);
                }
            }
            #endregion
            // Grouping is by code and treatment name, and by class when printing by class. Tuple
            // compares by value, so equal keys land in one group no matter which item they came from.
            var group = lstGlassItems.GroupBy(FPProGlsItemData => new Tuple<string,string,string>(FPProGlsItemData.code, FPProGlsItemData.treatment.name, this._mainMenuExp.chkPrintGlsByClass.IsChecked.Value ? FPProGlsItemData.classType : null));
            
            var printBarCode = false;

            #region Calcolo totPgs

            // The start height passed in is replaced here. It is the first-page body height while
            // the renderer is on page 0 and the default body height after that.
            if (Renderer.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage; //prima pagina
            else
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage; //successiva pagina


            // The printed height restarts from the header height, so the 4 added by the title gap
            // is not counted against this page.
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;


            // Out-of-square entries of the current group. They are collected during the row pass
            // and drawn after the group's rectangular rows, and the list is cleared at the start
            // of each group.
            var lstGlassByGroup = new List<FPProGlsItemData>();

            foreach (var FPProGlsItemDatas in group)
            {
                lstGlassByGroup.Clear();
                printBarCode = true;

                Double totGlassArea = 0;
                Double totGlassPerim = 0;
                int totGlassQnt = 0;
                Double totDensity = 0;
                Double totWeight = 0;

                // Sums the group's merged values before any row is written, because the summary
                // row comes first. Each entry adds density times area over 1000, rounded to three
                // places, but only when its density is positive. For example, density 25 and area
                // 2 add 0.05. The summary then receives totWeight divided by another 1000.
                foreach (FPProGlsItemData FPProGlsItemData in FPProGlsItemDatas)
                {
                    totGlassArea += (Double)FPProGlsItemData.area;
                    totGlassPerim += (Double)FPProGlsItemData.perimeter;
                    totGlassQnt += FPProGlsItemData.quantity;
                    // Every entry in a group shares the same code, since code is part of the
                    // grouping key. Each lookup here therefore returns the same density for the
                    // whole group.
                    totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);

                    if (totDensity > 0d)
                        totWeight += Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);
                }

                var bFirstRowGlsItems = false;

                foreach (var FPProGlsItemData in FPProGlsItemDatas)
                {
                    // The first entry of a group writes the group's header block once. Later
                    // entries only add their own rows.
                    if (!bFirstRowGlsItems)
                    {
                        bFirstRowGlsItems = true;

                        // The perimeter total is divided by 1000 and rounded to four places before
                        // it reaches the summary, so 3600 becomes 3.6. This runs once per group,
                        // inside the first-entry block.
                        totGlassPerim = Math.Round(totGlassPerim / 1000, 4);

                        if (_mainMenuExp.chkPrintGlsByClass.IsChecked.Value)
                        {
                            // By-class mode adds a 5-high caption made of the translated glass and
                            // class texts followed by this group's classType.
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            this.Rows.Insert(++currRows);
                            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                            this.Cells[currRows, 0].Text = Translator.GetValue("VETRI", "") + "-" + Translator.GetValue("CLASSE", "") + " " + FPProGlsItemData.classType;
                        }
                        // The piece total for the page headers grows by this group's summed
                        // quantity, once per group.
                        totPieces = totPieces + totGlassQnt;

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 20;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 20;
                        printBarCode = true;
                        this.Cells[currRows, 0].SpanCols = 8;


                        // The summary row uses the first entry for its descriptive fields, plus
                        // the quantity, area, perimeter and weight totals summed above.
                        this.Cells[currRows, 0].RenderObject = new RenderProfInfo(FPProGlsItemData, totGlassQnt, totGlassArea, totGlassPerim, totWeight / 1000, _currentRegularFontSize, 35);

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;


                        // RIGHE VUOTE PRIMA DEI DATI
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;


                        // The rectangular title and the column header appear only when the group's
                        // first entry has ous 0. A group whose first entry is out of square gets
                        // neither, even if it later holds rectangular entries.
                        if (FPProGlsItemData.ous == 0)
                        {
                            Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_VETRI_RETTANGOLARI", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;


                            // The column set follows chkPrintGlsNotLabel: five headers without
                            // type and item, or seven with them. The value rows below make the
                            // same choice, so their cells line up under these headers.
                            if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                            {
                                var glassInfoHeader = new RenderTable(1, 5);
                                glassInfoHeader.Rows[0].Height = 5;
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 0], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 1], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 2], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 3], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 4], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);

                                this.Cells[currRows, 0].RenderObject = glassInfoHeader;

                            }
                            else
                            {

                                var glassInfoHeader = new RenderTable(1, 7);
                                glassInfoHeader.Rows[0].Height = 5;
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 0], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 1], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 2], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 3], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 4], Translator.GetValue("TIPO_2", ""), false, _currentRegularFontSize);
                                // TrimEnd removes any trailing colons from the translated text so
                                // the header shows none.
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 5], Translator.GetValue("VOCE_2", "").TrimEnd(':'), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 6], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);

                                this.Cells[currRows, 0].RenderObject = glassInfoHeader;
                            }
                        }
                    }

                    var totCols = 1;

                    // Only rectangular entries get a value row here. Out-of-square entries are
                    // saved for the drawing section that follows the group.
                    if (FPProGlsItemData.ous == 0)
                    {
                        // RIGHE VUOTE 
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;

                        if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                        {

                            var glassInfo = new RenderTable(1, 5);

                            Utility.ConvertNewId(FPProGlsItemData.barCode);

                            // printBarCode is the row tint flag passed to every value cell. It
                            // flips after each rectangular row, so the rows stripe and each group
                            // starts tinted.
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 0], FPProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 1], MeasurementUnits.FormatDistance(FPProGlsItemData.length, true, false, -1, -1, false, false) + " x " +
                                MeasurementUnits.FormatDistance(FPProGlsItemData.height, true, false, -1, -1, false, false), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 2], MeasurementUnits.FormatDistance(FPProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 3], MeasurementUnits.FormatArea(FPProGlsItemData.area), true, printBarCode, _currentRegularFontSize);

                            // Same weight rule as the group total, applied to one entry: a
                            // positive density times area over 1000, rounded to three places,
                            // shown divided by 1000 again. A density of zero or below prints a
                            // weight of zero.
                            totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);
                            var currWeight = 0.0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 4], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize);

                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                        else
                        {
                            var glassInfo = new RenderTable(1, 7);
                            Utility.ConvertNewId(FPProGlsItemData.barCode);


                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 0], FPProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 1], MeasurementUnits.FormatDistance(FPProGlsItemData.length, true, false, -1, -1, false, false) + " x " +
                                MeasurementUnits.FormatDistance(FPProGlsItemData.height, true, false, -1, -1, false, false), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 2], MeasurementUnits.FormatDistance(FPProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 3], MeasurementUnits.FormatArea(FPProGlsItemData.area), true, printBarCode, _currentRegularFontSize);
                            // The type column shows the ItemLabel text from its sixth character
                            // on. Substring(5) throws when the label is shorter than five
                            // characters.
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 4], FPProGlsItemData.ItemLabel.ToString().Substring(5).ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 5], FPProGlsItemData.item.ToString(), true, printBarCode, _currentRegularFontSize);

                            totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);
                            var currWeight = 0.0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[1, 6], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize);

                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                        printBarCode = !printBarCode;
                    }

                    // Turns on keep-aspect image alignment for column 1 of the last inserted row,
                    // whichever block wrote that row.
                    this.Cells[currRows, totCols].Style.ImageAlign.KeepAspectRatio = true;

                    // RIGA PER DISEGNO VETRO FUORI SQUADRA
                    if (FPProGlsItemData.ous != 0)
                    {
                        lstGlassByGroup.Add(FPProGlsItemData);
                    }

                }

                // A 5-high spacer ends every group's rectangular block, even when the group had no
                // rectangular rows.
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                this.Rows.Insert(++currRows);
                this.Rows[currRows].Height = 5;
                this.Cells[currRows, 0].SpanCols = TOT_COLS;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                printBarCode = false;

                //// STAMPA VETRI FUORI SQUADRA
                if (lstGlassByGroup.Count > 0)
                {

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                    Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_VETRI_FUORI_SQUADRO", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);
                }

                // The tint flag restarts as true for the out-of-square details. Inside them it
                // alternates by detail line, not by piece.
                printBarCode = true;

                // step1 and step2 give each drawing row one piece and two cells, with the drawing
                // on the left and the details on the right. The drawing width comes out as
                // RepWidth / step2 * step1, half the report width.
                var step1 = 1;
                var step2 = 2;

                //// STAMPA VETRI FUORI SQUADRA
                for (var i = 0; i < lstGlassByGroup.Count; i = i + step1)
                {
                    // Starts from the default, so the bar code test below skips the drawing when
                    // no entry was taken.
                    FPProGlsItemData currentFpProGlsItemData = default(FPProGlsItemData);

                    if (step1 > 0)
                    {
                        if (i < lstGlassByGroup.Count)
                            currentFpProGlsItemData = lstGlassByGroup[i];
                    }

                    // Reserves 76 of height for a row whose height is 60, and adds 76 to the
                    // printed height. Each out-of-square piece therefore counts as 76 toward page
                    // fill.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 76);
                    this.Rows.Insert(++currRows);
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 76;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Rows[currRows].Height = 60;

                    var glassInfo = new RenderTable(1, step2 * step1);

                    var tmpString = "";



                    // Only entries with a bar code get a drawing and details. For the others the
                    // row is still inserted and counted but left empty. The drawing file is the
                    // bar code joined to CurrentJob.FullDxfPath with ".prn" appended, so a code of
                    // 123 reads 123.prn from that folder.
                    if (step1 > 0 && currentFpProGlsItemData.barCode != null)
                    {
                        tmpString = System.IO.Path.Combine(CurrentJob.FullDxfPath, currentFpProGlsItemData.barCode) + ".prn";

                        glassInfo.Rows[0].Height = 60;
                        var grp = new RenderGraphics();
                        var oDxfDocument = new DxfDocument();

                        // Draws into an area half the report width wide and as tall as the 60-high
                        // inner row.
                        oDxfDocument.DrawDXFProfileDirectly(grp.Graphics, 0, 0, Utility.RepWidth / step2 * step1, (int)glassInfo.Rows[0].Height.Value, tmpString, true, false, false, 0d, "", 2d, false);

                        glassInfo.Cells[0, 0].RenderObject = grp;

                        if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                        {
                            // Labels sit in column 0 and values in column 1, one detail per row.
                            // The tint flips from row to row, so each label and its value share a
                            // shade.
                            var glassInfoSec = new RenderTable(5, 1);

                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[0, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[1, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[2, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[3, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[4, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);

                            Utility.ConvertNewId(currentFpProGlsItemData.barCode);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[0, 1], currentFpProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[1, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(currentFpProGlsItemData.height, true, false, -1, -1, false, false), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[2, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[3, 1], MeasurementUnits.FormatArea(currentFpProGlsItemData.area), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            totDensity = Cache.ProfileCache.GetGlassDensity(currentFpProGlsItemData.code);
                            var currWeight = 0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * currentFpProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[4, 1], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            glassInfo.Cells[0, 1].RenderObject = glassInfoSec;
                            // A default border frames the details cell next to the drawing.
                            glassInfo.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;
                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                        else
                        {
                            var glassInfoSec = new RenderTable(7, 1);

                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[0, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[1, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[2, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[3, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[4, 0], Translator.GetValue("TIPO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[5, 0], Translator.GetValue("VOCE_2", "").TrimEnd(':'), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[6, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);


                            Utility.ConvertNewId(currentFpProGlsItemData.barCode);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[0, 1], currentFpProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[1, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(currentFpProGlsItemData.height, true, false, -1, -1, false, false), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[2, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[3, 1], MeasurementUnits.FormatArea(currentFpProGlsItemData.area), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[4, 1], currentFpProGlsItemData.ItemLabel.ToString().Substring(5).ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[5, 1], currentFpProGlsItemData.item.ToString(), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            totDensity = Cache.ProfileCache.GetGlassDensity(currentFpProGlsItemData.code);
                            var currWeight = 0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * currentFpProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[6, 1], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            totDensity = Cache.ProfileCache.GetGlassDensity(currentFpProGlsItemData.code);

                            glassInfo.Cells[0, 1].RenderObject = glassInfoSec;
                            glassInfo.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;
                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                    }
                }
                // Two bordered 5-high rows close the out-of-square block, but only for groups that
                // had any out-of-square entries.
                if (lstGlassByGroup.Count > 0)
                {

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds the list for one class. It keeps only printable items whose classType equals
        /// ClassType and always includes classType in the merge key. It groups by code and
        /// treatment name only, and resets totPieces to zero before counting. Every group gets a
        /// class caption. The tint flips after every entry. Drawing rows reserve and count 60 and
        /// hold a 50-high drawing.
        /// </summary>
        private void RenderGlassListTableDivbyPage(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, string ClassType, ref int totPieces)
        {

            #region filtraggio
            CurrentJob.GlsItems = CurrentJob.GlsItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();
            var lstGlassItems = new List<FPProGlsItemData>();
            foreach (var GlassItem in CurrentJob.GlsItems)
            {

                var classType = GlassItem.classType;

                if (!CheckIfClassIsPrintable(classType))
                    continue;

                // string.Equals is exact and case-sensitive, so "A" and "a" count as different
                // classes. An item with a null classType throws here.
                if (!classType.Equals(ClassType))
                    continue;

                FPProGlsItemData glassItemFound;

                // Without chkPrintGlsNotLabel the key also needs an equal ItemLabel. With it,
                // items that differ only by label merge into one entry.
                if (this._mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value == false)
                {
                    glassItemFound =
                        lstGlassItems
                        .Find(x => x.series == GlassItem.series
                            && x.code == GlassItem.code
                            && x.code == GlassItem.code
                            && x.length == GlassItem.length
                            && x.height == GlassItem.height
                            && x.classType == GlassItem.classType
                            && x.treatment.name == GlassItem.treatment.name
                            && x.ItemLabel == GlassItem.ItemLabel);
                }
                else
                {
                    glassItemFound =
                        lstGlassItems
                        .Find(x => x.series == GlassItem.series
                            && x.code == GlassItem.code
                            && x.code == GlassItem.code
                            && x.length == GlassItem.length
                            && x.height == GlassItem.height
                            && x.classType == GlassItem.classType
                            && x.treatment.name == GlassItem.treatment.name);
                }

                // Same merge as the undivided list. No match adds a new entry with
                // quantity-weighted area and perimeter; a match adds this item's values to the
                // existing totals.
                if (glassItemFound.series == null && glassItemFound.code == null)
                {
                    lstGlassItems.Add(GlassItem);
                    var l = lstGlassItems.Last();
                    lstGlassItems.Remove(l);
                    l.area = GlassItem.area * GlassItem.quantity;
                    l.perimeter = GlassItem.perimeter * GlassItem.quantity;
                    l.quantity = GlassItem.quantity;
                    lstGlassItems.Add(l);
                }
                else
                {
                    lstGlassItems.Remove(glassItemFound);
                    glassItemFound.area += GlassItem.area * GlassItem.quantity;
                    glassItemFound.perimeter += GlassItem.perimeter * GlassItem.quantity;
                    glassItemFound.quantity += GlassItem.quantity;
                    lstGlassItems.Add(glassItemFound);
                }
            }
            #endregion
            // The class is already fixed by the filter above, so code and treatment name are
            // enough for the grouping key.
            var group = lstGlassItems.GroupBy(FPProGlsItemData => new Tuple<string,string>(FPProGlsItemData.code, FPProGlsItemData.treatment.name));

            var printBarCode = false;

            // Reset so the page headers count only this class's pieces, whatever value the caller
            // passed in.
            totPieces = 0;

            #region Calcolo totPgs

            // The start height is chosen as in the undivided list: the first-page body height on
            // page 0, the default body height after that.
            if (Renderer.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage; //prima pagina
            else
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage; //successiva pagina


            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;


            var lstGlassByGroup = new List<FPProGlsItemData>();

            foreach (var FPProGlsItemDatas in group)
            {
                lstGlassByGroup.Clear();
                printBarCode = true;

                Double totGlassArea = 0;
                Double totGlassPerim = 0;
                int totGlassQnt = 0;
                Double totDensity = 0;
                Double totWeight = 0;

                foreach (FPProGlsItemData FPProGlsItemData in FPProGlsItemDatas)
                {
                    totGlassArea += (Double)FPProGlsItemData.area;
                    totGlassPerim += (Double)FPProGlsItemData.perimeter;
                    totGlassQnt += FPProGlsItemData.quantity;
                    totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);

                    if (totDensity > 0d)
                        totWeight += Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);
                }
                // Added here, before the group's rows are written. The undivided list adds it at
                // the group's first row instead, and the sum is the same.
                totPieces = totPieces + totGlassQnt;

                bool bFirstRowGlsItems = false;

                foreach (var FPProGlsItemData in FPProGlsItemDatas)
                {
                    if (!bFirstRowGlsItems)
                    {
                        bFirstRowGlsItems = true;

                        totGlassPerim = Math.Round(totGlassPerim / 1000, 4);

                        // The class caption is written for every group and taken from its first
                        // entry, since all entries here share ClassType.
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        this.Cells[currRows, 0].Text = Translator.GetValue("VETRI", "") + "-" + Translator.GetValue("CLASSE", "") + " " + FPProGlsItemData.classType;


                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 20;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 20;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;

                        this.Cells[currRows, 0].RenderObject = new RenderProfInfo(FPProGlsItemData, totGlassQnt, totGlassArea, totGlassPerim, totWeight / 1000, _currentRegularFontSize, 35);

                        // RIGHE VUOTE SPAZIATURA
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;

                        // RIGHE VUOTE PRIMA ELENCO VETRI
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;


                        if (FPProGlsItemData.ous == 0)
                        {
                            Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_VETRI_RETTANGOLARI", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;


                            if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                            {
                                var glassInfoHeader = new RenderTable(1, 5);
                                glassInfoHeader.Rows[0].Height = 5;
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 0], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 1], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 2], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 3], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 4], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);

                                this.Cells[currRows, 0].RenderObject = glassInfoHeader;

                            }
                            else
                            {

                                var glassInfoHeader = new RenderTable(1, 7);
                                glassInfoHeader.Rows[0].Height = 5;
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 0], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 1], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 2], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 3], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 4], Translator.GetValue("TIPO_2", ""), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 5], Translator.GetValue("VOCE_2", "").TrimEnd(':'), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(glassInfoHeader.Cells[0, 6], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);

                                this.Cells[currRows, 0].RenderObject = glassInfoHeader;
                            }
                        }
                    }

                    var totCols = 1;

                    
                    // Rectangular entries get the same five- or seven-column value row as in the
                    // undivided list. Out-of-square entries wait for the drawing section.
                    if(FPProGlsItemData.ous == 0)
                    {

                        // RIGHE VUOTE 
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;


                        if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                        {

                            var glassInfo = new RenderTable(1, 5);

                            Utility.ConvertNewId(FPProGlsItemData.barCode);

                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 0], FPProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 1], MeasurementUnits.FormatDistance(FPProGlsItemData.length, true, false, -1, -1, false, false) + " x " +
                                MeasurementUnits.FormatDistance(FPProGlsItemData.height, true, false, -1, -1, false, false), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 2], MeasurementUnits.FormatDistance(FPProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 3], MeasurementUnits.FormatArea(FPProGlsItemData.area), true, printBarCode, _currentRegularFontSize);

                            totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);
                            var currWeight = 0.0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 4], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize);

                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                        else
                        {
                            var glassInfo = new RenderTable(1, 7);
                            Utility.ConvertNewId(FPProGlsItemData.barCode);


                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 0], FPProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 1], MeasurementUnits.FormatDistance(FPProGlsItemData.length, true, false, -1, -1, false, false) + " x " +
                                MeasurementUnits.FormatDistance(FPProGlsItemData.height, true, false, -1, -1, false, false), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 2], MeasurementUnits.FormatDistance(FPProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 3], MeasurementUnits.FormatArea(FPProGlsItemData.area), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 4], FPProGlsItemData.ItemLabel.ToString().Substring(5).ToString(), true, printBarCode, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 5], FPProGlsItemData.item.ToString(), true, printBarCode, _currentRegularFontSize);

                            totDensity = Cache.ProfileCache.GetGlassDensity(FPProGlsItemData.code);
                            var currWeight = 0.0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * FPProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfo.Cells[0, 6], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize);

                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                    }

                    this.Cells[currRows, totCols].Style.ImageAlign.KeepAspectRatio = true;
                    // Here the tint flips after every entry, out-of-square ones included, so the
                    // stripes follow the whole group's order.
                    printBarCode = !printBarCode;

                    // RIGA PER DISEGNO VETRO FUORI SQUADRA
                    if (FPProGlsItemData.ous != 0)
                    {
                        lstGlassByGroup.Add(FPProGlsItemData);
                    }

                }

                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                this.Rows.Insert(++currRows);
                this.Rows[currRows].Height = 5;
                this.Cells[currRows, 0].SpanCols = TOT_COLS;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                printBarCode = false;

                //// STAMPA VETRI FUORI SQUADRA
                if (lstGlassByGroup.Count > 0)
                {

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                    Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_VETRI_FUORI_SQUADRO", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);
                }

                printBarCode = true;

                var step1 = 1;
                var step2 = 2;

                //// STAMPA VETRI FUORI SQUADRA
                for (var i = 0; i < lstGlassByGroup.Count; i = i + step1)
                {
                    FPProGlsItemData currentFpProGlsItemData = default(FPProGlsItemData);

                    if (step1 > 0)
                    {
                        if (i < lstGlassByGroup.Count)
                            currentFpProGlsItemData = lstGlassByGroup[i];
                    }

                    // Reserves and counts 60 for each drawing row. The drawing itself is 50 high
                    // inside that row.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 60);
                    this.Rows.Insert(++currRows);
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 60;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Rows[currRows].Height = 60;

                    var glassInfo = new RenderTable(1, step2 * step1);

                    var tmpString = "";



                    if (step1 > 0 && currentFpProGlsItemData.barCode != null)
                    {
                        tmpString = System.IO.Path.Combine(CurrentJob.FullDxfPath, currentFpProGlsItemData.barCode) + ".prn";

                        glassInfo.Rows[0].Height = 50;
                        var grp = new RenderGraphics();
                        var oDxfDocument = new DxfDocument();

                        oDxfDocument.DrawDXFProfileDirectly(grp.Graphics, 0, 0, Utility.RepWidth / step2 * step1, (int)glassInfo.Rows[0].Height.Value, tmpString, true, false, false, 0d, "", 2d, false);

                        glassInfo.Cells[0, 0].RenderObject = grp;

                        if (_mainMenuExp.chkPrintGlsNotLabel.IsChecked.Value)
                        {
                            var glassInfoSec = new RenderTable(5, 1);

                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[0, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[1, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[2, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[3, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[4, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);

                            Utility.ConvertNewId(currentFpProGlsItemData.barCode);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[0, 1], currentFpProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[1, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(currentFpProGlsItemData.height, true, false, -1, -1, false, false), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[2, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[3, 1], MeasurementUnits.FormatArea(currentFpProGlsItemData.area), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            totDensity = Cache.ProfileCache.GetGlassDensity(currentFpProGlsItemData.code);
                            var currWeight = 0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * currentFpProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[4, 1], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            glassInfo.Cells[0, 1].RenderObject = glassInfoSec;
                            glassInfo.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;
                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                        else
                        {
                            var glassInfoSec = new RenderTable(7, 1);

                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[0, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[1, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[2, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[3, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[4, 0], Translator.GetValue("TIPO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[5, 0], Translator.GetValue("VOCE_2", "").TrimEnd(':'), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !printBarCode);
                            Utility.RepStyle.SetBoldCellStyle(glassInfoSec.Cells[6, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, printBarCode);


                            Utility.ConvertNewId(currentFpProGlsItemData.barCode);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[0, 1], currentFpProGlsItemData.quantity.ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[1, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(currentFpProGlsItemData.height, true, false, -1, -1, false, false), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[2, 1], MeasurementUnits.FormatDistance(currentFpProGlsItemData.perimeter, false, true, 1, -1, false, true), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[3, 1], MeasurementUnits.FormatArea(currentFpProGlsItemData.area), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[4, 1], currentFpProGlsItemData.ItemLabel.ToString().Substring(5).ToString(), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[5, 1], currentFpProGlsItemData.item.ToString(), true, !printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            totDensity = Cache.ProfileCache.GetGlassDensity(currentFpProGlsItemData.code);
                            var currWeight = 0d;

                            if (totDensity > 0d)
                                currWeight = Math.Round(totDensity * currentFpProGlsItemData.area / 1000d, 3);

                            Utility.RepStyle.SetCellStyle(glassInfoSec.Cells[6, 1], MeasurementUnits.FormatMass(currWeight / 1000), true, printBarCode, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            glassInfo.Cells[0, 1].RenderObject = glassInfoSec;
                            glassInfo.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;
                            this.Cells[currRows, 0].RenderObject = glassInfo;
                        }
                    }
                }
                if (lstGlassByGroup.Count > 0)
                {

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5;
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns false only when the class appears in _lstPrintableClass with IsPrintable false.
        /// A class that is not listed still prints, and names are compared exactly. Before the
        /// lookup, ListPrintableClasses on the options window is called with the same name for
        /// every item checked.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            _mainMenuExp.ListPrintableClasses(profileClassName);
            var printableClassName = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            if (printableClassName != null && printableClassName.IsPrintable == false) return false;

            return true;
        }

        /// <summary>
        /// Page-break test run before each row insert. If the body height minus the printed height
        /// is below the space asked for, the next row becomes a header. Renderer's page number
        /// advances, that row is recorded for UpdateReportTitle, the printed height restarts at the
        /// header height and totPgs grows. Example: body 250, printed 240 and a request of 20 leave
        /// 10, so a break happens. The default request is 36.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 36)
        {
            if (defaultTempHeight - _currTotRepPrintedHeight < space)
            {
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, ++currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                // The cursor ends one past the header. Because the caller pre-increments before
                // its next insert, one row sits between the header and the new content.
                currRows = currRows + 1;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                // On moving to page 1, the caller's height switches from the first-page body
                // height to the default body height. The switch happens through ref, so later
                // checks in the caller use it.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }

        #endregion    
    }
}
