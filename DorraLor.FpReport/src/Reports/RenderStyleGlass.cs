/*
 * Builds a print table listing the glass panes of one job item, with totals, size details and
 * drawings. The constructor first keeps only panes of this item whose class may print and merges
 * equal panes into totals. It then groups them by code and treatment, and also by class when class
 * grouping is on. Each group gets a totals block, one row per rectangular pane, and a drawing with
 * details per irregular pane. Page breaks are handled by hand: a running height total is checked
 * by CheckSpace before each block, and the "page i of n" header titles are written only after
 * every row exists.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using DorraLor.FpReport.Reports;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The constructor does all the work. An instance is either fully built, or, when the job item
    /// has no printable glass, left with only its five empty base rows.
    /// </summary>
    public class RenderStyleGlass : RenderTable
    {

        /// <summary>
        /// Column count of the table; full-width rows span all of these columns.
        /// </summary>
        private const int TOT_COLS = 12;
        /// <summary>
        /// Set only after the constructor's early return, so it stays null when there is no glass;
        /// TablePageHeader reads it.
        /// </summary>
        private JobItemInfo _jobItemInfo;
        private int _currentRegularFontSize;
        /// <summary>
        /// Row indexes that hold a page header. Row 0 comes first, each page break adds one, and
        /// the constructor's last loop writes every one's title.
        /// </summary>
        private List<int> lstCellsPgHeaderRowIndex = new List<int>();
        /// <summary>
        /// Page count, starting at 1 and raised each time an index is added to
        /// lstCellsPgHeaderRowIndex, so it equals that list's length when the titles are written.
        /// </summary>
        int totPgs = 1;
        /// <summary>
        /// Height used on the current page, compared with the template body height. Callers add
        /// each block's figure after inserting it, and a page break resets it to the section header
        /// height.
        /// </summary>
        private double _currTotRepPrintedHeight;
        /// <summary>
        /// Supplies the class-grouping and per-unit checkboxes read throughout, and the button that
        /// CheckIfClassIsPrintable reveals.
        /// </summary>
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Class print settings loaded once; a class missing from this list counts as printable.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;

        public RenderStyleGlass(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, MainMenuExp mainMenuExp)
            : base(5, TOT_COLS)
        {
            // The job's glass list is replaced by a copy sorted by ous, then code. Every later
            // loop over CurrentJob.GlsItems, including the per-row listings, walks it in this
            // order.
            CurrentJob.GlsItems = CurrentJob.GlsItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();

            _mainMenuExp = mainMenuExp;

            // Must be loaded before the merge loop, since CheckIfClassIsPrintable searches it.
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();

            // Will hold one entry per distinct pane: series, code, item, treatment name, length
            // and height, plus class when grouping by class. Each entry's area, perimeter and
            // quantity are totals over all matching panes.
            List<FPProGlsItemData> lstGlsUniqueFiltered = new List<FPProGlsItemData>();
            int totCount = 0;

            foreach (FPProGlsItemData GlassItem in CurrentJob.GlsItems)
            {
                string profileClassName = GlassItem.classType;

                // The class check runs before the item filter, so panes of other job items also
                // pass through CheckIfClassIsPrintable and its calls on the main menu.
                if (CheckIfClassIsPrintable(profileClassName))
                {
                    if (GlassItem.item != jobItemInfo.ID) continue;

                    FPProGlsItemData glasProfile;
                    // With class grouping on, panes that differ only in class stay separate
                    // entries; otherwise they merge.
                    if (_mainMenuExp.chkPrintGlsByClass.IsChecked == true)
                    {
                        glasProfile = lstGlsUniqueFiltered.Find(x => x.series == GlassItem.series && x.code == GlassItem.code && x.code == GlassItem.code &&
                            x.item == GlassItem.item && x.treatment.name == GlassItem.treatment.name && x.length == GlassItem.length &&
                            x.height == GlassItem.height && x.classType == GlassItem.classType);
                    }
                    else
                    {
                        glasProfile = lstGlsUniqueFiltered.Find(x => x.series == GlassItem.series && x.code == GlassItem.code && x.code == GlassItem.code &&
                            x.item == GlassItem.item && x.treatment.name == GlassItem.treatment.name && x.length == GlassItem.length &&
                            x.height == GlassItem.height);
                    }
                    // Find returns the default value when nothing matches, which is recognised
                    // here by a null series and code.
                    if (glasProfile.series == null && glasProfile.code == null)
                    {
                        // A new key starts its totals from this pane. The pane is added, taken
                        // back off the end, updated and added again, so the stored value carries
                        // area and perimeter multiplied by quantity. For example, area 2,
                        // perimeter 6 and quantity 3 give an entry with area 6, perimeter 18 and
                        // quantity 3.
                        lstGlsUniqueFiltered.Add(GlassItem);

                        var glasProfileLast = lstGlsUniqueFiltered.Last();
                        lstGlsUniqueFiltered.Remove(glasProfileLast);
                        glasProfileLast.area = (GlassItem.area * GlassItem.quantity);

                        glasProfileLast.perimeter = GlassItem.perimeter * GlassItem.quantity;
                        glasProfileLast.quantity = GlassItem.quantity;
                        lstGlsUniqueFiltered.Add(glasProfileLast);
                    }
                    else
                    {
                        // A repeated key adds this pane's share. Continuing the example, a second
                        // pane with area 2, perimeter 6 and quantity 1 brings the entry to area 8,
                        // perimeter 24 and quantity 4. Removing and re-adding moves the entry to
                        // the end of the list.
                        lstGlsUniqueFiltered.Remove(glasProfile);
                        glasProfile.area = glasProfile.area + GlassItem.area * GlassItem.quantity;
                        glasProfile.perimeter = glasProfile.perimeter + GlassItem.perimeter * GlassItem.quantity;
                        glasProfile.quantity = glasProfile.quantity + GlassItem.quantity;
                        lstGlsUniqueFiltered.Add(glasProfile);
                    }
                }


            }

            // With no printable glass for this item, nothing else is built and _jobItemInfo stays
            // unset.
            if (lstGlsUniqueFiltered.Count == 0) return;

            _jobItemInfo = jobItemInfo;
            // Every text cell below uses this font size from the manufacturing list settings.
            _currentRegularFontSize = ConfigurationSettings.ManufacturingListSettings.DefaultFontSize;
            // Row 0 becomes the first page header; its text is written by the final loop, once the
            // page count is known.
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);



            // FIT CELL TO TEXT
            CellStyle.ImageAlign.StretchHorz = true;

            // FIT HEIGHT
            CellStyle.ImageAlign.StretchVert = true;

            CellStyle.ImageAlign.BestFit = true;
            CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

            lstCellsPgHeaderRowIndex.Add(0);   // add header page row index

            // Row 2 carries the item header block. TablePageHeader needs _jobItemInfo and the font
            // size, which are set just above, so this call must stay after them.
            this.Cells[2, 0].SpanCols = TOT_COLS;
            this.Cells[2, 0].RenderObject = TablePageHeader();
            this.Cells[2, 0].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;

            this.Cells[3, 0].SpanCols = TOT_COLS;
            this.Cells[1, 0].SpanCols = TOT_COLS;

            // Only columns 0–6, 10 and 11 get widths; 7–9 keep the table default.
            this.Cols[0].Width = 15;
            this.Cols[1].Width = 40;
            this.Cols[2].Width = 15;
            this.Cols[3].Width = 10;

            this.Cols[4].Width = 20;
            this.Cols[5].Width = 1;
            this.Cols[6].Width = 1;

            this.Cols[10].Width = 25;
            this.Cols[11].Width = 10;
            this.Cols[7].CellStyle.Padding.Left = 1;
            this.Cols[0].CellStyle.Padding.Left = 1;

            // dwRows holds the index of the last row written, and each block inserts at ++dwRows.
            // With five base rows it starts at 3, so the first insert lands at 4, ahead of the
            // last base row.
            int dwRows = this.Rows.Count - 2;
            this.Rows.Insert(++dwRows);

            // Panes are grouped by glass code and treatment name, and by class when class printing
            // is on. Each group prints one totals block, taking its description from the group's
            // first entry.
            var glsGroup = lstGlsUniqueFiltered.GroupBy(FPProGlsItemData => new {
                FPProGlsItemData.code,
                trt = FPProGlsItemData.treatment.name,
                cls = _mainMenuExp.chkPrintGlsByClass.IsChecked == true ? FPProGlsItemData.classType : null
            });

            // The page budget is the template's body height; the printed height starts at one
            // section header.
            int defaultBodyHeight = Template.Default(this.Renderer.C1PrintDocument).BodyHeightDefaultPage;
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

            // Header row inserted cause I CANNOT HAVE space between a row and a page. Then empty the variable
            if ((defaultBodyHeight - _currTotRepPrintedHeight) < 50)
            {
                // The extra header goes on the row just inserted, and dwRows jumps two ahead, the
                // same step CheckSpace takes after a break.
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, dwRows, true);
                lstCellsPgHeaderRowIndex.Add(dwRows);   // add header page row index
                dwRows = dwRows + 2;

                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;

                // On the renderer's first report page, the budget is read again from the template.
                if (this.Renderer.CurrentRepPageNumber == 1)
                {
                    defaultBodyHeight = Template.Default(this.Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            foreach (var gls in glsGroup)
            {
                // The first entry supplies the code, series, item, treatment and class that the
                // totals block and both row filters below compare against.
                var item = gls.First();

                if (_mainMenuExp.chkPrintGlsByClass.IsChecked == true)
                {
                    // Each block follows one pattern: CheckSpace with the block's height, insert
                    // at ++dwRows, then add the same height to _currTotRepPrintedHeight. Leaving
                    // out the check lets a block run off the page with no header. Leaving out the
                    // addition makes later breaks come too late.
                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5, doc);
                    this.Rows.Insert(++dwRows);
                    _currTotRepPrintedHeight += 5;
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;
                    // Class title row: two translated words joined by a dash, then the class name.
                    this.Cells[dwRows, 0].Text = Translator.GetValue("VETRI", "") + "-" + Translator.GetValue("CLASSE", "") + " " + item.classType;
                }

                // The totals block is counted as 20 high.
                CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 20, doc);
                this.Rows.Insert(++dwRows);

                _currTotRepPrintedHeight += 20;
                this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                bool alternRow = true;
                this.Cells[dwRows, 0].SpanCols = TOT_COLS;
                double glsArea = 0;
                double glsPerimeter = 0;
                double glsDensity = 0;
                double glsWeight = 0;
                int glsTot = 0;
                // Entries are already totals from the merge, so quantity and area are summed, not
                // multiplied again. All entries in a group share one code, so the density is the
                // same on every pass.
                foreach (var glsProf in gls)
                {
                    glsTot = glsTot + glsProf.quantity;
                    glsArea = glsArea + glsProf.area;
                    glsPerimeter = glsPerimeter + glsProf.perimeter;

                    glsDensity = ProfileCache.GetGlassDensity(glsProf.code);
                    if (glsDensity > 0)
                    {
                        // The weight is density × total area / 1000, rounded to 3 places. For
                        // example, density 2.5 and total area 6 give 0.015. The totals block
                        // is then given this value divided by 1000 again.
                        glsWeight = glsWeight + Math.Round(glsDensity * glsProf.area / 1000, 3);
                    }
                    
                }

                // Pieces from all groups add up here for the page header titles.
                totCount = totCount + glsTot;

                // The perimeter total is divided by 1000 and rounded to 4 places, so 24500 becomes
                // 24.5.
                glsPerimeter = Math.Round(glsPerimeter / 1000, 4);
                // The per-unit checkbox acts the same way throughout. When ticked, row quantities,
                // weights and the header piece count are divided by the job item quantity, and the
                // item header shows quantity 1. Here it only changes the last argument to
                // RenderProfInfo.
                if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                {
                    this.Cells[dwRows, 0].RenderObject = new RenderProfInfo(item, glsTot, glsArea, glsPerimeter, glsWeight / 1000, _currentRegularFontSize, 35, jobItemInfo.Quantity);
                }
                else
                {
                    this.Cells[dwRows, 0].RenderObject = new RenderProfInfo(item, glsTot, glsArea, glsPerimeter, glsWeight / 1000, _currentRegularFontSize, 35, 0);
                }


                // Two 5-high spacer rows follow; the second also holds the rectangular list
                // heading when the first entry has ous 0.
                CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5);
                this.Rows.Insert(++dwRows);

                _currTotRepPrintedHeight += 5;
                this.Rows[dwRows].Height = 5;
                this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5);
                this.Rows.Insert(++dwRows);

                _currTotRepPrintedHeight += 5;
                this.Rows[dwRows].Height = 5;
                this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                // The column heading is only printed when the group's first pane is rectangular.
                // The job list is sorted by ous, but the groups are keyed only on code, treatment
                // and class.
                if (item.ous == 0)
                {
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[dwRows, 0], Translator.GetValue("ID_ELENCO_VETRI_RETTANGOLARI", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);

                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5);
                    this.Rows.Insert(++dwRows);
                    _currTotRepPrintedHeight += 5;
                    this.Rows[dwRows].Height = 5;
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                    // One bold heading per value cell of the rectangular rows below, in the same
                    // six-column order.
                    RenderTable rt = new RenderTable(1, 6);

                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 0], Translator.GetValue("id", ""), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 1], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 2], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 3], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 4], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(rt.Cells[0, 5], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);

                    this.Cells[dwRows, 0].RenderObject = rt;

                }

                // SHOW ALL RECTANGULAR GLASSES
                int imgCol = 0;
                // Rows come from the unmerged job list, so each original rectangular pane gets its
                // own line. A pane must match the first entry on code, series, item, treatment
                // name, colour and description; its class must not be hidden; and with class
                // grouping on, its class must match too.
                foreach (var glsGrp in CurrentJob.GlsItems)
                {
                    if (glsGrp.code == item.code && glsGrp.series == item.series && glsGrp.item == item.item && glsGrp.treatment.name == item.treatment.name && glsGrp.treatment.color == item.treatment.color && glsGrp.treatment.description == item.treatment.description && glsGrp.ous == 0 && !IsClassHidden(glsGrp.classType) && (_mainMenuExp.chkPrintGlsByClass.IsChecked != true || glsGrp.classType == item.classType))
                    {
                        // Each row is counted as 5 high, though its height is set to 4.
                        CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5, doc);
                        this.Rows.Insert(++dwRows);
                        _currTotRepPrintedHeight += 5;
                        this.Rows[dwRows].Height = 4;
                        this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                        RenderTable rt = new RenderTable(1, 6);

                        string barCode = Utility.ConvertNewId(glsGrp.barCode);
                        Utility.RepStyle.SetCellStyle(rt.Cells[0, 0], barCode, true, alternRow, _currentRegularFontSize);
                        if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                        {
                            Utility.RepStyle.SetCellStyle(rt.Cells[0, 1], (glsGrp.quantity / _jobItemInfo.Quantity).ToString(), true, alternRow, _currentRegularFontSize);
                        }
                        else
                        {
                            Utility.RepStyle.SetCellStyle(rt.Cells[0, 1], glsGrp.quantity.ToString(), true, alternRow, _currentRegularFontSize);
                        }
                        Utility.RepStyle.SetCellStyle(rt.Cells[0, 2], MeasurementUnits.FormatDistance(glsGrp.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(glsGrp.height, true, false, -1, -1, false, false), true, alternRow, _currentRegularFontSize);
                        Utility.RepStyle.SetCellStyle(rt.Cells[0, 3], MeasurementUnits.FormatDistance(glsGrp.perimeter, false, true, 1, -1, false, true), true, alternRow, _currentRegularFontSize);
                        // The area cell shows the pane's own area, while the weight below uses
                        // area times quantity.
                        Utility.RepStyle.SetCellStyle(rt.Cells[0, 4], MeasurementUnits.FormatArea(glsGrp.area, true, 1, 1), true, alternRow, _currentRegularFontSize);

                        // Weight is density × area × quantity / 1000, rounded to 3 places, then
                        // divided by 1000 again for display. Density 2.5, area 2 and quantity 3
                        // give 0.015, shown as 0.000015. With the per-unit checkbox and item
                        // quantity 3, it is shown as 0.000005. A density of 0 or less leaves the
                        // weight at 0.
                        var density = ProfileCache.GetGlassDensity(glsGrp.code);
                        double weight = 0;
                        if (density > 0)
                        {
                            weight = Math.Round(density * (glsGrp.area * glsGrp.quantity) / 1000, 3);
                        }
                        if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                        {
                            Utility.RepStyle.SetCellStyle(rt.Cells[0, 5], MeasurementUnits.FormatMass((weight / _jobItemInfo.Quantity) / 1000, true, 1, 1), true, alternRow, _currentRegularFontSize);
                        }
                        else
                        {
                            Utility.RepStyle.SetCellStyle(rt.Cells[0, 5], MeasurementUnits.FormatMass(weight / 1000, true, 1, 1), true, alternRow, _currentRegularFontSize);
                        }
                        this.Cells[dwRows, 0].RenderObject = rt;
                        this.Cells[dwRows, imgCol].Style.ImageAlign.KeepAspectRatio = true;

                        // Row shading flips on each line and restarts from true for every group.
                        alternRow = !alternRow;
                    }
                }

                // SHOW ALL IRREGULAR GLASSES
                bool alternRow2 = false;
                // Irregular panes use the same match as the rectangular list, but with ous other
                // than 0. They are collected first, so their heading is printed only when at least
                // one exists.
                var glsIrr = new List<FPProGlsItemData>();
                foreach (var glsIrrItem in CurrentJob.GlsItems)
                {
                    if (glsIrrItem.code == item.code && glsIrrItem.series == item.series && glsIrrItem.item == item.item && glsIrrItem.item == item.item && glsIrrItem.treatment.name == item.treatment.name && glsIrrItem.treatment.color == item.treatment.color && glsIrrItem.treatment.description == item.treatment.description)
                    {
                        if (glsIrrItem.ous != 0 && !IsClassHidden(glsIrrItem.classType) && (_mainMenuExp.chkPrintGlsByClass.IsChecked != true || glsIrrItem.classType == item.classType))
                        {
                            glsIrr.Add(glsIrrItem);

                        }
                    }
                }

                CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5, doc);
                this.Rows.Insert(++dwRows);
                this.Rows[dwRows].Height = 5;
                this.Cells[dwRows, 0].SpanCols = TOT_COLS;
                _currTotRepPrintedHeight += 5;
                alternRow2 = false;
                if (glsIrr.Count > 0)
                {
                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5, doc);
                    this.Rows.Insert(++dwRows);
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight += 5;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[dwRows, 0], Translator.GetValue("ID_ELENCO_VETRI_FUORI_SQUADRO", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);
                }

                alternRow2 = true;
                int j = 1;
                int rowNo = 2;
                // j is 1 and rowNo is 2, so each irregular pane gets its own row holding a
                // two-cell table: the drawing on the left, the details on the right.
                for (int i = 0; i < glsIrr.Count; i = i + j)
                {
                    FPProGlsItemData glsItemRect = new FPProGlsItemData();
                    if (j > 0 && i < glsIrr.Count)
                    {
                        glsItemRect = glsIrr[i];
                    }
                    // Counted as 76 high, while the row itself is set to 60.
                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 76, doc);
                    this.Rows.Insert(++dwRows);
                    _currTotRepPrintedHeight += 76;
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;
                    this.Rows[dwRows].Height = 60;

                    RenderTable rt = new RenderTable(1, (rowNo * j));

                    string dxfPath = "";
                    // A pane with no barcode still takes its row and counted height but stays
                    // empty, since the drawing path is built from the barcode.
                    if (j > 0 && glsItemRect.barCode != null)
                    {
                        // The drawing file is named from the raw barcode plus .prn in the job's
                        // DXF folder; the id shown in the details goes through ConvertNewId
                        // instead.
                        dxfPath = Path.Combine(CurrentJob.FullDxfPath, glsItemRect.barCode) + ".prn";

                        rt.Rows[0].Height = 50;
                        var ri2 = new RenderGraphics();
                        
                        // The drawing is fitted into half the report width and the 50-high first
                        // row.
                        new DxfDocument().DrawDXFProfileDirectly(ri2.Graphics, 0, 0, Utility.RepWidth / rowNo, (int)rt.Rows[0].Height.Value, dxfPath, true, false, false, 0, "", 2, false);
                        rt.Cells[0, 0].RenderObject = ri2;

                        // Six label lines, each with its value in column 1. Shading alternates
                        // line by line, starting from alternRow2, which is always true at this
                        // point.
                        RenderTable rtTxt = new RenderTable(6, 1);
                        
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[0, 0], Translator.GetValue("id", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alternRow2);
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[1, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alternRow2);
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[2, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alternRow2);
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[3, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alternRow2);
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[4, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alternRow2);
                        Utility.RepStyle.SetBoldCellStyle(rtTxt.Cells[5, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alternRow2);


                        string barCode = Utility.ConvertNewId(glsItemRect.barCode);
                        Utility.RepStyle.SetCellStyle(rtTxt.Cells[0, 1], barCode, true, alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                        {
                            Utility.RepStyle.SetCellStyle(rtTxt.Cells[1, 1], (glsItemRect.quantity / _jobItemInfo.Quantity).ToString(), true, !alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        }
                        else
                        {
                            Utility.RepStyle.SetCellStyle(rtTxt.Cells[1, 1], glsItemRect.quantity.ToString(), true, !alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        }
                        Utility.RepStyle.SetCellStyle(rtTxt.Cells[2, 1], MeasurementUnits.FormatDistance(glsItemRect.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(glsItemRect.height, true, false, -1, -1, false, false), true, alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        Utility.RepStyle.SetCellStyle(rtTxt.Cells[3, 1], MeasurementUnits.FormatDistance(glsItemRect.perimeter, false, true, 1, -1, false, true), true, !alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        Utility.RepStyle.SetCellStyle(rtTxt.Cells[4, 1], MeasurementUnits.FormatArea(glsItemRect.area, true, 1, 1), true , alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                        // Same weight rule and display division as in the rectangular rows.
                        var density = ProfileCache.GetGlassDensity(glsItemRect.code);
                        double weight = 0;
                        if (density > 0)
                        {
                            weight = Math.Round(density * (glsItemRect.area * glsItemRect.quantity) / 1000, 3);
                        }
                        if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                        {
                            Utility.RepStyle.SetCellStyle(rtTxt.Cells[5, 1], MeasurementUnits.FormatMass((weight / _jobItemInfo.Quantity) / 1000, true, 1, 1), true, !alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        }
                        else
                        {
                            Utility.RepStyle.SetCellStyle(rtTxt.Cells[5, 1], MeasurementUnits.FormatMass(weight / 1000, true, 1, 1), true, !alternRow2, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                        }
                        rt.Cells[0, 1].RenderObject = rtTxt;

                        // The detail table sits in the right-hand cell, framed by a border.
                        rt.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

                        this.Cells[dwRows, 0].RenderObject = rt;
                    }

                }

                // Two bordered 5-high rows close the irregular list.
                if (glsIrr.Count > 0)
                {
                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5);
                    this.Rows.Insert(++dwRows);
                    this.Rows[dwRows].Height = 5;
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                    this.Cells[dwRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;

                    CheckSpace(ref defaultBodyHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref dwRows, 5);
                    this.Rows.Insert(++dwRows);
                    this.Rows[dwRows].Height = 5;
                    this.Cells[dwRows, 0].SpanCols = TOT_COLS;

                    this.Cells[dwRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;
                }

            }

            // Titles are written last, because totPgs is final only once every row is placed. Each
            // header shows its position and the total, so three header rows read 1, 2 and 3 of 3.
            // With the per-unit checkbox, 12 pieces and item quantity 3 show as 4.
            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {
                if (_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
                {
                    this.Cells[lstCellsPgHeaderRowIndex[i], 0].Text = string.Format("{0} ( {1} {2} {3} )", Translator.GetValue("MATERIALI_PER_TIPOLOGIA", "") + "-" +
                        Translator.GetValue("NUMERO_PEZZI", "") + (totCount / jobItemInfo.Quantity), i + 1, Translator.GetValue("di", ""), this.totPgs);
                }
                else
                {
                    this.Cells[lstCellsPgHeaderRowIndex[i], 0].Text = string.Format("{0} ( {1} {2} {3} )", Translator.GetValue("MATERIALI_PER_TIPOLOGIA", "") + "-" +
                        Translator.GetValue("NUMERO_PEZZI", "") + (totCount), i + 1, Translator.GetValue("di", ""), this.totPgs);
                }

            }


        }



        /// <summary>
        /// This builds the item header block: the logo spans the first nine rows of column 0,
        /// label/value pairs sit in columns 1–2, and row 9 holds the barcode and notes.
        /// </summary>
        private RenderTable TablePageHeader()
        {
            // Ten rows by eight columns: column 0 is 45 wide for the logo, columns 1–6 are 20, and
            // column 7 is 30.
            RenderTable ri = new RenderTable(10, 8);


            ri.Cols[0].Width = 45;
            ri.Cols[7].Width = 30;

            // Logo aziendale
            ri.Cells[0, 0].Image = _jobItemInfo.GetBitmap();
            ri.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
            ri.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Center;
            ri.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Center;

            ri.Cells[0, 0].CellStyle.TextAlignVert = AlignVertEnum.Center;
            ri.Cells[0, 0].CellStyle.TextAlignHorz = AlignHorzEnum.Center;

            for (int i = 1; i < 7; i++)
            {
                ri.Cols[i].Width = 20;
            }

            // Rows 0 and 2–8 are fixed at 3.7. Row 1, the description, keeps the default height.
            for (int i = 0; i < 9; i++)
            {
                if (i != 1)
                {
                    ri.Rows[i].Height = 3.7;
                }
            }

            // The logo cell covers rows 0–8. In rows 1–8, the value cell spans columns 2–7. Row 0
            // keeps separate cells in columns 3–7 for type, size and area.
            ri.Cells[0, 0].SpanRows = 9;
            for (int i = 1; i < 9; i++)
            {
                ri.Cells[i, 2].SpanCols = 6;
            }
            // TrimEnd drops any trailing colon from the translated label.
            Utility.RepStyle.SetBoldCellStyle(ri.Cells[0, 1], Translator.GetValue("VOCE_2", "").TrimEnd(':'), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[0, 2], _jobItemInfo.ID.ToString(), true , false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[0, 3], Translator.GetValue("TIPO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[0, 4], _jobItemInfo.Label, true , false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[0, 5], Translator.GetValue("MISURE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[0, 6], String.Format("{0} x {1}", MeasurementUnits.FormatDistance(_jobItemInfo.Length, true, false, -1, -1, false, false), MeasurementUnits.FormatDistance(_jobItemInfo.Height, true, false, -1, -1, false, false)), true , false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[0, 7], String.Format("{0} = {1}", Translator.GetValue("AREA", ""), MeasurementUnits.FormatArea(_jobItemInfo.Area, true, 2, 3)), true , false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[1, 1], Translator.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[1, 2], _jobItemInfo.Description, true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[2, 1], Translator.GetValue("QUANTITA", ""), true, _currentRegularFontSize);
            // With the per-unit checkbox, the header shows quantity 1 to match the divided figures
            // in the glass rows.
            if(_mainMenuExp.chkGlsSeparateFromItemLstOne.IsChecked == true)
            {
                Utility.RepStyle.SetCellStyle(ri.Cells[2, 2], 1.ToString() , true, false, _currentRegularFontSize);
            }
            else
            {
                Utility.RepStyle.SetCellStyle(ri.Cells[2, 2], _jobItemInfo.Quantity.ToString(), true, false, _currentRegularFontSize);
            }

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[3, 1], Translator.GetValue("SERIE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[4, 2], _jobItemInfo.ExternalTreatment + " " + _jobItemInfo.InternalTreatment, true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[5, 1], Translator.GetValue("ACCESSORIO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[6, 1], Translator.GetValue("VETRO_2", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[7, 1], Translator.GetValue("PANNELLO_2", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[7, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(ri.Cells[8, 1], Translator.GetValue("VARIABILI", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[8, 2], _jobItemInfo.GetFilteredVars(), true, false, _currentRegularFontSize);

            // Row 9 holds the item barcode under the logo, with the notes label and text beside
            // it.
            Utility.RepStyle.SetCellBarCode(ri.Cells[9, 0], _jobItemInfo.BarCode, _jobItemInfo.ID);
            ri.Cells[9, 0].Style.TextAlignVert = AlignVertEnum.Center;
            ri.Cells[9, 0].Style.TextAlignHorz = AlignHorzEnum.Center;

            ri.Cells[9, 2].SpanCols = 6;
            Utility.RepStyle.SetBoldCellStyle(ri.Cells[9, 1], Translator.GetValue("NOTE", ""), false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(ri.Cells[9, 2], _jobItemInfo.Note, false, false, _currentRegularFontSize);
            ri.Cells[9, 4].SpanCols = 4;

            return ri;

        }


        /// <summary>
        /// Puts the job item's DXF image, from GetDxf(null), in a report-wide column with its
        /// aspect ratio kept.
        /// </summary>
        RenderTable StyleRender()
        {
            RenderTable ri = new RenderTable(1, 1);
            ri.Cols[1].Width = Utility.RepWidth;
            var myImg = new RenderImage(_jobItemInfo.GetDxf(null));
            ri.Cells[0, 1].RenderObject = myImg;
            ri.Cells[0, 1].Style.ImageAlign.KeepAspectRatio = true;
            return ri;
        }

        /// <summary>
        /// First calls ListPrintableClasses on the main menu with the class name. A class absent
        /// from _lstPrintableClass, or one marked printable, passes. A listed class whose
        /// IsPrintable is not true fails and makes btnUnOptCuttingLst visible. Only the merge loop
        /// uses this; the row listings call IsClassHidden, which makes no calls on the main menu.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            _mainMenuExp.ListPrintableClasses(profileClassName);

            var grp = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            if (grp == null || grp.IsPrintable == true)
            {
                return true;
            }

            _mainMenuExp.btnUnOptCuttingLst.Visibility = Visibility.Visible;
            return false;
        }

        /// <summary>
        /// The opposite answer over the same list: true only for a listed class whose IsPrintable
        /// is not true, so an unlisted class is shown.
        /// </summary>
        private bool IsClassHidden(string profileClassName)
        {
            var grp = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            return grp != null && grp.IsPrintable != true;
        }

        /// <summary>
        /// Starts a new page when fewer than space units remain. The row after currRows becomes a
        /// section header, the renderer's page number goes up, the row is recorded for a title, and
        /// currRows moves one past it. With currRows 10, the header lands at 11, currRows becomes
        /// 12, and the caller's next insert goes to 13. The check runs once, so a block taller than
        /// a fresh page still goes in after one header.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 36, C1.C1Preview.C1PrintDocument doc = null)
        {
            if ((defaultTempHeight - _currTotRepPrintedHeight) < space)
            {
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, ++currRows, true);
                Renderer.IncrementRepCurrentPageNumber();

                lstCellsPgHeaderRowIndex.Add(currRows);   // add header page row index
                ++currRows;
                // After a break, the new page counts only its header as used.
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;

                // On the renderer's first report page, the page budget is taken again from the
                // template.
                if (this.Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(this.Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }




    }
}
