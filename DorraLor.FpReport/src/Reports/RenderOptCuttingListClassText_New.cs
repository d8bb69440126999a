/*
 * Builds a cutting-list report as one C1 preview table. It groups optimized cut items from the job
 * list by class type and then by profile code. The table is filled in two passes, straight cuts
 * first and arc cuts second, and each profile gets an info row, a column header row, and rows for
 * its bars and pieces. Page breaks are decided by CheckSpace and RenderByClassInfo, which compare
 * the running height in _currTotRepPrintedHeight with Renderer.CurrentPageBodyHeight and record
 * each new page-header row in a list. Once both passes are laid out, UpdateReportTitle and
 * UpdateReportTitleArc write the "page i of total" titles into those recorded rows. Boxes with
 * optimizer parameters, the legend and the configuration line close each section.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Collections.Generic;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.Core.Multilinguismo;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Wpf;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Wpf.CC;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The report is itself the RenderTable that ends up in the document body, and the whole layout
    /// happens in the constructor. Rows are inserted one at a time, and a local currRows cursor is
    /// passed by ref to every helper that adds rows.
    /// </summary>
    public class RenderOptCuttingListClassText_New : RenderTable
    {
        private List<JobItemInfo> _jobItems;
        private Dictionary<string, List<FPProOptItemData>> _dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
        /// <summary>
        /// Main grouping: class type, then profile code, then the cut items. GroupByProfClass fills
        /// it, and both rendering passes walk it in the dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<FPProOptItemData>>> _dctLstGroupedByClassTypeByCode = new Dictionary<string, Dictionary<string, List<FPProOptItemData>>>();
        private Dictionary<string, Dictionary<int, Dictionary<string, List<FPProOptItemData>>>> _dctLstGroupedByClassTypeByUse = new Dictionary<string, Dictionary<int, Dictionary<string, List<FPProOptItemData>>>>();
        private Dictionary<int, Dictionary<string, List<FPProOptItemData>>> _dctLstGroupedByUse = new Dictionary<int, Dictionary<string, List<FPProOptItemData>>>();
        /// <summary>
        /// Estimated height used on the current page. Row heights are added as rows are created,
        /// and the value goes back to SectionHeaderHeight whenever a helper starts a new page.
        /// </summary>
        private double _currTotRepPrintedHeight;
        /// <summary>
        /// The constructor replaces this initial document with the one passed in, and the finished
        /// table is added to that one.
        /// </summary>
        private C1PrintDocument _doc = new C1PrintDocument();
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Loaded once per report. CheckIfClassIsPrintable looks up class names in it.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Taken from the un-optimized cutting list settings and passed to every cell-style call,
        /// so all text in the table uses one size.
        /// </summary>
        private int _currentRegularFontSize;

        public RenderOptCuttingListClassText_New(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(1, 11)
        {
            _currentRegularFontSize = ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;
            _mainMenuExp = mainMenuExp;
            // The button is made visible here unconditionally, and CheckIfClassIsPrintable sets it
            // again when it meets a class that is not printable.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = Visibility.Visible;
            _jobItems = jobItems;
            _doc = doc;
            // Read before the grouping loop so that printability checks in both passes use the
            // same snapshot.
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();

            foreach (JobItemInfo job in jobItems)
            {
                // Grouping is done per job. If the same code appears in more than one job,
                // GroupByProfClass appends the later items to the list the first job created.
                IEnumerable<IGrouping<String, FPProOptItemData>> GroupedByProfCode = job.ListOptItemData.GroupBy(lst => lst.code);
                // Profiles are always grouped by class; the class heading is rendered only when
                // class ordering is checked.
                GroupByProfClass(_dctLstGroupedByClassTypeByCode, GroupedByProfCode);
            }
            //Setting Table Properties
            Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;
            Width = Utility.RepWidth;
            // Column use in both passes: 0 bar count, 1 bar length, 2 residue, 3 measure, 4
            // cut-off position (or spanned by the measure when that option is off), 5 quantity, 6
            // and 7 left and right angles, 8 piece ID, 9 the remaining width.
            Cols[0].Width = 15;
            Cols[1].Width = 10;
            Cols[2].Width = 25;
            Cols[3].Width = 20;
            Cols[4].Width = 15;
            Cols[5].Width = 15;
            Cols[6].Width = 15;
            Cols[7].Width = 15;
            Cols[8].Width = 44;
            Cols[9].Width = Utility.RepWidth - 168;
            Style.Padding.Top = 1;
            //Write Bill Header
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            // The first section header takes up space on page one, so the running height starts
            // there rather than at zero.
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            //Write Data bill

            int defaultTempHeight = 0;
            {
                // The body height is picked by whether the report starts on the first document
                // page. Every break helper takes the value by ref and switches it to the
                // default-page height once the page number becomes 1.
                if (Renderer.CurrentRepPageNumber == 0)
                {
                    defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
                }
                else
                {
                    defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
                }
            }

            //Render report for dritto
            int totPgs = 1;
            // Row indices that carry a page title for the straight-cut section. Index 0 is the
            // header styled just above, and CheckSpace and RenderByClassInfo append one index per
            // new page.
            List<int> lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);
            // Header rows for the arc section. This list starts empty and gets its first entry
            // when the arc section opens a page of its own.
            List<int> lstCellsPgHeaderRowIndexArc = new List<int>();
            // The cursor starts two below the row count, so the first Rows.Insert(currRows += 1)
            // lands just before the last existing row. For example, with 3 rows the cursor starts
            // at 1 and the first insert goes at index 2.
            int currRows = (Rows.Count - 1) - 1;
            // Set by RenderByClassInfo when a class must start on a fresh page. It is reset at the
            // end of each heading.
            bool pgBroken = false;
            // Counts class headings across both passes. Because it is not reset between them, the
            // first arc class heading also counts as "not the first class".
            int totClasses = 0;
            int profInfoIndex;
            // Zero means the next bar in the current profile still has to write the column labels.
            // It is bumped after each bar that produced rows and reset to zero after each profile.
            int print = 0;
            // Overwritten with zero by every class heading.
            int totPieces = 0;
            int totProfPieces = 0;
            double totWeight = 0;
            double totLength;
            int curPieceRow2 = -1;

            // Groups the current job's items by class, code and both treatments. It is used only
            // to detect whether any printable, non-skipped group has arc cuts.
            var GroupedByClassCode = CurrentJob.OptItems.GroupBy(opt => new { opt.classType, opt.code, opt.externalTreatment, opt.internalTreatment });

            // First pass: straight cuts (isarc == 0) for each printable class.
            foreach (var item in _dctLstGroupedByClassTypeByCode)
            {
                if (CheckIfClassIsPrintable(item.Key))
                {
                    string profileClassName = item.Key;
                    // With class ordering on, a heading row is added at the start of each
                    // printable class. It may force a page break.
                    if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value) //if ordered by class render class name
                        RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows, ref totClasses, profileClassName, out curPieceRow2, out totPieces);

                    foreach (var profCode in item.Value)
                    {
                        // In this pass the key also includes stock_code, so the same code and
                        // treatments with different stock codes give separate profile blocks.
                        var GroupedByOptOrder =
                            profCode.Value.GroupBy(optorder => new { optorder.code, optorder.externalTreatment, optorder.internalTreatment, optorder.stock_code });

                        foreach (var treatmentGroup in GroupedByOptOrder)
                        {
                            // The first item of the group supplies the profile data and the
                            // quantity shown in the info row. A non-zero BProfiloDaSaltare skips
                            // the whole group.
                            FPProOptItemData lst = treatmentGroup.First();
                            if (lst.BProfiloDaSaltare == 0)
                            {
                                //Render Prof info
                                Rows.Insert(currRows += 1);
                                // The space check runs after the insert with a 20-unit reserve,
                                // matching the info row's height. On a break, the cursor moves
                                // past the new page header.
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);
                                Rows[currRows].Height = 20;
                                _currTotRepPrintedHeight += 20;
                                // The info row spans columns 0 to 8 and holds the RenderProfInfo
                                // block.
                                Cells[currRows, 0].SpanCols = 9 - 0;
                                profInfoIndex = currRows;
                                // totProfPieces is reset for each profile, so the value shown
                                // belongs to this profile only.
                                totProfPieces = lst.quantity;
                                totLength = 0;
                                totWeight = 0;

                                // Items sharing a BarId are cuts from the same bar. The first item
                                // of each bar carries that bar's length, quantity and residue.
                                var GroupedByBarID = treatmentGroup.GroupBy(FPProOptItemData => FPProOptItemData.BarId);

                                foreach (var bar in GroupedByBarID)
                                {
                                    var item2 = bar.First();

                                    // Only the first item of each bar counts. For example, bars of
                                    // 6500 × 2 and 6000 × 1 give a totLength of 19000.
                                    totLength += item2.length * item2.quantity;
                                }

                                double density = ProfileCache.GetDensity(lst.code);
                                if (density > 0)
                                    totWeight = totWeight + Math.Round(((density * totLength) / 1000), 3);

                                // Receives the totals just computed. This pass counts both
                                // straight and arc items of a bar toward length and weight.
                                Cells[profInfoIndex, 0].RenderObject = new RenderProfInfo(lst, totProfPieces, totLength, totWeight, _currentRegularFontSize, 35);

                                //Render Cut Headers
                                Rows.Insert(currRows += 1);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                // The header row is given height 4, and that same 4 is added to
                                // the running height.
                                Rows[currRows].Height = 4;
                                _currTotRepPrintedHeight += 4;
                                foreach (var bar in GroupedByBarID)
                                {
                                    var item2 = bar.First();
                                    // Only the first bar of a profile writes translated labels
                                    // into the header row. Later bars style the cell at the cursor
                                    // as blank bold text.
                                    if (print == 0)
                                    {
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("NUMERO_BARRE_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("LUNGH_BARRA", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], Translator.GetValue("RESIDUO_DLG_QUOTEMNTTRV", ""), false, _currentRegularFontSize);
                                        // With the cut-off option on, columns 3 and 4 get separate
                                        // labels. Otherwise the measure label spans both columns.
                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                        {
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2", ""), false, _currentRegularFontSize);
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], Translator.GetValue("QT", ""), false, _currentRegularFontSize);
                                        }
                                        else
                                        {
                                            Cells[currRows, 3].SpanCols = 2;
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2", ""), false, _currentRegularFontSize);
                                        }
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("IDL_SX_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], Translator.GetValue("IDL_DX_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 8], Translator.GetValue("ID", ""), false, _currentRegularFontSize);
                                    }
                                    else
                                    {
                                        // The row under the cursor here is the empty row left
                                        // behind by the previous bar, so it only receives blank
                                        // bold styling.
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], "", false, _currentRegularFontSize);
                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                        {
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], "", false,_currentRegularFontSize);
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], "", false, _currentRegularFontSize);
                                        }
                                        else
                                        {
                                            Cells[currRows, 3].SpanCols = 2;
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], "", false, _currentRegularFontSize);
                                        }
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], "", false, _currentRegularFontSize);
                                    }

                                    // A bar whose items are all arc cuts produces no rows in this
                                    // pass and does not advance the print counter.
                                    IEnumerable<FPProOptItemData> optOrder = bar.Where(x => x.isarc == 0);

                                    if (optOrder.Count() > 0)
                                    {
                                        //Render Cut row
                                        Rows.Insert(currRows += 1);
                                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                        Rows[currRows].Height = 4;
                                        _currTotRepPrintedHeight += 4;
                                        // Row backgrounds alternate from this flag, which starts
                                        // at true for each bar.
                                        bool setBackColor2 = true;

                                        bool residuo = false;

                                        // The asterisk marks a residue smaller than the reusable
                                        // scrap threshold. For example, residue 120 with threshold
                                        // 500 prints with "*", and residue 500 or more prints
                                        // plain.
                                        if (item2.Residue == item2.ReusableScrap || item2.Residue > item2.ReusableScrap)
                                        {
                                            residuo = false;
                                        }
                                        else
                                        {
                                            residuo = true;
                                        }

                                        // Bar count, bar length and residue are written only on
                                        // the bar's first cut row. Later piece rows leave columns
                                        // 0 to 2 empty.
                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 0], item2.quantity.ToString(), false, setBackColor2, _currentRegularFontSize);
                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 1], MeasurementUnits.FormatDistance(item2.length, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                        //Residuo
                                        if (residuo)
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(item2.Residue, 1), true, false, 1, 3) + "*", false, setBackColor2, _currentRegularFontSize);
                                        else
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(item2.Residue, 1), true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);

                                        // The loop visits every item of the bar, arc items
                                        // included. Arc items are skipped by the isarc test below,
                                        // so they take no row.
                                        for (int y = 0; y < bar.Count(); ++y)
                                        {
                                            IEnumerable<FPProOptItemData> SortedOptItem;
                                            SortedOptItem = bar.OrderBy(x => x.PieceLen);

                                            // The bar is sorted again on every iteration, and
                                            // ElementAt(y) takes the y-th piece in ascending or
                                            // descending PieceLen order, depending on the radio
                                            // button.
                                            if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                            {
                                                SortedOptItem = bar.OrderBy(x => x.PieceLen);
                                            }
                                            else
                                            {
                                                SortedOptItem = bar.OrderByDescending(x => x.PieceLen);
                                            }

                                            FPProOptItemData lst2 = SortedOptItem.ElementAt(y);
                                            if (lst2.isarc == 0)
                                            {
                                                // With the divide-by-quantity option off, a piece
                                                // with PieceMolt 3 gives three rows, each showing
                                                // quantity "1". With it on, one row shows "3".
                                                if (!_mainMenuExp.chkPrintProfilesDivQta.IsChecked.Value)
                                                {
                                                    for (int whole_pieces = 1; whole_pieces <= lst2.PieceMolt; whole_pieces++)
                                                    {
                                                        // The Values indices come from MainMenuExp and
                                                        // depend on the list type and the profile's
                                                        // mirroring, so left and right can swap for mirrored
                                                        // profiles.
                                                        double sx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, lst2.ProfileMirroring)];
                                                        double dx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, lst2.ProfileMirroring)];
                                                        double len = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                                        double len2 = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                        sx = Math.Round(sx, 2);
                                                        dx = Math.Round(dx, 2);
                                                        // IsBevelledAngle returns a flag and may rewrite the
                                                        // angle through ref. Flagged angles are printed with
                                                        // a leading "! ".
                                                        bool gridlinesx = Utility.IsBevelledAngle(sx, ref sx);
                                                        bool gridlinedx = Utility.IsBevelledAngle(dx, ref dx);

                                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                        {
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(len2, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        }
                                                        else
                                                        {
                                                            Cells[currRows, 3].SpanCols = 2;
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        }
                                                        // Each repeated row stands for a single piece.
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 5], "1", false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 6], gridlinesx == true ? new string('!', 1) + " " + sx.ToString() : sx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 7], gridlinedx == true ? new string('!', 1) + " " + dx.ToString() : dx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 8], lst2.PieceID, false, setBackColor2, _currentRegularFontSize);

                                                        // Writing a row and then inserting the next one
                                                        // leaves the cursor on an empty row after the last
                                                        // piece.
                                                        Rows.Insert(currRows += 1);
                                                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                                        _currTotRepPrintedHeight += 4;
                                                        // Flipping after every row gives the alternating
                                                        // background.
                                                        if (setBackColor2)
                                                            setBackColor2 = false;
                                                        else
                                                            setBackColor2 = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // Same values as the per-piece branch, but written
                                                    // once with the full PieceMolt.
                                                    double sx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, lst2.ProfileMirroring)];
                                                    double dx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, lst2.ProfileMirroring)];
                                                    double len = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                                    double len2 = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    sx = Math.Round(sx, 2);
                                                    dx = Math.Round(dx, 2);
                                                    bool gridlinesx = Utility.IsBevelledAngle(sx, ref sx);
                                                    bool gridlinedx = Utility.IsBevelledAngle(dx, ref dx);

                                                    if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                    {
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(len2, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                    }
                                                    else
                                                    {
                                                        Cells[currRows, 3].SpanCols = 2;
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                    }
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 5], lst2.PieceMolt.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 6], gridlinesx == true ? new string('!', 1) + " " + sx.ToString() : sx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 7], gridlinedx == true ? new string('!', 1) + " " + dx.ToString() : dx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 8], lst2.PieceID, false, setBackColor2, _currentRegularFontSize);
                                                    Rows.Insert(currRows += 1);
                                                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                                    _currTotRepPrintedHeight += 4;
                                                    if (setBackColor2)
                                                        setBackColor2 = false;
                                                    else
                                                        setBackColor2 = true;
                                                }
                                            }
                                        }
                                        // The bottom rule is drawn on the row at the cursor, the
                                        // empty row inserted after the bar's last piece. This
                                        // separates one bar from the next.
                                        Cells[currRows, 0].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 1].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 2].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 3].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 4].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 5].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 6].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 7].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 8].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 9].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        // After the first bar that produced rows, later bars of
                                        // the profile stop writing column labels.
                                        print++;
                                        setBackColor2 = true;
                                    }
                                }
                                //Insert blank row between profiles
                                Rows.Insert(currRows += 1);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                                Rows[currRows].Height = 4;
                                _currTotRepPrintedHeight += 4;
                                // Resetting here makes the next profile write its own column
                                // labels.
                                print = 0;
                            }
                        }
                    }
                }
            }

            //Optimizer parameters
            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
            Rows.Insert(currRows += 1);
            Cells[currRows, 4].SpanCols = 4;
            _currTotRepPrintedHeight += 4;

            // Nested table of labels and values. Row 0 is a title spanning both columns with a
            // bold bottom border.
            RenderTable optParams = new RenderTable(4, 2);
            optParams.CellStyle.Borders.All = null;
            optParams.Cols[0].Width = 150;
            optParams.Cols[1].Width = 50;
            optParams.Cells[0, 0].SpanCols = 2;
            optParams.Cells[0, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[0, 0], Translator.GetValue("PARAMETRI_OTTIMIZZATORE", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[1, 0], Translator.GetValue("SCARTO_TESTA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[2, 0], Translator.GetValue("SCARTO_CODA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[3, 0], Translator.GetValue("SCARTO_LAMA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[4, 0], Translator.GetValue("SCARTO_POSIZIONAMENTO_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            // Values come from the first head item of the current job, formatted with one decimal.
            // ElementAt(0) throws if that collection is empty.
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[1, 1], CurrentJob.HeadOptItems.ElementAt(0).FrontWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[2, 1], CurrentJob.HeadOptItems.ElementAt(0).EndWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[3, 1], CurrentJob.HeadOptItems.ElementAt(0).BladeWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(optParams.Cells[4, 1], CurrentJob.HeadOptItems.ElementAt(0).PositioningWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Cells[currRows, 4].RenderObject = optParams;
            Cells[currRows, 4].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
            Cells[currRows, 4].CellStyle.Borders.All = LineDef.Default;

            //Check if there are arc cuts to print
            bool hasArcCuts = false;
            // The scan stops at the first printable, non-skipped group that contains an arc item.
            foreach (var grp in GroupedByClassCode)
            {
                FPProOptItemData first = grp.First();
                if (CheckIfClassIsPrintable(first.classType) && first.BProfiloDaSaltare == 0)
                {
                    IEnumerable<FPProOptItemData> arcItems = grp.Where(x => x.isarc == 1);
                    if (arcItems.Count() >= 1)
                    {
                        hasArcCuts = true;
                        break;
                    }
                }
            }

            if (hasArcCuts)
            {
                // Without the separate-page option, the arc section still always starts on a new
                // page. A legend and the config line close the straight section, and a header row
                // is recorded in the arc list.
                if (!_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value)
                {
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                    Rows.Insert(currRows += 1);
                    Cells[currRows, 4].SpanCols = 4;
                    _currTotRepPrintedHeight += 4;
                    currRows = AddLeggend(currRows);
                    currRows = AddCurrConfigInfo(currRows);
                    // This check records into the arc header list, so if it breaks, the extra page
                    // gets an arc-section title.
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 5);
                    Rows.Insert(currRows += 1);
                    Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                    Renderer.IncrementRepCurrentPageNumber();
                    lstCellsPgHeaderRowIndexArc.Add(currRows);
                    // Skips the header and the row after it, the same step CheckSpace takes after
                    // a page header.
                    currRows = currRows + 2;
                    _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                    // totPgs is shared by both sections, so the arc titles show the total pages of
                    // the whole report.
                    totPgs = totPgs + 1;
                }
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            //Render arc cuts
            bool firstArcProfile = true;
            // Second pass: arc cuts, with the same layout but arc angle indices and the arc header
            // list.
            foreach (var item in _dctLstGroupedByClassTypeByCode)
            {
                // Reset per class, so the class heading is written once, before the first profile
                // of that class that has arc cuts. Classes without arc cuts get no heading here.
                firstArcProfile = true;
                if (CheckIfClassIsPrintable(item.Key))
                {
                    foreach (var profCode in item.Value)
                    {
                        var GroupedByOptOrder =
                            profCode.Value.GroupBy(optorder => new { optorder.code, optorder.externalTreatment, optorder.internalTreatment });

                        foreach (var treatmentGroup in GroupedByOptOrder)
                        {
                            FPProOptItemData lst = treatmentGroup.First();
                            IEnumerable<FPProOptItemData> optOrder = treatmentGroup.Where(x => x.isarc == 1);

                            // Only groups that have arc items and are not flagged for skipping are
                            // rendered.
                            if (optOrder.Count() >= 1 && lst.BProfiloDaSaltare == 0)
                            {
                                string profileClassName = item.Key;
                                if (firstArcProfile)
                                {
                                    // With the separate-page option on, totClasses is already past
                                    // one from the first pass, so this heading forces a new page.
                                    if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value) //if ordered by class render class name
                                        RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndexArc, ref currRows, ref totClasses, profileClassName, out curPieceRow2, out totPieces);
                                }
                                firstArcProfile = false;

                                //Render Prof info
                                Rows.Insert(currRows += 1);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 20);
                                Rows[currRows].Height = 20;
                                _currTotRepPrintedHeight += 20;
                                Cells[currRows, 0].SpanCols = 9 - 0;
                                profInfoIndex = currRows;
                                totProfPieces = lst.quantity;
                                totLength = 0;
                                totWeight = 0;

                                // Bars and totals are built from arc items only, so length and
                                // weight here cover the arc cuts alone.
                                List<FPProOptItemData> LstOptItem = optOrder.ToList();

                                var GroupedByBarID = LstOptItem.GroupBy(FPProOptItemData => FPProOptItemData.BarId);

                                foreach (var bar in GroupedByBarID)
                                {
                                    var item2 = bar.First();

                                    totLength += item2.length * item2.quantity;
                                }

                                double density = ProfileCache.GetDensity(lst.code);
                                if (density > 0)
                                    totWeight = totWeight + Math.Round(((density * totLength) / 1000), 3);

                                Cells[profInfoIndex, 0].RenderObject = new RenderProfInfo(lst, totProfPieces, totLength, totWeight, _currentRegularFontSize, 35);

                                //Render Cut Headers
                                Rows.Insert(currRows += 1);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 15);
                                Rows[currRows].Height = 4;
                                _currTotRepPrintedHeight += 4;
                                foreach (var bar in GroupedByBarID)
                                {
                                    var item2 = bar.First();

                                    // The print counter was reset after the previous profile, so
                                    // each profile writes its labels once.
                                    if (print == 0)
                                    {
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("NUMERO_BARRE_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("LUNGH_BARRA", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], Translator.GetValue("RESIDUO_DLG_QUOTEMNTTRV", ""), false, _currentRegularFontSize);
                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                        {
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2", ""), false, _currentRegularFontSize);
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], Translator.GetValue("QT", ""), false, _currentRegularFontSize);
                                        }
                                        else
                                        {
                                            Cells[currRows, 3].SpanCols = 2;
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2", ""), false, _currentRegularFontSize);
                                        }
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("QUANTITA", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("IDL_SX_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], Translator.GetValue("IDL_DX_2", ""), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 8], Translator.GetValue("ID", ""), false, _currentRegularFontSize);
                                    }
                                    else
                                    {
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], "", false, _currentRegularFontSize);
                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                        {
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], "", false, _currentRegularFontSize);
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], "", false, _currentRegularFontSize);
                                        }
                                        else
                                        {
                                            Cells[currRows, 3].SpanCols = 2;
                                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], "", false, _currentRegularFontSize);
                                        }
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], "", false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], "", false, _currentRegularFontSize);
                                    }

                                    IEnumerable<FPProOptItemData> arcOrder = bar.Where(x => x.isarc == 1);

                                    if (arcOrder.Count() > 0)
                                    {
                                        //Render Cut row
                                        Rows.Insert(currRows += 1);
                                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 15);
                                        Rows[currRows].Height = 4;
                                        _currTotRepPrintedHeight += 4;
                                        bool setBackColor2 = true;

                                        bool residuo = false;

                                        // Same residue rule as the straight pass: a residue below
                                        // the reusable scrap threshold gets an asterisk.
                                        if (item2.Residue == item2.ReusableScrap || item2.Residue > item2.ReusableScrap)
                                        {
                                            residuo = false;
                                        }
                                        else
                                        {
                                            residuo = true;
                                        }

                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 0], item2.quantity.ToString(), false, setBackColor2, _currentRegularFontSize);
                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 1], MeasurementUnits.FormatDistance(item2.length, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);

                                        //Residuo
                                        if (residuo)
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(item2.Residue, 1), true, false, 1, 3) + "*", false, setBackColor2, _currentRegularFontSize);
                                        else
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(item2.Residue, 1), true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);

                                        // The loop visits every item of the bar, but only arc
                                        // items produce rows.
                                        for (int y = 0; y < bar.Count(); ++y)
                                        {
                                            IEnumerable<FPProOptItemData> SortedOptItem;
                                            SortedOptItem = bar.OrderBy(x => x.PieceLen);

                                            if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                            {
                                                SortedOptItem = bar.OrderBy(x => x.PieceLen);
                                            }
                                            else
                                            {
                                                SortedOptItem = bar.OrderByDescending(x => x.PieceLen);
                                            }

                                            FPProOptItemData lst2 = SortedOptItem.ElementAt(y);

                                            if (lst2.isarc == 1)
                                            {
                                                if (!_mainMenuExp.chkPrintProfilesDivQta.IsChecked.Value)
                                                {
                                                    // The row count follows the same rule as the
                                                    // straight pass: one row per piece unless
                                                    // divide-by-quantity is on.
                                                    for (int whole_pieces = 1; whole_pieces <= lst2.PieceMolt; whole_pieces++)
                                                    {
                                                        double sx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, lst2.ProfileMirroring)];
                                                        double dx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, lst2.ProfileMirroring)];
                                                        double len = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                        double len2 = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                        // Arc angles are printed as their supplement after
                                                        // rounding. For example, a stored 45.123 becomes
                                                        // 45.12 and prints as 134.88.
                                                        sx = 180 - (Math.Round(sx, 2));
                                                        dx = 180 - (Math.Round(dx, 2));
                                                        bool gridlinesx = Utility.IsBevelledAngle(sx, ref sx);
                                                        bool gridlinedx = Utility.IsBevelledAngle(dx, ref dx);
                                                        if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                        {
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(len2, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        }
                                                        else
                                                        {
                                                            Cells[currRows, 3].SpanCols = 2;
                                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        }
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 5], "1", false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 6], gridlinesx == true ? new string('!', 1) + " " + sx.ToString() : sx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 7], gridlinedx == true ? new string('!', 1) + " " + dx.ToString() : dx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 8], lst2.PieceID, false, setBackColor2, _currentRegularFontSize);

                                                        Rows.Insert(currRows += 1);
                                                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 15);
                                                        _currTotRepPrintedHeight += 4;

                                                        if (setBackColor2)
                                                            setBackColor2 = false;
                                                        else
                                                            setBackColor2 = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // Single-row form for an arc piece. Angles are
                                                    // supplemented the same way as in the per-piece
                                                    // branch.
                                                    double sx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, lst2.ProfileMirroring)];
                                                    double dx = lst2.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, lst2.ProfileMirroring)];
                                                    double len = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    double len2 = Math.Round(lst2.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    sx = 180 - (Math.Round(sx, 2));
                                                    dx = 180 - (Math.Round(dx, 2));
                                                    bool gridlinesx = Utility.IsBevelledAngle(sx, ref sx);
                                                    bool gridlinedx = Utility.IsBevelledAngle(dx, ref dx);
                                                    if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                    {
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(len2, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                    }
                                                    else
                                                    {
                                                        Cells[currRows, 3].SpanCols = 2;
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(len, true, false, 1, 3), false, setBackColor2, _currentRegularFontSize);
                                                    }
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 5], lst2.PieceMolt.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 6], gridlinesx == true ? new string('!', 1) + " " + sx.ToString() : sx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 7], gridlinedx == true ? new string('!', 1) + " " + dx.ToString() : dx.ToString(), false, setBackColor2, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 8], lst2.PieceID, false, setBackColor2, _currentRegularFontSize);

                                                    Rows.Insert(currRows += 1);
                                                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 15);
                                                    _currTotRepPrintedHeight += 4;

                                                    if (setBackColor2)
                                                        setBackColor2 = false;
                                                    else
                                                        setBackColor2 = true;
                                                }
                                            }
                                        }
                                        // Draws the bar separator on the trailing empty row, as in
                                        // the straight pass.
                                        Cells[currRows, 0].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 1].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 2].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 3].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 4].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 5].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 6].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 7].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 8].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                        Cells[currRows, 9].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;

                                        print = print + 1;
                                        setBackColor2 = true;
                                    }
                                }
                                //Insert blank row between profiles
                                Rows.Insert(currRows += 1);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndexArc, ref currRows, 5);
                                Rows[currRows].Height = 4;
                                _currTotRepPrintedHeight += 4;
                                // Starts the next arc profile with its column labels.
                                print = 0;
                            }
                        }
                    }
                }
            }

            // The table is added to the document before the titles and the final rows are written,
            // and those later changes are made on the same object.
            _doc.Body.Children.Add(this);
            // Titles are filled in after both passes. Each recorded header shows its position in
            // its own list, for example "( 2 <of> 5 )", with totPgs as counted at this point.
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);
            // The arc header rows are numbered from 1 within the arc list, but they share the
            // report-wide total.
            UpdateReportTitleArc(totPgs, lstCellsPgHeaderRowIndexArc, totPieces);
            //Insert Area
            Rows.Insert(currRows += 1);
            Cells[currRows, 4].SpanCols = 4;
            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
            _currTotRepPrintedHeight += 4;

            // The arc parameter box is added only when an arc cut was detected. It reads the other
            // head collection of the current job.
            if (hasArcCuts)
            {
                Rows.Insert(currRows += 1);
                Cells[currRows, 4].SpanCols = 4;
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                _currTotRepPrintedHeight += 4;

                RenderTable arcParams = new RenderTable(4, 2);
                arcParams.CellStyle.Borders.All = null;
                arcParams.Cols[0].Width = 150;
                arcParams.Cols[1].Width = 50;
                arcParams.Cells[0, 0].SpanCols = 2;
                arcParams.Cells[0, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[0, 0], Translator.GetValue("PARAMETRI_OTTIMIZZATORE", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[1, 0], Translator.GetValue("SCARTO_TESTA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[2, 0], Translator.GetValue("SCARTO_CODA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[3, 0], Translator.GetValue("SCARTO_LAMA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[4, 0], Translator.GetValue("SCARTO_POSIZIONAMENTO_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                // Like the straight-cut box, this reads element 0 and throws if that collection is
                // empty.
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[1, 1], CurrentJob.HeadOpaItems.ElementAt(0).FrontWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[2, 1], CurrentJob.HeadOpaItems.ElementAt(0).EndWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[3, 1], CurrentJob.HeadOpaItems.ElementAt(0).BladeWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(arcParams.Cells[4, 1], CurrentJob.HeadOpaItems.ElementAt(0).PositioningWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Cells[currRows, 4].RenderObject = arcParams;
                Cells[currRows, 4].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
                Cells[currRows, 4].CellStyle.Borders.All = LineDef.Default;
            }

            //Draw Leggend
            Rows.Insert(currRows += 1);
            currRows = AddLeggend(currRows);
            currRows = AddCurrConfigInfo(currRows);
        }

        /// <summary>
        /// Page-break helper for ordinary rows. When less than space remains on the page, it closes
        /// the page with the legend and config rows, writes a new section header, records its row
        /// in the given list, and advances page counters and the cursor.
        /// </summary>
        void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 5)
        {
            // For example, with a body height of 250, 240 already used and space 15, 10 < 15
            // triggers a break. With space 5 the row would fit.
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < space)
            {
                // The legend goes into the row the caller has just inserted, so that row ends up
                // on the closing page.
                currRows = AddLeggend(currRows);
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                // The row recorded here receives its "page i of total" text later, from
                // UpdateReportTitle or UpdateReportTitleArc, whichever list was passed.
                lstCellsPgHeaderRowIndex.Add(currRows);
                // Skips the header and the following row, so the caller writes its content two
                // rows below the header.
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                // Once the report reaches page 1, the tracked body height switches to the
                // default-page value.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }

        /// <summary>
        /// Writes the translated residue legend in a cell spanning seven columns, inserts a fresh
        /// row after it and returns the new cursor.
        /// </summary>
        private int AddLeggend(int currRows)
        {
            string legenda = Translator.GetValue("ID_LEGENDA_RESIDUO", "");
            //Message Cell
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], legenda, _currentRegularFontSize);
            // The returned index points at an empty row, so callers can keep writing without
            // inserting one themselves.
            Rows.Insert(currRows += 1);
            return currRows;
        }

        /// <summary>
        /// Fills a cell with a small outline drawn from four lines plus the text "length x count".
        /// Spacing is removed and borders are set on top and bottom.
        /// </summary>
        void CreateFakePiece(TableCell Cell, double lung, int molt)
        {
            Cell.Style.Padding.Left = 0f;
            Cell.Style.Borders.Bottom = LineDef.Default;
            Cell.Style.Borders.Top = LineDef.Default;
            Cell.Style.Padding.All = 0;
            Cell.Style.TextAlignHorz = AlignHorzEnum.Center;
            Cell.Style.TextAlignVert = AlignVertEnum.Center;
            //Filo superiore-sinistro
            RenderLine sx = new RenderLine(new Unit(0, default(UnitTypeEnum)), new Unit(0, default(UnitTypeEnum)), new Unit(16, default(UnitTypeEnum)), new Unit(0, default(UnitTypeEnum)), LineDef.Default);
            //Filo superiore-destro
            RenderLine dx = new RenderLine(new Unit(16, default(UnitTypeEnum)), new Unit(0, default(UnitTypeEnum)), new Unit(13, default(UnitTypeEnum)), new Unit(3, default(UnitTypeEnum)), LineDef.Default);
            //Filo inferiore-Destro
            RenderLine dxBot = new RenderLine(new Unit(13, default(UnitTypeEnum)), new Unit(3, default(UnitTypeEnum)), new Unit(3, default(UnitTypeEnum)), new Unit(3, default(UnitTypeEnum)), LineDef.Default);
            //filo inferiore sinistro
            RenderLine dxBot2 = new RenderLine(new Unit(3, default(UnitTypeEnum)), new Unit(3, default(UnitTypeEnum)), new Unit(0, default(UnitTypeEnum)), new Unit(0, default(UnitTypeEnum)), LineDef.Default);
            //Rappresenta la num.pezzi - misura - num.pezzi		
            Font f = FontCache.GetFontObject(System.Drawing.FontFamily.GenericSerif.ToString(), 5, System.Drawing.FontStyle.Bold);
            // The length is rounded to two decimals. For example, 1234.567 with count 2 shows
            // "1234.57 x 2".
            double tst = Math.Round(lung, 2);
            RenderText rText = new RenderText(tst.ToString() + " x " + molt.ToString(), f, AlignHorzEnum.Center);

            Cell.Area.Children.Add(sx);
            Cell.Area.Children.Add(dx);
            Cell.Area.Children.Add(dxBot);
            Cell.Area.Children.Add(dxBot2);
            Cell.Style.Font = f;
            // Only the text of the RenderText is used. It is copied onto the cell together with
            // the font.
            Cell.Text = rText.Text;
        }

        /// <summary>
        /// Writes the page title into every header row in the list. The header at list position i
        /// gets i+1 as its page number and totPgs as the total.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string cycleTranslate = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO", "");
            // The last two characters of the translated title are dropped before the cycle count
            // is appended, so the translation must be at least two characters long or Substring
            // throws.
            cycleTranslate = cycleTranslate.Substring(0, cycleTranslate.Length - 2);
            cycleTranslate = cycleTranslate + CurrentJob.NumCyclesOpt;

            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {
                // The format has two empty placeholders, which leave spaces between the dash and
                // the parenthesis. With three headers and totPgs 3, the first reads "… - ( 1 <of>
                // 3 )".
                Cells[lstCellsPgHeaderRowIndex[i], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )", cycleTranslate, "", "", i + 1, Translator.GetValue("di", ""), totPgs);
            }
        }
        /// <summary>
        /// Same as UpdateReportTitle, with "-" plus the translated arc label appended to each
        /// arc-section header.
        /// </summary>
        private void UpdateReportTitleArc(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string cycleTranslate = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO", "");
            cycleTranslate = cycleTranslate.Substring(0, cycleTranslate.Length - 2);
            cycleTranslate = cycleTranslate + CurrentJob.NumCyclesOpt;
            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {
                Cells[lstCellsPgHeaderRowIndex[i], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )", cycleTranslate, "", "", i + 1, Translator.GetValue("di", ""), totPgs) + "-" + Translator.GetValue("ARCHI", "");
            }
        }

        /// <summary>
        /// Decides whether a class is rendered. A class name missing from the print-group list
        /// counts as printable, and only a matching entry with IsPrintable false excludes it.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {

            // The main menu is given every class name checked, whatever the outcome of the check.
            _mainMenuExp.ListPrintableClasses(profileClassName);

            GruppiStampaInfo currInfo = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);

            if (currInfo == null || currInfo.IsPrintable)
                return true;

            // An excluded class makes the un-optimized cutting-list button visible before the
            // method returns false.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = Visibility.Visible;

            return false;
        }

        /// <summary>
        /// Sorts list items for one profile code into a map of element type, then code, then items.
        /// A new type key gets its own inner map. An existing one gains this code, and
        /// Dictionary.Add throws if the code is already under that type.
        /// </summary>
        private void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUse, List<FPProLstItemData> lstProf)
        {
            IEnumerable<IGrouping<int, FPProLstItemData>> GroupedByUse = lstProf.GroupBy(use => use.ElementType);
            Dictionary<string, List<FPProLstItemData>> profByClass;
            foreach (IGrouping<int, FPProLstItemData> use in GroupedByUse)
            {
                profByClass = new Dictionary<string, List<FPProLstItemData>>();
                // The empty dictionary assigned just above is replaced by TryGetValue's result
                // whichever way the lookup goes.
                if (!dctLstGroupedByUse.TryGetValue(use.Key, out profByClass))
                {
                    Dictionary<string, List<FPProLstItemData>> profByCode = new Dictionary<string, List<FPProLstItemData>>();
                    profByCode.Add(profCode, use.ToList<FPProLstItemData>());
                    dctLstGroupedByUse.Add(use.Key, profByCode);
                }
                else
                {
                    profByClass.Add(profCode, use.ToList<FPProLstItemData>());
                }
            }
        }
        /// <summary>
        /// Merges one job's code groups into the class-by-code map. A group's class is taken from
        /// its first item, so a code whose items carry different classes is filed under the first
        /// one only.
        /// </summary>
        private void GroupByProfClass(Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProOptItemData>> groupedByProfCode)
        {
            Dictionary<string, List<FPProOptItemData>> profByClass;
            List<FPProOptItemData> lstByClass;
            foreach (IGrouping<string, FPProOptItemData> prof in groupedByProfCode)
            {
                profByClass = new Dictionary<string, List<FPProOptItemData>>();
                // Example: code A in class X from the first job creates X→A. Code A from a later
                // job hits this lookup and appends to the same list.
                if (dcLstGroupedByClassByCode.TryGetValue(prof.ToList<FPProOptItemData>()[0].classType, out profByClass))
                {
                    lstByClass = new List<FPProOptItemData>();
                    // The lookup and the new entries both use the raw code as key, so codes that
                    // differ only by case or spacing get separate entries.
                    if (profByClass.TryGetValue(prof.Key, out lstByClass))
                    {
                        lstByClass.AddRange(prof);
                    }
                    else
                    {
                        lstByClass = new List<FPProOptItemData>();
                        lstByClass.AddRange(prof);
                        profByClass.Add(prof.Key, lstByClass);
                    }
                }
                else
                {
                    profByClass = new Dictionary<string, List<FPProOptItemData>>();
                    profByClass.Add(prof.Key, prof.ToList<FPProOptItemData>());
                    // A class not seen before gets a new inner map holding just this code.
                    dcLstGroupedByClassByCode.Add(prof.ToList<FPProOptItemData>()[0].classType, profByClass);
                }
            }

        }

        /// <summary>
        /// Styles one compact cut row and adds the item to the running totals. It breaks the page
        /// when less than 6 units remain, writing only the config line on the closing page, without
        /// a legend.
        /// </summary>
        private void RenderCutInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref bool setBackColor, ref double totWeight, ref int totLength, FPProOptItemData lst, ref int totPieces, int FakePieces)
        {
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 6)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
            // Toggled before styling, so consecutive calls alternate the background flag handed
            // back to the caller.
            setBackColor = !setBackColor; //to render a grayscale background for cuts
            Rows[currRows].Height = 3;
            LineDef Thick = new LineDef(3, Color.Black);
            LineDef ThickGray = new LineDef(3, Color.Gray);

            Cells[currRows, 3].Style.Borders.Bottom = LineDef.Default;
            // The thick gray left border on column 3 and right border on column 9 frame the cut
            // strip. Columns 3 to 9 get thin top and bottom lines.
            Cells[currRows, 3].Style.Borders.Left = ThickGray;
            Cells[currRows, 3].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 3].Style.Padding.Left = 0f;

            Cells[currRows, 9].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 9].Style.Borders.Right = ThickGray;
            Cells[currRows, 9].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 9].Style.Padding.Left = 0f;

            Cells[currRows, 4].Style.Padding.Left = 0f;
            Cells[currRows, 4].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 4].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 4].Style.Padding.All = 0;

            Cells[currRows, 5].Style.Padding.Left = 0f;
            Cells[currRows, 5].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 5].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 5].Style.Padding.All = 0;

            Cells[currRows, 6].Style.Padding.Left = 0f;
            Cells[currRows, 6].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 6].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 6].Style.Padding.All = 0;

            Cells[currRows, 7].Style.Padding.Left = 0f;
            Cells[currRows, 7].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 7].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 7].Style.Padding.All = 0;

            Cells[currRows, 8].Style.Padding.Left = 0f;
            Cells[currRows, 8].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 8].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 8].Style.Padding.All = 0;

            totPieces = totPieces + lst.quantity;
            // The length is truncated to int after multiplying. For example, 1500.7 × 3 = 4502.1
            // adds 4502, and the quantity adds 3 to totPieces.
            totLength = totLength + (int)(lst.length * lst.quantity);
        }
        /// <summary>
        /// Writes the current configuration text in a cell spanning seven columns, inserts a row
        /// after it and returns the new cursor.
        /// </summary>
        private int AddCurrConfigInfo(int currRows)
        {
            string configInfo = _mainMenuExp.CurrentUnoptCuttingListConfig;
            // This reads the checkbox chkQtTroncatrice, which is a separate control from the
            // chkOptQtTroncatrice used by the cut columns. When it is checked, a "QT=…"
            // explanation is appended.
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
                configInfo = String.Format("{0} , {1}={2}", configInfo, Translator.GetValue("QT", ""), Translator.GetValue("QUOTA_TRONCATR_SENZA_CS", ""));
            //Message Cell
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], configInfo, _currentRegularFontSize);
            Rows.Insert(currRows += 1);
            return currRows;

        }
        /// <summary>
        /// Adds a 30-high profile info row and a column header row. It returns the info row's index
        /// so the caller can place content there, and breaks the page first when less than 50 units
        /// remain.
        /// </summary>
        private void RenderByProfInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, out int profInfoIndex)
        {
            Rows.Insert(currRows += 1);
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 50)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
            Rows[currRows].Height = 30;
            _currTotRepPrintedHeight += 30;
            // Unlike the 9-column span used by the passes, this info row spans eight columns.
            Cells[currRows, 0].SpanCols = 8 - 0;
            profInfoIndex = currRows;

            Rows.Insert(currRows += 1);
            Rows[currRows].Height = 4;
            _currTotRepPrintedHeight += 4;
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("PEZZO", "") + " ID ", true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("NUMERO_3", ""), true, _currentRegularFontSize);
            // The first character of the measure label is dropped, and the current distance unit
            // is appended in parentheses.
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], Translator.GetValue("MISURA", "").Substring(1) + " (" + MeasurementUnits.CurrentDistanceUnit(true) + ")", true, _currentRegularFontSize);
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("QT", "") + " (" + MeasurementUnits.CurrentDistanceUnit(true) + ")", true, _currentRegularFontSize);
            SetCellAngleStyle(currRows, 4);
            // The item column label is shown only when items are not ignored. Its last character
            // is cut off.
            if (!_mainMenuExp.chkIgnoreItem.IsChecked.Value)
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("VOCE_2", "").Substring(0, Translator.GetValue("VOCE_2", "").Length - 1), true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("PESO", "") + "(" + MeasurementUnits.CurrentMassUnit + ")", true, _currentRegularFontSize);



        }
        /// <summary>
        /// Writes a class heading row. When it is not the first class, it either forces a new page
        /// (separate-page option, or less than 60 units left) or inserts a separator line. It
        /// returns the heading row and resets the caller's piece total.
        /// </summary>
        private void RenderByClassInfo(ref int defaultTempHeight, ref int totPgs, ref bool pgBroken, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            totClasses = totClasses + 1;
            Rows.Insert(currRows += 1);
            // With the separate-page option, every class after the first starts a new page,
            // whatever space remains.
            if (_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value && totClasses > 1)
            {
                pgBroken = true;
            }

            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 60 || pgBroken)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows = currRows + 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs = totPgs + 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
                // Set after any break so the separator below is not drawn at the top of a fresh
                // page.
                pgBroken = true;
            }
            if (totClasses > 1 && !pgBroken)
            {
                if (!_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value)
                {
                    // The insert goes at the cursor itself, not after it, so the separator row
                    // lands before the row inserted at the start of this method.
                    Rows.Insert(currRows);
                    Rows[currRows].Height = 2;
                    // Each 2-high spacer row adds 2.5 to the running height.
                    _currTotRepPrintedHeight += 2.5;
                    Cells[currRows, 0].SpanCols = 8;
                    Cells[currRows, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                    Rows.Insert(currRows += 1);
                    Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    Rows.Insert(currRows += 1);
                }
            }
            // The heading row holds the translated class label in column 0 and the class name
            // spanning columns 1 and 2.
            Rows[currRows].Height = 5;
            _currTotRepPrintedHeight += 5;
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("CLASSE", ""), false, _currentRegularFontSize);
            Cells[currRows, 1].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(Cells[currRows, 1], classTypeName, false, true, _currentRegularFontSize);
            curRowTotPiece = currRows;
            totPieces = 0;

            // Cleared on exit so the next heading works out its own break.
            pgBroken = false;
        }

        /// <summary>
        /// Places a nested one-row table with the left-angle label aligned left and the right-angle
        /// label aligned right into the given cell, then adds a dashed bottom border.
        /// </summary>
        void SetCellAngleStyle(int row, int col)
        {
            RenderTable cellAnlge = new RenderTable(1, 2);
            cellAnlge.CellStyle.Borders.All = null;
            Utility.RepStyle.SetBoldCellStyle(cellAnlge.Cells[0, 0], Translator.GetValue("ANGOLO_SX", "").Trim(), false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(cellAnlge.Cells[0, 1], Translator.GetValue("ANGOLO_DX", "").Trim(), false, _currentRegularFontSize);
            cellAnlge.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            cellAnlge.Cells[0, 0].CellStyle.TextAlignHorz = AlignHorzEnum.Left;
            Cells[row, col].RenderObject = cellAnlge;
            // The dashed border goes on the host cell, while the nested table itself has no
            // borders.
            Cells[row, col].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;
        }
    }
}
