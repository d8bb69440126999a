/*
 * Builds a paginated cutting list of bars as a C1 RenderTable and adds it to the given document's
 * body. The constructor merges each job item's cut data into a class→code map. It then renders
 * straight pieces (isarc 0) for printable classes and, when any arc piece exists, starts a new
 * page and renders arc pieces (isarc 1). Each code-and-treatment group gets a header row, then per
 * bar a row with its quantity×length and residue text, followed by rows of up to seven piece
 * drawings. All row inserts share a row index, a running page height and a list of page-header
 * rows, which the page-break helpers advance and UpdateReportTitle finally fills with page
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using System.Drawing;
using System.Windows;
using C1.C1Preview.DataEngine;
using DorraLor.FpReport.Utility;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.DataSources;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Table of 1 row and 11 columns: column 0 carries group headers and bar summaries, and columns
    /// 1 to 10 are spanned together to hold piece drawings. Rows are inserted one at a time while
    /// the constructor runs. Page breaks are marked inside the table by writing a configuration
    /// line and a new section-header row whenever the space left on the page drops below a
    /// threshold.
    /// </summary>
    public class RenderOptCuttingListClass : RenderTable
    {
        private List<JobItemInfo> _jobItems = null;
        /// <summary>
        /// Height already used on the current page. Each step adds the height it gives a row (20
        /// per group header, 8 per bar or spacer row, 5 per class row), and every page break resets
        /// it to SectionHeaderHeight. The checks compare Renderer.CurrentPageBodyHeight minus this
        /// value with thresholds of 6, 36, 50 or 60.
        /// </summary>
        private double _currTotRepPrintedHeight = 0.0d;
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Print groups loaded once in the constructor; CheckIfClassIsPrintable looks a class up
        /// here by exact, case-sensitive ClassName match.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Base font size from the cutting-list settings; the bar summary cells use half of it with
        /// integer division, so 9 becomes 4.
        /// </summary>
        private int _currentRegularFontSize;
        private Dictionary<string, List<FPProOptItemData>> _dctLstGroupedByCode = new Dictionary<string, List<FPProOptItemData>>();
        private Dictionary<string, Dictionary<string, List<FPProOptItemData>>> _dctLstGroupedByClassTypeByCode = new Dictionary<string, Dictionary<string, List<FPProOptItemData>>>();
        private Dictionary<string, Dictionary<int, Dictionary<string, List<FPProOptItemData>>>> _dctLstGroupedByClassTypeByUse = new Dictionary<string, Dictionary<int, Dictionary<string, List<FPProOptItemData>>>>();
        private Dictionary<int, Dictionary<string, List<FPProOptItemData>>> _dctLstGroupedByUse = new Dictionary<int, Dictionary<string, List<FPProOptItemData>>>();


        /// <summary>
        /// Overwritten by the constructor's doc argument before any use, so Template.Default and
        /// the final Body.Children.Add both work on the caller's document.
        /// </summary>
        private C1PrintDocument _doc = new C1PrintDocument();

        /// <summary>
        /// All rendering happens here. When the constructor returns, the table is already a child
        /// of doc.Body, its page headers carry their titles, and Renderer's page number has been
        /// advanced once per page break. The order of steps matters because each page-break check
        /// reads Renderer.CurrentPageBodyHeight against the running height built up by the rows
        /// inserted before it.
        /// </summary>
        public RenderOptCuttingListClass(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(1, 11)
        {
            _currentRegularFontSize = ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;
            _mainMenuExp = mainMenuExp;
            // The unoptimized cutting-list button is shown whenever this report is built;
            // CheckIfClassIsPrintable sets it visible again for each class it rejects.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;
            _jobItems = jobItems;
            _doc = doc;
            // Loaded before any class is checked, since CheckIfClassIsPrintable searches this list
            // on every call.
            _lstPrintableClass = DorraLor.FpPro.Dal_m.GruppiStampa.GetAllPrintableClass();
            // Passed as RenderByClassInfo's pgBroken. That method sets it when it breaks the page
            // and clears it before returning, so it is false again between class headers.
            bool repeat = false;
            // Counts class headers over both passes. RenderByClassInfo treats any count above 1 as
            // a following class, so the first class of the arc pass also counts as following when
            // the first pass already rendered a class.
            int mNumClassRendered = 0;
            var groupedJobsByClass = new Dictionary<string, Dictionary<string, List<FPProOptItemData>>>();
            // The class dictionary is always filled. Printing by class only decides whether the
            // class header rows are rendered.
            foreach (JobItemInfo item in _jobItems)
            {
                //le press_fit vengono raggruppati per classe profilo->codice profilo
                      var groupedJobsByCode = from lstItem in item.ListOptItemData
                                  group lstItem by lstItem.code;

                // Merges this item's code groups into the shared class→code map, so the same code
                // coming from several job items ends up in one list, in job-item order.
                GroupByProfClass(groupedJobsByClass, groupedJobsByCode);

            }

            Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;
            Width = Utility.RepWidth; //impostiamo la larghezza della riga pari alla larghezza utile del report
            Cols[0].Width = 25; //ne estendiamo la prima cella a tutta la sua larghezza
            Style.Padding.Top = 1;

            //impostiamo la prima riga come intestazione di sezione
            //NOTA: la stamperemo pgNumber solo nella pagina iniziale, per le successive si utilizza una prima riga itile per evitare il salto pagina da parte di C1preview
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);

            //reimpostiamo le variabili scvuotate dal cambio di stream[pgPrinted e currTotRepPrintedHeight]
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            // Picks the first-page body height when no report page has been counted yet, otherwise
            // the regular body height; the break helpers switch to the regular height once the
            // page number becomes 1.
            int defaultTempHeight = 0;
            if (Renderer.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
            else
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            // Pages and header rows are counted together: pgPrinted starts at 1 with header row 0
            // already listed, and every page break adds one to each. That keeps a header's
            // position in the list equal to its page number in UpdateReportTitle.
            int pgPrinted = 1;
            var lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);
            // Starts at Rows.Count - 2, so the first increment gives the index of the table's
            // current last row, where the first new row is inserted.
            int lastRowIndex = Rows.Count - 2;

            //INIZIO: per ogni pezzo nel job
            int currRows = 0;
            // beginCurrQuantity is set anew for each section, so each header shows only its own
            // first-item quantity.
            int beginCurrCycleCounter = 0;
            // Sum of length × quantity over the bars of the current group, used for the header's
            // length and weight figures.
            double beginCurrCycleSurplus = 0;
            int beginCurrQuantity = 0;
            int endCurrCycleCounter;
            // Weight shown in a straight-piece group header; reset per group and left at 0 when
            // the profile density is not positive.
            double endCurrCycleWeight = 0;
            int endCurrQuantity = 0;

            int currProfTotals = 0;

            // First pass: straight pieces (isarc 0) of printable classes, taken in the enumeration
            // order of the class and code dictionaries.
            foreach (var gr in groupedJobsByClass)
            {
              
                // A rejected class produces no rows in this pass, not even a class header.
                if (CheckIfClassIsPrintable(gr.Key))
                {
                    string classStr = gr.Key;
                    // IsChecked is a bool?, so .Value needs the check box to be in a defined
                    // state.
                    if (mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
                    {
                        // Inserts the class label row, preceded by a separator or a page break,
                        // before the class's groups; the two out values receive that row's index
                        // and 0.
                        RenderByClassInfo(ref defaultTempHeight, ref pgPrinted, ref repeat, lstCellsPgHeaderRowIndex, ref lastRowIndex, ref mNumClassRendered, classStr, out endCurrCycleCounter, out endCurrQuantity);
                    }
                    foreach (var codeGroup in gr.Value)
                    {
                        // Each code list is split again by external and internal treatment; since
                        // every item here already shares one code, each group is one treatment
                        // pair of that code.
                        var treatt = from optorder in codeGroup.Value
                                     group optorder by new { optorder.code, optorder.externalTreatment, optorder.internalTreatment };

                        foreach (var h in treatt)
                        {
                            // The group's first item stands for the whole group: its skip flag,
                            // quantity and code decide the header.
                            var l = h.First();

                            // A group whose first item has a non-zero BProfiloDaSaltare gets no
                            // header, bar rows or spacer.
                            if (l.BProfiloDaSaltare == 0)
                            {
                                #region headerInfo

                                //INIZIO: nuova sezione nel report

                                lastRowIndex++;
                                ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                // CheckSpace may write a configuration line and a new page header
                                // here and leave lastRowIndex two rows below that header, so row
                                // height and cells are set only after it returns.
                                CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio



                                //memorizziamo la prima linea della sezione in questione (Codice->Composizione)
                                Rows[lastRowIndex].Height = 20;
                                // Keeps the running page height in step with the row height just
                                // set, so the next CheckSpace sees the space this header takes.
                                _currTotRepPrintedHeight += 20;
                                Cells[lastRowIndex, 0].SpanCols = 10;

                                //imposta la riga di apertura della sezione per utilizzo successivo
                                beginCurrCycleCounter = lastRowIndex;

                                //imposta la variabile delle quantità prese dall'ordine certo e dinamico
                                beginCurrQuantity = l.quantity;

                                //imposta la variabile sezione del comando su cui ci troviamo
                                beginCurrCycleSurplus = 0;
                                endCurrCycleWeight = 0;

                                // Bars of this group by BarId; the query is enumerated twice, once
                                // for the length sum and once for the bar rows.
                                var grouP = from optorder in h
                                            group optorder by optorder.BarId;
                                foreach (var barGr in grouP)
                                {
                                    var itm = barGr.First();
                                    // Only the first item of each bar counts, so a bar listed once
                                    // per piece is summed once. Example: bar A with length 6000
                                    // and quantity 2 plus bar B with 6500 and 1 give 12000 + 6500
                                    // = 18500.
                                    beginCurrCycleSurplus += (itm.length * itm.quantity);
                                }

                                // Density comes from the profile cache by code; a density of 0 or
                                // less leaves the weight at 0.
                                double headerDensity = ProfileCache.GetDensity(l.code);
                                if (headerDensity > 0)
                                {
                                    // Weight is density × summed length / 1000, rounded to three
                                    // decimals: density 1.5 with 18500 gives 27.75.
                                    endCurrCycleWeight += (Math.Round((headerDensity * beginCurrCycleSurplus) / 1000, 3));
                                }
                                //aggiungiamo il rendering del layout di testa
                                Cells[beginCurrCycleCounter, 0].RenderObject = new RenderProfInfo(l, beginCurrQuantity, beginCurrCycleSurplus, endCurrCycleWeight,_currentRegularFontSize, 35);

                                //END: nuova sezione nel report
                                #endregion

                                #region tabella moltiplicativi/pezzi
                                //INIZIO: tabella moltiplicazioni/dettaglio pezzi
                                bool frPaper = false;
                                // Shading starts on: the first bar row of each group is shaded in
                                // column 0, and the flag flips after each drawing row that
                                // follows.
                                frPaper = true;
                                foreach (var subgr in grouP)
                                {
                                    var first = subgr.First();
                                    // Only bars holding at least one straight piece get rows in
                                    // this pass; bars made only of arc pieces wait for the arc
                                    // pass.
                                    var coll = subgr.Where(x => x.isarc == 0);
                                    if (coll.Count() > 0)
                                    {
                                        Cells[lastRowIndex, 1].SpanCols = 10;
                                        //Recuperiamo il numero di record presenti in ord_moltiplicativi
                                        int nPiecesPrinted = 0;

                                        lastRowIndex++;
                                        ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                        
                                        CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio

                                        // Bar row: column 0 gets the quantity and residue table,
                                        // column 1 the first row of piece drawings.
                                        Rows[lastRowIndex].Height = 8;
                                        _currTotRepPrintedHeight += 8;
                                        bool sett = true;

                                        // sett is true only when Residue is below ReusableScrap,
                                        // and then picks the RESIDUO_A_PERDERE text, otherwise
                                        // RESIDUO_RIUTILIZZABILE. Example: with ReusableScrap 300,
                                        // Residue 350 picks RESIDUO_RIUTILIZZABILE and Residue 120
                                        // picks RESIDUO_A_PERDERE.
                                        if (first.Residue == first.ReusableScrap || first.Residue > first.ReusableScrap)
                                        {
                                            sett = false;
                                        }
                                        else sett = true;


                                        // Turns off stretching and aspect-ratio fitting for images
                                        // in column 1, on both Style and CellStyle, so drawings
                                        // there are not stretched to the cell.
                                        Cells[lastRowIndex, 1].SpanCols = 10;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.StretchHorz = false;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.StretchVert = false;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.KeepAspectRatio = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.StretchHorz = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.StretchVert = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.KeepAspectRatio = false;
                                        // Two-row, one-column table: row 0 shows the bar's
                                        // quantity, an x and its formatted length (e.g. 2x then
                                        // 6000 in the current unit), and row 1 shows the residue
                                        // text.
                                        RenderTable tblt = new RenderTable(2, 1);
                                        Utility.RepStyle.SetBoldCellStyle(tblt.Cells[0, 0],
                                            first.quantity + "x" + MeasurementUnits.FormatDistance(first.length, true, false, 1, 3, false, false),
                                            false, _currentRegularFontSize / 2);

                                        string cF = sett ?
                                        Translator.GetValue("RESIDUO_A_PERDERE", "") :
                                        Translator.GetValue("RESIDUO_RIUTILIZZABILE", "");
                                        // The residue, rounded to one decimal and formatted in the
                                        // current distance unit, replaces the %{H} placeholder; a
                                        // translation without that placeholder stays unchanged.
                                        cF = cF.Replace("%{H}", MeasurementUnits.FormatDistance(Math.Round(first.Residue, 1), true, false, 1, 3, false, false));
                                        Utility.RepStyle.SetBoldCellStyle(tblt.Cells[1, 0],
                                            cF,
                                            false, _currentRegularFontSize / 2);


                                        Cells[lastRowIndex, 0].RenderObject = tblt;
                                        if (frPaper)
                                        {
                                            // Column 0 is shaded when the flag is on. For bars
                                            // after the first, that depends on how many drawing
                                            // rows the earlier bars used, one flip per row.
                                            Cells[lastRowIndex, 0].Style.BackColor = Color.FromArgb(255, 230, 230, 230);
                                        }
                                        //Sviluppiamo comunque in successione i casi MOLT_X e MOLT_ARC
                                        nPiecesPrinted = 0;
                                        // Number of drawing rows at seven pieces per row, rounded
                                        // up: 16 items give 2.29, raised to 3; 7 items give
                                        // exactly 1. The count includes arc items, although only
                                        // straight ones are drawn below.
                                        double pageCountOpt = subgr.Count() / 7.00;

                                        if (pageCountOpt > (int)pageCountOpt)
                                        {
                                            pageCountOpt = (int)(pageCountOpt + 1);
                                        }
                                        int n = 1;
                                        int indexFirst = 0;
                                        int indexLast = 0;
                                        // With more than one row the first window is items 0 to 6;
                                        // with one row it covers every item.
                                        if (pageCountOpt > 1)
                                        {
                                            indexLast = 6;
                                        }
                                        else
                                        {
                                            indexLast = (int)(subgr.Count() - 1);
                                        }
                                        // Each chunk fills column 1 of the current row and then
                                        // appends a fresh row for the next chunk.
                                        for (n = 1; n <= pageCountOpt; n++)
                                        {
                                            RenderArea renderAreaMolt = new RenderArea();
                                            // Passed to DrawPieceTemplate_Regular; true only for
                                            // the chunk's first drawn piece.
                                            bool firstCycle = true;
                                            int pos = 0;

                                            // Sorted by PieceLen ascending or descending per the
                                            // radio button. The sort is rebuilt for each chunk,
                                            // but OrderBy is stable, so every chunk sees the same
                                            // order and consecutive windows never overlap.
                                            var collSortering = subgr.OrderBy(x => x.PieceLen);
                                            if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                            {
                                                collSortering = subgr.OrderBy(x => x.PieceLen);
                                            }
                                            else
                                            {
                                                collSortering = subgr.OrderByDescending(x => x.PieceLen);
                                            }
                                            // Arc items inside the window are skipped, so a row
                                            // can show fewer than seven drawings while
                                            // nPiecesPrinted counts only the drawn ones.
                                            for (int idx = indexFirst; idx <= indexLast; idx++)
                                            {
                                                var currMoltPiece = collSortering.ElementAt(idx);
                                                if (currMoltPiece.isarc == 0)
                                                {
                                                    // Angle and length positions in Values come from
                                                    // MainMenuExp; the angle positions also depend on
                                                    // the piece's mirroring.
                                                    double leftAngle = currMoltPiece.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList,currMoltPiece.ProfileMirroring)];
                                                    double rightAngle = currMoltPiece.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList,currMoltPiece.ProfileMirroring)];
                                                    double profileLength = Math.Round(currMoltPiece.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                                                    leftAngle = Math.Round(leftAngle, 2);
                                                    rightAngle = Math.Round(rightAngle, 2);
                                                    // IsBevelledAngle returns the bevel flag and may
                                                    // rewrite the angle through ref, so the 20-degree
                                                    // shift below works on that rewritten value.
                                                    bool isLeftBevelled = Utility.IsBevelledAngle(leftAngle, ref leftAngle);
                                                    bool isRightBevelled = Utility.IsBevelledAngle(rightAngle, ref rightAngle);
                                                    // Angles other than 45, 90 and 135 are moved 20
                                                    // toward 65: 80 becomes 60, 30 becomes 50, 110
                                                    // becomes 90, while exactly 65 is left as is.
                                                    if (leftAngle > 65 && leftAngle != 90 && leftAngle != 45 && leftAngle != 135)
                                                    {
                                                        leftAngle -= 20;
                                                    }
                                                    else if (leftAngle < 65 && leftAngle != 90 && leftAngle != 45 && leftAngle != 135)
                                                    {
                                                        leftAngle += 20;
                                                    }
                                                    if (rightAngle > 65 && rightAngle != 90 && rightAngle != 45 && rightAngle != 135)
                                                    {
                                                        rightAngle -= 20;
                                                    }
                                                    else if (rightAngle < 65 && rightAngle != 90 && rightAngle != 45 && rightAngle != 135)
                                                    {
                                                        rightAngle += 20;
                                                    }




                                                    //creiamo il render dei pezzi da stampare
                                                    RenderGraphics renderMolt = new RenderGraphics();

                                                    // pos marks the chunk's place among several: 1
                                                    // first, 2 last, 3 middle, and 0 when the bar fits
                                                    // one row. With 3 chunks, n = 1, 2, 3 give 1, 3, 2.
                                                    if (pageCountOpt > 1)
                                                    {
                                                        if (n == 1) { pos = 1; }
                                                        else if (n == pageCountOpt) { pos = 2; }
                                                        else { pos = 3; }
                                                    }
                                                    else
                                                    {
                                                        pos = 0;//NONE
                                                    }
                                                    renderMolt.Y = "0";
                                                    // The label is the formatted length, " x " and
                                                    // PieceMolt, with PieceID as identifier and
                                                    // nPiecesPrinted as the piece's position in this
                                                    // row.
                                                    DrawingUtils.DrawPieceTemplate_Regular(renderMolt, leftAngle, isLeftBevelled, rightAngle, isRightBevelled, 1000, 50, 10, 10,pos, firstCycle,
                                                        currMoltPiece.PieceID.ToString(),
                                                        MeasurementUnits.FormatDistance(profileLength, true, false, 1, 3, false, false) + " x " + currMoltPiece.PieceMolt.ToString(), nPiecesPrinted);

                                                    firstCycle = false;

                                                    renderMolt.Y = "0";
                                                    // Each drawn piece becomes one child of the chunk's
                                                    // render area.
                                                    renderAreaMolt.Children.Add(renderMolt);

                                                    //facciamo il dispose delle risorse grafiche utilizzate
                                                    renderMolt.Graphics.Dispose();

                                                    nPiecesPrinted++;
                                                }
                                            }
                                            // The chunk's area fills column 1 of the current row;
                                            // for the first chunk that is the bar row itself.
                                            Cells[lastRowIndex, 1].RenderObject = renderAreaMolt;
                                            if (frPaper)
                                            {
                                                Cells[lastRowIndex, 1].Style.BackColor = Color.FromArgb(255, 230, 230,230);
                                            }
                                            // Flips once per drawing row, so shading alternates
                                            // row by row and carries over into the next bar of the
                                            // group.
                                            frPaper = !frPaper;

                                            // A row is appended after every chunk; after the last
                                            // chunk it gets no content before the next bar or
                                            // spacer row is inserted below it.
                                            lastRowIndex++;
                                            ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                            CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio
                                            Cells[lastRowIndex, 1].SpanCols = 10;
                                            nPiecesPrinted = 0;

                                            // The window moves seven on: with 16 items it goes
                                            // 0–6, 7–13, then 14–15, capped at the last index.
                                            // After the final window indexFirst falls back to 0,
                                            // which the loop no longer reads.
                                            if ((indexLast + 1) <= subgr.Count() - 1)
                                            {
                                                indexFirst = indexLast + 1;
                                            }
                                            else
                                            {
                                                indexFirst = 0;
                                            }
                                            if ((indexLast + 7) < (subgr.Count() - 1))
                                            {
                                                indexLast = indexLast + 7;
                                            }
                                            else
                                            {
                                                indexLast = (int)(subgr.Count() - 1);
                                            }
                                        }
                                        //END: print pieces layout
                                        currProfTotals++;
                                    }
                                }
                                #endregion

                                #region spazi fra FP
                                // Spacer row of height 8 closes each group and is counted into the
                                // running height like the other rows.
                                lastRowIndex++;
                                ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio
                                Rows[lastRowIndex].Height = 8;
                                _currTotRepPrintedHeight += 8;
                                #endregion
                                currProfTotals = 0;
                                currRows++;
                            }
                        }
                    }
                }


            }
            // The first pass leaves lastRowIndex on its last spacer row, and the arc pass carries
            // on from there.
            currProfTotals = 0;
            currRows = 0;

            //INIZIO: elementi [MOLT_ARC]
            #region generi/archi
            bool b = false;
            // Searches every class, printable or not, for a non-skipped treatment group with at
            // least one arc piece, stopping at the first hit through the three breaks.
            foreach (var gr in groupedJobsByClass)
            {
                foreach (var arc in gr.Value)
                {
                    var treatt = from optorder in arc.Value
                                 group optorder by new { optorder.code, optorder.externalTreatment, optorder.internalTreatment };
                    foreach (var h in treatt)
                    {
                        var l = h.First();
                        if (l.BProfiloDaSaltare == 0)
                        {
                            var coll = from op in h
                                       where op.isarc == 1
                                       select op;

                            if (coll.Count() >= 1)
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                    if (b)
                    {
                        break;
                    }
                }
                if (b)
                {
                    break;
                }
            }
            // When arcs exist, the arc section always starts on a new page, even if space remains:
            // this repeats CheckSpace's break steps without the height test.
            if (b)
            {
                // Writes the configuration line into the current last row and returns the index of
                // the row inserted after it.
                lastRowIndex = AddCurrConfigInfo(lastRowIndex);

                ((TableVectorCollection)Rows).Insert(lastRowIndex + 1);
                lastRowIndex++;
                // When the page is nearly full, CheckSpace breaks here first, and the steps below
                // then start one more page.
                CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio
                // This row becomes the arc section's page header and is recorded for
                // UpdateReportTitle.
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, lastRowIndex, true);

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                // Change the page
                Renderer.IncrementRepCurrentPageNumber();

                lstCellsPgHeaderRowIndex.Add(lastRowIndex);

                // Content resumes two rows below the header, matching what CheckSpace does.
                lastRowIndex += 2;

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                // Keeps the page count in step with the header-list entry added above.
                pgPrinted += 1;

                // Same switch to the regular body height as in CheckSpace.
                if (Renderer.CurrentRepPageNumber == 1)//page 2 random page size
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;


            }
                
            // Reset per class, so the class label is printed once, before that class's first arc
            // group.
            bool firstClass = true;

            //INIZIO: per ogni pezzo nel job
            foreach (var gr2 in groupedJobsByClass)
            {
                firstClass = true;
                // Same printable filter as the first pass; the arc scan above did not apply it.
                if (CheckIfClassIsPrintable(gr2.Key))
                {
                    foreach (var arc in gr2.Value)
                    {
                        //raggruppiamo i profili per codice+trattamento
                        var treatt = from optorder in arc.Value
                                     group optorder by new { optorder.code, optorder.externalTreatment, optorder.internalTreatment };

                            
                        //per ogni profilo
                        foreach (var treatDone in treatt)
                        {


                            var l = treatDone.First();

                            if (l.BProfiloDaSaltare == 0)
                            {
                                var coll = from op in treatDone
                                           where op.isarc == 1
                                           select op;

                                // Groups without arc pieces were fully printed in the first pass
                                // and are skipped here.
                                if (coll.Count() >= 1)
                                {
                                    string classStr = gr2.Key;
                                    // The class label is rendered only when printing by class is
                                    // on, and only once per class.
                                    if (firstClass == true && _mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
                                    {
                                        RenderByClassInfo(ref defaultTempHeight, ref pgPrinted, ref repeat, lstCellsPgHeaderRowIndex, ref lastRowIndex, ref mNumClassRendered, classStr, out endCurrCycleCounter, out endCurrQuantity);
                                    }
                                    firstClass = false;

                                    #region headerInfo
                                    lastRowIndex++;
                                    ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                    CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio

                                    //memorizziamo la prima linea della sezione in questione (Codice->Componimento)
                                    Rows[lastRowIndex].Height = 20;
                                    _currTotRepPrintedHeight += 20;
                                    Cells[lastRowIndex, 0].SpanCols = 10;

                                    //imposta la riga di apertura della sezione per utilizzo successivo
                                    beginCurrCycleCounter = lastRowIndex;

                                    //imposta la variabile delle quantità prese dall'ordine certo e dinamico
                                    beginCurrQuantity = l.quantity;

                                    //imposta la variabile sezione del comando su cui ci troviamo
                                    beginCurrCycleSurplus = 0;
                                    // Weight for the arc header, computed like the straight-piece
                                    // weight but over arc bars only.
                                    double endCurrCycleUse = 0;

                                    // Only arc items feed the bar grouping, so the summed length
                                    // and the bar rows here cover only bars that hold arcs.
                                    var collBarId = coll.ToList();


                                    var grouP = from optorder in collBarId
                                                group optorder by optorder.BarId;
                                    foreach (var barGr in grouP)
                                    {
                                        var itm = barGr.First();
                                        beginCurrCycleSurplus += (itm.length * itm.quantity);
                                    }

                                    double headerDensity = ProfileCache.GetDensity(l.code);
                                    if (headerDensity > 0)
                                    {
                                        endCurrCycleUse += (Math.Round((headerDensity * beginCurrCycleSurplus) / 1000, 3));
                                    }
                                    //aggiungiamo il rendering del layout di testa
                                    Cells[beginCurrCycleCounter, 0].RenderObject = new RenderProfInfo(l, beginCurrQuantity, beginCurrCycleSurplus, endCurrCycleUse,_currentRegularFontSize, 35);

                                    #endregion
                                    //Next headerInfo

                                    #region tabella moltiplicativi/pezzi
                                    //INIZIO: tabella moltiplicazioni/dettaglio pezzi
                                    foreach (var grj in grouP)
                                    {
                                        // Every bar here holds arc pieces, so each gets a row
                                        // without the straight pass's isarc check.
                                        var first = grj.First();
                                        Cells[lastRowIndex, 1].SpanCols = 10;
                                        //Recuperiamo il numero di record presenti in ord_moltiplicativi
                                        int nPiecesPrinted = 0;

                                        lastRowIndex++;
                                        ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                        CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio

                                        //spaziamo di 3 dal riquadro superiore
                                        Rows[lastRowIndex].Height = 8;
                                        _currTotRepPrintedHeight += 8;



                                        nPiecesPrinted = 0;
                                        bool sett = true;

                                        // Same residue rule as the straight pass: sett is true
                                        // only when Residue is below ReusableScrap.
                                        if (first.Residue == first.ReusableScrap || first.Residue > first.ReusableScrap)
                                        {
                                            sett = false;
                                        }
                                        else sett = true;


                                        Cells[lastRowIndex, 1].SpanCols = 10;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.StretchHorz = false;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.StretchVert = false;
                                        Cells[lastRowIndex, 1].Style.ImageAlign.KeepAspectRatio = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.StretchHorz = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.StretchVert = false;
                                        Cells[lastRowIndex, 1].CellStyle.ImageAlign.KeepAspectRatio = false;
                                        RenderTable tblt = new RenderTable(2, 1);
                                        Utility.RepStyle.SetBoldCellStyle(tblt.Cells[0, 0],
                                            first.quantity + "x" + MeasurementUnits.FormatDistance(first.length, true, false, 1, 3, false, false),
                                            false, _currentRegularFontSize / 2);



                                        string cF = sett ?
                                            Translator.GetValue("RESIDUO_A_PERDERE", "") :
                                            Translator.GetValue("RESIDUO_RIUTILIZZABILE", "");
                                        cF = cF.Replace("%{H}", MeasurementUnits.FormatDistance(Math.Round(first.Residue, 1), true, false, 1, 3, false, false));
                                        Utility.RepStyle.SetBoldCellStyle(tblt.Cells[1, 0],
                                            cF,
                                            false, _currentRegularFontSize / 2);


                                        // Unlike the straight pass, arc bar rows and drawing rows
                                        // get no gray shading.
                                        Cells[lastRowIndex, 0].RenderObject = tblt;

                                        //Sviluppiamo comunque in successione i casi MOLT_X e MOLT_ARC
                                        nPiecesPrinted = 0;
                                        // Rows of seven over arc items only, so every window slot
                                        // is drawn: 9 arcs give 2 rows, items 0–6 and 7–8.
                                        double pageCountOpt = grj.Count() / 7.00;

                                        if (pageCountOpt > (int)pageCountOpt)
                                        {
                                            pageCountOpt = (int)(pageCountOpt + 1);
                                        }
                                        int n = 1;
                                        int indexFirst = 0;
                                        int indexLast = 0;
                                        if (pageCountOpt > 1)
                                        {
                                            indexLast = 6;
                                        }
                                        else
                                        {
                                            indexLast = (int)(grj.Count() - 1);
                                        }
                                        for (n = 1; n <= pageCountOpt; n++)
                                        {
                                            RenderArea renderAreaMolt = new RenderArea();
                                            bool firstCycle = true;
                                            var collSortering = grj.OrderBy(x => x.PieceLen);
                                            if (_mainMenuExp.rdbSortAscendingOpt.IsChecked.Value)
                                            {
                                                collSortering = grj.OrderBy(x => x.PieceLen);
                                            }
                                            else
                                            {
                                                collSortering = grj.OrderByDescending(x => x.PieceLen);
                                            }
                                            int pos = 0;
                                            for (int idx = indexFirst; idx <= indexLast; idx++)
                                            {
                                                var currMoltPiece = collSortering.ElementAt(idx);
                                                // Always true here, because grj comes from arc items
                                                // only.
                                                if (currMoltPiece.isarc == 1)
                                                {
                                                    // Arc angles and length come from the CuttingListArc
                                                    // positions in Values.
                                                    double leftAngle = currMoltPiece.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, currMoltPiece.ProfileMirroring)];
                                                    double rightAngle = currMoltPiece.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, currMoltPiece.ProfileMirroring)];
                                                    double profileLength = Math.Round(currMoltPiece.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                                                    // When rdbPuntaBassa is not checked, both angles
                                                    // become 180 minus the rounded value, so 30 becomes
                                                    // 150, which the shift below turns into 130 unless
                                                    // IsBevelledAngle rewrites it. With rdbPuntaBassa
                                                    // checked the angles are used unrounded.
                                                    if (_mainMenuExp.rdbPuntaBassa.IsChecked.Value == false) //MainMenuExp.PuntaAlta
                                                    {
                                                        leftAngle = (180.0) - Math.Round(leftAngle, 2);
                                                        rightAngle = (180.0) - Math.Round(rightAngle, 2);
                                                    }
                                                    bool isLeftBevelled = Utility.IsBevelledAngle(leftAngle, ref leftAngle);
                                                    bool isRightBevelled = Utility.IsBevelledAngle(rightAngle, ref rightAngle);
                                                    // Same 20-degree shift toward 65 as in the straight
                                                    // pass.
                                                    if (leftAngle > 65 && leftAngle != 90 && leftAngle != 45 && leftAngle != 135)
                                                    {
                                                        leftAngle -= 20;
                                                    }
                                                    else if (leftAngle < 65 && leftAngle != 90 && leftAngle != 45 && leftAngle != 135)
                                                    {
                                                        leftAngle += 20;
                                                    }
                                                    if (rightAngle > 65 && rightAngle != 90 && rightAngle != 45 && rightAngle != 135)
                                                    {
                                                        rightAngle -= 20;
                                                    }
                                                    else if (rightAngle < 65 && rightAngle != 90 && rightAngle != 45 && rightAngle != 135)
                                                    {
                                                        rightAngle += 20;
                                                    }

                                                    //creiamo il render dei pezzi da stampare
                                                    RenderGraphics renderMolt = new RenderGraphics();

                                                    // Same chunk position code as the straight pass.
                                                    if (pageCountOpt > 1)
                                                    {
                                                        if (n == 1) { pos = 1; }
                                                        else if (n == pageCountOpt) { pos = 2; }
                                                        else { pos = 3; }
                                                    }
                                                    else
                                                    {
                                                        pos = 0;//NONE
                                                    }
                                                    renderMolt.Y = "0";
                                                    DrawingUtils.DrawPieceTemplate_Regular(renderMolt, leftAngle, isLeftBevelled, rightAngle, isRightBevelled, 1000, 50, 10, 10, pos, firstCycle,
                                                        currMoltPiece.PieceID.ToString(),
                                                        MeasurementUnits.FormatDistance(profileLength, true, false, 1, 3, false, false) + " x " + currMoltPiece.PieceMolt.ToString(), nPiecesPrinted);

                                                    firstCycle = false;

                                                    renderMolt.Y = "0";
                                                    renderAreaMolt.Children.Add(renderMolt);

                                                    //facciamo il dispose delle risorse grafiche utilizzate
                                                    renderMolt.Graphics.Dispose();

                                                    nPiecesPrinted++;
                                                }
                                            }
                                            // No shading flag in this pass; the area simply fills
                                            // column 1 of the current row.
                                            Cells[lastRowIndex, 1].RenderObject = renderAreaMolt;
                                            lastRowIndex++;
                                            ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                            CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio
                                            Cells[lastRowIndex, 1].SpanCols = 10;
                                            nPiecesPrinted = 0;

                                            if ((indexLast + 1) <= grj.Count() - 1)
                                            {
                                                indexFirst = indexLast + 1;
                                            }
                                            else
                                            {
                                                indexFirst = 0;
                                            }
                                            if ((indexLast + 7) < (grj.Count() - 1))
                                            {
                                                indexLast = indexLast + 7;
                                            }
                                            else
                                            {
                                                indexLast = (int)(grj.Count() - 1);
                                            }
                                        }
                                        currProfTotals++;

                                    }
                                    //Next 'dettaglio pezzi
                                    #endregion

                                    #region spazi fra FP
                                    lastRowIndex++;
                                    ((TableVectorCollection)Rows).Insert(lastRowIndex);
                                    CheckSpace(ref defaultTempHeight, ref pgPrinted, lstCellsPgHeaderRowIndex, ref lastRowIndex);//verifica spazio
                                    Rows[lastRowIndex].Height = 8;
                                    _currTotRepPrintedHeight += 8;
                                    #endregion
                                    currProfTotals = 0;
                                    currRows++;
                                }
                            }
                        }
                    }
                }

            }
            #endregion

            // The table is attached before the titles and the closing configuration row are
            // written; those later changes still go into this same table object.
            _doc.Body.Children.Add(this);

            // Fills every recorded page-header row with the title and its page number out of
            // pgPrinted.
            UpdateReportTitle(pgPrinted, lstCellsPgHeaderRowIndex, endCurrQuantity);


            // A final row is inserted and receives the configuration line, closing the last page
            // the way every break does.
            lastRowIndex++;
            ((TableVectorCollection)Rows).Insert(lastRowIndex);

            lastRowIndex = AddCurrConfigInfo(lastRowIndex);

        }
        /// <summary>
        /// Breaks the page inside the table when less than 36 remains: a body height of 250 with
        /// 220 used leaves 30, so the break happens. A break writes the configuration line in
        /// currRows and makes the row after it a section header. It then advances Renderer's page
        /// number, records that header row, moves currRows two rows past it, resets the running
        /// height and counts one more page.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows)
        {
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 36)
            {
                currRows = AddCurrConfigInfo(currRows);

                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                // Change the page
                Renderer.IncrementRepCurrentPageNumber();

                // The header row index recorded here is where UpdateReportTitle later writes the
                // page title.
                lstCellsPgHeaderRowIndex.Add(currRows);

                currRows = currRows + 2;

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                totPgs = totPgs + 1;

                // Once the page number reaches 1, later pages use the regular body height instead
                // of the first-page one.
                if (Renderer.CurrentRepPageNumber == 1)//page 2 random page size
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
            }
        }
       
        /// <summary>
        /// Draws a small piece outline into a table cell and writes its rounded length and
        /// multiplier as the cell text.
        /// </summary>
        private void CreateFakePiece(TableCell Cell, double lung, int molt)
        {

            Cell.Style.Padding.Left = 0;
            Cell.Style.Borders.Bottom = LineDef.Default;
            Cell.Style.Borders.Top = LineDef.Default;
            Cell.Style.Padding.All = 0;
            Cell.Style.TextAlignHorz = AlignHorzEnum.Center;
            Cell.Style.TextAlignVert = AlignVertEnum.Center;


            // The four lines form a closed trapezoid: a 16-wide top edge from (0,0) to (16,0), and
            // sides slanting in by 3 to a 10-wide bottom edge at y = 3.
            RenderLine lineLeft = new RenderLine(new Unit(0), new Unit(0), new Unit(16), new Unit(0), LineDef.Default);
            RenderLine lineDx1 = new RenderLine(new Unit(16), new Unit(0), new Unit(13), new Unit(3), LineDef.Default);
            RenderLine lineDx2 = new RenderLine(new Unit(13), new Unit(3), new Unit(3), new Unit(3), LineDef.Default);
            RenderLine lineDx3 = new RenderLine(new Unit(3), new Unit(3), new Unit(0), new Unit(0), LineDef.Default);



            Font riquadrinoFont = FontCache.GetFontObject(FontFamily.GenericSerif.ToString(), 5, System.Drawing.FontStyle.Bold);
            // Length is rounded to two decimals before formatting with the current culture:
            // 1234.567 with molt 2 gives 1234.57 x 2.
            double lungR = Math.Round(lung, 2);
            RenderText renText = new RenderText(lungR.ToString() + " x " + molt.ToString(), riquadrinoFont, AlignHorzEnum.Center);


            Cell.Area.Children.Add(lineLeft);
            Cell.Area.Children.Add(lineDx1);
            Cell.Area.Children.Add(lineDx2);
            Cell.Area.Children.Add(lineDx3);
            Cell.Style.Font = riquadrinoFont;
            // Only the RenderText's string is used; the text goes on the cell itself, in the bold
            // serif font of size 5.
            Cell.Text = renText.Text;


        }

        /// <summary>
        /// Writes the same title into every recorded page-header row. The page number is the list
        /// position plus 1, shown with totPgs and the translated "di" between them.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string currInternalREfTitleCurr =
                                        Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO", "");
            // Drops the translation's last two characters and appends CurrentJob.NumCyclesOpt; a
            // translation shorter than two characters makes Substring throw.
            currInternalREfTitleCurr = currInternalREfTitleCurr.Substring(0, currInternalREfTitleCurr.Length - 2);
            currInternalREfTitleCurr = currInternalREfTitleCurr + CurrentJob.NumCyclesOpt;


            // Example: headers at rows 0, 40 and 85 with totPgs 3 get pages 1, 2 and 3 of 3. The
            // two empty arguments leave only spaces between the dash and the parenthesis.
            for (int iPg = 0; iPg < lstCellsPgHeaderRowIndex.Count; iPg++)
            {
                //scriviamo nell'intestazione di tutte le pagine analizzate nel report il Doc_ChID, che
                //dovrà essere univoco e riferito allo specifico documento, deve avere la stessa lunghezza sempre
                //può riferirsi sia ad un doc_id sia ai documenti aggregati dal raggruppamento per _mainMenuExp.chkMultipleFilterType
                Cells[lstCellsPgHeaderRowIndex[iPg], 0].Text = string.Format("{0} - {1} {2} ( {3} {4} {5} )",
                                                        currInternalREfTitleCurr, "", "", iPg + 1, Translator.GetValue("di", ""), totPgs
                                                        );
            }
        }

        /// <summary>
        /// Same as UpdateReportTitle, but the title joins the optimized-list and arc translations
        /// before trimming two characters.
        /// </summary>
        private void UpdateReportTitleArc(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            string currInternalREfTitleCurr =
                                        Translator.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZATA", "")+ Translator.GetValue("ARCHI", "");
            currInternalREfTitleCurr = currInternalREfTitleCurr.Substring(0, currInternalREfTitleCurr.Length - 2);
            currInternalREfTitleCurr = currInternalREfTitleCurr + CurrentJob.NumCyclesOpt;


            for (int iPg = 0; iPg < lstCellsPgHeaderRowIndex.Count; iPg++)
            {
                //scriviamo nell'intestazione di tutte le pagine analizzate nel report il Doc_ChID, che
                //dovrà essere univoco e riferito allo specifico documento, deve avere la stessa lunghezza sempre
                //può riferirsi sia ad un doc_id sia ai documenti aggregati dal raggruppamento per _mainMenuExp.chkMultipleFilterType
                Cells[lstCellsPgHeaderRowIndex[iPg], 0].Text = string.Format("{0} - {1} {2} ( {3} {4} {5} )",
                                                        currInternalREfTitleCurr, "", "", iPg + 1, Translator.GetValue("di", ""), totPgs
                                                        );
            }
        }

        /// <summary>
        /// Returns true for classes missing from the print-group list or marked printable. For any
        /// other class it also shows the unoptimized cutting-list button before returning false.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {    

            _mainMenuExp.ListPrintableClasses(profileClassName);
            GruppiStampaInfo gruppoDiStampaCorrente = _lstPrintableClass.Find((grpStmpInfo) =>
            {
                return grpStmpInfo.ClassName == profileClassName;
            });
            // A class with no matching print group counts as printable.
            if (gruppoDiStampaCorrente == null || gruppoDiStampaCorrente.IsPrintable)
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
        /// Files items under use (ElementType) and then under profCode, creating a use entry the
        /// first time that use appears.
        /// </summary>
        private void GroupByUse(string profCode, Dictionary<int, Dictionary<string, List<FPProLstItemData>>> dctLstGroupedByUse, List<FPProLstItemData> lstProf)
        {
            var maND = from use in lstProf
                       group use by use.ElementType;
            foreach (var ad in maND)
            {
                Dictionary<string, List<FPProLstItemData>> tmpDicWithCBB;
                if (!dctLstGroupedByUse.TryGetValue(ad.Key, out tmpDicWithCBB))
                {
                    Dictionary<string, List<FPProLstItemData>> tmpDicCode = new Dictionary<string, List<FPProLstItemData>>(); ;
                    tmpDicCode.Add(profCode, ad.ToList());
                    dctLstGroupedByUse.Add(ad.Key, tmpDicCode);
                }
                else
                {
                    // Dictionary.Add throws ArgumentException if profCode is already under this
                    // use, so each profCode can be grouped only once per map.
                    tmpDicWithCBB.Add(profCode, ad.ToList());
                }
            }
        }

        /// <summary>
        /// Adds each code group to its class entry, creating the class or the code list the first
        /// time it appears and appending to an existing code list otherwise.
        /// </summary>
        private void GroupByProfClass(Dictionary<string, Dictionary<string, List<FPProOptItemData>>> dcLstGroupedByClassByCode, IEnumerable<IGrouping<string, FPProOptItemData>> groupedByProfCode)
        {

            foreach (var code in groupedByProfCode)
            {
                Dictionary<string, List<FPProOptItemData>> tmpDicWithCBB;
                // The class is taken from the group's first item, so all items of a code group are
                // filed under that class; a LINQ group is never empty, so index 0 exists.
                if (dcLstGroupedByClassByCode.TryGetValue(code.ToList()[0].classType, out tmpDicWithCBB))
                {
                    List<FPProOptItemData> tmpDicCode;
                    // The lookup and the insert both use the raw key. Codes differing only in
                    // case or spaces can still create separate entries.
                    if (tmpDicWithCBB.TryGetValue(code.Key,out tmpDicCode))
                    {
                        tmpDicCode.AddRange((code.ToList()));
                    }
                    else
                    {
                        tmpDicCode = new List<FPProOptItemData>();
                        tmpDicCode.AddRange((code.ToList()));
                        tmpDicWithCBB.Add(code.Key, tmpDicCode);
                    }
                }
                else
                {
                    // The first code of a new class creates the class's inner code map.
                    tmpDicWithCBB = new Dictionary<string, List<FPProOptItemData>>();
                    tmpDicWithCBB.Add(code.Key, code.ToList());
                    dcLstGroupedByClassByCode.Add(code.ToList()[0].classType, tmpDicWithCBB);
                }
            }
        }

        /// <summary>
        /// Prepares one cut row after a page-space check with threshold 6, flips the shading flag
        /// and adds the item's quantity and length × quantity to the running totals.
        /// </summary>
        private void RenderCutInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref bool setBackColor, ref double totWeight, ref int totLength, FPProOptItemData lst, ref int totPieces, int FakePieces)
        {
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 6)
            {
                currRows = AddCurrConfigInfo(currRows);

                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                // Change the page
                Renderer.IncrementRepCurrentPageNumber();

                lstCellsPgHeaderRowIndex.Add(currRows);

                currRows = currRows + 2;

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                totPgs = totPgs + 1;

                if (Renderer.CurrentRepPageNumber == 1)//page 2 random page size
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;

            }

            
            // Flips on every call, so successive cut rows alternate.
            setBackColor = !setBackColor;

            Rows[currRows].Height = 3;

            LineDef blackLine = new LineDef(3, Color.Black);
            LineDef greyLine = new LineDef(3, Color.Gray);

            //memorizziamo la prima linea della sezione in questione (Codice->Componimento)


            Cells[currRows, 3].Style.Borders.Bottom = LineDef.Default;
            // Columns 3 to 9 get default top and bottom borders, with a gray 3-wide line on the
            // left of column 3 and on the right of column 9, boxing that span.
            Cells[currRows, 3].Style.Borders.Left = greyLine;
            Cells[currRows, 3].Style.Borders.Top = LineDef.Default;
            Cells[currRows, 3].Style.Padding.Left = 0;

            //memorizziamo la prima linea della sezione in questione (Codice->Componimento)


            Cells[currRows, 9].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, 9].Style.Borders.Right = greyLine;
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



            // Example: quantity 3 and length 1200 add 3 pieces and 3600 to the totals; both totals
            // are int, which wraps on overflow in the default unchecked context.
            totPieces = totPieces + lst.quantity;
            totLength = totLength + (lst.length * lst.quantity);

        }

        /// <summary>
        /// Writes the current configuration text into currRows across seven columns, inserts a row
        /// after it and returns that new row's index.
        /// </summary>
        private int AddCurrConfigInfo(int currRows)
        {
            string configEnumerated = _mainMenuExp.CurrentUnoptCuttingListConfig;
            // With chkQtTroncatrice checked, the text gains " , ", the translated QT label, "="
            // and the QUOTA_TRONCATR_SENZA_CS translation.
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value) {
                configEnumerated = 
                    string.Format("{0} , {1}={2}", configEnumerated,Translator.GetValue("QT",""),Translator.GetValue("QUOTA_TRONCATR_SENZA_CS","")); 
            }
            Cells[currRows, 0].SpanCols = 7;
            Utility.RepStyle.SetCellInfoStyle(Cells[currRows, 0], configEnumerated, _currentRegularFontSize);
            ((TableVectorCollection)Rows).Insert(currRows + 1);
            currRows = currRows + 1;
            return currRows;
        }

        /// <summary>
        /// Inserts a profile info row of height 30, returned in profInfoIndex, and a caption row of
        /// height 4 below it, breaking the page first when less than 50 remains.
        /// </summary>
        private void RenderByProfInfo(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, out int profInfoIndex)
        {
            ((TableVectorCollection)Rows).Insert(currRows + 1);
            currRows = currRows + 1;
            if (Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight < 50)
            {
                currRows = AddCurrConfigInfo(currRows);

                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                // Change the page
                Renderer.IncrementRepCurrentPageNumber();

                lstCellsPgHeaderRowIndex.Add(currRows);

                currRows = currRows + 2;

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                totPgs = totPgs + 1;

                if (Renderer.CurrentRepPageNumber == 1)//page 2 random page size
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
            }

            // The info row spans eight columns; callers place content in it through profInfoIndex.
            Rows[currRows].Height = 30;
            _currTotRepPrintedHeight += 30;
            Cells[currRows, 0].SpanCols = 8;
            profInfoIndex = currRows;
            ((TableVectorCollection)Rows).Insert(currRows + 1);
            currRows = currRows + 1;
            Rows[currRows].Height = 4;
            _currTotRepPrintedHeight += 4;
            // Captions take their unit suffixes from MeasurementUnits, so they follow the current
            // distance and mass units.
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("PEZZO", "") + " ID ", true, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 1], Translator.GetValue("NUMERO_3", ""), true, _currentRegularFontSize);
            // Substring(1) drops the translation's first character; an empty translation would
            // make it throw.
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 2], string.Format("{0} ({1})", Translator.GetValue("MISURA", "").Substring(1), MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);
            // The QT caption appears only with chkQtTroncatrice checked; column 3 stays empty
            // otherwise.
            if (_mainMenuExp.chkQtTroncatrice.IsChecked.Value)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 3], string.Format("{0} ({1})", Translator.GetValue("QT", ""), MeasurementUnits.CurrentDistanceUnit(true)), true, _currentRegularFontSize);
            }
            SetCellAngleStyle(currRows, 4);
            // The item caption is left out when chkIgnoreItem is checked; otherwise its
            // translation loses its last character.
            if (!_mainMenuExp.chkIgnoreItem.IsChecked.Value)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 5], Translator.GetValue("VOCE_2", "").Substring(0, Translator.GetValue("VOCE_2", "").Length - 1), true, _currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 6], string.Format("{0}({1})", Translator.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit), true,_currentRegularFontSize);
        }

        /// <summary>
        /// Inserts the class label row, preceded by a page break or a thin separator, and counts
        /// the class in totClasses.
        /// </summary>
        private void RenderByClassInfo(ref int defaultTempHeight, ref int totPgs, ref bool pgBroken, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            totClasses = totClasses + 1;
            ((TableVectorCollection)Rows).Insert(currRows + 1);
            currRows = currRows + 1;

            // With separate pages requested, every class after the first forces a break.
            if (_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value && totClasses > 1)
            {
                pgBroken = true;
            }

            // Also breaks when less than 60 remains. pgBroken stays set after the break, so no
            // separator is drawn right below a page header.
            if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < 60 || pgBroken)
            {
                currRows = AddCurrConfigInfo(currRows);

                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                // Change the page
                Renderer.IncrementRepCurrentPageNumber();

                lstCellsPgHeaderRowIndex.Add(currRows);

                currRows = currRows + 2;

                //***************** CONTROLLI GESTIONE MEMORIA DA DEFINIRE ************************
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

                totPgs = totPgs + 1;

                if (Renderer.CurrentRepPageNumber == 1)//page 2 random page size
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;

                pgBroken = true;
            }


            // Between classes on the same page, a 2-high row with a section-line bottom border and
            // a 2-high blank row separate them; the running height grows by 2.5 for each.
            if (totClasses > 1 && !pgBroken)
            {
                if (!_mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value)
                {
                    ((TableVectorCollection)Rows).Insert(currRows);
                    Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    Cells[currRows, 0].SpanCols = 8;
                    Cells[currRows, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                    ((TableVectorCollection)Rows).Insert(currRows + 1);
                    currRows = currRows + 1;
                    Rows[currRows].Height = 2;
                    _currTotRepPrintedHeight += 2.5;
                    ((TableVectorCollection)Rows).Insert(currRows + 1);
                    currRows = currRows + 1;
                }
            }
            // Class row: the CLASSE caption in column 0 and the class name across columns 1 and 2.
            Rows[currRows].Height = 5;
            _currTotRepPrintedHeight += 5;
            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0], Translator.GetValue("CLASSE", ""), false, _currentRegularFontSize);
            Cells[currRows, 1].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(Cells[currRows, 1], classTypeName, false, true, _currentRegularFontSize);

            // Returns the class row index and a zero piece total, and clears pgBroken so the next
            // call starts without a pending break.
            curRowTotPiece = currRows;
            totPieces = 0;
            pgBroken = false;
        }


        /// <summary>
        /// Creazione un oggetto RenderObject di tipo tabella angoli sx dx
        /// Imposta questa struttura all'interno di una cella della render table di stampa
        /// </summary>
        /// <param name="row"> row di destinazione</param>
        /// <param name="col">colonna di destinazione</param>
        private void SetCellAngleStyle(int row, int col)
        {
            RenderTable angleTable = new RenderTable(1, 2);

            angleTable.CellStyle.Borders.All = null;
            Utility.RepStyle.SetBoldCellStyle(angleTable.Cells[0, 0], Translator.GetValue("ANGOLO_SX", "").Trim(),false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(angleTable.Cells[0, 1], Translator.GetValue("ANGOLO_DX", "").Trim(),false, _currentRegularFontSize);
            // Left caption aligned left and right caption aligned right, so the two sit at
            // opposite edges of the cell.
            angleTable.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            angleTable.Cells[0, 0].CellStyle.TextAlignHorz = AlignHorzEnum.Left;
            Cells[row, col].RenderObject = angleTable;
            // Puts a dashed line under the angle caption cell.
            Cells[row, col].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;
        }



                                                                  
    }
}
