/*
 * Builds a C1 print-document table that lists glass, panel or slat ("doghe") pieces of the current
 * job and adds itself to the document body. The constructor reads the list type, the option
 * checkboxes and the page drawing options, then renders either one list over every printable class
 * or a list for a single class. Rendering runs in two passes: the job's pieces are first merged
 * into a target list, adding up quantities of matching pieces, and are then grouped, each group
 * drawing a profile summary, rectangular rows and off-square tables. Row insertion is driven by a
 * shared row cursor passed by reference, and the piece total it gathers feeds TitleMessage.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using DorraLor.FpReport.Reports.Drawings;
using DorraLor.FpReport.Wpf.CC;
using FppTranslator;
using FppUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A single table that fills its own rows while it is being constructed; once the constructor
    /// returns it is already in the document body and TitleMessage is set.
    /// </summary>
    public class RenderGlassPanList : RenderGPBase
    {
        /// <summary>
        /// Count of columns handed to the base constructor and used as the span of every full-width
        /// row this class inserts.
        /// </summary>
        private const int TOT_COLS = 7;
        /// <summary>
        /// Passed to DrawSquareTableData; it starts true and is set to false the first time a
        /// rectangular row is drawn with a zero _deltaHeader, and nothing sets it back to true.
        /// </summary>
        private bool _header = true;
        /// <summary>
        /// Selects which job list is read (GLSItems, PANItems or DOGItems), which page section of
        /// the configuration is used and which translated titles appear.
        /// </summary>
        private FPReaderType _printType = FPReaderType.FPREAD_TYPE_GPLIST_GLS;
        /// <summary>
        /// Filled by UpdateReportTitle at the end of rendering, so it is empty until the
        /// constructor has finished.
        /// </summary>
        private string _titleMessage = string.Empty;
        public String TitleMessage
        {
            get { return _titleMessage; }
        }
        /// <summary>
        /// Loaded once in the constructor from QueryHandler and searched by class name in
        /// CheckIfClassIsPrintable.
        /// </summary>
        private List<GruppiStampaInfo> _lstPrintableClass;
        /// <summary>
        /// When true, pieces only merge if their class matches, and each code group is split by
        /// class and preceded by a class title row.
        /// </summary>
        private bool _sp_PrintByClass;
        /// <summary>
        /// Chooses RenderLstByPage, which renders only the class given to the constructor, instead
        /// of RenderLst; it is never set for the slat list, so that list always goes through
        /// RenderLst.
        /// </summary>
        private bool _sp_PrintDivByClass;
        /// <summary>
        /// When zero, the first rectangular row drawn switches _header to false for the rest of the
        /// rendering.
        /// </summary>
        public double _deltaHeader;
        public RenderGlassPanList() { }
        /// <summary>
        /// Strips backslash, slash, colon, asterisk, question mark, angle brackets and pipe from
        /// the code; for example "A/B:C*1" becomes "ABC1".
        /// </summary>
        public string PurgeExtraCharInFitting(string codeToClean)
        {
            return System.Text.RegularExpressions.Regex.Replace(codeToClean, @"[\\/:*?><|\\\\]", "");
        }

        /// <summary>
        /// Rendering happens here: the table is styled, its rows are generated, and it is appended
        /// to doc.Body, so the caller only reads TitleMessage afterwards. ClassType is used only
        /// when the list is divided by class.
        /// </summary>
        public RenderGlassPanList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, string ClassType,
            FPReaderType printType, double deltaHeader = 0)
            : base(1, TOT_COLS, jobItems, mainMenuExp)
        {
            // These fields are assigned before any rendering because the render methods read
            // _jobItems, _printType and the body heights.
            _mainMenuExp = mainMenuExp;
            _jobItems = jobItems;
            _printType = printType;
            _deltaHeader = deltaHeader;
            _bodyHDefaultPage = Template.Default(doc).BodyHeightDefaultPage;
            _bodyHFirstPage = Template.Default(doc).BodyHeightFirstPage;
            // Uses the MySql connection string when the configured DbType equals the MySql enum
            // value and the default one otherwise; QueryHandler is initialised with it before the
            // printable-class list is read through it.
            var myConn = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                myConn = FPPDbConnIni.FPProMySql.ConnectionString;
            QueryHandler.InitQueryHandler(myConn, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
            _lstPrintableClass = QueryHandler.GetAllPrintableClass();
            // Each list type picks its configuration page name and reads its own three checkboxes;
            // the slat type sets only the page name, and a print type not listed here leaves them
            // all as they were.
            switch (_printType)
            {
                case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                    _sp_printPage = "RENDERGLASSLIST";
                    _sp_PrintNotLabel = _mainMenuExp.chkIgnoreItem_gls.IsChecked.Value;
                    _sp_PrintByClass = _mainMenuExp.chkPrintGlsByClass.IsChecked.Value;
                    _sp_PrintDivByClass = _mainMenuExp.chkPrintGlsDivByClass.IsChecked.Value;
                    break;
                // Same as the glass case, but reading the panel checkboxes.
                case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                    _sp_printPage = "RENDERPANNLIST";
                    _sp_PrintNotLabel = _mainMenuExp.chkIgnoreItem_pan.IsChecked.Value;
                    _sp_PrintByClass = _mainMenuExp.chkPrintPanByClass.IsChecked.Value;
                    _sp_PrintDivByClass = _mainMenuExp.chkPrintPanDivByClass.IsChecked.Value;
                    break;
                case FPReaderType.FPREAD_TYPE_GPLIST_DOGHE:
                    _sp_printPage = "RENDERREPORTDOGHE";
                    break;
            }
            // The page name chosen above selects the PAGEOPTIONS section, whose font size and line
            // width are used for every row drawn afterwards.
            DrawPageOptions drawPageOpt = ConfigRead.ReadPageDrawOpt(_sp_printPage, "PAGEOPTIONS");
            _currentRegularFontSize = drawPageOpt.pageFontSize;
            _currentRegularLineWidth = drawPageOpt.pageLineDrawWidth;
            this.Style.GridLines.All = FppUtility.RepStyle.GridWhiteLineSep;
            this.Width = FppUtility.RepWidth;
            // Rows grow to fit the embedded render objects, so the fixed heights set later act as
            // spacers.
            this.RowSizingMode = TableSizingModeEnum.GrowToContent;
            this.Style.Padding.Top = 1;
            // renderizzo seleziono la funzione
            if (!_sp_PrintDivByClass)
                RenderLst(doc, ClassType);
            else
                RenderLstByPage(doc, ClassType);
            // Added only after all rows exist, so the document receives the finished table.
            doc.Body.Children.Add(this);
        }

        // --- PRINT BY CUT & QUANTITY ----------------------------------------------------------------------------------
        private void RenderLst(C1PrintDocument doc, string ClassType)
        {
            // This height is overwritten inside the table method before being used, so only the
            // row cursor and piece counter matter to the call.
            int defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;
            int totPieces = 0;
            int currRows = this.Rows.Count - 2; // 2 = head
            // tabella dati lista vetri/pannelli/dighe
            RenderGPListTable(defaultTempHeight, ref currRows, ref totPieces);
            // totPieces now holds the pieces counted while rendering; for slats it stays 0 but the
            // title omits it anyway.
            UpdateReportTitle(totPieces);
        }

        /// <summary>
        /// Same flow as RenderLst, but the table method keeps only pieces of ClassType and resets
        /// the piece counter itself.
        /// </summary>
        private void RenderLstByPage(C1PrintDocument doc, string ClassType)
        {
            int defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;
            int totPieces = 0;
            int currRows = this.Rows.Count - 2; // 2 = head
                                                     // tabella dati lista vetri/pannelli/dighe
            RenderGPListTableDivbyPage(defaultTempHeight, ref currRows, ClassType, ref totPieces);
            UpdateReportTitle(totPieces);
        }
        /// <summary>
        /// Builds the title from the translated list name and, except for slats, the piece count;
        /// for 14 glass pieces it gives the glass name, " - ", the pieces label, " 14 " and two
        /// more spaces.
        /// </summary>
        private void UpdateReportTitle(int totPieces)
        {
            String cName = String.Empty;
            switch (_printType)
            {
                case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                    cName = FppTranslatorMsg.GetValue("DISTINTA_VETRI_2");
                    break;
                case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                    cName = FppTranslatorMsg.GetValue("DISTINTA_PANNELLI_2");
                    break;
                case FPReaderType.FPREAD_TYPE_GPLIST_DOGHE:
                    cName = FppTranslatorMsg.GetValue("DISTINTA_DOGHE");
                    break;
            }
            // Slat lists show no count, since their pieces are counted from files rather than
            // through totPieces.
            if (_printType != FPReaderType.FPREAD_TYPE_GPLIST_DOGHE)
            {
                cName = cName + " - " + FppTranslatorMsg.GetValue("NUMERO_PEZZI") + " " + totPieces.ToString() + " ";
            }
            this._titleMessage = String.Format("{0}  ", cName);
        }
        #region RenderGPListTable
        /// <summary>
        /// First pass merges matching pieces of the selected list into targetGlass; second pass
        /// groups them and inserts rows at currRows, advancing it, and adds the pieces of each
        /// glass or panel group to totPieces.
        /// </summary>
        private void RenderGPListTable(int defaultTempHeight, ref int currRows, ref int totPieces)
        {
            // Sorting by item, then the ous value, then code fixes the order in which pieces are
            // merged and therefore the order of rows inside each group.
            List<FPProItemData> ItemPrint = new List<FPProItemData>();
            // ordino per item,salto e codice il dato originale
            if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_GLS)
                ItemPrint = CurrentJob.GLSItems.OrderBy(x => x.item).ThenBy(x => x.ous).ThenBy(x => x.code).ToList();
            else if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_PAN)
                ItemPrint = CurrentJob.PANItems.OrderBy(x => x.item).ThenBy(x => x.ous).ThenBy(x => x.code).ToList();
            else if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_DOGHE)
                ItemPrint = CurrentJob.DOGItems.OrderBy(x => x.item).ThenBy(x => x.ous).ThenBy(x => x.code).ToList();
            // Holds one entry per merged piece; a matched entry is replaced by an updated copy
            // appended at the end.
            var targetGlass = new List<FPProItemData>();
            bool insertTitle;
            // PRIMO CICLO PER CREARE I FILTRI
            foreach (var lSrc in ItemPrint)
            {
                var classType = lSrc.classType;
                // Pieces of a class marked not printable are left out of the list entirely.
                if (this.CheckIfClassIsPrintable(classType))
                {
                    // Stays as a fresh object unless a match is found; the empty-series-and-code
                    // check further down treats it as "no match".
                    FPProItemData searchable = new FPProItemData();
                    // Three matching modes: by class (series, code, class, label unless labels are
                    // ignored, treatment and ous), ignoring labels (no class or label test), or
                    // the default (label tested, class not).
                    if (_sp_PrintByClass)
                    {
                        //stesso salto stessa classe --> +1
                        foreach (var tGls in targetGlass)
                        {
                            if (tGls.series == lSrc.series &&
                                tGls.code == lSrc.code &&
                                tGls.classType == lSrc.classType)
                            {
                                // When labels are ignored the label test is replaced by true, so
                                // only treatment and ous still have to match.
                                if ((!_sp_PrintNotLabel ? tGls.ItemLabel == lSrc.ItemLabel : true) &&
                                   (tGls.treatment.name == lSrc.treatment.name && tGls.treatment.color == lSrc.treatment.color) &&
                                    tGls.ous == lSrc.ous)
                                    // VERIFICO SE TUTTI I VALORI COMPRESO TRATTAMENTO SONO UGUALI
                                    // SE LO SONO ESTRAGGO L'ID AL QUALE AGGIUNGERE 1
                                {
                                    // Values at index 0 and 1 are never compared; each later value
                                    // must be equal within 0.01 through MathUtility.EQ, and the
                                    // first difference rejects this candidate.
                                    bool searchableItem = true;
                                    int countfound = 0;
                                    for (int x = 0; searchableItem && x < tGls.ValuesNumber; x++)
                                    {
                                        if (x < 2)
                                        {
                                            countfound++;
                                        }
                                        else if (MathUtility.EQ(tGls.Values[x], lSrc.Values[x], 0.01))
                                        {
                                            countfound++;
                                            // A candidate becomes the match only when a value from
                                            // index 2 onwards is equal, so an entry with two or
                                            // fewer values is never treated as a match.
                                            searchable = tGls;
                                        }
                                        else
                                        {
                                            // Resets the match so a later candidate in targetGlass
                                            // can still be tried.
                                            searchableItem = false;
                                            searchable = new FPProItemData();
                                            break;
                                        }
                                    }
                                    // Stops at the first candidate whose values all match, so at
                                    // most one entry receives the quantity.
                                    if (searchableItem)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without class separation, the label-ignoring mode matches on series,
                        // code, treatment and ous only.
                        if (_sp_PrintNotLabel)
                        {
                            foreach (var tGls in targetGlass)
                            {
                                if (tGls.series == lSrc.series &&
                                    tGls.code == lSrc.code &&
                                    tGls.treatment.color == lSrc.treatment.color &&
                                    tGls.treatment.name == lSrc.treatment.name &&
                                    tGls.ous == lSrc.ous)
                                // VERIFICO SE TUTTI I VALORI COMPRESO TRATTAMENTO SONO UGUALI
                                // SE LO SONO ESTRAGGO L'ID AL QUALE AGGIUNGERE 1
                                {
                                    bool searchableItem = true;
                                    int countfound = 0;
                                    for (int x = 0; searchableItem && x < tGls.ValuesNumber; x++)
                                    {
                                        if (x < 2)
                                        {
                                            countfound++;
                                        }
                                        else if (MathUtility.EQ(tGls.Values[x], lSrc.Values[x], 0.01))
                                        {
                                            countfound++;
                                            searchable = tGls;
                                        }
                                        else
                                        {
                                            searchableItem = false;
                                            searchable = new FPProItemData();
                                            break;
                                        }
                                    }
                                    if (searchableItem)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Default mode: the label must also be the same, so pieces with
                            // different labels stay separate rows.
                            foreach (var tGls in targetGlass)
                            {
                                if (tGls.series == lSrc.series &&
                                    tGls.code == lSrc.code &&
                                    tGls.code == lSrc.code &&
                                    tGls.treatment.color == lSrc.treatment.color &&
                                    tGls.ItemLabel == lSrc.ItemLabel &&
                                    tGls.treatment.name == lSrc.treatment.name &&
                                    tGls.ous == lSrc.ous)
                                // VERIFICO SE TUTTI I VALORI COMPRESO TRATTAMENTO SONO UGUALI
                                // SE LO SONO ESTRAGGO L'ID AL QUALE AGGIUNGERE 1
                                {
                                    bool searchableItem = true;
                                    int countfound = 0;
                                    for (int x = 0; searchableItem && x < tGls.ValuesNumber; x++)
                                    {
                                        if (x < 2)
                                        {
                                            countfound++;
                                        }
                                        else if (MathUtility.EQ(tGls.Values[x], lSrc.Values[x], 0.01))
                                        {
                                            countfound++;
                                            searchable = tGls;
                                        }
                                        else
                                        {
                                            searchableItem = false;
                                            searchable = new FPProItemData();
                                            break;
                                        }
                                    }
                                    if (searchableItem)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // No matching entry was found for this piece.
                    if (searchable.series == "" && searchable.code == "")
                    {
                        // A slat is appended as it is; matching slats fall into the branch below,
                        // which does nothing for them, so duplicates are dropped instead of added
                        // up.
                        if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_DOGHE)
                        {
                            // continue skips the quantity handling used for glass and panels.
                            targetGlass.Add(lSrc);
                            continue;
                        }
                        else
                        {
                            //diverso --> creo nuovo elemento con inventario a 1
                            targetGlass.Add(lSrc);
                            //aggiorno la quantità
                            var tmp = targetGlass.Last();
                            // The entry just appended is taken back and re-added with the piece's
                            // own area, perimeter and quantity, so it ends up last in the list.
                            targetGlass.Remove(tmp);
                            //se la quantità del ToPrint è a 1 ovvio....  perchè estraggo sempre il dato anche se il printing level = 2 ....
                            tmp.area = lSrc.area;
                            tmp.perimeter = lSrc.perimeter;
                            tmp.quantity = lSrc.quantity;
                            targetGlass.Add(tmp);
                        }
                    }
                    else
                    {
                        // For glass and panels the matching entry is replaced by a copy whose
                        // quantity is the sum; for example a match holding 2 plus a piece of
                        // quantity 3 gives 5.
                        if (_printType != FPReaderType.FPREAD_TYPE_GPLIST_DOGHE)
                        {
                            // The copy is changed rather than the entry found, which is removed
                            // and replaced by it.
                            var temp = new FPProItemData(searchable);
                            // Removing before adding moves the merged entry to the end of
                            // targetGlass.
                            targetGlass.Remove(searchable);
                            temp.area = lSrc.area;
                            temp.perimeter = lSrc.perimeter;
                            //questa è invece la quantità usata dal calcolo del quadrato circa /n x area = ... 
                            temp.quantity += lSrc.quantity;
                            // Area and perimeter stay per piece; only the quantity is summed.
                            targetGlass.Add(temp);
                        }
                    }
                }
            }
            //Caso in cui voglio accorpamento anche su stessa classe .
            var Count = from aux in targetGlass
                        group aux by new { item = aux.item, label = aux.NumCode } into gGr
                        select gGr;
            // Grouped by code, treatment name and colour (and class when printed by class). Each
            // group gets one summary block followed by its piece tables.
            var countByCode = from aux in targetGlass
                              group aux by new { code = aux.code, treatment = aux.treatment.name, treatmentColor = aux.treatment.color, classType = _sp_PrintByClass ? aux.classType : null } into gGr
                              select gGr;
            // Grouping by code, treatment name and colour is used for glass and panels; when
            // printed by class, class is part of the key.
            insertTitle = false;
            defaultTempHeight = 0;
            // quando devo disegnare la prima pagina devo tenere in facimento che c'è
            // l'intestazione infatti l'altezza minore per la prima pagina

            // CICLO PER MANAGE CLASSE E ACCORPAMENTO STESSA SAGOMA

            if (RendererCutList.CurrentRepPageNumber == 0)
                defaultTempHeight = _bodyHFirstPage;
            else
                defaultTempHeight = _bodyHDefaultPage;

            // Collects the entries drawn as off-square tables for the group being rendered; it is
            // cleared at the start of every group.
            List<FPProItemData> addedFpItem = new List<FPProItemData>();
            // Slat branch: totals come from PRN files counted on disk and job quantities, and
            // extra slats can be read from a text file.
            if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_DOGHE)
            {
                int totalpieces = 0;
                // Item numbers of the slat groups in order of first appearance; its index is the
                // key of the two counter arrays below.
                var whenFirstItemIsntValid = new List<int>();
                foreach (var src in Count)
                {
                    foreach (var GPItemPrint in src)
                    {
                        // Find returns 0 when nothing matches, which is the test for "not yet
                        // listed".
                        var findItem = whenFirstItemIsntValid.Find(item => item == GPItemPrint.item);
                        if (findItem == 0)
                            whenFirstItemIsntValid.Add(GPItemPrint.item);
                    }

                }

                // Both arrays run parallel to the item list above: the count of PRN files found
                // for each item and the count of distinct labels that item has in the groups.
                int[] itemROMCounter = new int[whenFirstItemIsntValid.Count()];
                int[] diferentLabelAmount = new int[whenFirstItemIsntValid.Count()];
                var internalCounter = 0;
                foreach (var item in whenFirstItemIsntValid)
                {
                    //Se prevedessi tutti gli items li raggrupperebbe insieme variando i nomi da (01/02)->(01/04)
                    //Serve per visualizzare il numero totale delle rom da acquistare
                    string romCode = string.Format("{0:000}", item);
                    // The item number is padded to three digits, so item 7 searches
                    // "_007_DOGHE_*.PRN" in the job's DXF folder.
                    string pattern = "_" + romCode + "_DOGHE_*.PRN";
                    string[] files = Directory.GetFiles(CurrentJob.FullDxfPath, pattern);
                    // Each matching file counts as one slat of that item.
                    itemROMCounter[internalCounter] = files.Count();
                    int romPieces = 0;
                    // Pieces for the item are its file count times the quantity of the first job
                    // item with the same number; for 3 files and quantity 2 that is 6, and 0 when
                    // no job item matches.
                    foreach (var i in _jobItems)
                        if (i.item == item)
                        {
                            romPieces = files.Count() * i.quantity;
                            break;

                        }
                    // totalpieces is the value shown in the summary block, not the totPieces used
                    // for the title.
                    totalpieces += romPieces;
                    // Counts label changes over this item's entries; since groups are keyed by
                    // item and label, each change is a new distinct label, for example labels A
                    // then B give 2.
                    var pastCode = "";
                    //Per ogni salto conta le label distinte
                    foreach (var src in Count)
                    {
                        foreach (var GPItemPrint in src)
                        {
                            if (item == GPItemPrint.item)
                            {
                                if (pastCode == "")
                                {
                                    pastCode = GPItemPrint.NumCode;
                                    diferentLabelAmount[internalCounter] += 1;
                                }
                                else if (pastCode != GPItemPrint.NumCode)
                                {
                                    pastCode = GPItemPrint.NumCode;
                                    diferentLabelAmount[internalCounter] += 1;
                                }
                            }
                        }
                    }
                    internalCounter++;
                }

                // Area and weight of the whole slat list, used only by the summary block drawn
                // before the first group.
                var totalArea = 0.0;
                var totalWeight = 0.0;

                foreach (var item in Count)
                {
                    var insertSeries = true;
                    foreach (var GPItemPrint in item)
                    {
                        if (insertSeries)
                        {
                            insertSeries = false;
                            // Defaults to 1 when no job item has this item number.
                            int itemqty = 1;
                            foreach (var qty in _jobItems)
                            {
                                if (qty.item == GPItemPrint.item)
                                {
                                    itemqty = qty.quantity;
                                    break;
                                }
                            }
                            // Only the first entry of each group is counted, once per group,
                            // scaled by the job quantity.
                            totalArea += (double)(GPItemPrint.area * itemqty);
                            totalWeight += (double)(GPItemPrint.WeightDoghe * itemqty);
                        }
                    }
                }

                // Declared outside the group loop, so the profile summary with the overall totals
                // is drawn only once, above the first group.
                var flagSkip = false;
                foreach (var item in Count)
                {
                    // addedFpItem is filled per group and drives that group's off-square tables.
                    addedFpItem.Clear();
                    insertTitle = true;
                    // Per group, so every group gets its own spacer and column-header row.
                    bool square = true;
                    foreach (var GPItemPrint in item)
                    {
                        if (!flagSkip)
                        {
                            flagSkip = true;
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            insertTitle = true;
                            // The summary uses the overall slat totals computed above with the
                            // weight divided by 1000, plus the drawing, series, code, treatment
                            // and description of the first entry.
                            RenderProfile renderProfile = new RenderProfile(
                                            new RenderProfileStructData
                                            {
                                                totNumbPieces = totalpieces,
                                                totArea = totalArea,
                                                totWeight = totalWeight / 1000.0,
                                                dxfFile = GPItemPrint.dxfFile,
                                                series = GPItemPrint.series,
                                                code = GPItemPrint.code,
                                                externalTreatment = GPItemPrint.treatment,
                                                Description = GPItemPrint.Description,
                                            },
                                            _sp_printPage, "RENDERPROFILE", null, 0);
                            // Profile block spans every column of the table.
                            this.Rows.Insert(++currRows);
                            this.Cells[currRows, 0].RenderObject = renderProfile;
                            this.Cells[currRows, 0].SpanCols = this.Cols.Count;
                        }
                        // Spacer row followed by the square-table header, drawn before the first
                        // row of the group.
                        if (square)
                        {
                            square = false;
                            //RENDER SPAZIO VUOTO
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                            this.Cells[currRows, 0].RenderObject =
                            DrawSquareTableHeader(_currentRegularFontSize, _sp_printPage);
                        }
                        // Column 1 is the cell whose image alignment is set below.
                        int cutExtraColName = 1;
                        this.Rows.Insert(++currRows);
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        
                        // Once switched off, the header flag stays off for every later row.
                        if (_deltaHeader == 0)
                            _header = false;

                        // Slats pass a density of 0; insertTitle alternates for each row of the
                        // group.
                        this.Cells[currRows, 0].RenderObject =
                                        DrawSquareTableData(GPItemPrint, insertTitle, 0, _currentRegularFontSize, _sp_printPage,_header);
                                    insertTitle = !insertTitle;

                        // Keeps images in the row's second cell from being stretched.
                        this.Cells[currRows, cutExtraColName].Style.ImageAlign.KeepAspectRatio = true;
                        var existent = false;
                        // Scans for an entry already added with the same label.
                        for (int i = 0; i < addedFpItem.Count; i++)
                        {
                            if (addedFpItem[i].NumCode == GPItemPrint.NumCode)
                            {
                                existent = true;
                            }
                        }
                        // Only the first entry with each label is kept for the off-square tables.
                        if (!existent)
                        {
                            addedFpItem.Add(GPItemPrint);
                            // The stored entry's quantity becomes the quantity of the first job
                            // item with its item number, or 1 when there is none.
                            FPProItemData toChange = new FPProItemData();
                            toChange = addedFpItem[addedFpItem.Count - 1];
                            toChange.quantity = 1;
                            foreach (var currJob in _jobItems)
                            {
                                if (currJob.item == toChange.item)
                                {
                                    toChange.quantity *= currJob.quantity;
                                    break;
                                }
                            }
                            // Taking the entry back and re-adding it leaves it last in the list
                            // with the new quantity.
                            addedFpItem.RemoveAt(addedFpItem.Count - 1);
                            addedFpItem.Add(toChange);
                        }
                    }
                    // Spacer row closing the rectangular part of the group.
                    this.Rows.Insert(currRows + 1);
                    this.Rows[++currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;
                    int cutExtraColNameA = 1;
                    // addedFpItem is never empty here, because the first entry of a non-empty
                    // group always gets added to the cleared list.
                    int internalCount = whenFirstItemIsntValid.IndexOf(addedFpItem[0].item);
                    // Extra slats are added when more PRN files exist than distinct labels, for
                    // example 5 files against 3 labels.
                    if (itemROMCounter[internalCount] > diferentLabelAmount[internalCount])
                    {
                        // Parallel lists, one entry per line of the text file that belongs to
                        // another label.
                        List<string> extraCodeList = new List<string>();
                        List<double> extraAreaList = new List<double>();
                        List<double> extraPerimList = new List<double>();
                        List<double> extraWeight = new List<double>();
                        List<double> extraHDoghe = new List<double>();
                        List<double> extraLDoghe = new List<double>();
                        List<double> extraRefilldoghe = new List<double>();
                        // The text file is named from the item number, so item 7 reads
                        // "DOGHELIST_007.TXT" from the DXF folder.
                        string firstRomCode = string.Format("{0:000}", addedFpItem[0].item);
                        string firstRomFile = "DOGHELIST_" + firstRomCode;
                        // Splitting on the newline character leaves one element per line; the loop
                        // below skips the last element.
                        string[] lines = File.ReadAllText(Path.Combine(CurrentJob.FullDxfPath, firstRomFile) + ".TXT").Split('\n');
                        // The last element is not read, which for text ending in a newline is the
                        // empty piece after it.
                        for (int indLine = 0; indLine < lines.Count() - 1; indLine++)
                        {
                            // Fields are separated by '|'; field 0 is the label and fields 2 to 7
                            // hold area, perimeter, weight and three slat measures, so each kept
                            // line needs at least eight fields.
                            string[] splittedLine = lines[indLine].Split('|');
                            // The line of the label already shown as the first entry is skipped.
                            if (splittedLine.Count() > 0 && splittedLine[0] != addedFpItem[0].NumCode)
                            {
                                extraCodeList.Add(splittedLine[0]);
                                // Parsed with the invariant culture so a dot is always the decimal
                                // separator, whatever the machine's regional settings.
                                extraAreaList.Add(Convert.ToDouble(splittedLine[2], CultureInfo.InvariantCulture.NumberFormat));
                                extraPerimList.Add(Convert.ToDouble(splittedLine[3], CultureInfo.InvariantCulture.NumberFormat));
                                extraWeight.Add(Convert.ToDouble(splittedLine[4], CultureInfo.InvariantCulture.NumberFormat));
                                // Field 5 goes to the L list and field 6 to the H list.
                                extraLDoghe.Add(Convert.ToDouble(splittedLine[5], CultureInfo.InvariantCulture.NumberFormat));
                                extraHDoghe.Add(Convert.ToDouble(splittedLine[6], CultureInfo.InvariantCulture.NumberFormat));
                                extraRefilldoghe.Add(Convert.ToDouble(splittedLine[7], CultureInfo.InvariantCulture.NumberFormat));
                            }
                        }
                        FPProItemData extraFile = new FPProItemData();
                        // Each extra slat starts as a new copy of the first entry and then takes
                        // its own measures.
                        extraFile = addedFpItem[0];
                        // Index into the extra lists, advanced once per extra slat.
                        int accumulator = 0;
                        // The start is the count before any extra is added, so the number of
                        // extras is the file count minus that count: 5 files and 3 entries give 2
                        // extras, taken from the first two extra lines.
                        for (int i = addedFpItem.Count; i < itemROMCounter[internalCount]; i++)
                        {
                            // Each extra is a new copy of the first entry, so it keeps the item,
                            // series, code and barcode and only takes the label and measures from
                            // the file.
                            extraFile = new FPProItemData(addedFpItem[0]);
                            extraFile.NumCode = extraCodeList[accumulator];
                            extraFile.area = extraAreaList[accumulator];
                            extraFile.perimeter = extraPerimList[accumulator];
                            extraFile.WeightDoghe = extraWeight[accumulator];
                            extraFile.LDoghe = extraLDoghe[accumulator];
                            extraFile.HDoghe = extraHDoghe[accumulator];
                            extraFile.RefillDoghe = extraRefilldoghe[accumulator];
                            accumulator++;
                            // SE CI SONO IN SQUADRO E NO IN SQUADRO ANDAVA GESTITO IL SOMMA ELEMENTI PERCHE' LA LISTA A SFAVORE DEL FUORI SQUADRO NON LI RIORDINAVA NELLO STESSO BARCODE !!
                            bool sumCode = false;
                            // An existing entry with identical area, perimeter, weight and the
                            // three slat measures absorbs the extra instead of getting a second
                            // table.
                            for (int j = 0; j < addedFpItem.Count; j++)
                            {
                                FPProItemData toSum = new FPProItemData();
                                toSum = addedFpItem[j];
                                // Exact equality is used on all six measures, not a tolerance.
                                if (toSum.area == extraFile.area && toSum.perimeter == extraFile.perimeter && toSum.WeightDoghe == extraFile.WeightDoghe && toSum.LDoghe == extraFile.LDoghe && toSum.HDoghe == extraFile.HDoghe && toSum.RefillDoghe == extraFile.RefillDoghe)
                                {
                                    int sign2 = 1;

                                    foreach (var currJob in _jobItems)
                                    {
                                        if (currJob.item == toSum.item)
                                        {
                                            // sign2 is always 1, so the job quantity of the
                                            // entry's item is added once per absorbed extra.
                                            toSum.quantity = toSum.quantity + sign2 * currJob.quantity;
                                            break;
                                        }
                                    }

                                    // The updated entry is moved to the end of the list.
                                    addedFpItem.RemoveAt(j);
                                    addedFpItem.Add(toSum);
                                    sumCode = true;
                                    break;
                                }
                            }
                            // No identical entry: the extra gets its own off-square table.
                            if (!sumCode)
                            {
                                addedFpItem.Add(extraFile);
                            }
                        }
                    }
                    // One row per stored entry; a table is drawn only when the entry has a
                    // barcode, otherwise the row stays empty.
                    for (int i = 0; i < addedFpItem.Count; i++)
                    {
                        FPProItemData currentfpitem = new FPProItemData();
                        if (cutExtraColNameA > 0 && i < addedFpItem.Count)
                            currentfpitem = addedFpItem[i];

                        this.Rows.Insert(++currRows);
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;

                        // Slats pass a density of 0 to the off-square table.
                        if (cutExtraColNameA > 0 && currentfpitem.barCode != null)
                        {
                            // insertTitle here holds the value left after the group's last
                            // rectangular row.
                            RenderTable table = DrawOffSquareTable(_currentRegularFontSize,
                                                            _sp_printPage, currentfpitem, insertTitle, 0, false, 0);
                            this.Cells[currRows, 0].RenderObject = table;
                        }// fine if new page
                    }//chiudo il for addedFpItem
                }//chiudo il foreach che sto usando per tenere traccia del bordo rettangolare
            }
            else
            {
                // Holds the class of the last class title written; starting with this value makes
                // the first group's class title always appear.
                string temporaryRefForGlass = "*+*+*+*";
                foreach (var item in countByCode)
                {
                    addedFpItem.Clear();
                    insertTitle = true;

                    // Per-group totals shown in the group's profile summary.
                    double totArea = default;
                    double totPerimetro = default;
                    int totNumbPieces = 0;
                    double density = default;
                    double totWeight = default;
                    foreach (var src in item)
                    {
                        // With SinglePieceFlag set, area and perimeter count once per merged entry
                        // whatever its quantity; otherwise they are multiplied, so an entry of
                        // quantity 3 and area 0.5 adds 0.5 or 1.5.
                        if (DorraLor.Core.FPPro.FPProIni.General.SinglePieceFlag)
                        {
                            if (_sp_PrintNotLabel)
                            {
                                totArea += src.area;
                                totPerimetro += src.perimeter;
                            }
                            else
                            {
                                totArea += src.area;
                                totPerimetro += src.perimeter;
                            }
                        }
                        else
                        {
                            totArea += src.area * src.quantity;
                            totPerimetro += src.perimeter * src.quantity;
                        }
                        // Piece count always adds the full quantity, whichever way area is
                        // counted.
                        totNumbPieces += src.quantity;

                        // Density is looked up for every entry; the value of the last entry is the
                        // one passed on to the row tables.
                        if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_GLS)
                            density = ProfileCache.GetGlassDensity(src.code);
                        else if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_PAN)
                            density = ProfileCache.GetPannDensity(src.code);

                        // Weight always uses area times quantity: density 2500, area 2 and
                        // quantity 3 add 15 here, and the summary receives 15 / 1000 = 0.015.
                        if (density > 0)
                            totWeight += Math.Round((density * (src.area * src.quantity)) / 1000, 3);
                    }
                    // Per group, so every group gets its own summary block drawn with its first
                    // entry.
                    bool flagSkip = false;
                    foreach (var currJob in item)
                    {
                        if (!flagSkip)
                        {
                            flagSkip = true;
                            // The class title row is inserted for each group, but text is written
                            // only when the class differs from the previous group; otherwise the
                            // row stays blank.
                            if (_sp_PrintByClass)
                            {
                                this.Rows.Insert(++currRows);
                                this.Cells[currRows, 0].SpanCols = TOT_COLS;
                                string name = string.Empty;
                                switch (_printType)
                                {
                                    case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                                        name = FppTranslatorMsg.GetValue("VETRI");
                                        break;
                                    case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                                        name = FppTranslatorMsg.GetValue("PANNELLI");
                                        break;
                                }
                                if (temporaryRefForGlass != currJob.classType)
                                {
                                    temporaryRefForGlass = currJob.classType;
                                    this.Cells[currRows, 0].Text = name + "-" + FppTranslatorMsg.GetValue("CLASSE") + " " + currJob.classType;
                                }
                            }
                            // The group's pieces are added to the counter shown in the report
                            // title.
                            totPieces = totPieces + totNumbPieces;
                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            insertTitle = true;
                            // The summary combines the group totals with data of its first entry;
                            // the internal treatment starts empty.
                            RenderProfileStructData profileData = new RenderProfileStructData
                                            {
                                                totNumbPieces = totNumbPieces,
                                                totArea = totArea,
                                                totPerimetro = totPerimetro,
                                                totWeight = totWeight / 1000.0,
                                                dxfFile = currJob.dxfFile,
                                                series = currJob.series,
                                                code = currJob.code,
                                                externalTreatment = currJob.treatment,
                                                internalTreatment = new FPProTreatmentData()
                                            };
                            // Called before the profile object is built, so it gets the structure
                            // after this call.
                            updateRPSDFromDB(profileData, _printType);
                            RenderProfile renderProfile = new RenderProfile(profileData,
                                            _sp_printPage, "RENDERPROFILE", null, 0);
                            this.Rows.Insert(++currRows);
                            this.Cells[currRows, 0].RenderObject = renderProfile;
                            this.Cells[currRows, 0].SpanCols = this.Cols.Count;

                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                            // Heading and column header for rectangular pieces appear only when
                            // the group's first entry has ous 0.
                            if (currJob.ous == 0)
                            {
                                string nameTable = string.Empty;
                                switch (_printType)
                                {
                                    case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                                        nameTable = FppTranslatorMsg.GetValue("ID_ELENCO_VETRI_RETTANGOLARI");
                                        break;
                                    case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                                        nameTable = FppTranslatorMsg.GetValue("ID_ELENCO_PANNELLI_RETTANGOLARI");
                                        break;
                                }
                                FppUtility.RepStyle.SetBoldCellStyle(
                                    this.Cells[currRows, 0], nameTable,
                                    false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);

                                this.Rows.Insert(++currRows);
                                this.Rows[currRows].Height = 5;
                                this.Cells[currRows, 0].SpanCols = TOT_COLS;
                                this.Cells[currRows, 0].RenderObject =
                                DrawSquareTableHeader(_currentRegularFontSize, _sp_printPage);
                            }
                        }

                        //RENDER RETTANGOLARE
                        int cutExtraColName = 1;
                        // Entries with ous 0 get a rectangular row; any other value is collected
                        // for an off-square table after the group.
                        if (currJob.ous == 0)
                        {
                            this.Rows.Insert(++currRows);
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;

                            if (_deltaHeader == 0)
                                _header = false;

                            this.Cells[currRows, 0].RenderObject =
                                            DrawSquareTableData(currJob, insertTitle, density, _currentRegularFontSize, _sp_printPage, _header);
                                        insertTitle = !insertTitle;
                        }
                        this.Cells[currRows, cutExtraColName].Style.ImageAlign.KeepAspectRatio = true;
                        // Off-square entries keep the order they have in the group.
                        if (currJob.ous != 0)
                        {
                            addedFpItem.Add(currJob);
                        }
                    }

                    // Spacer row after the rectangular rows; when the group has off-square entries
                    // it carries their heading.
                    this.Rows.Insert(currRows + 1);
                    this.Rows[++currRows].Height = 5;
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;

                    insertTitle = false;
                    // Heading for off-square pieces, only when at least one was collected.
                    if (addedFpItem.Count > 0)
                    {
                        string nameTableOffSquare = string.Empty;
                        switch (_printType)
                        {
                            case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                                nameTableOffSquare = FppTranslatorMsg.GetValue("ID_ELENCO_VETRI_FUORI_SQUADRO");
                                break;
                            case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                                nameTableOffSquare = FppTranslatorMsg.GetValue("ID_ELENCO_PANNELLI_FUORI_SQUADRO");
                                break;
                        }
                        FppUtility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], nameTableOffSquare, false,
                            AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);
                    }
                    // The off-square tables are all drawn with insertTitle set to true.
                    insertTitle = true;
                    int cutExtraColNameA = 1;
                    // One row per off-square entry, drawn with the density of the group's last
                    // entry; an entry without a barcode leaves an empty row.
                    for (int i = 0; i < addedFpItem.Count; i++)
                    {
                        FPProItemData currentfpitem = new FPProItemData();
                        if (cutExtraColNameA > 0 && i < addedFpItem.Count)
                            currentfpitem = addedFpItem[i];

                        this.Rows.Insert(++currRows);
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;

                        if (cutExtraColNameA > 0 && currentfpitem.barCode != null)
                        {
                            RenderTable table = DrawOffSquareTable(_currentRegularFontSize,
                                                            _sp_printPage, currentfpitem, insertTitle, density, false, 0);
                            this.Cells[currRows, 0].RenderObject = table;
                        }// fine if new page
                    }//chiudo il for addedFpItem
                }//chiudo il foreach che sto usando per tenere traccia del bordo rettangolare
            }
        }
        /// <summary>
        /// Same two passes as RenderGPListTable, for glass and panels only, keeping pieces of
        /// ClassType and writing one class title above all code groups.
        /// </summary>
        private void RenderGPListTableDivbyPage(int defaultTempHeight, ref int currRows, string ClassType, ref int totPieces)
        {
            // Class is added to the sort keys, between ous and code.
            List<FPProItemData> ItemPrint = new List<FPProItemData>();
            // ordino per item,salto e codice il dato originale
            if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_GLS)
                ItemPrint = CurrentJob.GLSItems.OrderBy(x => x.item).ThenBy(x => x.ous).ThenBy(x => x.classType).ThenBy(x => x.code).ToList();
            else if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_PAN)
                ItemPrint = CurrentJob.PANItems.OrderBy(x => x.item).ThenBy(x => x.ous).ThenBy(x => x.classType).ThenBy(x => x.code).ToList();

            var targetGlass = new List<FPProItemData>();
            bool insertTitle;
            // PRIMO CICLO PER CREARE I FILTRI
            foreach (var lSrc in ItemPrint)
            {
                var classType = lSrc.classType;

                // Only printable pieces whose class equals ClassType exactly are used.
                if (this.CheckIfClassIsPrintable(classType) && classType.Equals(ClassType))
                {
                    FPProItemData searchable = new FPProItemData();
                    // Class is part of both match tests, since every piece here already has the
                    // same class.
                    if (_sp_PrintNotLabel)
                    {
                        foreach (var tGls in targetGlass)
                        {
                            if (tGls.series == lSrc.series &&
                                tGls.code == lSrc.code &&
                                tGls.treatment.color == lSrc.treatment.color &&
                                tGls.classType == lSrc.classType &&
                                tGls.treatment.name == lSrc.treatment.name &&
                                tGls.ous == lSrc.ous)
                            // VERIFICO SE TUTTI I VALORI COMPRESO TRATTAMENTO SONO UGUALI
                            // SE LO SONO ESTRAGGO L'ID AL QUALE AGGIUNGERE 1
                            {
                                bool searchableItem = true;
                                int countfound = 0;
                                for (int x = 0; searchableItem && x < tGls.ValuesNumber; x++)
                                {
                                    if (x < 2)
                                    {
                                        countfound++;
                                    }
                                    else if (MathUtility.EQ(tGls.Values[x], lSrc.Values[x], 0.01))
                                    {
                                        countfound++;
                                        searchable = tGls;
                                    }
                                    else
                                    {
                                        searchableItem = false;
                                        searchable = new FPProItemData();
                                        break;
                                    }
                                }
                                if (searchableItem)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var tGls in targetGlass)
                        {
                            // This branch runs only when labels are not ignored, so the
                            // conditional always compares labels.
                            if (tGls.series == lSrc.series &&
                                tGls.code == lSrc.code &&
                                tGls.classType == lSrc.classType &&
                                tGls.classType == lSrc.classType &&
                                (!_sp_PrintNotLabel ? tGls.ItemLabel == lSrc.ItemLabel : true) &&
                               (tGls.treatment.name == lSrc.treatment.name && tGls.treatment.color == lSrc.treatment.color) &&
                                tGls.ous == lSrc.ous)
                            // VERIFICO SE TUTTI I VALORI COMPRESO TRATTAMENTO SONO UGUALI
                            // SE LO SONO ESTRAGGO L'ID AL QUALE AGGIUNGERE 1
                            {
                                bool searchableItem = true;
                                int countfound = 0;
                                for (int x = 0; searchableItem && x < tGls.ValuesNumber; x++)
                                {
                                    if (x < 2)
                                    {
                                        countfound++;
                                    }
                                    else if (MathUtility.EQ(tGls.Values[x], lSrc.Values[x], 0.01))
                                    {
                                        countfound++;
                                        searchable = tGls;
                                    }
                                    else
                                    {
                                        searchableItem = false;
                                        searchable = new FPProItemData();
                                        break;
                                    }
                                }
                                if (searchableItem)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // No match: the piece is appended as a copy, so the entry stored is not the
                    // job's own.
                    if (searchable.series == "" && searchable.code == "")
                    {

                        // The copy is appended, taken back as the last entry and appended again as
                        // a fresh copy with the piece's area, perimeter and quantity.
                        var temp = new FPProItemData(lSrc);
                        targetGlass.Add(temp);
                        var repTemp = targetGlass.Last();
                        targetGlass.Remove(repTemp);
                        temp = new FPProItemData(repTemp);
                        temp.area = lSrc.area;
                        temp.perimeter = lSrc.perimeter;
                        //questa è invece la quantità usata dal calcolo del quadrato circa /n x area = ... 
                        temp.quantity = lSrc.quantity;
                        targetGlass.Add(temp);

                    }
                    else
                    {
                        // Match: replaced by a copy with the summed quantity, moved to the end of
                        // the list.
                        var temp = new FPProItemData(searchable);
                        targetGlass.Remove(searchable);
                        // As in the unsplit list, a match keeps the per-piece area and perimeter
                        // and adds up only the quantity.
                        temp.area = lSrc.area;
                        temp.perimeter = lSrc.perimeter;
                        //questa è invece la quantità usata dal calcolo del quadrato circa /n x area = ... 
                        temp.quantity += lSrc.quantity;
                        targetGlass.Add(temp);
                    }
                }
            }
            //Caso in cui voglio accorpamento anche su stessa classe .
            var Count = from aux in targetGlass
                        group aux by new { code = aux.code, treatment = aux.treatment.name, treatmentColor = aux.treatment.color } into gGr
                        select gGr;
            // Code groups here are not split by class, since the list holds a single class.
            insertTitle = false;
            // The counter is reset, so the title counts only the pieces of this class.
            totPieces = 0;
            defaultTempHeight = 0;
            // quando devo disegnare la prima pagina devo tenere in facimento che c'è
            // l'intestazione infatti l'altezza minore per la prima pagina

            // CICLO PER MANAGE CLASSE E ACCORPAMENTO STESSA SAGOMA

            if (RendererCutList.CurrentRepPageNumber == 0)
                defaultTempHeight = _bodyHFirstPage;
            else
                defaultTempHeight = _bodyHDefaultPage;

            // TITOLO CLASSE
            this.Rows.Insert(++currRows);
            // Class title row spanning the table, written once before the groups.
            this.Rows[currRows].Height = 5;
            this.Cells[currRows, 0].SpanCols = TOT_COLS;
            string name = string.Empty;
            switch (_printType)
            {
                case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                    name = FppTranslatorMsg.GetValue("VETRI");
                    break;
                case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                    name = FppTranslatorMsg.GetValue("PANNELLI");
                    break;
            }
            // Text is the translated list name, the class label and ClassType.
            this.Cells[currRows, 0].Text = name + "-" + FppTranslatorMsg.GetValue("CLASSE") + " " + ClassType;
            List<FPProItemData> addedFpItem = new List<FPProItemData>();


            // Each code group is rendered as in RenderGPListTable: summary, rectangular rows,
            // spacer, then off-square tables.
            foreach (var item in Count)
            {
                addedFpItem.Clear();
                insertTitle = true;

                double totArea = default;
                double totPerimetro = default;
                int totNumbPieces = 0;
                double density = default;
                double totWeight = default;
                foreach (var src in item)
                {
                    if (DorraLor.Core.FPPro.FPProIni.General.SinglePieceFlag)
                    {
                        if (_sp_PrintNotLabel)
                        {
                            totArea += src.area;
                            totPerimetro += src.perimeter;
                        }
                        else
                        {
                            totArea += src.area;
                            totPerimetro += src.perimeter;
                        }
                    }
                    else
                    {
                        totArea += src.area * src.quantity;
                        totPerimetro += src.perimeter * src.quantity;
                    }
                    totNumbPieces += src.quantity;

                    if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_GLS)
                        density = ProfileCache.GetGlassDensity(src.code);
                    else if (_printType == FPReaderType.FPREAD_TYPE_GPLIST_PAN)
                        density = ProfileCache.GetPannDensity(src.code);

                    if (density > 0)
                        totWeight += Math.Round((density * (src.area * src.quantity)) / 1000, 3);
                }
                // Added once per group after the totals loop.
                totPieces += totNumbPieces;

                // Per group, so each group's first entry triggers its summary block.
                bool flagSkip = false;
                foreach (var currJob in item)
                {
                    if (!flagSkip)
                    {
                        flagSkip = true;
                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        insertTitle = true;
                        // Unlike the unsplit list, the summary also carries the line width and the
                        // first entry's description, and no database update is made.
                        RenderProfile renderProfile = new RenderProfile(
                                        new RenderProfileStructData
                                        {
                                            totNumbPieces = totNumbPieces,
                                            totArea = totArea,
                                            totPerimetro = totPerimetro,
                                            totWeight = totWeight / 1000.0,
                                            dxfFile = currJob.dxfFile,
                                            series = currJob.series,
                                            code = currJob.code,
                                            externalTreatment = currJob.treatment,
                                            currentRegularLineWidth = _currentRegularLineWidth,
                                            internalTreatment = new FPProTreatmentData(),
                                            Description = currJob.Description
                                        },
                                        _sp_printPage, "RENDERPROFILE", null, 0);
                        this.Rows.Insert(++currRows);
                        this.Cells[currRows, 0].RenderObject = renderProfile;
                        this.Cells[currRows, 0].SpanCols = this.Cols.Count;

                        this.Rows.Insert(++currRows);
                        this.Rows[currRows].Height = 5;
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        // Rectangular heading and column header only when the group's first entry
                        // has ous 0.
                        if (currJob.ous == 0)
                        {
                            name = string.Empty;
                            switch (_printType)
                            {
                                case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                                    name = FppTranslatorMsg.GetValue("ID_ELENCO_VETRI_RETTANGOLARI");
                                    break;
                                case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                                    name = FppTranslatorMsg.GetValue("ID_ELENCO_PANNELLI_RETTANGOLARI");
                                    break;
                            }
                            FppUtility.RepStyle.SetBoldCellStyle(
                                this.Cells[currRows, 0], name, false, AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);

                            this.Rows.Insert(++currRows);
                            this.Rows[currRows].Height = 5;
                            this.Cells[currRows, 0].SpanCols = TOT_COLS;
                            this.Cells[currRows, 0].RenderObject =
                            DrawSquareTableHeader(_currentRegularFontSize, _sp_printPage);
                        }
                    }

                    //RENDER RETTANGOLARE
                    int cutExtraColName = 1;
                    // Rectangular row for ous 0; other entries are only collected.
                    if (currJob.ous == 0)
                    {
                        this.Rows.Insert(++currRows);
                        this.Cells[currRows, 0].SpanCols = TOT_COLS;
                        if (_deltaHeader == 0)
                            _header = false;

                        this.Cells[currRows, 0].RenderObject =
                                        DrawSquareTableData(currJob, insertTitle, density, _currentRegularFontSize, _sp_printPage, _header);
                    }
                    // Applied to the last inserted row even when this entry added no row.
                    this.Cells[currRows, cutExtraColName].Style.ImageAlign.KeepAspectRatio = true;
                    // Toggled for every entry, off-square ones included, so rectangular rows need
                    // not alternate strictly.
                    insertTitle = !insertTitle;
                    // Off-square entries are drawn after the group's spacer row.
                    if (currJob.ous != 0)
                    {
                        addedFpItem.Add(currJob);
                    }
                }
                this.Rows.Insert(currRows + 1);
                this.Rows[++currRows].Height = 5;
                this.Cells[currRows, 0].SpanCols = TOT_COLS;

                insertTitle = false;
                // Off-square heading written on the spacer row when the group has any.
                if (addedFpItem.Count > 0)
                {
                    string name1 = string.Empty;
                    switch (_printType)
                    {
                        case FPReaderType.FPREAD_TYPE_GPLIST_GLS:
                            name1 = FppTranslatorMsg.GetValue("ID_ELENCO_VETRI_FUORI_SQUADRO");
                            break;
                        case FPReaderType.FPREAD_TYPE_GPLIST_PAN:
                            name1 = FppTranslatorMsg.GetValue("ID_ELENCO_PANNELLI_FUORI_SQUADRO");
                            break;
                    }
                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[currRows, 0], name1, false,
                        AlignVertEnum.Center, AlignHorzEnum.Center, _currentRegularFontSize, false);
                }
                insertTitle = true;
                int cutExtraColNameA = 1;
                // Same off-square rendering as in the unsplit list, using the density of the
                // group's last entry.
                for (int i = 0; i < addedFpItem.Count; i++)
                {
                    FPProItemData currentfpitem = new FPProItemData();
                    if (cutExtraColNameA > 0 && i < addedFpItem.Count)
                        currentfpitem = addedFpItem[i];

                    this.Rows.Insert(++currRows);
                    this.Cells[currRows, 0].SpanCols = TOT_COLS;

                    // An entry without a barcode leaves its row empty.
                    if (cutExtraColNameA > 0 && currentfpitem.barCode != null)
                    {
                        RenderTable table = DrawOffSquareTable(_currentRegularFontSize,
                                                        _sp_printPage, currentfpitem, insertTitle, density, false, 0);
                        this.Cells[currRows, 0].RenderObject = table;
                    }
                }
            }
        }


        #endregion


        /// <summary>
        /// A class is printable when the loaded list has no entry with that name or its entry is
        /// flagged printable, so unknown classes are printed.
        /// </summary>
        private bool CheckIfClassIsPrintable(string profileClassName)
        {
            // The main menu is told about the class before the lookup.
            _mainMenuExp.ListPrintableClasses(profileClassName);
            // Match on the exact class name; the first entry found decides.
            var classe = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == profileClassName);
            // Both a missing entry and a printable entry give true.
            if (classe == null || classe.IsPrintable) return true;
            else return false;
        }


    }
}
