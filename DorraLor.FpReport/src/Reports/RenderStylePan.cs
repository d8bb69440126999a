/*
 * Builds a C1 print-document table that lists the panels of one job item, and does all of its work
 * in the constructor. The constructor first filters CurrentJob.PanItems down to the item's panels
 * whose class is printable, and merges matching entries into totals weighted by quantity. It then
 * groups the merged entries by code, or by code and class. Each group gets a summary row, a list
 * of rectangular panels (ous 0) and a drawing-plus-data block for each out-of-square panel. The
 * heights of added rows go into _currTotRepPrintedHeight, and CheckSpace starts a new section
 * title row when too little room is left. Title rows are only recorded during layout; their "page
 * x of y" text is written after the loop, once totPgs is final. Checkboxes on the MainMenuExp
 * switch grouping by class and switch quantities, masses and piece counts to per-unit values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using C1.C1Preview;
using System.Data;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Reports.Drawings;
using System.Windows;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A RenderTable with TOT_COLS columns whose body rows each hold a single cell spanning every
    /// column, filled with text or a nested render object.
    /// </summary>
    public class RenderStylePan : RenderTable

    {
        #region variabili da settare nel costruttore o successivamente

        /// <summary>
        /// The column count of this table, which every full-width cell spans via SpanCols.
        /// </summary>
        private const int TOT_COLS = 12;
        private DataSources.JobItemInfo _jobItemInfo;
        /// <summary>
        /// Font size for every cell; it is set from the manufacturing-list settings only after at
        /// least one panel passes the filter.
        /// </summary>
        private int _currentRegularFontSize;

        /// <summary>
        /// Row indexes of section title rows, starting with row 0. Their text is written at the
        /// end, when the total page count is known.
        /// </summary>
        private List<int> lstCellsPgHeaderRowIndex = new List<int>();
        /// <summary>
        /// Page count, starting at 1 and incremented each time a new section title row is added,
        /// either inline in the constructor or by CheckSpace.
        /// </summary>
        private int totPgs = 1;
        /// <summary>
        /// Running height printed since the last section title; compared against the template body
        /// height to decide when a new title is needed.
        /// </summary>
        private double _currTotRepPrintedHeight;
        private Wpf.CC.MainMenuExp _mainMenuExp;
        /// <summary>
        /// Class print settings, loaded before the filtering loop because CheckIfClassIsPrintable
        /// searches this list.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;

        #endregion

        /// <summary>
        /// Needs the static CurrentJob to be loaded. Passing doc, mainMenuExp and jobItemInfo is
        /// enough for the layout; the constructor reads the checkbox states from mainMenuExp
        /// directly.
        /// </summary>
        public RenderStylePan(C1PrintDocument doc, DataSources.JobItemInfo jobItemInfo, int pgNo, int totPges, Wpf.CC.MainMenuExp mainMenuExp)
            : base(5, TOT_COLS)
        {
            // Replaces the shared PanItems list with one sorted by ous, then code. The detail
            // loops below scan this list, so detail rows come out in that order.
            CurrentJob.PanItems = CurrentJob.PanItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();
            _mainMenuExp = mainMenuExp;
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();
            List<DorraLor.Core.FPPro.FPProPanItemData> lstSeparate = new List<DorraLor.Core.FPPro.FPProPanItemData>();
            int totalPezzi = 0;

            foreach (DorraLor.Core.FPPro.FPProPanItemData PanItem in CurrentJob.PanItems)
            {
                DorraLor.Core.FPPro.FPProPanItemData dataRow;
                string tempProfileClass = PanItem.classType;
                // Keeps only panels of this job item whose class is printable;
                // CheckIfClassIsPrintable may also show a menu button as a side effect.
                if (CheckIfClassIsPrintable(tempProfileClass) && PanItem.item == jobItemInfo.ID)
                {
                    // The merge key is series, code, item, length and height, plus class when
                    // panels are printed by class. Panels of equal size but different class
                    // therefore merge only when that box is unchecked.
                    if (_mainMenuExp.chkPrintPanByClass.IsChecked == true)
                        dataRow = lstSeparate.Find(x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code && x.item == PanItem.item && x.length == PanItem.length && x.height == PanItem.height && x.classType == PanItem.classType);
                    else
                        dataRow = lstSeparate.Find(x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code && x.item == PanItem.item && x.length == PanItem.length && x.height == PanItem.height);
                    // List.Find returns the default value when nothing matches, so null series and
                    // code mark a new key.
                    if (dataRow.series == null && dataRow.code == null)
                    {
                        double area = PanItem.area;
                        int quantity = PanItem.quantity;
                        // A new key is stored with area and perimeter multiplied by quantity. For
                        // example, area 0.5 and quantity 3 store area 1.5 and quantity 3. The
                        // add-then-remove of the last element gives a modifiable copy that is then
                        // re-added.
                        lstSeparate.Add(PanItem);
                        DorraLor.Core.FPPro.FPProPanItemData lastDataRow;
                        lastDataRow = lstSeparate.Last();
                        lstSeparate.Remove(lastDataRow);
                        lastDataRow.area = (PanItem.area * PanItem.quantity);
                        lastDataRow.perimeter = (PanItem.perimeter * PanItem.quantity);
                        lastDataRow.quantity = PanItem.quantity;
                        lstSeparate.Add(lastDataRow);
                    }
                    else
                    {
                        // An existing key is taken out, increased and re-added, so it moves to the
                        // end of the list. Adding area 0.5 with quantity 2 to the entry above
                        // gives area 2.5 and quantity 5.
                        lstSeparate.Remove(dataRow);
                        dataRow.area += PanItem.area * PanItem.quantity;
                        dataRow.perimeter += PanItem.perimeter * PanItem.quantity;
                        dataRow.quantity += PanItem.quantity;
                        lstSeparate.Add(dataRow);
                    }
                }
            }
            // With no matching panels the table keeps its five empty base rows, and _jobItemInfo
            // stays unset.
            if (lstSeparate.Count == 0)
                return;
            else
            {
                this._jobItemInfo = jobItemInfo;
                this._currentRegularFontSize = ConfigurationSettings.ManufacturingListSettings.DefaultFontSize;
                //--------------------------------------------------------------------------
                // header section 
                //--------------------------------------------------------------------------
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);

                // Stretched, best-fit, centred image alignment for cells that hold images
                // directly.
                this.CellStyle.ImageAlign.StretchHorz = true;
                this.CellStyle.ImageAlign.StretchVert = true;
                this.CellStyle.ImageAlign.BestFit = true;
                this.CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                // Row 0 is the first section title; its text is set in the final loop.
                this.lstCellsPgHeaderRowIndex.Add(0);
                this.Cells[2, 0].SpanCols = TOT_COLS;
                // TablePageHeader reads _jobItemInfo, so this call must stay after the assignment
                // above.
                this.Cells[2, 0].RenderObject = TablePageHeader();
                this.Cells[2, 0].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;

                this.Cells[3, 0].SpanCols = TOT_COLS;
                this.Cells[1, 0].SpanCols = TOT_COLS;


                // Fixed widths for most columns; columns 7 to 9 keep their default width. Body
                // rows span all columns anyway.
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


                // The base table has 5 rows, so currRows is 3 and the insert places a new row at
                // index 4. From here on, currRows is always the last row written.
                int currRows = (this.Rows.Count - 2);
                this.Rows.Insert(++currRows);


                // Grouping is by code, and also by class when panels are printed by class. Entries
                // with the same code but different series share one summary block, and that block
                // takes its series and class from the first entry.
                var GroupByCodes = lstSeparate.GroupBy(FPProPanItemData => _mainMenuExp.chkPrintPanByClass.IsChecked == true ? FPProPanItemData.code + "|" + FPProPanItemData.classType : FPProPanItemData.code) as IEnumerable<IGrouping<string, DorraLor.Core.FPPro.FPProPanItemData>>;

                // The available body height is read once, and the printed height starts at one
                // section header. Space is therefore counted across the whole table.
                int defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                _currTotRepPrintedHeight =  Utility.RepStyle.SectionHeaderHeight;

                foreach (IGrouping<string, DorraLor.Core.FPPro.FPProPanItemData> FPProPanItemData in GroupByCodes)
                {


                    // The group's first merged entry supplies the series, item, class and ous used
                    // for the titles and for matching detail rows. Because of the
                    // remove-and-re-add above, it is not necessarily the first panel in PanItems
                    // order.
                    DorraLor.Core.FPPro.FPProPanItemData datas = FPProPanItemData.First();
                    // This break uses a fixed 50-unit threshold. Unlike CheckSpace, it styles the
                    // current row itself as the title, advances currRows by two and does not
                    // advance the renderer's page number.
                    if (defaultTempHeight - _currTotRepPrintedHeight < 50)
                    {
                        Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                        lstCellsPgHeaderRowIndex.Add(currRows);
                        currRows += 2;
                        _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                        totPgs++;
                        // The body height is re-read only while the renderer is still on its first
                        // page.
                        if (Renderer.CurrentRepPageNumber == 1)
                        {
                            defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                        }
                    }
                    // When printing by class, each group starts with a 5-unit class title row.
                    if (_mainMenuExp.chkPrintPanByClass.IsChecked == true)
                    {
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5, doc);

                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 5;

                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        this.Cells[currRows, 0].Text = Translator.GetValue("VETRI", "") + "-" + Translator.GetValue("CLASSE", "") + " " + datas.classType;

                    }
                    // The 20-unit summary row for the group; space is checked before the row is
                    // inserted and its height counted.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20, doc);
                    this.Rows.Insert(++currRows);
                    _currTotRepPrintedHeight += 20;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;

                    bool alt = true;


                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    double perimeterTot = 0;
                    double areaTot = 0;
                    double densityTot = 0;
                    double massTot = 0;
                    int quantityTot = 0;
                    foreach (DorraLor.Core.FPPro.FPProPanItemData item in FPProPanItemData)
                    {
                        // Each entry's area already includes its quantity, so mass multiplies
                        // density by that area. For example, density 2.5 with an area total of
                        // 1.5 adds Round(2.5*1.5/1000, 3) = 0.004.
                        quantityTot += item.quantity;
                        areaTot += item.area;
                        perimeterTot += item.perimeter;
                        double density = DataSources.Cache.ProfileCache.GetPannDensity(item.code);
                        if (density > 0)
                        {
                            massTot += Math.Round(density * item.area / 1000.0, 3);
                        }
                    }
                    // Piece counts add up across all groups and are shown in every section title
                    // at the end.
                    totalPezzi = totalPezzi + quantityTot;
                    // Perimeter is summed in the stored unit and divided by 1000 with 4 decimals.
                    // For example, 2400 + 1800 gives 4.2.
                    perimeterTot = Math.Round(perimeterTot / 1000.0d, 4);
                    // The last argument is the job item's quantity when panels are listed
                    // separately from the item, and 0 otherwise. The mass is divided by 1000 again
                    // before being passed.
                    if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                        this.Cells[currRows, 0].RenderObject = new RenderProfInfo(datas, quantityTot, areaTot, perimeterTot, massTot/ 1000.0d, _currentRegularFontSize, 35, jobItemInfo.Quantity);
                    else
                        this.Cells[currRows, 0].RenderObject = new RenderProfInfo(datas, quantityTot, areaTot, perimeterTot, massTot/ 1000.0d, _currentRegularFontSize, 35, 0);

                    // A second 20-unit row follows the summary; it holds the rectangular list
                    // title when there is one.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20, doc);
                    this.Rows.Insert(++currRows);
                    _currTotRepPrintedHeight += 20;

                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;


                    // The rectangular list title and column headers appear only when the group's
                    // first entry has ous 0.
                    if (datas.ous == 0)
                    {
                        Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_PANNELLI_RETTANGOLARI", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);
                        this.Rows.Insert(++currRows);
                        // This space check and the next inserted row run before the header row;
                        // the height counter grows by 5 for that block.
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 5;

                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        // A six-column header table whose column order (id, quantity, size,
                        // perimeter, area, mass) matches the detail tables below.
                        RenderTable renderTable = new RenderTable(1, 6);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("id", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 2], Translator.GetValue("MISURE_LXH", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("PERIMETRO_2", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 4], Translator.GetValue("IDL_MQ", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 5], Translator.GetValue("PESO_TOTALE_2", ""), false, _currentRegularFontSize);
                        this.Cells[currRows, 0].RenderObject = renderTable;
                        this.Cells[currRows, 0].Style.ImageAlign.KeepAspectRatio = true;
                    }
                    alt = true;
                    int c = 0;
                    // Detail rows scan the raw PanItems list, not the merged list. Each
                    // rectangular panel prints separately, with per-piece area and perimeter.
                    foreach (DorraLor.Core.FPPro.FPProPanItemData item in CurrentJob.PanItems)
                    {
                        // Matching here uses code, series and item, plus class when panels are
                        // printed by class; otherwise panels of other classes with the same code
                        // also appear under this group.
                        if (item.code == datas.code && item.series == datas.series && item.item == datas.item && item.ous == 0 && (_mainMenuExp.chkPrintPanByClass.IsChecked != true || item.classType == datas.classType) && CheckIfClassIsPrintable(item.classType))
                        {
                            // The current row is shrunk to 4 units before the next row is
                            // inserted, so each detail row is separated by a thin row.
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5, doc);
                            _currTotRepPrintedHeight += 5;
                            this.Rows[currRows].Height = 4;
                            this.Rows.Insert(++currRows);
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;

                            RenderTable renderTable = new RenderTable(1, 6);
                            string id = Utility.ConvertNewId(item.barCode);
                            // alt alternates the row shading from one detail row to the next.
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 0], id, true, alt, _currentRegularFontSize);

                            // When listed separately from the item, the quantity shown is divided
                            // by the job item's quantity, giving the count per unit.
                            if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 1], (item.quantity / _jobItemInfo.Quantity).ToString(), true, alt, _currentRegularFontSize);
                            else
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 1], item.quantity.ToString(), true, alt, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], MeasurementUnits.FormatDistance(item.length) + " x " + MeasurementUnits.FormatDistance(item.height), true, alt, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 3], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, alt, _currentRegularFontSize);
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 4], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, alt, _currentRegularFontSize);
                            double density = DataSources.Cache.ProfileCache.GetPannDensity(item.code);

                            // Per-piece area times quantity times density, divided by 1000 and
                            // rounded to 3 places. For example, density 2.5, area 0.6 and quantity
                            // 2 give 0.003, which is shown after a further division by 1000.
                            double massa = 0.0;
                            if (density > 0)
                            {
                                massa = Math.Round(density * (item.area * item.quantity) / 1000.0, 3);
                            }
                            if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 5], MeasurementUnits.FormatMass(massa / _jobItemInfo.Quantity / 1000.0d, true, 1, 1), true, alt, _currentRegularFontSize);
                            else
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 5], MeasurementUnits.FormatMass(massa  / 1000.0d, true, 1, 1), true, alt, _currentRegularFontSize);

                            this.Cells[currRows, 0].RenderObject = renderTable;
                            this.Cells[currRows, c].Style.ImageAlign.KeepAspectRatio = true;
                            alt = !alt;
                        }
                    }

                    alt = false;
                    // Out-of-square panels (ous not 0) are matched with the same rules as the
                    // rectangular ones and collected first, so the section title is added only
                    // when there are some.
                    List<DorraLor.Core.FPPro.FPProPanItemData> lstOutOfSquare = new List<DorraLor.Core.FPPro.FPProPanItemData>();
                    foreach (DorraLor.Core.FPPro.FPProPanItemData item in CurrentJob.PanItems)
                    {
                        if (item.code == datas.code && item.series == datas.series && item.item == datas.item && item.ous != 0 && (_mainMenuExp.chkPrintPanByClass.IsChecked != true || item.classType == datas.classType) && CheckIfClassIsPrintable(item.classType))
                        {
                            lstOutOfSquare.Add(item);
                        }
                    }


                    // A 5-unit spacer row closes the rectangular list, whether or not
                    // out-of-square panels follow.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5, doc);
                    this.Rows.Insert(++currRows);
                    this.Rows[currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight += 5;
                    alt = false;
                    if (lstOutOfSquare.Count > 0)
                    {
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5, doc);
                        this.Rows.Insert(++currRows);
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        _currTotRepPrintedHeight += 5;
                        Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("ID_ELENCO_PANNELLI_FUORI_SQUADRO", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);
                    }
                    alt = true;
                    // Each row holds one panel (cols 1), laid out as a wrapper table of rowsAll *
                    // cols = 2 cells: drawing on the left, data on the right.
                    int cols = 1;
                    int rowsAll = 2;
                    for (int count = 0; count < lstOutOfSquare.Count(); count += cols)
                    {
                        DorraLor.Core.FPPro.FPProPanItemData data = new DorraLor.Core.FPPro.FPProPanItemData();
                        if (cols > 0)
                        {
                            if (count < lstOutOfSquare.Count())
                            {
                                data = lstOutOfSquare[count];
                            }
                        }
                        // Each out-of-square panel needs a 60-unit row; if less room is left,
                        // CheckSpace starts a new section first.
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 60, doc);
                        this.Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 60;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        this.Rows[currRows].Height = 60;

                        RenderTable renderTableWrap = new RenderTable(1, rowsAll * cols);
                        string path = "";
                        if (cols > 0)
                        {
                            // A panel without a barcode still takes its 60-unit row, but the row
                            // stays empty.
                            if (data.barCode != null)
                            {
                                // The drawing file is the barcode plus ".prn" inside the job's DXF
                                // folder.
                                path = System.IO.Path.Combine(CurrentJob.FullDxfPath, data.barCode) + ".prn";
                                renderTableWrap.Rows[0].Height = 50;
                                RenderGraphics renderDrawing = new RenderGraphics();
                                DxfDocument dxfDoc = new DxfDocument();

                                // The drawing is fitted into half the report width and the 50-unit
                                // height of the wrapper's first row.
                                dxfDoc.DrawDXFProfileDirectly(renderDrawing.Graphics, 0, 0, (Utility.RepWidth / rowsAll) , (int)renderTableWrap.Rows[0].Height.Value, path, true, false, false, 0, "", 2, false);
                                renderTableWrap.Cells[0, 0].RenderObject = renderDrawing;

                                // Labels sit in column 0 and values in column 1 of a six-row
                                // table, with shading alternating by row.
                                RenderTable renderTable = new RenderTable(6, 1);
                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("id", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alt);
                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[1, 0], Translator.GetValue("QUANTITA", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alt);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[2, 0], Translator.GetValue("IDL_L_2", "") + " x " + Translator.GetValue("IDL_H_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alt);
                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[3, 0], Translator.GetValue("PERIMETRO_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alt);
                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[4, 0], Translator.GetValue("IDL_MQ", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, alt);
                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[5, 0], Translator.GetValue("PESO_TOTALE_2", ""), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !alt);

                                string id = Utility.ConvertNewId(data.barCode);
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 1], id, true, alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                                if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                                    Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 1], (data.quantity / _jobItemInfo.Quantity).ToString(), true, !alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                else
                                    Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 1], data.quantity.ToString(), true, !alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[2, 1], MeasurementUnits.FormatDistance(data.length) + " x " + MeasurementUnits.FormatDistance(data.height), true, alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[3, 1], MeasurementUnits.FormatDistance(data.perimeter, false, true, 1, -1, false, true), true, !alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                Utility.RepStyle.SetCellStyle(renderTable.Cells[4, 1], MeasurementUnits.FormatArea(data.area, true, 1, 1), true, alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                double density = DataSources.Cache.ProfileCache.GetPannDensity(data.code);

                                double massa = 0.0;
                                if (density > 0)
                                    massa = Math.Round(density * (data.area * data.quantity) / 1000.0, 3);

                                if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                                    Utility.RepStyle.SetCellStyle(renderTable.Cells[5, 1], MeasurementUnits.FormatMass(massa / _jobItemInfo.Quantity / 1000.0d, true, 1, 1), true, !alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                else
                                    Utility.RepStyle.SetCellStyle(renderTable.Cells[5, 1], MeasurementUnits.FormatMass(massa / 1000.0d, true, 1, 1), true, !alt, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                                // The data table sits in the wrapper's second cell with a default
                                // border around it.
                                renderTableWrap.Cells[0, 1].RenderObject = renderTable;
                                renderTableWrap.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;
                                this.Cells[currRows, 0].RenderObject = renderTableWrap;

                            }
                        }
                    }
                    // Two bordered 5-unit rows close the out-of-square block; both use CheckSpace
                    // without doc.
                    if (lstOutOfSquare.Count > 0)
                    {
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                        _currTotRepPrintedHeight += 5;
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        this.Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                        _currTotRepPrintedHeight += 5;
                    }
                }
                // Fills every recorded title row now that totPgs is final. For example, with 12
                // pieces and 3 titles, the second title ends in "( 2 … 3 )" after the piece count.
                // When listed separately, the count is divided by the job item's quantity, so 12
                // with quantity 3 shows 4.
                for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
                {
                    if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                        this.Cells[lstCellsPgHeaderRowIndex[i], 0].Text = string.Format("{0} ( {1} {2} {3} )", Translator.GetValue("MATERIALI_PER_TIPOLOGIA", "") + "-" + Translator.GetValue("NUMERO_PEZZI", "") + (totalPezzi/jobItemInfo.Quantity), i + 1, Translator.GetValue("di", ""), totPgs);
                    else
                        this.Cells[lstCellsPgHeaderRowIndex[i], 0].Text = string.Format("{0} ( {1} {2} {3} )", Translator.GetValue("MATERIALI_PER_TIPOLOGIA", "") + "-" + Translator.GetValue("NUMERO_PEZZI", "") + totalPezzi, i + 1, Translator.GetValue("di", ""), totPgs);
                }
            }
        }
        
        #region Pagina Header

        /// <summary>
        /// Output Page Header ( Job Piece Header )
        /// </summary>
        private RenderTable TablePageHeader()
        {

            #region Creazione TABELLA Page Header

            // Column 0 holds the item image spanning nine rows, with the barcode below it in row
            // 9. Rows 1 to 8 merge columns 2 to 7 for long values.
            RenderTable renderTable = new RenderTable(10, 8);
            // Column 0 is wide for the item image, column 7 holds the area text, and columns 1 to
            // 6 are set to 20 below.
            renderTable.Cols[0].Width = 45;
            renderTable.Cols[7].Width = 30;
            renderTable.Cells[0, 0].Image = _jobItemInfo.GetBitmap();
            renderTable.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            for (int col = 1; col < 7; col++)
            {
                renderTable.Cols[col].Width = 20;
            }
            // Rows 0 to 8 are fixed at 3.7 except row 1, the description, whose height is not set
            // here.
            for (int row = 0; row < 9; row++)
            {
                if(row != 1)
                    renderTable.Rows[row].Height = 3.7;
            }
            // The item image spans rows 0 to 8, beside the label/value pairs.
            renderTable.Cells[0, 0].SpanRows = 9;
            for (int row = 1; row < 9; row++)
            {
                // In rows 1 to 8 each value in column 2 spans the six remaining columns.
                renderTable.Cells[row, 2].SpanCols = 6;
            }

            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("VOCE_2", "").TrimEnd(':'), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], _jobItemInfo.ID.ToString(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("TIPO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 4], _jobItemInfo.Label, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 5], Translator.GetValue("MISURE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 6], string.Format("{0} x {1}", MeasurementUnits.FormatDistance(_jobItemInfo.Length) , MeasurementUnits.FormatDistance(_jobItemInfo.Height)), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 7], string.Format("{0} = {1}", Translator.GetValue("AREA", ""), MeasurementUnits.FormatArea(_jobItemInfo.Area, true, 2, 3)), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[1, 1], Translator.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 2], _jobItemInfo.Description, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[2, 1], Translator.GetValue("QUANTITA", ""), true, _currentRegularFontSize);

            // Shows 1 when panels are listed separately from the item, matching the per-unit
            // quantities in the body.
            if (_mainMenuExp.chkPanSeparateFromItemLstOne.IsChecked == true)
                Utility.RepStyle.SetCellStyle(renderTable.Cells[2, 2], "1", true, false, _currentRegularFontSize);
            else
                Utility.RepStyle.SetCellStyle(renderTable.Cells[2, 2], _jobItemInfo.Quantity.ToString(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[3, 1], Translator.GetValue("SERIE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize );
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[4, 2], _jobItemInfo.ExternalTreatment + " " + _jobItemInfo.InternalTreatment, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[5, 1], Translator.GetValue("ACCESSORIO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize );
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[6, 1], Translator.GetValue("VETRO_2", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize );
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[7, 1], Translator.GetValue("PANNELLO_2", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[7, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[8, 1], Translator.GetValue("VARIABILI", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[8, 2], _jobItemInfo.GetFilteredVars(), true, false, _currentRegularFontSize);
            // Row 9 puts the item's barcode under the image and the note to its right, spanning
            // the remaining columns.
            Utility.RepStyle.SetCellBarCode(renderTable.Cells[9, 0], _jobItemInfo.BarCode, _jobItemInfo.ID);
            renderTable.Cells[9, 0].Style.TextAlignVert = AlignVertEnum.Center;
            renderTable.Cells[9, 0].Style.TextAlignHorz = AlignHorzEnum.Center;

            renderTable.Cells[9, 2].SpanCols = 6; 
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[9, 1], Translator.GetValue("NOTE", ""), false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(renderTable.Cells[9, 2], _jobItemInfo.Note, false, false, _currentRegularFontSize);
            renderTable.Cells[9, 4].SpanCols = 4;

            #endregion



            // The finished table is placed in row 2 of the report, spanning all columns.
            return renderTable;
        }

        /// <summary>
        /// Builds a table whose cell at column 1 holds the item's DXF image, with the width of the
        /// full report and its aspect ratio kept.
        /// </summary>
        private RenderTable StyleRender()
        {
            RenderTable renderTable = new RenderTable(1, 1);
            renderTable.Cols[1].Width = (Utility.RepWidth);

            RenderImage renderImage = new RenderImage(_jobItemInfo.GetDxf(null));
            renderTable.Cells[0, 1].RenderObject = renderImage;
            renderTable.Cells[0, 1].Style.ImageAlign.KeepAspectRatio = true;
            return renderTable;
        }

        #endregion

        /// <summary>
        /// A class is printable when it has no entry in _lstPrintableClass or its entry has
        /// IsPrintable true. Each call first passes the class name to the menu's
        /// ListPrintableClasses.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            _mainMenuExp.ListPrintableClasses(profileClassName);
            var result = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);

            if ((result == null) || (result != null && result.IsPrintable == true))
            {
                return true;
            }
            else
            {
                // A blocked class makes the menu's btnUnOptCuttingLst button visible before
                // returning false.
                _mainMenuExp.btnUnOptCuttingLst.Visibility = Visibility.Visible;
                return false;
            }
        }
        /// <summary>
        /// Starts a new section when the room left is below space. For example, body 250, printed
        /// 240 and space 20 leave 10, so a new title is needed. The constructor passes its own
        /// fields for totPgs and the row list, so updates land on them.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 36, C1PrintDocument doc = null)
        {
            if (defaultTempHeight - _currTotRepPrintedHeight < space)
            {
                // The title goes on the row after currRows; currRows then moves one row past the
                // title, and the caller's Rows.Insert(++currRows) adds its row after that.
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, ++currRows, true);

                // Unlike the inline break in the constructor, this advances the renderer's page
                // number.
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows++;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs++;
                // The body height is re-read only while the renderer reports page 1.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }
    }
}
