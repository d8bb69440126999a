/*
 * Builds a C1 preview table that lists the cut pieces of the given job items, unoptimized, and
 * adds it to the print document. Pieces are grouped by profile code, and optionally by profile
 * class and by use (ElementType). The constructor reads the menu options, groups and sorts the
 * pieces into one of four dictionaries, then calls RenderLst or RenderLstByClass. Those call
 * RenderByClassInfo, RenderByProfInfo and RenderCutInfo, which share a row index passed by
 * reference and add each row's height to _currTotRepPrintedHeight, starting a new page header when
 * too little body height remains. Profile header cells and page titles are written only after
 * their totals and the page count are known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using C1.C1Report;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;

namespace DorraLor.FpReport.Reports
{
#region [ Class RenderUnOptCuttingList ]
    /// <summary>
    /// Render unoptimized cutting list
    /// </summary>
    public class RenderUnOptCuttingList : C1.C1Preview.RenderTable
    {
        #region [ Private Variables ]
        /// <summary>
        /// Job items whose pieces are listed. The first item also feeds the page header, and its
        /// Quantity divides counts and weights in one-unit mode, so those paths need at least one
        /// item.
        /// </summary>
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Maps each code to its pieces, with codes in ascending order and each list sorted by
        /// length. Filled only when profiles are not printed by class.
        /// </summary>
        private Dictionary<string, List<FPProLstItemData>> _dctLstGroupedByCode = new Dictionary<string, List<FPProLstItemData>>();
        /// <summary>
        /// Maps class to code to pieces, sorted like the plain code dictionary. Filled only when
        /// profiles are printed by class.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<FPProLstItemData>>> _dctLstGroupedByClassTypeByCode = new Dictionary<string, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        /// Maps class to use to code to pieces. It is built from the class-by-code dictionary, and
        /// only when sorting by utilization in class mode.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> _dctLstGroupedByClassTypeByUse = new Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>>();
        /// <summary>
        /// Maps use to code to pieces. It is built from the plain code dictionary when sorting by
        /// utilization without classes.
        /// </summary>
        private Dictionary<int, Dictionary<string, List<FPProLstItemData>>>_dctLstGroupedByUse = new Dictionary<int, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        /// Height used so far on the current report page. Every inserted row adds to it, and a page
        /// break resets it to the section header height. The break tests compare it with
        /// Renderer.CurrentPageBodyHeight.
        /// </summary>
        private double _currTotRepPrintedHeight;
        /// <summary>
        /// The parameterless constructor keeps this new document. The main constructor replaces it
        /// with the caller's document, which receives this table and the weight summary.
        /// </summary>
        private C1.C1Preview.C1PrintDocument _doc = new C1.C1Preview.C1PrintDocument();
        private Wpf.CC.MainMenuExp _mainMenuExp;
        /// <summary>
        /// Loaded once per constructor call and searched by class name in CheckIfClassIsPrintable.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Font size read from the unoptimized cutting list settings and passed to every cell style
        /// helper in this class.
        /// </summary>
        private int _currentRegularFontSize;
        #endregion
        #region [ Public Methods ]
        /// <summary>
        /// builder
        /// </summary>
        public RenderUnOptCuttingList()
        {

        }
        /// <summary>
        /// builder
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="jobItems"></param>
        /// <param name="mainMenuExp"></param>
        public RenderUnOptCuttingList(C1.C1Preview.C1PrintDocument doc, List<JobItemInfo> jobItems, Wpf.CC.MainMenuExp mainMenuExp)
            : base(1, 7)
        {
            // The base table starts with one row and seven columns, filled by RenderCutInfo in
            // this order: piece id, count, length, saw measure, angles, item and weight.
            _currentRegularFontSize = FpReport.ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;
            _mainMenuExp = mainMenuExp;
            _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
            // The list reference is stored as passed. Grouping reads each item's ListLstItemData,
            // and the header reads element 0.
            _jobItems = jobItems;
            // Every row inserted later goes into this table, and the table itself is added to this
            // document's body once rendering ends.
            _doc = doc;
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();

            // White grid lines separate the cells. Caption rows get their own gray borders in
            // RenderByProfInfo.
            this.Style.GridLines.All = DorraLor.FpReport.Utility.RepStyle.GridWhiteLineSep;
            this.Width = DorraLor.FpReport.Utility.RepWidth;
            // Columns 0 to 4 take fixed widths that add up to 155 (39 + 44 + 24 × 3).
            this.Cols[0].Width = 39;
            this.Cols[4].Width = 44;
            this.Cols[1].Width = 24;
            this.Cols[2].Width = 24;
            this.Cols[3].Width = 24;
            // Columns 5 and 6 split the rest of the report width equally. With a width of 195, for
            // example, each gets (195 − 155) / 2 = 20.
            this.Cols[5].Width = this.Cols[6].Width = (FpReport.Utility.RepWidth - 155) / 2d;
            //se non riporto elementi non visualizzo le colonne
            if (_mainMenuExp.chkIgnoreItem.IsChecked == true)
            {
                // In ignore-item mode column 5, the item number, is hidden. The angle column takes
                // the hidden column's width plus 60 in place of its 44.
                this.Cols[5].Visible = false;
                this.Cols[4].Width = 60 + (double)this.Cols[5].Width;
            }

            if (_mainMenuExp.chkQtTroncatrice.IsChecked == false)
            {
                // Without the saw measure column, column 3 is hidden and its width joins the angle
                // column. Both widths are truncated to whole numbers, so 44 and 24 give 68.
                this.Cols[3].Visible = false;
                this.Cols[4].Width = (int)(double)this.Cols[4].Width + (int)(double)this.Cols[3].Width;
            }
            // With fixed sizing the table uses the heights assigned to each row, which are the
            // heights counted in _currTotRepPrintedHeight.
            this.RowSizingMode = C1.C1Preview.TableSizingModeEnum.Fixed;
            this.Style.Padding.Top = 1;
            // Row 0 becomes the first page's section header. Its index 0 is the first entry of
            // each page header list, and UpdateReportTitle writes its title text later.
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            // The running height starts with the first section header already counted.
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            // Class-to-code grouping local to this call. It drives the class rendering and,
            // through chkAccountByClass, the weight summary.
            Dictionary<string, Dictionary<string, List<FPProLstItemData>>> dcLstGroupedByClassByCode = new Dictionary<string, Dictionary<string, List<FPProLstItemData>>>();
            // Code-to-pieces grouping across all job items, used when profiles are not printed by
            // class.
            Dictionary<string, List<FPProLstItemData>> dctProfGroupedByClass = new Dictionary<string, List<FPProLstItemData>>();
           
            //organizzo dati in act LsttemData raggrupppati per codice
            foreach (JobItemInfo item in _jobItems)
            {
                // Grouping is done per job item, so the same code can arrive from several items
                // and is merged in the steps below.
                IEnumerable<IGrouping<string, FPProLstItemData>> groupedByProfCode = item.ListLstItemData.GroupBy(lst => lst.code);

                // In class mode pieces go only into the class grouping. Otherwise they go into the
                // code grouping and, when the weight summary is requested, into the class grouping
                // too.
                if (_mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
                {
                    GroupByProfClass(dcLstGroupedByClassByCode, groupedByProfCode);

                }
                else
                {
                    foreach (IGrouping<string, FPProLstItemData> group in groupedByProfCode)
                    {
                        // A code already seen in an earlier job item has this group appended to
                        // its list, so one list collects that code across all items.
                        if (dctProfGroupedByClass.ContainsKey(group.Key))
                        {
                            dctProfGroupedByClass[group.Key].AddRange(group);
                        }
                        else
                        {
                            dctProfGroupedByClass.Add(group.Key, group.ToList());
                        }
                    }

                    if (_mainMenuExp.chkAccountByClass.IsChecked == true)
                    {
                        // This class grouping is used only by RenderResocontoTable in this mode.
                        GroupByProfClass(dcLstGroupedByClassByCode, groupedByProfCode);
                    }
                }
            }

            // Codes always end up in ascending order; this radio button only decides whether each
            // code's lengths run up or down. Classes keep the enumeration order of the class
            // grouping and are not sorted.
            if (_mainMenuExp.rdbSortAscending.IsChecked == true)
            {
                if (mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
                {
                    foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> classType in dcLstGroupedByClassByCode)
                    {
                        Dictionary<string, List<FPProLstItemData>> dctCode = new Dictionary<string, List<FPProLstItemData>>();
                        // Codes inside each class are sorted by key before insertion.
                        var orderedCode = classType.Value.OrderBy(lst => lst.Key).ToList();

                        foreach (KeyValuePair<string, List<FPProLstItemData>> groupItem in orderedCode)
                        {
                            // Pieces are ordered by the value slot that GetValuesIdx_Lunghezza
                            // picks for the cutting list.
                            dctCode.Add(groupItem.Key, groupItem.Value.OrderBy(lngth => lngth.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)]).ToList());
                        }

                        // Keys come from the class grouping, where each class appears once, so Add
                        // does not meet duplicates.
                        _dctLstGroupedByClassTypeByCode.Add(classType.Key, dctCode);
                    }
                }
                else
                {
                    // The sorted pairs are inserted in order, and the rendering loops later read
                    // them in that insertion order.
                    var orderedCode = dctProfGroupedByClass.OrderBy(lst => lst.Key).ToList();
                    foreach (KeyValuePair<string, List<FPProLstItemData>> keyValuePair in orderedCode)
                    {
                        _dctLstGroupedByCode.Add(keyValuePair.Key, keyValuePair.Value.OrderBy(lngth => lngth.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)]).ToList());
                    }
                }
            }
            else
            {
                // Same as the ascending branch, except that each code's pieces run from longest to
                // shortest.
                if (mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
                {
                    foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> classType in dcLstGroupedByClassByCode)
                    {
                        //per la classe del profilo  
                        Dictionary<string, List<FPProLstItemData>> dctProfByCode = new Dictionary<string, List<FPProLstItemData>>();
                        var orderedCode = classType.Value.OrderBy(lst => lst.Key).ToList();
                        foreach (KeyValuePair<string, List<FPProLstItemData>> groupItem in orderedCode)
                        {
                            dctProfByCode.Add(groupItem.Key, groupItem.Value.OrderByDescending(lngth => lngth.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)]).ToList());
                        }

                        _dctLstGroupedByClassTypeByCode.Add(classType.Key, dctProfByCode);
                    }
                }
                else
                {
                    var orderedCode = dctProfGroupedByClass.OrderBy(lst => lst.Key).ToList();
                    foreach (KeyValuePair<string, List<FPProLstItemData>> keyValuePair in orderedCode)
                    {
                        _dctLstGroupedByCode.Add(keyValuePair.Key, keyValuePair.Value.OrderByDescending(lngth => lngth.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)]).ToList());
                    }
                }
            }
            //ordino per utilizzo
            if (_mainMenuExp.rdbSortByUilization.IsChecked == true)
            {
                // The use grouping is built from the already sorted class-by-code dictionary, so
                // each code's pieces keep their length order inside every use.
                if (mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
                {
                    foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> classType in _dctLstGroupedByClassTypeByCode)
                    {
                        //declassato per uso
                        Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUses = new Dictionary<int, Dictionary<string, List<FPProLstItemData>>>();

                        //scorro i profili della classe
                        foreach (KeyValuePair<string, List<FPProLstItemData>> prof in classType.Value)
                        {
                            //gruppandoli per uso
                            GroupByUse(prof.Key, dctLstGroupedByUses, prof.Value);
                        }
                    
                        // Each class gets its own use dictionary. Uses appear in the order
                        // GroupByUse first meets them, not by use number.
                        _dctLstGroupedByClassTypeByUse.Add(classType.Key, dctLstGroupedByUses);
                    }

                }
                else
                {

                    // Without classes, all codes share one use dictionary, so a use collects every
                    // code that has pieces of that use.
                    foreach (KeyValuePair<string, List<FPProLstItemData>> profCode in _dctLstGroupedByCode)
                    {
                        GroupByUse(profCode.Key, _dctLstGroupedByUse, profCode.Value);
                    }
                }
            }

            // defaultTempHeight starts at the template body height of the first page or of a later
            // page, depending on the current page number. It is passed by reference to the render
            // helpers, which switch it to the default page height after the first break.
            int defaultTempHeight = 0;

            if (Renderer.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
            else
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;

            // With separate-from-item-list checked, the table opens with a row holding the job
            // item summary from TablePageHeader, followed by a 5-high spacer row.
            if (_mainMenuExp.chkSeparateFromItemLst.IsChecked == true)
            {
                this.Rows.Insert(this.Rows.Count - 1);
                this.Cells[this.Rows.Count, 0].RenderObject = TablePageHeader();
                // The header row is 52 high but 60 is counted, so the break tests work with 8 more
                // than the row's own height.
                this.Rows[this.Rows.Count - 1].Height = 52;
                _currTotRepPrintedHeight += 60;
                this.Cells[this.Rows.Count - 1, 0].SpanCols = 8;
                // A line under the summary separates it from the cut rows.
                this.Cells[this.Rows.Count - 1, 0].CellStyle.Borders.Bottom = LineDef.Default;
                this.Rows.Insert(this.Rows.Count - 1);
                this.Rows[this.Rows.Count].Height = 5;
                this.Cells[this.Rows.Count, 0].Text = "";
            }

            // The table's rows are filled first and only then is the table added to the document
            // body. The weight summary, when requested, follows as a separate table.
            if (_mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
            {
                RenderLstByClass(ref defaultTempHeight);
                _doc.Body.Children.Add(this);
            }
            else
            {
                RenderLst(ref defaultTempHeight);
                _doc.Body.Children.Add(this);

                //---RENDER RESOCONTO PESI--
                if (_mainMenuExp.chkAccountByClass.IsChecked == true)
                {
                    // In this mode the class grouping is used only to compute the weight summary;
                    // it is not rendered as a list.
                    RenderResocontoTable(dcLstGroupedByClassByCode);
                }
            }


        }

        /// <summary>
        /// Builds a 10-row, 8-column summary of the first job item. Its image spans rows 0 to 8 of
        /// column 0, and row 0 carries id, type, size and area across columns 1 to 7. Rows 1 to 8
        /// pair a bold label in column 1 with a value spanning from column 2, and row 9 holds the
        /// barcode and the note. It reads _jobItems[0], so the list must not be empty.
        /// </summary>
        private RenderTable TablePageHeader()
        {
            RenderTable renderTable = new RenderTable(10, 8);

            // Column 0 is 45 wide for the image, column 7 is 30 wide for the area, and columns 1
            // to 6 are 20 each.
            renderTable.Cols[0].Width = 45;
            renderTable.Cols[7].Width = 30;

            renderTable.Cells[0, 0].Image = _jobItems[0].GetBitmap();
            // Keeping the aspect ratio stops the item bitmap from being stretched to fit the tall
            // spanned cell.
            renderTable.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            for (int i = 1; i < 7; i++)
            {
                renderTable.Cols[i].Width = 20;
            }

            // Rows 0 to 8 are 3.7 high each, 33.3 in total, and the image cell spans all of them.
            for (int i = 0; i < 9; i++)
            {
                renderTable.Rows[i].Height = 3.7;
            }

            renderTable.Cells[0, 0].SpanRows = 9;

            // The label rows let their value run across columns 2 to 7.
            for (int i = 1; i < 9; i++)
            {
                renderTable.Cells[i, 2].SpanCols = 6;
            }
            
            // The label's trailing colon is trimmed so it reads as a caption beside the id.
            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("VOCE_2", "").TrimEnd(':'), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], _jobItems[0].ID.ToString(), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("TIPO", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 4], _jobItems[0].Label, true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 5], Translator.GetValue("MISURE", ""), true, _currentRegularFontSize);
            // Size is shown as length x height, each formatted in the current distance unit.
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 6],
                String.Format("{0} x {1}",
                MeasurementUnits.FormatDistance(_jobItems[0].Length),
                MeasurementUnits.FormatDistance(_jobItems[0].Height)), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 7], String.Format("{0} = {1}", Translator.GetValue("AREA", ""), MeasurementUnits.FormatArea(_jobItems[0].Area)), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[1, 1], Translator.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 2], _jobItems[0].Description, true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[2, 1], Translator.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
            // In one-unit mode the quantity shows 1, matching the per-unit counts and weights in
            // the rows below.
            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
            {
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[2, 2], 1.ToString(), true, false, _currentRegularFontSize);
            }
            else
            {
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[2, 2], _jobItems[0].Quantity.ToString(), true, false, _currentRegularFontSize);
            }


            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[3, 1], Translator.GetValue("SERIE", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[3, 2], _jobItems[0].GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ""), true, _currentRegularFontSize);
            // External and internal treatment share one cell, joined by a space.
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[4, 2], _jobItems[0].ExternalTreatment + " " + _jobItems[0].InternalTreatment, true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[5, 1], Translator.GetValue("ACCESSORIO", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[5, 2], _jobItems[0].GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[6, 1], Translator.GetValue("VETRO_2", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[6, 2], _jobItems[0].GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[7, 1], Translator.GetValue("PANNELLO_2", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[7, 2], _jobItems[0].GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[8, 1], Translator.GetValue("VARIABILI", ""), true, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[8, 2], _jobItems[0].GetFilteredVars(), true, false, _currentRegularFontSize);

            //cell for info job...
            DorraLor.FpReport.Utility.RepStyle.SetCellBarCode(renderTable.Cells[9, 0], _jobItems[0].BarCode, _jobItems[0].ID);
            // The barcode cell in row 9 is centered both ways. The spans on columns 2 and 4 let
            // the note run across the rest of the row.
            renderTable.Cells[9, 0].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Center;
            renderTable.Cells[9, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            renderTable.Cells[9, 2].SpanCols = 10;

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[9, 1], Translator.GetValue("NOTE", ""), false, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[9, 2], _jobItems[0].Note, false, false, _currentRegularFontSize);

            renderTable.Cells[9, 4].SpanCols = 4;

            return renderTable;
        }


        /// <summary>
        /// Sums weight per class. For each code, length × quantity over its pieces gives a total
        /// length, which is multiplied by the cached density, divided by 1000 and rounded to three
        /// decimals before being added to the class total. In one-unit mode the class total is
        /// divided by the first item's quantity. The result is a two-column table with a title row,
        /// a caption row and one row per class, centered below the main table.
        /// </summary>
        private void RenderResocontoTable(Dictionary<string, Dictionary<string, List<FPProLstItemData>>> dcLstGroupedByClassByCode)
        {
            Dictionary<string, double> dclstClassRendinConto = new Dictionary<string, double>();
            foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> classType in dcLstGroupedByClassByCode)
            {
                double pesoTotClass = 0;
                foreach (KeyValuePair<string, List<FPProLstItemData>> item in classType.Value)
                {
                    double totProfLength = 0;
                    foreach (FPProLstItemData tmpFType in item.Value)
                    {
                        // Example: pieces of 1500 × 2 and 800 × 4 give a total length of 3000 +
                        // 3200 = 6200.
                        totProfLength += (double)tmpFType.length * tmpFType.quantity;
                    }
                    // With a density of 1.2, the code above weighs 6200 × 1.2 / 1000 = 7.44.
                    // Rounding is done per code, so the class total is a sum of rounded values.
                    pesoTotClass += Math.Round((totProfLength * ProfileCache.GetDensity(item.Key) / 1000), 3);
                }

                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                {
                    // Class keys are unique in the grouping, so Add does not meet a duplicate
                    // here.
                    dclstClassRendinConto.Add(classType.Key, pesoTotClass / _jobItems[0].Quantity);
                }
                else
                {
                    dclstClassRendinConto.Add(classType.Key, pesoTotClass);
                }

            }


            // When there are no classes, no summary table is added at all.
            if (dclstClassRendinConto.Count > 0)
            {
                // The two extra rows hold the title (row 0) and the column captions (row 1), so
                // class rows start at index 2.
                RenderTable renderTable = new RenderTable(dclstClassRendinConto.Count + 2, 2);
                renderTable.Width = 100;
                renderTable.Cols[1].Width = 15;
                int ind = 0;
                foreach (KeyValuePair<string, double> resItem in dclstClassRendinConto)
                {
                    DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[ind + 2, 0], resItem.Key, false, false, _currentRegularFontSize);
                    DorraLor.FpReport.Utility.RepStyle.SetCellStyle(renderTable.Cells[ind + 2, 1], MeasurementUnits.FormatMass(resItem.Value), false, false, _currentRegularFontSize);
                    renderTable.Style.GridLines.All = DorraLor.FpReport.Utility.RepStyle.GridLineStyle;
                    ind++;
                }
                // The title spans both columns and is centered on a 6-high row.
                renderTable.Cells[0, 0].SpanCols = 2;
                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("RESOCONTO_PESI_PER_CLASSE_2", ""), false, C1.C1Preview.AlignVertEnum.Center, C1.C1Preview.AlignHorzEnum.Center, _currentRegularFontSize);
                renderTable.Rows[0].Height = 6;

                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[1, 0], Translator.GetValue("CLASSE", ""), false, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize);
                // The weight caption carries the current mass unit in parentheses.
                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[1, 1], String.Format("{0}({1})", Translator.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit), false, C1.C1Preview.AlignHorzEnum.Left, _currentRegularFontSize);
                // The table is 100 wide, so setting X to half the page width minus 50 centers it.
                renderTable.X = (Utility.GetA4Width / 2) - 50;

                _doc.Body.Children.Add(renderTable);

            }
        }

        /// <summary>
        /// Adds one job item's code groups into the shared class-to-code dictionary, changing it in
        /// place so it accumulates across job items. The class of a whole code group is taken from
        /// its first piece, so every piece of that group lands under that class. Existing class and
        /// code entries are extended, and missing ones are created.
        /// </summary>
        private void GroupByProfClass(Dictionary<string, Dictionary<string, List<FPProLstItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProLstItemData>> groupedByProfCode)
        {
            foreach (IGrouping<string, FPProLstItemData> group in groupedByProfCode)
            {
                Dictionary<string, List<FPProLstItemData>> tmpDictionaryList = new Dictionary<string, List<FPProLstItemData>>();
                // Example: a code whose first piece has class A goes under A, and a later item
                // with the same code and class A appends to the same list.
                if (dcLstGroupedByClassByCode.TryGetValue(group.ToList()[0].classType, out tmpDictionaryList))
                {
                    List<FPProLstItemData> tmpListPro = new List<FPProLstItemData>();
                    if (tmpDictionaryList.TryGetValue(group.Key, out tmpListPro))
                    {
                        // An existing code list under this class is extended with the group's
                        // pieces.
                        tmpListPro.AddRange(group);
                    }
                    else
                    {
                        // The class exists but the code is new, so a fresh list is added under the
                        // class.
                        tmpListPro = new List<FPProLstItemData>();
                        tmpListPro.AddRange(group);
                        tmpDictionaryList.Add(group.Key, tmpListPro);
                    }
                }
                else
                {
                    // A new class starts with just this code.
                    tmpDictionaryList = new Dictionary<string, List<FPProLstItemData>>();
                    tmpDictionaryList.Add(group.Key, group.ToList());
                    dcLstGroupedByClassByCode.Add(group.ToList()[0].classType, tmpDictionaryList);
                }
            }
        }

        /// <summary>
        /// Renders the list without classes. When sorting by code, codes go out in sorted order;
        /// when sorting by utilization, each use group is rendered in turn with its codes. Pieces
        /// and page counts accumulate through the ref counters, then the page titles are written
        /// and a config info row closes the table. If neither branch applies, only the header rows
        /// and the closing config row remain.
        /// </summary>
        private void RenderLst(ref int defaultTempHeight)
        {
            int totPieces = 0;
            // The page count starts at 1 for the page whose header is at row 0.
            int totPgs = 1;
            List<int> lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);
            // currRows tracks the last row in use. Every helper increments it before inserting, so
            // rows are written in sequence.
            int currRows = this.Rows.Count - 2;
            // Sort-by-code takes precedence. The use dictionary is filled only when sorting by
            // utilization, so the else branch renders nothing otherwise.
            if (_dctLstGroupedByCode.Count > 0 && _mainMenuExp.rdbSortByCode.IsChecked == true)
            {
                //----RENDER PROFILI FILTRATI PER CODICE---
                RenderProfInfoByCodeOrByUse(_dctLstGroupedByCode,
                    ref defaultTempHeight, ref totPieces, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows);
            }
            else if (_dctLstGroupedByUse.Count > 0)
            {
                //----RENDER PROFILI FILTRATI PER UTILIZZO---
                if (_mainMenuExp.rdbSortByUilization.IsChecked == true)
                {
                    foreach (KeyValuePair<int, Dictionary<string, List<FPProLstItemData>>> profByUsage in _dctLstGroupedByUse)
                    {
                        // Each use group is passed on as its own code-to-pieces dictionary,
                        // sharing the page and piece counters.
                        RenderProfInfoByCodeOrByUse(profByUsage.Value,
                            ref defaultTempHeight, ref totPieces, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows);
                    }
                }
            }

            // Titles can be written only now, because the total page count is known only after all
            // rows are laid out.
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);

            // The closing row gets the current configuration text.
            this.Rows.Insert(currRows = currRows + 1);
            currRows = AddCurrConfigInfo(currRows);
        }

        /// <summary>
        /// Writes the title into each recorded page header row, numbering pages from 1 to totPgs.
        /// There is one header row per page, because each break adds to both. Example: with header
        /// rows at 0, 57 and 120 and totPgs 3, the second row shows page 2 of 3 in the translated
        /// wording. One-unit mode leaves the total piece count out of the title.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex,int totPieces)
        {
            for (int pgInd = 0; pgInd < lstCellsPgHeaderRowIndex.Count; pgInd++)
            {
                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                {
                    Cells[lstCellsPgHeaderRowIndex[pgInd], 0].Text = String.Format("{0} - ( {1} {2} {3} )", 
                        Translator.GetValue("DISTINTA_DI_TAGLIO_NON_OTTIMIZZATA", ""), pgInd + 1, Translator.GetValue("di", ""), totPgs);
                }
                else
                {
                    Cells[lstCellsPgHeaderRowIndex[pgInd], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )",
                        Translator.GetValue("DISTINTA_DI_TAGLIO_NON_OTTIMIZZATA", ""), totPieces.ToString(), Translator.GetValue("PEZZI_2", ""),
                        pgInd + 1, Translator.GetValue("di", ""), totPgs);
                }
            }
        }

        /// <summary>
        /// Renders one code-to-pieces dictionary. With ignore-item checked, equal pieces are first
        /// merged into one list with summed quantities and rendered from that list; otherwise each
        /// code gets a profile header followed by its own pieces. Each header cell is filled last
        /// with a RenderProfInfo drawing built from a piece and the totals that RenderCutInfo
        /// collected.
        /// </summary>
        private void RenderProfInfoByCodeOrByUse(Dictionary<string, List<FPProLstItemData>> dctLstProf,
            ref int defaultTempHeight, ref int totPieces, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows)
        {
            if (_mainMenuExp.chkIgnoreItem.IsChecked == true)
            {
                // The merged list collects pieces from every code in the dictionary.
                List<FPProLstItemData> ignoreItemDataList = new List<FPProLstItemData>();

                foreach (KeyValuePair<string, List<FPProLstItemData>> dctItem in dctLstProf)
                {
                    foreach (FPProLstItemData lst in dctItem.Value)
                    {
                        FPProLstItemData tmpFprpLst;
                        if (_mainMenuExp.rdbSortByUilization.IsChecked == true)
                        {
                            // When sorting by use, pieces merge only when the code and value
                            // slots 3, 4 and 5 are equal, whatever their series. The by-code
                            // branch below also requires the same series.
                            tmpFprpLst = ignoreItemDataList.Find(x => x.code == lst.code && (double)x.Values.GetValue(3) == (double)lst.Values.GetValue(3)
                            && (double)x.Values.GetValue(4) == (double)lst.Values.GetValue(4)
                            && (double)x.Values.GetValue(5) == (double)lst.Values.GetValue(5));
                        }
                        else
                        {
                            tmpFprpLst = ignoreItemDataList.Find(x => x.series == lst.series && x.code == lst.code
                            && (double)x.Values.GetValue(3) == (double)lst.Values.GetValue(3)
                            && (double)x.Values.GetValue(4) == (double)lst.Values.GetValue(4)
                            && (double)x.Values.GetValue(5) == (double)lst.Values.GetValue(5));
                        }

                        // List.Find returns the default value when nothing matches, so a null
                        // series and a null code mark a new piece.
                        if (tmpFprpLst.series == null && tmpFprpLst.code == null)
                        {
                            // A new entry is appended, and its quantity is set from the piece.
                            ignoreItemDataList.Add(lst);

                            var recoverFprpLst = ignoreItemDataList.Last();
                            ignoreItemDataList.Remove(recoverFprpLst);
                            recoverFprpLst.quantity = lst.quantity;
                            ignoreItemDataList.Add(recoverFprpLst);
                        }
                        else
                        {
                            // A match is removed, its quantity increased, and the entry appended
                            // again. Updated entries therefore move to the end, so the list order
                            // follows the last merge into each entry. Example: pieces A(2), B(1),
                            // A(3) give B(1), A(5).
                            ignoreItemDataList.Remove(tmpFprpLst);
                            tmpFprpLst.quantity += lst.quantity;
                            ignoreItemDataList.Add(tmpFprpLst);
                        }
                    }
                }

                FPProLstItemData clonedItem;

                // When sorting by utilization, the whole dictionary (one use) gets a single
                // profile header, and every merged piece is listed under it.
                if (_mainMenuExp.rdbSortByUilization.IsChecked == true)
                {
                    int brotherIndex = 0;//indice del dictionaryitem
                    // brotherIndex receives the header row, which is filled once the totals are
                    // known.
                    RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out brotherIndex);

                    // These totals run across all merged pieces of the use, not per code.
                    bool setBackColor = false;
                    int currRowTotPiece = 0;
                    double totWeight = 0;
                    int totLength = 0;

                    foreach (FPProLstItemData item in ignoreItemDataList)
                    {
                        // Here the class name for the printable test comes from value slot 0, not
                        // from classType.
                        string profClassName = item.Values.GetValue(0).ToString();
                        if (CheckIfClassIsPrintable(profClassName))
                        {

                            // RenderCutInfo adds the row and raises totWeight, totLength and
                            // totPieces.
                            RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                ref setBackColor, ref totWeight, ref totLength, item, ref totPieces);
                    
                            currRowTotPiece += item.quantity;
                            clonedItem = item;


                            // The header cell is rebuilt after each printable piece. The one left
                            // in place is built from the last piece, with totals over all
                            // printable pieces. The final argument is the job quantity in one-unit
                            // mode and 0 otherwise.
                            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                            {
                                this.Cells[brotherIndex, 0].RenderObject = new DorraLor.FpReport.Reports.Drawings.RenderProfInfo(clonedItem,
                                    currRowTotPiece, totLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                            }
                            else
                            {
                                this.Cells[brotherIndex, 0].RenderObject = new DorraLor.FpReport.Reports.Drawings.RenderProfInfo(clonedItem,
                                    currRowTotPiece, totLength, totWeight, _currentRegularFontSize, 35, 0);
                            }
                        }
                    }
                }
                else
                {
                    // setBackColor is shared across codes here, so row shading alternates
                    // continuously over the whole list.
                    bool setBackColor = false;

                    foreach (KeyValuePair<string, List<FPProLstItemData>> dctItem in dctLstProf)
                    {
                        // Grouping never produces empty lists, so element 0 exists and gives the
                        // code's class.
                        FPProLstItemData finalCheckProfClassName = dctItem.Value[0];
                        string profClassName = finalCheckProfClassName.classType;
                        if (CheckIfClassIsPrintable(profClassName))
                        {
                            int currRowTotPiece = 0;
                            double totWeight = 0;
                            int totLength = 0;

                            int tmpCurrRows = 0;
                            RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);
                            // Merged entries are picked by code alone, so entries of one code with
                            // different series all appear under that code's header.
                            foreach (FPProLstItemData item in ignoreItemDataList)
                            {
                                if (item.code == dctItem.Key)
                                {
                                    RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                        ref setBackColor, ref totWeight, ref totLength, item, ref totPieces);
                                    // The per-code count is kept apart from totPieces, which runs
                                    // across the whole report.
                                    currRowTotPiece += item.quantity;
                                }
                            }
                    
                            // The header is drawn from the code's first piece in its sorted list,
                            // not from a merged entry.
                            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                            {
                                this.Cells[tmpCurrRows, 0].RenderObject = new DorraLor.FpReport.Reports.Drawings.RenderProfInfo(
                                    dctItem.Value[0], currRowTotPiece, totLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                            }
                            else
                            {
                                this.Cells[tmpCurrRows, 0].RenderObject = new DorraLor.FpReport.Reports.Drawings.RenderProfInfo(
                                    dctItem.Value[0], currRowTotPiece, totLength, totWeight, _currentRegularFontSize, 35, 0);
                            }
                        }
                    }
                }

            }
            else
            {
                // Without merging, each code is rendered straight from its own sorted list, and
                // the shading restarts for every code.
                foreach (KeyValuePair<string, List<FPProLstItemData>> dctItem in dctLstProf)
                {
                    //value
                    FPProLstItemData finalCheckProfClassName = dctItem.Value[0];
                    string profClassName = finalCheckProfClassName.classType;
                    if (CheckIfClassIsPrintable(profClassName))
                    {
                        int currRowTotPiece = 0;
                        bool setBackColor = false;
                        double totWeight = 0;
                        int totLength = 0;

                        int tmpCurrRows = 0;
                        RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);

                        // Pieces keep the length order set in the constructor.
                        foreach (FPProLstItemData item in dctItem.Value)
                        {
                            RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex,
                                ref currRows, ref setBackColor, ref totWeight, ref totLength, item, ref totPieces);

                            currRowTotPiece += item.quantity;
                        }
                
                        if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                        {
                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(dctItem.Value[0], currRowTotPiece,
                                totLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);

                        }
                        else
                        {
                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(dctItem.Value[0], currRowTotPiece,
                                totLength, totWeight, _currentRegularFontSize, 35, 0);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when the class is in the printable-class list and is marked not
        /// printable; a class missing from that list is printed. It also passes the class name to
        /// the menu's ListPrintableClasses, and for a hidden class it sets the cutting list button
        /// visible.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            _mainMenuExp.ListPrintableClasses(profileClassName);
            GruppiStampaInfo tmpGpInfo = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            if (tmpGpInfo != null && tmpGpInfo.IsPrintable == false)
            {
                _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Splits one code's pieces by ElementType and files them under that use in the given
        /// dictionary, keyed by code. Each caller passes a code once per dictionary, so adding to
        /// an existing use never meets the same code twice. GroupBy keeps the order of lstProf, so
        /// each list stays sorted by length.
        /// </summary>
        private void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUse, List<FPProLstItemData> lstProf)
        {
            var groupedByUse = lstProf.GroupBy(use => use.ElementType);
            foreach (IGrouping<int, FPProLstItemData> group in groupedByUse)
            {
                Dictionary<string, List<FPProLstItemData>> tmpProfLst = new Dictionary<string, List<FPProLstItemData>>();
                if (dctLstGroupedByUse.TryGetValue(group.Key, out tmpProfLst))
                {
                    // The use already exists from another code, so this code is added beside it.
                    tmpProfLst.Add(profCode, group.ToList());
                }
                else
                {
                    // A use seen for the first time gets a new inner dictionary holding only this
                    // code.
                    Dictionary<string, List<FPProLstItemData>> dctLstItemData = new Dictionary<string, List<FPProLstItemData>>();
                    dctLstItemData.Add(profCode, group.ToList());
                    dctLstGroupedByUse.Add(group.Key, dctLstItemData);
                }
            }
        }

        /// <summary>
        /// Renders the list grouped by class. Each printable class gets a class row from
        /// RenderByClassInfo, then a profile header and pieces for every code (and, when sorting by
        /// utilization, every use). The class row is completed with its piece count and weight once
        /// its codes are done. Hidden classes are skipped before any row is added, and nothing is
        /// rendered, titles included, when both class dictionaries are empty.
        /// </summary>
        private void RenderLstByClass(ref int defaultTempHeight)
        {
            if (_dctLstGroupedByClassTypeByCode.Count > 0 || _dctLstGroupedByClassTypeByUse.Count > 0)
            {
                int totPieces = 0;
                int totPgs = 1;
                // pgBroken records whether the current class row forced a page break.
                // RenderByClassInfo sets it and clears it.
                bool pgBroken = false;
                List<int> lstCellsPgHeaderRowIndex = new List<int>();
                // Row 0, the first page's header, is the first entry of the page header list.
                lstCellsPgHeaderRowIndex.Add(0);
                int currRows = this.Rows.Count - 2;
                // Counts the classes rendered so far. The separator and separate-page logic treat
                // the first class differently.
                int totClasses = 0;

                // Sort by code uses the class-by-code dictionary. Otherwise only the utilization
                // sort renders anything, from the class-by-use dictionary.
                if (_mainMenuExp.rdbSortByCode.IsChecked == true)
                {
                    if (_mainMenuExp.chkIgnoreItem.IsChecked == true)
                    {

                        // The merged list spans all printable classes and is filtered by code in
                        // the second pass.
                        List<FPProLstItemData> ignoreItemDataList = new List<FPProLstItemData>();
                        foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> groupedType in _dctLstGroupedByClassTypeByCode)
                        {

                            if (CheckIfClassIsPrintable(groupedType.Key))
                            {
                                foreach (KeyValuePair<string, List<FPProLstItemData>> groupedTypeItem in groupedType.Value)
                                {
                                    foreach (FPProLstItemData lst in groupedTypeItem.Value)
                                    {
                                        // Inside a class, pieces merge on the code and value slots
                                        // 3, 4 and 5. The lookup covers every printable class, but
                                        // pieces from different codes stay in separate entries.
                                        FPProLstItemData tmpFprpLst = ignoreItemDataList.Find(x => x.code == lst.code && (double)x.Values.GetValue(3) == lst.Values[3] && (double)x.Values.GetValue(4) == lst.Values[4] && (double)x.Values.GetValue(5) == lst.Values[5]);
                                        if (tmpFprpLst.series == null && tmpFprpLst.code == null)
                                        {
                                            ignoreItemDataList.Add(lst);

                                            var recoverFprpLst = ignoreItemDataList.Last();
                                            ignoreItemDataList.Remove(recoverFprpLst);
                                            recoverFprpLst.quantity = lst.quantity;
                                            ignoreItemDataList.Add(recoverFprpLst);
                                        }
                                        else
                                        {
                                            ignoreItemDataList.Remove(tmpFprpLst);
                                            tmpFprpLst.quantity += lst.quantity;
                                            ignoreItemDataList.Add(tmpFprpLst);
                                        }
                                    }
                                }
                            }
                        }


                        // Second pass: the list is rendered class by class from the merged
                        // entries.
                        foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> groupedType in _dctLstGroupedByClassTypeByCode)
                        {
                            if (CheckIfClassIsPrintable(groupedType.Key) == false)
                            {
                                continue;
                            }

                            string groupedTypeKey = groupedType.Key;

                            double weightClass = 0;

                            int brotherIndex = 0;
                            int totPiecesByClass = 0;
                            // brotherIndex receives the class row index, and totPiecesByClass is
                            // reset to 0 by the call.
                            RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows,
                                ref totClasses, groupedTypeKey, out brotherIndex, out totPiecesByClass);

                            foreach (KeyValuePair<string, List<FPProLstItemData>> groupedTypeItem in groupedType.Value)
                            {
                                int curRowTotPiece = 0;
                                bool setBackColor = false;
                                double totWeight = 0;
                                int totProfLength = 0;
                                int tmpCurrRows = 0;
                                // Each code gets its own profile header, whose row index comes
                                // back in tmpCurrRows.
                                RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);

                                foreach (FPProLstItemData item in ignoreItemDataList)
                                {
                                    if (groupedTypeItem.Key == item.code)
                                    {
                                        //appendo i dati al report
                                        RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                            ref setBackColor, ref totWeight, ref totProfLength, item, ref totPiecesByClass);

                                        curRowTotPiece += item.quantity;
                                    }

                                }

                                // In one-unit mode the class weight adds each code's weight per
                                // unit; for example, 12 over 4 units adds 3. The profile header
                                // receives the undivided total together with the job quantity.
                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                                {
                                    this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(groupedTypeItem.Value[0], curRowTotPiece,
                                        totProfLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                                    weightClass += totWeight / _jobItems[0].Quantity;
                                }
                                else
                                {
                                    this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(groupedTypeItem.Value[0], curRowTotPiece,
                                        totProfLength, totWeight, _currentRegularFontSize, 35, 0);
                                    weightClass += totWeight;
                                }

                            }

                            // The class row now gets its piece total and its weight, formatted
                            // with one blank of padding on each side.
                            UpdatePiecesCountAndWeightInfo(brotherIndex, totPiecesByClass,
                                MeasurementUnits.FormatMass(weightClass, true, xPrefixBlanksToPad: 1, xSuffixBlanksToPad: 1));
                            // Class totals add up to the piece count shown in every page title.
                            totPieces += totPiecesByClass;
                        }
                    }
                    else
                    {
                        // The same rendering without merging, so each code lists its own pieces.
                        foreach (KeyValuePair<string, Dictionary<string, List<FPProLstItemData>>> groupedType in _dctLstGroupedByClassTypeByCode)
                        {
                            if (CheckIfClassIsPrintable(groupedType.Key) == false)
                            {
                                continue;
                            }

                            string groupedTypeKey = groupedType.Key;

                            double weightClass = 0;

                            int brotherIndex = 0;
                            int totPiecesByClass = 0;
                            RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows,
                                ref totClasses, groupedTypeKey, out brotherIndex, out totPiecesByClass);

                            foreach (KeyValuePair<string, List<FPProLstItemData>> groupedTypeItem in groupedType.Value)
                            {
                                int curRowTotPiece = 0;
                                bool setBackColor = false;
                                double totWeight = 0;
                                int totProfLength = 0;
                                int tmpCurrRows = 0;
                                RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);

                                // Shading restarts with each code because setBackColor is reset
                                // per code.
                                foreach (FPProLstItemData item in groupedTypeItem.Value)
                                {
                                
                                    RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                        ref setBackColor, ref totWeight, ref totProfLength, item, ref totPiecesByClass);
                                    
                                    curRowTotPiece += item.quantity;
                                }
                        
                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                                {
                                    this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(groupedTypeItem.Value[0],
                                        curRowTotPiece, totProfLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                                    weightClass += totWeight / _jobItems[0].Quantity;
                                }
                                else
                                {
                                    this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(groupedTypeItem.Value[0],
                                        curRowTotPiece, totProfLength, totWeight, _currentRegularFontSize, 35, 0);
                                    weightClass += totWeight;
                                }
                            }

                            UpdatePiecesCountAndWeightInfo(brotherIndex, totPiecesByClass,
                                MeasurementUnits.FormatMass(weightClass, true, xPrefixBlanksToPad: 1, xSuffixBlanksToPad: 1));
                            totPieces += totPiecesByClass;
                        }
                    }
                }
                else
                {
                    // Only the utilization sort renders here. With neither sort selected, nothing
                    // is added.
                    if (_mainMenuExp.rdbSortByUilization.IsChecked == true)
                    {
                        //----RENDER PROFILI FILTRATI PER CLASSE E PER UTILIZZO---
                        if (_mainMenuExp.chkIgnoreItem.IsChecked == true)
                        {
                            // Merging covers all printable classes. ElementType is part of the
                            // key, so uses stay apart.
                            List<FPProLstItemData> ignoreItemDataList = new List<FPProLstItemData>();
                            foreach (KeyValuePair<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> profClassType in _dctLstGroupedByClassTypeByUse)
                            {
                                if (CheckIfClassIsPrintable(profClassType.Key))
                                {
                                    foreach (KeyValuePair<int, Dictionary<string, List<FPProLstItemData>>> profByUseClassType in profClassType.Value)
                                    {
                                        foreach (KeyValuePair<string, List<FPProLstItemData>> groupedTypeItem in profByUseClassType.Value)
                                        {
                                            foreach (FPProLstItemData lst in groupedTypeItem.Value)
                                            {

                                                // Pieces merge only within one use and code, on
                                                // value slots 3, 4 and 5. Each merged entry keeps
                                                // the usage and class of the first piece that
                                                // created it.
                                                FPProLstItemData tmpFprpLst = ignoreItemDataList.Find(x => x.code == lst.code && x.ElementType == lst.ElementType && (double)x.Values.GetValue(3) == lst.Values[3] && (double)x.Values.GetValue(4) == lst.Values[4] && (double)x.Values.GetValue(5) == lst.Values[5]);
                                                if (tmpFprpLst.series == null && tmpFprpLst.code == null)
                                                {
                                                    ignoreItemDataList.Add(lst);

                                                    var recoverFprpLst = ignoreItemDataList.Last();
                                                    ignoreItemDataList.Remove(recoverFprpLst);
                                                    recoverFprpLst.quantity = lst.quantity;
                                                    ignoreItemDataList.Add(recoverFprpLst);
                                                }
                                                else
                                                {
                                                    ignoreItemDataList.Remove(tmpFprpLst);
                                                    tmpFprpLst.quantity += lst.quantity;
                                                    ignoreItemDataList.Add(tmpFprpLst);
                                                }

                                            }
                                        }
                                    }
                                }
                            }

                            // Second pass: a class row, then for each use and code a profile
                            // header followed by the merged pieces with that use and code.
                            foreach (KeyValuePair<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> profClassType in _dctLstGroupedByClassTypeByUse)
                            {
                                if (CheckIfClassIsPrintable(profClassType.Key) == false)
                                {
                                    continue;
                                }
                                string profClassTypeKey = profClassType.Key;
                                double weightClass = 0;

                                int brotherIndex = 0;
                                int totPiecesByClass = 0;
                                RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows,
                                    ref totClasses, profClassTypeKey, out brotherIndex, out totPiecesByClass);

                                foreach (KeyValuePair<int, Dictionary<string, List<FPProLstItemData>>> profByUseClassType in profClassType.Value)
                                {
                                    foreach (KeyValuePair<string, List<FPProLstItemData>> profByUseEItem in profByUseClassType.Value)
                                    {
                                        int curRowTotPiece = 0;
                                        bool setBackColor = false;
                                        double totWeight = 0;
                                        int totProfLength = 0;

                                        int tmpCurrRows = 0;
                                        RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);

                                        foreach (FPProLstItemData item in ignoreItemDataList)
                                        {
                                            // Merged pieces are matched to a use group through
                                            // their use and code.
                                            if (item.ElementType == profByUseClassType.Key && item.code == profByUseEItem.Key)
                                            {
                                                //appendo i dati al report
                                                RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                                    ref setBackColor, ref totWeight, ref totProfLength, item, ref totPiecesByClass);

                                                curRowTotPiece += item.quantity;
                                            }

                                        }

                                        // As in the by-code branch, one-unit mode adds the
                                        // per-unit weight to the class and passes the job quantity
                                        // to the header.
                                        if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                                        {
                                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(profByUseEItem.Value[0],
                                                curRowTotPiece, totProfLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                                            weightClass += totWeight / _jobItems[0].Quantity;
                                        }
                                        else
                                        {
                                            // Outside one-unit mode the header gets the weight
                                            // rounded to three decimals, while the class sum adds
                                            // the unrounded value.
                                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(profByUseEItem.Value[0],
                                                curRowTotPiece, totProfLength, Math.Round(totWeight, 3), _currentRegularFontSize, 35, 0);
                                            weightClass += totWeight;
                                        }
                                    }
                                }

                                UpdatePiecesCountAndWeightInfo(brotherIndex, totPiecesByClass,
                                    MeasurementUnits.FormatMass(weightClass, true, xPrefixBlanksToPad: 1, xSuffixBlanksToPad: 1));
                                totPieces += totPiecesByClass;
                            }
                        }
                        else
                        {
                            // Without merging, each use and code lists its own pieces in their
                            // sorted order.
                            foreach (KeyValuePair<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> profClassType in _dctLstGroupedByClassTypeByUse)
                            {
                                if (CheckIfClassIsPrintable(profClassType.Key) == false)
                                {
                                    continue;
                                }
                                string profClassTypeKey = profClassType.Key;
                                double weightClass = 0;

                                int brotherIndex = 0;
                                int totPiecesByClass = 0;

                                RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows,
                                    ref totClasses, profClassTypeKey, out brotherIndex, out totPiecesByClass);

                                foreach (KeyValuePair<int, Dictionary<string, List<FPProLstItemData>>> profByUseClassType in profClassType.Value)
                                {
                                    foreach (KeyValuePair<string, List<FPProLstItemData>> profByUseEItem in profByUseClassType.Value)
                                    {
                                        int curRowTotPiece = 0;
                                        bool setBackColor = false;
                                        double totWeight = 0;
                                        int totProfLength = 0;

                                        int tmpCurrRows = 0;
                                        RenderByProfInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, out tmpCurrRows);

                                        foreach (FPProLstItemData item in profByUseEItem.Value)
                                        {

                                            //appendo i dati al report
                                            RenderCutInfo(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows,
                                                ref setBackColor, ref totWeight, ref totProfLength, item, ref totPiecesByClass);

                                            curRowTotPiece += item.quantity;
                                        }

                                        if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
                                        {
                                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(profByUseEItem.Value[0],
                                                curRowTotPiece, totProfLength, totWeight, _currentRegularFontSize, 35, _jobItems[0].Quantity);
                                            weightClass += totWeight / _jobItems[0].Quantity;
                                        }
                                        else
                                        {
                                            this.Cells[tmpCurrRows, 0].RenderObject = new RenderProfInfo(profByUseEItem.Value[0],
                                                curRowTotPiece, totProfLength, Math.Round(totWeight, 3), _currentRegularFontSize, 35, 0);
                                            weightClass += totWeight;

                                        }
                                    }
                                }

                                UpdatePiecesCountAndWeightInfo(brotherIndex, totPiecesByClass,
                                    MeasurementUnits.FormatMass(weightClass, true, xPrefixBlanksToPad: 1, xSuffixBlanksToPad: 1));
                                totPieces += totPiecesByClass;
                            }
                        }
                    }
                }

                // Page titles and the closing config row are written once all classes are done.
                UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);

                this.Rows.Insert(currRows = currRows + 1);
                currRows = AddCurrConfigInfo(currRows);
            }
        }

        /// <summary>
        /// Fills the class row given by its first argument with a nested seven-column table. The
        /// piece label and count go in columns 0 and 2, and in class mode the total weight label
        /// and value go in columns 4 and 6, with narrow 3-wide columns between them. The nested
        /// table spans columns 3 to 6 of the class row, to the right of the class name.
        /// </summary>
        private void UpdatePiecesCountAndWeightInfo(int curRowTotPiece, int totPieces, string totWeight)
        {
            RenderTable tmpTable = new RenderTable(1, 7);
            tmpTable.Cols[1].Width = 3;
            tmpTable.Cols[3].Width = 3;
            tmpTable.Cols[5].Width = 3;

            tmpTable.Cols[0].Width = 20;
            tmpTable.Cols[2].Width = 10;
            tmpTable.Cols[6].Width = 30;

            // This is called only from RenderLstByClass, which runs only with this box checked, so
            // the weight cells are filled there.
            if (_mainMenuExp.chkPrintProfilesByClass.IsChecked == true)
            {
                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(tmpTable.Cells[0, 4], Translator.GetValue("PESO_TOTALE_2", ":"), false, _currentRegularFontSize);
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(tmpTable.Cells[0, 6], totWeight, false, true, _currentRegularFontSize);
            }
            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(tmpTable.Cells[0, 0], Translator.GetValue("NUMERO_PEZZI", ""),  false, C1.C1Preview.AlignHorzEnum.Right, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(tmpTable.Cells[0, 2], totPieces.ToString(), false, true, _currentRegularFontSize);
            // The class name sits in columns 1 and 2, so the totals start at column 3.
            this.Cells[curRowTotPiece, 3].SpanCols = 4;
            this.Cells[curRowTotPiece, 3].RenderObject = tmpTable;
        }

        /// <summary>
        /// Adds one piece row after currRows and fills its seven cells, first breaking to a new
        /// page when the remaining body height is too small. It adds the piece weight to totWeight,
        /// its quantity to totPieces and length × quantity to totLength. It also flips setBackColor
        /// so that consecutive rows alternate shading.
        /// </summary>
        private void RenderCutInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, 
            ref int currRows, ref bool setBackColor, ref double totWeight, ref int totLength, FPProLstItemData lst, ref int totPieces)
        {
            this.Rows.Insert(currRows = currRows + 1);

            // A break happens when less than 16 remains after the running height. With a body
            // height of 250 and 235 used, 250 − 245 = 5 < 6, so the row moves to a new page.
            if (Renderer.CurrentPageBodyHeight - (_currTotRepPrintedHeight + 10) < 6)
            {
                // The config row closes the old page, and the row after it becomes the new page's
                // section header, recorded so UpdateReportTitle can write its title.
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                // currRows moves two rows past the header row, and the running height restarts
                // from the header height.
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                // After the first break the page number becomes 1, and the template height
                // switches to the default page body height.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            // Flipping before each row alternates the shading from row to row within one call
            // sequence.
            setBackColor = !setBackColor;
            this.Rows[currRows].Height = 4;
            // The running height grows by 4.5 for a row that is 4 high.
            _currTotRepPrintedHeight += 4.5;

            string id = Utility.ConvertNewId(lst.barCode);

            if (_mainMenuExp.chkIgnoreItem.IsChecked == true)
            {
                // Ignore-item mode keeps only the last five characters, so the id must be at least
                // five long. An id of 8 characters keeps characters 4 to 8.
                int indexId = (id.Length - 5);
                id = id.Substring(indexId, 5);
            }
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 0], id, true, setBackColor, _currentRegularFontSize);
            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true)
            {
                // In one-unit mode the count is the quantity divided by the first job item's
                // quantity; for example, 6 pieces over 3 units shows 2.
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 1], (lst.quantity / _jobItems[0].Quantity).ToString(), true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 1], lst.quantity.ToString(), true, setBackColor, _currentRegularFontSize);
            }

            // Length and saw measure are rounded to two decimals. The value slots come from the
            // menu's index helpers, and the angle slots also depend on the piece's mirroring.
            double profTaglioLength = Math.Round(lst.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
            double profTaglioMisura = Math.Round(lst.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingList)], 2);
            double profLeftAngle = lst.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, lst.ProfileMirroring)];
            double profRightAngle = lst.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, lst.ProfileMirroring)];
            double profCsLeftAngleUse1 = Convert.ToDouble(lst.Values.GetValue(19));
            double profCsLeftAngleUse2 = Convert.ToDouble(lst.Values.GetValue(20));
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(profTaglioMisura), true, setBackColor, _currentRegularFontSize);
            // With every angle zero the length is printed as it is, negative or not. When any
            // angle is set, a negative length prints the NO_DATA text instead. Example: a length
            // of −5 with all angles 0 prints the formatted −5, but with a left angle of 45 it
            // prints the text.
            if (profLeftAngle == 0 && profRightAngle == 0 && profCsLeftAngleUse1 == 0 && profCsLeftAngleUse2 == 0)
            {
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(profTaglioLength), true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                if (profTaglioLength < 0)
                {
                    DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 2], Translator.GetValue("NO_DATA", ""), true, setBackColor, _currentRegularFontSize);
                }
                else
                {
                    DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(profTaglioLength), true, setBackColor, _currentRegularFontSize);
                }
            }
            RenderTable tableToRender = new RenderTable(1, 3);
            // The angle drawing fills column 4 at its current width and this row's height. The
            // last flag passes the manual machine option.
            DrawingUtils.RenderAngTemplate(ref tableToRender, (int)(double)Cols[4].Width, (int)(double)Rows[currRows].Height, _currentRegularFontSize, profLeftAngle, profRightAngle, true, setBackColor, _mainMenuExp.chkManualMachine.IsChecked == true);
            Cells[currRows, 4].RenderObject = tableToRender;
            // The item number is written even when column 5 is hidden.
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows,5], lst.item.ToString(), true, setBackColor, _currentRegularFontSize);

            double density = (ProfileCache.GetDensity(lst.code));
            // Without a positive density the weight cell shows 0, and nothing is added to
            // totWeight.
            if (density > 0)
            {

                // Density is rounded to two decimals first, so 1.234 becomes 1.23. A piece 2000
                // long with quantity 3 then weighs 1.23 × 6000 / 1000 = 7.38.
                double weight = Math.Round(Math.Round(density, 2) * (((double)lst.length) * lst.quantity) / 1000, 3);
                totWeight += weight;
                // With one-unit output the cell shows the weight per job unit, as the count does,
                // while totWeight collects the undivided value. A job quantity of zero gives a
                // non-finite double here instead of an exception.
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 6], MeasurementUnits.FormatMass(_mainMenuExp.chkSeparateFromItemLstOne.IsChecked == true ? weight / _jobItems[0].Quantity : weight), true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                DorraLor.FpReport.Utility.RepStyle.SetCellStyle(Cells[currRows, 6], "0", true, setBackColor, _currentRegularFontSize);
            }


            // These totals feed the profile header, the class row and the page titles.
            totPieces += lst.quantity;
            totLength += lst.length * lst.quantity;
        }

        /// <summary>
        /// Writes the current configuration text into row currRows, spanning all seven columns. It
        /// then inserts the next row and returns that row's index, so callers continue right after
        /// it. With the saw measure column on, a legend for the QT caption is appended to the text.
        /// </summary>
        private int AddCurrConfigInfo(int currRows)
        {
            string text = _mainMenuExp.CurrentUnoptCuttingListConfig;
            if (_mainMenuExp.chkQtTroncatrice.IsChecked == true)
            {
                text = String.Format("{0} , {1}={2}", text, Translator.GetValue("QT", ""), Translator.GetValue("QUOTA_TRONCATR_SENZA_CS", ""));
            }

            Cells[currRows, 0].SpanCols = 7;
            DorraLor.FpReport.Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], text, _currentRegularFontSize);

            this.Rows.Insert(currRows = currRows + 1);

            return currRows;
        }

        /// <summary>
        /// Adds a profile header. The first row is 30 high and spans the table; its index is
        /// returned through profInfoIndex so the caller can place the RenderProfInfo drawing once
        /// the totals are known. A 4-high row of column captions follows. The page breaks first
        /// when less than 50 remains, which covers the 34 these two rows add.
        /// </summary>
        private void RenderByProfInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex,
            ref int currRows, out int profInfoIndex)
        {
            this.Rows.Insert(currRows = currRows + 1);

            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 50)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);

                // The break steps are the same as in RenderCutInfo, so pages started here are
                // counted and titled the same way.
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            // This row stays empty until the caller places the drawing.
            this.Rows[currRows].Height = 30;
            _currTotRepPrintedHeight += 30;

            this.Cells[currRows, 0].SpanCols = 8;
            profInfoIndex = currRows;

            this.Rows.Insert(currRows = currRows + 1);
            this.Rows[currRows].Height = 4;
            _currTotRepPrintedHeight += 4;

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("PEZZO", "") + " ID ", false, _currentRegularFontSize);
            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 1], Translator.GetValue("NUMERO_3", ""), false, _currentRegularFontSize);
            // The length caption drops the first character of its translation and adds the
            // distance unit, so it needs a non-empty translation.
            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 2], Translator.GetValue("MISURA", "").Substring(1) +
                String.Format(" ({0})", MeasurementUnits.CurrentDistanceUnit(true)), false, _currentRegularFontSize);

            // The saw measure caption appears only when its column is shown.
            if (_mainMenuExp.chkQtTroncatrice.IsChecked == true)
            {
                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 3],
                Translator.GetValue("QT", "") + String.Format(" ({0})", MeasurementUnits.CurrentDistanceUnit(true)), false, _currentRegularFontSize);
            }

            SetCellAngleStyle(currRows, 4);

            // The item caption appears only when item numbers are shown, and its translation loses
            // its last character.
            if (_mainMenuExp.chkIgnoreItem.IsChecked != true)
            {
                DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 5],
                Translator.GetValue("VOCE_2", "").Substring(0, Translator.GetValue("VOCE_2", "").Length - 1), false, _currentRegularFontSize);
            }

            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 6], Translator.GetValue("PESO", "") + String.Format("({0})", MeasurementUnits.CurrentMassUnit), false, _currentRegularFontSize);

            // Every caption cell gets a thin gray border.
            this.Cells[currRows, 0].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 1].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 2].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 3].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 4].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 5].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
            this.Cells[currRows, 6].Style.Borders.All = new LineDef("0.1mm", System.Drawing.Color.Gray);
        }

        /// <summary>
        /// Adds a class row and returns its index in curRowTotPiece, and 0 in totPieces, which the
        /// caller uses as the class piece counter. It counts the class, then breaks the page when
        /// less than 60 remains or, in separate-page mode, for every class after the first.
        /// Otherwise it puts a separator before each class after the first.
        /// </summary>
        private void RenderByClassInfo(ref int defaultTempHeight, ref int totPgs, ref bool pgBroken, List<int> lstCellsPgHeaderRowIndex, 
            ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            totClasses += 1;

            this.Rows.Insert(currRows = currRows + 1);

            if (_mainMenuExp.chkPrintInSeparetePage.IsChecked == true && totClasses > 1)
            {
                pgBroken = true;
            }

            // The break path matches the one in RenderCutInfo. It leaves pgBroken true so that no
            // separator is drawn right under the new page header.
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 60 || pgBroken == true)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
                pgBroken = true;
            }

            
            // Example: for a second class with no break, two rows 2 high are added, the first with
            // a section line along its bottom, adding 5 to the running height.
            if (totClasses > 1 && pgBroken == false)
            {
                if (_mainMenuExp.chkPrintInSeparetePage.IsChecked != true)
                {
                    // This insert is at currRows itself, which puts the separator before the row
                    // already added for the class.
                    this.Rows.Insert(currRows);
                    this.Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    this.Cells[currRows, 0].SpanCols = 8;
                    this.Cells[currRows, 0].Style.Borders.Bottom = DorraLor.FpReport.Utility.RepStyle.GridLineSepSectionStyle;
                    this.Rows.Insert(currRows = currRows + 1);
                    this.Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    this.Rows.Insert(currRows = currRows + 1);
                }
            }

            // The class name row is 5 high, and the name spans columns 1 and 2.
            this.Rows[currRows].Height = 5;
            _currTotRepPrintedHeight += 5;
            DorraLor.FpReport.Utility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], Translator.GetValue("CLASSE", ":"), false, _currentRegularFontSize);
            this.Cells[currRows, 1].SpanCols = 2;
            DorraLor.FpReport.Utility.RepStyle.SetCellStyle(this.Cells[currRows, 1], classTypeName, false, true, _currentRegularFontSize);
            curRowTotPiece = currRows;
            totPieces = 0;

            // pgBroken is cleared so the next class starts without a pending break.
            pgBroken = false;
        }

        /// <summary>
        /// Puts a borderless two-cell table into the given cell. The left angle caption is aligned
        /// left and the right angle caption aligned right, above the angle drawings of column 4.
        /// </summary>
        private void SetCellAngleStyle(int row, int col)
        {
            RenderTable angleTempRenderTable = new RenderTable(1, 2);
            angleTempRenderTable.CellStyle.Borders.All = null;

            Utility.RepStyle.SetBoldCellStyle(angleTempRenderTable.Cells[0, 0], Translator.GetValue("ANGOLO_SX", "").Trim(), false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(angleTempRenderTable.Cells[0, 1], Translator.GetValue("ANGOLO_DX", "").Trim(), false, _currentRegularFontSize);
            angleTempRenderTable.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            angleTempRenderTable.Cells[0, 0].CellStyle.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
            this.Cells[row, col].RenderObject = angleTempRenderTable;
        }
        #endregion
    }
    #endregion
}
