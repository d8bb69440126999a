/*
 * Builds the fittings list section of a C1 print document as a one-column RenderTable; the main
 * constructor fills it and then adds it to the document body, and each row holds a nested table
 * for a class or type header, a column-title row or one fitting. The constructor reads page
 * options and two database lookups, then RenderLst calls RenderFittingsListTable. That method
 * either merges the current job's fittings by brand, code and treatment (ignore-item mode) or
 * lists every job item's fittings as they are, then sorts them and walks them in order. On each
 * change of type, or of class when grouping by class, it emits a header and calls
 * RenderFittingsListTitles, which stores the visible columns and table settings that DrawTableData
 * then reads to build each data row. A running row index, passed by ref through these calls,
 * tracks where the next row goes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using C1.C1Preview;
using FppUtilities;
using FppTranslator;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.DataSources;
using System.Text.RegularExpressions;
using static DorraLor.FpPro.Dal_m.GruppiStampa;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.Measures;
using System.Globalization;
using System.Drawing.Imaging;
using DorraLor.FpPro.Dal_m.BL;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The outer table is created with one row and one column; every content row puts its nested
    /// table into column 0, and rows are added by inserting at an index that grows as rendering
    /// goes on.
    /// </summary>
    public class RenderFittingsList : RenderTable
    {
        /// <summary>
        /// Job items whose FITList feeds the normal mode and whose quantity values divide per-unit
        /// amounts; for spare parts and gaskets the division uses the first entry, index 0.
        /// </summary>
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Menu whose checkboxes and tolerance text boxes are read while rendering; every checkbox
        /// read goes through IsChecked.Value, so each one is expected to hold a value.
        /// </summary>
        private MainMenuExp _mainMenuExp;

        private int totPgs = 1;
        /// <summary>
        /// Filled with the translated list title only when rendering without a header offset
        /// (deltaHeader &lt;= 0); with an offset it stays empty.
        /// </summary>
        public string TitleMessage = string.Empty;

        /// <summary>
        /// Print-group settings loaded once per instance; a class name missing from this list
        /// counts as printable.
        /// </summary>
        List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// Accessory rows matched on code, series and brand to decide how spare-part quantities are
        /// rounded.
        /// </summary>
        List<ACCDATA> _lstAccSilicone;
        /// <summary>
        /// Set by the latest RenderFittingsListTitles call and read by DrawTableData, so a title
        /// row must be rendered before any data row that uses these columns.
        /// </summary>
        List<ColumnDetailExtended> _listVisibleColumns;
        /// <summary>
        /// Table settings (column count, row height, alternate shading, grid) set with the column
        /// list above and read the same way; DrawTableData reads it before its try block.
        /// </summary>
        TableDrawCUTL _tabDraw;
        int _currentRegularFontSize;
        bool pgBroken;
        /// <summary>
        /// Count of class headers emitted so far; the second and later ones get spacer rows and,
        /// when separate pages are chosen, a page break before them.
        /// </summary>
        int totClasses;
        int defaultTempHeight;
        /// <summary>
        /// Header offset from the constructor; above zero it inserts an extra top row, skips
        /// setting the title and switches spare-part quantities to the unrounded path.
        /// </summary>
        double _deltaHeader;
        /// <summary>
        /// True only when the caller enables item detail and the ignore-item checkbox is ticked;
        /// then fittings are merged across items and the item columns show "-".
        /// </summary>
        bool _ignoraVoce = false;
        int _bodyHDefaultPage = 0;

        /// <summary>
        /// Removes the characters \ / : * ? &lt; &gt; | from a fitting code so it can form part of
        /// a picture file path; for example "AB/12*C" becomes "AB12C".
        /// </summary>
        public string PurgeExtraCharInFitting(string codeToClean)
        {
            return Regex.Replace(codeToClean, @"[\\/:*?><|\\\\]", "");
        }

        /// <summary>
        /// Renders nothing and loads none of the lookups, column settings or job data that the
        /// render methods need.
        /// </summary>
        public RenderFittingsList()
        {
            
        }


        /// <summary>
        /// Costructor
        /// <para>Create new instance of class</para>
        /// </summary>
        /// <param name="doc">Print document</param>
        /// <param name="jobItems">Items data</param>
        /// <param name="mainMenuExp">Main menu options</param>
        /// <param name="voceEnable">Item detail enabled</param>
        /// <param name="deltaHeader">Header offset</param>
        public RenderFittingsList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, bool voceEnable, double deltaHeader = 0)
            : 
            base(1, 1)
        {
            
            // The regular font size for every cell comes from the page options configured for this
            // report section.
            DrawPageOptions dpo = ConfigRead.ReadPageDrawOpt("RENDERFITTINGSLIST", "PAGEOPTIONS");
            _bodyHDefaultPage = Template.Default(doc).BodyHeightDefaultPage;
            _currentRegularFontSize = dpo.pageFontSize;
            // These three fields must be set before RenderLst runs, because the render methods
            // read them rather than taking them as arguments.
            _mainMenuExp = mainMenuExp;
            _jobItems = jobItems;
            _deltaHeader = deltaHeader;

            // The default connection string is used unless the configured database type is MySQL,
            // in which case the MySQL one is chosen; the query handler is initialised with it
            // before the two lookups below are loaded.
            string db = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                db = FPPDbConnIni.FPProMySql.ConnectionString;

            QueryHandler.InitQueryHandler(db, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
            
            // Both lookups are loaded before rendering starts, since printability checks and
            // spare-part rounding read them row by row.
            _lstPrintableClass = QueryHandler.GetAllPrintableClass();
            _lstAccSilicone = QueryHandler.GetAllAccSilicon();
            

            Width = FppUtility.RepWidth;

            // All rendering happens inside the constructor, so by the time it returns the table
            // rows are complete.
            RenderLst(deltaHeader, voceEnable);

            // The table is added to the document body only after its rows are filled.
            doc.Body.Children.Add(this);
        }

        private void RenderLst(double deltaHeader, bool voceEnable)
        {
            // Row index shared by ref through every render call; new rows are inserted at
            // ++currRows, so after each step it points at the row just written.
            int currRows = 0;

            // With a header offset, an extra row is inserted at index 0 before any header or
            // fitting row.
            if (deltaHeader > 0)
            {
                Rows.Insert(currRows);
            }
            // Builds every header, title and fitting row, moving currRows forward as it goes.
            RenderFittingsListTable(defaultTempHeight, ref totPgs, ref currRows, voceEnable);

            if (deltaHeader <= 0)
            {
                UpdateReportTitle();
            }
        }

        private void UpdateReportTitle()
        {
            // The title is the translation of the fittings-list key with no suffix appended.
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_ACCESSORI", "");

        }


        /// <summary>
        /// RenderByClassInfo
        /// <para>Render fitting or part ofthe report header info</para>
        /// </summary>
        /// <param name="totPgs">Ref to total pages </param>
        /// <param name="pgBroken">Ref to break pages</param>
        /// <param name="currRows">Ref to row index</param>
        /// <param name="totClasses">Ref tototal class</param>
        /// <returns></returns>
        private RenderTable RenderByClassInfo(
            ref int defaultTempHeight, 
            ref int totPgs,
            ref bool pgBroken,
            ref int currRows,
            ref int totClasses, 
            string classTypeName)
        {
            //Init table
            RenderTable byClassRenderTable = new RenderTable(1, 6);

            
            //cicle structures
            totClasses++;
            // The first class header reuses the current row; each later one first moves down past
            // a blank spacer row holding a single space, then onto a fresh row that the caller
            // fills with the returned table.
            if (totClasses > 1)
            {

                // Growing Count by one and then inserting at ++currRows leaves currRows on a new
                // empty row; the same pair repeats below for the header row itself.
                Rows.Count += 1;
                Rows.Insert(++currRows);

                Cells[currRows, 0].Text = " ";
                
                Rows.Count += 1;
                Rows.Insert(++currRows);
            }
            

            // The label cell shows the translated class caption with ":" appended; the name cell
            // spans four of the six columns so long type and class names fit.
            FppUtility.RepStyle.SetBoldCellStyle(byClassRenderTable.Cells[0, 0],
                FppTranslatorMsg.GetValue("CLASSE", ":"), false, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(byClassRenderTable.Cells[0, 1], classTypeName, false, true, _currentRegularFontSize);
            byClassRenderTable.Cells[0, 1].SpanCols = 4;
            

            // The table is returned unplaced; the caller puts it into Cells[currRows, 0] and may
            // set a page break on it first.
            return byClassRenderTable;
        }


        /// <summary>
        /// RenderFittingsListTitles
        /// <para>Render Colums titles table</para>
        /// </summary>
        /// <param name="totPgs">Ref to total pages </param>
        /// <param name="currRows">Ref to row index</param>
        /// 
        private void RenderFittingsListTitles(    
            int defaultTempHeight,
            ref int totPgs,
            ref int currRows, 
            Int16 Type)
        {
            List<ColumnDetailExtended> FLKListVisibleColumns;

            // Square fittings keep the MISURE column for their length by height; every type drops
            // LUNGHEZZA, and other types also drop MISURE. The remaining columns are sorted by
            // their configured position.
            if (Type == (int)FPProItemData.FittingsTypes.SquareFitting) //fistelmente da gestire misura
            {
                FLKListVisibleColumns = ConfigRead.ReadColDataExt("RENDERFITTINGSLIST", "FITLISTTABLE")
                .Where(x => x.isVisible == true && !x.title.Equals("LUNGHEZZA"))
                .OrderBy(x => x.col)
                .ToList<ColumnDetailExtended>();
            }
            else
            {
                FLKListVisibleColumns = ConfigRead.ReadColDataExt("RENDERFITTINGSLIST", "FITLISTTABLE")
                .Where(x => x.isVisible == true && !x.title.Equals("LUNGHEZZA") && !x.title.Equals("MISURE"))
                .OrderBy(x => x.col)
                .ToList<ColumnDetailExtended>();
            }


            // These two fields are overwritten for each title row and stay in force for every
            // fitting row after it, until the next type or class header.
            _listVisibleColumns = FLKListVisibleColumns;

            TableDrawCUTL tableDraw = ConfigRead.ReadTabDataCUTL("RENDERFITTINGSLIST", "FITLISTTABLE");
            _tabDraw = tableDraw;

            // A new row is added under the header for the column titles.
            Rows.Count += 1;
            Rows.Insert(++currRows);

            int i = 0;
            int ii = FLKListVisibleColumns.Count;
            // Widths are an integer share of 100: with 7 visible columns dim is 14, so most
            // columns get 14% and DESCRIZIONE or CODICE_COLORE get 28%. With no visible columns
            // the integer division throws DivideByZeroException.
            int dim = 100 / ii;

            // The title table takes its column count from the table settings, not from the number
            // of visible columns.
            RenderTable tabTit = new RenderTable(1, tableDraw.tabColCount);

            foreach (ColumnDetailExtended item in FLKListVisibleColumns)
            {
                // For the filtered list every column passes these checks, so each one takes the
                // next cell index, the same index DrawTableData uses for its value.
                bool fShow = true;
                tabTit.Cols[i].Width = dim + "%";

                if (item.title == "LUNGHEZZA" || item.title == "MISURE")
                    fShow = false;

                if (item.title == "MISURE" && Type == (int)FPProItemData.FittingsTypes.SquareFitting)
                    fShow = true;

                if (item.title == "DESCRIZIONE" || item.title == "CODICE_COLORE")
                    tabTit.Cols[i].Width = (dim*2) + "%";

                if (fShow)
                {
                    FppUtility.RepStyle.SetBoldCellStyle(tabTit.Cells[0, i],
                    FppTranslatorMsg.GetValue(item.title, ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
                    i++;
                }
            }
            // The title table goes into column 0 of the row added above.
            Cells[currRows, 0].RenderObject = tabTit;
        }



        /// <summary>
        /// CheckIfClassIsPrintable
        /// <para>Checking if the gasket class is printable</para>
        /// </summary>
        /// <param name="ClassName"></param>
        /// <returns></returns>
        private bool CheckIfClassIsPrintable(string ClassName)
        {
            // Only the part before the first "|" is the class name; "ALU|2" is looked up as "ALU",
            // and a name with no "|" is used whole.
            string[] liststring = ClassName.Split('|');
            // The class name is passed to the menu on every check, including repeated checks of
            // the same class.
            _mainMenuExp.ListPrintableClasses(liststring[0]);
            bool isPrintable = true;
            // Find returns the first group with that name; when none matches, isPrintable keeps
            // its starting value of true.
            GruppiStampaInfo currentClass = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == liststring[0]);
            if (currentClass != null)
                isPrintable = currentClass.IsPrintable;
            return isPrintable;
        }

        /// <summary>
        /// RenderFittingsListTable
        /// <para>Render fitting table main data</para>
        /// </summary>
        /// <param name="totPgs">Ref to total pages </param>
        /// <param name="currRows">Ref to row index</param>
        private void RenderFittingsListTable(
            int defaultTempHeight, 
            ref int totPgs, 
            ref int currRows,
            bool voceEnable)
        {
            // With item detail off, the ignore-item checkbox is not read and merging is never
            // used.
            if (!voceEnable)
            {
                _ignoraVoce = voceEnable;
            }
            else
            {
                _ignoraVoce = _mainMenuExp.chkIgnoreItem_fit.IsChecked.Value;
            }

            // Ignore-item mode takes fittings from the current job's fitting list and merges equal
            // ones, so a single row may stand for several items.
            if (_ignoraVoce)
            {
                List<FPProItemData> lstAppoggioAccessori = new List<FPProItemData>();

                //order CurrentJob.FITItems and popolate lstAppoggioAccessori
                foreach (var fitItem in CurrentJob.FITItems)
                {
                    // Classes marked not printable are left out before merging, so they never
                    // reach the sorted list.
                    if (CheckIfClassIsPrintable(fitItem.classType))
                    {
                        FPProItemData itemToRmv = new FPProItemData();

                        // Gasket lengths (type 4) merge on brand, code, treatment name and colour
                        // regardless of length, and their lengths times multiplier are summed. All
                        // other types also need the same length and height to merge.
                        if (fitItem.Type == (int)FPProItemData.FittingsTypes.Gasket)//metraggio guarnizioni
                        {
                            itemToRmv = lstAppoggioAccessori.Find(x => x.brand == fitItem.brand && x.code == fitItem.code
                            && x.treatment.name == fitItem.treatment.name
                            && x.treatment.color == fitItem.treatment.color);
                        }
                        else
                        {
                            itemToRmv = lstAppoggioAccessori.Find(x => x.brand == fitItem.brand && x.code == fitItem.code
                            && x.treatment.name == fitItem.treatment.name
                            && x.treatment.color == fitItem.treatment.color
                            && x.length == fitItem.length && x.height == fitItem.height);
                        }


                        // With no match the fitting is added as it is, except a gasket, which is
                        // copied so its stored length can hold length times multiplier without
                        // changing the job's own item; for example 2000 with multiplier 3 is
                        // stored as 6000.
                        if (itemToRmv == null)
                        {
                            FPProItemData tempItem = fitItem;
                            if (fitItem.Type == (int)FPProItemData.FittingsTypes.Gasket)
                            {
                                tempItem = new FPProItemData(fitItem);
                                tempItem.length = fitItem.length * fitItem.FMultiply;
                            }
                            lstAppoggioAccessori.Add(tempItem);
                        }
                        else
                        {
                            // On a match the found entry is copied, removed and the copy re-added
                            // with the merged amounts; list order does not matter here because the
                            // list is sorted afterwards.
                            FPProItemData itemToRmvCopy = new FPProItemData(itemToRmv);
                            lstAppoggioAccessori.Remove(itemToRmv);

                            // For example, a gasket stored at 6000 merged with one of 1500 and
                            // multiplier 2 gets length 9000, and its FMultiply grows by 2.
                            itemToRmvCopy.FMultiply += fitItem.FMultiply;
                            if (fitItem.Type == (int)FPProItemData.FittingsTypes.Gasket)
                            {
                                itemToRmvCopy.length += fitItem.length * fitItem.FMultiply;
                            }

                            if (fitItem.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart)
                            {
                                itemToRmvCopy.multiply = (ushort)Math.Ceiling(itemToRmv.FMultiply);
                            }
                            lstAppoggioAccessori.Add(itemToRmvCopy);
                        }

                    }
                }

                // Grouping by class sorts by class first, then type, brand and code; otherwise by
                // type, brand and code. OrderBy is stable, so ties keep their merge order.
                if (_mainMenuExp.chkPrintProfilesByClass2.IsChecked.Value)
                {
                    lstAppoggioAccessori = lstAppoggioAccessori.OrderBy(x => x.classType).ThenBy(x => x.Type).ThenBy(x => x.brand)
                    .ThenBy(x => x.code).ToList();
                }
                else
                {
                    lstAppoggioAccessori = lstAppoggioAccessori.OrderBy(x => x.Type).ThenBy(x => x.brand)
                    .ThenBy(x => x.code).ToList();
                }

                // Starting from a null class and type 0, the first fitting opens a header unless
                // its own type is 0 and its class is null.
                string _currentClass = null;

                short _currentType = 0;
                // Row shading alternates per fitting; this mode starts with true, while the
                // per-item mode below starts with false.
                bool bckGcolr = true;

                foreach (var fitItem in lstAppoggioAccessori)
                {
                    // Spare parts whose summed multiplier is zero get no row at all.
                    if (fitItem.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart && fitItem.FMultiply == 0)
                    {
                        continue;
                    }

                    if (fitItem.Type != _currentType || fitItem.classType != _currentClass)
                    {
                        // When grouped by class, each change of type or class gives a header: the
                        // translated type, then the uppercased class caption and the class name;
                        // an empty class gets only the type text.
                        if (_mainMenuExp.chkPrintProfilesByClass2.IsChecked.Value)
                        {
                            if (fitItem.classType != _currentClass || fitItem.Type != _currentType)
                            {
                                RenderTable byClassRenderTable = RenderByClassInfo(ref defaultTempHeight, 
                                    ref totPgs, ref pgBroken, ref currRows, ref totClasses, FppTranslatorMsg.TranlastorFitUM(fitItem.Type) + " " + (fitItem.classType != "" ? FppTranslatorMsg.GetValue("CLASSE", ":").ToUpper() : "") + fitItem.classType);

                                // With separate pages chosen, every class header after the first
                                // starts on a new page.
                                if (_mainMenuExp.chkPrintInSeparetePage2.IsChecked.Value)
                                {
                                    if (totClasses > 1)
                                        byClassRenderTable.BreakBefore = BreakEnum.Page;
                                }

                                // The header fills the row RenderByClassInfo left current and
                                // spans all outer columns; the column titles follow on the next
                                // row.
                                Cells[currRows, 0].RenderObject = byClassRenderTable;
                                Cells[currRows, 0].SpanCols = Cols.Count;


                                RenderFittingsListTitles(
                                    defaultTempHeight,
                                    ref totPgs, ref currRows, fitItem.Type);
                            }
                        }
                        else //classe non raggruppate
                        {
                            // Without class grouping only a change of type gives a header, a bold
                            // translated type row followed by the column titles; a change of class
                            // alone adds nothing.
                            if (fitItem.Type != _currentType)
                            {

                                Rows.Count += 1;
                                Rows.Insert(++currRows);
                                FppUtility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                                    FppTranslatorMsg.TranlastorFitUM(fitItem.Type),true, _currentRegularFontSize, 0.5);


                                RenderFittingsListTitles(
                                    defaultTempHeight,
                                    ref totPgs, ref currRows, fitItem.Type);
                            }
                        }
                    }

                    // The current type and class are updated after the header check so the next
                    // fitting is compared with this one.
                    _currentType = fitItem.Type;
                    _currentClass = fitItem.classType;

                    // Each fitting becomes its own one-row table placed in a newly inserted row.
                    RenderTable tabData = DrawTableData(fitItem, bckGcolr, voceEnable);

                    Rows.Insert(++currRows);
                    Cells[currRows, 0].RenderObject = tabData;
                    bckGcolr = !bckGcolr;
                }
            }
            else
            {

                // Normal mode lists every fitting of every job item as it is, with no merging, so
                // the same code can appear once for each item that uses it.
                List<FPProItemData> lstAppoggioAccessori = new List<FPProItemData>();

                foreach (JobItemInfo job in _jobItems)
                {
                    foreach (FPProItemData fit in job.FITList)
                    {
                        lstAppoggioAccessori.Add(fit);
                    }
                }

                // Grouped sorting here puts type before class, unlike ignore-item mode, so headers
                // come per type and then per class within that type.
                if (_mainMenuExp.chkPrintProfilesByClass2.IsChecked.Value)
                {
                    lstAppoggioAccessori = lstAppoggioAccessori.OrderBy(x => x.Type).ThenBy(x => x.classType).ThenBy(x => x.brand).ThenBy(x => x.code).ToList();
                }
                else
                {
                    lstAppoggioAccessori = lstAppoggioAccessori.OrderBy(x => x.Type).ThenBy(x => x.brand).ThenBy(x => x.code).ToList();
                }


                string _currentClass = null;

                short _currentType = 0;
                bool bckGcolr = false;

                foreach (FPProItemData fitItem in lstAppoggioAccessori)
                {
                    if (fitItem.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart && fitItem.FMultiply == 0)
                    {
                        continue;
                    }

                    // Here the printability check runs per fitting after the zero-quantity skip,
                    // while ignore-item mode filters before merging.
                    if (CheckIfClassIsPrintable(fitItem.classType))
                    {
                        if (fitItem.Type != _currentType || fitItem.classType != _currentClass)
                        {
                            if (_mainMenuExp.chkPrintProfilesByClass2.IsChecked.Value)
                            {
                                if (fitItem.classType != _currentClass || fitItem.Type != _currentType)
                                {

                                    RenderTable byClassRenderTable =
                                        RenderByClassInfo(
                                            ref defaultTempHeight,
                                        ref totPgs, ref pgBroken, ref currRows, ref totClasses
                                        , FppTranslatorMsg.TranlastorFitUM(fitItem.Type) + " " + (fitItem.classType != "" ? FppTranslatorMsg.GetValue("CLASSE", ":").ToUpper() : "") + fitItem.classType);

                                    if (_mainMenuExp.chkPrintInSeparetePage2.IsChecked.Value)
                                    {
                                        if (totClasses > 1)
                                            byClassRenderTable.BreakBefore = BreakEnum.Page;
                                    }

                                    Cells[currRows, 0].RenderObject = byClassRenderTable;
                                    Cells[currRows, 0].SpanCols = Cols.Count;

                                    RenderFittingsListTitles(
                                        defaultTempHeight,
                                        ref totPgs, ref currRows, fitItem.Type);
                                }
                            }
                            else
                            {
                                if (fitItem.Type != _currentType)
                                {

                                    Rows.Count += 1;
                                    Rows.Insert(++currRows);
                                    FppUtility.RepStyle.SetBoldCellStyle(Cells[currRows, 0],
                                        FppTranslatorMsg.TranlastorFitUM(fitItem.Type),true, _currentRegularFontSize, 0.5);


                                    RenderFittingsListTitles(
                                        defaultTempHeight,
                                        ref totPgs, ref currRows, fitItem.Type);
                                }
                            }
                        }

                        _currentType = fitItem.Type;
                        _currentClass = fitItem.classType;

                        // Count grows by one and two rows are inserted at the next indexes; the
                        // fitting table goes into the second, leaving the first empty above it.
                        Rows.Count += 1;

                        Rows.Insert(++currRows);

                        RenderTable tabData = DrawTableData(fitItem, bckGcolr,voceEnable);

                        Rows.Insert(++currRows);

                        Cells[currRows, 0].RenderObject = tabData;

                        bckGcolr = !bckGcolr;

                    }


                }

            }
        }


        /// <summary>
        /// DrawTableData
        /// <para>Render the fittings data, row by row</para>
        /// </summary>
        /// <param name="fitItem">Fittings data single row</param>
        public RenderTable DrawTableData(FPProItemData fitItem, bool backColor, bool voceEnable)
        {
            // The row table has as many columns as the table settings give; _tabDraw is read
            // before the try, so a title row must have set it.
            RenderTable tabRender = new RenderTable(1, _tabDraw.tabColCount);

            try
            {
                // Shading is applied only when the settings allow alternating colours; otherwise
                // every cell gets the plain background.
                if (!_tabDraw.tabAlternateColor)
                    backColor = false;

                int i = 0;
                int ii = _listVisibleColumns.Count;
                // Same integer width share as the title row, so each value lines up under its
                // title.
                int dim = 100 / ii;

                foreach (ColumnDetailExtended item in _listVisibleColumns)
                {
                    string data = string.Empty;
                    bool ctrlColDraw = true;

                    tabRender.Cols[i].Width = dim + "%";

                    switch (item.title)
                    {
                        case "ANTEPRIMA":
                            if (!ctrlColDraw) break;

                            // The preview keeps its own aspect ratio, is centred in the cell and
                            // is neither stretched nor tiled.
                            tabRender.Cells[0, i].CellStyle.ImageAlign.KeepAspectRatio = true;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.StretchHorz = false;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.StretchVert = false;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.TileVert = false;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.TileHorz = false;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.BestFit = false;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            tabRender.Cells[0, i].CellStyle.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

                            // Picture files are looked up under the fittings picture folder as
                            // brand\series\code, trying .dxf first, then .jpg, then .bmp; the
                            // first file found is used.
                            string path = FPProIni.System.FitPicsPath + fitItem.brand + "\\" + fitItem.series + "\\" + PurgeExtraCharInFitting(fitItem.code) + ".dxf";
                            string path2 = FPProIni.System.FitPicsPath + fitItem.brand + "\\" + fitItem.series + "\\" + PurgeExtraCharInFitting(fitItem.code) + ".jpg";
                            string path3 = FPProIni.System.FitPicsPath + fitItem.brand + "\\" + fitItem.series + "\\" + PurgeExtraCharInFitting(fitItem.code) + ".bmp";

                            // The picture goes into a two-row inner table: row 0 holds the image
                            // at three times the configured row height, and row 1 only a blank
                            // tag.
                            RenderTable tab_dxf_jpg = new RenderTable(2, 1);

                            // A .dxf drawing is turned into an image requested at size 100 by 100;
                            // .jpg and .bmp files are loaded directly as bitmaps.
                            if (File.Exists(path))
                            {
                                //dxf parsing png render
                                System.Drawing.Image img = new DxfDocument().CreateImageFromFile(path, new System.Drawing.Size(100, 100), true, false, false);

                                tab_dxf_jpg.Cells[0, 0].Image = img;
                                tab_dxf_jpg.Rows[0].Height = _tabDraw.tabRowHeight * 3;

                                tab_dxf_jpg.Cells[1, 0].Tag = " ";
                            }
                            else
                            {
                                if (File.Exists(path2))
                                {
                                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path2);
                                    tab_dxf_jpg.Cells[0, 0].Image = bitmap;
                                    tab_dxf_jpg.Rows[0].Height = _tabDraw.tabRowHeight * 3;
                                    tab_dxf_jpg.Cells[1, 0].Tag = " ";
                                }
                                else
                                {
                                    if (File.Exists(path3))
                                    {
                                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path3);
                                        tab_dxf_jpg.Cells[0, 0].Image = bitmap;
                                        tab_dxf_jpg.Rows[0].Height = _tabDraw.tabRowHeight * 3;
                                        tab_dxf_jpg.Cells[1, 0].Tag = " ";
                                    }
                                    else
                                    {
                                        // With no picture file the inner table stays empty, yet it
                                        // is still placed in the cell below.
                                        tabRender.Cells[0, i].Image = null;
                                    }
                                }
                            }

                            // Preview cells skip the text styling at the end of the loop.
                            tabRender.Cells[0, i].RenderObject = tab_dxf_jpg;

                            break;
                        case "MARCA":
                            data = fitItem.brand;
                            break;
                        case "CODICE_COLORE":
                            // The code and colour column takes double width, for example 28% when
                            // dim is 14.
                            tabRender.Cols[i].Width = (2 * dim) + "%";
                            // Fittings that need a colour show the alternative code when set, else
                            // the code, followed by the treatment name, then colour and
                            // description only when non-empty; code X1, treatment ANOD, empty
                            // colour and description SILVER give "X1 - ANOD - SILVER". Other
                            // fittings show just the code.
                            if (fitItem.NeedColor != 0)
                            {
                                string strCodiceColore = "";
                                if(fitItem.AltCode != "")
                                {
                                    strCodiceColore = fitItem.AltCode + " - " + fitItem.treatment.name;

                                    if (fitItem.treatment.color != "")
                                    {
                                        strCodiceColore = strCodiceColore + " - " + fitItem.treatment.color;
                                    }
                                    if (fitItem.treatment.description != "")
                                    {
                                        strCodiceColore = strCodiceColore + " - " + fitItem.treatment.description;
                                    }
                                }
                                else
                                {
                                    strCodiceColore = fitItem.code + " - " + fitItem.treatment.name;
                                    if (fitItem.treatment.color != "")
                                    {
                                        strCodiceColore = strCodiceColore + " - " + fitItem.treatment.color;
                                    }
                                    if (fitItem.treatment.description != "")
                                    {
                                        strCodiceColore = strCodiceColore + " - " + fitItem.treatment.description;
                                    }
                                }
                                data = strCodiceColore;
                            }
                            else
                            {
                                data = fitItem.code;
                            }
                            break;
                        case "QUANTITA":
                            // Spare-part quantities depend on the header offset, on item detail
                            // and on the per-unit option.
                            if (fitItem.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart) //tipo Accessorio
                            {
                                // With a header offset the quantity is the raw multiplier, or the
                                // multiplier divided by the first job item's quantity when item
                                // detail is off and the per-unit option is ticked; no rounding is
                                // applied.
                                if (_deltaHeader > 0)
                                {
                                    if (!voceEnable)
                                    {
                                        if (_mainMenuExp.chkFitSeparateFromItemLstOne.IsChecked.Value)
                                        {
                                            double quant = (fitItem.FMultiply / _jobItems[0].quantity);
                                            data = quant.ToString();                                        
                                        }
                                        else
                                        {
                                            data = fitItem.FMultiply.ToString();
                                        }
                                    }
                                    else
                                    {
                                        data = fitItem.FMultiply.ToString();
                                    }

                                }
                                else
                                {
                                    // Otherwise the accessory table decides rounding: arrotonda 1
                                    // rounds up, 0 keeps the value, and an entry whose codice is
                                    // null counts as no match and also rounds up.
                                    ACCDATA accSilicone_DB = _lstAccSilicone.Find(AccStmpInfo =>
                                        AccStmpInfo.codice == fitItem.code
                                        && AccStmpInfo.serie == fitItem.series
                                        && AccStmpInfo.marca == fitItem.brand);

                                    if (!voceEnable)
                                    {
                                        // Per unit with quantity 2 and multiplier 6.5: rounding 1
                                        // gives Ceiling(3.25) = 4, rounding 0 gives 3.25, and no
                                        // match gives Ceiling(6.5) / 2 = 3.5.
                                        if (_mainMenuExp.chkFitSeparateFromItemLstOne.IsChecked.Value)
                                        {
                                            if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 1)
                                            {
                                                double quant = Math.Ceiling((fitItem.FMultiply / _jobItems[0].quantity));

                                                data = quant.ToString();
                                            }
                                            else if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 0)
                                            {
                                                double quant = (fitItem.FMultiply / _jobItems[0].quantity);

                                                data = quant.ToString();
                                            }
                                            else
                                            {
                                                double quant = Math.Ceiling(fitItem.FMultiply) / _jobItems[0].quantity;

                                                data = quant.ToString();
                                            }

                                        }
                                        else
                                        {
                                            // Without the per-unit division the same rule applies
                                            // to the whole multiplier, so 6.5 becomes 7 unless
                                            // arrotonda is 0.
                                            if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 1)
                                            {
                                                double quant = Math.Ceiling(fitItem.FMultiply);

                                                data = quant.ToString();
                                            }
                                            else if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 0)
                                            {
                                                data = fitItem.FMultiply.ToString();
                                            }
                                            else
                                            {
                                                double quant = Math.Ceiling(fitItem.FMultiply);

                                                data = quant.ToString();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With item detail on, the per-unit option is not read;
                                        // the whole multiplier is rounded by the same rule.
                                        if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 1)
                                        {
                                            double quant = Math.Ceiling(fitItem.FMultiply);

                                            data = quant.ToString();
                                        }
                                        else if (accSilicone_DB.codice != null && accSilicone_DB.arrotonda == 0)
                                        {
                                            data = fitItem.FMultiply.ToString();
                                        }
                                        else
                                        {
                                            double quant = Math.Ceiling(fitItem.FMultiply);

                                            data = quant.ToString();
                                        }

                                    }

                                }
                            }
                            else if (fitItem.Type == (int)FPProItemData.FittingsTypes.LinearFitting || fitItem.Type == (int)FPProItemData.FittingsTypes.SquareFitting)
                            {
                                // Linear and square fittings start from the multiplier as their
                                // count.
                                double qty = fitItem.FMultiply;

                                if (!voceEnable)
                                {
                                    if (_mainMenuExp.chkFitSeparateFromItemLstOne.IsChecked.Value)
                                    {
                                        try
                                        {
                                            // Per unit divides by the quantity of the job item
                                            // this fitting belongs to; if none matches, the
                                            // exception is caught and the count stays undivided.
                                            JobItemInfo thatItem =
                                            _jobItems.Find(x => x.item == fitItem.item);
                                            qty /= thatItem.quantity;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }

                                double len = fitItem.length;

                                // The tolerance text accepts a comma or a dot, and only the first
                                // space-separated token is read as a percentage. For example, 1000
                                // with "2 %" becomes 1020. An empty text is no tolerance; other text
                                // that does not parse throws, and is caught below.
                                string t = _mainMenuExp.txtLinearToleranceFittingsLst.Text.Trim().Replace(',', '.');
                                t = t.Split(' ')[0];

                                len += (len * (t == "" ? 0 : Convert.ToDouble(t, CultureInfo.InvariantCulture.NumberFormat)) / 100);
                                string len1 =
                                    FppUtilities.MeasurementUnits.FormatDistance(len, true, false, 1, 3);

                                data = len1;
                                // Linear fittings show count times toleranced length, such as "3 X
                                // " followed by the formatted length; square fittings show only
                                // the count, their size being shown in the MISURE column.
                                if (fitItem.Type == (int)FPProItemData.FittingsTypes.LinearFitting)
                                {
                                    data = qty.ToString() + " X " + len1;
                                }
                                else
                                {
                                    data = qty.ToString();
                                }
                            }
                            else if (fitItem.Type == (int)FPProItemData.FittingsTypes.Gasket)//metraggio guarnizioni
                            {

                                double len = 0;

                                // In ignore-item mode, the gasket length was already multiplied and
                                // summed during merging, so it is not multiplied again. Otherwise, for
                                // example, 2000 × 3 = 6000, and with a 5% tolerance that becomes 6300.
                                if (_ignoraVoce)
                                {
                                    len = fitItem.length;
                                }
                                else
                                {
                                    len = (fitItem.length * fitItem.FMultiply);
                                }

                                // The gasket tolerance has its own text box but is parsed the same
                                // way as the linear one; text that does not parse throws and is
                                // caught at the end of the method.
                                string t = _mainMenuExp.txtGasketToleranceFittingsLst.Text.Trim().Replace(',', '.');
                                
                                t = t.Split(' ')[0];
                                len += (len * (t == "" ? 0 : Convert.ToDouble(t, CultureInfo.InvariantCulture.NumberFormat)) / 100);

                                // Per unit, the toleranced length is divided by the first job
                                // item's quantity; 6300 with quantity 3 gives 2100.
                                if (!voceEnable)
                                {
                                    if (_mainMenuExp.chkFitSeparateFromItemLstOne.IsChecked.Value)
                                    {
                                        len = len / _jobItems[0].quantity;
                                    }
                                }

                                data = FppUtilities.MeasurementUnits.FormatDistance(len, false, true);

                            }
                            // A fitting type matched by none of these branches leaves the quantity
                            // cell empty.
                            break;


                        case "DESCRIZIONE":
                            data = fitItem.Description;
                            // The description also takes double width.
                            tabRender.Cols[i].Width = (2 * dim) + "%";
                            break;
                        case "LUNGHEZZA":
                            // LUNGHEZZA and, for non-square fittings, MISURE leave their cell
                            // unstyled, but the column index still advances.
                            ctrlColDraw = false;
                            break;
                        case "MISURE":
                            
                            // Square fittings show length by height, each formatted like the
                            // linear length but without tolerance.
                            if (fitItem.Type == (int)FPProItemData.FittingsTypes.SquareFitting)
                            {
                                data = FppUtilities.MeasurementUnits.FormatDistance(fitItem.length, true, false, 1, 3) + "X" + FppUtilities.MeasurementUnits.FormatDistance(fitItem.height, true, false, 1, 3);
                            }
                            else
                            {
                                ctrlColDraw = false;
                            }
                            break;

                        case "VOCE_2":

                            // In ignore-item mode a row may merge several items, so item number
                            // and type show "-".
                            if (_ignoraVoce)
                                data = "-";
                            else
                                data = fitItem.item.ToString();

                            break;

                        case "TIPO_2":

                            if (_ignoraVoce)
                            {
                                data = "-";
                            }
                            else
                            {
                                // The type label comes from the job item with the same item
                                // number; when none matches, reading the label throws, which ends
                                // the column loop early and leaves later cells empty.
                                data = _jobItems.Find(x => x.item == fitItem.item).label;
                            }
                            break;
                    }

                    // Text cells get bold or regular style as configured, with the shading flag,
                    // and full borders only when the grid is enabled.
                    if (ctrlColDraw && item.title != "ANTEPRIMA")
                    {
                        if (item.isBold)
                            FppUtility.RepStyle.SetBoldCellStyle(tabRender.Cells[0, i], data, false, AlignHorzEnum.Left, _currentRegularFontSize, backColor);
                        else
                            FppUtility.RepStyle.SetCellStyle(tabRender.Cells[0, i], data, false, backColor, _currentRegularFontSize);


                        if (_tabDraw.tabShowGrid)
                            tabRender.Cells[0, i].Style.Borders.All = LineDef.Default;
                        else
                            tabRender.Cells[0, i].Style.Borders.All = LineDef.Empty;
                    }
                    // The index advances for every visible column, drawn or not, keeping each
                    // value under its title.
                    i++;
                }
            }
            catch (Exception ex)
            {
                // Any error is written to the program's log. The partly filled row is still
                // returned, so the report goes on.
                LogUtils.WriteLogException("(RenderFittingsList) DrawTableData - " + ex.Message);
            }
            // The row table is returned for the caller to place in its own row.
            return tabRender;
        }
    }
}
