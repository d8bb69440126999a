/*
 * Renders a cutting list into a C1 preview table and adds it to the document body. The list is
 * either unoptimized (FPS_LIST) or optimized by bar (FPS_OPT_LIST, FPS_OPT_LIST_ARC). The
 * constructor reads options from MainMenuExp and layout from ConfigRead, has the file manager
 * order the pieces, then calls RenderByClass, or Render plus the optional class-weight summary.
 * Those walk the file manager's dictionaries and call the per-profile table builders, which emit
 * rows through the row writers and return totals by ref. One cursor, currRows, passed by ref
 * everywhere, is the insertion point in Rows; rows reserved early later receive a RenderProfile
 * once totals are known.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.DataSources.FppVersioning;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using FppFileManager;
using FppTranslator;
using FppUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using RepStyle = FppUtilities.FppUtility.RepStyle;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The class is itself the output. Every method inserts rows and cells into this instance, and
    /// the constructor ends by adding it to doc.Body, so building the object is what renders the
    /// report.
    /// </summary>
    class RenderCuttingList : RenderTable
    {
        /// <summary>
        /// Config page keys passed to ConfigRead. The constructor picks one from the print type and
        /// stores it in _sp_printPage, and every later config read uses that stored key.
        /// </summary>
        private const string __sp_printPageUno = "RENDERUNOPTCUTTINGLIST";
        private const string __sp_printPageOpt = "RENDEROPTCUTTINGLIST";
        /// <summary>
        /// The arc key holds the same text as the optimized key, so both optimized print types read
        /// the same config page.
        /// </summary>
        private const string __sp_printPageOptArc = "RENDEROPTCUTTINGLIST";
        /// <summary>
        /// Section keys within the page: the bar header box, the piece table, the compact
        /// horizontal layout and the pieces/weight info box of a class.
        /// </summary>
        private const string __sp_sectionHeader = "CUTLISTTABLEHEADER";
        private const string __sp_sectionTable = "CUTLISTTABLE";
        private const string __sp_sectionTableHorizontal = "CUTLISTTABLE_HORIZ";
        private const string __sp_sectionPieceWeightInfo = "PIECEWEIGHTINFO";

        /// <summary>
        /// Font size and line width are read once from the PAGEOPTIONS section. Every cell style
        /// uses the font size, and the line width goes to each RenderProfile through
        /// RenderProfileStructData.currentRegularLineWidth.
        /// </summary>
        int _currentRegularFontSize;
        int _currentRegularLineWidth;

        /// <summary>
        /// Source of checkbox and radio states. It is read in the constructor and again during
        /// rendering, for example rdbMPIRs, chkSeparateFromItemLstOne and chkManualMachine, so
        /// those controls are read at the moment each row is written.
        /// </summary>
        MainMenuExp _mainMenuExp;
        /// <summary>
        /// Only the first element is ever read. When _header is false its item filters which pieces
        /// are printed, and in the per-unit modes its quantity divides counts and weights.
        /// </summary>
        List<DorraLor.FpReport.DataSources.JobItemInfo> _jobItems;
        /// <summary>
        /// Loaded once in the constructor from QueryHandler. CheckIfClassIsPrintable searches it by
        /// class name for every class and profile printed.
        /// </summary>
        List<GruppiStampaInfo> _printableClass;

        /// <summary>
        /// Options copied from the UI in the constructor. _sp_SortByCode is always true for the two
        /// optimized types, whatever the code radio says.
        /// </summary>
        bool _sp_PrintProfileByClass;
        bool _sp_AccountByClass;
        bool _sp_QtTroncatrice;
        bool _sp_SortAscending;
        bool _sp_SortByUtilization;
        bool _sp_SortByCode;

        /// <summary>
        /// When true, pieces of different items are merged and the item and id cells show "-". The
        /// constructor forces it to false when voceEnable is false.
        /// </summary>
        bool _ignoraVoce;
        /// <summary>
        /// When true, one row or cell stands for a piece, with its PieceMolt printed as the count.
        /// When false, each PieceMolt unit gets its own row or cell. Piece totals come out the same
        /// either way.
        /// </summary>
        bool _divbyQta;
        /// <summary>
        /// Requests one page per class. It can only be true when profiles are printed by class.
        /// </summary>
        bool _differentPages;
        /// <summary>
        /// Recomputed by RenderByClassInfo for each class. When true, the callers put a page break
        /// before that class's info box.
        /// </summary>
        bool _pgBroken;
        /// <summary>
        /// Compact horizontal layout, allowed only for the optimized types. It fixes the table at
        /// nine columns.
        /// </summary>
        bool _isHorizontalMode;
        FppFileManagerClass _myFileManag;

        /// <summary>
        /// Body height of the page template: the first-page height or the default height, depending
        /// on RendererCutList.CurrentRepPageNumber at construction time.
        /// </summary>
        int defaultTempHeight;

        /// <summary>
        /// Config page key chosen in the constructor. It stays empty for a print type the
        /// constructor switch does not list, and every ConfigRead call then gets the empty key.
        /// </summary>
        string _sp_printPage = "";

        /// <summary>
        /// False means a single-item report. Pieces are restricted to the first job item, a total
        /// weight box replaces the legend, config row and title, and the per-unit options apply.
        /// </summary>
        bool _header = true;

        /// <summary>
        /// Set by UpdateReportTitle, which runs only when something was printed and _header is
        /// true. Otherwise it keeps its empty initial value.
        /// </summary>
        public string TitleMessage = "";

        /// <summary>
        /// Starts true and turns false the first time a profile table yields a nonzero piece count.
        /// Once false it never goes back, because each update keeps true only while it is already
        /// true.
        /// </summary>
        bool _isPageEmpty = true;

        /// <summary>
        /// Default sort keys. The constructor replaces the first and third key on every path, and
        /// the second only when sorting by utilization.
        /// </summary>
        ItemDataOrderType _firstOrder = ItemDataOrderType.PROFILE_NAME;
        ItemDataOrderType _secondOrder = ItemDataOrderType.PROFILE_USAGE;
        ItemDataOrderType _thirdOrder = ItemDataOrderType.LENGTH_INCREASING;

        /// <summary>
        /// Chooses among the three list kinds. Nearly every branch in the class tests it, and it is
        /// fixed by the constructor.
        /// </summary>
        private FPReaderType _printType = FPReaderType.FPS_OPT_LIST;

        /// <summary>
        /// Lets the caller tell whether any piece was emitted, for example to leave out a report
        /// that printed nothing.
        /// </summary>
        public bool IsPageEmpty
        {
            get { return _isPageEmpty; }
        }

        /// <summary>
        /// Builds an empty table: no options are read, no rows are created, and nothing is added to
        /// a document.
        /// </summary>
        public RenderCuttingList()
        {
        }

        /// <summary>
        /// All rendering happens here, so the table is complete and already in doc.Body when the
        /// constructor returns. base(1, 7) gives one row and seven columns; Cols.Count is replaced
        /// below from config or by the horizontal mode.
        /// </summary>
        public RenderCuttingList(FppFileManagerClass myFileManag, C1.C1Preview.C1PrintDocument doc, List<DorraLor.FpReport.DataSources.JobItemInfo> jobItems,
            MainMenuExp mainMenuExp, FPReaderType printType, bool voceEnable, bool header = true)
            : base(1, 7)
        {
            _header = header;
            _mainMenuExp = mainMenuExp;
            _jobItems = jobItems;

            // The MySql connection string replaces the default one only when the configured DbType
            // equals the MySql enum value.
            string connectionString = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                connectionString = FPPDbConnIni.FPProMySql.ConnectionString;

            // The query handler must be initialised before GetAllPrintableClass is called on the
            // next line.
            QueryHandler.InitQueryHandler(connectionString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
            _printableClass = QueryHandler.GetAllPrintableClass();

            _printType = printType;

            _myFileManag = myFileManag;

            // Print types other than the three listed leave _sp_printPage empty and every option
            // at its field default.
            switch (printType)
            {
                case FPReaderType.FPS_LIST:
                    _sp_printPage = __sp_printPageUno;
                    // IsChecked is a nullable bool, and .Value throws InvalidOperationException if
                    // a control's state is null. The same holds for every UI read below.
                    _sp_PrintProfileByClass = _mainMenuExp.chkPrintProfilesByClass.IsChecked.Value;
                    // The separate-page checkbox counts only when by-class printing is on.
                    // Otherwise _differentPages stays false and no class page breaks are
                    // requested.
                    _differentPages = _sp_PrintProfileByClass && _mainMenuExp.chkPrintInSeparetePage.IsChecked.Value;

                    _sp_AccountByClass = _mainMenuExp.chkAccountByClass.IsChecked.Value;
                    // This flag is read from config for the table section. It decides whether the
                    // QT column header is shown and whether AddCurrConfigInfo appends the QT note.
                    _sp_QtTroncatrice = ConfigRead.IsQTHiddenCUTL(_sp_printPage, __sp_sectionTable);
                    _sp_SortAscending = _mainMenuExp.rdbSortAscending.IsChecked.Value;
                    _sp_SortByUtilization = _mainMenuExp.rdbSortByUilization.IsChecked.Value;
                    _sp_SortByCode = _mainMenuExp.rdbSortByCode.IsChecked.Value;
                    _ignoraVoce = _mainMenuExp.chkIgnoreItem_uno.IsChecked.Value;
                    break;
                case FPReaderType.FPS_OPT_LIST:
                case FPReaderType.FPS_OPT_LIST_ARC:
                    // The arc type is given the optimized key and then the arc key. Both constants
                    // hold the same text.
                    _sp_printPage = __sp_printPageOpt;
                    if (printType == FPReaderType.FPS_OPT_LIST_ARC)
                        _sp_printPage = __sp_printPageOptArc;

                    _sp_PrintProfileByClass = _mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value;
                    _differentPages = _sp_PrintProfileByClass && _mainMenuExp.chkPrintInSeparetePageOpt.IsChecked.Value;

                    _sp_AccountByClass = _mainMenuExp.chkAccountByClassOpt.IsChecked.Value;
                    _sp_QtTroncatrice = ConfigRead.IsQTHiddenCUTL(_sp_printPage, __sp_sectionTable);
                    _sp_SortAscending = _mainMenuExp.rdbSortAscendingOpt.IsChecked.Value;
                    _sp_SortByUtilization = _mainMenuExp.rdbSortByUilizationOpt.IsChecked.Value;
                    // Optimized lists are always ordered by code here. The utilization radio only
                    // changes the second sort key further down.
                    _sp_SortByCode = true;
                    _ignoraVoce = _mainMenuExp.chkIgnoreItem_opt.IsChecked.Value;
                    // _divbyQta is read from the UI only for optimized lists. For FPS_LIST nothing
                    // sets it, so it stays false and every unoptimized row counts plain quantity.
                    _divbyQta = _mainMenuExp.chkPrintProfilesDivQta.IsChecked.Value;
                    break;
            }

            // This config is read only for its column count, which is used when the layout is not
            // horizontal.
            TableDrawCUTL tabDraw = ConfigRead.ReadTabDataCUTL(_sp_printPage, __sp_sectionTable);
            if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                // Only the optimized types may use the horizontal layout, and their page config
                // decides it. FPS_LIST always gets the vertical one.
                _isHorizontalMode = ConfigRead.GetCutHorizontalMode(_sp_printPage);
            }
            else
            {
                _isHorizontalMode = false;
            }

            if (_isHorizontalMode)
            {
                // Nine columns hold three pieces per row at three columns each. currCols takes 0,
                // 3 and 6, and reaching 9 wraps to a new pair of rows.
                Cols.Count = 9;
            }
            else
            {
                Cols.Count = tabDraw.tabColCount;
            }

            // && binds tighter than ||, so this applies to either optimized type with _ignoraVoce
            // set. Merged optimized pieces are then always printed one row per piece, with
            // PieceMolt as the count.
            if (_printType == FPReaderType.FPS_OPT_LIST && _ignoraVoce || _printType == FPReaderType.FPS_OPT_LIST_ARC && _ignoraVoce)
                _divbyQta = true;

            // Runs after _divbyQta was decided. When voceEnable is false, _divbyQta keeps the true
            // value a checked ignore-item box forced on it, even though _ignoraVoce ends false.
            if (!voceEnable)
                _ignoraVoce = voceEnable;

            // The page options section supplies the regular font size and line drawing width that
            // every later method uses.
            DrawPageOptions drawPageOptions = ConfigRead.ReadPageDrawOpt(_sp_printPage, "PAGEOPTIONS");
            _currentRegularFontSize = drawPageOptions.pageFontSize;
            _currentRegularLineWidth = drawPageOptions.pageLineDrawWidth;

            // White grid lines are the table default. Individual cells set their own borders from
            // tabShowGrid as they are written.
            Style.GridLines.All = RepStyle.GridWhiteLineSep;

            // Auto row sizing lets rows that hold nested tables or RenderProfile drawings grow to
            // their content.
            Width = FppUtility.RepWidth;
            RowSizingMode = TableSizingModeEnum.Auto;
            Style.Padding.Top = 1;

            // The _firstOrder set here does not depend on the item, and the branches below assign
            // _firstOrder again on every path. For optimized types the loop stops after the first
            // item.
            foreach (DorraLor.FpReport.DataSources.JobItemInfo item in _jobItems)
            {
                if (_sp_PrintProfileByClass)
                    _firstOrder = ItemDataOrderType.GROUP_LABEL;
                else
                    _firstOrder = ItemDataOrderType.BAR_ID;

                if (_ignoraVoce)
                {
                    if (_printType == FPReaderType.FPS_OPT_LIST)
                        break;
                    if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                        break;
                }

                if (_printType == FPReaderType.FPS_OPT_LIST)
                    break;
                if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                    break;
            }

            // The sort direction picks the length key, ascending or descending. Grouping by class
            // picks whether the first key is the group label or the profile name.
            if (_sp_SortAscending)
            {
                if (_sp_PrintProfileByClass)
                {
                    _firstOrder = ItemDataOrderType.GROUP_LABEL;
                    _thirdOrder = ItemDataOrderType.LENGTH_INCREASING;
                }
                else
                {
                    _firstOrder = ItemDataOrderType.PROFILE_NAME;
                    _thirdOrder = ItemDataOrderType.LENGTH_INCREASING;
                }
            }
            else
            {
                if (_sp_PrintProfileByClass)
                {
                    _firstOrder = ItemDataOrderType.GROUP_LABEL;
                    _thirdOrder = ItemDataOrderType.LENGTH_DECREASING;
                }
                else
                {
                    _firstOrder = ItemDataOrderType.PROFILE_NAME;
                    _thirdOrder = ItemDataOrderType.LENGTH_DECREASING;
                }
            }

            // Without utilization sorting, the second key keeps its default, PROFILE_USAGE.
            if (_sp_SortByUtilization)
            {
                _secondOrder = ItemDataOrderType.PROFILE_USE_OPTA;
            }

            // The template body height differs between the first page and later pages. The static
            // page counter at construction time picks which one is stored.
            if (RendererCutList.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(doc).BodyHeightFirstPage;
            else
                defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;

            if (_printType == FPReaderType.FPS_LIST)
            {
                // The unoptimized ordering gets CurrentJob.LabelList when _header is false and an
                // empty string otherwise. Both calls also pass the value index used for the length
                // column.
                if (!header) _myFileManag.OrderLSTAPieceItems(_firstOrder, _secondOrder, _thirdOrder, _mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList), _printType, CurrentJob.LabelList);
                else _myFileManag.OrderLSTAPieceItems(_firstOrder, _secondOrder, _thirdOrder, _mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList), _printType, "");
            }
            else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                //Si procede con l'ordinamento solo delle barre che verranno stampate
                if (_sp_PrintProfileByClass)
                {
                    // The optimized ordering picks its own first key: the group label when
                    // printing by class, the profile name when the series-code radio is set, and
                    // otherwise the bar id, so pieces of one bar stay together.
                    _myFileManag.OrderOPTAPieceItems(ItemDataOrderType.GROUP_LABEL, _secondOrder, _thirdOrder, _mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList), _printType);
                }
                else if (_mainMenuExp.rdbSortOptSerieCode.IsChecked.Value == true)
                {
                    _myFileManag.OrderOPTAPieceItems(ItemDataOrderType.PROFILE_NAME, _secondOrder, _thirdOrder, _mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList), _printType);
                }
                else
                {
                    _myFileManag.OrderOPTAPieceItems(ItemDataOrderType.BAR_ID, _secondOrder, _thirdOrder, _mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList), _printType);
                }
            }

            // Shared row cursor. Every render method takes it by ref, inserts rows at it and moves
            // it forward, so call order decides row order.
            int currRows = 0;

            if (_sp_PrintProfileByClass)
            {
                // By-class printing keeps its own totals per class and never adds the class-weight
                // summary table.
                RenderByClass(doc, ref currRows);
            }
            else
            {
                Render(ref currRows);
                // The weight summary by class is added only on the unclassed path, after the
                // profile tables and the footer.
                if (_sp_AccountByClass)
                    RenderResocontoTable(ref currRows);
            }

            // The table is added last, once all rows and nested objects exist.
            doc.Body.Children.Add(this);
        }

        /// <summary>
        /// Builds the one-row box printed above each optimized bar. Each configured column gets a
        /// translated label, and for bar length, bar count and residue a value goes in the column
        /// right after the label, so ch.col + 1 must lie inside the configured column count. The
        /// currRow argument is not changed.
        /// </summary>
        public RenderTable GetTabHeaderOptCutList(FPProItemData barrafirst, int currentRegularFontSize, ref int currRow)
        {
            List<ColumnDetailBase> listheader = ConfigRead.ReadColDataCUTL(_sp_printPage, __sp_sectionHeader);
            TableDrawBase tabDraw = ConfigRead.ReadTabDataBase(_sp_printPage, __sp_sectionHeader);

            bool useMinutes = true;
            // Together the two tests mean Residue >= ReusableScrap, which prints the residue
            // plain. Only a residue strictly below ReusableScrap gets the asterisk: Residue 120
            // with ReusableScrap 300 prints the formatted 120 followed by "*".
            if ((barrafirst.Residue == barrafirst.ReusableScrap) ||
                ((barrafirst.Residue > barrafirst.ReusableScrap)))
            {
                useMinutes = false;
            }
            else
            {
                useMinutes = true;
            }

            RenderTable tabHeader = new RenderTable(1, tabDraw.tabColCount);

            foreach (ColumnDetailBase ch in listheader)
            {
                // The label text comes from the translation table keyed by the configured title.
                // The switch below matches the untranslated title, so config titles must be the
                // keys themselves.
                if (ch.isBold)
                    RepStyle.SetBoldCellStyle(tabHeader.Cells[0, ch.col], FppTranslatorMsg.GetValue(ch.title, ""), false, AlignHorzEnum.Left, currentRegularFontSize, true);
                else
                    RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col], FppTranslatorMsg.GetValue(ch.title, ""), false, true, currentRegularFontSize);

                switch (ch.title)
                {
                    case "LUNGH_BARRA":
                        RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col + 1], MeasurementUnits.FormatDistance(barrafirst.length, true, false, 1, 3, false, false), false, true, currentRegularFontSize);
                        break;
                    case "NUMERO_BARRE_2":
                        //Se usiamo i multibarre modifichiamo lay out di stampa in modo evidenziale
                        if (barrafirst.MultiBar > 1)
                        {
                            RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col + 1], (barrafirst.quantity / barrafirst.MultiBar).ToString() + " X " + barrafirst.MultiBar.ToString(), false, true, currentRegularFontSize);
                        }
                        else
                        {
                            RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col + 1], barrafirst.quantity.ToString(), false, true, currentRegularFontSize);
                        }
                        break;
                    // The residue is rounded to one decimal before formatting. The asterisk is the
                    // only difference between the two branches.
                    case "RESIDUO_DLG_QUOTEMNTTRV":
                        if (useMinutes)
                        {
                            RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col + 1], MeasurementUnits.FormatDistance(Math.Round(barrafirst.Residue, 1), true, false, 1, 3, false, false) + "*", false, true, currentRegularFontSize);
                        }
                        else
                        {
                            RepStyle.SetCellStyle(tabHeader.Cells[0, ch.col + 1], MeasurementUnits.FormatDistance(Math.Round(barrafirst.Residue, 1), true, false, 1, 3, false, false), false, true, currentRegularFontSize);
                        }
                        break;
                }
            }
            return tabHeader;
        }

        /// <summary>
        /// Writes the whole block of one optimized profile, for each bar a header box and then its
        /// pieces. dictBarData maps a bar id string to that bar's pieces. totLength gains each
        /// printed bar's length times quantity, and totPieces gains the row writers' piece counts.
        /// partialTotPieces is reset and then sums quantities, totalTabHeight is set to 0, and
        /// totWeight is not written, since the row writers get local accumulators.
        /// </summary>
        public void GetTabHeaderCutListByProfOPTA(Dictionary<string, List<FPProItemData>> dictBarData, ref bool setBackColor,
            ref double totWeight, ref int totLength, ref int totPieces, ref int totalTabHeight, ref int partialTotPieces, ref int currRows, ref int partBarNum)
        {
            // The vertical layout uses the full column list of the table section; the horizontal
            // one uses the compact list of its own section.
            List<ColumnDetailBase> listHeader = ConfigRead.ReadColDataCUTL(_sp_printPage, __sp_sectionTable);
            List<ColumnDetailBase_Compact> listHeaCompac = ConfigRead.ReadColDataMinimal(_sp_printPage, __sp_sectionTableHorizontal);

            TableDrawCUTL tabDraw = ConfigRead.ReadTabDataCUTL(_sp_printPage, __sp_sectionTable);

            // SplitIfLarge is set for the block. Each row writer then switches vertical splitting
            // to SplitIfNeeded when it runs.
            SplitVertBehavior = SplitBehaviorEnum.SplitIfLarge;
            RowsSplitBehavior = SplitBehaviorEnum.SplitIfLarge;

            totalTabHeight = 0;
            partialTotPieces = 0;
            int currentRegularFontSize = _currentRegularFontSize;

            // Grows the row count and inserts at the cursor without moving it, so the first bar's
            // rows start at the current position.
            Rows.Count = Rows.Count + 1;
            Rows.Insert(currRows);

            // With _ignoraVoce the bars are rebuilt in three passes: like pieces are merged inside
            // each bar, bars with identical cuts are merged, then the first profile group is kept
            // and split by bar. Otherwise the bars are printed as the dictionary gives them.
            if (_ignoraVoce)
            {
                Dictionary<string, List<FPProItemData>> tmpDictBarData = new Dictionary<string, List<FPProItemData>>();
                List<FPProItemData> tmpListBarData = new List<FPProItemData>();
                List<FPProItemData> allData = new List<FPProItemData>();
                List<FPProItemData> groupedBarData = new List<FPProItemData>();
                List<string> idBarra = new List<string>();

                //Raggruppiamo prima per profilo eliminando la voce
                foreach (var item in dictBarData)
                {
                    // Per-bar pass. Pieces of one bar with equal series and code and Values[3],
                    // [4] and [5] within 0.01 become one entry whose PieceMolt is the sum and
                    // whose quantity is the last piece's. tmpListBarData is renewed for each bar,
                    // so nothing merges across bars.
                    tmpListBarData = new List<FPProItemData>();
                    List<FPProItemData> listBarData = new List<FPProItemData>();
                    foreach (var item2 in item.Value)
                    {
                        // Pieces are rebuilt with the FPProItemData constructor before merging,
                        // and the merge then writes PieceMolt on these rebuilt objects.
                        listBarData.Add(new FPProItemData(item2));
                    }
                    foreach (FPProItemData barretta in listBarData)
                    {
                        FPProItemData single = new FPProItemData();
                        // Example: two pieces of one bar with equal series, code and Values[3..5],
                        // PieceMolt 1 each, end as a single entry with PieceMolt 2.
                        single = tmpListBarData.Find(x => x.series == barretta.series && x.code == barretta.code &&
                            MathUtility.Equal(x.Values[3], barretta.Values[3], 0.01) &&
                            MathUtility.Equal(x.Values[4], barretta.Values[4], 0.01) &&
                            MathUtility.Equal(x.Values[5], barretta.Values[5], 0.01));

                        if (single == null)
                        {
                            tmpListBarData.Add(barretta);
                            // Adding barretta, taking it back as Last, removing it and re-adding
                            // it with its own quantity and PieceMolt leaves barretta appended once
                            // with its values unchanged.
                            FPProItemData addedPiece = tmpListBarData.Last();
                            tmpListBarData.Remove(addedPiece);
                            addedPiece.quantity = barretta.quantity;
                            addedPiece.PieceMolt = barretta.PieceMolt;
                            tmpListBarData.Add(addedPiece);
                        }
                        else
                        {
                            // The matched entry moves to the end of the list. Its quantity is
                            // overwritten by the newer piece's, while PieceMolt is summed.
                            tmpListBarData.Remove(single);
                            single.quantity = barretta.quantity;
                            single.PieceMolt = single.PieceMolt + barretta.PieceMolt;
                            tmpListBarData.Add(single);
                        }
                    }
                    allData.AddRange(tmpListBarData); 
                }

                //Cerchiamo barre con lo stesso numero di pezzi di taglio e le raggruppiamo
                foreach (var itembar in allData.GroupBy(lsal => lsal.BarId))
                {
                    // Second pass over the merged pieces, one bar at a time. respond ends as 1
                    // when the bar was folded into an earlier identical bar, and barnum names that
                    // earlier bar.
                    int respond = 0;
                    int barnum = 1;

                    //Primo caso
                    if (groupedBarData.Count == 0)
                    {
                        // The first bar seeds groupedBarData and is recorded in idBarra, so the
                        // scan below does not compare it with itself.
                        groupedBarData.AddRange(itembar);
                        idBarra.Add(itembar.First().BarId.ToString() + "-");
                        respond = 1;
                    }

                    //Caso generico
                    //Dividiamo le barre in base al profilo
                    foreach (var barbyselprof in groupedBarData.GroupBy(lsal => lsal.BarId))
                    {
                        // idBarra holds each handled bar id with "-" appended. A bar already
                        // listed is never compared again.
                        if (!idBarra.Contains(itembar.First().BarId.ToString() + "-"))
                        {
                            // Two bars can only match when they hold the same number of pieces.
                            if (itembar.Count() == barbyselprof.Count())
                            {
                                // Both bars are sorted by their length value rounded to two
                                // decimals, so pieces are paired by length order rather than by
                                // list position.
                                List<FPProItemData> bar1_order_by_value = itembar.OrderBy(x => Math.Round(x.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2)).ToList();
                                List<FPProItemData> bar2_order_by_value = barbyselprof.OrderBy(x => Math.Round(x.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2)).ToList();

                                for (int i = 0; i <= (bar1_order_by_value.Count() - 1); i++)
                                {
                                    // Every pair must agree on series, code and PieceMolt exactly
                                    // and on Values[3..5] within 0.01. The first mismatch stops
                                    // the comparison with respond 0.
                                    if ((bar2_order_by_value.ElementAt(i).series == bar1_order_by_value.ElementAt(i).series) &&
                                    (bar2_order_by_value.ElementAt(i).code == bar1_order_by_value.ElementAt(i).code) &&
                                    (bar2_order_by_value.ElementAt(i).PieceMolt == bar1_order_by_value.ElementAt(i).PieceMolt) &&
                                    (MathUtility.Equal(bar2_order_by_value.ElementAt(i).Values[3], bar1_order_by_value.ElementAt(i).Values[3], 0.01) &&
                                    MathUtility.Equal(bar2_order_by_value.ElementAt(i).Values[4], bar1_order_by_value.ElementAt(i).Values[4], 0.01) &&
                                    MathUtility.Equal(bar2_order_by_value.ElementAt(i).Values[5], bar1_order_by_value.ElementAt(i).Values[5], 0.01)))
                                    {
                                        respond = 1;
                                        // All pieces of one grouped bar share its BarId, so barnum
                                        // ends as the earlier bar's id.
                                        barnum = bar2_order_by_value.ElementAt(i).BarId;
                                    }
                                    else
                                    {
                                        respond = 0;
                                        break;
                                    }
                                }

                                if (respond == 1)
                                {
                                    // Example: bars 1 and 2 each hold pieces of 500 and 700 with
                                    // quantity 1. Bar 2 matches, so each piece of bar 1 is
                                    // replaced by a copy with quantity 2, and bar 2 is not added.
                                    foreach (var pezzo in groupedBarData.FindAll(x => x.BarId == barnum))
                                    {
                                        if (pezzo != null)
                                        {
                                            FPProItemData pezzotmp = new FPProItemData(pezzo);
                                            groupedBarData.Remove(pezzo);
                                            pezzotmp.BarId = barnum;
                                            // The new bar's first piece quantity is added to every
                                            // piece of the earlier bar, so that bar now counts how
                                            // many identical bars it stands for.
                                            pezzotmp.quantity = pezzotmp.quantity + itembar.ElementAt(0).quantity;
                                            groupedBarData.Add(pezzotmp);
                                        }
                                    }
                                    // Leaves the scan as soon as one earlier bar has absorbed this
                                    // one, so a bar is merged at most once.
                                    break;
                                }
                            }
                        }
                    }
                    // A bar that matched no earlier bar is kept as a separate bar in
                    // groupedBarData.
                    if (respond == 0)
                        groupedBarData.AddRange(itembar);

                    // Marks the bar as handled whether it was merged or kept.
                    idBarra.Add(itembar.First().BarId.ToString() + "-");

                }

                // Only pieces not excluded from driver export are kept. They are split by series,
                // code and both treatments, and only the first such profile group (Take(1))
                // is then split by bar. An empty sequence here yields no bars.
                foreach (var item1 in groupedBarData.Where(x => x.ExcludeFromDriverExport == 0).GroupBy(it => it.series + it.code + it.externalTreatment.name + it.externalTreatment.color + it.internalTreatment.name + it.internalTreatment.color).Take(1).SelectMany(g => g).GroupBy(x => x.BarId))
                {
                    // Keys are bar ids produced by GroupBy, so each key is added once and Add
                    // never meets a duplicate.
                    tmpDictBarData.Add(item1.ElementAt(0).BarId.ToString(), item1.ToList());
                }

                // Each value holds one bar's pieces. A bar whose first piece has
                // ExcludeFromDriverExport equal to 1 is skipped entirely.
                foreach (var item in tmpDictBarData.Values)
                {
                    if (item.First().ExcludeFromDriverExport != 1)
                    {
                        if (_isHorizontalMode)
                        {
                            // Within this branch _ignoraVoce is already true, so mapbar becomes
                            // the piece with the largest quantity. OrderByDescending is stable, so
                            // the earliest of equal pieces wins.
                            FPProItemData mapbar = item.First();
                            if (_ignoraVoce)
                            {
                                IEnumerable<FPProItemData> byQuantity = item.OrderByDescending(x => x.quantity);
                                if (byQuantity.Count() > 0)
                                {
                                    mapbar = byQuantity.ElementAt(0);
                                }
                            }

                            // A thin spacer row of height 2 separates this bar from whatever was
                            // written before, whenever the cursor is past row 0.
                            if (currRows > 0 && item.Count() > 0)
                            {
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                Rows[currRows].Height = 2;
                                currRows += 1;
                            }

                            if (item.Count() > 0)
                            {
                                // The cast applies to length only: length 6500.7 with quantity 3
                                // adds 6500 × 3 = 19500.
                                totLength = totLength + (int)mapbar.length * mapbar.quantity;
                                //Aggiungiamo tre righe siamo sotto ambiente orizzontale
                                Rows.Count = Rows.Count + 1;
                                // Pre-increment: the header goes one row below the current cursor,
                                // leaving the row at the old cursor empty.
                                Rows.Insert(++currRows);

                                RenderTable tabHeader = GetTabHeaderOptCutList(item.First(), currentRegularFontSize, ref currRows);
                                // The header box sits in column 1 and spans seven of the nine
                                // columns, leaving the two outer columns empty.
                                Cells[currRows, 1].RenderObject = tabHeader;
                                Cells[currRows, 1].SpanCols = Cols.Count - 2;
                                currRows += 1;

                                Rows.Insert(currRows);

                                // currCols is the left column of the next piece cell. newRow asks
                                // the row writer to open a new pair of rows.
                                int currCols = 0;
                                bool newRow = true;
                                int count = 0;
                                bool firstPiece = false;
                                bool lastpiece = false;

                                foreach (FPProItemData profitem in item)
                                {
                                    // Local accumulators: the row writer adds the piece length to
                                    // totTPieces through its totLength parameter and the weight to
                                    // totWeightTemp, and both are dropped after each piece.
                                    int totTPieces = 0;
                                    double totWeightTemp = 0;

                                    // firstPiece and lastpiece refer to positions in the bar's
                                    // piece list. The row writer uses them to draw the left and
                                    // right edges of the frame around the bar.
                                    if (count == 0)
                                    {
                                        firstPiece = true;
                                    }
                                    else
                                    {
                                        firstPiece = false;
                                    }

                                    if (count == (item.Count() - 1))
                                    {
                                        lastpiece = true;
                                    }
                                    else
                                    {
                                        lastpiece = false;
                                    }

                                    if (!_divbyQta)
                                    {
                                        // Example: PieceMolt 3 with quantity 2 gives three cells,
                                        // each showing "x 1", and partialTotPieces grows by 2 per
                                        // cell, 6 in total.
                                        for (int pieceCounter = 1; pieceCounter <= profitem.PieceMolt; ++pieceCounter)
                                        {
                                            // Wraps after the third cell: currCols 6 plus 3 gives
                                            // 9, which is at least 8, so the next cell starts a
                                            // fresh pair of rows at column 0.
                                            if (currCols >= 8 || currCols == 0)
                                            {
                                                currCols = 0;
                                                newRow = true;
                                            }

                                            GetTabDataCutListByProfHORIZ(listHeaCompac, tabDraw, profitem, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, currCols, ref partBarNum, newRow, firstPiece, lastpiece);
                                            currCols = currCols + 3;
                                            newRow = false;
                                            partialTotPieces = partialTotPieces + profitem.quantity;
                                        }
                                    }
                                    else
                                    {
                                        if (currCols >= 8 || currCols == 0)
                                        {
                                            currCols = 0;
                                            newRow = true;
                                        }
                                        GetTabDataCutListByProfHORIZ(listHeaCompac, tabDraw, profitem, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, currCols, ref partBarNum, newRow, firstPiece, lastpiece);
                                        currCols = currCols + 3;
                                        newRow = false;
                                        // With _divbyQta one cell stands for the whole PieceMolt,
                                        // so the count grows by quantity × PieceMolt at once: 2
                                        // and 3 give 6, as in the other branch.
                                        partialTotPieces = partialTotPieces + (profitem.quantity * profitem.PieceMolt);
                                    }
                                    
                                    ++count;
                                }
                                // Moves the cursor past the last pair of piece rows of this bar.
                                currRows += 1;
                            }
                        }
                        else
                        {
                            ////////////////////////////////////
                            ///  ambiente non orizzontale
                            ////////////////////////////////////

                            Rows.Insert(currRows);
                            // A row is inserted at the cursor and the cursor moves past it. A
                            // second spacer row follows when past row 0, and the bar header goes
                            // one row further down.
                            currRows += 1;
                            // Chosen as in the horizontal branch; only its length and quantity are
                            // read, to add to totLength.
                            FPProItemData mapbar = item.First();
                            if (_ignoraVoce)
                            {
                                IEnumerable<FPProItemData> byQuantity = item.OrderByDescending(x => x.quantity);
                                if (byQuantity.Count() > 0)
                                {
                                    mapbar = byQuantity.ElementAt(0);
                                }
                            }

                            if (currRows > 0 && item.Count() > 0)
                            {
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                currRows += 1;
                            }

                            if (item.Count() > 0)
                            {
                                // Same total as the horizontal branch: the bar length cast to int,
                                // times the bar quantity.
                                totLength = totLength + (int)mapbar.length * mapbar.quantity;
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);

                                RenderTable tabHeader = GetTabHeaderOptCutList(item.First(), currentRegularFontSize, ref currRows);
                                // In the vertical layout the header box starts at column 0 and
                                // spans every column.
                                Cells[currRows, 0].RenderObject = tabHeader;
                                Cells[currRows, 0].SpanCols = Cols.Count;
                                currRows += 1;

                                Rows.Insert(currRows);

                                //Si disegna l'header della tabella
                                foreach (ColumnDetailBase ch in listHeader)
                                {
                                    // Builds the column-title row. Each configured column gets a
                                    // translated bold title when visible, with its border taken
                                    // from tabShowGrid and its span from config.
                                    string header = "";
                                    bool visible = true;

                                    switch (ch.title)
                                    {
                                        case "PEZZO":
                                            // The piece column title is the translated text
                                            // followed by " ID ". Its span is set even when the
                                            // column is hidden.
                                            header = FppTranslatorMsg.GetValue("PEZZO", "") + " ID ";
                                            visible = ch.isVisible;
                                            Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                            break;
                                        case "NUMERO_3":
                                            header = FppTranslatorMsg.GetValue("NUMERO_3", "");
                                            visible = ch.isVisible;
                                            break;
                                        case "MISURA":
                                            // Substring(1) drops the first character of the
                                            // translation, so the translation needs at least one
                                            // character. The distance unit follows in brackets.
                                            header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("MISURA", "").Substring(1), MeasurementUnits.CurrentDistanceUnit(true));
                                            visible = ch.isVisible;
                                            break;
                                        case "QT":
                                            header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("QT", ""), MeasurementUnits.CurrentDistanceUnit(true));
                                            // QT is shown only when both the configured column and
                                            // the config flag allow it.
                                            visible = ch.isVisible && _sp_QtTroncatrice;
                                            break;
                                        case "ANGOLO":
                                            // The angle column skips the common styling. It holds
                                            // a nested two-cell table with left and right angle
                                            // labels, the right one right-aligned, and draws its
                                            // own border.
                                            visible = false;
                                            RenderTable tableAngTmp = new RenderTable(1, 2);
                                            tableAngTmp.CellStyle.Borders.All = null;
                                            RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 0], FppTranslatorMsg.GetValue("ANGOLO_SX", "").Trim(), false, currentRegularFontSize, 0.5);
                                            RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 1], FppTranslatorMsg.GetValue("ANGOLO_DX", "").Trim(), false, currentRegularFontSize, 0.5);
                                            tableAngTmp.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                                            Cells[currRows, ch.col].RenderObject = tableAngTmp;
                                            Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                            if (tabDraw.tabShowGrid)
                                                Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                                            else
                                                Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;
                                            break;
                                        case "VOCE_2":
                                            // Drops the last character of the translation, so the
                                            // translation needs at least one. This title is shown
                                            // whatever ch.isVisible says; the data cell still
                                            // follows ch.isVisible.
                                            header = FppTranslatorMsg.GetValue("VOCE_2", "").Substring(0, FppTranslatorMsg.GetValue("VOCE_2", "").Length - 1);
                                            break;
                                        case "PESO":
                                            // The mass unit follows in brackets with no space
                                            // before them, unlike the MISURA and QT titles.
                                            header = string.Format("{0}({1})", FppTranslatorMsg.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit);
                                            visible = ch.isVisible;
                                            break;
                                        case "ID_CODICE_MAGAZZINO":
                                            header = FppTranslatorMsg.GetValue("ID_CODICE_MAGAZZINO", "");
                                            visible = ch.isVisible;
                                            break;
                                    }
                                    if (visible)
                                    {
                                        RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], header, false, currentRegularFontSize, 0.5);
                                        if (tabDraw.tabShowGrid)
                                            Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                                        else
                                            Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;
                                        Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                    }
                                }
                                // Data rows start directly under the title row.
                                currRows += 1;

                                //Si scrivono tutti gli elementi della tabella
                                foreach (FPProItemData profitem in item)
                                {
                                    // As in the horizontal branch, these accumulators are per
                                    // piece and discarded. The block totals arrive through
                                    // totPieces and partialTotPieces.
                                    int totTPieces = 0;
                                    double totWeightTemp = 0;
                                    if (!_divbyQta)
                                    {
                                        // Without _divbyQta each PieceMolt unit gets its own row
                                        // showing count 1, and each row adds the piece quantity to
                                        // the partial total.
                                        for (int pieceCounter = 1; pieceCounter <= profitem.PieceMolt; ++pieceCounter)
                                        {
                                            GetTabDataCutListByProf(listHeader, tabDraw, profitem, ref setBackColor, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, ref partBarNum); 
                                            partialTotPieces = partialTotPieces + profitem.quantity;
                                        }
                                    }
                                    else
                                    {
                                        GetTabDataCutListByProf(listHeader, tabDraw, profitem, ref setBackColor, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, ref partBarNum);
                                        partialTotPieces = partialTotPieces + (profitem.quantity * profitem.PieceMolt);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Path without _ignoraVoce: bars are printed in dictionary order, exactly as the
                // file manager grouped them, with the same horizontal and vertical layouts as the
                // merged path.
                foreach (var item in dictBarData.Values)
                {
                    // A bar is skipped when its first piece has ExcludeFromDriverExport equal to
                    // 1; any other value prints it.
                    if (item.First().ExcludeFromDriverExport != 1)
                    {
                        if (_isHorizontalMode)
                        {
                            //Si prende la barra interessata a livello di stampa
                            FPProItemData mapbar = item.First();
                            // In this branch _ignoraVoce is false, so mapbar is always the bar's
                            // first piece.
                            if (_ignoraVoce)
                            {
                                IEnumerable<FPProItemData> byQuantity = item.OrderByDescending(x => x.quantity);
                                if (byQuantity.Count() > 0)
                                {
                                    mapbar = byQuantity.ElementAt(0);
                                }
                            }

                            // Spacer row of height 2 between bars, left out only when the cursor
                            // is at row 0.
                            if (currRows > 0 && item.Count() > 0)
                            {
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                Rows[currRows].Height = 2;
                                currRows += 1;
                            }


                            if (item.Count() > 0)
                            {
                                // Bar length truncated to int before multiplying by the bar
                                // quantity, as in the merged path.
                                totLength = totLength + (int)mapbar.length * mapbar.quantity;
                                //Aggiungiamo tre righe siamo sotto ambiente orizzontale
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);

                                // The header box reads bar length, count, MultiBar and residue
                                // from the bar's first piece.
                                RenderTable tabHeader = GetTabHeaderOptCutList(item.First(), currentRegularFontSize, ref currRows);
                                Cells[currRows, 1].RenderObject = tabHeader;
                                Cells[currRows, 1].SpanCols = Cols.Count - 2;
                                currRows += 1;

                                Rows.Insert(currRows);

                                int currCols = 0;
                                bool newRow = true;
                                int count = 0;
                                bool firstPiece = false;
                                bool lastpiece = false;

                                foreach (FPProItemData profitem in item)
                                {
                                    // Per-piece accumulators handed to the row writer and then
                                    // discarded.
                                    int totTPieces = 0;
                                    double totWeightTemp = 0;

                                    if (count == 0)
                                    {
                                        firstPiece = true;
                                    }
                                    else
                                    {
                                        firstPiece = false;
                                    }

                                    if (count == (item.Count() - 1))
                                    {
                                        lastpiece = true;
                                    }
                                    else
                                    {
                                        lastpiece = false;
                                    }

                                    if (!_divbyQta)
                                    {
                                        for (int pieceCounter = 1; pieceCounter <= profitem.PieceMolt; ++pieceCounter)
                                        {
                                            // Three cells per row: when currCols reaches 9, the
                                            // counter resets and a new pair of rows opens.
                                            if (currCols >= 8 || currCols == 0)
                                            {
                                                currCols = 0;
                                                newRow = true;
                                            }

                                            GetTabDataCutListByProfHORIZ(listHeaCompac, tabDraw, profitem, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, currCols, ref partBarNum, newRow, firstPiece, lastpiece);
                                            currCols = currCols + 3;
                                            newRow = false;
                                            partialTotPieces = partialTotPieces + profitem.quantity;
                                        }
                                    }
                                    else
                                    {
                                        // One cell per piece, adding quantity × PieceMolt to the
                                        // partial total.
                                        if (currCols >= 8 || currCols == 0)
                                        {
                                            currCols = 0;
                                            newRow = true;
                                        }
                                        GetTabDataCutListByProfHORIZ(listHeaCompac, tabDraw, profitem, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, currCols, ref partBarNum, newRow, firstPiece, lastpiece);
                                        currCols = currCols + 3;
                                        newRow = false;
                                        partialTotPieces = partialTotPieces + (profitem.quantity * profitem.PieceMolt);
                                    }

                                    ++count;
                                }
                                // Moves the cursor past the last piece row of the bar.
                                currRows += 1;
                            }
                        }
                        else
                        {
                            //////////////////////////////////////////////////
                            /// HEADER BARRA AMBIENTE NON ORIZZONTALE
                            //////////////////////////////////////////////////

                            Rows.Insert(currRows);
                            // A blank row before the bar, plus a spacer row below it when the
                            // cursor is past 0.
                            currRows += 1;
                            FPProItemData mapbar = item.First();
                            if (_ignoraVoce)
                            {
                                IEnumerable<FPProItemData> byQuantity = item.OrderByDescending(x => x.quantity);
                                if (byQuantity.Count() > 0)
                                {
                                    mapbar = byQuantity.ElementAt(0);
                                }
                            }

                            if (currRows > 0 && item.Count() > 0)
                            {
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                currRows += 1;
                            }

                            if (item.Count() > 0)
                            {
                                // Adds the same length field the bar header prints under
                                // LUNGH_BARRA, times the bar quantity. The callers turn this total
                                // into the profile weight.
                                totLength = totLength + (int)mapbar.length * mapbar.quantity;
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);

                                RenderTable tabHeader = GetTabHeaderOptCutList(item.First(), currentRegularFontSize, ref currRows);
                                // Header box across all columns in the vertical layout.
                                Cells[currRows, 0].RenderObject = tabHeader;
                                Cells[currRows, 0].SpanCols = Cols.Count;
                                currRows += 1;

                                Rows.Insert(currRows);

                                //Si disegna l'header della tabella
                                foreach (ColumnDetailBase ch in listHeader)
                                {
                                    // Same title rules as the merged branch: configured columns,
                                    // translated text, and QT gated by the config flag.
                                    string header = "";
                                    bool visible = true;

                                    switch (ch.title)
                                    {
                                        case "PEZZO":
                                            header = FppTranslatorMsg.GetValue("PEZZO", "") + " ID ";
                                            visible = ch.isVisible;
                                            Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                            break;
                                        case "NUMERO_3":
                                            header = FppTranslatorMsg.GetValue("NUMERO_3", "");
                                            visible = ch.isVisible;
                                            break;
                                        case "MISURA":
                                            header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("MISURA", "").Substring(1), MeasurementUnits.CurrentDistanceUnit(true));
                                            visible = ch.isVisible;
                                            break;
                                        case "QT":
                                            header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("QT", ""), MeasurementUnits.CurrentDistanceUnit(true));
                                            visible = ch.isVisible && _sp_QtTroncatrice;
                                            break;
                                        case "ANGOLO":
                                            visible = false;
                                            RenderTable tableAngTmp = new RenderTable(1, 2);
                                            tableAngTmp.CellStyle.Borders.All = null;
                                            RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 0], FppTranslatorMsg.GetValue("ANGOLO_SX", "").Trim(), false, currentRegularFontSize, 0.5);
                                            RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 1], FppTranslatorMsg.GetValue("ANGOLO_DX", "").Trim(), false, currentRegularFontSize, 0.5);
                                            tableAngTmp.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                                            Cells[currRows, ch.col].RenderObject = tableAngTmp;
                                            Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                            if (tabDraw.tabShowGrid)
                                                Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                                            else
                                                Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;
                                            break;
                                        case "VOCE_2":
                                            // Same character trimming as above. The title is shown
                                            // regardless of ch.isVisible.
                                            header = FppTranslatorMsg.GetValue("VOCE_2", "").Substring(0, FppTranslatorMsg.GetValue("VOCE_2", "").Length - 1);
                                            break;
                                        case "PESO":
                                            header = string.Format("{0}({1})", FppTranslatorMsg.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit);
                                            visible = ch.isVisible;
                                            break;
                                        case "ID_CODICE_MAGAZZINO":
                                            header = FppTranslatorMsg.GetValue("ID_CODICE_MAGAZZINO", "");
                                            visible = ch.isVisible;
                                            break;
                                    }
                                    if (visible)
                                    {
                                        RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], header, false, currentRegularFontSize, 0.5);
                                        if (tabDraw.tabShowGrid)
                                            Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                                        else
                                            Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;
                                        Cells[currRows, ch.col].SpanCols = ch.spanCol;
                                    }
                                }
                                // Data rows follow the title row.
                                currRows += 1;

                                //Si scrivono tutti gli elementi della tabella
                                foreach (FPProItemData profitem in item)
                                {
                                    int totTPieces = 0;
                                    double totWeightTemp = 0;
                                    // One row per PieceMolt unit, or one row carrying PieceMolt,
                                    // depending on _divbyQta.
                                    if (!_divbyQta)
                                    {
                                        for (int pieceCounter = 1; pieceCounter <= profitem.PieceMolt; ++pieceCounter)
                                        {
                                            GetTabDataCutListByProf(listHeader, tabDraw, profitem, ref setBackColor, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, ref partBarNum);
                                            partialTotPieces = partialTotPieces + profitem.quantity;
                                        }
                                    }
                                    else
                                    {
                                        GetTabDataCutListByProf(listHeader, tabDraw, profitem, ref setBackColor, ref totWeightTemp, ref totTPieces, ref totPieces, ref currRows, ref partBarNum);
                                        partialTotPieces = partialTotPieces + (profitem.quantity * profitem.PieceMolt);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one unoptimized profile table: a title row, then one row per piece of listData,
        /// with no PieceMolt expansion. Weight, length and piece counts go straight into the
        /// caller's totWeight, totLength and totPieces through the row writer. partialTotPieces is
        /// reset and sums the pieces' quantities, and totalTabHeight is set to 0.
        /// </summary>
        public void GetTabHeaderCutListByProfLSTA(List<FPProItemData> listData, ref bool setBackColor, ref double totWeight, ref int totLength, ref int totPieces, ref int totalTabHeight, ref int partialTotPieces, ref int currRows, ref int partBarNum)
        {
            List<ColumnDetailBase> listHeader = ConfigRead.ReadColDataCUTL(_sp_printPage, __sp_sectionTable);

            TableDrawCUTL tabDraw = ConfigRead.ReadTabDataCUTL(_sp_printPage, __sp_sectionTable);

            SplitVertBehavior = SplitBehaviorEnum.SplitIfLarge;
            RowsSplitBehavior = SplitBehaviorEnum.SplitIfLarge;

            totalTabHeight = 0;
            partialTotPieces = 0;
            int currentRegularFontSize = _currentRegularFontSize;

            // Inserts the title row at the cursor without moving it first.
            Rows.Count = Rows.Count + 1;
            Rows.Insert(currRows);

            // Titles follow the same rules as the optimized block, except that VOCE_2 follows
            // ch.isVisible and every column, visible or not, gets its border from tabShowGrid.
            foreach (ColumnDetailBase ch in listHeader)
            {
                string header = "";
                bool visible = true;

                switch (ch.title)
                {
                    case "PEZZO":
                        header = FppTranslatorMsg.GetValue("PEZZO", "") + " ID ";
                        visible = ch.isVisible;
                        Cells[currRows, ch.col].SpanCols = ch.spanCol;
                        break;
                    case "NUMERO_3":
                        header = FppTranslatorMsg.GetValue("NUMERO_3", "");
                        visible = ch.isVisible;
                        break;
                    case "MISURA":
                        // Drops the first character of the translated title; the distance unit
                        // follows in brackets.
                        header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("MISURA", "").Substring(1), MeasurementUnits.CurrentDistanceUnit(true));
                        visible = ch.isVisible;
                        break;
                    case "QT":
                        header = string.Format("{0} ({1})", FppTranslatorMsg.GetValue("QT", ""), MeasurementUnits.CurrentDistanceUnit(true));
                        visible = ch.isVisible && _sp_QtTroncatrice;
                        break;
                    case "ANGOLO":
                        visible = false;
                        RenderTable tableAngTmp = new RenderTable(1, 2);
                        tableAngTmp.CellStyle.Borders.All = null;
                        RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 0], FppTranslatorMsg.GetValue("ANGOLO_SX", "").Trim(), false, currentRegularFontSize, 0.5);
                        RepStyle.SetBoldCellStyle(tableAngTmp.Cells[0, 1], FppTranslatorMsg.GetValue("ANGOLO_DX", "").Trim(), false, currentRegularFontSize, 0.5);
                        tableAngTmp.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                        Cells[currRows, ch.col].RenderObject = tableAngTmp;
                        Cells[currRows, ch.col].SpanCols = ch.spanCol;
                        break;
                    case "VOCE_2":
                        // Drops the last character of the translated title, so the translation
                        // needs at least one character.
                        header = FppTranslatorMsg.GetValue("VOCE_2", "").Substring(0, FppTranslatorMsg.GetValue("VOCE_2", "").Length - 1);
                        visible = ch.isVisible;
                        break;
                    case "PESO":
                        header = string.Format("{0}({1})", FppTranslatorMsg.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit);
                        visible = ch.isVisible;
                        break;
                    case "ID_CODICE_MAGAZZINO":
                        header = FppTranslatorMsg.GetValue("ID_CODICE_MAGAZZINO", "");
                        visible = ch.isVisible;
                        break;
                }
                if (visible)
                {
                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], header, false, currentRegularFontSize, 0.5);
                }

                if (tabDraw.tabShowGrid)
                    Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                else
                    Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;
            }

            // Data rows begin below the title row.
            currRows += 1;

            foreach (FPProItemData profitem in listData)
            {
                GetTabDataCutListByProf(listHeader, tabDraw, profitem, ref setBackColor, ref totWeight, ref totLength, ref totPieces, ref currRows, ref partBarNum);
                // Adds quantity, not quantity × PieceMolt, since this list has one row per piece.
                partialTotPieces = partialTotPieces + profitem.quantity;
            }
        }

        /// <summary>
        /// Writes one vertical data row for a piece at the cursor and moves the cursor one row
        /// down. Each configured column is filled according to its title, and weight, length and
        /// piece counts are added to the by-ref totals. barPartNum is neither read nor written.
        /// </summary>
        void GetTabDataCutListByProf(List<ColumnDetailBase> listheader, TableDrawCUTL tabDraw, FPProItemData itemData, 
            ref bool setBackColor, ref double totWeight, ref int totLength, ref int totPieces, ref int currRows, ref int barPartNum)
        {
            // Inserts at the cursor, so a row the caller reserved above it keeps its place.
            Rows.Insert(currRows);

            SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            // With alternate colouring the flag flips on every row. Callers decide whether it
            // carries on across tables by where they declare it.
            if (tabDraw.tabAlternateColor)
                setBackColor = !setBackColor;
            else
                setBackColor = false;

            int currentRegularFontSize = _currentRegularFontSize;

            double totW = 0;
            
            // The weight is density × length × quantity / 1000, rounded to three decimals: density
            // 1.2, length 2000 and quantity 3 give 7.2. A density of 0 or less leaves the weight
            // at 0 and adds nothing.
            double density = ProfileCache.GetDensity(itemData.code);
            if (density > 0)
            {
                totW = Math.Round((density * (itemData.length * (double)itemData.quantity)) / 1000, 3);
                totWeight = totWeight + totW;
            }

            foreach (ColumnDetailBase ch in listheader)
            {
                switch (ch.title)
                {
                    case "PEZZO":
                        if (ch.isVisible)
                        {
                            string idBarraTmp = "";

                            // Unoptimized rows show the converted barCode; optimized rows show the
                            // converted PieceID.
                            if (_printType == FPReaderType.FPS_LIST)
                                idBarraTmp = FppUtilities.FppUtility.ConvertNewId(itemData.barCode);
                            else
                                idBarraTmp = FppUtilities.FppUtility.ConvertNewId(itemData.PieceID);

                            bool compact = false;
                            // && binds tighter than ||. An unoptimized list is compacted when
                            // _ignoraVoce and _header are both set, or when the table config asks
                            // for compact ids.
                            if (_printType == FPReaderType.FPS_LIST)
                                compact = _ignoraVoce && _header || tabDraw.tabColIdCompact;
                            else compact = tabDraw.tabColIdCompact;

                            if (compact)
                            {
                                // Keeps the last five characters, so "000012345" becomes "12345".
                                // An id shorter than five characters makes Substring throw.
                                int num = idBarraTmp.Length - 5;
                                idBarraTmp = idBarraTmp.Substring(num, 5);
                            }

                            // With _ignoraVoce an optimized row shows "-" for the id, while an
                            // unoptimized row keeps the id alone.
                            if (_ignoraVoce)
                            {
                                if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                                {
                                    idBarraTmp = "-";
                                }
                            }
                            else
                            {
                                // Otherwise the item label without its first five characters is
                                // put in front of the id with a dash, so the label text needs at
                                // least five characters.
                                idBarraTmp = itemData.ItemLabel.ToString().Substring(5) + "-" + idBarraTmp;
                            }
                            

                            if (ch.isBold)
                                RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], idBarraTmp, true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                            else
                                RepStyle.SetCellStyle(Cells[currRows, ch.col], idBarraTmp, true, setBackColor, currentRegularFontSize);
                        }
                        // The span is applied even when the column is hidden, and again after the
                        // switch.
                        Cells[currRows, ch.col].SpanCols = ch.spanCol;
                        break;
                    case "NUMERO_3":
                        if (ch.isVisible)
                        {
                            string tmp = "";

                            if (_printType == FPReaderType.FPS_LIST)
                            {
                                // In the per-unit mode of a single-item report, the count is
                                // quantity divided by the first job item's quantity: 12 over 4
                                // prints 3.
                                if (_mainMenuExp.rdbMPIRs.IsChecked.Value && !_header)
                                    tmp = (itemData.quantity / _jobItems[0].quantity).ToString();
                                else
                                    tmp = itemData.quantity.ToString();

                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], tmp, true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], tmp, true, setBackColor, currentRegularFontSize);
                            }
                            else
                            {
                                
                                // Optimized rows show PieceMolt when one row stands for all units,
                                // and 1 otherwise, because each unit then has its own row.
                                if (_divbyQta)
                                {
                                    tmp = itemData.PieceMolt.ToString();
                                }
                                else
                                {
                                    tmp = "1";
                                }
                                

                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], tmp, true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], tmp, true, setBackColor, currentRegularFontSize);
                            }
                        }
                        break;
                    case "MISURA":
                        if (ch.isVisible)
                        {
                            double misura = 0;
                            // Arc lists read the length from the CuttingListArc value index and
                            // other lists from CuttingList. The value is rounded to two decimals.
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                misura = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                            }
                            else
                            {
                                misura = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                            }
                            // A negative length prints the translated NO_DATA text instead of a
                            // number.
                            if (misura < 0)
                            {
                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], FppTranslatorMsg.GetValue("NO_DATA", ""), true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], FppTranslatorMsg.GetValue("NO_DATA", ""), true, setBackColor, currentRegularFontSize);
                            }
                            else
                            {
                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatDistance(misura, true, false, 1, 3, false, false), true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatDistance(misura, true, false, 1, 3, false, false), true, setBackColor, currentRegularFontSize);
                            }
                        }
                        break;
                    case "QT":
                        if (ch.isVisible)
                        {
                            // The same index choice as for the length, applied to the QT value.
                            double qtTrunc = 0;
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                qtTrunc = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                            }
                            else
                            {
                                qtTrunc = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                            }
                            if (ch.isBold)
                                RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatDistance(qtTrunc, true, false, 1, 3, false, false), true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                            else
                                RepStyle.SetCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatDistance(qtTrunc, true, false, 1, 3, false, false), true, setBackColor, currentRegularFontSize);

                        }
                        break;
                    case "ANGOLO":
                        if (ch.isVisible)
                        {
                            double angleSx = 0;
                            double angleDx = 0;
                            // Arc angles print as 180 minus the stored value rounded to two
                            // decimals, so 45 prints as 135. Both indexes also depend on
                            // ProfileMirroring.
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                angleSx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemData.ProfileMirroring)];
                                angleDx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemData.ProfileMirroring)];
                                angleSx = 180 - Math.Round(angleSx, 2);
                                angleDx = 180 - Math.Round(angleDx, 2);
                            }
                            else
                            {
                                angleSx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, itemData.ProfileMirroring)];
                                angleDx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, itemData.ProfileMirroring)];
                            }

                            RenderTable tableAngTmp = new RenderTable(1, 3);

                            // Sets the width of the whole column to 40 on every row, just before
                            // the template reads it back as an int.
                            Cols[ch.col].Width = 40;
                            // The template draws both angles into the nested three-cell table. The
                            // last argument passes the manual-machine checkbox.
                            DrawingUtils.RenderAngTemplate(ref tableAngTmp, (int)(double)Cols[ch.col].Width, 0, currentRegularFontSize, angleSx, angleDx, true, setBackColor, _mainMenuExp.chkManualMachine.IsChecked.Value);

                            Cells[currRows, ch.col].SpanCols = ch.spanCol;
                            Cells[currRows, ch.col].RenderObject = tableAngTmp;
                            Cells[currRows, ch.col].CellStyle.FontBold = ch.isBold;
                        }
                        break;
                    case "VOCE_2":
                        string strItem = "";
                        // Both branches take ch.isVisible, so the print type does not change this
                        // column's visibility.
                        bool visible = false;

                        if (_printType == FPReaderType.FPS_LIST)
                        {
                            visible = ch.isVisible ; 
                        }
                        else
                        {
                            visible = ch.isVisible;
                        }


                        // With _ignoraVoce the item is replaced by "-", since merged rows can mix
                        // items.
                        if (_ignoraVoce == false)
                        {
                            strItem = itemData.item.ToString();
                        }
                        else
                        {
                            strItem = "-";
                        }

                        if (visible)
                        {
                            if (ch.isBold)
                                RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], strItem, true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                            else
                                RepStyle.SetCellStyle(Cells[currRows, ch.col], strItem, true, setBackColor, currentRegularFontSize);
                        }
                        break;
                    case "PESO":
                        if (ch.isVisible)
                        {
                            if (density > 0)
                            {
                                // As the quantity and the job total, in the per-unit mode of a
                                // single-item report the row weight is divided by the first job
                                // item's quantity.
                                double rowW = _mainMenuExp.rdbMPIRs.IsChecked.Value && !_header ? totW / _jobItems[0].quantity : totW;
                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatMass(rowW, false, -1, -1), true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], MeasurementUnits.FormatMass(rowW, false, -1, -1), true, setBackColor, currentRegularFontSize);
                            }
                            else
                            {
                                // Without a positive density the weight cell prints "0".
                                if (ch.isBold)
                                    RepStyle.SetBoldCellStyle(Cells[currRows, ch.col], "0", true, AlignHorzEnum.Left, currentRegularFontSize, setBackColor);
                                else
                                    RepStyle.SetCellStyle(Cells[currRows, ch.col], "0", true, setBackColor, currentRegularFontSize);
                            }
                        }
                        break;
                    case "ID_CODICE_MAGAZZINO":
                        if (ch.isVisible)
                        {
                            // Shows the piece's stock code in the regular cell style, whatever
                            // ch.isBold says.
                            string labelTreatment = itemData.stock_code;
                            RepStyle.SetCellStyle(Cells[currRows, ch.col], labelTreatment, true, setBackColor, currentRegularFontSize);
                        }
                        break;
                }
                //Modifichiamo il layout della cella
                if (tabDraw.tabShowGrid)
                    Cells[currRows, ch.col].Style.Borders.All = LineDef.Default;
                else
                    Cells[currRows, ch.col].Style.Borders.All = LineDef.Empty;

                // Span and border are applied to every configured column, visible or not.
                Cells[currRows, ch.col].SpanCols = ch.spanCol;
            }

            // Counts pieces. With _divbyQta one row holds PieceMolt × quantity, for example 3 × 2
            // = 6; without it, each of the 3 rows adds 2, also 6 in total.
            if (_divbyQta)
            {
                totPieces = totPieces + (itemData.PieceMolt * itemData.quantity);
            }
            else
            {
                totPieces = totPieces + itemData.quantity;
            }
            

            // The cast applies to length only, before multiplying by quantity.
            totLength = totLength + (int)itemData.length * itemData.quantity;
            // Leaves the cursor on the row after this one, ready for the next piece.
            currRows += 1;
        }

        /// <summary>
        /// Writes one piece as a three-column cell in the horizontal layout. The upper row
        /// (currRows - 1) gets the id across two columns and "x n" in the third. The lower row
        /// (currRows) gets a nested table drawn by RenderAngTemplateHORIZ with the angles, length
        /// and QT. Totals are updated as in the vertical writer.
        /// </summary>
        void GetTabDataCutListByProfHORIZ(List<ColumnDetailBase_Compact> listheader, TableDrawCUTL tabDraw, FPProItemData itemData, 
            ref double totWeight, ref int totLength, ref int totPieces, ref int currRows, int currCols, ref int barPartNum, bool newRow, bool firstPiece, bool lastPiece)
        {
            if (newRow)
            {
                //Si aggiunge una nuova riga
                currRows += 1;
                // Opens a pair of rows: the cursor moves two rows down. The first new row holds
                // ids and counts, the second the drawings.
                Rows.Insert(currRows);
                currRows += 1;
                Rows.Insert(currRows);
            }
            SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            int currentRegularFontSize = _currentRegularFontSize;
            double totW = 0;
            
            double density = ProfileCache.GetDensity(itemData.code);
            if (density > 0)
            {
                totW = Math.Round((density * (itemData.length * (double)itemData.quantity)) / 1000, 3);
                totWeight = totWeight + totW;
            }

            // Enforces the nine-column layout on every call.
            Cols.Count = 9;

            //Contattiene le stringhe da stampare
            string testo = "";
            // Texts for the drawing cell are gathered in the column loop and drawn once after it.
            bool testoBold = false;

            string qtTrunc = "";
            bool qtbold = false;
            double angleSx = 0;
            double angleDx = 0;
            // Six-cell nested table that the drawing template below fills.
            RenderTable tableAngTmp = new RenderTable(1, 6);

            foreach (ColumnDetailBase_Compact ch in listheader)
            {
                switch (ch.title)
                {
                    case "PEZZO":
                        if (ch.isVisible)
                        {
                            string idBarraTmp =  "";
                            idBarraTmp = FppUtilities.FppUtility.ConvertNewId(itemData.PieceID);

                            // Compact ids keep the last five characters, so the id needs at least
                            // five.
                            if (tabDraw.tabColIdCompact)
                            {
                                int num = idBarraTmp.Length - 5;
                                idBarraTmp = idBarraTmp.Substring(num, 5);
                            }

                            // Only optimized types reach this method, so _ignoraVoce always prints
                            // "-" here.
                            if (_ignoraVoce)
                            {
                                idBarraTmp = "-";
                            }
                            else
                            {
                                idBarraTmp = itemData.ItemLabel.ToString().Substring(5) + "-" + idBarraTmp;
                            }


                            if (ch.isBold)
                                RepStyle.SetBoldCellStyle(Cells[currRows - 1, currCols], idBarraTmp, true, AlignHorzEnum.Left, currentRegularFontSize - 2, false);
                            else
                                RepStyle.SetCellStyle(Cells[currRows - 1, currCols], idBarraTmp, true, false, currentRegularFontSize - 2);

                            Cells[currRows - 1, currCols].SpanCols = 2;
                        }
                        break;
                    case "NUMERO_3":
                        if (ch.isVisible)
                        {
                            string tmp = "";
                            if (_divbyQta)
                            {
                                // Prints "x" followed by PieceMolt when one cell stands for all
                                // units, and "x 1" otherwise.
                                tmp = itemData.PieceMolt.ToString();
                            }
                            else
                            {
                                tmp = "1";
                            }
                            if (ch.isBold)
                                RepStyle.SetBoldCellStyle(Cells[currRows-1, currCols + 2], "x " + tmp, true, AlignHorzEnum.Left, currentRegularFontSize, false);
                            else
                                RepStyle.SetCellStyle(Cells[currRows-1, currCols + 2], "x " + tmp, true, false, currentRegularFontSize);
                        }
                        break;
                    case "MISURA":
                        if (ch.isVisible)
                        {
                            double misura = 0;
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                misura = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                            }
                            else
                            {
                                misura = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                            }
                            // The length text is only collected here and passed to the drawing
                            // template with its bold flag.
                            testo = MeasurementUnits.FormatDistance(misura, true, false, 1, 3, false, false);
                            testoBold = ch.isBold;
                        }
                        break;
                    case "QT":
                        if (ch.isVisible)
                        {
                            double qtValue = 0;
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                qtValue = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingListArc)], 2);
                            }
                            else
                            {
                                qtValue = Math.Round(itemData.Values[_mainMenuExp.GetValuesIdx_QuotaTroncatrice(MainMenuExp.ValuesIdxType.CuttingList)], 2);
                            }
                            // The QT value is wrapped in parentheses for the drawing.
                            qtTrunc = "(" + MeasurementUnits.FormatDistance(qtValue, true, false, 1, 3, false, false) + ")";
                            
                            qtbold = ch.isBold;
                        }
                        break;
                    case "ANGOLO":
                        if (ch.isVisible)
                        {
                            // Same angle rules as the vertical writer: arc angles are printed as
                            // 180 minus the rounded value.
                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                            {
                                angleSx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemData.ProfileMirroring)];
                                angleDx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, itemData.ProfileMirroring)];
                                angleSx = 180 - Math.Round(angleSx, 2);
                                angleDx = 180 - Math.Round(angleDx, 2);

                            }
                            else
                            {
                                angleSx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.CuttingList, itemData.ProfileMirroring)];
                                angleDx = itemData.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.CuttingList, itemData.ProfileMirroring)];
                            }
                        }
                        break;
                }
            }

            // The drawing spans the piece's three columns in the lower row.
            Cells[currRows, currCols].SpanCols = 3;
            Cells[currRows, currCols].RenderObject = tableAngTmp;

            // Top and bottom edges are always drawn. The left edge is drawn only for the bar's
            // first piece and the right edge only for its last, so the cells of one bar form one
            // framed strip. Every PieceMolt copy of a piece gets that piece's flags.
            Cells[currRows, currCols].Style.Borders.Bottom = LineDef.Default;
            Cells[currRows, currCols].Style.Borders.Top = LineDef.Default;

            //Sinistra
            if (firstPiece)
                Cells[currRows, currCols].Style.Borders.Left = LineDef.Default;
            else
                Cells[currRows, currCols].Style.Borders.Left = LineDef.Empty;

            //Destra
            if (lastPiece)
                Cells[currRows, currCols].Style.Borders.Right = LineDef.Default;
            else
                Cells[currRows, currCols].Style.Borders.Right = LineDef.Empty;

            // Sets the width of the piece's first column, 0, 3 or 6, to 14 before the template
            // reads it.
            Cols[currCols].Width = 14;
            DrawingUtils.RenderAngTemplateHORIZ(ref tableAngTmp, (int)(double)Cols[currCols].Width, currentRegularFontSize, angleSx, angleDx, _mainMenuExp.chkManualMachine.IsChecked.Value, testo, testoBold, qtTrunc, qtbold);

            // Same piece counting as the vertical writer.
            if (_divbyQta)
            {
                totPieces = totPieces + (itemData.PieceMolt * itemData.quantity);
            }
            else
            {
                totPieces = totPieces + itemData.quantity;
            }
            

            // Length truncated to int, times quantity.
            totLength = totLength + (int)itemData.length * itemData.quantity;
        }

        /// <summary>
        /// Writes an information row spanning all columns with the current unoptimized
        /// configuration text, plus the QT note when the QT flag is set. It then inserts the next
        /// row and returns the advanced cursor, which the caller must store.
        /// </summary>
        private int AddCurrConfigInfo(int currRows)
        {
            string tmp = _mainMenuExp.CurrentUnoptCuttingListConfig;
            if (_sp_QtTroncatrice)
            {
                tmp = string.Format("{0} , {1}={2}", tmp, FppTranslatorMsg.GetValue("QT", ""), FppTranslatorMsg.GetValue("QUOTA_TRONCATR_SENZA_CS", ""));
            }

            Cells[currRows, 0].SpanCols = Cols.Count;
            RepStyle.SetCellInfoStyle(Cells[currRows, 0], tmp, _currentRegularFontSize);

            Rows.Insert(++currRows);

            return currRows;
        }

        /// <summary>
        /// Writes the translated residue legend across all columns and returns the cursor moved
        /// past a newly inserted row. It is called only for optimized lists, the kind whose bar
        /// headers may mark the residue with "*".
        /// </summary>
        private int AddLeggend(int currRows)
        {
            string tmp = FppTranslatorMsg.GetValue("ID_LEGENDA_RESIDUO", "");
            Cells[currRows, 0].SpanCols = Cols.Count;
            RepStyle.SetCellInfoStyle(Cells[currRows, 0], tmp, _currentRegularFontSize);

            Rows.Insert(++currRows);

            return currRows;
        }

        /// <summary>
        /// Renders profiles grouped by class. Each printable class gets a spacer, a class box in
        /// columns 0 to 3, and per profile a reserved drawing row followed by the piece table. The
        /// class's piece count and weight go into column 4 onward of the class row once known. The
        /// path splits by code or by utilization, then merged unoptimized, plain unoptimized or
        /// optimized. The footer comes only if some piece was printed.
        /// </summary>
        private void RenderByClass(C1PrintDocument doc, ref int currRows)
        {
            // Sizes of the class dictionaries for the current type. When both are 0, nothing at
            // all is written and the page stays empty.
            int totCodeGroup = 0;
            int totCodeUsage = 0;
            if (_printType == FPReaderType.FPS_LIST)
            {
                totCodeGroup = _myFileManag.DictByClassCodeLSTA.Count;
                totCodeUsage = _myFileManag.DictByClassUseLSTA.Count;
            }
            else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                totCodeGroup = _myFileManag.DictByClassCodeOPTA.Count;
                totCodeUsage = _myFileManag.DictByClassUseOPTA.Count;
            }

            if (totCodeGroup > 0 || totCodeUsage > 0)
            {
                //Contatore totale pezzi
                int totPieces = 0;

                //Conta il numero di classi stampate
                int totClasses = 0;

                //Si stampano in base al codice del profilo
                if (_sp_SortByCode)
                {
                    // Merged path, only for unoptimized lists with _ignoraVoce and a header. A
                    // first pass merges pieces across all printable classes; a second prints each
                    // class and picks merged entries by profile.
                    if (_ignoraVoce && _header && _printType == FPReaderType.FPS_LIST)
                    {
                        List<FPProItemData> tmpListBarData = new List<FPProItemData>();
                        foreach (var itemGro in _myFileManag.DictByClassCodeLSTA)
                        {
                            if (CheckIfClassIsPrintable(itemGro.Key))
                            {
                                //Scorriamo tutte le classi
                                foreach (var item in itemGro.Value)
                                {
                                    //Scorriamo ogni stringa
                                    foreach (var lst in item.Value)
                                    {
                                        // Pieces match on series, code and exact equality of
                                        // Values[3], [4] and [5], with no tolerance, unlike the
                                        // 0.01 used in the optimized merge.
                                        FPProItemData single = tmpListBarData.Find(x => x.series == lst.series && x.code == lst.code && x.Values[3] == lst.Values[3] && x.Values[4] == lst.Values[4] && x.Values[5] == lst.Values[5]);

                                        if (single == null)
                                        {
                                            // A piece with no match is appended as it is, with its
                                            // own quantity.
                                            tmpListBarData.Add(lst);
                                            FPProItemData addedPiece = tmpListBarData.Last();
                                            tmpListBarData.Remove(addedPiece);
                                            addedPiece.quantity = lst.quantity;
                                            tmpListBarData.Add(addedPiece);
                                        }
                                        else
                                        {
                                            // A match is replaced at the end of the list by a new
                                            // FPProItemData built from it, with the quantities
                                            // summed: 2 and 3 give 5.
                                            FPProItemData mergedPiece = new FPProItemData(single);
                                            tmpListBarData.Remove(single);
                                            mergedPiece.quantity = mergedPiece.quantity + lst.quantity;
                                            tmpListBarData.Add(mergedPiece);
                                        }
                                    }
                                }
                            }
                        }

                        foreach (var itemGro in _myFileManag.DictByClassCodeLSTA)
                        {
                            if (CheckIfClassIsPrintable(itemGro.Key))
                            {
                                // Class keys may hold several parts separated by '|'. Only the
                                // first part is printed as the class name.
                                string[] liststring = itemGro.Key.Split('|');
                                //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                double jobWeightSum = 0;
                                // A blank spacer row before the class, then the class box one row
                                // further down.
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                currRows += 1;
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);

                                int curRowTotPiece = 0;
                                int totPiece = 0;

                                // Sets _pgBroken for this class, counts the class, records the
                                // class row in curRowTotPiece and resets totPiece to 0 for this
                                // class.
                                RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, liststring[0], out curRowTotPiece, out totPiece);
                                // totClasses is already incremented when this runs, so the test
                                // depends on _pgBroken alone. It is true from the second class on
                                // when separate pages are chosen.
                                if (_pgBroken && totClasses > 0)
                                {
                                    tableTmpClass.BreakBefore = BreakEnum.Page;
                                }
                                Cells[currRows, 0].RenderObject = tableTmpClass;
                                Cells[currRows, 0].SpanCols = 4;
                                //Stampiamo tutte le descrizioni dei profili
                                foreach (var item in itemGro.Value)
                                {
                                    // Per-profile accumulators. setBackColor restarts for each
                                    // profile table.
                                    double itemTotWeight = 0;
                                    int totTPieces = 0;
                                    int totalLength = 0;
                                    int partialTotPieces = 0;
                                    bool setBackColor = false;
                                    int partBarNum = 0;

                                    // This row stays reserved for the profile drawing, recorded as
                                    // prevRow below.
                                    Rows.Insert(++currRows);

                                    List<FPProItemData> tmpListBarToPrint = new List<FPProItemData>();

                                    foreach (var alldata in tmpListBarData)
                                    {
                                        // Entries match the profile's first piece on code and both
                                        // treatments' name and colour, joined into one string.
                                        // Series is not part of this key.
                                        if ((item.Value[0].code + item.Value[0].externalTreatment.name + item.Value[0].externalTreatment.color +
                                             item.Value[0].internalTreatment.name + item.Value[0].internalTreatment.color) ==
                                            (alldata.code + alldata.externalTreatment.name + alldata.externalTreatment.color +
                                             alldata.internalTreatment.name + alldata.internalTreatment.color))
                                        {
                                            // A single-item report keeps only entries that belong
                                            // to the first job item.
                                            if (_header == false)
                                            {
                                                if (alldata.item == _jobItems.ElementAt(0).item)
                                                    tmpListBarToPrint.Add(alldata);
                                            }
                                            else
                                            {
                                                tmpListBarToPrint.Add(alldata);
                                            }
                                        }
                                    }


                                    if (tmpListBarToPrint.Count != 0)
                                    {
                                        // prevRow is the reserved row above the table. It receives
                                        // the RenderProfile once the totals are known.
                                        int prevRow = currRows;
                                        Rows.Count = Rows.Count + 1;
                                        Rows.Insert(++currRows);

                                        if (tmpListBarToPrint.Count > 0)
                                            GetTabHeaderCutListByProfLSTA(tmpListBarToPrint, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref partBarNum);

                                        // _isPageEmpty stays true only while every table so far
                                        // had zero pieces.
                                        if (totTPieces == 0 && _isPageEmpty)
                                            _isPageEmpty = true;
                                        else _isPageEmpty = false;


                                        // A profile whose table counted no pieces gets no drawing,
                                        // and its reserved row stays empty.
                                        if (totTPieces != 0)
                                        {
                                            RenderProfileStructData profileData = new RenderProfileStructData();

                                            profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                            profileData.totNumbPieces = totTPieces;
                                            profileData.totLength = totalLength;
                                            profileData.dxfFile = item.Value[0].dxfFile;
                                            profileData.ProfileMirroring = item.Value[0].ProfileMirroring;
                                            profileData.usage = item.Value[0].usage;
                                            profileData.series = item.Value[0].series;
                                            profileData.code = item.Value[0].code;
                                            profileData.externalTreatment = item.Value[0].externalTreatment;
                                            profileData.internalTreatment = item.Value[0].internalTreatment;
                                            // The profile shows its TreatmentCode when one is set,
                                            // and the plain code otherwise.
                                            if (string.IsNullOrEmpty(item.Value[0].TreatmentCode))
                                            {
                                                profileData.code = item.Value[0].code;
                                            }
                                            else
                                            {
                                                profileData.code = item.Value[0].TreatmentCode;
                                            }

                                            // The weight is the sum of the row weights from the
                                            // piece table.
                                            profileData.totWeight = itemTotWeight;
                                            profileData.Description = item.Value[0].Description;
                                            RenderProfile drw = null;
                                            // In per-unit mode the drawing gets the first job
                                            // item's quantity as Singola, and the class weight
                                            // adds the profile weight divided by that quantity.
                                            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header)
                                            {
                                                profileData.Singola = _jobItems[0].quantity;
                                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                jobWeightSum = jobWeightSum + (itemTotWeight / _jobItems[0].quantity);
                                            }
                                            else
                                            {
                                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                jobWeightSum = jobWeightSum + itemTotWeight;
                                            }
                                            Cells[prevRow, 0].RenderObject = drw;
                                            Cells[prevRow, 0].SpanCols = Cols.Count;
                                        }
                                    }
                                }
                                // Fills the right part of the class row with the class's piece
                                // count and formatted weight.
                                UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                // Grand total, later used in the report title.
                                totPieces = totPieces + totPiece;
                            }
                        }
                    }
                    else
                    {
                        // Arc lists with a header start with a section title and skip two rows.
                        if (_printType == FPReaderType.FPS_OPT_LIST_ARC && _header)
                        {
                            RepStyle.SetSectionHeaderTitleStyle(this, currRows, true);
                            currRows += 2;
                        }
                        // Plain unoptimized path by code. For each printable class, copies of each
                        // profile's pieces are collected, limited to the first job item when
                        // _header is false; profiles and classes left empty are skipped.
                        if (_printType == FPReaderType.FPS_LIST)
                        {
                            foreach (var itemGro in _myFileManag.DictByClassCodeLSTA)
                            {
                                if (CheckIfClassIsPrintable(itemGro.Key))
                                {
                                    Dictionary<string, List<FPProItemData>> alldata = new Dictionary<string, List<FPProItemData>>();

                                    foreach (var item in itemGro.Value)
                                    {
                                        List<FPProItemData> tmpData = new List<FPProItemData>();
                                        foreach (FPProItemData pezzo in item.Value)
                                        {
                                            if (_header == false)
                                            {
                                                if (pezzo.item == _jobItems.ElementAt(0).item)
                                                    tmpData.Add(new FPProItemData(pezzo));
                                            }
                                            else
                                            {
                                                tmpData.Add(new FPProItemData(pezzo));
                                            }
                                        }
                                        // Profiles without matching pieces are left out, so no
                                        // empty table is drawn.
                                        if (tmpData.Count > 0) alldata.Add(item.Key, tmpData);
                                    }

                                    if (alldata.Count > 0)
                                    {
                                        string[] liststring = itemGro.Key.Split('|');

                                        //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                        double jobWeightSum = 0;
                                        Rows.Insert(currRows);
                                        Cells[currRows, 0].Text = " ";
                                        currRows += 1;
                                        Rows.Count = Rows.Count + 1;
                                        Rows.Insert(++currRows);

                                        int curRowTotPiece = 0;
                                        int totPiece = 0;

                                        RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, liststring[0], out curRowTotPiece, out totPiece);
                                        if (_pgBroken && totClasses > 0)
                                        {
                                            tableTmpClass.BreakBefore = BreakEnum.Page;
                                        }
                                        Cells[currRows, 0].RenderObject = tableTmpClass;
                                        Cells[currRows, 0].SpanCols = 4;
                                        //Stampiamo tutte le descrizioni dei profili
                                        foreach (var item in alldata)
                                        {
                                            double itemTotWeight = 0;
                                            int totTPieces = 0;
                                            int totalLength = 0;
                                            int partialTotPieces = 0;
                                            bool setBackColor = false;
                                            int barPartNumm = 0;

                                            Rows.Insert(++currRows);

                                            // Reserved drawing row, directly above the table.
                                            int currRowsBar = currRows;

                                            Rows.Count = Rows.Count + 1;
                                            Rows.Insert(++currRows);

                                            // Same positional binding as in the merged path:
                                            // totTPieces receives the quantity sum and
                                            // partialTotPieces comes back 0.
                                            if (item.Value.Count > 0)
                                                GetTabHeaderCutListByProfLSTA(item.Value, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref barPartNumm);

                                            if (totTPieces == 0 && _isPageEmpty)
                                                _isPageEmpty = true;
                                            else _isPageEmpty = false;

                                            if (totTPieces != 0)
                                            {
                                                // The weight shown is recomputed from the profile's
                                                // total length, replacing the row-summed weight:
                                                // density 1.5 and length 12000 give 18.
                                                double dens = ProfileCache.GetDensity(item.Value[0].code);
                                                itemTotWeight = 0;
                                                if (dens > 0)
                                                {
                                                    itemTotWeight = itemTotWeight + Math.Round((dens * (double)totalLength) / 1000d, 3);
                                                }

                                                RenderProfileStructData profileData = new RenderProfileStructData();

                                                profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                                profileData.totNumbPieces = totTPieces;
                                                profileData.totLength = totalLength;
                                                profileData.dxfFile = item.Value[0].dxfFile;
                                                profileData.ProfileMirroring = item.Value[0].ProfileMirroring;
                                                profileData.usage = item.Value[0].usage;
                                                profileData.series = item.Value[0].series;
                                                profileData.code = item.Value[0].code;
                                                profileData.externalTreatment = item.Value[0].externalTreatment;
                                                profileData.internalTreatment = item.Value[0].internalTreatment;
                                                if (string.IsNullOrEmpty(item.Value[0].TreatmentCode))
                                                {
                                                    profileData.code = item.Value[0].code;
                                                }
                                                else
                                                {
                                                    profileData.code = item.Value[0].TreatmentCode;
                                                }
                                                profileData.totWeight = itemTotWeight;
                                                profileData.Description = item.Value[0].Description;

                                                RenderProfile drw = null;

                                                // Per-unit mode divides only the class weight sum.
                                                // The drawing itself gets the undivided weight plus
                                                // Singola.
                                                bool perUnit = _mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header;
                                                if (perUnit)
                                                    profileData.Singola = _jobItems[0].quantity;
                                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                jobWeightSum = jobWeightSum + (perUnit ? itemTotWeight / _jobItems[0].quantity : itemTotWeight);

                                                Cells[currRowsBar, 0].RenderObject = drw;
                                                Cells[currRowsBar, 0].SpanCols = Cols.Count;
                                            }
                                        }

                                        UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                        totPieces = totPieces + totPiece;
                                    }
                                }
                            }
                        }
                        else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                        {
                            // Optimized path by code. Each profile of a printable class is written
                            // by GetTabHeaderCutListByProfOPTA, which may merge bars when
                            // _ignoraVoce is on.
                            foreach (var itemBAR in _myFileManag.DictByClassCodeOPTA)
                            {

                                if (CheckIfClassIsPrintable(itemBAR.Key))
                                {
                                    string[] liststring = itemBAR.Key.Split('|');

                                    //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                    int curRowTotPiece = 0;
                                    int totPiece = 0;

                                    // Spacer row and class box rows, as in the unoptimized
                                    // branches.
                                    Rows.Insert(currRows);
                                    Cells[currRows, 0].Text = " ";
                                    currRows += 1;
                                    Rows.Count = Rows.Count + 1;
                                    Rows.Insert(++currRows);
                                    RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, liststring[0], out curRowTotPiece, out totPiece);
                                    if (_pgBroken && totClasses > 0)
                                    {
                                        tableTmpClass.BreakBefore = BreakEnum.Page;
                                    }
                                    Cells[currRows, 0].RenderObject = tableTmpClass;
                                    Cells[currRows, 0].SpanCols = 4;
                                    //Stampiamo tutte le descrizioni dei profili
                                    double jobWeightSum = 0;
                                    foreach (var item in itemBAR.Value)
                                    {
                                        int totTPieces = 0;
                                        int totalLength = 0;
                                        int partialTotPieces = 0;
                                        bool setBackColor = false;
                                        int partBarNum = 0;

                                        Rows.Insert(++currRows);

                                        int currRowsBar = currRows;

                                        Rows.Count = Rows.Count + 1;
                                        Rows.Insert(++currRows);

                                        double itemTotWeight = 0;

                                        // totalLength here sums bar length times bar quantity, so
                                        // the weight below comes from bar lengths, not piece
                                        // lengths: two bars of 6500 with quantities 1 and 2 give
                                        // 19500.
                                        GetTabHeaderCutListByProfOPTA(item.Value, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref partBarNum);

                                        if (totTPieces == 0 && _isPageEmpty)
                                            _isPageEmpty = true;
                                        else _isPageEmpty = false;


                                        if (totTPieces != 0)
                                        {
                                            // The first piece of the profile's first bar describes
                                            // the whole profile.
                                            var item1 = item.Value.ElementAt(0).Value[0];
                                            double dens = ProfileCache.GetDensity(item1.code);
                                            itemTotWeight = 0;
                                            if (dens > 0)
                                            {
                                                itemTotWeight = itemTotWeight + Math.Round((dens * (double)totalLength) / 1000d, 3);
                                            }

                                            RenderProfileStructData profileData = new RenderProfileStructData();

                                            profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                            profileData.totNumbPieces = totTPieces;
                                            profileData.totLength = totalLength;
                                            profileData.dxfFile = item1.dxfFile;
                                            profileData.ProfileMirroring = item1.ProfileMirroring;
                                            profileData.usage = item1.usage;
                                            profileData.series = item1.series;
                                            profileData.code = item1.code;
                                            profileData.externalTreatment = item1.externalTreatment;
                                            profileData.internalTreatment = item1.internalTreatment;
                                            if (string.IsNullOrEmpty(item1.TreatmentCode))
                                            {
                                                profileData.code = item1.code;
                                            }
                                            else
                                            {
                                                profileData.code = item1.TreatmentCode;
                                            }
                                            profileData.totWeight = itemTotWeight;
                                            profileData.Description = item1.Description;

                                            RenderProfile drw = null;

                                            // Bars of the whole job are counted, taken from
                                            // OPAItems for arc lists and from OPTItems otherwise.
                                            var barsById = CurrentJob.OPTItems.GroupBy(lsal => lsal.BarId);
                                            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                                            {
                                                barsById = CurrentJob.OPAItems.GroupBy(lsal => lsal.BarId);
                                            }

                                            foreach (var barretta in barsById)
                                            {
                                                FPProItemData prof = barretta.First();

                                                //Cerchiamo il profilo barretta
                                                if ((prof.code == profileData.code) || (prof.TreatmentCode == profileData.code))
                                                {
                                                    // A bar counts for the profile when its first piece
                                                    // matches the profile's code or treatment code, its
                                                    // series and both treatments.
                                                    if (prof.series == profileData.series && prof.internalTreatment.color == profileData.internalTreatment.color
                                                        && prof.internalTreatment.name == profileData.internalTreatment.name && prof.externalTreatment.name == profileData.externalTreatment.name
                                                        && prof.externalTreatment.color == profileData.externalTreatment.color)
                                                    {
                                                        if (prof.MultiBar > 1)
                                                        {
                                                            // With MultiBar above 1 the bar's quantity is
                                                            // divided by it: quantity 6 and MultiBar 3 add 2
                                                            // bars. The length shown is the BarLengthHeader of
                                                            // the last matching bar.
                                                            profileData.NumBarre = profileData.NumBarre + (prof.quantity / prof.MultiBar);
                                                            profileData.length = prof.BarLengthHeader;
                                                        }
                                                        else
                                                        {
                                                            profileData.NumBarre = profileData.NumBarre + prof.quantity;
                                                            profileData.length = prof.BarLengthHeader;
                                                        }
                                                    }
                                                }
                                            }
                                            drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                            jobWeightSum = jobWeightSum + itemTotWeight;

                                            Cells[currRowsBar, 0].RenderObject = drw;
                                            Cells[currRowsBar, 0].SpanCols = Cols.Count;
                                        }
                                    }
                                    UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                    totPieces = totPieces + totPiece;
                                }
                            }
                        }
                    }
                }
                //Si stamano in base all'utilizzo
                else if (_sp_SortByUtilization)
                {
                    // Merged unoptimized path by utilization. The utilization dictionary has one
                    // more level, and the match key adds usage to code and treatments.
                    if (_ignoraVoce && _header && _printType == FPReaderType.FPS_LIST)
                    {
                        List<FPProItemData> tmpListBarData = new List<FPProItemData>();
                        foreach (var itemGro in _myFileManag.DictByClassUseLSTA)
                        {
                            if (CheckIfClassIsPrintable(itemGro.Key))
                            {
                                //Scorriamo tutte le classi
                                foreach (var item in itemGro.Value)
                                {
                                    //Scorriamo ogni stringa
                                    foreach (var lst in item.Value)
                                    {
                                        foreach (var lst2 in lst.Value)
                                        {
                                            // Same exact-match merge as the by-code path, summing
                                            // quantities.
                                            FPProItemData single = tmpListBarData.Find(x => x.series == lst2.series && x.code == lst2.code && x.Values[3] == lst2.Values[3] && x.Values[4] == lst2.Values[4] && x.Values[5] == lst2.Values[5]);

                                            if (single == null)
                                            {
                                                tmpListBarData.Add(lst2);
                                                FPProItemData addedPiece = tmpListBarData.Last();
                                                tmpListBarData.Remove(addedPiece);
                                                addedPiece.quantity = lst2.quantity;
                                                tmpListBarData.Add(addedPiece);
                                            }
                                            else
                                            {
                                                FPProItemData mergedPiece = new FPProItemData(single);
                                                tmpListBarData.Remove(single);
                                                mergedPiece.quantity = mergedPiece.quantity + lst2.quantity;
                                                tmpListBarData.Add(mergedPiece);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        foreach (var itemGro in _myFileManag.DictByClassUseLSTA)
                        {
                            if (CheckIfClassIsPrintable(itemGro.Key))
                            {
                                // The whole key is printed as the class name here, without
                                // splitting on '|'.
                                string label = itemGro.Key;

                                //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                int curRowTotPiece = 0;
                                int totPiece = 0;

                                double jobWeightSum = 0;
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                currRows += 1;
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);

                                RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, label, out curRowTotPiece, out totPiece);
                                if (_pgBroken && totClasses > 0)
                                {
                                    tableTmpClass.BreakBefore = BreakEnum.Page;
                                }
                                Cells[currRows, 0].RenderObject = tableTmpClass;
                                Cells[currRows, 0].SpanCols = 4;
                                //Stampiamo tutte le descrizioni dei profili
                                foreach (var item in itemGro.Value)
                                {
                                    // One piece table per entry of the innermost dictionary.
                                    foreach (var singleItem in item.Value)
                                    {
                                        int totTPieces = 0;
                                        double itemTotWeight = 0;
                                        int totalLength = 0;
                                        int partialTotPieces = 0;
                                        bool setBackColor = false;
                                        int partBarNum = 0;

                                        Rows.Insert(++currRows);

                                        //Prendiamo il dato
                                        List<FPProItemData> tmpBar = new List<FPProItemData>();
                                        foreach (FPProItemData item1 in tmpListBarData)
                                        {
                                            // Key: usage, code and both treatments. Series is not
                                            // compared.
                                            if ((singleItem.Value[0].usage + singleItem.Value[0].code + singleItem.Value[0].externalTreatment.name + singleItem.Value[0].externalTreatment.color +
                                                 singleItem.Value[0].internalTreatment.name + singleItem.Value[0].internalTreatment.color) ==
                                                (item1.usage + item1.code + item1.externalTreatment.name + item1.externalTreatment.color +
                                                 item1.internalTreatment.name + item1.internalTreatment.color))
                                            {
                                                tmpBar.Add(item1);
                                            }
                                        }

                                        int prevRow = currRows;
                                        Rows.Count = Rows.Count + 1;
                                        Rows.Insert(++currRows);

                                        // An empty selection still leaves its two inserted rows in
                                        // the table.
                                        if (tmpBar.Count > 0)
                                            GetTabHeaderCutListByProfLSTA(tmpBar, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref partBarNum);

                                        if (totTPieces == 0 && _isPageEmpty)
                                            _isPageEmpty = true;
                                        else _isPageEmpty = false;

                                        if (totTPieces != 0)
                                        {
                                            RenderProfileStructData profileData = new RenderProfileStructData();

                                            profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                            profileData.totNumbPieces = totTPieces;
                                            profileData.totLength = totalLength;
                                            profileData.dxfFile = singleItem.Value[0].dxfFile;
                                            profileData.ProfileMirroring = singleItem.Value[0].ProfileMirroring;
                                            profileData.usage = singleItem.Value[0].usage;
                                            profileData.series = singleItem.Value[0].series;
                                            profileData.code = singleItem.Value[0].code;
                                            profileData.externalTreatment = singleItem.Value[0].externalTreatment;
                                            profileData.internalTreatment = singleItem.Value[0].internalTreatment;
                                            if (string.IsNullOrEmpty(singleItem.Value[0].TreatmentCode))
                                            {
                                                profileData.code = singleItem.Value[0].code;
                                            }
                                            else
                                            {
                                                profileData.code = singleItem.Value[0].TreatmentCode;
                                            }

                                            profileData.Description = singleItem.Value[0].Description;

                                            RenderProfile drw = null;
                                            // The per-unit weight applies only to unoptimized
                                            // lists. Elsewhere the drawing weight is rounded to
                                            // three decimals.
                                            if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                                            {
                                                profileData.totWeight = itemTotWeight;
                                                profileData.Singola = _jobItems[0].quantity;
                                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                jobWeightSum = jobWeightSum + (itemTotWeight / _jobItems[0].quantity);
                                            }
                                            else
                                            {
                                                profileData.totWeight = Math.Round(itemTotWeight, 3);
                                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                jobWeightSum = jobWeightSum + itemTotWeight;
                                            }

                                            Cells[prevRow, 0].RenderObject = drw;
                                            Cells[prevRow, 0].SpanCols = Cols.Count;
                                        }
                                    }
                                }
                                UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                totPieces = totPieces + totPiece;
                            }
                        }
                    }
                    else if (_printType == FPReaderType.FPS_LIST)
                    {
                        // Plain unoptimized path by utilization. A filtered copy of the two inner
                        // levels is built first, so classes and profiles with no pieces for the
                        // first job item are dropped before anything is written.
                        foreach (var itemGro in _myFileManag.DictByClassUseLSTA)
                        {
                            if (CheckIfClassIsPrintable(itemGro.Key))
                            {
                                string tmpKg = itemGro.Key;
                                Dictionary<string, Dictionary<string, List<FPProItemData>>> tmpArr = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();

                                //Aggiungiamo e mettiamo in un nuovo array solo i dati selezionati
                                foreach (var item in itemGro.Value)
                                {
                                    Dictionary<string, List<FPProItemData>> tmpDict = new Dictionary<string, List<FPProItemData>>();
                                    foreach (var item2 in item.Value)
                                    {
                                        List<FPProItemData> tmpData = new List<FPProItemData>();
                                        foreach (FPProItemData pezzo in item2.Value)
                                        {
                                            if (_header == false)
                                            {
                                                if (pezzo.item == _jobItems.ElementAt(0).item)
                                                    tmpData.Add(new FPProItemData(pezzo));
                                            }
                                            else
                                            {
                                                tmpData.Add(new FPProItemData(pezzo));
                                            }
                                        }

                                        if (tmpData.Count > 0) tmpDict.Add(item2.Key, tmpData);
                                    }

                                    if (tmpDict.Count > 0) tmpArr.Add(item.Key, tmpDict);
                                }

                                if (tmpArr.Count > 0)
                                {
                                    //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                    int curRowTotPiece = 0;
                                    int totPiece = 0;
                                    double jobWeightSum = 0;
                                    Rows.Insert(currRows);
                                    Cells[currRows, 0].Text = " ";
                                    currRows += 1;
                                    Rows.Count = Rows.Count + 1;
                                    Rows.Insert(++currRows);

                                    RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, tmpKg, out curRowTotPiece, out totPiece);
                                    if (_pgBroken && totClasses > 0)
                                    {
                                        tableTmpClass.BreakBefore = BreakEnum.Page;
                                    }
                                    Cells[currRows, 0].RenderObject = tableTmpClass;
                                    Cells[currRows, 0].SpanCols = 4;
                                    //Stampiamo tutte le descrizioni dei profili
                                    foreach (var item in tmpArr)
                                    {
                                        foreach (var item2 in item.Value)
                                        {
                                            int totTPieces = 0;
                                            int totalLength = 0;
                                            int partialTotPieces = 0;
                                            bool setBackColor = false;
                                            int partBarNum = 0;

                                            Rows.Insert(++currRows);

                                            int currRowsBar = currRows;

                                            Rows.Count = Rows.Count + 1;
                                            Rows.Insert(++currRows);

                                            double itemTotWeight = 0;

                                            // The piece table's row weights give itemTotWeight
                                            // directly; it is not recomputed from length in this
                                            // branch.
                                            if (item2.Value.Count > 0)
                                                GetTabHeaderCutListByProfLSTA(item2.Value, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref partBarNum);

                                            if (totTPieces == 0 && _isPageEmpty)
                                                _isPageEmpty = true;
                                            else _isPageEmpty = false;

                                            if (totTPieces != 0)
                                            {
                                                RenderProfileStructData profileData = new RenderProfileStructData();

                                                profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                                profileData.totNumbPieces = totTPieces;
                                                profileData.totLength = totalLength;
                                                profileData.dxfFile = item2.Value[0].dxfFile;
                                                profileData.ProfileMirroring = item2.Value[0].ProfileMirroring;
                                                profileData.usage = item2.Value[0].usage;
                                                profileData.series = item2.Value[0].series;
                                                profileData.code = item2.Value[0].code;
                                                profileData.externalTreatment = item2.Value[0].externalTreatment;
                                                profileData.internalTreatment = item2.Value[0].internalTreatment;
                                                if (string.IsNullOrEmpty(item2.Value[0].TreatmentCode))
                                                {
                                                    profileData.code = item2.Value[0].code;
                                                }
                                                else
                                                {
                                                    profileData.code = item2.Value[0].TreatmentCode;
                                                }

                                                profileData.Description = item2.Value[0].Description;

                                                RenderProfile drw = null;
                                                // Same per-unit rule as in the merged branch.
                                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                                                {
                                                    profileData.totWeight = itemTotWeight;
                                                    profileData.Singola = _jobItems[0].quantity;
                                                    drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                    jobWeightSum = jobWeightSum + (itemTotWeight / _jobItems[0].quantity);
                                                }
                                                else
                                                {
                                                    profileData.totWeight = Math.Round(itemTotWeight, 3);
                                                    drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                                    jobWeightSum = jobWeightSum + itemTotWeight;
                                                }
                                                Cells[currRowsBar, 0].RenderObject = drw;
                                                Cells[currRowsBar, 0].SpanCols = Cols.Count;
                                            }
                                        }
                                    }
                                    UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                    totPieces = totPieces + totPiece;
                                }
                            }
                        }
                    }
                    else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                    {
                        // Optimized path by utilization, walking the two inner dictionary levels.
                        foreach (var itemBAR in _myFileManag.DictByClassUseOPTA)
                        {
                            if (CheckIfClassIsPrintable(itemBAR.Key))
                            {
                                string tmpKg = itemBAR.Key;

                                //Stampiamo la classe e aggiungiamo un numero alla totalità delle classi analizzate
                                int curRowTotPiece = 0;
                                int totPiece = 0;
                                double jobWeightSum = 0;
                                Rows.Insert(currRows);
                                Cells[currRows, 0].Text = " ";
                                currRows += 1;
                                Rows.Count = Rows.Count + 1;
                                Rows.Insert(++currRows);
                                RenderTable tableTmpClass = RenderByClassInfo(ref currRows, ref totClasses, tmpKg, out curRowTotPiece, out totPiece);
                                if (_pgBroken && totClasses > 0)
                                {
                                    tableTmpClass.BreakBefore = BreakEnum.Page;
                                }
                                Cells[currRows, 0].RenderObject = tableTmpClass;
                                Cells[currRows, 0].SpanCols = 4;
                                //Stampiamo tutte le descrizioni dei profili
                                foreach (var item in itemBAR.Value)
                                {
                                    foreach (var itemBAR2 in item.Value)
                                    {
                                        int totTPieces = 0;
                                        int totalLength = 0;
                                        int partialTotPieces = 0;
                                        bool setBackColor = false;
                                        int partBarNum = 0;

                                        Rows.Insert(++currRows);
                                        int currRowsBar = currRows;

                                        Rows.Count = Rows.Count + 1;
                                        Rows.Insert(++currRows);

                                        double itemTotWeight = 0;

                                        // Same positional binding: totTPieces receives the
                                        // quantity sum and partialTotPieces comes back 0.
                                        GetTabHeaderCutListByProfOPTA(itemBAR2.Value, ref setBackColor, ref itemTotWeight, ref totalLength, ref totPiece, ref partialTotPieces, ref totTPieces, ref currRows, ref partBarNum);

                                        if (totTPieces == 0 && _isPageEmpty)
                                            _isPageEmpty = true;
                                        else _isPageEmpty = false;


                                        if (totTPieces != 0)
                                        {
                                            // The profile is described by the first piece of its
                                            // first bar.
                                            var item1 = itemBAR2.Value.ElementAt(0).Value[0];
                                            RenderProfileStructData profileData = new RenderProfileStructData();

                                            profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                            profileData.totNumbPieces = totTPieces;
                                            profileData.totLength = totalLength;
                                            profileData.dxfFile = item1.dxfFile;
                                            profileData.ProfileMirroring = item1.ProfileMirroring;
                                            profileData.usage = item1.usage;
                                            profileData.series = item1.series;
                                            profileData.code = item1.code;
                                            profileData.externalTreatment = item1.externalTreatment;
                                            profileData.internalTreatment = item1.internalTreatment;
                                            if (string.IsNullOrEmpty(item1.TreatmentCode))
                                            {
                                                profileData.code = item1.code;
                                            }
                                            else
                                            {
                                                profileData.code = item1.TreatmentCode;
                                            }
                                            profileData.Description = item1.Description;

                                            RenderProfile drw = null;
                                            profileData.totWeight = System.Math.Round(itemTotWeight, 3);

                                            drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partialTotPieces);
                                            jobWeightSum = jobWeightSum + itemTotWeight;

                                            Cells[currRowsBar, 0].RenderObject = drw;
                                            Cells[currRowsBar, 0].SpanCols = Cols.Count;
                                        }
                                    }
                                }
                                UpdatePiecesCountAndWeightInfo(curRowTotPiece, totPiece, MeasurementUnits.FormatMass(jobWeightSum, true, 1, 1));
                                totPieces = totPieces + totPiece;
                            }
                        }
                    }
                }

                // Footer, only when a piece was printed. Optimized lists get the optimizer
                // parameter box; with a header, the legend (optimized only), the config row and
                // the title follow.
                if (_isPageEmpty == false)
                {
                    if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                    {
                        Rows.Count = Rows.Count + 1;
                        Rows.Insert(++currRows);
                        DrawOptParTable(ref currRows);
                    }
                    if (_header)
                    {
                        Rows.Insert(++currRows);

                        if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                        {
                            currRows = AddLeggend(currRows);
                        }
                        currRows = AddCurrConfigInfo(currRows);
                        UpdateReportTitle(totPieces);
                    }
                }
            }
        }

        /// <summary>
        /// Renders one dictionary of unoptimized profiles on the unclassed path. With _ignoraVoce
        /// and a header, pieces are first merged across the dictionary and each entry prints the
        /// merged pieces of its profile. Otherwise each entry prints its own pieces, limited to the
        /// first job item when _header is false. Totals accumulate into totPieces and
        /// jobTotWeightSum.
        /// </summary>
        private void RenderProfInfoByCodeOrByUseLSTA(Dictionary<string, List<FPProItemData>> dctLstProf,
            ref int totPieces, ref int currRows, ref double jobTotWeightSum)
        {
            if (_ignoraVoce && _header)
            {
                List<FPProItemData> tmpListBarData = new List<FPProItemData>();
                foreach (var itemGro in dctLstProf)
                {
                    foreach (var lst in itemGro.Value)
                    {
                        FPProItemData single = new FPProItemData();

                        // Utilization merging also requires equal ElementType. Both keys compare
                        // series, code, Direction, treatments through ToString, and Values[3..5]
                        // within 0.01.
                        if (_sp_SortByUtilization)
                        {
                            single = tmpListBarData.Find(x => x.ElementType == lst.ElementType &&
                                                              x.series == lst.series &&
                                                              x.code == lst.code &&
                                                              x.Direction == lst.Direction &&
                                                              x.externalTreatment.ToString() == lst.externalTreatment.ToString() &&
                                                              x.internalTreatment.ToString() == lst.internalTreatment.ToString() &&
                                                              MathUtility.Equal(x.Values[3], lst.Values[3], 0.01) &&
                                                              MathUtility.Equal(x.Values[4], lst.Values[4], 0.01) &&
                                                              MathUtility.Equal(x.Values[5], lst.Values[5], 0.01));
                        }
                        else
                        {
                            single = tmpListBarData.Find(x => x.series == lst.series &&
                                                              x.code == lst.code &&
                                                              x.Direction == lst.Direction &&
                                                              x.externalTreatment.ToString() == lst.externalTreatment.ToString() &&
                                                              x.internalTreatment.ToString() == lst.internalTreatment.ToString() &&
                                                              MathUtility.Equal(x.Values[3], lst.Values[3], 0.01) &&
                                                              MathUtility.Equal(x.Values[4], lst.Values[4], 0.01) &&
                                                              MathUtility.Equal(x.Values[5], lst.Values[5], 0.01));
                        }


                        if (single == null)
                        {
                            // A new piece is appended as it is.
                            tmpListBarData.Add(lst);
                            FPProItemData addedPiece = tmpListBarData.Last();
                            tmpListBarData.Remove(addedPiece);
                            addedPiece.quantity = lst.quantity;
                            tmpListBarData.Add(addedPiece);
                        }
                        else
                        {
                            // A match is replaced at the end of the list by a new object with
                            // summed quantity: 4 and 1 give 5.
                            FPProItemData mergedPiece = new FPProItemData(single);
                            tmpListBarData.Remove(single);
                            mergedPiece.quantity = mergedPiece.quantity + lst.quantity;
                            tmpListBarData.Add(mergedPiece);
                        }
                    }
                }

                //Si stamano in base all'utilizzo
                if (_sp_SortByUtilization)
                {
                    // Declared outside the loop, so row colouring continues across the profile
                    // tables of this dictionary.
                    bool setBackColor = false;
                    foreach (var itemGru in dctLstProf)
                    {
                        // Printability is checked on the classType of the entry's first piece.
                        string label = itemGru.Value[0].classType;
                        FPProItemData testCodeTmp = itemGru.Value[0];
                        if (CheckIfClassIsPrintable(label))
                        {
                            int totPieceWeight = 0;
                            double totWeight = 0;
                            int totLength = 0;
                            int partBarNum = 0;

                            Rows.Count = Rows.Count + 1;
                            Rows.Insert(++currRows);

                            List<FPProItemData> tmpListBarToPrint = new List<FPProItemData>();

                            foreach (var alldata in tmpListBarData)
                            {
                                // Merged entries match the entry's first piece on series, code and
                                // both treatments.
                                if ((testCodeTmp.series + testCodeTmp.code + testCodeTmp.externalTreatment.name + testCodeTmp.externalTreatment.color +
                                     testCodeTmp.internalTreatment.name + testCodeTmp.internalTreatment.color) ==
                                    (alldata.series + alldata.code + alldata.externalTreatment.name + alldata.externalTreatment.color +
                                     alldata.internalTreatment.name + alldata.internalTreatment.color))
                                {
                                    tmpListBarToPrint.Add(alldata);
                                }
                            }

                            // Reserved drawing row, above the table.
                            int prevRow = currRows;
                            Rows.Count = Rows.Count + 1;
                            Rows.Insert(++currRows);

                            if (tmpListBarToPrint.Count > 0)
                                GetTabHeaderCutListByProfLSTA(tmpListBarToPrint, ref setBackColor, ref totWeight, ref totLength, ref totPieces, ref partBarNum, ref totPieceWeight, ref currRows, ref partBarNum);

                            if (totPieceWeight == 0 && _isPageEmpty)
                                _isPageEmpty = true;
                            else _isPageEmpty = false;


                            if (totPieceWeight != 0)
                            {
                                RenderProfileStructData profileData = new RenderProfileStructData();

                                profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                profileData.totNumbPieces = totPieceWeight;
                                profileData.totLength = totLength;
                                profileData.dxfFile = itemGru.Value[0].dxfFile;
                                profileData.ProfileMirroring = itemGru.Value[0].ProfileMirroring;
                                profileData.usage = itemGru.Value[0].usage;
                                profileData.series = itemGru.Value[0].series;
                                profileData.code = itemGru.Value[0].code;
                                profileData.totWeight = totWeight;
                                profileData.externalTreatment = itemGru.Value[0].externalTreatment;
                                profileData.internalTreatment = itemGru.Value[0].internalTreatment;
                                if (string.IsNullOrEmpty(itemGru.Value[0].TreatmentCode))
                                {
                                    profileData.code = itemGru.Value[0].code;
                                }
                                else
                                {
                                    profileData.code = itemGru.Value[0].TreatmentCode;
                                }

                                profileData.Description = itemGru.Value[0].Description;

                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                                {
                                    profileData.Singola = _jobItems[0].quantity;
                                    // In per-unit mode the drawing shows the weight divided by the
                                    // first job item's quantity, while jobTotWeightSum still adds
                                    // the full weight.
                                    profileData.totWeight = totWeight / _jobItems[0].quantity;
                                }

                                RenderProfile drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partBarNum);
                                Cells[prevRow, 0].RenderObject = drw;
                                Cells[prevRow, 0].SpanCols = Cols.Count;
                                // Render divides this sum later, only when rdbMPIRs is checked.
                                jobTotWeightSum = jobTotWeightSum + totWeight;
                            }
                        }
                    }
                }
                else
                {
                    // By-code merged path: the same matching and row reservation as above, without
                    // dividing the drawing weight.
                    bool setBackColor = false;
                    foreach (var itemGru in dctLstProf)
                    {
                        FPProItemData testCodeTmp = itemGru.Value[0];
                        string label = itemGru.Value[0].classType;
                        if (CheckIfClassIsPrintable(label))
                        {
                            FPProItemData itemTest = itemGru.Value[0];

                            int totPieceWeight = 0;
                            double totWeight = 0;
                            int totLength = 0;
                            int partBarNum = 0;

                            Rows.Count = Rows.Count + 1;
                            Rows.Insert(++currRows);

                            List<FPProItemData> tmpListBarToPrint = new List<FPProItemData>();


                            // Key: series, code and both treatments' name and colour.
                            foreach (var alldata in tmpListBarData)
                            {
                                if (itemTest.series + itemTest.code + itemTest.externalTreatment.name + itemTest.externalTreatment.color +
                                    itemTest.internalTreatment.name + itemTest.internalTreatment.color ==
                                    alldata.series + alldata.code + alldata.externalTreatment.name + alldata.externalTreatment.color +
                                    alldata.internalTreatment.name + alldata.internalTreatment.color)
                                {
                                    tmpListBarToPrint.Add(alldata);
                                }
                            }

                            int prevRow = currRows;
                            Rows.Count = Rows.Count + 1;
                            Rows.Insert(++currRows);

                            if (tmpListBarToPrint.Count > 0)
                                GetTabHeaderCutListByProfLSTA(tmpListBarToPrint, ref setBackColor, ref totWeight, ref totLength, ref totPieces, ref partBarNum, ref totPieceWeight, ref currRows, ref partBarNum);

                            if (totPieceWeight == 0 && _isPageEmpty)
                                _isPageEmpty = true;
                            else _isPageEmpty = false;


                            if (totPieceWeight != 0)
                            {
                                RenderProfileStructData profileData = new RenderProfileStructData();

                                profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                profileData.totNumbPieces = totPieceWeight;
                                profileData.totLength = totLength;
                                profileData.dxfFile = itemGru.Value[0].dxfFile;
                                profileData.ProfileMirroring = itemGru.Value[0].ProfileMirroring;
                                profileData.usage = itemGru.Value[0].usage;
                                profileData.series = itemGru.Value[0].series;
                                profileData.code = itemGru.Value[0].code;
                                profileData.totWeight = totWeight;
                                profileData.externalTreatment = itemGru.Value[0].externalTreatment;
                                profileData.internalTreatment = itemGru.Value[0].internalTreatment;
                                if (string.IsNullOrEmpty(itemGru.Value[0].TreatmentCode))
                                {
                                    profileData.code = itemGru.Value[0].code;
                                }
                                else
                                {
                                    profileData.code = itemGru.Value[0].TreatmentCode;
                                }
                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                                {
                                    // Singola is set in per-unit mode, but the weight is not
                                    // divided here.
                                    profileData.Singola = _jobItems[0].quantity;
                                }
                                profileData.Description = itemGru.Value[0].Description;

                                RenderProfile drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partBarNum);
                                Cells[prevRow, 0].RenderObject = drw;
                                Cells[prevRow, 0].SpanCols = Cols.Count;
                                jobTotWeightSum = jobTotWeightSum + totWeight;
                            }
                        }
                    }
                }
            }
            else
            {
                // Unmerged path. Each entry's pieces are copied, keeping only the first job item's
                // pieces when _header is false.
                foreach (var itemGru in dctLstProf)
                {
                    List<FPProItemData> pieces = new List<FPProItemData>();
                    foreach (FPProItemData pez in itemGru.Value)
                    {
                        if (_header == false)
                        {
                            if (pez.item == _jobItems.ElementAt(0).item)
                                pieces.Add(new FPProItemData(pez));
                        }
                        else
                        {
                            pieces.Add(new FPProItemData(pez));
                        }
                    }

                    // Entries with no pieces left write nothing.
                    if (pieces.Count > 0)
                    {
                        FPProItemData testCodeTmp = pieces.ElementAt(0);

                        //Si aggiunge l'info del header
                        string label = testCodeTmp.classType;
                        if (CheckIfClassIsPrintable(label))
                        {
                            int totPieceWeight = 0;
                            double totWeight = 0;
                            int totLength = 0;
                            int partBarNum = 0;
                            bool setBackColor = false;

                            // Inserts the reserved drawing row at the cursor without moving it;
                            // the table then starts one row further down.
                            Rows.Insert(currRows);
                            int prevRow = currRows;

                            Rows.Count = Rows.Count + 1;
                            Rows.Insert(++currRows);

                            if (pieces.Count > 0)
                                GetTabHeaderCutListByProfLSTA(pieces, ref setBackColor, ref totWeight, ref totLength, ref totPieces, ref partBarNum, ref totPieceWeight, ref currRows, ref partBarNum);

                            if (totPieceWeight == 0 && _isPageEmpty)
                                _isPageEmpty = true;
                            else _isPageEmpty = false;


                            if (totPieceWeight != 0)
                            {
                                RenderProfileStructData profileData = new RenderProfileStructData();
                                // One extra row after the table.
                                Rows.Insert(++currRows);


                                // The weight is recomputed from the total length: density 2 and
                                // length 3000 give 6.
                                double density = ProfileCache.GetDensity(pieces[0].code);
                                totWeight = 0;
                                if (density > 0)
                                {
                                    totWeight = totWeight + Math.Round((density * (double)totLength) / 1000d, 3);
                                }
                                profileData.currentRegularLineWidth = _currentRegularLineWidth;
                                profileData.totNumbPieces = totPieceWeight;
                                profileData.totLength = totLength;
                                profileData.dxfFile = pieces[0].dxfFile;
                                profileData.ProfileMirroring = pieces[0].ProfileMirroring;
                                profileData.usage = pieces[0].usage;
                                profileData.series = pieces[0].series;
                                profileData.code = pieces[0].code;
                                profileData.externalTreatment = pieces[0].externalTreatment;
                                profileData.internalTreatment = pieces[0].internalTreatment;
                                if (string.IsNullOrEmpty(pieces[0].TreatmentCode))
                                {
                                    profileData.code = pieces[0].code;
                                }
                                else
                                {
                                    profileData.code = pieces[0].TreatmentCode;
                                }
                                profileData.totWeight = totWeight;
                                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                                {
                                    profileData.Singola = _jobItems[0].quantity;
                                }
                                profileData.Description = pieces[0].Description;

                                RenderProfile drw = null;
                                drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, partBarNum);

                                Cells[prevRow, 0].RenderObject = drw;
                                Cells[prevRow, 0].SpanCols = Cols.Count;
                                jobTotWeightSum = jobTotWeightSum + totWeight;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the optimized profiles on the unclassed path. Each value of dctLstProf is one
        /// profile's bars keyed by bar id. Each is printed by GetTabHeaderCutListByProfOPTA and
        /// topped by a RenderProfile with bar count, bar length and weight. Pieces are added to
        /// totPieces and weights to jobTotWeightSum.
        /// </summary>
        private void RenderProfInfoByCodeOrByUseOPTA(Dictionary<string, Dictionary<string, List<FPProItemData>>> dctLstProf,
            ref int totPieces, ref int currRows, ref double jobTotWeightSum)
        {

            foreach (var itemGru in dctLstProf.Values)
            {
                //Si aggiunge l'info del header
                FPProItemData testCodeTmp = itemGru.Values.ElementAt(0)[0];
                // Printability follows the classType of the profile's first piece.
                string label = testCodeTmp.classType;
                if (CheckIfClassIsPrintable(label))
                {
                    int totPieceWeight = 0;
                    double totWeight = 0;
                    int totLength = 0;
                    int tabHeight = 0;
                    int partBarNum = 0;
                    bool setBackColor = false;

                    // Only the vertical layout inserts a row here. In both layouts the row at the
                    // cursor is the one reserved for the drawing.
                    if (!_isHorizontalMode)
                        Rows.Insert(currRows);
                    int curRowTotPiece = currRows;

                    //Si fa il primo passagio per avere i dati e creare il testo
                    Rows.Count = Rows.Count + 1;
                    // The table starts one row below the reserved drawing row.
                    Rows.Insert(++currRows);
                    // tabHeight is reset to 0 and handed to RenderProfile. totPieceWeight receives
                    // the quantity sum.
                    GetTabHeaderCutListByProfOPTA(itemGru, ref setBackColor, ref totWeight, ref totLength, ref totPieces,
                        ref tabHeight, ref totPieceWeight, ref currRows, ref partBarNum);

                    if (totPieceWeight == 0 && _isPageEmpty)
                        _isPageEmpty = true;
                    else _isPageEmpty = false;


                    if (totPieceWeight != 0)
                    {
                        if (!_isHorizontalMode)
                        {
                            // Vertical layout only: one extra row after the table.
                            Rows.Insert(++currRows);
                        }
                        RenderProfileStructData profileData = new RenderProfileStructData();

                        FPProItemData item = itemGru.Values.ElementAt(0)[0];

                        double density = ProfileCache.GetDensity(item.code);
                        totWeight = 0;
                        // The weight comes from bar lengths, since the table sums bar length × bar
                        // quantity: density 1.2 and 13000 give 15.6.
                        if (density > 0)
                        {
                            totWeight = totWeight + Math.Round((density * (double)totLength) / 1000d, 3);
                        }
                        profileData.currentRegularLineWidth = _currentRegularLineWidth;
                        profileData.totNumbPieces = totPieceWeight;
                        profileData.totLength = totLength;
                        profileData.dxfFile = item.dxfFile;
                        profileData.ProfileMirroring = item.ProfileMirroring;
                        profileData.usage = item.usage;
                        profileData.series = item.series;
                        if (string.IsNullOrEmpty(item.TreatmentCode))
                        {
                            profileData.code = item.code;
                        }
                        else
                        {
                            profileData.code = item.TreatmentCode;
                        }
                        profileData.externalTreatment = item.externalTreatment;
                        profileData.internalTreatment = item.internalTreatment;
                        profileData.Description = item.Description;
                        profileData.totWeight = totWeight;

                        // Bar count over all job bars of the same profile, with arc lists using
                        // OPAItems.
                        var barsById = CurrentJob.OPTItems.GroupBy(lsal => lsal.BarId);
                        if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                        {
                            barsById = CurrentJob.OPAItems.GroupBy(lsal => lsal.BarId);
                        }

                        foreach (var barretta in barsById)
                        {
                            FPProItemData prof = barretta.First();

                            //Cerchiamo il profilo barretta
                            if ((prof.code == profileData.code) || (prof.TreatmentCode == profileData.code))
                            {
                                if (prof.series == profileData.series && prof.internalTreatment.color == profileData.internalTreatment.color
                                    && prof.internalTreatment.name == profileData.internalTreatment.name && prof.externalTreatment.name == profileData.externalTreatment.name
                                    && prof.externalTreatment.color == profileData.externalTreatment.color)
                                {
                                    if (prof.MultiBar > 1)
                                    {
                                        // Quantity 4 with MultiBar 2 adds 2 bars.
                                        profileData.NumBarre = profileData.NumBarre + (prof.quantity / prof.MultiBar);
                                        profileData.length = prof.BarLengthHeader;
                                    }
                                    else
                                    {
                                        profileData.NumBarre = profileData.NumBarre + prof.quantity;
                                        profileData.length = prof.BarLengthHeader;
                                    }
                                }
                            }
                        }
                        RenderProfile drw = new RenderProfile(profileData, _sp_printPage, "RENDERPROFILE", null, tabHeight);

                        Cells[curRowTotPiece, 0].RenderObject = drw;
                        Cells[curRowTotPiece, 0].SpanCols = Cols.Count;
                        jobTotWeightSum = jobTotWeightSum + totWeight;

                    }
                }
            }
        }

        /// <summary>
        /// Adds a small table of weights per class after the unclassed list. Pieces of this print
        /// type with ExcludeFromDriverExport 0 are grouped by class, then by bar. Each bar
        /// contributes its first piece's length × quantity × density / 1000, rounded to three
        /// decimals.
        /// </summary>
        private void RenderResocontoTable(ref int currRow)
        {
            Dictionary<string, double> classType = new Dictionary<string, double>();
            //Si raggruppano tutte le elementi classificati nella stessa classe
            foreach (var item in _myFileManag.FpProDataList.Where(x => x.readerType == _printType && x.ExcludeFromDriverExport == 0).GroupBy(x => x.classType).ToList())
            {
                double temp = 0;
                double totW = 0;
                // Example: first piece length 6000, quantity 2, density 1.1 gives 12000 × 1.1 /
                // 1000 = 13.2. Other pieces of the bar are not read.
                foreach (var barre in item.GroupBy(x => x.BarId).ToList())
                {
                    FPProItemData firstBarPiece = barre.First();
                    totW = 0;
                    totW = totW + firstBarPiece.length * firstBarPiece.quantity;
                    temp = temp + Math.Round((totW * ProfileCache.GetDensity(firstBarPiece.code)) / 1000d, 3);
                }
                // Per-unit mode divides the class weight by the first job item's quantity.
                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header && _printType == FPReaderType.FPS_LIST)
                {
                    // Class keys come from GroupBy, so each is added once.
                    classType.Add(item.Key, temp / _jobItems[0].quantity);
                }
                else
                {
                    classType.Add(item.Key, temp);
                }
            }

            // Nothing is added when no piece qualifies.
            if (classType.Count > 0)
            {
                // Two heading rows, the title and the column titles, then one row per class.
                RenderTable result = new RenderTable(classType.Count + 2, 2);
                result.Width = 100;
                result.Cols[1].Width = 15;

                int count = 0;
                foreach (var item in classType)
                {
                    // Class rows start at row 2, below the two heading rows.
                    RepStyle.SetCellStyle(result.Cells[count + 2, 0], item.Key, false, false, _currentRegularFontSize);
                    RepStyle.SetCellStyle(result.Cells[count + 2, 1], MeasurementUnits.FormatMass(item.Value, false, -1, -1), false, false, _currentRegularFontSize);
                    result.Style.GridLines.All = RepStyle.GridLineStyle;
                    count++;
                }

                result.Cells[0, 0].SpanCols = 2;
                RepStyle.SetBoldCellStyle(result.Cells[0, 0], FppTranslatorMsg.GetValue("RESOCONTO_PESI_PER_CLASSE_2", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);
                RepStyle.SetBoldCellStyle(result.Cells[1, 0], FppTranslatorMsg.GetValue("CLASSE", ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                RepStyle.SetBoldCellStyle(result.Cells[1, 1], string.Format("{0}({1})", FppTranslatorMsg.GetValue("PESO", ""), MeasurementUnits.CurrentMassUnit), false, AlignHorzEnum.Left, _currentRegularFontSize, true);

                // With a width of 100, an X of half the A4 width minus 50 centres the table.
                result.X = (FppUtility.GetA4Width / 2) - 50;

                Rows.Count = Rows.Count + 1;
                Rows.Insert(++currRow);

                // Placed in column 2 of a new row, spanning Cols.Count - 5 columns.
                Cells[currRow, 2].SpanCols = Cols.Count - 5;
                Cells[currRow, 2].RenderObject = result;
            }
        }

        /// <summary>
        /// Builds the one-row pieces and weight box of a class from the PIECEWEIGHTINFO section.
        /// Each visible column shows its translated title with a colon, and the value goes in the
        /// next column.
        /// </summary>
        public RenderTable GetTabPieceWeightInfo(int totPieces, string totWeight)
        {
            List<ColumnDetailBase> listheader = ConfigRead.ReadColDataCUTL(_sp_printPage, __sp_sectionPieceWeightInfo);
            TableDrawBase tabDraw = ConfigRead.ReadTabDataBase(_sp_printPage, __sp_sectionPieceWeightInfo);

            RenderTable resTab = new RenderTable(1, tabDraw.tabColCount);
            resTab.Cols.Count = tabDraw.tabColCount;

            //Creiamo la tabella per accumulare conteggio dei peix, loro totale ed il peso totale
            foreach (ColumnDetailBase ch in listheader)
            {
                // Titles other than the two handled here print an empty value.
                string str = "";
                bool visible = ch.isVisible;
                switch (ch.title)
                {
                    case "NUMERO_PEZZI":
                        str = totPieces.ToString();
                        // By-class printing always shows the piece count, whatever the config
                        // says.
                        if (_sp_PrintProfileByClass)
                        {
                            visible = true;
                        }
                        break;
                    case "PESO_TOTALE_2":
                        str = totWeight;
                        break;
                }

                if (visible)
                {
                    string labelTemp = FppTranslatorMsg.GetValue(ch.title, "");
                    // A colon is appended only when the translation has none.
                    if (!labelTemp.Contains(":"))
                        labelTemp = labelTemp + ":";

                    if (ch.isBold)
                        RepStyle.SetBoldCellStyle(resTab.Cells[0, ch.col], labelTemp, false, AlignHorzEnum.Left, _currentRegularFontSize, false);
                    else
                        RepStyle.SetCellStyle(resTab.Cells[0, ch.col], labelTemp, false, false, _currentRegularFontSize);

                    // The value goes in ch.col + 1, which must lie inside the configured column
                    // count.
                    RepStyle.SetCellStyle(resTab.Cells[0, ch.col + 1], str, false, true, _currentRegularFontSize);
                }
            }

            return resTab;
        }

        /// <summary>
        /// Writes the optimizer parameter box: a title row, then four label and value rows for
        /// front, end, blade and positioning waste. The values come from the OPA header for arc
        /// lists and from the OPT header otherwise.
        /// </summary>
        private void DrawOptParTable(ref int currRows)
        {
            RenderTable costTab = new RenderTable(4,2);
            costTab.CellStyle.Borders.All = null;
            costTab.Cols[0].Width = 150;
            costTab.Cols[1].Width = 50;

            // The title spans both columns and is underlined with a bold bottom border.
            costTab.Cells[0, 0].SpanCols = 2;
            costTab.Cells[0, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
            RepStyle.SetBoldCellStyle(costTab.Cells[0, 0], FppTranslatorMsg.GetValue("PARAMETRI_OTTIMIZZATORE", ""), false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, true);

            // The last argument alternates false and true from row to row.
            RepStyle.SetBoldCellStyle(costTab.Cells[1, 0], FppTranslatorMsg.GetValue("SCARTO_TESTA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            RepStyle.SetBoldCellStyle(costTab.Cells[2, 0], FppTranslatorMsg.GetValue("SCARTO_CODA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            RepStyle.SetBoldCellStyle(costTab.Cells[3, 0], FppTranslatorMsg.GetValue("SCARTO_LAMA_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            RepStyle.SetBoldCellStyle(costTab.Cells[4, 0], FppTranslatorMsg.GetValue("SCARTO_POSIZIONAMENTO_3", ""), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);

            string frontWaste = string.Empty;
            string endWaste = string.Empty;
            string bladeWaste = string.Empty;
            string positioningWaste = string.Empty;
            if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                frontWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPAHeaderData.FrontWaste, true, false, 1, 3, false, false);
                endWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPAHeaderData.EndWaste, true, false, 1, 3, false, false);
                bladeWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPAHeaderData.BladeWaste, true, false, 1, 3, false, false);
                positioningWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPAHeaderData.PositioningWaste, true, false, 1, 3, false, false);
            }
            else
            {
                frontWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPTHeaderData.FrontWaste, true, false, 1, 3, false, false);
                endWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPTHeaderData.EndWaste, true, false, 1, 3, false, false);
                bladeWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPTHeaderData.BladeWaste, true, false, 1, 3, false, false);
                positioningWaste = MeasurementUnits.FormatDistance(RendererBase._fppFileManagerData.OPTHeaderData.PositioningWaste, true, false, 1, 3, false, false);
            }

            RepStyle.SetBoldCellStyle(costTab.Cells[1, 1], frontWaste, false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            RepStyle.SetBoldCellStyle(costTab.Cells[2, 1], endWaste, false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);
            RepStyle.SetBoldCellStyle(costTab.Cells[3, 1], bladeWaste, false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
            RepStyle.SetBoldCellStyle(costTab.Cells[4, 1], positioningWaste, false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, true);

            // A blank row first, then the box in column 1 spanning Cols.Count - 2 columns. The
            // cursor ends on the box row.
            Rows.Insert(currRows);
            Cells[currRows, 0].Text = " ";
            currRows += 1;
            Rows.Insert(currRows);

            Cells[currRows, 1].SpanCols = Cols.Count - 2;
            Cells[currRows, 1].RenderObject = costTab;
            Cells[currRows, 1].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
            Cells[currRows, 1].CellStyle.Borders.All = LineDef.Default;
        }

        #region Utility
        /// <summary>
        /// Decides whether a class is printed: the part of the key before the first '|' is looked
        /// up in _printableClass. Unknown classes print, and known ones follow IsPrintable. A null
        /// key makes Split throw.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            string[] liststring = profileClassName.Split('|');

            // Passes the class name to the main menu on every check.
            _mainMenuExp.ListPrintableClasses(liststring[0]);

            GruppiStampaInfo tmpClass = _printableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == liststring[0]);

            if ((tmpClass == null) || (tmpClass.IsPrintable == true))
                return true;

            return false;
        }

        /// <summary>
        /// Starts a class. Builds a one-row box with the translated class label and the name
        /// spanning five cells, decides the page break, counts the class and returns the row for
        /// the totals. currRows is only read.
        /// </summary>
        private RenderTable RenderByClassInfo(ref int currRows, ref int totClasses, string classTypeName, out int curRowTotPiece, out int totPieces)
        {
            //Aggiungiamo la classe che verrà stampata
            RenderTable tableTmp = new RenderTable(1, 6);

            // _pgBroken is decided before counting, so the first class (totClasses 0) gets false
            // and every later class gets true when separate pages are on.
            if (_differentPages && totClasses > 0)
            {
                _pgBroken = true;
            }
            else
            {
                _pgBroken = false;
            }

            totClasses = totClasses + 1;
            RepStyle.SetBoldCellStyle(tableTmp.Cells[0, 0], FppTranslatorMsg.GetValue("CLASSE", ":"), false, _currentRegularFontSize, 0.5);
            tableTmp.Cells[0, 1].SpanCols = 5;
            RepStyle.SetCellStyle(tableTmp.Cells[0, 1], classTypeName, false, true, _currentRegularFontSize);

            //Inseriamo l'informazione del totale delle barre che verrà inserito solo alla fine
            curRowTotPiece = currRows;

            // Resets the caller's per-class piece counter.
            totPieces = 0;

            return tableTmp;
        }

        /// <summary>
        /// Puts the pieces and weight box in column 4 of the class row, spanning the remaining
        /// columns. The row must be the one recorded by RenderByClassInfo.
        /// </summary>
        private void UpdatePiecesCountAndWeightInfo(int curRowTotPiece, int totPieces, string totWeight)
        {
            RenderTable tableTmp = GetTabPieceWeightInfo(totPieces, totWeight);
            Cells[curRowTotPiece, 4].SpanCols = Cols.Count - 4;
            Cells[curRowTotPiece, 4].RenderObject = tableTmp;
        }

        /// <summary>
        /// Returns null for null, keeps null elements, and rebuilds the others through the
        /// FPProItemData constructor.
        /// </summary>
        private static List<FPProItemData> CloneList(List<FPProItemData> oldList)
        {
            if (oldList == null)
                return null;

            return oldList.Select(item => item == null ? null : new FPProItemData(item)).ToList();
        }

        /// <summary>
        /// Sets TitleMessage from the print type. Optimized titles add the cycle count, arc titles
        /// add the ARCHI text, and unoptimized titles add the piece count except in the per-unit
        /// single-item report.
        /// </summary>
        private void UpdateReportTitle(int totPieces)
        {
            string txt = "";
            if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                txt = FppTranslatorMsg.GetValue("DISTINTA_DI_TAGLIO_OTTIMIZZ_CICLI_TAGLIO", "");
                // Drops the last two characters of the translation before appending
                // CurrentJob.NumCyclesOpt, so the translation needs at least two characters.
                txt = txt.Substring(0, txt.Length - 2);
                txt = txt + CurrentJob.NumCyclesOpt;
            }
            else if (_printType == FPReaderType.FPS_LIST)
            {
                txt = FppTranslatorMsg.GetValue("DISTINTA_DI_TAGLIO_NON_OTTIMIZZATA", "");
            }

            if (_printType == FPReaderType.FPS_LIST)
            {
                //Scriviamo il totale solo se abbiamo spuntato la casella
                if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value && !_header)
                {
                    // In per-unit mode the piece total is left out of the title.
                    TitleMessage = txt;
                }
                else
                {
                    // Example: a total of 48 gives the title text, " - 48 " and the translated
                    // pieces word.
                    TitleMessage = string.Format("{0} - {1} {2}", txt, totPieces.ToString(), FppTranslatorMsg.GetValue("PEZZI_2", ""));
                }
            }
            else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                if (_printType == FPReaderType.FPS_OPT_LIST_ARC)
                {
                    // For arc lists the cycle text is followed by " - " and the translated ARCHI
                    // text.
                    TitleMessage = string.Format("{0} - {1} ", txt, FppTranslatorMsg.GetValue("ARCHI", ""));
                }
                else TitleMessage = txt;
            }
        }
        #endregion

        #region Unottimized
        /// <summary>
        /// Unclassed path. Prints profiles by code or by utilization for unoptimized lists and by
        /// code for optimized ones, then the footer.
        /// </summary>
        private void Render(ref int currRows)
        {
            int totPieces = 0;
            double jobTotWeightSum = 0;

            if (_printType == FPReaderType.FPS_LIST)
            {
                //Si stampano in base al codice del profilo
                if (_myFileManag.DictByCodeLSTA.Count > 0 && _sp_SortByCode)
                {
                    // One call with the whole by-code dictionary.
                    RenderProfInfoByCodeOrByUseLSTA(_myFileManag.DictByCodeLSTA, ref totPieces, ref currRows, ref jobTotWeightSum);
                }
                //Si stamano in base all'utilizzo
                else if (_myFileManag.DictByUseLSTA.Count > 0 && _sp_SortByUtilization)
                {
                    // One call per outer entry of the utilization dictionary, with totals carried
                    // across calls.
                    foreach (var item in _myFileManag.DictByUseLSTA)
                    {
                        RenderProfInfoByCodeOrByUseLSTA(item.Value, ref totPieces, ref currRows, ref jobTotWeightSum);
                    }
                }
            }
            else if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
            {
                //Si stampano in base
                if (_myFileManag.DictByCodeOPTA.Count > 0 && _sp_SortByCode)
                {
                    // Optimized lists always have _sp_SortByCode set, so only an empty dictionary
                    // skips them.
                    RenderProfInfoByCodeOrByUseOPTA(_myFileManag.DictByCodeOPTA, ref totPieces, ref currRows, ref jobTotWeightSum);


                }
            }

            // Footer only when at least one piece was printed.
            if (_isPageEmpty == false)
            {
                if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                {
                    Rows.Insert(++currRows);
                    DrawOptParTable(ref currRows);
                }
                // With a header, the legend (optimized only), the configuration row and the title
                // follow.
                if (_header)
                {
                    Rows.Insert(++currRows);

                    if (_printType == FPReaderType.FPS_OPT_LIST || _printType == FPReaderType.FPS_OPT_LIST_ARC)
                    {
                        currRows = AddLeggend(currRows);
                    }
                    currRows = AddCurrConfigInfo(currRows);
                    UpdateReportTitle(totPieces);
                }
                else
                {
                    // Without a header, a total weight box is drawn in column 3, spanning three
                    // columns, after a blank row.
                    Rows.Insert(currRows);
                    Cells[currRows, 0].Text = " ";
                    currRows += 1;
                    Rows.Insert(currRows);
                    Cells[currRows, 3].SpanCols = 3;

                    RenderTable tableTmp = new RenderTable(1, 2);
                    tableTmp.CellStyle.Borders.All = null;
                    tableTmp.Cols[0].Width = 150;
                    tableTmp.Cols[1].Width = 50;

                    RepStyle.SetBoldCellStyle(tableTmp.Cells[0, 0], FppTranslatorMsg.GetValue("PESO_TOTALE_2", ""),false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                    // rdbMPIRs divides the job weight by the first job item's quantity: 30 over 3
                    // gives 10 before formatting.
                    if (_mainMenuExp.rdbMPIRs.IsChecked.Value && !_header)
                    {
                        RepStyle.SetBoldCellStyle(tableTmp.Cells[0, 1], MeasurementUnits.FormatMass(jobTotWeightSum / _jobItems[0].quantity, true, 1, 1), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                    }
                    else
                    {
                        RepStyle.SetBoldCellStyle(tableTmp.Cells[0, 1], MeasurementUnits.FormatMass(jobTotWeightSum, true, 1, 1), false, AlignVertEnum.Center, AlignHorzEnum.Left, _currentRegularFontSize, false);
                    }

                    Cells[currRows, 3].RenderObject = tableTmp;
                    Cells[currRows, 3].CellStyle.TextAlignHorz = AlignHorzEnum.Center;
                    Cells[currRows, 3].CellStyle.Borders.All = LineDef.Default;
                }
            }
        }
        #endregion
    }
}
