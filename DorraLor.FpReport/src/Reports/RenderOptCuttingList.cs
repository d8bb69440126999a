/*
 * Builds an optimized cutting-list report as a C1 RenderTable: the class is itself the table,
 * filled row by row in its constructor and then added, with an optional per-class weight summary,
 * to the given document's body. Items from CurrentJob.OptItems are grouped by profile code and
 * both treatments. Each printable group gets a profile info row and a heading row, and each bar
 * gets a quantity, length and residue cell beside rows of piece drawings, seven pieces to a row.
 * Arc pieces follow in their own section, which starts on a new page. Pagination is manual:
 * _currTotRepPrintedHeight tracks the height used on the current page, and CheckSpace and matching
 * blocks in the helpers close a page with AddCurrConfigInfo and open a section header row whose
 * index is recorded, so UpdateReportTitle can number every header once the page total is known.
 * The job items passed in are grouped by class and code for RenderResocontoTable.
 */
using C1.C1Preview;
using Solvalin.Core.Utility.MeasureUnit;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The table has one starting row and eleven columns. Column 0 is 25 wide and holds profile
    /// info, residue titles and config lines, while columns 1 to 10 are spanned for headings and
    /// piece drawings.
    /// </summary>
    public class RenderOptCuttingList : RenderTable
    {
        /// <summary>
        /// Keyed by profile code, each entry holding that code's list items.
        /// </summary>
        private Dictionary<string, List<FPProLstItemData>> _dctLstGroupedByCode = new Dictionary<string, List<FPProLstItemData>>();
        private Dictionary<string, Dictionary<string, List<FPProLstItemData>>> _dctLstGroupedByClassTypeByCode = new Dictionary<string, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        /// Fields 21 to 23 hold the same code-keyed lists nested one or two levels deeper, under
        /// string or int keys as their names state.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>> _dctLstGroupedByClassTypeByUse = new Dictionary<string, Dictionary<int, Dictionary<string, List<FPProLstItemData>>>>();
        private Dictionary<int, Dictionary<string, List<FPProLstItemData>>> _dctLstGroupedByUse = new Dictionary<int, Dictionary<string, List<FPProLstItemData>>>();
        /// <summary>
        /// Replaced by the document passed to the constructor; the finished table and then the
        /// optional weight summary are appended to its Body, in that order.
        /// </summary>
        private C1PrintDocument _doc = new C1PrintDocument();
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Height already used on the current page. It is compared with
        /// Renderer.CurrentPageBodyHeight before rows are added and reset to the section header
        /// height whenever a new page starts.
        /// </summary>
        private double _currTotRepPrintedHeight;
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Loaded once in the constructor and searched by CheckIfClassIsPrintable; a class absent
        /// from it counts as printable.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Font size read from the settings at construction and passed to every styled cell and
        /// sub-table.
        /// </summary>
        private int _currentRegularFontSize;

        /// <summary>
        /// Does the whole rendering in a fixed sequence: summary grouping, header styling,
        /// straight-piece body, arc section, page titles, footer and summary. Rows are inserted in
        /// document order through the currRows cursor, so the sections must keep this sequence.
        /// </summary>
        public RenderOptCuttingList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
          : base(1, 11)
        {
            _currentRegularFontSize = ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;
            _mainMenuExp = mainMenuExp;
            // btnUnOptCuttingLst is made visible up front; CheckIfClassIsPrintable sets it visible
            // again whenever it rejects a class.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
            _jobItems = jobItems;
            _doc = doc;
            _lstPrintableClass = GruppiStampa.GetAllPrintableClass();
            // flag is the page-broken state shared with RenderByClassInfo. totClasses counts class
            // headers, so the second and later classes get either a separator or a forced page.
            bool flag = false;
            int totClasses = 0;
            // Filled from each job item's ListOptItemData, grouped first by code and then by the
            // first item's class; only RenderResocontoTable reads it, at the end.
            Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dctLstGroupedByClassByCode = new Dictionary<string, Dictionary<string, List<FPProOptItemData>>>();
            Dictionary<string, List<FPProOptItemData>> dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
            foreach (JobItemInfo jobItem in _jobItems)
            {
                // Grouping happens per job item, so a code that appears in two job items is merged
                // into one list by the dictionary logic below.
                var source = jobItem.ListOptItemData.GroupBy(lst => lst.code);
                // IsChecked is a nullable bool, so comparing with true treats a null state as
                // unchecked.
                if ((mainMenuExp.chkPrintProfilesByClassOpt.IsChecked == true))
                {
                    GroupByProfClass(dctLstGroupedByClassByCode, source);
                }
                else
                {
                    // Merges this job item's code groups into the flat code dictionary, appending
                    // when an earlier job item already supplied the code.
                    foreach (var a in source)
                    {
                        if (dctLstGroupedByCode.ContainsKey(a.Key))
                        {
                            dctLstGroupedByCode[a.Key].AddRange((IEnumerable<FPProOptItemData>)a);
                        }
                        else
                        {
                            dctLstGroupedByCode.Add(a.Key, a.ToList());
                        }
                    }
                    // With class printing off, the class grouping is still built when the
                    // per-class weight summary is requested, because the footer needs it.
                    if (mainMenuExp.chkAccountByClassOpt.IsChecked == true)
                    {
                        GroupByProfClass(dctLstGroupedByClassByCode, source);
                    }
                }
            }
            // Row 0 is styled as the first section header, and its height counts as already
            // printed on the first page.
            Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;
            Width = Utility.RepWidth;
            Cols[0].Width = 25.0;
            Style.Padding.Top = 1.0;
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            int totPageHeight = 0;
            // The first-page body height applies only while the renderer is still on page zero.
            // totPageHeight is updated through ref on page breaks, but the space checks themselves
            // read Renderer.CurrentPageBodyHeight.
            if (Renderer.CurrentRepPageNumber == 0)
                totPageHeight = Template.Default(_doc).BodyHeightFirstPage;
            else
                totPageHeight = Template.Default(_doc).BodyHeightDefaultPage;
            int totPgs = 1;
            // Row indexes of every page's section header. Row 0 is the first, and each page break
            // appends one so that UpdateReportTitle can number them.
            List<int> lstCellsPgHeaderRowIndex = new List<int>() { 0 };
            // currRows is the insertion cursor: every new row is inserted at ++currRows, so
            // content always follows the last written row.
            int currRows = Rows.Count - 2;
            int curRowTotPiece = 0;
            int totPieces = 0;

            int curRowProfInfo = 0;
            double totWeight = 0;
            int totLength = 0;
            int profCount = 0;
            // Holds the class of the previous group, so that a class header is written only when
            // the class changes; this depends on the class ordering below.
            string lastClassTypeName = null;

            #region RenderCutListBody

            // Groups by code plus external and internal treatment. With class printing on, the
            // groups are sorted by their first item's class. Otherwise every key is null and,
            // because OrderBy is stable, the groups keep the order in which their keys first
            // appear.
            foreach (var item in CurrentJob.OptItems.GroupBy(opt => new { code = opt.code, externalTreatment = opt.externalTreatment, internalTreatment = opt.internalTreatment }).OrderBy(g => mainMenuExp.chkPrintProfilesByClassOpt.IsChecked == true ? g.First().classType : null))
            {
            

                var lst = item.First();
                // A whole group is skipped when its first item belongs to a non-printable class or
                // has BProfiloDaSaltare set; the arc section repeats the same test.
                if (!CheckIfClassIsPrintable(lst.classType) || lst.BProfiloDaSaltare != 0)
                    continue;
                var classTypeName = lst.classType;

                if ((mainMenuExp.chkPrintProfilesByClassOpt.IsChecked == true) && classTypeName != lastClassTypeName)
                {
                    // RenderByClassInfo may start a new page and always writes the class header
                    // row; it also resets curRowTotPiece and totPieces.
                    RenderByClassInfo(ref totPageHeight, ref totPgs, ref flag, lstCellsPgHeaderRowIndex, ref currRows, ref totClasses, classTypeName, out curRowTotPiece, out totPieces);
                    lastClassTypeName = classTypeName;
                }

                // For the profile info row, the check asks for 40 units of space, more than the
                // usual 36, before the 20-high row is counted.
                Rows.Insert(++currRows);
                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 40);
                Rows[currRows].Height = 20.0;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 20.0;
                // The info row spans columns 0 to 9, so RenderProfInfo gets almost the full width.
                Cells[currRows, 0].SpanCols = 10;
                curRowProfInfo = currRows;

                // profCount is set for each profile, so each profile header shows its own
                // quantity. The arc section does the same.
                profCount = lst.quantity;

                // Length and weight are totals per group, so they restart for every profile.
                totWeight = 0.0;
                totLength = 0;

                //raggruppo le aste che contengono lo stesso profilo e le metto dentro ad una lista
                List<FPProOptItemData> li = item.ToList();

                // Pieces are grouped by BarId, one group per stock bar. The same grouping is
                // reused below to draw each bar.
                var bars = li.GroupBy(FPProOptItemData => FPProOptItemData.BarId);
                foreach (var item1 in bars)
                {
                    var it = item1.First();
                    // Each bar counts once, as its first item's length times quantity. Example:
                    // bars of 6000 x 2 and 6500 x 1 give totLength 18500, however many pieces each
                    // bar holds.
                    totLength += it.length * it.quantity;
                }

                var weight = ProfileCache.GetDensity(lst.code);

                // Weight is added only for a positive density, so a density of zero or less leaves
                // the weight at zero. Example: density 1.2 and totLength 18500 give
                // Math.Round(22.2, 3) = 22.2.
                if (weight > 0.0)
                {
                    totWeight = totWeight + Math.Round(weight * totLength / 1000.0, 3);
                }

                // The info drawing receives the group's first item, profCount, and the totals
                // computed above.
                Cells[curRowProfInfo, 0].RenderObject = (RenderObject)new RenderProfInfo(lst, profCount, totLength, totWeight, _currentRegularFontSize, 35);


                // Two 4-high spacer rows are added; the second one then receives the N., L., Res.
                // and BARRA headings.
                Rows.Insert(++currRows);
                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                Rows[currRows].Height = 4.0;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4.0;

                Rows.Insert(++currRows);
                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                Rows[currRows].Height = 4.0;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4.0;

                // The column widths 5, 10 and 10 match the residue title tables built for each
                // bar, so the headings line up with the values beneath them.
                RenderTable renderTableHeader = new RenderTable(1, 3);
                renderTableHeader.Cols[0].Width = 5.0;
                renderTableHeader.Cols[1].Width = 10.0;
                renderTableHeader.Cols[2].Width = 10.0;
                Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 0], Translator.GetValue("N.", ""), false, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 1], Translator.GetValue("L.", ""), false, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 2], Translator.GetValue("Res.", ""), false, _currentRegularFontSize);
                Cells[currRows, 0].RenderObject = (RenderObject)renderTableHeader;
                Cells[currRows, 1].SpanCols = 10;
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("BARRA", ""), false, _currentRegularFontSize);
                // The light gray shading flips once per drawn piece row, not once per bar. A bar's
                // residue cell therefore takes the shade in force at its first row.
                bool hasGrayBackground = true;

                foreach (var bar in bars)
                {
                    var itBar = bar.First();
                    // Bars made only of arc pieces are left for the arc section. Mixed bars are
                    // drawn here, with their arc pieces skipped at drawing time.
                    if (!bar.Any(x => x.isarc == 0))
                        continue;

                    Cells[currRows, 1].SpanCols = 10;

                    var Piecelen = 0;

                    // First row of the bar: it is 8 high, with the residue title in column 0 and
                    // the pieces in columns 1 to 10.
                    Rows.Insert(++currRows);
                    CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                    Rows[currRows].Height = (Unit)8;
                    _currTotRepPrintedHeight += 8.0;

                    Cells[currRows, 1].SpanCols = 10;
                    // Image stretching and aspect keeping are turned off on both Style and
                    // CellStyle of the drawing cell.
                    Cells[currRows, 1].Style.ImageAlign.StretchHorz = false;
                    Cells[currRows, 1].Style.ImageAlign.StretchVert = false;
                    Cells[currRows, 1].Style.ImageAlign.KeepAspectRatio = false;
                    Cells[currRows, 1].CellStyle.ImageAlign.StretchHorz = false;
                    Cells[currRows, 1].CellStyle.ImageAlign.StretchVert = false;
                    Cells[currRows, 1].CellStyle.ImageAlign.KeepAspectRatio = false;


                    RenderTable renderTableResidueTitle = new RenderTable(1, 3);
                    renderTableResidueTitle.Cols[0].Width = 5.0;
                    renderTableResidueTitle.Cols[1].Width = 10.0;
                    renderTableResidueTitle.Cols[2].Width = 10.0;
                    renderTableResidueTitle.Cols[0].Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderTableResidueTitle.Cols[0].Style.TextAlignVert = AlignVertEnum.Center;
                    renderTableResidueTitle.Cols[1].Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderTableResidueTitle.Cols[1].Style.TextAlignVert = AlignVertEnum.Center;
                    renderTableResidueTitle.Cols[2].Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderTableResidueTitle.Cols[2].Style.TextAlignVert = AlignVertEnum.Center;
                    // N. is the bar's quantity, L. its length, and Res. its residue rounded to one
                    // decimal, all taken from the first item of the bar group.
                    Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 0], itBar.quantity.ToString(), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 1], MeasurementUnits.FormatDistance(itBar.length, true), false, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 2], MeasurementUnits.FormatDistance(Math.Round(itBar.Residue, 1), true), false, _currentRegularFontSize);
                    Cells[currRows, 0].RenderObject = (RenderObject)renderTableResidueTitle;

                    if (hasGrayBackground)
                        Cells[currRows, 0].Style.BackColor = Color.FromArgb(byte.MaxValue, 230, 230, 230);

                    Piecelen = 0;

                    // Pieces go seven to a row, and numRow is the ceiling of numPiece / 7.
                    // Example: 9 pieces give 1.2857, which exceeds its integer part 1, so numRow
                    // becomes 2. Exactly 7 pieces give 1.0, which stays one row.
                    double numPiece = bar.Count();
                    double numRow = numPiece / 7.0;
                    if (numRow > (int)(numPiece / 7.0))
                    {
                        numRow = (int)(numRow + 1);
                    }

                    // start_i and end_i form an inclusive index window into the sorted piece list.
                    // It starts at 0 to 6 when there are several rows, otherwise at 0 to numPiece
                    // - 1.
                    int curentRow = 1;
                    int start_i = 0;
                    int end_i = 0;
                    if (numRow > 1)
                    {
                        end_i = 6;
                    }
                    else
                    {
                        end_i = (int)numPiece - 1;
                    }
                    curentRow = 1;

                    for (; curentRow <= numRow; curentRow++)
                    {
                        RenderArea renderArea = new RenderArea();
                        bool flag3 = true;

                        int typeSignsGraphics = 0;
                        IEnumerable<FPProOptItemData> FPOLsIED;

                        // This ordering is overwritten by the radio-button choice below. The sort
                        // by PieceLen is redone for every row, and the window indexes refer to
                        // that order.
                        FPOLsIED = bar.OrderBy(x => x.PieceLen);

                        if (_mainMenuExp.rdbSortAscendingOpt.IsChecked == true)
                            FPOLsIED = bar.OrderBy(x => x.PieceLen);
                        else
                            FPOLsIED = bar.OrderByDescending(x => x.PieceLen);

                        List<FPProOptItemData> list = FPOLsIED.ToList();
                        // Arc pieces inside the window are skipped without advancing Piecelen, so
                        // the position passed to the drawing counts only the pieces actually
                        // drawn. The window still counts the arc slots.
                        for (int i = start_i; i <= end_i; i++)
                        {
                            var pieceToCut = list.ElementAt(i);
                            if (pieceToCut.isarc != 0)
                                continue;

                            // The left angle, right angle and length are read from Values at
                            // indexes supplied by the main menu; the angle indexes depend on
                            // ProfileMirroring.
                            double xDegree = pieceToCut.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, pieceToCut.ProfileMirroring)];
                            double yDegree = pieceToCut.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, pieceToCut.ProfileMirroring)];
                            double pieceto_Len = Math.Round(pieceToCut.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);

                            xDegree = Math.Round(xDegree, 2);
                            yDegree = Math.Round(yDegree, 2);

                            // IsBevelledAngle returns a flag for the drawing and can rewrite the
                            // angle through ref, so the adjustments below act on that value.
                            bool IsBevelledAngleXDeg = Utility.IsBevelledAngle(xDegree, ref xDegree);
                            bool IsBevelledAngleYDeg = Utility.IsBevelledAngle(yDegree, ref yDegree);
                            // Angles other than 45, 90 and 135 are shifted by 20 degrees: values
                            // above 65 lose 20 and values below 65 gain 20. For example, 30
                            // becomes 50 and 110 becomes 90, while exactly 65 is left unchanged.
                            // These adjusted values are what DrawPieceTemplate_Regular receives.
                            if (xDegree > 65.0 && xDegree != 90.0 && (xDegree != 45.0 && xDegree != 135.0))
                                xDegree -= 20.0;
                            else if (xDegree < 65.0 && xDegree != 90.0 && (xDegree != 45.0 && xDegree != 135.0))
                                xDegree += 20.0;
                            if (yDegree > 65.0 && yDegree != 90.0 && (yDegree != 45.0 && yDegree != 135.0))
                                yDegree -= 20.0;
                            else if (yDegree < 65.0 && yDegree != 90.0 && (yDegree != 45.0 && yDegree != 135.0))
                                yDegree += 20.0;
                            RenderGraphics renderGraphics = new RenderGraphics();
                            // typeSignsGraphics tells the drawing where the row sits within the
                            // bar: 0 for a single row, 1 for the first, 2 for the last, and 3 for
                            // any middle row.
                            if (numRow > 1)
                            {
                                if (curentRow == 1)
                                    typeSignsGraphics = 1;
                                else if (curentRow == numRow)
                                    typeSignsGraphics = 2;
                                else
                                    typeSignsGraphics = 3;
                            }
                            else
                            {
                                typeSignsGraphics = 0;
                            }

                            renderGraphics.Y = "0";

                            // The piece ID and the formatted length followed by " x " and
                            // PieceMolt are passed to the drawing along with the fixed size
                            // arguments. flag3 is true only for the first piece drawn in the row.
                            string font_context = pieceToCut.PieceID.ToString();
                            string SecondaryDimensionInfoStringLine1 = MeasurementUnits.FormatDistance(pieceto_Len, true) + " x " + pieceToCut.PieceMolt.ToString();
                            DrawingUtils.DrawPieceTemplate_Regular(renderGraphics, xDegree, IsBevelledAngleXDeg, yDegree,
                                IsBevelledAngleYDeg, 1000, 50, 10, 10, typeSignsGraphics, flag3, font_context,
                                SecondaryDimensionInfoStringLine1, Piecelen);
                            flag3 = false;
                            renderGraphics.Y = "0";
                            renderArea.Children.Add((RenderObject)renderGraphics);
                            // The Graphics of each RenderGraphics is disposed after the piece is
                            // drawn and added to the area.
                            renderGraphics.Graphics.Dispose();
                            ++Piecelen;
                        }
                        // The whole row of pieces goes into column 1, which spans to column 10.
                        Cells[currRows, 1].RenderObject = (RenderObject)renderArea;
                        if (hasGrayBackground)
                            Cells[currRows, 1].Style.BackColor = Color.FromArgb(byte.MaxValue, 230, 230, 230);
                        hasGrayBackground = !hasGrayBackground;
                        // This row receives the next window of the same bar. After the bar's last
                        // window it remains a blank row ahead of the next bar's row; its height is
                        // not set or added to _currTotRepPrintedHeight.
                        Rows.Insert(++currRows);
                        CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                        Cells[currRows, 1].SpanCols = 10;
                        Piecelen = 0;

                        // Moves the window on by seven. Example with 9 pieces: 0..6 first, then
                        // start 7 and end min(13, 8) = 8. After the last row, start falls back to
                        // 0, and the loop ends because curentRow exceeds numRow.
                        if (end_i + 1 <= (int)numPiece - 1)
                            start_i = end_i + 1;
                        else
                            start_i = 0;

                        if (end_i + 7 < (int)numPiece - 1)
                            end_i += 7;
                        else
                            end_i = (int)numPiece - 1;
                    }
                }
                // An 8-high closing row separates this profile from the next.
                Rows.Insert(++currRows);
                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                Rows[currRows].Height = (Unit)8;
                _currTotRepPrintedHeight = _currTotRepPrintedHeight + 8.0;

            }
            #endregion
            #region lastorphanpiece
            // count1 records only whether any printable group has at least one arc; the loop stops
            // at the first such group, so count1 is 0 or 1.
            int count1 = 0;//per la conta degli archi
            foreach (var item in CurrentJob.OptItems.GroupBy(opt => new { code = opt.code, externalTreatment = opt.externalTreatment, internalTreatment = opt.internalTreatment }))
            {
                var lst = item.First();
                if (!CheckIfClassIsPrintable(lst.classType) || lst.BProfiloDaSaltare != 0)
                    continue;
                IEnumerable<FPProOptItemData> arcs = item.Where(x => x.isarc == 1);
                if (arcs.Count() >= 1)
                {
                    count1++;
                    break;
                }
            }

            if (count1 >= 1)
            {
                // Arcs always start on a new page, whatever space remains. The current page is
                // closed with the config line, a section header row is recorded, and the printed
                // height restarts.
                currRows = AddCurrConfigInfo(currRows);

                Rows.Insert(++currRows);
                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;



                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                totPgs++;
                // As in CheckSpace, totPageHeight switches to the default page height only when
                // the new page number is 1.
                if (Renderer.CurrentRepPageNumber == 1)
                    totPageHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;

            }

            if (count1 >= 1)
            {

                // Second pass over the same groups, without class ordering or class headers. It
                // renders only each group's arc pieces, using the same layout as the straight
                // pieces.
                foreach (var item3 in CurrentJob.OptItems.GroupBy(opt => new { code = opt.code, externalTreatment = opt.externalTreatment, internalTreatment = opt.internalTreatment }))
                {
                    var lst = item3.First();
                    if (!CheckIfClassIsPrintable(lst.classType) || lst.BProfiloDaSaltare != 0)
                        continue;
                    IEnumerable<FPProOptItemData> arcsl = item3.Where(x => x.isarc == 1);
                    if (arcsl.Count() >= 1)
                    {

                        Rows.Insert(++currRows);
                        CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                        Rows[currRows].Height = (Unit)20;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 20.0;

                        Cells[currRows, 0].SpanCols = 10;//tutto il profilo

                        curRowProfInfo = currRows;
                        totLength = 0;
                        totWeight = 0.0;

                        // Bars, length and weight here cover only the arc items, while profCount
                        // still comes from the group's first item, which need not be an arc.
                        List<FPProOptItemData> li = arcsl.ToList();
                        var bars = li.GroupBy(FPProOptItemData => FPProOptItemData.BarId);
                        profCount = lst.quantity;
                        foreach (var item1 in bars)
                        {
                            var it = item1.First();
                            totLength += it.length * it.quantity;
                        }

                        var weight = ProfileCache.GetDensity(lst.code);

                        if (weight > 0.0)
                        {
                            totWeight = totWeight + Math.Round(weight * totLength / 1000.0, 3);
                        }

                        // The info drawing is built from the first arc item rather than from the
                        // group's first item.
                        Cells[curRowProfInfo, 0].RenderObject = (RenderObject)new RenderProfInfo(arcsl.First(), profCount, totLength, totWeight, _currentRegularFontSize, 35);

                        Rows.Insert(++currRows);
                        CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                        Rows[currRows].Height = (Unit)4;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4.0;

                        Rows.Insert(++currRows);
                        CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                        Rows[currRows].Height = (Unit)4;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4.0;

                        RenderTable renderTableHeader = new RenderTable(1, 3);
                        renderTableHeader.Cols[0].Width = 5.0;
                        renderTableHeader.Cols[1].Width = 10.0;
                        renderTableHeader.Cols[2].Width = 10.0;
                        Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 0], Translator.GetValue("N.", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 1], Translator.GetValue("L.", ""), false, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(renderTableHeader.Cells[0, 2], Translator.GetValue("Res.", ""), false, _currentRegularFontSize);
                        Cells[currRows, 0].RenderObject = (RenderObject)renderTableHeader;
                        Cells[currRows, 1].SpanCols = 10;
                        Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("BARRA", ""), false, _currentRegularFontSize);
                        bool hasGrayBackground = true;

                        // Every arc bar is drawn, because these bars were built only from arc
                        // items.
                        foreach (var bar in bars)
                        {
                            var itBar = bar.First();
                            Cells[currRows, 1].SpanCols = 10;

                            var Piecelen = 0;

                            Rows.Insert(++currRows);
                            CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                            Rows[currRows].Height = (Unit)8;
                            _currTotRepPrintedHeight += 8.0;

                            Cells[currRows, 1].SpanCols = 10;
                            Cells[currRows, 1].Style.ImageAlign.StretchHorz = false;
                            Cells[currRows, 1].Style.ImageAlign.StretchVert = false;
                            Cells[currRows, 1].Style.ImageAlign.KeepAspectRatio = false;
                            Cells[currRows, 1].CellStyle.ImageAlign.StretchHorz = false;
                            Cells[currRows, 1].CellStyle.ImageAlign.StretchVert = false;
                            Cells[currRows, 1].CellStyle.ImageAlign.KeepAspectRatio = false;

                            RenderTable renderTableResidueTitle = new RenderTable(1, 3);
                            renderTableResidueTitle.Cols[0].Width = 5.0;
                            renderTableResidueTitle.Cols[1].Width = 10.0;
                            renderTableResidueTitle.Cols[2].Width = 10.0;
                            renderTableResidueTitle.Cols[0].Style.TextAlignHorz = AlignHorzEnum.Center;
                            renderTableResidueTitle.Cols[0].Style.TextAlignVert = AlignVertEnum.Center;
                            renderTableResidueTitle.Cols[1].Style.TextAlignHorz = AlignHorzEnum.Center;
                            renderTableResidueTitle.Cols[1].Style.TextAlignVert = AlignVertEnum.Center;
                            renderTableResidueTitle.Cols[2].Style.TextAlignHorz = AlignHorzEnum.Center;
                            renderTableResidueTitle.Cols[2].Style.TextAlignVert = AlignVertEnum.Center;
                            Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 0], itBar.quantity.ToString(), false, _currentRegularFontSize);
                            Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 1], MeasurementUnits.FormatDistance(itBar.length, true), false, _currentRegularFontSize);
                            Utility.RepStyle.SetBoldCellStyle(renderTableResidueTitle.Cells[0, 2], MeasurementUnits.FormatDistance(Math.Round(itBar.Residue, 1), true), false, _currentRegularFontSize);
                            Cells[currRows, 0].RenderObject = (RenderObject)renderTableResidueTitle;

                            if (hasGrayBackground)
                                Cells[currRows, 0].Style.BackColor = Color.FromArgb(byte.MaxValue, 230, 230, 230);

                            Piecelen = 0;

                            double numPiece = bar.Count();
                            // Same ceiling-of-seven row count and moving window as the straight
                            // pieces.
                            double numRow = numPiece / 7.0;
                            if (numRow > (int)(numPiece / 7.0))
                            {
                                numRow = (int)(numRow + 1);
                            }

                            int curentRow = 1;
                            int start_i = 0;
                            int end_i = 0;
                            if (numRow > 1)
                            {
                                end_i = 6;
                            }
                            else
                            {
                                end_i = (int)numPiece - 1;
                            }
                            curentRow = 1;

                            for (; curentRow <= numRow; curentRow++)
                            {
                                RenderArea renderArea = new RenderArea();
                                bool flag3 = true;

                                int typeSignsGraphics = 0;
                                IEnumerable<FPProOptItemData> FPOLsIED;

                                FPOLsIED = bar.OrderBy(x => x.PieceLen);

                                if (_mainMenuExp.rdbSortAscendingOpt.IsChecked == true)
                                    FPOLsIED = bar.OrderBy(x => x.PieceLen);
                                else
                                    FPOLsIED = bar.OrderByDescending(x => x.PieceLen);

                                List<FPProOptItemData> list = FPOLsIED.ToList();
                                for (int i = start_i; i <= end_i; i++)
                                {
                                    var pieceToCut = list.ElementAt(i);
                                    // Every piece in these bars has isarc equal to 1, so this test
                                    // drops none of them.
                                    if (pieceToCut.isarc != 1)
                                        continue;

                                    // Arc angles use their own Values indexes, through the Arc
                                    // getters and the CuttingListArc type.
                                    double xDegree = pieceToCut.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, pieceToCut.ProfileMirroring)];
                                    double yDegree = pieceToCut.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, pieceToCut.ProfileMirroring)];
                                    double pieceto_Len = Math.Round(pieceToCut.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);

                                    // Unless rdbPuntaBassa is checked, the angles are replaced by
                                    // their supplements: 30 becomes 150, and the rule below then
                                    // makes it 130. IsChecked.Value throws if the button's state
                                    // is null.
                                    if (!_mainMenuExp.rdbPuntaBassa.IsChecked.Value)
                                    {
                                        xDegree = 180.0 - Math.Round(xDegree, 2);
                                        yDegree = 180.0 - Math.Round(yDegree, 2);
                                    }

                                    bool IsBevelledAngleXDeg = Utility.IsBevelledAngle(xDegree, ref xDegree);
                                    bool IsBevelledAngleYDeg = Utility.IsBevelledAngle(yDegree, ref yDegree);
                                    if (xDegree > 65.0 && xDegree != 90.0 && (xDegree != 45.0 && xDegree != 135.0))
                                        xDegree -= 20.0;
                                    else if (xDegree < 65.0 && xDegree != 90.0 && (xDegree != 45.0 && xDegree != 135.0))
                                        xDegree += 20.0;
                                    if (yDegree > 65.0 && yDegree != 90.0 && (yDegree != 45.0 && yDegree != 135.0))
                                        yDegree -= 20.0;
                                    else if (yDegree < 65.0 && yDegree != 90.0 && (yDegree != 45.0 && yDegree != 135.0))
                                        yDegree += 20.0;
                                    RenderGraphics renderGraphics = new RenderGraphics();
                                    if (numRow > 1)
                                    {
                                        if (curentRow == 1)
                                            typeSignsGraphics = 1;
                                        else if (curentRow == numRow)
                                            typeSignsGraphics = 2;
                                        else
                                            typeSignsGraphics = 3;
                                    }
                                    else
                                    {
                                        typeSignsGraphics = 0;
                                    }

                                    renderGraphics.Y = "0";

                                    string font_context = pieceToCut.PieceID.ToString();
                                    string SecondaryDimensionInfoStringLine1 = MeasurementUnits.FormatDistance(pieceto_Len, true) + " x " + pieceToCut.PieceMolt.ToString();
                                    DrawingUtils.DrawPieceTemplate_Regular(renderGraphics, xDegree, IsBevelledAngleXDeg, yDegree,
                                        IsBevelledAngleYDeg, 1000, 50, 10, 10, typeSignsGraphics, flag3, font_context,
                                        SecondaryDimensionInfoStringLine1, Piecelen);
                                    flag3 = false;
                                    renderGraphics.Y = "0";
                                    renderArea.Children.Add((RenderObject)renderGraphics);
                                    renderGraphics.Graphics.Dispose();
                                    ++Piecelen;
                                }
                                Cells[currRows, 1].RenderObject = (RenderObject)renderArea;
                                if (hasGrayBackground)
                                    Cells[currRows, 1].Style.BackColor = Color.FromArgb(byte.MaxValue, 230, 230, 230);
                                hasGrayBackground = !hasGrayBackground;
                                Rows.Insert(++currRows);
                                CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                                Cells[currRows, 1].SpanCols = 10;
                                Piecelen = 0;

                                if (end_i + 1 <= (int)numPiece - 1)
                                    start_i = end_i + 1;
                                else
                                    start_i = 0;

                                if (end_i + 7 < (int)numPiece - 1)
                                    end_i += 7;
                                else
                                    end_i = (int)numPiece - 1;
                            }
                        }
                        Rows.Insert(++currRows);
                        CheckSpace(ref totPageHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 36);
                        Rows[currRows].Height = (Unit)8;
                        _currTotRepPrintedHeight = _currTotRepPrintedHeight + 8.0;
                    }
                }
            }
            #endregion
            // The table joins the document body before the titles are written. The page total is
            // known only now, so every recorded header row receives its page text here.
            _doc.Body.Children.Add((RenderObject)this);
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);



            // Footer: the config line of the last page, followed by the per-class weight table
            // when chkAccountByClassOpt is checked. That table is added to the body after this
            // one, so it prints below it.
            Rows.Insert(++currRows);
            #region renderfooter
            currRows = AddCurrConfigInfo(currRows);
            if ((mainMenuExp.chkAccountByClassOpt.IsChecked == true))
            {
                RenderResocontoTable(dctLstGroupedByClassByCode);
            }
            #endregion
        }

        /// <summary>
        /// Builds a two-column table of total weight per class. For each code in a class, one item
        /// per BarId is kept, and their lengths times quantities are summed. The sum is multiplied
        /// by the code's density, divided by 1000 and rounded to three decimals, and these rounded
        /// code weights are added up per class. Example: 18500 with density 1.2 gives 22.2.
        /// </summary>
        private void RenderResocontoTable(Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dcLstGroupedByClassByCode)
        {
            var classTypeToWeight = new Dictionary<string, double>();
            foreach (var key in dcLstGroupedByClassByCode)
            {
                double paramTotWeight = 0.0;
                foreach (var a in key.Value)
                {
                    double num2 = 0.0;
                    // Grouping by BarId and taking First keeps one item per bar, so each bar's
                    // length counts once times its quantity, however many pieces it holds.
                    foreach (var FPProOptItemData in a.Value.GroupBy(x => x.BarId).Select(g => g.First()))
                    {
                        num2 += (double)FPProOptItemData.length * (double)FPProOptItemData.quantity;
                    }
                    paramTotWeight += Math.Round(num2 * ProfileCache.GetDensity(a.Key) / 1000.0, 3);
                }
                classTypeToWeight.Add(key.Key, paramTotWeight);
            }
            // Nothing is added to the document when no class was collected.
            if(classTypeToWeight.Count > 0)
            {
                // Rows 0 and 1 hold the spanning title and the column headings, so class rows
                // start at index 2.
                RenderTable c1RenderTable = new RenderTable(classTypeToWeight.Count + 2, 2);
                c1RenderTable.Width = 100.0;
                c1RenderTable.Cols[1].Width = (Unit)15;
                RenderTable renderTable1 = c1RenderTable;
                int index2 = 0;
                foreach (var keyValuePair in classTypeToWeight)
                {
                    Utility.RepStyle.SetCellStyle(renderTable1.Cells[index2 + 2, 0], keyValuePair.Key, false, false, _currentRegularFontSize);
                    Utility.RepStyle.SetCellStyle(renderTable1.Cells[index2 + 2, 1], MeasurementUnits.FormatMass(keyValuePair.Value, false, -1, -1), false, false, _currentRegularFontSize);

                    renderTable1.Style.GridLines.All = Utility.RepStyle.GridLineStyle;
                    ++index2;
                }
                renderTable1.Cells[0, 0].SpanCols = 2;
                renderTable1.Rows[0].Height = (Unit)6;
                // Row 0 spans both columns and carries the centred title; row 1 carries the column
                // headings, with the current mass unit shown in the weight heading.
                Utility.RepStyle.SetBoldCellStyle(renderTable1.Rows[0][0], Translator.GetValue("RESOCONTO_PESI_PER_CLASSE_2", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(renderTable1.Rows[1][0], Translator.GetValue("CLASSE", ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                Utility.RepStyle.SetBoldCellStyle(renderTable1.Rows[1][1], string.Format("{0}({1})", Translator.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                // The table is 100 wide, so subtracting 50 from half the A4 width centres it.
                renderTable1.X = Utility.GetA4Width / 2 - 50;
                this._doc.Body.Children.Add((RenderObject)renderTable1);
            }
        }

        /// <summary>
        /// Draws a four-line trapezoid outline into the cell: a top edge from 0 to 16, and a bottom
        /// edge from 3 to 13 at depth 3 joined to its ends. It also sets the cell's text to the
        /// length rounded to two decimals followed by " x " and molt, in a bold 5-point font from
        /// FontCache.
        /// </summary>
        private void CreateFakePiece(TableCell Cell, double lung, int molt)
        {
            Cell.Style.Padding.Left = (Unit)0.0d;
            Cell.Style.Borders.Bottom = LineDef.Default;
            Cell.Style.Borders.Top = LineDef.Default;
            Cell.Style.Padding.All = (Unit)0.0d;
            Cell.Style.TextAlignHorz = AlignHorzEnum.Center;
            Cell.Style.TextAlignVert = AlignVertEnum.Center;
            RenderLine renderLine1 = new RenderLine(new Unit(0.0), new Unit(0.0), new Unit(16.0), new Unit(0.0), LineDef.Default);
            RenderLine renderLine2 = new RenderLine(new Unit(16.0), new Unit(0.0), new Unit(13.0), new Unit(3.0), LineDef.Default);
            RenderLine renderLine3 = new RenderLine(new Unit(13.0), new Unit(3.0), new Unit(3.0), new Unit(3.0), LineDef.Default);
            RenderLine renderLine4 = new RenderLine(new Unit(3.0), new Unit(3.0), new Unit(0.0), new Unit(0.0), LineDef.Default);
            Font font = FontCache.GetFontObject(FontFamily.GenericSerif.ToString(), (float)5.0, FontStyle.Bold);
            double d = Math.Round(lung, 2);
            RenderText renderText = new RenderText(d.ToString() + " x " + molt.ToString(), font, AlignHorzEnum.Center);
            Cell.Area.Children.Add((RenderObject)renderLine1);
            Cell.Area.Children.Add((RenderObject)renderLine2);
            Cell.Area.Children.Add((RenderObject)renderLine3);
            Cell.Area.Children.Add((RenderObject)renderLine4);
            Cell.Style.Font = font;
            Cell.Text = renderText.Text;
        }

        /// <summary>
        /// Writes the title into every recorded header row, with the header's position in the list,
        /// the translated "di", and totPgs. The translated text loses its last two characters
        /// before NumCyclesOpt is appended, so it must be at least two characters long or Substring
        /// throws. Example: headers at rows [0, 57, 120] with totPgs 3 are numbered 1, 2 and 3.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string str = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO", "");
            string str2 = str.Substring(0, str.Length - 2) + CurrentJob.NumCyclesOpt;
            for (int index = 0; index < lstCellsPgHeaderRowIndex.Count; ++index)
                Cells[lstCellsPgHeaderRowIndex[index], 0].Text = string.Format("{0} - {1} {2} ( {3} {4} {5} )", (object)str2, (object)"", (object)"", (object)(index + 1), (object)Translator.GetValue("di", ""), (object)totPgs);
        }

        /// <summary>
        /// Works like UpdateReportTitle, except that the title joins two translated strings before
        /// its last two characters are trimmed.
        /// </summary>
        private void UpdateReportTitleArc(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string str = Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZATA", "") + Translator.GetValue("ARCHI", "");
            string str2 = str.Substring(0, str.Length - 2) + CurrentJob.NumCyclesOpt;
            for (int index = 0; index < lstCellsPgHeaderRowIndex.Count; ++index)
                Cells[lstCellsPgHeaderRowIndex[index], 0].Text = string.Format("{0} - {1} {2} ( {3} {4} {5} )", str2, "", "", index + 1, Translator.GetValue("di", ""), totPgs);
        }

        /// <summary>
        /// Returns true for a class absent from _lstPrintableClass or marked printable. Rejecting a
        /// class also makes btnUnOptCuttingLst visible. _mainMenuExp.ListPrintableClasses is called
        /// with every class checked, before the lookup.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            _mainMenuExp.ListPrintableClasses(profileClassName);
            GruppiStampaInfo grpStmpInfo = _lstPrintableClass.Find(grp => grp.ClassName == profileClassName);
            if (grpStmpInfo == null || grpStmpInfo.IsPrintable)
            {
                return true;
            }
            else
            {
                _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
                return false;
            }
        }

        /// <summary>
        /// Splits one code's items by ElementType and files each part under that type and the code.
        /// Dictionary.Add throws ArgumentException if the same code is filed twice under one type.
        /// </summary>
        private void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUse, List<FPProLstItemData> lstProf)
        {
            IEnumerable<IGrouping<int, FPProLstItemData>> source = lstProf.GroupBy(use => use.ElementType);
            Dictionary<string, List<FPProLstItemData>> dictionary1;
            foreach (IGrouping<int, FPProLstItemData> grouping in source)
            {
                if (!dctLstGroupedByUse.TryGetValue(grouping.Key, out dictionary1))
                {
                    Dictionary<string, List<FPProLstItemData>> dictionary3 = new Dictionary<string, List<FPProLstItemData>>();
                    dictionary3.Add(profCode, grouping.ToList());
                    dctLstGroupedByUse.Add(grouping.Key, dictionary3);
                }
                else
                    dictionary1.Add(profCode, grouping.ToList());
            }
        }

        /// <summary>
        /// Merges code groups into a class-then-code dictionary, extending lists that are already
        /// present so that codes from several job items accumulate.
        /// </summary>
        private void GroupByProfClass(Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProOptItemData>> groupedByProfCode)
        {
            foreach (IGrouping<string, FPProOptItemData> grouping in groupedByProfCode)
            {
                Dictionary<string, List<FPProOptItemData>> dictionary1 = new Dictionary<string, List<FPProOptItemData>>();
                // The class key is the classType of the group's first item, so items of the same
                // code with another class are filed under that first class.
                if (dcLstGroupedByClassByCode.TryGetValue(grouping.ToList<FPProOptItemData>()[0].classType, out dictionary1))
                {
                    List<FPProOptItemData> list;
                    // Lookup and new entries both use the raw code key.
                    if (dictionary1.TryGetValue(grouping.Key, out list))
                    {
                        list.AddRange((IEnumerable<FPProOptItemData>)grouping);
                    }
                    else
                    {
                        list = new List<FPProOptItemData>();
                        list.AddRange((IEnumerable<FPProOptItemData>)grouping);
                        dictionary1.Add(grouping.Key, list);
                    }
                }
                else
                {
                    dictionary1 = new Dictionary<string, List<FPProOptItemData>>();
                    dictionary1.Add(grouping.Key, grouping.ToList());
                    dcLstGroupedByClassByCode.Add(grouping.ToList()[0].classType, dictionary1);
                }
            }
        }

        /// <summary>
        /// Prepares one narrow piece row and adds the item to the running totals: quantity to
        /// totPieces, and length times quantity to totLength. Example: quantity 4 and length 1500
        /// add 4 pieces and 6000 length.
        /// </summary>
        private void RenderCutInfo(
          ref int defaultTempHeight,
          ref int totPgs,
          List<int> lstCellsPgHeaderRowIndex,
          ref int currRows,
          ref bool setBackColor,
          ref double totWeight,
          ref int totLength,
          FPProOptItemData lst,
          ref int totPieces, int FakePieces)
        {
            // Page break with the same steps as CheckSpace, but taken when less than 6 units
            // remain.
            if ((double)Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 6.0)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                ++totPgs;
                if (Renderer.CurrentRepPageNumber == 1)
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
            }
            // setBackColor flips on every call, so consecutive rows alternate.
            setBackColor = !setBackColor;
            Rows[currRows].Height = (Unit)3.0;
            // A 3-wide gray line marks the outer left edge on column 3 and the outer right edge on
            // column 9, while columns 3 to 9 share default top and bottom borders and zero
            // padding.
            LineDef lineDef2 = new LineDef((Unit)3.0, Color.Gray);
            Cells[currRows, 3].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 3].Style.Borders.Left = lineDef2;
            Cells[currRows, 3].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 3].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 9].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 9].Style.Borders.Right = lineDef2;
            Cells[currRows, 9].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 9].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 4].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 4].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 4].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 4].Style.Padding.All = (Unit)0.0d;
            Cells[currRows, 5].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 5].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 5].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 5].Style.Padding.All = (Unit)0.0d;
            Cells[currRows, 6].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 6].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 6].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 6].Style.Padding.All = (Unit)0.0d;
            Cells[currRows, 7].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 7].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 7].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 7].Style.Padding.All = (Unit)0.0d;
            Cells[currRows, 8].Style.Padding.Left = (Unit)0.0d;
            Cells[currRows, 8].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 8].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 8].Style.Padding.All = (Unit)0.0d;
            // Both totals are caller-owned refs, so they build up across calls until the caller
            // resets them.
            totPieces = totPieces + lst.quantity;
            totLength = totLength + lst.length * lst.quantity;
        }

        /// <summary>
        /// Writes the current configuration text across seven columns of the given row, appending
        /// ", QT=" and the translated quota text when chkQtTroncatrice is checked. It then inserts
        /// a row after it and returns that row's index; callers assign this back to currRows so
        /// that the next content follows the config line.
        /// </summary>
        private int AddCurrConfigInfo(int currRows)
        {
            string optCuttingListConfig = _mainMenuExp.CurrentUnoptCuttingListConfig;
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
                optCuttingListConfig = string.Format("{0} , {1}={2}", (object)optCuttingListConfig, (object)Translator.GetValue("QT", ""), (object)Translator.GetValue("QUOTA_TRONCATR_SENZA_CS", ""));
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], optCuttingListConfig, _currentRegularFontSize);
            Rows.Insert(++currRows);
            return currRows;
        }

        /// <summary>
        /// Adds a 30-high info row spanning eight columns, returned in profInfoIndex, and a 4-high
        /// heading row below it. It takes a page break first when less than 50 units remain. The QT
        /// heading appears only when chkQtTroncatrice is checked, and the VOCE_2 heading only when
        /// chkIgnoreItem is not.
        /// </summary>
        private void RenderByProfInfo(
          ref int defaultTempHeight,
          ref int totPgs,
          List<int> lstCellsPgHeaderRowIndex,
          ref int currRows,
          out int profInfoIndex)
        {
            Rows.Insert(++currRows);

            if ((double)Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 50.0)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                ++totPgs;
                if (Renderer.CurrentRepPageNumber == 1)
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
            }
            Rows[currRows].Height = 30.0;
            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 30.0;
            Cells[currRows, 0].SpanCols = 8;
            profInfoIndex = currRows;
            Rows.Insert(++currRows);
            Rows[currRows].Height = 4.0;
            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 4.0;
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("PEZZO", "") + " ID ", true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("NUMERO_3", ""), true, _currentRegularFontSize);
            // Substring(1) drops the first character of the MISURA translation, and the VOCE_2
            // text below loses its last character, so both translations must be non-empty.
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], string.Format("{0} ({1})", (object)Translator.GetValue("MISURA", "").Substring(1), (object)MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], string.Format("{0} ({1})", (object)Translator.GetValue("QT", ""), (object)MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);

            SetCellAngleStyle(currRows, 4);
            if (!_mainMenuExp.chkIgnoreItem.IsChecked.Value)
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("VOCE_2", "").Substring(0, Translator.GetValue("VOCE_2", "").Length - 1), true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], string.Format("{0}({1})", (object)Translator.GetValue("PESO", ""), (object)MeasurementUnits.CurrentMassUnit), true, _currentRegularFontSize);
        }

        /// <summary>
        /// Opens a class block. It counts the class and breaks the page when less than 60 units
        /// remain, or when separate pages are requested for any class after the first. It then
        /// writes the CLASSE label and the class name spanning two columns. pgBroken is set true by
        /// a break and reset to false on exit, so each call decides afresh.
        /// </summary>
        private void RenderByClassInfo(ref int defaultTempHeight, ref int totPgs, ref bool pgBroken, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            ++totClasses;
            Rows.Insert(++currRows);
            if (_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value && totClasses > 1)
                pgBroken = true;
            if ((double)Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 60.0 || pgBroken)
            {
                currRows = AddCurrConfigInfo(currRows);
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
                ++totPgs;
                if (Renderer.CurrentRepPageNumber == 1)
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                pgBroken = true;
            }
            // Separator rows are added only when this class shares the page with the previous one
            // and separate pages are off.
            if (totClasses > 1 && !pgBroken)
            {
                if (!_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value)
                {
                    // Inserting without incrementing places the separator at the cursor and pushes
                    // the row inserted above one place down. Its bottom border draws the line
                    // between classes, and each 2-high row counts 2.5 toward the printed height.
                    Rows.Insert(currRows);
                    Rows[currRows].Height = (Unit)2;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 2.5;
                    Cells[currRows, 0].SpanCols = 8;
                    Cells[currRows, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = (Unit)2;
                    _currTotRepPrintedHeight = _currTotRepPrintedHeight + 2.5;

                    // The row inserted here receives the class header below.
                    Rows.Insert(++currRows);
                }
                
            }
            // curRowTotPiece points at this header row, and totPieces restarts at zero for the new
            // class.
            Rows[currRows].Height = (Unit)5;
            _currTotRepPrintedHeight = _currTotRepPrintedHeight + 5.0;
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("CLASSE", ""), false, _currentRegularFontSize);
            Cells[currRows, 1].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(Cells[currRows, 1], classTypeName, false, true, _currentRegularFontSize);
            curRowTotPiece = currRows;
            totPieces = 0;
            pgBroken = false;

        }

        /// <summary>
        /// Starts a new page when the remaining body height is below space. Example: a body height
        /// of 270 with 240 printed leaves 30, below the default 36, so a break is taken; with 230
        /// printed, 40 remain and nothing happens. On a break, the current row gets the config line
        /// and the row after it the section header, whose index is stored. The cursor then moves
        /// two rows on, the printed height restarts at the header height, and totPgs grows by one.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 36)
        {
            if ((double)Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight >= space)
                return;
            currRows = AddCurrConfigInfo(currRows);
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
            Renderer.IncrementRepCurrentPageNumber();
            lstCellsPgHeaderRowIndex.Add(currRows);
            currRows += 2;
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            ++totPgs;
            // defaultTempHeight changes only when the incremented page number is 1.
            if (Renderer.CurrentRepPageNumber != 1)
                return;
            defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
        }

        /// <summary>
        /// Puts a borderless two-cell table into the given cell, with ANGOLO_SX aligned left and
        /// ANGOLO_DX aligned right, and gives the host cell a dashed bottom border.
        /// </summary>
        private void SetCellAngleStyle(int row, int col)
        {
            RenderTable renderTable = new RenderTable(1, 2);
            renderTable.CellStyle.Borders.All = (LineDef)null;
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("ANGOLO_SX", "").Trim(), false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("ANGOLO_DX", "").Trim(), false, _currentRegularFontSize);
            renderTable.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            renderTable.Cells[0, 0].CellStyle.TextAlignHorz = AlignHorzEnum.Left;
            Cells[row, col].RenderObject = (RenderObject)renderTable;
            Cells[row, col].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;
        }
    }
}
