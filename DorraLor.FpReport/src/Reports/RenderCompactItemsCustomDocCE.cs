/*
 * Lays out a sheet of CE labels as a grid on a C1 print document. The grid is sized from the
 * default printer's paper and from a configured count of labels across and down. The constructor
 * reads cell and table settings, then RenderCompactLabels builds one template label through
 * RenderSingleLabelCfg, which places the fixed content and records each remaining cell's position
 * in _coord. For every job label, RenderSingleLabel clones that template and fills the recorded
 * cells, and AddMatricole may add a serial number. GetRiga and GetColonna then place each copy in
 * the outer table, row by row. Each step logs its exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using DorraLor.Core.FPPro;
using C1.C1Preview;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.DataSources;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Linq;
using System.Windows.Forms;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Config;
using QRCoder;
using DorraLor.FpPro.Dal_m;
using System.Drawing;
using System.Collections;
using System.Drawing.Printing;
using FppUtilities;
using FppTranslator;

namespace DorraLor.FpReport.Reports
{
    class RenderCompactItemsCustomDocCE : RenderBasePageDocCE
    {

        private List<JobItemData> _jobItems;
        private JobItemInfo _jobItemInfo;
        /// <summary>
        /// All configured cells, ordered by column and then by row. RenderSingleLabelCfg relies on
        /// the cells of one column arriving together.
        /// </summary>
        private IEnumerable<CellDetailRP> _listVisibleColumns;
        /// <summary>
        /// The same cells without the four fixed titles, which are drawn once into the template.
        /// RenderSingleLabel fills only these cells for each label.
        /// </summary>
        private IEnumerable<CellDetailRP> _listVisibleColumnsVariabili;

        /// <summary>
        /// Number of rows a span-row cell covers. It is read from the table settings when the
        /// template is built.
        /// </summary>
        private int _spanRowCfg = 1;
        private TableDrawRP _tableDrawData;
        private int _currentRegularFontSize;
        /// <summary>
        /// Maps a cell title to the row and column it holds in the template. RenderSingleLabelCfg
        /// fills it, and RenderSingleLabel and AddMatricole read it. Add throws if a title appears
        /// twice.
        /// </summary>
        protected Dictionary<string, Coord> _coord = new Dictionary<string, Coord>();
        bool[,] array2D;
        bool[] array1D;
        /// <summary>
        /// Horizontal alignment for the serial number cell. RenderSingleLabel stores it when it
        /// meets MATRICOLA_CE, and AddMatricole uses it later.
        /// </summary>
        private AlignHorzEnum _alignMatricola;

        /// <summary>
        /// Labels per row and per column of the sheet. Both divide the page size, and the across
        /// count also drives GetRiga and GetColonna, so a zero makes those steps throw.
        /// </summary>
        private int _etichetteOrizzontali;
        private int _etichetteVerticali;

        public RenderCompactItemsCustomDocCE() { }

        /// <summary>
        /// Job labels to print, each mapped to an alternative description that replaces the
        /// structure description when it is not empty.
        /// </summary>
        private Dictionary<string, string> _itemsLabels = new Dictionary<string, string>();

        public RenderCompactItemsCustomDocCE(C1PrintDocument doc, List<JobItemData> jobItems, string jobName, FpReportParamObject fprpo, DocumentCePageCfg dcpf)
        {
            _jobName = jobName;
            _itemsLabels = fprpo.DictJobItemsLabelAltDescr;
            _dcpf = dcpf;
            _jobItems = jobItems;

            // The second OrderBy becomes the main sort key. Because LINQ ordering is stable, the
            // first remains the tie-break, so cells come out ordered by column and then by row.
            IEnumerable<CellDetailRP> listVisibleColumns = ConfigRead.ReadCellDataRP("RENDERDCOUMENTCE", "RENDERCUSTOM", false).OrderBy(x => x.row).OrderBy(x => x.col);
            _listVisibleColumns = listVisibleColumns;
            _listVisibleColumnsVariabili = listVisibleColumns.Where(x => x.title != "LOGOCE").Where(x => x.title != "LOGOPERS").Where(x => x.title != "INFOLABELCE").Where(x => x.title != "COMMESSA_3");
            TableDrawRP tdr = ConfigRead.ReadTabDrawDataRP("RENDERDCOUMENTCE", "RENDERCUSTOM");

            _tableDrawData = tdr;
            _currentRegularFontSize = _tableDrawData.tabFontSize;
            int border = _tableDrawData.tabLabelBorderExt;

            _etichetteOrizzontali = _tableDrawData.tabLabelHorizontalNumber;
            _etichetteVerticali = _tableDrawData.tabLabelVerticalNumber;
            bool isHorizontal = _tableDrawData.tabIsOrizontal;

            // PaperSize gives the default printer's page in hundredths of an inch, so multiplying
            // by 25.4 and dividing by 100 gives millimetres. For example, 827 by 1169 rounds to
            // 210 by 297.
            PageSettings settings = new PageSettings();
            string paperHeight = settings.PaperSize.Height.ToString();
            string paperWidth = settings.PaperSize.Width.ToString();
            double heightMM = 0;
            double widthMM = 0;
            heightMM = Math.Round(Convert.ToInt16(paperHeight) * 25.4 / 100);
            widthMM = Math.Round(Convert.ToInt16(paperWidth) * 25.4 / 100);


            Template.Default(doc).RenderDefaultPageNoHeader(border, widthMM, heightMM, isHorizontal);

            // RenderCompactLabels takes height before width. For a horizontal layout, the paper
            // width is therefore passed as the height to be shared among the labels down the page.
            if (isHorizontal)
            {
                RenderCompactLabels(doc, widthMM, heightMM,border);
            }
            else
            {
                RenderCompactLabels(doc, heightMM, widthMM, border);
            }



        }

        /// <summary>
        /// Builds the empty label template in rndTableCfg. Fixed content goes in directly, every
        /// other configured cell gets an empty placeholder whose position is stored in _coord, and
        /// columns without content shrink to zero width. Any exception is logged and leaves the
        /// template as far as it got.
        /// </summary>
        private void RenderSingleLabelCfg(RenderTable rndTableCfg)
        {
            try
            {
                if (_tableDrawData.tabShowBorder)
                {
                    rndTableCfg.Style.Borders.All = LineDef.Default;
                }

                // Starting one below the first column makes the first cell count as a column
                // change.
                int currentCol = _listVisibleColumns.First().col-1;

                _spanRowCfg = _tableDrawData.tabSpanRow;

                int currentSpanCount = currentCol;
                int spanRow = 0;
                Dictionary<string, int> listaRigaCol = new Dictionary<string, int>();
                List<int> listaVolaSpan = new List<int>();
                int maxCountSpan = 0;

                // First pass: counts span-row cells within a column to find the largest count. It
                // also records each span cell's row-col key, so the second pass can shift the
                // cells below it. A repeated row and column among span cells makes Add throw.
                foreach (CellDetailRP c in _listVisibleColumns)
                {

                    if (c.isSpanRow)
                    {
                        if (!currentSpanCount.Equals(c.col))
                        {
                            spanRow = 0;
                        }
                        spanRow++;
                        listaRigaCol.Add((c.row) + "-" + c.col, c.col);

                    }

                    if (spanRow > maxCountSpan)
                    {
                        maxCountSpan = spanRow;
                    }

                    currentSpanCount = c.col;
                }


                // Each span cell takes _spanRowCfg rows instead of one, so the grid needs extra
                // rows. With at most 2 span cells in a column and a span of 3, that is 2 × 2 = 4
                // extra rows.
                int spanRowCount = maxCountSpan * (_spanRowCfg - 1);

                // The integer division happens before the subtraction. For example, 6 configured
                // rows give 100 / 6 - 1 = 15, so each row is 15% of the label height. Zero rows
                // throws and ends the build.
                string columnWidth = Convert.ToString(100 / _tableDrawData.tabRowCount - 1) + "%";
                for (int i = 0; i < _tableDrawData.tabRowCount - 1 + spanRowCount; i++)
                {
                    rndTableCfg.Rows[i].Height = columnWidth;
                }

                // Local grid marking which cells received content, with one fewer column than
                // configured. It decides below which columns keep a width.
                bool[,] array2D = new bool[_tableDrawData.tabRowCount - 1 + spanRowCount, _tableDrawData.tabColCount - 1];
                bool[] array1D = new bool[_tableDrawData.tabColCount - 1];

                bool trovatoSpanRow = false;
                int currentValoreCount = 0;
                currentSpanCount = currentCol;

                // Second pass: places each cell, moving it down past the extra rows taken by span
                // cells above it in the same column.
                foreach (CellDetailRP c in _listVisibleColumns)
                {

                    int currentValoreColonna = c.col;
                    int currentValoreRiga = c.row - 1;

                    // The shift applies per column, so it starts again at zero when the column
                    // changes.
                    if (c.col != currentSpanCount)
                    {
                        currentValoreCount = 0;
                        trovatoSpanRow = false;
                    }


                    // If the cell one row above is a span cell, this cell and later ones in the
                    // column move down by the span minus one. With a span of 3, a cell at row 3
                    // under a span at row 2 lands at index 3 + 2 - 1 = 4.
                    if (listaRigaCol.ContainsKey((c.row - 1) + "-" + c.col))
                    {
                        currentValoreCount += _spanRowCfg - 1;
                        trovatoSpanRow = true;


                    }


                    if (trovatoSpanRow)
                    {
                        currentValoreRiga = c.row + currentValoreCount - 1;
                    }

                    currentSpanCount = c.col;


                    // A visible caption goes in the column left of the value, so a cell with col 1
                    // puts its caption in column 0.
                    if (!c.hideLabel)
                    {



                        string _strLabel = FppTranslator.FppTranslatorMsg.GetValue(c.title, "");
                        // Adds a colon when the translated caption has none, so every caption ends
                        // with one.
                        if (!_strLabel.Contains(":"))
                        {
                            _strLabel += ":";
                        }

                        FppUtility.RepStyle.SetBoldCellStyle(rndTableCfg.Cells[currentValoreRiga, currentValoreColonna - 1], _strLabel, false, AlignVertEnum.Center, c.alignHorz, _currentRegularFontSize,c.isBackColoGrey);
                        array2D[currentValoreRiga, currentValoreColonna - 1] = true;
                        currentValoreColonna = c.col;
                        rndTableCfg.Cells[currentValoreRiga, currentValoreColonna].SpanCols = c.spanCol;
                    }
                    else
                    {
                        rndTableCfg.Cells[currentValoreRiga, currentValoreColonna].SpanCols = c.spanCol + 1;
                    }



                    // Percentage width from the cell settings. The final loop may replace it for
                    // even-indexed columns.
                    rndTableCfg.Cols[currentValoreColonna].Width = c.colWidth + "%";

                    RenderTable rndTabCella = new RenderTable();

                    // Only these four titles get content here. Any other title leaves an empty
                    // placeholder that RenderSingleLabel fills for each label.
                    switch (c.title)
                    {
                        case "LOGOCE":
                            // The logo is read from an embedded resource whose name joins the
                            // image namespace and file name. When the resource is not found, the
                            // cell shows the missing name instead.
                            System.IO.Stream bmFileLogoCe = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(_dcpf.ImageNamespace + _dcpf.CeImage);
                            if (bmFileLogoCe != null)
                            {
                                Image img = new Bitmap(bmFileLogoCe);
                                if (img != null)
                                {
                                    RenderImage renderImg = new RenderImage(img);
                                    rndTabCella.Cells[0, 0].RenderObject = renderImg;
                                    rndTabCella.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                    rndTabCella.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                                    rndTabCella.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                                    rndTabCella.Cells[0, 0].CellStyle.Padding.All = 1;
                                    
                                }
                            }
                            else 
                            {
                                FppUtility.RepStyle.SetCellStyle(rndTabCella.Cells[0, 0], "Missing: " + _dcpf.CeImage, false, true, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            }


                        
                            break;
                        case "LOGOPERS":
                             // The second logo is read from a file on disk. When the file is
                             // absent, the cell shows the path it looked for.
                             if (File.Exists(FPDbIni.Estimate.TempLogo))
                             {
                                 Image tmpImg = new Bitmap(FPDbIni.Estimate.TempLogo);
                                 RenderImage rndImgTemp = new RenderImage(tmpImg);
                                 rndTabCella.Cells[0, 0].RenderObject = rndImgTemp;
                                 rndTabCella.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                 rndTabCella.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                                 rndTabCella.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                             }
                             else
                             {
                                 FppUtility.RepStyle.SetCellStyle(rndTabCella.Cells[0, 0], "Missing: " + FPDbIni.Estimate.TempLogo, false, true, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                             }
                            break;
                        case "INFOLABELCE":
                            FirmInfoObj finfo = QueryHandler.GetFirmInfo();


                            // The firm label text is used when set, otherwise the company name.
                            if (!string.IsNullOrEmpty(finfo.InfoEtichettaCE))
                            {
                                FppUtility.RepStyle.SetCellStyle(rndTabCella.Cells[0, 0], finfo.InfoEtichettaCE, false, c.isBackColoGrey, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);

                            }
                            else
                            {
                                FppUtility.RepStyle.SetCellStyle(rndTabCella.Cells[0, 0], finfo.RagioneSociale, false, c.isBackColoGrey, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            }

                            break;
                        case "COMMESSA_3":
                            FppUtility.RepStyle.SetCellStyle(rndTabCella.Cells[0, 0], _jobName, false, c.isBackColoGrey, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            break;
                    }

                    // A span cell covers _spanRowCfg rows, which matches the extra rows counted in
                    // the first pass.
                    if (c.isSpanRow)
                    {
                        rndTableCfg.Cells[currentValoreRiga, currentValoreColonna].SpanRows = _spanRowCfg;
                    }

                    rndTableCfg.Cells[currentValoreRiga, currentValoreColonna].SpanCols = c.spanCol;


                    rndTabCella.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Center;
                    rndTableCfg.Cells[currentValoreRiga, currentValoreColonna].RenderObject = rndTabCella;

                    array2D[currentValoreRiga, currentValoreColonna] = true;
                    // Only cells that change per label are recorded, because the fixed ones are
                    // already final in the template.
                    if (!c.title.Equals("LOGOCE") && !c.title.Equals("LOGOPERS") && !c.title.Equals("INFOLABELCE") && !c.title.Equals("COMMESSA_3"))
                    {
                        _coord.Add(c.title, new Coord(currentValoreRiga, currentValoreColonna));
                    }


                }

                // Marks each column that holds content in any row.
                for (int i = 0; i < _tableDrawData.tabRowCount - 1 + spanRowCount; i++)
                {
                    for (int j = 0; j < _tableDrawData.tabColCount - 1; j++)
                    {
                        if (array2D[i, j])
                        {
                            array1D[j] = true;
                        }
                    }
                }

                // Columns without content get zero width. Used even-indexed columns take the
                // configured first-column width, replacing the width set by their cells.
                for (int i = 0; i < _tableDrawData.tabColCount - 1; i++)
                {
                    if (!array1D[i])
                    {
                        rndTableCfg.Cols[i].Width = "0%";

                    }
                    else
                    {
                        if (array1D[i] && i % 2 == 0)
                        {
                            rndTableCfg.Cols[i].Width = _tableDrawData.tabFstColWidth + "%";

                        }
                    }
                }


            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsCustomDocCE) RenderSingleLabelCfg - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Splits the page into label slots, builds the template once, then places one or more
        /// copies per job label into an outer table. An exception anywhere stops the loop, and
        /// because the outer table is added to the document last, nothing reaches the document.
        /// </summary>
        private void RenderCompactLabels(C1PrintDocument doc, double heightMM, double widthMM, int border)
        {


            try
            {
                RenderTable table = new RenderTable();
                // Label size is the page side minus the border on both ends, shared among the
                // labels. For example, a 297 mm side with a 5 mm border and 4 labels gives (297 -
                // 10) / 4 = 71.75 mm.
                heightMM = (heightMM - (border * 2)) / _etichetteVerticali;
                table.Height = new Unit(heightMM, UnitTypeEnum.Mm);
                widthMM = (widthMM - (border * 2)) / _etichetteOrizzontali;
                table.Width = new Unit(widthMM, UnitTypeEnum.Mm);

                // Cloned before the template is filled, so it keeps the size but has no content.
                // It is used below to pad the first row.
                RenderTable etichettaVuota = (RenderTable)table.Clone();

                RenderSingleLabelCfg(table);

                int currentLabel = 0;


                RenderTable rndTableE = new RenderTable();


                int col = 0;
                int rig = 0;

                foreach (string label in _itemsLabels.Keys)
                {
                    // Takes the first job item that carries this label. If none is found, First
                    // throws.
                    _jobItemInfo = new JobItemInfo(_jobItems.Where(x => x.label == label).First());


                    // The certificate comes from the first CE record of the label's structure. An
                    // empty record list throws.
                    CertificatiCeObj cc = QueryHandler.GetCertifValueCe(QueryHandler.GetJobCe(QueryHandler.GetIdStruct(_jobName, label))[0].NumCertificato);

                    string strNormativa = cc.DirettivaRiferimento;
                    string strSerie = String.Empty;
                    string strDescrFull = string.Empty;

                    StatoCommesseStruttureObj statoSingoloCe = QueryHandler.GetStructInfo(_jobName, label);

                    // The description starts with the size: length 1200 and height 1400 give
                    // "[1200X1400]", followed by a type and the series.
                    strDescrFull = "[" + _jobItemInfo.length.ToString() + "X" + _jobItemInfo.height.ToString() + "]";
                    // When the structure's series is empty, the certificate's series is used
                    // instead.
                    if (statoSingoloCe.SerieProfili == string.Empty || statoSingoloCe.SerieProfili == "")
                    {
                        statoSingoloCe.SerieProfili = cc.Serie;
                    }

                    // Without a structure description, the opening type is used, or a translated
                    // no-description text if that is also empty. Otherwise, the alternative label
                    // description is preferred over the structure description when it is not
                    // empty.
                    if (string.IsNullOrEmpty(statoSingoloCe.Descrizione))
                    {
                        // Preso dal valore utilizzato nel CE basato sullo StructInfo

                        if (string.IsNullOrEmpty(statoSingoloCe.TipoApertura))
                        {

                            strDescrFull += FppTranslatorMsg.GetValue("ID_NESSUNA_DESCRIZIONE","") + " " + statoSingoloCe.SerieProfili;
                        }
                        else
                        {
                            strDescrFull += statoSingoloCe.TipoApertura + " " + statoSingoloCe.SerieProfili;
                        }


                    }
                    else if (string.IsNullOrEmpty(_itemsLabels[label]))
                    {
                        strDescrFull += statoSingoloCe.Descrizione + " " + statoSingoloCe.SerieProfili;
                    }
                    else
                    {
                        strDescrFull += _itemsLabels[label] + " " + statoSingoloCe.SerieProfili;
                    }

                    strSerie = statoSingoloCe.SerieProfili;


                    // Inserisce il contenuto
                    string annoDir = string.Empty;
                    // The year field depends on the standard named in the certificate. EN 13659
                    // uses one option value, and EN 14351 uses another chosen by an AoC1 of 1 or
                    // 3. Any other standard gets the current two-digit year, and EN 14351 with
                    // another AoC1 leaves it empty.
                    if (cc.DirettivaRiferimento.Contains("EN 13659"))
                    {
                        annoDir = QueryHandler.GetFpOptionItem("EN 13659");
                    }
                    else if (cc.DirettivaRiferimento.Contains("EN 14351"))
                    {
                        if (cc.AoC1 == "1")
                        {
                            annoDir = QueryHandler.GetFpOptionItem("EN 14351-1_1");
                        }
                        else if (cc.AoC1 == "3")
                        {
                            annoDir = QueryHandler.GetFpOptionItem("EN 14351-1");
                        }
                    }
                    else
                    {
                        annoDir = DateTime.Now.ToString("yy");
                    }
                    RenderTable rndTableEPostSingle = new RenderTable();
                    // With serial numbers, one label is placed per serial and the quantity is not
                    // used. Without them, the same label is repeated quantity times.
                    List<string> matricoleCe = QueryHandler.GetMatMobCe(_jobName, label);

                    rndTableEPostSingle = RenderSingleLabel(label, table, strNormativa, strSerie, strDescrFull, annoDir);

                    if (matricoleCe.Count > 0)
                    {
                        foreach (string matricola in matricoleCe)
                        {
                            // Each serial clones the label again and rewrites its serial cell, so
                            // every slot gets its own table.
                            rndTableEPostSingle = AddMatricole(rndTableEPostSingle, matricola);

                            // currentLabel keeps counting across all job labels, so each label's
                            // slots follow on from where the previous label stopped.
                            col = GetColonna(currentLabel);
                            rig = GetRiga(currentLabel);
                            rndTableE.Cells[rig, col].RenderObject = rndTableEPostSingle;
                            currentLabel++;
                        }

                    }
                    else
                    {
                        //moltiplicatore
                        for (int i = 0; i < _jobItemInfo.quantity; i++)
                        {

                            col = GetColonna(currentLabel);
                            rig = GetRiga(currentLabel);
                            rndTableE.Cells[rig, col].RenderObject = rndTableEPostSingle.Clone();
                            currentLabel++;
                        }

                    }

                }


                //label vuote
                col = GetColonna(currentLabel);
                // Empty labels are added only while still in the first row, to fill its remaining
                // columns. With 3 across and one label printed, columns 1 and 2 get empty labels.
                // Once a second row is reached, no padding is added.
                rig = GetRiga(currentLabel);
                while (col < _etichetteOrizzontali && rig == 0)
                {

                    rndTableE.Cells[rig, col].RenderObject = etichettaVuota.Clone();
                    col++;

                }

                doc.Body.Children.Add(rndTableE);



            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsCustomDocCE) RenderCompactLabels - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Render di una singola etichetta di un CE o di un DNG in base alla configurazione caricata in _listVisibleColumnsVariabili
        /// </summary>
        private RenderTable RenderSingleLabel(string label, RenderTable rndTableCfg, string norma, string strSerie, string strDescrFull, string annoDirettiva,string matricola = "")
        {


            // Works on a clone, so the shared template stays empty for the next label. Each
            // variable cell gets a small table with its content, placed at the position
            // RenderSingleLabelCfg stored. Titles without a stored position are skipped. An
            // exception is logged and the partly filled clone is returned.
            RenderTable result = (RenderTable)rndTableCfg.Clone();

            try
            {
                foreach (CellDetailRP c in _listVisibleColumnsVariabili)
                {

                    RenderTable rndTable = new RenderTable();

                    switch (c.title)
                    {
                        case "NORMA":
                            FppUtility.RepStyle.SetBoldCellStyle(rndTable.Cells[0, 0], norma, false, c.alignHorz, _currentRegularFontSize,c.isBackColoGrey);
                            break;
                        case "DESCRIZIONE_6":
                            FppUtility.RepStyle.SetCellStyle(rndTable.Cells[0, 0], _jobItemInfo.description, false, c.isBackColoGrey, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            break;
                        case "DESCRIZIONEFULL":
                            FppUtility.RepStyle.SetCellStyle(rndTable.Cells[0, 0], strDescrFull, false, c.isBackColoGrey, _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            break;
                        case "SERIE_3":
                            FppUtility.RepStyle.SetCellStyle(rndTable.Cells[0, 0], strSerie, false, c.isBackColoGrey,  _currentRegularFontSize, c.alignHorz, AlignVertEnum.Top, 0.5);
                            break;
                        case "ANNO":
                            FppUtility.RepStyle.SetBoldCellStyle(rndTable.Cells[0, 0], annoDirettiva, false, c.alignHorz, _currentRegularFontSize, c.isBackColoGrey);
                            break;
                        case "QRCODE":
                            QRCoder.QRCodeGenerator _qrGenerator = new QRCodeGenerator();
                            // Encodes the job name and label joined by " - ", with error
                            // correction level Q, and draws it at 20 pixels per module.
                            QRCodeData _qrCodeData = _qrGenerator.CreateQrCode(_jobName+" - "+label, QRCodeGenerator.ECCLevel.Q);
                            QRCoder.QRCode _qrCode = new QRCoder.QRCode(_qrCodeData);
                            Bitmap qrCodeImage = _qrCode.GetGraphic(20);
                            rndTable.Cells[0, 0].Image = qrCodeImage;
                            rndTable.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                            rndTable.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                            rndTable.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

                            break;
                        case "MATRICOLA_CE":
                            // No content is written here; only the alignment is kept. AddMatricole
                            // writes the serial later, so it must run after this method.
                            _alignMatricola = c.alignHorz;

                            break;



                    }

                    if (_coord.ContainsKey(c.title))
                    {
                        rndTable.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Center;
                        result.Cells[_coord[c.title].Riga, _coord[c.title].Colonna].RenderObject = rndTable;
                    }




                }

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsCustomDocCE) RenderSingleLabel - EXCEPTION: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns a copy of a filled label with the serial number written at the MATRICOLA_CE
        /// position, using the alignment RenderSingleLabel stored. Errors are logged, and the copy
        /// is returned as it stands.
        /// </summary>
        private RenderTable AddMatricole(RenderTable rndTableCfg, string matricola)
        {
            // Without a MATRICOLA_CE cell, this returns a copy of the input label.
            RenderTable result = (RenderTable)rndTableCfg.Clone();
            try
            {
                if (_coord.ContainsKey("MATRICOLA_CE"))
                {



                    result = (RenderTable)rndTableCfg.Clone();

                    RenderTable renderMatr = new RenderTable();
                    FppUtility.RepStyle.SetCellStyle(renderMatr.Cells[0, 0], matricola, false, false, _currentRegularFontSize, _alignMatricola, AlignVertEnum.Center, 0.5);



                    result.Cells[_coord["MATRICOLA_CE"].Riga, _coord["MATRICOLA_CE"].Colonna].RenderObject = renderMatr;




                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsCustomDocCE) AddMatricole - EXCEPTION: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Row of a slot in the outer table, with labels filled left to right. With 3 across, label
        /// 7 sits in row 7 / 3 = 2.
        /// </summary>
        private int GetRiga(int etichCorrente)
        {

            return Convert.ToInt32(Math.Floor((double)(etichCorrente / _etichetteOrizzontali)));

        }

        /// <summary>
        /// Column of a slot in the outer table. With 3 across, label 7 sits in column 7 % 3 = 1.
        /// </summary>
        private int GetColonna(int etichCorrente)
        {
            return Convert.ToInt32(etichCorrente % _etichetteOrizzontali);
        }




    }
}
