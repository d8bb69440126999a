/*
 * Builds an optimized cutting list as a C1 print-document table. The constructor groups the
 * current job's optimized items by profile code, stock code and treatments, and writes a block for
 * each printable, non-skipped profile: a summary row, then a bar row and piece rows for each bar.
 * Straight pieces come first; arc pieces follow in a separate section, and each section ends with
 * a nested table of optimizer waste values. Page breaks are produced by tracking the printed
 * height: CheckSpace and the Render* helpers compare it with the renderer's body height, write
 * legend and configuration rows, start a new section header and record its row index, so
 * UpdateReportTitle and UpdateReportTitleArc can number the pages at the end. The MainMenuExp
 * controls passed in decide class grouping, the column layout, sort order, rows per piece or per
 * quantity, and whether a per-class weight table is added after the main table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Data;

using C1.C1Preview;
using ElementiSoft.ElemeDll.Data;
using ElementiSoft.ElemeDll.DataSources.LanguageSource;
using System.Drawing;
using C1.C1Report;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using System.Windows.Media;
using DorraLor.Core;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Reports.Utility;
using DorraLor.xModule.Cnc;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The report is itself a RenderTable, filled through Rows.Insert and Cells, and its own
    /// constructor adds it to the document body. The fields hold the running printed height, the
    /// menu that supplies the options, and the printable-class list. The helper methods share these
    /// fields with the constructor, together with the row cursor and page counters it passes by
    /// ref, so a helper that breaks a page also moves the constructor's cursor.
    /// </summary>
    public class RenderOptCuttingListText_New : RenderTable
    {
        /// <summary>
        /// The _jobitems
        /// </summary>
        private List<JobItemInfo> _jobItems;

        /// <summary>
        /// The _curr tot rep printed height
        /// </summary>
        private double _currTotRepPrintedHeight;
        /// <summary>
        /// The _main menu exp
        /// </summary>
        private MainMenuExp _mainMenuExp;
        /// <summary>
        ///  info for printable classes.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;

        /// <summary>
        /// The _dct LST grouped by code
        /// </summary>
        Dictionary<string, List<FPProLstItemData>> _dctLstGroupedByCode = new Dictionary<string, List<FPProLstItemData>>();
        /// <summary>
        /// The _dct LST grouped by class type by code
        /// </summary>
        Dictionary<string, Dictionary<string, List<FPProLstItemData>>> _dctLstGroupedByClassTypeByCode = new Dictionary<string, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        /// The _dct LST grouped by class type by use
        /// </summary>
        Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> _dctLstGroupedByClassTypeByUse = new Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>>();
        /// <summary>
        /// The _dct LST grouped by use
        /// </summary>
        Dictionary<int, Dictionary<string, List<FPProLstItemData>>> _dctLstGroupedByUse = new Dictionary<int, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        ///  current document.
        /// </summary>
        private C1PrintDocument _doc = new C1PrintDocument();

        /// <summary>
        ///  current font type.
        /// </summary>
        private int _currentRegularFontSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderOptCuttingListText_New"/> class.
        /// </summary>
        public RenderOptCuttingListText_New()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderOptCuttingListText_New"/> class.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="jobItems">The job items.</param>
        /// <param name="mainMenuExp">The main menu exp.</param>
        public RenderOptCuttingListText_New(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(1, 9)
        {
            // The font size comes from the unoptimized cutting-list settings and is passed to the
            // cell-style calls below, so changing it resizes the text of most cells this class
            // writes.
            _currentRegularFontSize = ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;
            _mainMenuExp = mainMenuExp;
            // The button is made visible for every report built here; CheckIfClassIsPrintable sets
            // it visible again whenever a class is filtered out.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
            _jobItems = jobItems;
            _doc = doc;
            // The list is read once per instance; CheckIfClassIsPrintable searches this result for
            // every profile group of every section.
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();
            // Shared by ref with RenderByClassInfo, which sets it when it forces a page and clears
            // it before returning.
            bool pgBroken = false;
            // Counts calls to RenderByClassInfo. With the separate-page option, any count above
            // one forces a new page.
            int totClasses = 0;
            // Buckets items by class and then by code. The grouping loop fills it, and only
            // RenderResocontoTable reads it, at the end, when chkAccountByClassOpt is checked.
            Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dctLstGroupedByClassByCode = new Dictionary<string, Dictionary<string, List<FPProOptItemData>>>();
            // Items merged across job items under their profile code, filled when the report is
            // not printed by class.
            Dictionary<string, List<FPProOptItemData>> dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
            #region group by class / code
            // Grouping reads the items attached to _jobItems, while the rendering loops below read
            // CurrentJob.OptItems, so of everything drawn only the per-class weight table depends
            // on _jobItems.
            foreach (JobItemInfo jobItem in _jobItems)
            {
                // GroupBy is deferred, so the grouping is recomputed each time a consumer below
                // enumerates this sequence, up to twice for one job item.
                var groupedByProfCode = jobItem.ListOptItemData.GroupBy(lst => lst.code);
                // The Value of the nullable IsChecked throws InvalidOperationException when a
                // checkbox is in the indeterminate null state; every option in this class is read
                // this way.
                if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
                {
                    // When printing by class, the class buckets are filled whether or not the
                    // weight summary is requested, and the code-only dictionary stays empty.
                    GroupByProfClass(dctLstGroupedByClassByCode, groupedByProfCode);
                }
                else
                {
                    foreach (var item in groupedByProfCode)
                    {
                        // Several job items can share a profile code; their lists are
                        // concatenated, so one key ends up holding the items of all of them.
                        if (dctLstGroupedByCode.ContainsKey(item.Key))
                        {
                            dctLstGroupedByCode[item.Key].AddRange(item);
                        }
                        else
                        {
                            dctLstGroupedByCode.Add(item.Key, item.ToList());
                        }
                    }
                    // Without print-by-class, the class buckets are filled only when the weight
                    // summary is requested, because RenderResocontoTable is their only reader.
                    if (_mainMenuExp.chkAccountByClassOpt.IsChecked.Value)
                    {
                        GroupByProfClass(dctLstGroupedByClassByCode, groupedByProfCode);
                    }

                }
            }
            #endregion
            #region Table Setup
            // All cells get the report's white grid separator; later code sets single bottom
            // borders to draw a line under each bar.
            Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;
            // Setup table layout:
            this.Width = Utility.RepWidth;
            // Columns 0 to 8 hold, in order: bar quantity, bar length, residue, piece length, the
            // QuotaTroncatrice value, piece count, the left and right angles, and PieceID, as
            // filled in the bar loop. Column 9 takes RepWidth minus 168.
            this.Cols[0].Width = 15;
            this.Cols[1].Width = 10;
            this.Cols[2].Width = 25;
            this.Cols[3].Width = 20;
            this.Cols[4].Width = 15;
            this.Cols[5].Width = 15;
            this.Cols[6].Width = 15;
            this.Cols[7].Width = 15;
            this.Cols[8].Width = 44;
            this.Cols[9].Width = Utility.RepWidth - 168;  //Colonna Vuota
            #endregion

            #region REPORT HEADER
            // The header row is styled first. The printed height starts at the header's height, so
            // the space left on the first page is measured from below it.
            Style.Padding.Top = 1;
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

            #endregion

            int defaultTempHeight;
            // The first report page uses the template's first-page body height, and any later
            // start uses the default page height. The page-break helpers switch this value to the
            // default height once the page number reaches 1.
            if (Renderer.CurrentRepPageNumber == 0)
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
            }
            else
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            }
            int totPieces = 0;
            // totPgs counts the page already open. lstCellsPgHeaderRowIndex starts with row 0, the
            // header just styled, so UpdateReportTitle numbers it as page 1. The second list
            // collects only the header rows of the arc section.
            int totPgs = 1;
            int curRowTotPiece;
            List<int> lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);
            List<int> lstCellsPgHeaderRowIndex_2 = new List<int>();
            #region REPORT BODY
            // Row cursor. Each Rows.Insert(++currRows) advances it before inserting, so starting
            // at Count - 2 makes the first insert land at index Count - 1, just before the last
            // existing row.
            int currRows = Rows.Count - 2;
            int profInfoIndex = 0;
            // totQt, totlung and totalKg are reset for each profile block before they are passed
            // to RenderProfInfo.
            int totQt = 0;
            double totalKg = 0;
            int totlung = 0;
            int idxPage = 0;
            int rowIndex = 0;
            // Shared by all three loops over repGrByPiece; each loop recomputes it from the
            // group's first item before testing it.
            bool bProfiloDaSaltare = false;
            // The anonymous-type key puts two items in one group only when code, stock_code and
            // both treatments all match; the same code with a different externalTreatment becomes
            // a separate profile block. The query is deferred and is regrouped each time one of
            // the three loops below enumerates it, so the loops see the same groups only while
            // OptItems is unchanged.
            var repGrByPiece = CurrentJob.OptItems.GroupBy(opt => new { opt.code, opt.stock_code, externalTreatment = opt.externalTreatment, internalTreatment = opt.internalTreatment });
            foreach (var item in repGrByPiece)
            {
                // The first item stands for the whole group: its class, skip flag, quantity and
                // profile data are used for every piece in it.
                FPProOptItemData lst = item.First();
                // A group of a non-printable class produces no rows here, and the arc section
                // repeats the same test.
                if (CheckIfClassIsPrintable(lst.classType))
                {
                    // Any non-zero BProfiloDaSaltare drops the whole group, both from this section
                    // and from the arc section.
                    if (lst.BProfiloDaSaltare != 0)
                    {
                        bProfiloDaSaltare = true;
                    }
                    else
                    {
                        bProfiloDaSaltare = false;
                    }
                    if (bProfiloDaSaltare == false)
                    {
                        string classTypeName = lst.classType;

                        // Информация о профиле(класс,длина, итог веса по коду)
                        if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
                        {
                            // Called for every printed group, not only when the class changes, so
                            // totClasses counts groups. Its out parameter also resets totPieces to
                            // 0 each time.
                            RenderByClassInfo(ref defaultTempHeight, ref totPgs, ref pgBroken, lstCellsPgHeaderRowIndex, ref currRows, ref totClasses, classTypeName, out curRowTotPiece, out totPieces);
                        }

                        // The order insert, space check, height matters: a break inside CheckSpace
                        // moves currRows past the new header, and the height of 20 and the
                        // nine-column span must land on the row that will hold the profile
                        // summary.
                        Rows.Insert(++currRows);
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);
                        Rows[currRows].Height = 20;
                        _currTotRepPrintedHeight += 20;
                        Cells[currRows, 0].SpanCols = 9;
                        // The index is kept because the summary object needs the totals computed
                        // below and is placed in this row only afterwards.
                        profInfoIndex = currRows;
                        // totQt is set for each profile, so each profile header shows its own
                        // quantity. The arc sections do the same.
                        totQt = lst.quantity;
                        totlung = 0;
                        totalKg = 0;
                        var listItemData = item.ToList();
                        // One group per BarId. Only the first item's length and quantity are read,
                        // so they are taken as the bar's own values.
                        var barIdFound = listItemData.GroupBy(FPProOptItemData => FPProOptItemData.BarId);

                        foreach (var grp in barIdFound)
                        {
                            FPProOptItemData firstItem = grp.First();
                            // totlung sums bar length times bar quantity: bars of 6000 x 2 and
                            // 6500 x 1 give 12000 + 6500 = 18500. The list is the whole group, so
                            // bars that hold only arc pieces are counted here too.
                            totlung += firstItem.length * firstItem.quantity;
                        }

                        // The weight is density times total length divided by 1000, rounded to
                        // three decimals. It stays 0 when the cache has no positive density;
                        // density 1.2 with 18500 gives 22.2.
                        double profileDensity = ProfileCache.GetDensity(lst.code);
                        if (profileDensity > 0)
                        {
                            totalKg += Math.Round(((profileDensity * totlung) / 1000),3);
                        }

                        // The summary receives the group's first item, the per-profile quantity
                        // and the totals just computed, and is drawn in the spanned info row.
                        this.Cells[profInfoIndex, 0].RenderObject = new RenderProfInfo(lst, totQt, totlung, totalKg, _currentRegularFontSize, 35);

                        // A spacer row under the summary. For the first bar that gets rows, it
                        // also receives the column captions written in the loop below.
                        Rows.Insert(++currRows);
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                        Rows[currRows].Height = 4;
                        _currTotRepPrintedHeight += 4;
                        // even drives the alternating row shading. It starts true for each profile
                        // and is set back to true after each bar, so every bar's first piece row
                        // has the same shading.
                        bool even = true;
                        foreach (var barId in barIdFound)
                        {
                            FPProOptItemData firstItem = barId.First();
                            // rowIndex counts the bars of this profile that produced rows. While
                            // it is 0 the captions are written; after that the same cells get
                            // empty bold text, which turns the row into a plain separator between
                            // bars. Because rowIndex grows only for bars with straight pieces, the
                            // captions sit above the first such bar.
                            if (rowIndex == 0)
                            {
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("NUMERO_BARRE_2"), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("LUNGH_BARRA"), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], Translator.GetValue("ID_RESIDUO"), false, _currentRegularFontSize);
                                // chkOptQtTroncatrice decides whether column 4 gets its own
                                // caption or column 3 spans both columns.
                                if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                {
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2"), false, _currentRegularFontSize);
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], Translator.GetValue("QT"), false, _currentRegularFontSize);
                                }
                                else
                                {
                                    Cells[currRows, 3].SpanCols = 2;
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2"), false, _currentRegularFontSize);
                                }
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("SX"), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], Translator.GetValue("DX"), false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 8], Translator.GetValue("ID"), false, _currentRegularFontSize);
                            }
                            else
                            {
                                // Empty bold text keeps the separator row styled like the caption
                                // row without any words in it.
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
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], "", false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], "", false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], "", false, _currentRegularFontSize);
                                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], "", false, _currentRegularFontSize);
                            }

                            #region Item Foreach

                            // Only straight pieces, with isarc 0, are listed here. A bar whose
                            // pieces are all arcs gets no rows in this section; its pieces appear
                            // in the arc section.
                            var tmpList = barId.Where(x => x.isarc == 0);
                            if (tmpList.Count() > 0)
                            {
                                int currPos = 0;
                                // The bar row holds the bar's quantity, length and residue in
                                // columns 0 to 2, and the first piece fills columns 3 to 8 of the
                                // same row.
                                Rows.Insert(++currRows);
                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                Rows[currRows].Height = 4;
                                _currTotRepPrintedHeight += 4;

                                //Verifica se ci sono entità ripetute per colorarle
                                bool isConEntRep = false;
                                // The flag is true only when Residue is strictly below
                                // ReusableScrap. With Residue 250 and ReusableScrap 300 the
                                // residue cell gets a trailing asterisk; equal values print
                                // without it.
                                if ((firstItem.Residue == firstItem.ReusableScrap) || firstItem.Residue > firstItem.ReusableScrap)
                                {
                                    isConEntRep = false;
                                }
                                else
                                {
                                    isConEntRep = true;
                                }
                                //Fine verifica se ci sono entità ripetute per colorarle


                                Utility.RepStyle.SetCellStyle(Cells[currRows, 0], firstItem.quantity.ToString(), false, even, _currentRegularFontSize);
                                // The bar length is formatted in the current distance unit, and
                                // the residue is rounded to one decimal before formatting.
                                Utility.RepStyle.SetCellStyle(Cells[currRows, 1], MeasurementUnits.FormatDistance(firstItem.length, true), false, even, _currentRegularFontSize);
                                if (isConEntRep)
                                {
                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(firstItem.Residue, 1), true) + "*", false, even, _currentRegularFontSize);
                                }
                                else
                                {
                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(firstItem.Residue, 1), true), false, even, _currentRegularFontSize);
                                }
                                currPos = 0;
                                // Pieces are taken by index from a freshly sorted sequence:
                                // ascending PieceLen when rdbSortAscendingOpt is checked,
                                // otherwise descending. PieceLen values 800, 1200 and 500 come out
                                // as 500, 800, 1200 when ascending. Arc items are sorted too and
                                // then skipped by the isarc test, so the index still covers every
                                // item of the bar.
                                for (int i = 0; i < barId.Count(); i++)
                                {
                                    var itemsList = barId.OrderBy(x => x.PieceLen);
                                    if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                    {
                                        itemsList = barId.OrderBy(x => x.PieceLen);
                                    }
                                    else
                                    {
                                        itemsList = barId.OrderByDescending(x => x.PieceLen);
                                    }
                                    FPProOptItemData item1 = itemsList.ElementAt(i);
                                    if (item1.isarc == 0)
                                    {
                                        // With chkPrintProfilesDivQta unchecked, a piece with
                                        // PieceMolt 3 prints three rows, each with quantity 1.
                                        // With it checked, the piece prints one row with quantity
                                        // 3.
                                        if (!_mainMenuExp.chkPrintProfilesDivQta.IsChecked.Value)
                                        {
                                            for (int tmpQt = 1; tmpQt <= item1.PieceMolt; tmpQt++)
                                            {
                                                // The indexes into Values come from MainMenuExp for
                                                // the CuttingList layout, and the angle indexes are
                                                // also chosen by ProfileMirroring.
                                                double SXVal = item1.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, item1.ProfileMirroring)];
                                                double DXVal = item1.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, item1.ProfileMirroring)];
                                                double itemLunghFormatted = Math.Round(item1.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                                double itemQTFormatted = Math.Round(item1.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                                SXVal = Math.Round(SXVal, 2);
                                                DXVal = Math.Round(DXVal, 2);
                                                // Angles are rounded to two decimals;
                                                // IsBevelledAngle then returns a flag and replaces
                                                // the value through its out parameter. A flagged
                                                // angle is printed with a leading "! ".
                                                bool SXisBevelled = Utility.IsBevelledAngle(SXVal, out SXVal);
                                                bool DXisBevelled = Utility.IsBevelledAngle(DXVal, out DXVal);

                                                if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                {
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                                }
                                                else
                                                {
                                                    Cells[currRows, 3].SpanCols = 2;
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                }

                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                                // Each generated row stands for a single piece, so
                                                // its quantity text is fixed at 1.
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 5], "1", false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 6], SXisBevelled ? String.Format("! {0}", SXVal.ToString()) : SXVal.ToString(), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 7], DXisBevelled ? String.Format("! {0}", DXVal.ToString()) : DXVal.ToString(), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 8], item1.PieceID, false, even, _currentRegularFontSize);
                                                // A row is inserted after every piece row, so after
                                                // the loop currRows points to an empty row below the
                                                // last piece. Each piece adds 4 to the printed
                                                // height, while CheckSpace asks for 15 of free
                                                // space.
                                                Rows.Insert(++currRows);
                                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                                _currTotRepPrintedHeight += 4;
                                                currPos++;
                                                // Shading alternates for every printed row, whether
                                                // it belongs to the same piece or to the next one.
                                                if (even)
                                                {
                                                    even = false;
                                                }
                                                else
                                                {
                                                    even = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Same values as the per-piece branch, but a single
                                            // row carries PieceMolt as its quantity.
                                            double SXVal = item1.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, item1.ProfileMirroring)];
                                            double DXVal = item1.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, item1.ProfileMirroring)];
                                            double itemLunghFormatted = Math.Round(item1.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                            double itemQTFormatted = Math.Round(item1.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                            SXVal = Math.Round(SXVal, 2);
                                            DXVal = Math.Round(DXVal, 2);
                                            bool SXisBevelled = Utility.IsBevelledAngle(SXVal, out SXVal);
                                            bool DXisBevelled = Utility.IsBevelledAngle(DXVal, out DXVal);

                                            if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                            {
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                            }
                                            else
                                            {
                                                Cells[currRows, 3].SpanCols = 2;
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                            }
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 5], item1.PieceMolt.ToString(), false, even, _currentRegularFontSize);
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 6], SXisBevelled ? String.Format("! {0}", SXVal.ToString()) : SXVal.ToString(), false, even, _currentRegularFontSize);
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 7], DXisBevelled ? String.Format("! {0}", DXVal.ToString()) : DXVal.ToString(), false, even, _currentRegularFontSize);
                                            Utility.RepStyle.SetCellStyle(Cells[currRows, 8], item1.PieceID, false, even, _currentRegularFontSize);
                                            // As in the per-piece branch, the inserted row becomes
                                            // the target of the next piece or, after the last
                                            // piece, the separator row under the bar.
                                            Rows.Insert(++currRows);
                                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 15);
                                            _currTotRepPrintedHeight += 4;
                                            currPos++;
                                            if (even)
                                            {
                                                even = false;
                                            }
                                            else
                                            {
                                                even = true;
                                            }
                                        }
                                    }
                                }
                                //Reset border
                                Cells[currRows, 0].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                // The empty row left after the last piece gets a bottom grid line
                                // across all ten columns, drawing the line under the bar; the next
                                // bar's blank caption cells reuse this row.
                                Cells[currRows, 1].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 2].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 3].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 4].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 5].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 6].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 7].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 8].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                Cells[currRows, 9].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineStyle;
                                //Fine reset border
                                rowIndex++;
                                // Reset so that the next bar starts with the same shading.
                                even = true;
                            }

                            #endregion
                        }

                        // A closing spacer after the profile. rowIndex goes back to 0, so the next
                        // profile prints its captions again.
                        Rows.Insert(++currRows);
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows[currRows].Height = 4;
                        _currTotRepPrintedHeight += 4;
                        rowIndex = 0;
                        idxPage += 1;
                    }
                }
            }

            // A row after the straight-piece section holds, in columns 4 to 7, a nested table with
            // the optimizer waste values.
            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
            Rows.Insert(++currRows);
            Cells[currRows, 4].SpanCols = 4;
            _currTotRepPrintedHeight += 4;

            // Row 0 of the nested table is a title that spans both columns and has a bold bottom
            // line; the rows below pair a bold caption with its value.
            RenderTable newTable = new RenderTable(4, 2);
            newTable.CellStyle.Borders.All = null;
            newTable.Cols[0].Width = 150;
            newTable.Cols[1].Width = 50;
            newTable.Cells[0, 0].SpanCols = 2;
            newTable.Cells[0, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[0, 0], Translator.GetValue("PARAMETRI_OTTIMIZZATORE"), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[1, 0], Translator.GetValue("SCARTO_TESTA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[2, 0], Translator.GetValue("SCARTO_CODA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[3, 0], Translator.GetValue("SCARTO_LAMA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[4, 0], Translator.GetValue("SCARTO_POSIZIONAMENTO_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            // The waste values come from the first element of CurrentJob.HeadOptItems and are
            // printed with one decimal: 2.5 gives "2.5" and 3 gives "3.0". ElementAt(0) throws
            // ArgumentOutOfRangeException on an empty sequence, so the job must hold at least one
            // head item.
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[1, 1], CurrentJob.HeadOptItems.ElementAt(0).FrontWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[2, 1], CurrentJob.HeadOptItems.ElementAt(0).EndWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[3, 1], CurrentJob.HeadOptItems.ElementAt(0).BladeWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[4, 1], CurrentJob.HeadOptItems.ElementAt(0).PositioningWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            Cells[currRows, 4].RenderObject = newTable;
            Cells[currRows, 4].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
            Cells[currRows, 4].CellStyle.Borders.All = LineDef.Default;
            // totConts only tells whether the arc section is needed. The loop stops at the first
            // printable, non-skipped group that holds an arc piece, so the count ends at 0 or 1.
            int totConts = 0;
            foreach (var itemRepGr in repGrByPiece)
            {
                FPProOptItemData lstRep = itemRepGr.First();
                if (CheckIfClassIsPrintable(lstRep.classType))
                {
                    if (lstRep.BProfiloDaSaltare != 0)
                    {
                        bProfiloDaSaltare = true;
                    }
                    else
                    {
                        bProfiloDaSaltare = false;
                    }
                    if (bProfiloDaSaltare == false)
                    {
                        var archItm = itemRepGr.Where(x => x.isarc == 1);
                        if (archItm.Count() >= 1)
                        {
                            totConts++;
                            break;
                        }
                    }
                }
            }
            // The arc section starts here. Legend and configuration rows close the straight-piece
            // pages, then a new header row is forced whatever the remaining space; it is recorded
            // in the arc list and counted in totPgs.
            if (totConts >= 1)
            {
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                Rows.Insert(++currRows);
                Cells[currRows, 4].SpanCols = 4;
                _currTotRepPrintedHeight += 4;
                currRows = AddLeggend(currRows);
                currRows = AddCurrConfigInfo(currRows);
                // From here on, space checks record header rows in lstCellsPgHeaderRowIndex_2, so
                // the arc pages get the arc title.
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 5);
                #region REPORT HEADER CONTINUA
                Rows.Insert(++currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex_2.Add(currRows);
                // The cursor moves two rows past the forced header, as CheckSpace does for an
                // ordinary break.
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                #endregion
                totPgs += 1;

                // Switches to the default body height when the forced break leaves the first
                // report page.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
            // Same walk as the straight-piece loop, but over arc items only. It differs in the arc
            // index getters, the residue caption key and the 180-degree complement of the angles.
            foreach (var item2 in repGrByPiece)
            {
                FPProOptItemData lstRep = item2.First();
                if (CheckIfClassIsPrintable(lstRep.classType))
                {
                    if (lstRep.BProfiloDaSaltare != 0)
                    {
                        bProfiloDaSaltare = true;
                    }
                    else
                    {
                        bProfiloDaSaltare = false;
                    }
                    if (bProfiloDaSaltare == false)
                    {
                        // Only the arc items of the group are kept, so the bars, totlung and
                        // weight below cover arc pieces only. A bar that also holds straight
                        // pieces is counted in both sections.
                        var archItm = item2.Where(x => x.isarc == 1);
                        if (archItm.Count() >= 1)
                        {
                            Rows.Insert(++currRows);
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 20);
                            Rows[currRows].Height = 20;
                            _currTotRepPrintedHeight += 20;
                            Cells[currRows, 0].SpanCols = 9;
                            profInfoIndex = currRows;
                            totlung = 0;
                            totalKg = 0;

                            var listItemDataRep = archItm.ToList();

                            var barIdFoundRep = listItemDataRep.GroupBy(FPProOptItemData => FPProOptItemData.BarId);
                            // The quantity again comes from the group's first item, not from an
                            // arc item.
                            totQt = lstRep.quantity;
                            foreach (var grp in barIdFoundRep)
                            {
                                FPProOptItemData firstItem = grp.First();
                                totlung += firstItem.length * firstItem.quantity;
                            }

                            double profileDensity = ProfileCache.GetDensity(lstRep.code);
                            if (profileDensity > 0)
                            {
                                totalKg += Math.Round(((profileDensity * totlung) / 1000), 3);
                            }

                            // The summary is built from the first arc item, so the profile data
                            // shown for an arc block comes from an arc piece.
                            this.Cells[profInfoIndex, 0].RenderObject = new RenderProfInfo(archItm.First(), totQt, totlung, totalKg, _currentRegularFontSize, 35);

                            Rows.Insert(++currRows);
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 15);
                            Rows[currRows].Height = 4;
                            _currTotRepPrintedHeight += 4;
                            bool even = true;
                            foreach (var barId in barIdFoundRep)
                            {
                                FPProOptItemData firstItem = barId.First();
                                // rowIndex is 0 on entry because it is reset at the end of every
                                // profile block.
                                if (rowIndex == 0)
                                {
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("NUMERO_BARRE_2"), false, _currentRegularFontSize);
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("LUNGH_BARRA"), false, _currentRegularFontSize);
                                    // The residue column of the arc section uses its own caption
                                    // key.
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], Translator.GetValue("RESIDUO_DLG_QUOTEMNTTRV"), false, _currentRegularFontSize);
                                    if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                    {
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2"), false, _currentRegularFontSize);
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 4], Translator.GetValue("QT"), false, _currentRegularFontSize);
                                    }
                                    else
                                    {
                                        Cells[currRows, 3].SpanCols = 2;
                                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], Translator.GetValue("MISURA_2"), false, _currentRegularFontSize);
                                    }
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("SX"), false, _currentRegularFontSize);
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 7], Translator.GetValue("DX"), false, _currentRegularFontSize);
                                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 8], Translator.GetValue("ID"), false, _currentRegularFontSize);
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

                                #region Item Foreach

                                {
                                    // There is no straight or arc filter before this block, so
                                    // every arc bar gets a bar row.
                                    int currPos = 0;
                                    Rows.Insert(++currRows);
                                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 15);
                                    Rows[currRows].Height = 4;
                                    _currTotRepPrintedHeight += 4;

                                    //Verifica se ci sono entità ripetute per colorarle
                                    bool isConEntRep = false;
                                    // Same asterisk rule as the straight section: the flag is set
                                    // only when Residue is strictly below ReusableScrap.
                                    if ((firstItem.Residue == firstItem.ReusableScrap) || firstItem.Residue > firstItem.ReusableScrap)
                                    {
                                        isConEntRep = false;
                                    }
                                    else
                                    {
                                        isConEntRep = true;
                                    }
                                    //Fine verifica se ci sono entità ripetute per colorarle

                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 0], firstItem.quantity.ToString(), false, even, _currentRegularFontSize);
                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 1], MeasurementUnits.FormatDistance(firstItem.length, true), false, even, _currentRegularFontSize);
                                    if (isConEntRep)
                                    {
                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(firstItem.Residue, 1), true) + "*", false, even, _currentRegularFontSize);
                                    }
                                    else
                                    {
                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 2], MeasurementUnits.FormatDistance(Math.Round(firstItem.Residue, 1), true), false, even, _currentRegularFontSize);
                                    }
                                    currPos = 0;
                                    // Sorted the same way as the straight section, by PieceLen in
                                    // the direction chosen by rdbSortAscendingOpt.
                                    for (int i = 0; i < barId.Count(); i++)
                                    {
                                        var itemsListRep = barId.OrderBy(x => x.PieceLen);
                                        if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                        {
                                            itemsListRep = barId.OrderBy(x => x.PieceLen);
                                        }
                                        else
                                        {
                                            itemsListRep = barId.OrderByDescending(x => x.PieceLen);
                                        }
                                        FPProOptItemData itemRep = itemsListRep.ElementAt(i);
                                        // Every item here comes from the arc items, so this test
                                        // passes for each one.
                                        if (itemRep.isarc == 1)
                                        {
                                            if (!_mainMenuExp.chkPrintProfilesDivQta.IsChecked.Value)
                                            {
                                                // As in the straight section, one row per unit of
                                                // PieceMolt when chkPrintProfilesDivQta is
                                                // unchecked.
                                                for (int tmpQtRep = 1; tmpQtRep <= itemRep.PieceMolt; tmpQtRep++)
                                                {
                                                    // The arc variants of the index getters, with the
                                                    // CuttingListArc layout, choose which Values slots
                                                    // hold the angles and length.
                                                    double SXVal = itemRep.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemRep.ProfileMirroring)];
                                                    double DXVal = itemRep.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemRep.ProfileMirroring)];
                                                    double itemLunghFormatted = Math.Round(itemRep.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    double itemQTFormatted = Math.Round(itemRep.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    // Arc angles are printed as their complement to 180,
                                                    // after rounding: a stored 45.127 becomes 180 -
                                                    // 45.13 = 134.87, and 90 stays 90. The bevel check
                                                    // runs on the complemented value.
                                                    SXVal = 180 - Math.Round(SXVal, 2);
                                                    DXVal = 180 - Math.Round(DXVal, 2);
                                                    bool SXisBevelled = Utility.IsBevelledAngle(SXVal, out SXVal);
                                                    bool DXisBevelled = Utility.IsBevelledAngle(DXVal, out DXVal);
                                                    if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                    {
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                                    }
                                                    else
                                                    {
                                                        Cells[currRows, 3].SpanCols = 2;
                                                        Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                    }
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 5], "1", false, even, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 6], SXisBevelled ? String.Format("! {0}", SXVal.ToString()) : SXVal.ToString(), false, even, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 7], DXisBevelled ? String.Format("! {0}", DXVal.ToString()) : DXVal.ToString(), false, even, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 8], itemRep.PieceID, false, even, _currentRegularFontSize);
                                                    // The inserted row receives the next piece or, after
                                                    // the last one, the separator line under the bar.
                                                    Rows.Insert(++currRows);
                                                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 15);
                                                    _currTotRepPrintedHeight += 4;
                                                    currPos++;
                                                    if (even)
                                                    {
                                                        even = false;
                                                    }
                                                    else
                                                    {
                                                        even = true;
                                                    }
                                                    currPos++;
                                                }
                                            }
                                            else
                                            {
                                                // One row per piece with PieceMolt as its quantity,
                                                // using the same complemented angles.
                                                double SXVal = itemRep.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemRep.ProfileMirroring)];
                                                double DXVal = itemRep.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemRep.ProfileMirroring)];
                                                double itemLunghFormatted = Math.Round(itemRep.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                double itemQTFormatted = Math.Round(itemRep.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                SXVal = 180 - Math.Round(SXVal, 2);
                                                DXVal = 180 - Math.Round(DXVal, 2);
                                                bool SXisBevelled = Utility.IsBevelledAngle(SXVal, out SXVal);
                                                bool DXisBevelled = Utility.IsBevelledAngle(DXVal, out DXVal);
                                                if (_mainMenuExp.chkOptQtTroncatrice.IsChecked.Value)
                                                {
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 4], MeasurementUnits.FormatDistance(itemQTFormatted, true), false, even, _currentRegularFontSize);
                                                }
                                                else
                                                {
                                                    Cells[currRows, 3].SpanCols = 2;
                                                    Utility.RepStyle.SetCellStyle(Cells[currRows, 3], MeasurementUnits.FormatDistance(itemLunghFormatted, true), false, even, _currentRegularFontSize);
                                                }
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 5], itemRep.PieceMolt.ToString(), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 6], SXisBevelled ? String.Format("! {0}", SXVal.ToString()) : SXVal.ToString(), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 7], DXisBevelled ? String.Format("! {0}", DXVal.ToString()) : DXVal.ToString(), false, even, _currentRegularFontSize);
                                                Utility.RepStyle.SetCellStyle(Cells[currRows, 8], itemRep.PieceID, false, even, _currentRegularFontSize);
                                                Rows.Insert(++currRows);
                                                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 15);
                                                _currTotRepPrintedHeight += 4;
                                                currPos++;
                                                if (even)
                                                {
                                                    even = false;
                                                }
                                                else
                                                {
                                                    even = true;
                                                }
                                                currPos++;
                                            }
                                        }
                                        currPos = 0;

                                    }
                                    //Reset border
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
                                    //Fine reset border
                                    rowIndex++;
                                    even = true;
                                }

                                #endregion

                            }

                            // A closing spacer; rowIndex goes back to 0 so the next arc profile
                            // prints its captions.
                            Rows.Insert(++currRows);
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex_2, ref currRows, 5);
                            Rows[currRows].Height = 4;
                            _currTotRepPrintedHeight += 4;
                            rowIndex = 0;
                            idxPage += 1;
                        }
                    }
                }
            }
            if (totConts >= 1)
            {
                // Here the row is inserted before the space check, which is the reverse of the
                // order used for the straight parameter block.
                Rows.Insert(++currRows);
                Cells[currRows, 4].SpanCols = 4;
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                _currTotRepPrintedHeight += 4;

                // Same layout as the straight parameter block, but fed from
                // CurrentJob.HeadOpaItems, whose first element must exist.
                RenderTable newTableArc = new RenderTable(4, 2);
                newTableArc.CellStyle.Borders.All = null;
                newTableArc.Cols[0].Width = 150;
                newTableArc.Cols[1].Width = 50;
                newTableArc.Cells[0, 0].SpanCols = 2;
                newTableArc.Cells[0, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[0, 0], Translator.GetValue("PARAMETRI_OTTIMIZZATORE"), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[1, 0], Translator.GetValue("SCARTO_TESTA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[2, 0], Translator.GetValue("SCARTO_CODA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[3, 0], Translator.GetValue("SCARTO_LAMA_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[4, 0], Translator.GetValue("SCARTO_POSIZIONAMENTO_3"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[1, 1], CurrentJob.HeadOpaItems.ElementAt(0).FrontWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[2, 1], CurrentJob.HeadOpaItems.ElementAt(0).EndWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[3, 1], CurrentJob.HeadOpaItems.ElementAt(0).BladeWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                Utility.RepStyle.SetBoldCellStyle(newTableArc.Cells[4, 1], CurrentJob.HeadOpaItems.ElementAt(0).PositioningWaste.ToString("0.0"), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Cells[currRows, 4].RenderObject = newTableArc;
                Cells[currRows, 4].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
                Cells[currRows, 4].CellStyle.Borders.All = LineDef.Default;
            }

            // The table joins the document body here. Rows and titles written below still change
            // this same object, and the class weight table, added later, follows it in the body.
            _doc.Body.Children.Add(this);

            // Titles are written only now, because totPgs is final only once every row exists.
            // Both lists are numbered by their own position against the same totPgs.
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);
            UpdateReportTitleArc(totPgs, lstCellsPgHeaderRowIndex_2, totPieces);

            // The final legend and configuration rows close the last page.
            Rows.Insert(++currRows);
            currRows = AddLeggend(currRows);
            currRows = AddCurrConfigInfo(currRows);

            Rows.Insert(++currRows);
            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
            _currTotRepPrintedHeight += 4;
            // The per-class weight table depends on the same checkbox that decided whether the
            // class buckets were filled during grouping.
            if (_mainMenuExp.chkAccountByClassOpt.IsChecked.Value)
            {
                RenderResocontoTable(dctLstGroupedByClassByCode);
            }

            #endregion
        }

        /// <summary>
        /// Renders the resoconto table.
        /// </summary>
        private void RenderResocontoTable(Dictionary<String, Dictionary<String, List<FPProOptItemData>>> dcLstGroupedByClassByCode)
        {
            // For each class, each code's length is summed per distinct bar as the first item's
            // length times quantity, converted with that code's density, and rounded to three
            // decimals; the rounded code weights are then added. Codes A with 18500 at density 1.2
            // and B with 6000 at density 0.8 give 22.2 + 4.8 = 27.
            Dictionary<string, double> dcClassWeight = new Dictionary<string, double>();
            foreach (var item in dcLstGroupedByClassByCode)
            {
                double totGrpWeight = 0;
                foreach (var item2 in item.Value)
                {
                    double totProfWeight = 0;
                    // Grouping by BarId counts each bar once, however many pieces it holds.
                    foreach (var item3 in item2.Value.GroupBy(x => x.BarId))
                    {
                        totProfWeight += item3.First().length * item3.First().quantity;
                    }
                    // Rounding happens per code before summing, so the class total is a sum of
                    // rounded values. A missing density in the cache leaves that code's
                    // contribution at whatever GetDensity returns.
                    totGrpWeight += Math.Round((totProfWeight * ProfileCache.GetDensity(item2.Key) / 1000), 3);
                }
                dcClassWeight.Add(item.Key, totGrpWeight);
            }
            // Nothing is added when the grouping found no items.
            if (dcClassWeight.Count > 0)
            {
                // Two extra rows hold the title in row 0 and the column captions in row 1, so
                // class rows start at row 2, in the dictionary's enumeration order.
                RenderTable dtTableDistinta_Footer = new RenderTable(dcClassWeight.Count + 2, 2);
                dtTableDistinta_Footer.Width = 100;
                dtTableDistinta_Footer.Cols[1].Width = 15;
                int rowFooter = 0;
                foreach (var dcClassWeightItem in dcClassWeight)
                {
                    Utility.RepStyle.SetCellStyle(dtTableDistinta_Footer.Cells[rowFooter + 2, 0], dcClassWeightItem.Key, false, false, _currentRegularFontSize);
                    // The weight is formatted in the current mass unit, which is also named in the
                    // caption of column 1.
                    Utility.RepStyle.SetCellStyle(dtTableDistinta_Footer.Cells[rowFooter + 2, 1], MeasurementUnits.FormatMass(dcClassWeightItem.Value, false), false, false, _currentRegularFontSize);
                    dtTableDistinta_Footer.Style.GridLines.All = Utility.RepStyle.GridLineStyle;
                    rowFooter++;
                }
                dtTableDistinta_Footer.Cells[0, 0].SpanCols = 2;
                dtTableDistinta_Footer.Rows[0].Height = 6;
                Utility.RepStyle.SetBoldCellStyle(dtTableDistinta_Footer.Cells[0, 0], Translator.GetValue("RESOCONTO_PESI_PER_CLASSE_2"), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(dtTableDistinta_Footer.Cells[1, 0], Translator.GetValue("CLASSE"), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(dtTableDistinta_Footer.Cells[1, 1], String.Format("{0}({1})", Translator.GetValue("PESO"), MeasurementUnits.CurrentMassUnit), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                // The table is 100 wide, so setting X to half the A4 width minus 50 centres it on
                // the page.
                dtTableDistinta_Footer.X = Utility.GetA4Width / 2 - 50;
                _doc.Body.Children.Add(dtTableDistinta_Footer);
            }

        }

        /// <summary>
        /// Creates the fake piece.
        /// </summary>
        /// <param name="Cell">The cell.</param>
        /// <param name="lung">The lung.</param>
        /// <param name="molt">The molt.</param>
        private void CreateFakePiece(TableCell Cell, double lung, int molt)
        {
            // Draws a small outline in the cell from four lines: a top edge from 0 to 16, slanted
            // sides down to 13 and 3, and a bottom edge from 3 to 13, three units below the top.
            // The cell's padding is cleared so the lines start at its edge.
            Cell.Style.Padding.Left = 0;
            Cell.Style.Borders.Bottom = LineDef.Default;
            Cell.Style.Borders.Top = LineDef.Default;
            Cell.Style.Padding.All = 0;
            Cell.Style.TextAlignHorz = AlignHorzEnum.Center;
            Cell.Style.TextAlignVert = AlignVertEnum.Center;
            RenderLine l1 = new RenderLine(new Unit(0, UnitTypeEnum.Document), new Unit(0, UnitTypeEnum.Document), new Unit(16, UnitTypeEnum.Document), new Unit(0, UnitTypeEnum.Document), LineDef.Default);
            RenderLine l2 = new RenderLine(new Unit(16, UnitTypeEnum.Document), new Unit(0, UnitTypeEnum.Document), new Unit(13, UnitTypeEnum.Document), new Unit(3, UnitTypeEnum.Document), LineDef.Default);
            RenderLine l3 = new RenderLine(new Unit(13, UnitTypeEnum.Document), new Unit(3, UnitTypeEnum.Document), new Unit(3, UnitTypeEnum.Document), new Unit(3, UnitTypeEnum.Document), LineDef.Default);
            RenderLine l4 = new RenderLine(new Unit(3, UnitTypeEnum.Document), new Unit(3, UnitTypeEnum.Document), new Unit(0, UnitTypeEnum.Document), new Unit(0, UnitTypeEnum.Document), LineDef.Default);
            System.Drawing.Font fnt = FontCache.GetFontObject(System.Drawing.FontFamily.GenericSerif.ToString(), 5, System.Drawing.FontStyle.Bold);
            // The label is the length rounded to two decimals and the multiplier: 1234.567 and 2
            // give "1234.57 x 2". Only the text of the RenderText is copied into the cell; the
            // object itself is not added.
            double tmpFormatted = Math.Round(lung, 2);
            RenderText l5 = new RenderText(tmpFormatted.ToString() + " x " + molt.ToString(), fnt, AlignHorzEnum.Center);
            Cell.Area.Children.Add(l1);
            Cell.Area.Children.Add(l2);
            Cell.Area.Children.Add(l3);
            Cell.Area.Children.Add(l4);
            Cell.Style.Font = fnt;
            Cell.Text = l5.Text;
        }


        /// <summary>
        /// Updates the report title.
        /// </summary>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="totPieces">The tot pieces.</param>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            // The translated title loses its last two characters and gets CurrentJob.NumCyclesOpt
            // appended. Substring throws ArgumentOutOfRangeException if the translated text is
            // shorter than two characters.
            string reportTitle = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO");
            reportTitle = reportTitle.Substring(0, reportTitle.Length - 2);
            reportTitle += CurrentJob.NumCyclesOpt;
            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {
                // Each recorded header row gets the title followed by its position in the list and
                // totPgs: the second of three entries with totPgs 3 shows 2 and 3 around the
                // translated "di" text.
                Cells[lstCellsPgHeaderRowIndex[i], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )", reportTitle, " ", " ", i + 1, Translator.GetValue("di"), totPgs);
            }
        }
        /// <summary>
        /// Updates the report title arc..
        /// </summary>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="totPieces">The tot pieces.</param>
        private void UpdateReportTitleArc(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {


            // Same title construction as UpdateReportTitle.
            string reportTitle = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO");
            reportTitle = reportTitle.Substring(0, reportTitle.Length - 2);
            reportTitle += CurrentJob.NumCyclesOpt;
            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {

                // The arc pages get the same numbered title with "-" and the translated ARCHI text
                // appended.
                Cells[lstCellsPgHeaderRowIndex[i], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )", reportTitle, " ", " ", i + 1, Translator.GetValue("di"), totPgs) + "-" + Translator.GetValue("ARCHI");

            }
        }

        /// <summary>
        ///  verify is current profile is printable
        /// </summary>
        private bool CheckIfClassIsPrintable(String profileClassName)
        {
            // ListPrintableClasses is called with the class name before every lookup. A class
            // missing from the list counts as printable; only an entry with IsPrintable false
            // hides the profile.
            _mainMenuExp.ListPrintableClasses(profileClassName);
            GruppiStampaInfo printableClass = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            if (printableClass == null || printableClass.IsPrintable)
            {
                return true;
            }
            else
            {
                // A hidden class makes the button visible again before false is returned.
                _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
                return false;
            }
        }

        /// <summary>
        /// Groups the by use.
        /// </summary>
        /// <param name="profCode">The profile code.</param>
        /// <param name="dctLstGroupedByUse">The DCT LST grouped by use.</param>
        /// <param name="lstProf">The LST prof.</param>
        private void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUse, List<FPProLstItemData> lstProf)
        {
            // Splits one profile's items by ElementType and files them under that type and the
            // given code.
            IEnumerable<IGrouping<int, FPProLstItemData>> query4 = lstProf.GroupBy(use => use.ElementType);
            foreach (var grp in query4)
            {
                var dctLstGroupedByCode = new Dictionary<string, List<FPProLstItemData>>();
                // A new type gets a fresh inner dictionary holding this code. For an existing type
                // the code is added with Dictionary.Add, which throws ArgumentException if the
                // same code is already filed under that type, so each code can be passed only once
                // per target dictionary.
                if (!dctLstGroupedByUse.TryGetValue(grp.Key, out dctLstGroupedByCode))
                {
                    Dictionary<string, List<FPProLstItemData>> dctLstGroupedByCodeNew = new Dictionary<string, List<FPProLstItemData>>();
                    dctLstGroupedByCodeNew.Add(profCode, grp.ToList());
                    dctLstGroupedByUse.Add(grp.Key, dctLstGroupedByCodeNew);
                }
                else
                {
                    dctLstGroupedByCode.Add(profCode, grp.ToList());
                }
            }
        }

        /// <summary>
        /// Groups the by profile class.
        /// </summary>
        /// <param name="dcLstGroupedByClassByCode">The DC LST grouped by class by code.</param>
        /// <param name="groupedByProfCode">The grouped by profile code.</param>
        private void GroupByProfClass(Dictionary<String, Dictionary<String, List<FPProOptItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProOptItemData>> groupedByProfCode)
        {

            // Each code group is filed under the classType of its first item, so all of its items
            // land in that class even if some carry another class. Existing class and code entries
            // are extended with AddRange, so calls for several job items accumulate: code X of
            // class A from two job items ends up as one list under A and X.
            foreach (var grp in groupedByProfCode)
            {
                var dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
                // Groups produced by GroupBy always hold at least one element, so index 0 exists.
                if (dcLstGroupedByClassByCode.TryGetValue(grp.ToList()[0].classType, out dctLstGroupedByCode))
                {
                    List<FPProOptItemData> listFpProgOptItemData = new List<FPProOptItemData>();
                    if (dctLstGroupedByCode.TryGetValue(grp.Key, out listFpProgOptItemData))
                    {
                        // The list stored in the dictionary is extended in place, so no
                        // reassignment is needed.
                        listFpProgOptItemData.AddRange(grp);
                    }
                    else
                    {
                        listFpProgOptItemData = new List<FPProOptItemData>();
                        listFpProgOptItemData.AddRange(grp);
                        dctLstGroupedByCode.Add(grp.Key, listFpProgOptItemData);
                    }

                }
                else
                {
                    dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
                    dctLstGroupedByCode.Add(grp.Key, grp.ToList());
                    dcLstGroupedByClassByCode.Add(grp.ToList()[0].classType, dctLstGroupedByCode);
                }
            }
        }

        /// <summary>
        /// Renders the cut information.
        /// </summary>
        /// <param name="defaultTempHeight">The default temporary height.</param>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="currRows">The current rows.</param>
        /// <param name="setBackColor">if set to <c>true</c> [set back color].</param>
        /// <param name="totWeight">The tot weight.</param>
        /// <param name="totLength">The tot length.</param>
        /// <param name="lst">The LST.</param>
        /// <param name="totPieces">The tot pieces.</param>
        /// <param name="FakePieces">The fake pieces.</param>
        private void RenderCutInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref bool setBackColor, ref double totWeight,
            ref int totLength, FPProOptItemData lst, ref int totPieces, int FakePieces)
        {
            // Breaks the page when less than 6 remains. Unlike CheckSpace, it writes only the
            // configuration row, not the legend, before the new header.
            if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < 6)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }

            // The shading flag flips on every call, so callers that alternate rows pass the same
            // variable by ref.
            setBackColor = !setBackColor;
            // On a 3-high row, columns 3 and 9 get 3-unit gray side lines, and columns 3 to 9 get
            // default top and bottom lines with zero padding, framing a strip across those
            // columns.
            Rows[currRows].Height = 3;
            LineDef lineDefBlack = new LineDef(new Unit(3), System.Drawing.Color.Black);
            LineDef lineDefGray = new LineDef(new Unit(3), System.Drawing.Color.Gray);
            Cells[currRows, 3].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 3].Style.Borders.Left = lineDefGray;
            Cells[currRows, 3].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 3].Style.Padding.Left = 0;




            Cells[currRows, 9].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 9].Style.Borders.Right = lineDefGray;
            Cells[currRows, 9].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 9].Style.Padding.Left = 0;




            Cells[currRows, 4].Style.Padding.Left = 0;
            Cells[currRows, 4].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 4].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 4].Style.Padding.All = 0;

            Cells[currRows, 5].Style.Padding.Left = 0;
            Cells[currRows, 5].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 5].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 5].Style.Padding.All = 0;

            Cells[currRows, 6].Style.Padding.Left = 0;
            Cells[currRows, 6].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 6].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 6].Style.Padding.All = 0;

            Cells[currRows, 7].Style.Padding.Left = 0;
            Cells[currRows, 7].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 7].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 7].Style.Padding.All = 0;

            Cells[currRows, 8].Style.Padding.Left = 0;
            Cells[currRows, 8].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 8].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 8].Style.Padding.All = 0;

            // Totals accumulate through the ref parameters: quantity 4 and length 1500 add 4
            // pieces and 6000 to totLength.
            totPieces += lst.quantity;
            totLength += lst.length * lst.quantity;
        }

        /// <summary>
        /// Checks the space.
        /// </summary>
        /// <param name="defaultTempHeight">The default temporary height.</param>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="currRows">The current rows.</param>
        /// <param name="space">The space.</param>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 5)
        {
            // A page break happens when the space left, CurrentPageBodyHeight minus the tracked
            // printed height, is below the requested amount. The legend and configuration rows are
            // written, the row at the cursor becomes a new section header, its index is recorded
            // for the titles, the page counters grow and the tracked height restarts at the header
            // height. With 280 of body, 270 printed and a request of 15, 10 < 15 breaks; a request
            // of 5 does not.
            if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < space)
            {
                currRows = AddLeggend(currRows);
                currRows = AddCurrConfigInfo(currRows);

                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                // The cursor moves two rows past the header. Callers set row heights after this
                // call, so the heights land on the moved row.
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;

                // Leaving the first report page switches the caller's body height to the default
                // page height.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }

        /// <summary>
        /// Adds the current configuration information.
        /// </summary>
        /// <param name="currRows">The current rows.</param>
        /// <returns>System.Int32.</returns>
        private int AddCurrConfigInfo(int currRows)
        {
            // Writes the configuration text into a seven-column span at the cursor, inserts the
            // next row and returns its index; callers must take the returned value as their new
            // cursor. The QT note depends on chkQtTroncatrice, a different checkbox from
            // chkOptQtTroncatrice, which drives the QT column of the optimized list.
            string cuttingListConfigInfo = _mainMenuExp.CurrentUnoptCuttingListConfig;
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
            {
                cuttingListConfigInfo = String.Format("{0} , {1}={2}", cuttingListConfigInfo, Translator.GetValue("QT"), Translator.GetValue("QUOTA_TRONCATR_SENZA_CS"));
            }
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], cuttingListConfigInfo, _currentRegularFontSize);
            Rows.Insert(++currRows);
            return currRows;
        }

        /// <summary>
        /// Same pattern as AddCurrConfigInfo, with the residue legend text. CheckSpace writes it
        /// before the configuration row, so both appear at the end of each page it breaks.
        /// </summary>
        private int AddLeggend(int currRows)
        {
            string leggenda = Translator.GetValue("ID_LEGENDA_RESIDUO");
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], leggenda, _currentRegularFontSize);
            Rows.Insert(++currRows);
            return currRows;
        }

        /// <summary>
        /// Renders the by prof information.
        /// </summary>
        /// <param name="defaultTempHeight">The default temporary height.</param>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="currRows">The current rows.</param>
        /// <param name="profInfoIndex">Index of the profile information.</param>
        private void RenderByProfInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, out int profInfoIndex)
        {
            // The row is inserted first, then the page breaks if less than 50 remains, leaving
            // room for the 30-high info row and the 4-high caption row that follow.
            Rows.Insert(++currRows);
            if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < 50)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
            Rows[currRows].Height = 30;
            _currTotRepPrintedHeight += 30;
            Cells[currRows, 0].SpanCols = 8;
            // Returned so the caller can place the profile summary after computing its totals.
            profInfoIndex = currRows;
            Rows.Insert(++currRows);
            Rows[currRows].Height = 4;
            _currTotRepPrintedHeight += 4;
            // headers
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("PEZZO") + " ID ", true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("NUMERO_3"), true, _currentRegularFontSize);
            // The measure caption drops the first character of its translated text and adds the
            // current distance unit in brackets.
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], String.Format("{0} ({1})", Translator.GetValue("MISURA").Substring(1), MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], String.Format("{0} ({1})", Translator.GetValue("QT"), MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);
            }
            // angoli
            SetCellAngleStyle(currRows, 4);
            // Column 5 stays empty when chkIgnoreItem is checked; otherwise it gets the translated
            // VOCE_2 text without its last character.
            if (!_mainMenuExp.chkIgnoreItem.IsChecked.Value)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("VOCE_2").Substring(0, Translator.GetValue("VOCE_2").Length - 1), true, _currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], Translator.GetValue("PESO") + "(" + MeasurementUnits.CurrentMassUnit + ")", true, _currentRegularFontSize);
        }

        /// <summary>
        /// Renders the by class information.
        /// </summary>
        /// <param name="defaultTempHeight">The default temporary height.</param>
        /// <param name="totPgs">The tot PGS.</param>
        /// <param name="pgBroken">if set to <c>true</c> [pg broken].</param>
        /// <param name="lstCellsPgHeaderRowIndex">Index of the LST cells pg header row.</param>
        /// <param name="currRows">The current rows.</param>
        /// <param name="totClasses">The tot classes.</param>
        /// <param name="classTypeName">Name of the class type.</param>
        /// <param name="curRowTotPiece">The current row tot piece.</param>
        /// <param name="totPieces">The tot pieces.</param>
        private void RenderByClassInfo(ref int defaultTempHeight, ref int totPgs, ref bool pgBroken, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            // Counts the call and inserts the class row. With chkPrintInSeparetePageOpt checked,
            // every call after the first forces a new page; without it, a page breaks only when
            // less than 60 remains.
            totClasses += 1;
            Rows.Insert(++currRows);
            if (_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value && totClasses > 1)
            {
                pgBroken = true;
            }
            if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < 60 || pgBroken)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs += 1;
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
                // pgBroken stays true after a break, so no separator is drawn at the top of a
                // fresh page.
                pgBroken = true;
            }
            if (totClasses > 1 && !pgBroken)
            {
                if (!_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value)
                {
                    // put a break
                    Rows.Insert(currRows);
                    Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    Cells[currRows, 0].SpanCols = 8;
                    Cells[currRows, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    Rows.Insert(++currRows);
                }
            }
            // Class row: the caption in column 0 and the class name across columns 1 and 2, on a
            // 5-high row.
            Rows[currRows].Height = 5;
            _currTotRepPrintedHeight += 5;
            // headers
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("CLASSE"), false, _currentRegularFontSize);
            Cells[currRows, 1].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(Cells[currRows, 1], classTypeName, false, true, _currentRegularFontSize);
            int curRowTotPieceClass = currRows;
            // Returns the class row index and resets the caller's totPieces to 0. pgBroken is
            // cleared so the next call decides afresh.
            curRowTotPiece = curRowTotPieceClass;
            totPieces = 0;
            pgBroken = false;
        }

        /// <summary>
        /// Sets the cell angle style.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="col">The col.</param>
        private void SetCellAngleStyle(int row, int col)
        {
            // Puts a one-by-two nested table into the given cell, with the left and right angle
            // captions aligned left and right, and gives the cell a dashed bottom line.
            RenderTable newTable = new RenderTable(1, 2);
            newTable.CellStyle.Borders.All = null;
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[0, 0], Translator.GetValue("ANGOLO_SX").Trim(), false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(newTable.Cells[0, 1], Translator.GetValue("ANGOLO_DX").Trim(), false, _currentRegularFontSize);
            newTable.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            newTable.Cells[0, 0].CellStyle.TextAlignHorz = AlignHorzEnum.Left;
            Cells[row, col].RenderObject = newTable;
            Cells[row, col].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;
        }
    }
}
