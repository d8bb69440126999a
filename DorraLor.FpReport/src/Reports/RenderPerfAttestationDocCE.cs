/*
 * Builds the printable pages of a CE declaration of performance for one job. The constructor runs
 * the whole render: LoadData groups the job's item certificates by directive and system into
 * _dictCertifCe, and RenderPage then gathers the tests for each group. For each group it adds two
 * C1PrintDocument objects to PrintDocList. The first is an RTF page whose tags are filled from the
 * group's data, and the second is a test table laid out either horizontally or vertically. Every
 * step catches its own exceptions and logs them, so a failing step leaves its document out and
 * does not stop the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using System.IO;
using System.Drawing;
using System.Reflection;
using DorraLor.FpPro.Dal_m;
using DorraLor.Core.FPPro;
using FppTranslator;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Config;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Renders all of its pages during construction, so PrintDocList is complete as soon as the
    /// constructor returns.
    /// </summary>
    internal class RenderPerfAttestationDocCE : RenderBasePageDocCE
    {
        #region FIELD

        /// <summary>
        /// Per-page cap on the running test count that GetPagesItems uses when it groups item
        /// labels into pages.
        /// </summary>
        public const int MAX_TEST_NUM_ITEM = 45;

        /// <summary>
        /// Page configuration supplying the CE image height, table font size, row heights and
        /// MaxItemForPage.
        /// </summary>
        DocCePerfAttCfg _cfgPage;
        /// <summary>
        /// Drawing options; only horizontalMode is read, to choose the table layout.
        /// </summary>
        DrawPageOptions _dpo;
 
        /// <summary>
        /// Only the keys, which are item label ids, are read; LoadData walks them to find each
        /// item's certificates.
        /// </summary>
        private Dictionary<string, string> _itemsLabels = new Dictionary<string, string>();
        /// <summary>
        /// Gets two documents per directive|system key, in key order: the RTF page first, then the
        /// table page. A step that throws adds nothing.
        /// </summary>
        public List<C1PrintDocument> PrintDocList { get; } // lista delle varie pagine

        /// <summary>
        /// Key is DirettivaRiferimento + '|' + AOC1, for example "NORM|3". Each NormaObj holds
        /// everything one declaration needs: RTF tags, labs, item labels, certificates and the test
        /// dictionary.
        /// </summary>
        private Dictionary<string, NormaObj> _dictCertifCe = new Dictionary<string,NormaObj>();

        /// <summary>
        /// Set in RenderRTFPage and read again in its finally block, which must restore the same
        /// template path.
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// Used as the file extension of the language-specific RTF template.
        /// </summary>
        string _fileLang = string.Empty;

        #endregion

        /// <summary>
        /// Leaves PrintDocList null and renders nothing.
        /// </summary>
        public RenderPerfAttestationDocCE() {}

        public RenderPerfAttestationDocCE(string jobName, FpReportParamObject fprpo, DocumentCePageCfg dcpf)
            : base(1, 1, fprpo.DocCEReference, dcpf)
        {
            // Must be created before RenderPage runs, because each render step appends to it.
            this.PrintDocList = new List<C1PrintDocument>();                     
            this._jobName = jobName;

            // The keys of this dictionary decide which items LoadData looks at.
            _itemsLabels = fprpo.DictJobItemsLabelAltDescr;
            this._agentName = fprpo.DocCEAgent;
            _cfgPage = ConfigRead.ReadPerfAttDocCePageCfg();
            // Section and key names select the options block for this document type.
            _dpo = ConfigRead.ReadPageDrawOpt("RENDERDOCCEDICPRESTAZIONE", "PAGEOPTIONS");
            _fileLang = fprpo.DocCELang;

            // Everything below depends on the fields set above, so this call has to stay last.
            RenderPage();
           
        }

        /// <summary>
        /// Loads the data, settles each key's TestDict (test code to description key), then renders
        /// the pages. Any exception here, including one from a render step that it does not catch
        /// itself, ends the loop, so the keys after it get no pages.
        /// </summary>
        private void RenderPage()
        {
            try
            {
                LoadData();

                // listCCP gathers the test rows of every certificate across all keys; finalListCCP
                // keeps the first row for each distinct Descrizione.
                List<CertificatiCePrestazioniObj> listCCP = new List<CertificatiCePrestazioniObj>();
                List<CertificatiCePrestazioniObj> finalListCCP = new List<CertificatiCePrestazioniObj>();

                foreach (string key in _dictCertifCe.Keys)
                {                   
                    foreach (GetCertifCeDataPerfAttObj gccpa in _dictCertifCe[key].ListCertifCe)
                    {
                        // Resolves the certificate number to its record, then reads that record's
                        // test rows.
                        List<CertificatiCePrestazioniObj> listTestInDb = QueryHandler.GetCertifIttValueCe(QueryHandler.GetCertifValueCe(gccpa.NumCertificato).PkId);
                        listCCP.AddRange(listTestInDb);
                    }
                }

                foreach (CertificatiCePrestazioniObj ccp in listCCP)
                {
                    // Deduplicates by description only, so two rows with the same Descrizione but
                    // different directives keep only the first one met.
                    if (finalListCCP.Find(x => x.Descrizione == ccp.Descrizione) == null)
                        finalListCCP.Add(ccp);
                }


                foreach (string dKey in _dictCertifCe.Keys)
                {                    
                    foreach (string structLabel in _dictCertifCe[dKey].ListItemsLabels)
                    {
                        // Adds every test stored for each structure of the key's items, keyed by
                        // IdProvaItt, so an item that repeats a test adds it once.
                        foreach (StatoCommesseStruttureValCeObj ssCe in QueryHandler.GetStructValCe(_jobName, structLabel))
                        {
                            if (!_dictCertifCe[dKey].TestDict.Keys.Contains(ssCe.IdProvaItt))
                            {
                                // The stored description key, not the translated text, becomes the
                                // value; the tables translate it when they render.
                                ProvaIttObj pio = QueryHandler.GetTestsFromCode(ssCe.IdProvaItt);
                                _dictCertifCe[dKey].TestDict.Add(ssCe.IdProvaItt, pio.IdDescr);
                            }

                        }
                    }

                    Dictionary<string, string> testLabels;

                    #region CE

                    // Keeps only the structure tests whose description does not come from any
                    // certificate row. Certificate tests are added back below under this key's own
                    // directive.
                    Dictionary<string, string> dictItt2 = new Dictionary<string, string>();

                    foreach (string key in _dictCertifCe[dKey].TestDict.Keys)
                    {
                        if (finalListCCP.Find(x => x.Descrizione == _dictCertifCe[dKey].TestDict[key]) == null)
                        {
                            dictItt2.Add(key, _dictCertifCe[dKey].TestDict[key]);
                        }
                    }

                    testLabels = new Dictionary<string, string>();

                    // Copies dictItt2 into a fresh dictionary; the starting dictionary is empty,
                    // so no keys can collide.
                    testLabels = testLabels.Concat(dictItt2).ToDictionary(x => x.Key, x => x.Value);

                    foreach (CertificatiCePrestazioniObj ccp in finalListCCP)
                    {
                        // dKey.Split('|')[0] is the DirettivaRiferimento part of the key, so only
                        // the certificate tests of this directive are added.
                        if (ccp.DirettivaRiferimento == dKey.Split('|')[0])
                        {
                            // Looks up the test by its description to get its code. Add throws
                            // when that code is already in testLabels, and the outer catch then
                            // stops the whole render.
                            ProvaIttObj pio = QueryHandler.GetIttValueCeByDescr(ccp.Descrizione);
                            testLabels.Add(pio.Codice, ccp.Descrizione);
                        }
                    }

                    // Clears the dictionary and then rebuilds it from testLabels, so TestDict ends
                    // up as a new dictionary holding exactly those entries.
                    _dictCertifCe[dKey].TestDict.Clear();

                    _dictCertifCe[dKey].TestDict = _dictCertifCe[dKey].TestDict.Concat(testLabels).ToDictionary(x => x.Key, x => x.Value);

                    #endregion

                    // The RTF page is rendered first, so it comes before the table page in
                    // PrintDocList.
                    RenderRTFPage(dKey);
                    if (_dpo.horizontalMode)
                        RenderTableHorizontalPage(dKey);
                    else
                        RenderTableVerticalPage(dKey);
                }

            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) RenderPage - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the declaration page: a two-row table with the logo above the CE image, followed
        /// by the RTF template after its tags are replaced with this key's data.
        /// </summary>
        private void RenderRTFPage(string dKey)
        {
            try
            {

                // Millimetre units and GDI+ text rendering match the settings of the other two
                // page builders.
                C1PrintDocument tmpPrintDoc = new C1PrintDocument();
                tmpPrintDoc.Clear();
                tmpPrintDoc.DefaultUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.ResolvedUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.UseGdiPlusTextRendering = true; // MODIFICA PER MIGLIORARE LA RESA DEL LAYOUT DELLE ETICHETTE (FONT)

                Template tp = Template.Default(tmpPrintDoc);
                tp.RenderDefaultPageNoHeader();
                SetFooter(tmpPrintDoc);

                // Row 0 takes the logo and row 1 takes the CE image.
                RenderTableDocCE rndTable = new RenderTableDocCE(2, 1);

                // A personal logo is drawn on the document itself, while the default logo goes
                // into row 0 of the table.
                if (FPDbIni.General.LogoPersonal == "YES")
                    DrawLogoPers(tmpPrintDoc);
                else
                    DrawLogo(rndTable, 0);

                // The CE image is read from an embedded resource named by the page config's
                // namespace and file name.
                RenderImage imgRnd = new RenderImage(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this._dcpf.ImageNamespace + this._dcpf.CeImage)));
                rndTable.Rows[1].Height = this._cfgPage.CeImageH;
                rndTable.Cells[1, 0].RenderObject = imgRnd;
                rndTable.Cells[1, 0].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Left;
                rndTable.Cells[1, 0].Style.ImageAlign.KeepAspectRatio = true;
                rndTable.Cells[1, 0].CellStyle.TextIndent = 5;

                // Drops the trailing comma that LoadData leaves after the last serial entry, for
                // example "A,B," becomes "A,B". The change is stored back in NormaObj, so it works
                // because RenderPage calls this method once per key.
                if (!string.IsNullOrEmpty(this._dictCertifCe[dKey].MatMobCE))
                {
                    this._dictCertifCe[dKey].MatMobCE = this._dictCertifCe[dKey].MatMobCE.Remove(this._dictCertifCe[dKey].MatMobCE.Length - 1);                
                }

                RenderRichText rndRichTxt = new RenderRichText();
                // RtfFile comes from the norm marking record loaded in LoadData.
                _fileName = FPProIni.System.DocCePath + this._dictCertifCe[dKey].RtfFile;
            
                // The neutral template is backed up, overwritten with the language file and
                // restored after loading, also when an exception hits in between.
                try
                {
                if (FPDbIni.CertificatiCE.ChooseCeLang)
                {

                    // MI CREO UNA COPIA DELL'RTF NEUTRALE
                    File.Copy(_fileName, _fileName + EXT_FILENAME, true);

                    // RECUPERO IL FILE SPECIALIZZATO SULLA LINGUA E LO METTO AL POSTO DELL'RTF ORIGINALE
                    string tmpFileName = Path.Combine(FPProIni.System.DocCePath, Path.GetFileNameWithoutExtension(_fileName));
                    // For example, template "Dop.rtf" with language "EN" gives "Dop.EN" in the
                    // same folder. If that file is missing, the neutral template stays in place
                    // and is the one that gets loaded.
                    tmpFileName = tmpFileName + '.' + _fileLang;

                    if (File.Exists(tmpFileName))
                    {
                         
                        File.Copy(tmpFileName, _fileName, true);

                    }

                }

                // The RTF text is read out, has its tags replaced, and is assigned back; tags are
                // replaced on the string only, never on the file.
                rndRichTxt.Load(_fileName);
                string tmp = rndRichTxt.Rtf;
                ReplaceTagsRtfFile(ref tmp, dKey);
                rndRichTxt.Rtf = tmp;
                }
                finally
                {

                // The backup exists only when the copy above succeeded, which is why it is checked
                // before being restored and deleted.
                if (FPDbIni.CertificatiCE.ChooseCeLang)
                {

                    // IN ENTRAMBI I CASI RIPRISTINO IL FILE ORIGINALE DOPO AVER CREATO L'OGGETTO
                    if (File.Exists(_fileName + EXT_FILENAME))
                    {
                        File.Copy(_fileName + EXT_FILENAME, _fileName, true);
                        File.Delete(_fileName + EXT_FILENAME);
                    }


                }
                }
                // The table is added before the RTF object, so the logo and CE image appear above
                // the text.
                tmpPrintDoc.Body.Children.Add(rndTable);
                tmpPrintDoc.Body.Children.Add(rndRichTxt);

                PrintDocList.Add(tmpPrintDoc);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) RenderRTFPage - EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds one landscape table in which tests are columns and items are rows. Test names are
        /// rotated 90 degrees in a header row. After every MaxItemForPage item rows the table
        /// breaks to a new page and repeats the logo and header; the last column holds the norm.
        /// </summary>
        private void RenderTableHorizontalPage(string dKey)
        {
           
            try
            {

 
                C1PrintDocument tmpPrintDoc = new C1PrintDocument();
                tmpPrintDoc.Clear();
                tmpPrintDoc.DefaultUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.ResolvedUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.UseGdiPlusTextRendering = true; // MODIFICA PER MIGLIORARE LA RESA DEL LAYOUT DELLE ETICHETTE (FONT)

                Template tp = Template.Default(tmpPrintDoc);
                tp.RenderDefaultPageNoHeader();
                SetFooter(tmpPrintDoc);

                // Landscape gives room for one column per test.
                tmpPrintDoc.PageLayout.PageSettings.Landscape = true;

                RenderTableDocCE rndTable = new RenderTableDocCE(1, 1);
                rndTable.Style.FontSize = this._cfgPage.TabPageFontSize;

                if (FPDbIni.General.LogoPersonal == "YES")
                    DrawLogoPers(tmpPrintDoc);
                else
                    DrawLogo(rndTable, 0);

                // Row 0 belongs to the logo, so content starts at row 1.
                int row = 1;              

                rndTable.Rows.Count = rndTable.Rows.Count + 1;

                rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                // bIsFirstLoop marks the first item of a page, which also writes the header row.
                // oldRow remembers that header row for the test names and for SetEndTable.
                bool bIsFirstLoop = true;
                int oldRow = 0;
                int actualElementForPage = 0;
                // lastColIndex is the norm column, which stays zero until one is added.
                // bGotoNewPage records whether at least one page break happened.
                int lastColIndex = 0;
                bool bGotoNewPage = false;

                #region SET HEADERS LIST

                foreach (string itemKey in _dictCertifCe[dKey].ListItemsLabels)
                {
                    // Gets the stored test values of this item's structure, which are matched
                    // below by IdProvaItt.
                    List<TestsInfoObj> testsList = QueryHandler.GetTestsInfo(QueryHandler.GetIdStruct(_jobName, itemKey));
                    int innerCol = 0;

                    // Only the first item of each page writes the header row; the item row then
                    // goes below it.
                    if (bIsFirstLoop)
                    {
                        rndTable.Rows[row].Height = this._cfgPage.TabPageHeaderRowH;
                        oldRow = row;

                        // ET1 - ETICHETTA
                        rndTable.Cells[row, innerCol].Text = FppTranslatorMsg.GetValue("ETICHETTA", "");
                        rndTable.Cells[row, innerCol].Style.TextAngle = 90f;
                        rndTable.Cells[row, innerCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                        rndTable.Cells[row, innerCol].Style.TextAlignVert = AlignVertEnum.Center;
                        rndTable.Cells[row, innerCol].CellStyle.Borders.All = LineDef.Default;

                        rndTable.Rows.Count = rndTable.Rows.Count + 1;
                        row++;

                    }

                    // Each item gets one row: its label in column 0 and one column per test after
                    // it.
                    rndTable.Rows[row].Height = this._cfgPage.TabPageRowH;

                    rndTable.Cells[row, innerCol].Text = itemKey; // ETI1 - ETI2 - ...

                    rndTable.Cells[row, innerCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                    rndTable.Cells[row, innerCol].Style.TextAlignVert = AlignVertEnum.Center;
                    rndTable.Cells[row, innerCol].CellStyle.Borders.All = LineDef.Default;

                    innerCol++;
               
                    // Maps each test code to its translated text, so the codes can be sorted by
                    // what the reader sees.
                    Dictionary<string, string> tmpDict = new Dictionary<string, string>();
                    foreach (string key in _dictCertifCe[dKey].TestDict.Keys)
                    {
                        tmpDict.Add(key, FppTranslatorMsg.GetValue(_dictCertifCe[dKey].TestDict[key], ""));
                    }

                    // Orders tests alphabetically by translated text. This relies on Dictionary
                    // enumerating in insertion order when nothing has been removed, and it
                    // keeps the stored values untranslated.
                    tmpDict = tmpDict.OrderBy(x => x.Value).ToDictionary(x => x.Key, x => _dictCertifCe[dKey].TestDict[x.Key]);
                    _dictCertifCe[dKey].TestDict.Clear();
                    _dictCertifCe[dKey].TestDict = _dictCertifCe[dKey].TestDict.Concat(tmpDict).ToDictionary(x => x.Key, x => x.Value);

                    // Column positions follow the sorted order of TestDict, so header names and
                    // values line up as long as the order is the same for every item.
                    foreach (string key in _dictCertifCe[dKey].TestDict.Keys)
                    {
                        if (bIsFirstLoop)
                        {
                            rndTable.Cells[oldRow, innerCol].Text = FppTranslatorMsg.GetValue(_dictCertifCe[dKey].TestDict[key], "");
                            rndTable.Cells[oldRow, innerCol].Style.TextAngle = 90f;
                            rndTable.Cells[oldRow, innerCol].CellStyle.Borders.All = LineDef.Default;
                            rndTable.Cells[oldRow, innerCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                            rndTable.Cells[oldRow, innerCol].Style.TextAlignVert = AlignVertEnum.Center;
                        }

                        string value = string.Empty;
                        bool found = false;

                        // The first TestsInfoObj with a matching IdProvaItt supplies the value.
                        // When nothing matches, the cell is left blank but still gets centred and
                        // bordered.
                        foreach (TestsInfoObj tInfo in testsList)
                        {
                            if (key == tInfo.IdProvaItt)
                            {
                                value = tInfo.Valore;
                                found = true;
                                break;
                            }
                        }

                        if (found)
                        {
                            // Only the test code "TT" gets number formatting; every other test
                            // shows its stored value as it is.
                            if (key == "TT")
                            {

                                string buff = value;
                                double num = 0;
                                double tmp;

                                // Numeric values that are not the translated ID_NPD text, and not
                                // that text with its last character cut off, are rounded. Anything
                                // else, including an empty value, shows ID_NPD.
                                if (double.TryParse(buff, out num) && value != FppTranslatorMsg.GetValue("ID_NPD", "") && value != FppTranslatorMsg.GetValue("ID_NPD", "").Substring(0, FppTranslatorMsg.GetValue("ID_NPD", "").Length - 1) &&
                                        !string.IsNullOrEmpty(value))
                                {
                                    tmp = Convert.ToDouble(value);
                                    // For example, "1.23456" with TTNumCifre = 2 shows 1.23,
                                    // although the actual parse follows the current culture.
                                    int ttCifre = FPProIni.General.TTNumCifre;
                                    tmp = Math.Round(tmp, ttCifre);
                                    rndTable.Cells[row, innerCol].Text = tmp.ToString();
                                }
                                else
                                {
                                    rndTable.Cells[row, innerCol].Text = FppTranslatorMsg.GetValue("ID_NPD", "");
                                }
                            }
                            else
                            {
                                rndTable.Cells[row, innerCol].Text = value;
                            }
                        }

                        rndTable.Cells[row, innerCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                        rndTable.Cells[row, innerCol].Style.TextAlignVert = AlignVertEnum.Center;
                        rndTable.Cells[row, innerCol].CellStyle.Borders.All = LineDef.Default;

                        innerCol++;
                    }

                    // Moves to a new row for the next item.
                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    bIsFirstLoop = false;

                    // Counts item rows on the current page, which is what MaxItemForPage limits.
                    actualElementForPage++;

                    // Closes the page after MaxItemForPage item rows when more items follow. The
                    // norm column is added only once, at the first break, and every later page
                    // reuses lastColIndex.
                    if (actualElementForPage >= _cfgPage.MaxItemForPage && itemKey != _dictCertifCe[dKey].ListItemsLabels.Last())
                    {
                        // Once set, this stays true until after the loop, where it tells the
                        // closing step that a break happened.
                        bGotoNewPage = true;

                        // The norm column is added only the first time, so every page puts the
                        // norm in the same column.
                        if (lastColIndex == 0)
                        {
                            lastColIndex = rndTable.Cols.Count;
                            rndTable.Cols.Count = rndTable.Cols.Count + 1;
                        }

                        // A full page always has exactly MaxItemForPage item rows, so the norm
                        // cell spans that many rows.
                        int tmpSpanRow = _cfgPage.MaxItemForPage;

                        // Closes this page with the "continues" caption and the ">>" marker.
                        SetEndTable(rndTable, oldRow, ref row, dKey, lastColIndex, tmpSpanRow, bGotoNewPage);

                        // Forces a page break before the row that starts the next page.
                        rndTable.Rows[row].PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                        rndTable.Rows.Count = rndTable.Rows.Count + 1;
                        row++;

                        // With the default logo, it is drawn into the table at the new row, so the
                        // next page's logo sits inside the table.
                        if (FPDbIni.General.LogoPersonal == "YES")
                            DrawLogoPers(tmpPrintDoc);
                        else
                            DrawLogo(rndTable, row);

                        rndTable.Rows.Count = rndTable.Rows.Count + 1;
                        row++;

                        rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                        // The next item re-creates the header row and restarts the row count for
                        // the page.
                        bIsFirstLoop = true;
                        actualElementForPage = 0;
                    }

                }

                #endregion

                // Without any break, the norm column is added here, after the test columns. After
                // a break the column already exists, and the flag is cleared so the last page gets
                // the plain caption.
                if (!bGotoNewPage)
                {
                    rndTable.Cols.Count = rndTable.Cols.Count + 1;
                    lastColIndex = rndTable.Cols.Count - 1;
                }
                else
                {
                    bGotoNewPage = false;
                }

                // For example, with MaxItemForPage 10 and 23 items, the pages hold 10, 10 and 3
                // rows, and this last call spans 3. With exactly 20 items, the 20th is the last
                // label, so no break happens on it and this call spans 10.
                SetEndTable(rndTable, oldRow, ref row, dKey, lastColIndex, actualElementForPage, bGotoNewPage);

                tmpPrintDoc.Body.Children.Add(rndTable);

                PrintDocList.Add(tmpPrintDoc);                

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) RenderTableHorizontalPage - EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds one portrait table for each item, all in a single document with a forced page
        /// break between them. Each table lists the tests the item has, with value, certificate
        /// number and lab, and ends with a footer showing norm, system and "page N of M".
        /// </summary>
        private void RenderTableVerticalPage(string dKey)
        {
            try
            {
                C1PrintDocument tmpPrintDoc = new C1PrintDocument();
                tmpPrintDoc.Clear();
                tmpPrintDoc.DefaultUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.ResolvedUnit = UnitTypeEnum.Mm;
                tmpPrintDoc.UseGdiPlusTextRendering = true; // MODIFICA PER MIGLIORARE LA RESA DEL LAYOUT DELLE ETICHETTE (FONT)

                Template tp = Template.Default(tmpPrintDoc);
                tp.RenderDefaultPageNoHeader();
                SetFooter(tmpPrintDoc);

                int actPage = 1;
                // The page total is the number of item labels, because each item gets exactly one
                // table.
                int totPage = _dictCertifCe[dKey].ListItemsLabels.Count; 

                foreach (string itemKey in _dictCertifCe[dKey].ListItemsLabels)
                {
                    string tmpPageCounter = string.Empty;

                    // Four columns: characteristic, class (the value), reference certificate, and
                    // laboratory.
                    RenderTableDocCE rndTable = new RenderTableDocCE(1, 4);
                    rndTable.Style.FontSize = this._cfgPage.TabPageFontSize;
                    rndTable.Cols[0].Width = 270;
                    rndTable.Cols[1].Width = 150;
                    rndTable.Cols[2].Width = 190;
                    rndTable.Cols[3].Width = 200;


                    if (FPDbIni.General.LogoPersonal == "YES")
                        DrawLogoPers(tmpPrintDoc);
                    else
                        DrawLogo(rndTable, 0);

                    int row = 1;
                    rndTable.Rows.Count = rndTable.Rows.Count + 1;

                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                    // The title row spans all four columns.
                    rndTable.Cells[row, 0].Text = FppTranslatorMsg.GetValue("ID_TABELLA", "") + " 1";
                    rndTable.Cells[row, 0].SpanCols = 4;
                    rndTable.Cells[row, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                    rndTable.Cells[row, 0].Style.TextAlignVert = AlignVertEnum.Center;
                    rndTable.Cells[row, 0].Style.FontBold = true;
                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);
                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    // Resolves the item label to its structure id, which is used both for the test
                    // values and for the certificate lookup.
                    string tmpItemNumber = QueryHandler.GetIdStruct(_jobName, itemKey);
                    List<TestsInfoObj> testsList = QueryHandler.GetTestsInfo(tmpItemNumber);                    
                    // Takes the item's certificate for this key's directive and system.
                    GetCertifCeDataPerfAttObj tmpReport = QueryHandler.GetCertifCeDataPerfAtt(tmpItemNumber).Find(x => x.DirettivaRiferimento + '|' + x.AOC1 == dKey);

                    // This header row is followed by the DOP number and the item label.
                    rndTable.Cells[row, 0].Text = FppTranslatorMsg.GetValue("ID_NCERT_CE", "");
                    rndTable.Cells[row, 1].Text = FppTranslatorMsg.GetValue("ID_ETICHETTA", "");

                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    // JobDop is the same for every item of the key, as set in LoadData.
                    rndTable.Cells[row, 0].Text = _dictCertifCe[dKey].JobDop;
                    rndTable.Cells[row, 1].Text = itemKey;
                    rndTable.Rows[row].Style.FontBold = true;

                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                    // Column header row. The left borders of the inner cells are removed, and the
                    // bottom border is removed so the header joins the test rows below it.
                    rndTable.Cells[row, 0].Text = FppTranslatorMsg.GetValue("CARATTERISTICA", "");
                    rndTable.Cells[row, 1].Text = FppTranslatorMsg.GetValue("CLASSE", "");
                    rndTable.Cells[row, 1].CellStyle.Borders.Left = LineDef.Empty;

                    rndTable.Cells[row, 2].Text = FppTranslatorMsg.GetValue("ITT_RIFERIMENTO", "");
                    rndTable.Cells[row, 2].CellStyle.Borders.Left = LineDef.Empty;

                    rndTable.Cells[row, 3].Text = FppTranslatorMsg.GetValue("ID_LABORATORIO", "");
                    rndTable.Cells[row, 3].CellStyle.Borders.Left = LineDef.Empty;

                    rndTable.Rows[row].CellStyle.Borders.All = LineDef.Default;
                    rndTable.Rows[row].CellStyle.Borders.Bottom = LineDef.Empty;
                    rndTable.Rows[row].Style.FontBold = true;
                    rndTable.Rows[row].CellStyle.TextIndent = 2;

                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    int testsCounter = 1;
                    // Counts only the TestDict codes this item actually has, so the last printed
                    // row can be found and get the closing bottom border.
                    int itemTestsCount = _dictCertifCe[dKey].TestDict.Keys.Count(k => testsList.Exists(t => t.IdProvaItt == k));

                    // Translates and sorts the test codes the same way as the horizontal layout,
                    // so the rows come out in alphabetical order of their translated names.
                    Dictionary<string, string> tmpDict = new Dictionary<string, string>();
                    foreach (string key in _dictCertifCe[dKey].TestDict.Keys)
                    {
                        tmpDict.Add(key, FppTranslatorMsg.GetValue(_dictCertifCe[dKey].TestDict[key], ""));
                    }

                    tmpDict = tmpDict.OrderBy(x => x.Value).ToDictionary(x => x.Key, x => _dictCertifCe[dKey].TestDict[x.Key]);
                    _dictCertifCe[dKey].TestDict.Clear();
                    _dictCertifCe[dKey].TestDict = _dictCertifCe[dKey].TestDict.Concat(tmpDict).ToDictionary(x => x.Key, x => x.Value);

                    // A code the item lacks writes no row: row is not advanced, so the next found
                    // test overwrites the same row.
                    foreach (string key in _dictCertifCe[dKey].TestDict.Keys)
                    {
                        rndTable.Rows[row].CellStyle.Borders.All = LineDef.Default;
                        // Every printed row except the last has no bottom border, so the group
                        // reads as one box. For example, with 3 found tests, rows 1 and 2 have no
                        // bottom border and row 3 keeps it.
                        if (testsCounter < itemTestsCount)
                        {
                            rndTable.Rows[row].CellStyle.Borders.Bottom = LineDef.Empty;
                        }
                        rndTable.Rows[row].CellStyle.TextIndent = 2;

                        rndTable.Cells[row, 0].Text = FppTranslatorMsg.GetValue(_dictCertifCe[dKey].TestDict[key], "");

                        string value = string.Empty;
                        bool found = false;

                        foreach (TestsInfoObj tInfo in testsList)
                        {


                            if (key == tInfo.IdProvaItt)
                            {
                                value = tInfo.Valore;
                                found = true;
                                break;
                            }


                        }

                        if (found)
                        {

                            // This layout spots the thermal transmittance test by its description
                            // key, while the horizontal layout uses the code "TT".
                            if (_dictCertifCe[dKey].TestDict[key] == "ID_TRASM_TERMICA")
                            {

                                string buff = value;
                                double num = 0;
                                double tmp;


                                // Values that are numeric and not the NPD text are rounded to
                                // TTNumCifre decimals. Unlike the horizontal layout, every other
                                // value is shown as stored instead of being replaced by ID_NPD.
                                if (double.TryParse(buff, out num) && value != FppTranslatorMsg.GetValue("ID_NPD", "") && value != FppTranslatorMsg.GetValue("ID_NPD", "").Substring(0, FppTranslatorMsg.GetValue("ID_NPD", "").Length - 1) && !string.IsNullOrEmpty(value))
                                {
                                    tmp = Convert.ToDouble(value);
                                    int ttCifre = FPProIni.General.TTNumCifre;
                                    tmp = Math.Round(tmp, ttCifre);
                                    rndTable.Cells[row, 1].Text = tmp.ToString();
                                }
                                else
                                {
                                    rndTable.Cells[row, 1].Text = value;
                                }


                            }
                            else
                            {
                                rndTable.Cells[row, 1].Text = value;
                            }
                            // If no certificate of the item matches dKey, tmpReport is null here.
                            // The catch then receives the exception and no vertical document is
                            // added for this key.
                            rndTable.Cells[row, 2].Text = tmpReport.NumCertificato;
                            rndTable.Cells[row, 2].CellStyle.Borders.Left = LineDef.Empty;

                            // Shows either the lab name or the second-method text, depending on
                            // whether the certificate's Serie is "(ALL)".
                            rndTable.Cells[row, 3].Text = GetStringLab(tmpReport);
                            rndTable.Cells[row, 3].CellStyle.Borders.Left = LineDef.Empty;


                            rndTable.Rows.Count = rndTable.Rows.Count + 1;
                            row++;

                            testsCounter++;
                        }
                        else
                        {
                            // Clears the row that was left unused so that it stays blank and
                            // borderless if no later test fills it.
                            rndTable.Cells[row, 0].Text = string.Empty;
                            rndTable.Rows[row].CellStyle.Borders.All = LineDef.Empty;
                        }
                    }

                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);
                    rndTable.AddEmptyRow(ref row, _headlogoCfg.HeaderRowH);

                    // PAGINA has its ":" replaced by a space. For example, "Page:" and "of" give
                    // "Page 2 of 5".
                    tmpPageCounter = FppTranslatorMsg.GetValue("PAGINA", "").Replace(":", " ") + actPage.ToString() + " " + FppTranslatorMsg.GetValue("DI", "") + " " + totPage;
                    rndTable.Cells[row, 0].RenderObject = SetEndTabTest(_dictCertifCe[dKey].JobNorm, _dictCertifCe[dKey].Aoc, tmpPageCounter);
                    rndTable.Cells[row, 0].SpanCols = 4;
                    rndTable.Rows.Count = rndTable.Rows.Count + 1;
                    row++;

                    // The break goes on the row after the footer, and the last item gets none, so
                    // no empty page trails the document.
                    if (actPage != totPage)
                        rndTable.Rows[row].PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;

                    tmpPrintDoc.Body.Children.Add(rndTable);

                    actPage++;
                }

                // One document holds all item tables for this key.
                PrintDocList.Add(tmpPrintDoc);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) RenderTableVerticalPage - EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds the footer strip of a vertical table: norm on the left, system in the middle and
        /// the page counter on the right, all aligned to the top. Column 0 stays empty.
        /// </summary>
        protected RenderTable SetEndTabTest(string norma, string sistema, string pageCounter)
        {

            RenderTable rtEndTable = new RenderTable(1, 3);
            rtEndTable.Cells[0, 1].Text = norma;
            rtEndTable.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
            rtEndTable.Cells[0, 1].Style.TextAlignVert = AlignVertEnum.Top;

            rtEndTable.Cells[0, 2].Text = sistema;
            rtEndTable.Cells[0, 2].Style.TextAlignHorz = AlignHorzEnum.Center;
            rtEndTable.Cells[0, 2].Style.TextAlignVert = AlignVertEnum.Top;

            rtEndTable.Cells[0, 3].Text = pageCounter;
            rtEndTable.Cells[0, 3].Style.TextAlignHorz = AlignHorzEnum.Right;
            rtEndTable.Cells[0, 3].Style.TextAlignVert = AlignVertEnum.Top;

            // The footer font size comes from the CE page config, not from the table font size.
            rtEndTable.Rows[0].Style.FontSize = _dcpf.CeFontSize;

            return rtEndTable;
        }

        /// <summary>
        /// Groups item labels into pages numbered from 1. Each item adds the full TestDict size to
        /// a running count, and once the count reaches MAX_TEST_NUM_ITEM the item starts a new page
        /// and the count restarts at that size.
        /// </summary>
        private Dictionary<int, List<string>> GetPagesItems(string dKey)
        {
            Dictionary<int, List<string>> dictRet = new Dictionary<int, List<string>>();

            try
            {
                int tmpTestCounter = 0;

                foreach (string key in _dictCertifCe[dKey].ListItemsLabels)
                {
                    tmpTestCounter += _dictCertifCe[dKey].TestDict.Keys.Count;
                    // For example, with 20 tests and items A, B and C: A opens page 1 (count 20),
                    // B joins it (40), and C reaches 60, so it opens page 2 with the count reset
                    // to 20.
                    if (tmpTestCounter >= MAX_TEST_NUM_ITEM || dictRet.Count == 0)
                    {
                        List<string> tmpList = new List<string>();
                        tmpList.Add(key);
                        dictRet.Add(dictRet.Keys.Count + 1, tmpList);
                        tmpTestCounter = _dictCertifCe[dKey].TestDict.Keys.Count;
                    }
                    else
                    {
                        // dictRet.Keys.Count is the number of the most recently opened page,
                        // because pages are numbered 1 to n in order.
                        dictRet[dictRet.Keys.Count].Add(key);
                    }

                }

            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) GetPagesItems - EXCEPTION: " + ex.Message);
            }

            return dictRet;
        }

        /// <summary>
        /// Writes the norm column for the page whose header is at headerRow, then adds the caption
        /// row below the item rows. bMultiPag chooses between the "continues" caption with
        /// "&gt;&gt;" and the plain caption.
        /// </summary>
        private void SetEndTable(RenderTableDocCE rndTab, int headerRow, ref int currRow, string dKey, int lastCol, int spanRowLast, bool bMultiPag)
        {
            try
            {

                // The norm title goes rotated into the header row, lining up with the rotated test
                // names.
                rndTab.Cells[headerRow, lastCol].Text = FppTranslatorMsg.GetValue("ID_SPEC_ARMON", "");
                rndTab.Cells[headerRow, lastCol].Style.TextAngle = 90f;
                rndTab.Cells[headerRow, lastCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                rndTab.Cells[headerRow, lastCol].Style.TextAlignVert = AlignVertEnum.Center;
                rndTab.Cells[headerRow, lastCol].CellStyle.Borders.All = LineDef.Default;

                // The norm value starts at the first item row and spans spanRowLast rows, which is
                // the number of item rows on this page.
                rndTab.Cells[headerRow + 1, lastCol].Text = _dictCertifCe[dKey].JobNorm;
                rndTab.Cells[headerRow + 1, lastCol].Style.TextAlignHorz = AlignHorzEnum.Center;
                rndTab.Cells[headerRow + 1, lastCol].Style.TextAlignVert = AlignVertEnum.Center;
                rndTab.Cells[headerRow + 1, lastCol].CellStyle.Borders.All = LineDef.Default;
                rndTab.Cells[headerRow + 1, lastCol].SpanRows = spanRowLast;

                // Adds a gap row before the caption; currRow is passed by ref, so the caption goes
                // on whatever row AddEmptyRow leaves.
                rndTab.AddEmptyRow(ref currRow, _headlogoCfg.HeaderRowH);

                if (bMultiPag)
                {
                    // The caption says "Table 1 (continues)" and the last column shows ">>" to
                    // point to the next page.
                    rndTab.Cells[currRow, 0].Text = FppTranslatorMsg.GetValue("ID_TABELLA", "") + " 1 (" + FppTranslatorMsg.GetValue("ID_CONTINUA", "") + ") ";
                    rndTab.Cells[currRow, rndTab.Cols.Count - 1].Text = ">>";
                    rndTab.Cells[currRow, rndTab.Cols.Count - 1].Style.TextAlignHorz = AlignHorzEnum.Center;
                    rndTab.Cells[currRow, rndTab.Cols.Count - 1].Style.FontBold = true;
                    rndTab.Cells[currRow, rndTab.Cols.Count - 1].Style.FontSize = 12f;

                }
                else
                {
                    rndTab.Cells[currRow, 0].Text = FppTranslatorMsg.GetValue("ID_TABELLA", "") + " 1";
                }
                rndTab.Cells[currRow, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                rndTab.Cells[currRow, 0].Style.FontBold = true;
                rndTab.Cells[currRow, 0].SpanCols = rndTab.Cols.Count - 1; // essendo di fatto una colonna fittizia 

                // Makes the row two above the header span every column except the last, the same
                // as the caption row.
                rndTab.Cells[headerRow - 2, 0].SpanCols = rndTab.Cols.Count - 1;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) SetEndTable - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills _dictCertifCe from each item label's certificates, keyed by directive and AOC1.
        /// Data that applies to the whole job is set once, when a key is first seen. Labs, usages,
        /// brand/series text, serial lists, item labels and certificates are then added from every
        /// certificate row under that key.
        /// </summary>
        private void LoadData()
        {

            try
            {

                foreach (string labelId in this._itemsLabels.Keys)
                {
                    #region FILL_DICTIONARY

                    // The item label is resolved to its structure id, and the certificate rows are
                    // looked up by that id.
                    string idStruct = QueryHandler.GetIdStruct(_jobName, labelId);
                    List<GetCertifCeDataPerfAttObj> listCertifCC = QueryHandler.GetCertifCeDataPerfAtt(idStruct);
                    foreach (GetCertifCeDataPerfAttObj certifCC in listCertifCC)
                    {
                        // For example, directive "NORM" and AOC1 "3" give the key "NORM|3"; the
                        // same directive under another system gives a separate declaration.
                        string dictId = certifCC.DirettivaRiferimento + '|' + certifCC.AOC1;

                        // Only the first certificate of a key sets the fields below, so later rows
                        // for the same key cannot change them.
                        if (!_dictCertifCe.ContainsKey(dictId))
                        {
                            _dictCertifCe[dictId] = new NormaObj();
                            NormeMarcaturaCeObj nmm = QueryHandler.GetNormeMarcaturaCeObj(certifCC.DirettivaRiferimento, certifCC.AOC1);
                            _dictCertifCe[dictId].RtfFile = nmm.ModelloDichiarazioneDop;
                            // Called once for each new key.
                            _dictCertifCe[dictId].JobDop = QueryHandler.GetAndUpdateJobNameDOP(_jobName);

                            _dictCertifCe[dictId].FirmInfo = GetFirmInfo();
                            _dictCertifCe[dictId].InfoEtichettaCe = GetInfoEtichettaCE();
                            _dictCertifCe[dictId].JobName = this._jobName;
                            _dictCertifCe[dictId].JobAgent = this._agentName;
                            _dictCertifCe[dictId].JobAgentComplete = GetAgentComplete();
                            _dictCertifCe[dictId].Aoc = FppTranslatorMsg.GetValue("ID_SISTEMA", "") + " " + certifCC.AOC1;
                            // Only system "1" carries a certificate number and certifier name;
                            // every other system gets "-" for both.
                            if (certifCC.AOC1 == "1")
                            {
                                _dictCertifCe[dictId].NumCertCE = certifCC.NumeroCertificatoCe;
                                _dictCertifCe[dictId].NomeCertificatoreAoc1 = certifCC.NomeCertificatore;
                            }
                            else
                            {
                                _dictCertifCe[dictId].NumCertCE = "-";
                                _dictCertifCe[dictId].NomeCertificatoreAoc1 = "-";
                            }

                            _dictCertifCe[dictId].OpeningType = GetOpeningType(certifCC);
                            _dictCertifCe[dictId].JobNorm = certifCC.DirettivaRiferimento;

                            _dictCertifCe[dictId].JobDescr = QueryHandler.GetJobDescr(this._jobName);

                            CommessaCustomerSite ccs = QueryHandler.GetJobInfoCustomerSite(this._jobName);

                            _dictCertifCe[dictId].Customer = ccs.RagioneSociale;
                            _dictCertifCe[dictId].Construction = ccs.RagioneSocialeCantiere;
                            _dictCertifCe[dictId].Manager = FppTranslatorMsg.GetValue("ID_TITOLARE", "");
                            _dictCertifCe[dictId].LegalRepr = FppTranslatorMsg.GetValue("ID_LEGALE_RAPPR", "");
                            // The declaration date is the moment LoadData runs, in day/month/year
                            // format.
                            _dictCertifCe[dictId].Date = DateTime.Now.ToString("dd/MM/yyyy");
                            _dictCertifCe[dictId].DeliveryDate = QueryHandler.GetJobDataConsegna(this._jobName);
                        }

                        // Labs are keyed by name, so the first certificate seen for each lab
                        // supplies both its id string and its display string.
                        if (!_dictCertifCe[dictId].DictLabsId.ContainsKey(certifCC.Laboratorio))
                        {
                            string sId = GetStringLabId(certifCC);
                            _dictCertifCe[dictId].DictLabsId.Add(certifCC.Laboratorio, sId);

                            string sLab = GetStringLab(certifCC);
                            _dictCertifCe[dictId].DictLabs.Add(certifCC.Laboratorio, sLab);
                        }

                        if (!_dictCertifCe[dictId].ListUsage.Contains(certifCC.DescrUso))
                        {
                            _dictCertifCe[dictId].ListUsage.Add(certifCC.DescrUso);
                        }

                        // The check is a substring test on the joined text, and each new entry is
                        // added with ", ". For example, "A S1" then "B S2" give "A S1, B S2, ".
                        string brSerieJob = GetBrandSerieJob(certifCC, idStruct);
                        if (!_dictCertifCe[dictId].BrandSerieJob.Contains(brSerieJob))
                            _dictCertifCe[dictId].BrandSerieJob += brSerieJob + ", ";

                        // Added once per certificate row, so a label with several certificates
                        // under one key adds its serial list again each time. Each entry ends with
                        // ",".
                        List<string> listMob = QueryHandler.GetMatMobCe(this._jobName, labelId);
                        foreach (string mobil in listMob)
                        {
                            _dictCertifCe[dictId].MatMobCE += mobil + ",";
                        }

                        // Keeps item labels unique and in first-seen order, which fixes the row
                        // order of both table layouts.
                        if (!_dictCertifCe[dictId].ListItemsLabels.Contains(labelId))
                        {
                            _dictCertifCe[dictId].ListItemsLabels.Add(labelId);
                        }

                        // A certificate is stored once per pair of certificate number and
                        // laboratory.
                        if (_dictCertifCe[dictId].ListCertifCe.Find(x => x.NumCertificato == certifCC.NumCertificato && x.Laboratorio == certifCC.Laboratorio) == null)
                        {
                            _dictCertifCe[dictId].ListCertifCe.Add(certifCC);
                        }
                    }

                    #endregion

                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) LoadData - EXCEPTION: " + ex.Message);
            }
        }
      
        /// <summary>
        /// Replaces the bracketed tags of the RTF text with this key's data. Because rtfText is
        /// passed by ref, any replacements made before an exception stay in the text and the later
        /// tags stay as they are.
        /// </summary>
        private void ReplaceTagsRtfFile(ref string rtfText, string dictK)
        {
            try
            {
                rtfText = rtfText.Replace("[NDOP]", this._dictCertifCe[dictK].JobDop);
                // Removes only the comma at Length - 2 and keeps the trailing space. For example,
                // "A S1, B S2, " becomes "A S1, B S2 ". Under two characters the tag becomes a
                // single space.
                if (this._dictCertifCe[dictK].BrandSerieJob.Length >= 2)
                    rtfText = rtfText.Replace("[ID]", this._dictCertifCe[dictK].BrandSerieJob.Remove(this._dictCertifCe[dictK].BrandSerieJob.Length - 2, 1));
                else
                    rtfText = rtfText.Replace("[ID]", " ");
                // MatMobCE has already lost its trailing comma in RenderRTFPage before this method
                // runs.
                rtfText = rtfText.Replace("[SN]", _dictCertifCe[dictK].MatMobCE);
                rtfText = rtfText.Replace("[D1]", _dictCertifCe[dictK].FirmInfo);
                rtfText = rtfText.Replace("[D2]", this._dictCertifCe[dictK].InfoEtichettaCe);
                rtfText = rtfText.Replace("[S2]", this._dictCertifCe[dictK].JobName);
                string lab = string.Empty;
                foreach (string _lab in this._dictCertifCe[dictK].DictLabs.Keys)
                {
                    lab += this._dictCertifCe[dictK].DictLabs[_lab] + ",";
                }
                // Removes the final comma. When DictLabs is empty, lab is empty, Remove throws,
                // and the catch logs it with the remaining tags left in place.
                lab = lab.Remove(lab.Length - 1);
                rtfText = rtfText.Replace("[S3]", lab);
                string _usage = string.Empty;

                foreach (string usage in this._dictCertifCe[dictK].ListUsage)
                {
                    _usage += usage + ",";
                }
                _usage = _usage.Remove(_usage.Length - 1);

                // GESTIONE USO
                string _useComp = string.Empty;
                // A use code stored on the job replaces the joined usages with its translated
                // text.
                _useComp = QueryHandler.GetUseCE(_jobName);
                if (!String.IsNullOrEmpty(_useComp))
                {
                    _usage = FppTranslatorMsg.GetValue(_useComp, "");
                }

                rtfText = rtfText.Replace("[U]", _usage);

                string _labId = string.Empty;
                foreach (string _lab in this._dictCertifCe[dictK].DictLabsId.Keys)
                {
                    _labId += this._dictCertifCe[dictK].DictLabsId[_lab] + ",";
                }
                // Same join as the labs: ids in first-seen order separated by commas, with the
                // last comma removed.
                _labId = _labId.Remove(_labId.Length - 1);
                rtfText = rtfText.Replace("[LABID]", _labId);

                // "[M]" does not match inside "[M1]" because of the closing bracket, so the order
                // of these two replacements does not matter.
                rtfText = rtfText.Replace("[M]", this._dictCertifCe[dictK].JobAgent);
                rtfText = rtfText.Replace("[M1]", this._dictCertifCe[dictK].JobAgentComplete);
                rtfText = rtfText.Replace("[AOC]", _dictCertifCe[dictK].Aoc);

                rtfText = rtfText.Replace("[NC_AOC]", _dictCertifCe[dictK].NomeCertificatoreAoc1);

                rtfText = rtfText.Replace("[S1]", this._dictCertifCe[dictK].OpeningType);
                rtfText = rtfText.Replace("[N1]", this._dictCertifCe[dictK].JobNorm);
                rtfText = rtfText.Replace("[DC]", this._dictCertifCe[dictK].JobDescr);

                rtfText = rtfText.Replace("[CL]", this._dictCertifCe[dictK].Customer);
                rtfText = rtfText.Replace("[CN]", this._dictCertifCe[dictK].Construction);
                rtfText = rtfText.Replace("[TI]", this._dictCertifCe[dictK].Manager);
                rtfText = rtfText.Replace("[LR]", this._dictCertifCe[dictK].LegalRepr);
                rtfText = rtfText.Replace("[DATE]", this._dictCertifCe[dictK].Date);
                rtfText = rtfText.Replace("[DLVRY_DATE]", this._dictCertifCe[dictK].DeliveryDate);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) ReplaceTagsRtfFile - EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds the lab identification text shown in the declaration. If the certificate has no
        /// NumIdentif, a fixed code is chosen from the lab name. If it is a "(ALL)/(ALL)"
        /// certificate, the second-method text is used instead of the lab name. Any exception
        /// returns an empty string.
        /// </summary>
        private string GetStringLabId(GetCertifCeDataPerfAttObj gcdp)
        {
            string retString = string.Empty;
            try
            {

                string idLabSm = string.Empty;

                // The lab-name checks below are case-sensitive substring tests, and the first
                // match wins, so their order decides the result when a name contains more than one
                // token. A name that matches none leaves the code empty.
                if (string.IsNullOrEmpty(gcdp.NumIdentif))
                {
                    // assegno comunque l'ID del laboratorio perchè non mi è stato passato (forse perchè era
                    // già stato definito per lo stesso certificato

                    if (gcdp.Laboratorio.Contains("GIORDANO"))
                    {
                        idLabSm = "0407"; // idem sotto
                    }
                    else if(gcdp.Laboratorio.Contains("CSI"))
                    {
                        idLabSm = "0497";
                    }
                    else if(gcdp.Laboratorio.Contains("TREVISO"))
                    {
                        idLabSm = "1600";
                    }
                    else if (gcdp.Laboratorio.Contains("EUROFINS"))
                    {
                        idLabSm = "0477";
                    }
                    else if(gcdp.Laboratorio.Contains("ISTEDIL"))
                    {
                       idLabSm = "0529";
                    }
                    else if (gcdp.Laboratorio.Contains("ITC"))
                    {
                        idLabSm = "0970";
                    }
                    else if (gcdp.Laboratorio.Contains("SGM"))
                    {
                        idLabSm = "1676";
                    }
                    else if (gcdp.Laboratorio.Contains("IFT"))
                    {
                            idLabSm = "0757";
                    }
                    else if (gcdp.Laboratorio.Contains("ICIM"))
                    {
                        idLabSm = "0425";
                    }
                    else if (gcdp.Laboratorio.Contains("LEGNO LEGNO"))
                    {
                        idLabSm = "1709";
                    }
                    else if (gcdp.Laboratorio.Contains("IRCCOS"))
                    {
                        idLabSm = "1994";
                    }

                    // Brand and series both "(ALL)", in any letter case, give the translated
                    // second-method text followed by the code in brackets.
                    if (gcdp.Marca.ToUpper() == "(ALL)" && gcdp.Serie.ToUpper() == "(ALL)")
                    {
                        retString = FppTranslatorMsg.GetValue("ID_SECONDO_METODOTAB", "") + " (" + idLabSm + ")";
                    }
                    else if (idLabSm != "")
                    {
                        retString = gcdp.Laboratorio + " (N.B. " + idLabSm + ")";
                    }
                    else
                    {
                        retString = gcdp.Laboratorio + " (" + idLabSm + ")";
                    }


                }
                else if (gcdp.Marca.ToUpper() == "(ALL)" && gcdp.Serie.ToUpper() == "(ALL)")
                {
                    // For example, NumIdentif "1234" on a "(ALL)/(ALL)" certificate gives the
                    // second-method text plus " (N.B. 1234)", and on any other certificate gives
                    // "LabName (N.B. 1234)".
                    retString = FppTranslatorMsg.GetValue("ID_SECONDO_METODOTAB", "") + " (N.B. " + gcdp.NumIdentif + ")";
                }
                else if (gcdp.NumIdentif != "")
                {
                    retString = gcdp.Laboratorio + " (N.B. " + gcdp.NumIdentif + ")";
                }
                else
                {
                    retString = gcdp.Laboratorio + " (" + gcdp.NumIdentif + ")";
                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) GetStringLabId - EXCEPTION: " + ex.Message);
            }

            return retString;
        }


        /// <summary>
        /// Returns the brand/series label of a certificate. A "(ALL)/(ALL)" certificate takes the
        /// profile series of the item structure instead, and any exception returns an empty string.
        /// </summary>
        private string GetBrandSerieJob(GetCertifCeDataPerfAttObj gcdp, string idstruct)
        {
            string retString = string.Empty;
            try
            {

                if (gcdp.Marca.ToUpper() == "(ALL)" && gcdp.Serie.ToUpper() == "(ALL)")
                {
                    retString = QueryHandler.GetSerieProfiliItem(idstruct);
                }
                else
                {
                    retString = gcdp.Marca + " " + gcdp.Serie;
                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) GetBrandSerieJob - EXCEPTION: " + ex.Message);
            }

            return retString;
        }


        /// <summary>
        /// Checks Serie alone: "(ALL)" gives the translated second-method text, otherwise the lab
        /// name is returned.
        /// </summary>
        private string GetStringLab(GetCertifCeDataPerfAttObj gcdp)
        {
            string retString = string.Empty;
            try
            {

                if (gcdp.Serie.ToUpper() == "(ALL)")
                {
                    retString = FppTranslatorMsg.GetValue("ID_SECONDO_METODOTAB", "");
                }
                else
                {
                    retString = gcdp.Laboratorio;
                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) GetStringLab - EXCEPTION: " + ex.Message);
            }
            return retString;
        }

        /// <summary>
        /// Either Marca or Serie being "(ALL)" is enough to return just the opening type. Otherwise
        /// the result is, for example, "type SERIE_3-text S1 BrandX", with series before brand.
        /// </summary>
        private string GetOpeningType(GetCertifCeDataPerfAttObj gcdp)
        {
            string retString = string.Empty;
            try
            {

                if (gcdp.Marca.ToUpper() == "(ALL)" || gcdp.Serie.ToUpper() == "(ALL)")
                {
                    retString = gcdp.TipoApertura;
                }
                else
                {
                    retString = gcdp.TipoApertura + " " + FppTranslatorMsg.GetValue("SERIE_3", "") + " " + gcdp.Serie + " " + gcdp.Marca;
                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderPerfAttestationDocCE) GetOpeningType - EXCEPTION: " + ex.Message);
            }

            return retString;
        }

    }
}
