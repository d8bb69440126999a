/*
 * Builds a C1 print-document table that lists the panel pieces of the current job. Identical
 * pieces are merged, the merged entries are grouped by code and treatment, and each group prints a
 * summary followed by one table row per rectangular piece and one drawing row per out-of-square
 * piece. The constructor sets up a seven-column table and then calls RenderLst or RenderLstByPage,
 * depending on the divide-by-class checkbox. Both paths write the titles, then the body, and then
 * rewrite every page title once the page and piece totals are known. Rows are appended at a shared
 * cursor, currRows, passed by reference, while _currTotRepPrintedHeight tracks the height used on
 * the page so that CheckSpace can start a new page before a row overflows. Checkboxes on the
 * MainMenuExp choose the merge keys, the number of detail columns and how angles are printed.
 */
using C1.C1Report;
using C1.C1Preview;

using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms.Integration;

using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Drawing;
using DorraLor.FpReport.Classes;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Reports.UC;
using DorraLor.FpReport.Reports.Tables;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.DataSources.Cache;
using Root = DorraLor.FpPro.Dal_m;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A RenderTable subclass that fills itself with rows at construction time, so the object is
    /// complete once the constructor returns. Row 0 holds the first page title. Later title rows
    /// are inserted in the middle of the body each time a page fills, and their indices are
    /// collected so the text can be written at the end.
    /// </summary>
    public class RenderPanList : RenderTable
    {
        /// <summary>	
        /// Funzione locale per pulire il codice da caratteri non accettati nel nome file
        /// <param name="codeToClean"></param>
        /// <returns></returns>
        /// </summary>
        public string PurgeExtraCharInFitting(string codeToClean)
        {
            // Inside the verbatim string the character class lists backslash, slash, colon,
            // asterisk, question mark, both angle brackets and the vertical bar; each doubled
            // backslash escapes one backslash for the regex engine. For example "A/B:12*" becomes
            // "AB12". A new Regex is built on each call.
            Regex reg = new Regex(@"[\\/:*?><|\\\\]");
            string cleanedCode = reg.Replace(codeToClean, string.Empty);

            return cleanedCode;
        }

        /// <summary>
        /// Column count of the outer table. It is used for the base constructor and for SpanCols on
        /// full-width rows. The summary row in RenderPanListTable spans TOT_COLS + 1, and the
        /// nested detail tables have their own 5 or 7 columns.
        /// </summary>
        private const int TOT_COLS = 7;
        /// <summary>
        /// Replaced by the document passed to the constructor, so the instance created here is not
        /// the one the rows are rendered into.
        /// </summary>
        private C1PrintDocument _doc = new C1PrintDocument();
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Height already used on the current page, in the same units as the template body heights.
        /// Each inserted row adds its height here, and a page break resets it to the section header
        /// height. CheckSpace compares it against the body height to decide when a new page starts.
        /// </summary>
        private double _currTotRepPrintedHeight = 0;
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Print groups are loaded once in the constructor. CheckIfClassIsPrintable searches this
        /// list by class name for every panel item, so changes made to the groups after
        /// construction are not seen.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Font size used for all text cells, read from the unoptimised cutting list settings when
        /// the table is built.
        /// </summary>
        private int _currentRegularFontSize;

        /// <summary>
        /// Builds the whole table. The base call creates one row of TOT_COLS columns, row 0 becomes
        /// the first title, and then one of the two render paths fills the body. ClassType is read
        /// only by the per-class path, where only pieces of that class are printed.
        /// </summary>
        public RenderPanList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, string ClassType)
            : base(1, TOT_COLS)
        {
            _currentRegularFontSize = ConfigurationSettings.UnOptCuttingListSettings.DefaultFontSize;

            _mainMenuExp = mainMenuExp;
            // As a side effect of building this report, the menu's unoptimised cutting list button
            // is made visible.
            _mainMenuExp.btnUnOptCuttingLst.Visibility = System.Windows.Visibility.Visible;

            _jobItems = jobItems;
            _doc = doc;
            // The printable-class list must be loaded before either render path runs, because both
            // filter every item through it.
            _lstPrintableClass = DorraLor.FpPro.Dal_m.GruppiStampa.GetAllPrintableClass();

            // Grid lines and total width come from the shared report style. The seven column
            // widths below add up to 3600; the trailing notes give each column's heading.
            Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;
            Width = Utility.RepWidth;

            Cols[0].Width = 200;    // "Pz. N°"
            Cols[1].Width = 400;    // "Img.";
            Cols[2].Width = 700;    // "Misure (LXH)"
            Cols[3].Width = 700;    // "Perimetro";
            Cols[4].Width = 700;    // "IDL (mq)";
            Cols[5].Width = 700;    // "Tipo";
            Cols[6].Width = 200;    // "Voce";

            Style.Padding.Top = 0;
            Style.Padding.Bottom = 0;

            // Intestazione tabella report
            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            // Row 0 is styled as the first page title, and its height is counted before any body
            // row is added. Its index 0 is the first entry in the title list of both render paths.
            _currTotRepPrintedHeight += Utility.RepStyle.SectionHeaderHeight;
                        
            // Unchecked prints every printable class in one list. Checked prints only the class
            // named by ClassType, with that class always part of the merge key.
            if (!_mainMenuExp.chkPrintPanDivByClass.IsChecked.Value)
            {
                // Stampa normale
                RenderLst(ClassType);
                // Only this branch appends the table to the document body. The per-class branch
                // below does not add it inside the constructor.
                _doc.Body.Children.Add(this);
            }
            else
            {
                RenderLstByPage(ClassType);
            }


        }

        /// <summary>
        /// Normal path. It writes the title spacer and then the merged, grouped panel body. Last,
        /// it rewrites every title row with the final page count and total pieces, because both are
        /// known only after the body has been laid out.
        /// </summary>
        private void RenderLst(string ClassType)
        {
            // This height is passed by value to the titles step. The table step then chooses its
            // own starting height from the renderer's page number.
            int defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            int totPieces = 0;
            // Starts at 1 because the page that holds row 0 already exists. Each title row
            // inserted by a page break adds one.
            int totPgs = 1;								        // lo inizializzo a 1, perchè la 
                                                                // sequenza è basata su ++

            List<int> lstCellsPgHeaderRowIndex = new List<int>(); // Lista di celle per l'aggiornemento del titolo
            // Index of the title row written by the constructor. Listing it here makes
            // UpdateReportTitle number the first page as well.
            lstCellsPgHeaderRowIndex.Add(0);

            // currRows is the shared write cursor. Every insertion pre-increments it, so between
            // steps it names the last row written.
            int currRows = this.Rows.Count - 2;
            RenderPanListTitles(defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows);
            RenderPanListTable(defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, ref totPieces);

            // Aggiornamento delle info di report stampate in alto in ciascuna pagina, sulle parti di report
            // che (durante il render) non sono ancora state contabilizzate 
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);
        }

        /// <summary>
        /// Per-class path. It runs the same three steps as RenderLst, but the body step keeps only
        /// items whose class equals ClassType and restarts the piece count itself.
        /// </summary>
        private void RenderLstByPage(string ClassType)
        {
            int defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            int totPieces = 0;
            int totPgs = 1;
            List<int> lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);
            int currRows = Rows.Count - 2;
            RenderPanListTitles(defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows);
            RenderPanListTableDivbyPage(defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, ClassType, ref totPieces);
            UpdateReportTitle(totPgs, lstCellsPgHeaderRowIndex, totPieces);
        }

        /// <summary>
        /// Overwrites the text of each recorded title row with the report title, the total piece
        /// count and a page suffix. For example, with indices [0, 40, 85], totPgs 3 and totPieces
        /// 12, the second row ends with "12 ( 2 &lt;di&gt; 3 )". The count follows the translated
        /// label with no space between them.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
        {
            // Riaggiornamento delle info di revisione stampate in alto in ciascuna 
            // pagina, sulle parti di report che (durante il render) non sono ancora 
            // state contabilizzate 
            for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
            {
                // Page numbers follow the order of the index list. That is the order in which the
                // title rows were inserted, so i + 1 is the page on which that title sits.
                this.Cells[lstCellsPgHeaderRowIndex[i], 0].Text = string.Format("{0} ( {1} {2} {3} )",
                    Translator.GetValue("DISTINTA_PANNELLI_2") + " - " + Translator.GetValue("NUMERO_PEZZI") + totPieces,
                    i + 1, Translator.GetValue("di"), totPgs
                    );
            }
        }

        /// <summary>
        /// Adds the spacer rows that come before the body. When fewer than 50 units remain, the
        /// inserted row becomes a title row: it is recorded, the cursor moves two rows past it, and
        /// a new page is counted. In every case a 4-high spacer row is then added and its height
        /// counted.
        /// </summary>
        private void RenderPanListTitles(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows)
        {

            // Nuova riga di titolo ******************
            Rows.Insert(++currRows);

            // Example: with a body height of 250 and 210 already used, 40 is below 50, so a title
            // row starts a new page here.
            if (defaultTempHeight - _currTotRepPrintedHeight < 50)
            {
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);

                lstCellsPgHeaderRowIndex.Add(currRows);
                // Moves the cursor two rows past the title row, where CheckSpace moves it by only
                // one.
                currRows += 2;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight; ;
                totPgs++;

                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;

                }
            }


            // The 4-unit spacer is added to _currTotRepPrintedHeight. Both table steps later reset
            // that counter to the section header height.
            Rows.Insert(++currRows);
            Rows[currRows].Height = 4;
            _currTotRepPrintedHeight += 4;

        }

        /// <summary>
        /// Places a nested three-cell table into the given outer cell: a glass template drawing in
        /// the middle, with the left and right angle values on either side. Values, Vertix and Ous
        /// are passed directly to DrawingUtils.DrawGlassTemplate, together with the fixed arguments
        /// 1 and 3.
        /// </summary>
        private void RenderPan(int cellRow, int cellCol, double angSx, double angDx,
            bool bottomBorderDashed, bool setBackColor, double[] Values, int Vertix, int Ous)
        {
            // One row with three columns of widths 8, 10 and 8. Borders are cleared so that only
            // the styles set below are shown.
            RenderTable renderTable = new RenderTable(1, 3);
            renderTable.Style.Borders.All = null;
            renderTable.Cols[0].Width = 8;  // "Ang.Sx + lato sx";
            renderTable.Cols[1].Width = 10;  // "Img.";
            renderTable.Cols[2].Width = 8;  // "Ang.Dx + lato 2";

            RenderGraphics rGrPh = new RenderGraphics();
            DrawingUtils.DrawGlassTemplate(rGrPh.Graphics, angSx, angDx,
                1, 3, Values, Vertix, Ous);

            renderTable.Cells[0, 1].RenderObject = rGrPh;
            // The highlight colour is set on the drawing in the middle cell, and SetCellStyle
            // receives the same flag for the two angle cells, so all three cells are shaded
            // together.
            if (setBackColor)
            {
                renderTable.Cells[0, 1].RenderObject.Style.BackColor
                    = Utility.RepStyle.SectionHeaderBackgroundColor;
            }

            renderTable.Cells[0, 1].CellStyle.Borders.Bottom = Utility.RepStyle.GridLineDashedStyle;

            // Rotazione di 90° dell'angolo in caso di rendering manuale
            if (_mainMenuExp.chkManualMachine.IsChecked.Value)
            {
                // With the manual machine checkbox set, each angle is printed as its complement to
                // 90: 30 prints as 60, and 90 prints as 0. Without it the raw angle is printed.
                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 0], (90 - angSx).ToString(), true, setBackColor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], (90 - angDx).ToString(), true, setBackColor, _currentRegularFontSize);
            }
            else
            {
                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 0], angSx.ToString(), true, setBackColor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], angDx.ToString(), true, setBackColor, _currentRegularFontSize);
            }

            // The left angle is right-aligned with 1 unit of padding, so it sits against the
            // drawing.
            renderTable.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
            renderTable.Cells[0, 0].CellStyle.Padding.Right = 1;

            // Replaces any RenderObject the outer cell already held. The caller chooses the row
            // and column.
            this.Cells[cellRow, cellCol].RenderObject = renderTable;

        }

        /// <summary>
        /// Main body builder. First it merges identical pieces into one entry with summed area,
        /// perimeter and quantity. Then it groups the entries by code and treatment name, adding
        /// the class in by-class mode. Each group gets a summary block, one row per piece with ous
        /// 0, and one 60-high drawing row per piece with any other ous. Every row is preceded by
        /// CheckSpace, so a page break can fall anywhere inside a group.
        /// </summary>
        private void RenderPanListTable(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, ref int totPieces)
        {
            // Replaces CurrentJob.PanItems with a copy sorted by ous and then by code, so the
            // merge meets items in that order. The merged list is later reordered, because each
            // entry is moved to the end whenever it is updated.
            CurrentJob.PanItems = CurrentJob.PanItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();
            bool isAlterRow = false;
            List<FPProPanItemData> lstPanItems = new List<FPProPanItemData>();
            foreach (FPProPanItemData PanItem in CurrentJob.PanItems)
            {
                string classType = PanItem.classType;
                // Items whose class is configured as not printable are skipped entirely, so they
                // are counted in no total and no page title.
                if (CheckIfClassIsPrintable(classType))
                {
                    FPProPanItemData tmpPanItem;
                    // Choice of merge key. By-class mode compares series, code, length, height,
                    // class and treatment name. Otherwise the item label is added to the key
                    // unless the no-label box is checked, in which case both label and class are
                    // ignored. By-class mode takes precedence even when the no-label box is also
                    // checked.
                    if (_mainMenuExp.chkPrintPanByClass.IsChecked.Value)
                    {
                        tmpPanItem = lstPanItems.Find(
                            x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code &&
                                x.length == PanItem.length && x.height == PanItem.height && x.classType == PanItem.classType &&
                                x.treatment.name == PanItem.treatment.name);
                    }
                    else if (!_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                    {
                        tmpPanItem = lstPanItems.Find(
                            x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code &&
                                x.length == PanItem.length && x.height == PanItem.height &&
                                x.treatment.name == PanItem.treatment.name && x.ItemLabel == PanItem.ItemLabel);

                    }
                    else
                    {
                        tmpPanItem = lstPanItems.Find(
                            x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code &&
                                x.length == PanItem.length && x.height == PanItem.height &&
                                x.treatment.name == PanItem.treatment.name);
                    }
                    // An entry whose series and code are both null is treated as not found;
                    // List.Find returns the default value on a miss. A piece whose own series and
                    // code are both null also takes this path every time.
                    if (tmpPanItem.series == null && tmpPanItem.code == null)
                    {
                        // The new piece is appended, taken back off, given totals multiplied by
                        // its quantity, and appended again. As a result, a stored entry's area and
                        // perimeter are totals, not per-piece values. Example: area 0.5 with
                        // quantity 2 is stored as area 1.0 and quantity 2.
                        lstPanItems.Add(PanItem);
                        tmpPanItem = lstPanItems.Last<FPProPanItemData>();
                        lstPanItems.Remove(tmpPanItem);
                        tmpPanItem.area = PanItem.area * PanItem.quantity;
                        tmpPanItem.perimeter = PanItem.perimeter * PanItem.quantity;
                        tmpPanItem.quantity = PanItem.quantity;
                        lstPanItems.Add(tmpPanItem);
                    }
                    else
                    {
                        // A matching entry is removed, its totals are increased by this piece's
                        // area and perimeter times its quantity, and it is appended again at the
                        // end. Continuing the example, another piece of area 0.5 with quantity 3
                        // gives area 2.5 and quantity 5.
                        lstPanItems.Remove(tmpPanItem);
                        tmpPanItem.area = tmpPanItem.area + PanItem.area * PanItem.quantity;
                        tmpPanItem.perimeter = tmpPanItem.perimeter + PanItem.perimeter * PanItem.quantity;
                        tmpPanItem.quantity = tmpPanItem.quantity + PanItem.quantity;
                        lstPanItems.Add(tmpPanItem);
                    }
                }
            }
            // The grouping key is code and treatment name. Its class part is null unless by-class
            // mode is on, so outside that mode pieces of different classes that share a code and
            // treatment fall into one group. GroupBy keeps the groups in the order of their first
            // appearance in lstPanItems.
            var lstPanItemsGrouped = lstPanItems.GroupBy(FPProPanItemData => new { FPProPanItemData.code, FPProPanItemData.treatment.name, classType = _mainMenuExp.chkPrintPanByClass.IsChecked.Value ? FPProPanItemData.classType : null });
            isAlterRow = false;

            defaultTempHeight = 0;
            // Page number 0 means no page break has happened yet, so the first-page body height
            // applies. After a break, the default page body height is used.
            if (Renderer.CurrentRepPageNumber == 0)
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
            }
            else
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            }

            // Resets the used height to just the section header, dropping the spacer heights
            // counted by RenderPanListTitles.
            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            // Reused for every group. It collects the group's pieces whose ous is not 0, which are
            // drawn after the group's rectangular rows.
            List<FPProPanItemData> outOfSquare = new List<FPProPanItemData>();
            foreach (var panGroup in lstPanItemsGrouped)
            {
                outOfSquare.Clear();
                isAlterRow = true;
                // Group totals over the merged entries. Because each entry's area and perimeter
                // already include its quantity, these are totals for every piece in the group.
                double sumArea = 0;
                double sumPeri = 0;
                int sumQuant = 0;
                double sumKg1 = 0;
                double szMQDens = 0;
                foreach (FPProPanItemData fPPro_ in panGroup)
                {
                    sumArea = sumArea + (double)fPPro_.area;
                    sumPeri = sumPeri + (double)fPPro_.perimeter;
                    sumQuant = sumQuant + fPPro_.quantity;
                    szMQDens = ProfileCache.GetPannDensity(fPPro_.code);
                    // Weight is density × area / 1000, rounded to 3 decimals; the merged area
                    // already includes the quantity. For example, density 2.5 and area 4 gives
                    // 0.01. Codes with zero or unknown density add nothing.
                    if (szMQDens > 0) { sumKg1 = sumKg1 + (Math.Round((szMQDens * (double)fPPro_.area) / 1000, 3)); }
                }
                // The summary and the column headings are written once, when the group's first
                // item is reached, so they use that item's class and ous.
                bool isLoopFirstRow = false;
                foreach (FPProPanItemData item in panGroup)
                {

                    #region Print Profile headers ******
                    if (!isLoopFirstRow)
                    {

                        isLoopFirstRow = true;
                        // The perimeter total is divided by 1000 and rounded to 4 decimals before
                        // it reaches the summary. For example, 12345.67 becomes 12.3457.
                        sumPeri = Math.Round(sumPeri / 1000, 4);


                        // In by-class mode a full-width line naming the class is printed before
                        // each group's summary.
                        if (_mainMenuExp.chkPrintPanByClass.IsChecked.Value)
                        {
                            // Nuova riga
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            Rows.Insert(++currRows);
                            _currTotRepPrintedHeight += 5;
                            Cells[currRows, 0].SpanCols = TOT_COLS;
                            Cells[currRows, 0].Text = Translator.GetValue("PANNELLI") + "-" +
                                Translator.GetValue("CLASSE") + " " + item.classType;
                        }
                        // The page title's piece count grows by the group's total quantity, not by
                        // the number of merged entries. Example: entries with quantities 2 and 3
                        // add 5.
                        totPieces += sumQuant;
                        // Nuova riga
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);	// lasciamo un po di margine
                        // Summary row, 20 high. It spans TOT_COLS + 1 cells and holds a
                        // RenderProfInfo built from the first item and the group totals. The
                        // weight total is divided by another 1000, so a sum of 12.5 is passed as
                        // 0.0125.
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 20;
                        _currTotRepPrintedHeight += 20;
                        isAlterRow = true;
                        Cells[currRows, 0].SpanCols = TOT_COLS + 1;
                        Cells[currRows, 0].RenderObject = new RenderProfInfo(item, sumQuant, sumArea, sumPeri, (sumKg1 / 1000), _currentRegularFontSize, 35, 0);

                        // Two 5-high spacer rows follow. The second one receives the
                        // rectangular-list label when the first item of the group has ous 0.
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 5;
                        Rows[currRows].Height = 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 5;
                        Rows[currRows].Height = 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        // The label and the column heading row appear only when the group's first
                        // item has ous 0. A group whose first item has another ous gets neither,
                        // even if later items in it have ous 0.
                        if (item.ous == 0)
                        {
                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                                Translator.GetValue("ID_ELENCO_PANNELLI_RETTANGOLARI"),
                                false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);

                            // Nuova riga
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            Rows.Insert(++currRows);
                            Rows[currRows].Height = 5;
                            _currTotRepPrintedHeight += 5;
                            Cells[currRows, 0].SpanCols = TOT_COLS;

                            // Etichetta colonne
                            if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                            {
                                // With labels suppressed, the heading has five columns: quantity,
                                // size, perimeter, area and weight. The detail rows below must
                                // keep the same column order.
                                RenderTable renderTable = new RenderTable(1, 5);
                                renderTable.Rows[0].Height = 5;

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("MISURE_LXH"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 2], Translator.GetValue("PERIMETRO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("IDL_MQ"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 4], Translator.GetValue("PESO_TOTALE_2"), false, _currentRegularFontSize);


                                Cells[currRows, 0].RenderObject = renderTable;
                            }
                            else
                            {
                                // The full heading adds type and item columns before weight. The
                                // trailing colon is trimmed from the translated item caption.
                                RenderTable renderTable = new RenderTable(1, 7);
                                renderTable.Rows[0].Height = 5;

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("MISURE_LXH"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 2], Translator.GetValue("PERIMETRO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("IDL_MQ"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 4], Translator.GetValue("TIPO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 5], Translator.GetValue("VOCE_2").TrimEnd(':'), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 6], Translator.GetValue("PESO_TOTALE_2"), false, _currentRegularFontSize);


                                Cells[currRows, 0].RenderObject = renderTable;
                            }
                        }
                    }
                    #endregion
                    #region Print Profile item ******
                    // col is fixed at 1 and picks the outer cell whose image alignment is set
                    // after each item.
                    int col = 1;
                    // Only pieces with ous 0 get a table row here. The others are added to
                    // outOfSquare and drawn after the group's table rows.
                    if (item.ous == 0)
                    {


                        // Nuova riga
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        _currTotRepPrintedHeight += 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                        {
                            RenderTable renderTable = new RenderTable(1, 5);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 0], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize);

                            // Length and height are each formatted by MeasurementUnits and joined
                            // with " x ".
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 2], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize);

                            // The printed area is the merged entry's total, that is, the area of
                            // one piece times the total quantity.
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 3], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            double czMQDens = ProfileCache.GetPannDensity(item.code);
                            Double czkg1_ = 0;
                            if (czMQDens > 0) { czkg1_ = (Math.Round((szMQDens * (double)item.area) / 1000, 3)); }
                            // The weight is divided by 1000 again before formatting, matching the
                            // scale of the group total. This cell takes the opposite shading flag
                            // from its neighbours.
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 4], MeasurementUnits.FormatMass((czkg1_ / 1000), true, 1, 1), true, !isAlterRow, _currentRegularFontSize);

                            Cells[currRows, 0].RenderObject = renderTable;

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            // The 51-unit check just above starts a new page when less than 51
                            // units remain. After it, 4 more units are counted against the page.
                            _currTotRepPrintedHeight += 4;
                        }
                        else
                        {
                            RenderTable renderTable = new RenderTable(1, 7);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 0], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 2], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 3], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            // The type column drops the first five characters of ItemLabel. A
                            // label shorter than five characters makes Substring throw
                            // ArgumentOutOfRangeException, which stops the render.
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 4], item.ItemLabel.ToString().Substring(5).ToString(), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 5], item.item.ToString(), true, isAlterRow, _currentRegularFontSize);

                            // szMQDens is reassigned here to this item's density, so any later use
                            // of it in the same group sees the last value set.
                            szMQDens = ProfileCache.GetPannDensity(item.code);
                            Double szkg1_ = 0;
                            if (szMQDens > 0) { szkg1_ = (Math.Round((szMQDens * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[1, 6], MeasurementUnits.FormatMass((szkg1_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            Cells[currRows, 0].RenderObject = renderTable;

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            _currTotRepPrintedHeight += 4;
                        }
                    }

                    // Runs for every item, including out-of-square ones that inserted no row, so
                    // it sets column 1 of whichever row currRows currently names.
                    Cells[currRows, col].Style.ImageAlign.KeepAspectRatio = true;
                    #endregion

                    // Shading alternates for each item, including items with a nonzero ous that
                    // print no row here.
                    isAlterRow = !isAlterRow;
                    if (item.ous != 0)
                    {
                        outOfSquare.Add(item);
                    }
                }

                // A 5-high spacer closes the rectangular part of each group.
                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                Rows.Insert(++currRows);
                Rows[currRows].Height = 5;
                Cells[currRows, 0].SpanCols = TOT_COLS;
                _currTotRepPrintedHeight += 5;

                isAlterRow = false;
                // The out-of-square heading appears only when the group has such pieces.
                if (outOfSquare.Count > 0)
                {


                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight += 5;

                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                        Translator.GetValue("ID_ELENCO_PANNELLI_FUORI_SQUADRO"),
                        false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);

                }
                isAlterRow = true;
                // nElm is the number of pieces per row and number is the number of cells per
                // piece, so each drawing row holds a 1 x 2 table: the drawing, then the details. p
                // advances by one piece per row.
                int nElm = 1; int number = 2; int p = 0;
                while (p < outOfSquare.Count)
                {
                    // item starts as a new default value and is then replaced by the next
                    // out-of-square piece from the list.
                    FPProPanItemData item = new FPProPanItemData();
                    if (nElm > 0 && p < outOfSquare.Count)
                    {
                        item = outOfSquare[p];
                    }
                    // Nuova riga
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 60);
                    // Each out-of-square piece gets a 60-high row. CheckSpace is asked for the
                    // full 60 first, so the row starts on a new page when it would not fit.
                    Rows.Insert(++currRows);
                    _currTotRepPrintedHeight += 60;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Rows[currRows].Height = 60;

                    // With nElm 1 and number 2 the nested table is two cells wide.
                    var t = new RenderTable(1, nElm * number);
                    string barCode = "";

                    string path = "";
                    // A piece with a null barCode still gets its 60-high row, which is left empty.
                    if (nElm > 0 && item.barCode != null)
                    {

                        // The drawing file is the barCode joined to the job's DXF folder, with
                        // ".prn" appended. For example, folder F and barCode P12 give F\P12.prn.
                        barCode = Path.Combine(CurrentJob.FullDxfPath, item.barCode) + ".prn";

                        t.Rows[0].Height = 60;
                        path = barCode;
                        var rGr = new RenderGraphics();
                        DxfDocument dxfDoc = new DxfDocument();
                        // The drawing is sized to half the report width (RepWidth divided by
                        // number × nElm) and to the nested row's height of 60.
                        dxfDoc.DrawDXFProfileDirectly(rGr.Graphics, 0, 0, (Utility.RepWidth / (number * nElm)), (int)t.Rows[0].Height.Value,
                            path, true, false, false, 0, "", 2);

                        t.Cells[0, 0].RenderObject = rGr;


                        // Riquadro pezzo
                        if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                        {
                            // Detail box with labels in column 0 and values in column 1. Shading
                            // alternates row by row, starting from isAlterRow, which is true for
                            // every out-of-square row because the loop never toggles it.
                            var rnTable = new RenderTable(5, 1);

                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[0, 0], Translator.GetValue("QUANTITA"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[1, 0], Translator.GetValue("IDL_L_2") + " x " + Translator.GetValue("IDL_H_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[2, 0], Translator.GetValue("PERIMETRO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[3, 0], Translator.GetValue("IDL_MQ"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[4, 0], Translator.GetValue("PESO_TOTALE_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[0, 1], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[2, 1], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[3, 1], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            double kg_ = 0;
                            if (mqdens > 0) { kg_ = (Math.Round((szMQDens * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[4, 1], MeasurementUnits.FormatMass((kg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            _currTotRepPrintedHeight += 4;

                            // The detail box gets default borders on all sides, and the finished 1
                            // x 2 table becomes the only object in the outer row.
                            t.Cells[0, 1].RenderObject = rnTable;
                            t.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

                            Cells[currRows, 0].RenderObject = t;
                        }
                        else
                        {
                            // The seven-row version adds the type row (the label without its first
                            // five characters) and the item row.
                            var rnTable = new RenderTable(7, 1);

                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[0, 0], Translator.GetValue("QUANTITA"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[1, 0], Translator.GetValue("IDL_L_2") + " x " + Translator.GetValue("IDL_H_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[2, 0], Translator.GetValue("PERIMETRO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[3, 0], Translator.GetValue("IDL_MQ"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[4, 0], Translator.GetValue("TIPO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[5, 0], Translator.GetValue("VOCE_2").TrimEnd(':'), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[6, 0], Translator.GetValue("PESO_TOTALE_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[0, 1], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[2, 1], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[3, 1], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[4, 1], item.ItemLabel.ToString().Substring(5).ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[5, 1], item.item.ToString(), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            double kg_ = 0;
                            // In this branch the weight uses the item's own density. The value is
                            // divided by 1000 twice in total before it is displayed.
                            if (mqdens > 0) { kg_ = (Math.Round((mqdens * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[6, 1], MeasurementUnits.FormatMass((kg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);


                            double mqdensc1 = ProfileCache.GetPannDensity(item.code);

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            _currTotRepPrintedHeight += 4;

                            t.Cells[0, 1].RenderObject = rnTable;
                            t.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

                            Cells[currRows, 0].RenderObject = t;
                        }
                    }
                    p += nElm;
                }
                // Two bordered 5-high rows separate this group's drawings from the next group.
                if (outOfSquare.Count > 0)
                {
                    // Aggiungo linea di separazione
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;
                }


            }
        }

        /// <summary>
        /// Per-class body builder. It has the same structure as RenderPanListTable, but keeps only
        /// pieces of class ClassType, always includes the class in the merge key, always prints the
        /// class line, and ignores the by-class checkbox. totPieces is reset here and summed group
        /// by group.
        /// </summary>
        private void RenderPanListTableDivbyPage(int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, string ClassType, ref int totPieces)
        {
            CurrentJob.PanItems = CurrentJob.PanItems.OrderBy(x => x.ous).ThenBy(x => x.code).ToList();
            bool isAlterRow = false;


            List<FPProPanItemData> lstPanItems = new List<FPProPanItemData>();
            foreach (FPProPanItemData PanItem in CurrentJob.PanItems)
            {

                string classType = PanItem.classType;
                // The class is first checked for printability and then compared to ClassType with
                // string.Equals, which is an ordinal, case-sensitive comparison.
                if (CheckIfClassIsPrintable(classType) && classType.Equals(ClassType))
                {
                    FPProPanItemData tmpPanItem;
                    // The class is always part of the merge key here. The item label is added
                    // unless the no-label box is checked.
                    if (!_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                    {
                        tmpPanItem = lstPanItems.Find(
                            x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code &&
                                x.length == PanItem.length && x.height == PanItem.height && x.classType == PanItem.classType &&
                                x.treatment.name == PanItem.treatment.name && x.ItemLabel == PanItem.ItemLabel);
                    }
                    else
                    {
                        tmpPanItem = lstPanItems.Find(
                            x => x.series == PanItem.series && x.code == PanItem.code && x.code == PanItem.code &&
                                x.length == PanItem.length && x.height == PanItem.height && x.classType == PanItem.classType &&
                                x.treatment.name == PanItem.treatment.name);
                    }
                    // Same not-found test and remove-update-append merge as in RenderPanListTable,
                    // so the stored area and perimeter are totals over quantity.
                    if (tmpPanItem.series == null && tmpPanItem.code == null)
                    {
                        lstPanItems.Add(PanItem);
                        tmpPanItem = lstPanItems.Last<FPProPanItemData>();
                        lstPanItems.Remove(tmpPanItem);
                        tmpPanItem.area = PanItem.area * PanItem.quantity;
                        tmpPanItem.perimeter = PanItem.perimeter * PanItem.quantity;
                        tmpPanItem.quantity = PanItem.quantity;
                        lstPanItems.Add(tmpPanItem);
                    }
                    else
                    {
                        lstPanItems.Remove(tmpPanItem);
                        tmpPanItem.area = tmpPanItem.area + PanItem.area * PanItem.quantity;
                        tmpPanItem.perimeter = tmpPanItem.perimeter + PanItem.perimeter * PanItem.quantity;
                        tmpPanItem.quantity = tmpPanItem.quantity + PanItem.quantity;
                        lstPanItems.Add(tmpPanItem);
                    }
                }


            }

            // Grouped only by code and treatment name, since every entry already has the selected
            // class.
            var lstPanItemsGrouped = lstPanItems.GroupBy(FPProPanItemData => new { FPProPanItemData.code, FPProPanItemData.treatment.name });

            isAlterRow = false;
            defaultTempHeight = 0;
            // Overwrites the value the caller passed, so the title count reflects only the pieces
            // of this class.
            totPieces = 0;

            if (Renderer.CurrentRepPageNumber == 0)
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightFirstPage;
            }
            else
            {
                defaultTempHeight = Template.Default(_doc).BodyHeightDefaultPage;
            }

            _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
            List<FPProPanItemData> outOfSquare = new List<FPProPanItemData>();
            foreach (var panGroup in lstPanItemsGrouped)
            {
                outOfSquare.Clear();
                isAlterRow = true;
                // Before each group, the first cell of the current row is set to span 8 columns.
                Cells[currRows, 0].SpanCols = 8;
                double sumArea = 0;
                double sumPeri = 0;
                int sumQuant = 0;
                double sumKg1 = 0;
                double szMQDens1 = 0;
                foreach (FPProPanItemData fPPro_ in panGroup)
                {
                    sumArea = sumArea + (double)fPPro_.area;
                    sumPeri = sumPeri + (double)fPPro_.perimeter;
                    sumQuant = sumQuant + fPPro_.quantity;
                    szMQDens1 = ProfileCache.GetPannDensity(fPPro_.code);
                    if (szMQDens1 > 0) { sumKg1 = sumKg1 + (Math.Round((szMQDens1 * (double)fPPro_.area) / 1000, 3)); }
                }
                // Here the total grows for each group right after its sums are taken, not inside
                // the header block.
                totPieces = totPieces + sumQuant;
                bool isLoopFirstRow = false;
                foreach (FPProPanItemData item in panGroup)
                {
                    #region Print Profile header ******
                    if (!isLoopFirstRow)
                    {

                        isLoopFirstRow = true;
                        sumPeri = Math.Round(sumPeri / 1000, 4);

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight += 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;
                        // The class line is printed for every group in this path, under a
                        // different translation key than in the normal path.
                        Cells[currRows, 0].Text = Translator.GetValue("VETRI") + "-" + Translator.GetValue("CLASSE") + " " + item.classType;
                        // Nuova riga
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 20);	// lasciamo un po di margine
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 20;
                        _currTotRepPrintedHeight += 20;
                        Cells[currRows, 0].SpanCols = TOT_COLS;
                        // The summary row spans TOT_COLS here, one fewer cell than in
                        // RenderPanListTable.
                        Cells[currRows, 0].RenderObject = new RenderProfInfo(item, sumQuant, sumArea, sumPeri, (sumKg1 / 1000), _currentRegularFontSize, 35, 0);

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight += 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight += 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        // Etichetta colonne
                        if (item.ous == 0)
                        {
                            Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                                Translator.GetValue("ID_ELENCO_PANNELLI_RETTANGOLARI"),
                                false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);

                            // Nuova riga
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                            Rows.Insert(++currRows);
                            Rows[currRows].Height = 5;
                            _currTotRepPrintedHeight += 5;
                            Cells[currRows, 0].SpanCols = TOT_COLS;

                            if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                            {
                                RenderTable renderTable = new RenderTable(1, 5);
                                renderTable.Rows[0].Height = 5;

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("MISURE_LXH"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 2], Translator.GetValue("PERIMETRO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("IDL_MQ"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 4], Translator.GetValue("PESO_TOTALE_2"), false, _currentRegularFontSize);


                                Cells[currRows, 0].RenderObject = renderTable;
                            }
                            else
                            {

                                RenderTable renderTable = new RenderTable(1, 7);
                                renderTable.Rows[0].Height = 5;

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 0], Translator.GetValue("QUANTITA"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 1], Translator.GetValue("MISURE_LXH"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 2], Translator.GetValue("PERIMETRO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 3], Translator.GetValue("IDL_MQ"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 4], Translator.GetValue("TIPO_2"), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 5], Translator.GetValue("VOCE_2").TrimEnd(':'), false, _currentRegularFontSize);

                                Utility.RepStyle.SetBoldCellStyle(renderTable.Cells[0, 6], Translator.GetValue("PESO_TOTALE_2"), false, _currentRegularFontSize);

                                Cells[currRows, 0].RenderObject = renderTable;
                            }
                        }
                    }
                    #endregion
                    #region Print Profile item ******
                    int col = 1;
                    if (item.ous == 0)
                    {
                        // Nuova riga
                        CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);
                        Rows.Insert(++currRows);
                        Rows[currRows].Height = 5;
                        _currTotRepPrintedHeight += 5;
                        Cells[currRows, 0].SpanCols = TOT_COLS;

                        // Unlike RenderPanListTable, the cells are written at row 0 of the nested
                        // table, and no 51-unit check follows the row.
                        if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                        {
                            RenderTable renderTable = new RenderTable(1, 5);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 0], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 3], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            Double szkg_ = 0;
                            if (mqdens > 0) { szkg_ = (Math.Round((szMQDens1 * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 4], MeasurementUnits.FormatMass((szkg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize);




                            Cells[currRows, 0].RenderObject = renderTable;
                        }
                        else
                        {

                            RenderTable renderTable = new RenderTable(1, 7);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 0], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 2], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 3], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            // The same five-character requirement on ItemLabel applies here as in
                            // the normal path.
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 4], item.ItemLabel.ToString().Substring(5).ToString(), true, isAlterRow, _currentRegularFontSize);

                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 5], item.item.ToString(), true, isAlterRow, _currentRegularFontSize);

                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            Double szkg_ = 0;
                            if (mqdens > 0) { szkg_ = (Math.Round((szMQDens1 * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(renderTable.Cells[0, 6], MeasurementUnits.FormatMass((szkg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize);

                            Cells[currRows, 0].RenderObject = renderTable;
                        }
                    }
                    Cells[currRows, col].Style.ImageAlign.KeepAspectRatio = true;
                    #endregion
                    isAlterRow = !isAlterRow;
                    if (item.ous != 0)
                    {
                        outOfSquare.Add(item);
                    }
                }

                CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                Rows.Insert(++currRows);
                Rows[currRows].Height = 5;
                Cells[currRows, 0].SpanCols = TOT_COLS;
                _currTotRepPrintedHeight += 5;

                isAlterRow = false;
                if (outOfSquare.Count > 0)
                {
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    _currTotRepPrintedHeight += 5;

                    Utility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                        Translator.GetValue("ID_ELENCO_PANNELLI_FUORI_SQUADRO"),
                        false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize);
                }
                isAlterRow = true;

                // Riga profili fuori squadra
                int nElm = 1; int number = 2; int p = 0;
                // Same one-piece-per-row drawing loop as in RenderPanListTable, with a shorter
                // drawing.
                while (p < outOfSquare.Count)
                {
                    FPProPanItemData item = new FPProPanItemData();
                    if (nElm > 0 && p < outOfSquare.Count)
                    {
                        item = outOfSquare[p];
                    }
                    // Nuova riga
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 60);
                    Rows.Insert(++currRows);
                    _currTotRepPrintedHeight += 60;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Rows[currRows].Height = 60;

                    var t = new RenderTable(1, nElm * number);
                    string barCode = "";

                    string path = "";
                    if (nElm > 0 && item.barCode != null)
                    {

                        barCode = Path.Combine(CurrentJob.FullDxfPath, item.barCode) + ".prn";

                        // The drawing is 50 high inside the 60-high outer row.
                        t.Rows[0].Height = 50;
                        path = barCode;
                        var rGr = new RenderGraphics();
                        DxfDocument dxfDoc = new DxfDocument();
                        dxfDoc.DrawDXFProfileDirectly(rGr.Graphics, 0, 0, (Utility.RepWidth / (number * nElm)), (int)t.Rows[0].Height.Value,
                            path, true, false, false, 0, "", 2);
                        t.Cells[0, 0].RenderObject = rGr;
                        // Aspect ratio is turned off for the drawing cell, so the image is
                        // stretched to fill the cell.
                        t.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = false;

                        // Riquadro pezzo
                        if (_mainMenuExp.chkPrintPanNotLabel.IsChecked.Value)
                        {
                            var rnTable = new RenderTable(5, 1);

                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[0, 0], Translator.GetValue("QUANTITA"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[1, 0], Translator.GetValue("IDL_L_2") + " x " + Translator.GetValue("IDL_H_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[2, 0], Translator.GetValue("PERIMETRO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[3, 0], Translator.GetValue("IDL_MQ"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[4, 0], Translator.GetValue("PESO_TOTALE_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[0, 1], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[2, 1], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[3, 1], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);
                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            double szkg_ = 0;
                            if (mqdens > 0) { szkg_ = (Math.Round((szMQDens1 * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[4, 1], MeasurementUnits.FormatMass((szkg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            _currTotRepPrintedHeight += 4;

                            t.Cells[0, 1].RenderObject = rnTable;
                            t.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

                            Cells[currRows, 0].RenderObject = t;
                        }
                        else
                        {
                            var rnTable = new RenderTable(7, 1);

                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[0, 0], Translator.GetValue("QUANTITA"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[1, 0], Translator.GetValue("IDL_L_2") + " x " + Translator.GetValue("IDL_H_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[2, 0], Translator.GetValue("PERIMETRO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[3, 0], Translator.GetValue("IDL_MQ"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[4, 0], Translator.GetValue("TIPO_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[5, 0], Translator.GetValue("VOCE_2").TrimEnd(':'), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, !isAlterRow);
                            Utility.RepStyle.SetBoldCellStyle(rnTable.Cells[6, 0], Translator.GetValue("PESO_TOTALE_2"), true, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, isAlterRow);

                            // Pulizia codice pezzo prima stampa (rimuovo caratteri incompatibili con estensione file)
                            string BarCode = Utility.ConvertNewId(item.barCode);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[0, 1], item.quantity.ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[1, 1], MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false) + " x " + MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[2, 1], MeasurementUnits.FormatDistance(item.perimeter, false, true, 1, -1, false, true), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[3, 1], MeasurementUnits.FormatArea(item.area, true, 1, 1), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[4, 1], item.ItemLabel.ToString().Substring(5).ToString(), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            Utility.RepStyle.SetCellStyle(rnTable.Cells[5, 1], item.item.ToString(), true, !isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            double mqdens = ProfileCache.GetPannDensity(item.code);
                            double kg_ = 0;
                            if (mqdens > 0) { kg_ = (Math.Round((szMQDens1 * (double)item.area) / 1000, 3)); }
                            Utility.RepStyle.SetCellStyle(rnTable.Cells[6, 1], MeasurementUnits.FormatMass((kg_ / 1000), true, 1, 1), true, isAlterRow, _currentRegularFontSize, AlignHorzEnum.Left, AlignVertEnum.Center);

                            // Spazio disponibile
                            CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 51);
                            _currTotRepPrintedHeight += 4;

                            t.Cells[0, 1].RenderObject = rnTable;
                            t.Cells[0, 1].CellStyle.Borders.All = LineDef.Default;

                            Cells[currRows, 0].RenderObject = t;
                        }
                    }

                    p += nElm;
                }
                if (outOfSquare.Count > 0)
                {
                    // Aggiungo linea di separazione
                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;

                    CheckSpace(ref defaultTempHeight, ref totPgs, lstCellsPgHeaderRowIndex, ref currRows, 5);	// lasciamo un po di margine
                    Rows.Insert(++currRows);
                    Rows[currRows].Height = 5;
                    Cells[currRows, 0].SpanCols = TOT_COLS;
                    Cells[currRows, 0].CellStyle.Borders.All = LineDef.Default;
                    _currTotRepPrintedHeight += 5;
                }


            }


        }

        /// <summary>
        /// Returns false only for a class that is found in the print-group list with IsPrintable
        /// false. A name that is not in the list counts as printable. Before the lookup, every name
        /// checked is passed to the menu's ListPrintableClasses, once for each panel item.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {

            _mainMenuExp.ListPrintableClasses(profileClassName);

            // Find returns the first group with exactly that ClassName, so duplicate names resolve
            // to the first one.
            GruppiStampaInfo gruppo = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            if (gruppo == null || gruppo.IsPrintable)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Starts a new page when the remaining body height is below space, which is 36 by default.
        /// Example: body height 250 with 230 used leaves 20, so a request of 20 fits but a request
        /// of 51 breaks. On a break, the row after the cursor is styled as a title, the renderer's
        /// page number is increased, and the cursor moves one row past the title.
        /// </summary>
        private void CheckSpace(ref int defaultTempHeight, ref int totPgs, List<int> lstCellsPgHeaderRowIndex, ref int currRows, int space = 36)
        {
            if (defaultTempHeight - _currTotRepPrintedHeight < space)
            {
                // The title row's index is recorded so that UpdateReportTitle can fill in its text
                // once the totals are known.
                Utility.RepStyle.SetSectionHeaderTitleStyle(this, ++currRows, true);
                Renderer.IncrementRepCurrentPageNumber();
                lstCellsPgHeaderRowIndex.Add(currRows);
                currRows += 1;
                _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight; ;
                // totPgs and the renderer's page counter both advance here, but the title text is
                // built from totPgs.
                totPgs++;

                // When this break moves the renderer to page 1, later checks measure against the
                // default page body height instead of the first page's.
                if (Renderer.CurrentRepPageNumber == 1)
                {
                    defaultTempHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
                }
            }
        }
    }
}
