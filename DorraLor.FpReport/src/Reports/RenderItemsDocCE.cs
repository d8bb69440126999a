/*
 * Builds the CE label sheet for one job inside a C1 print document. The sheet is a table whose
 * columns 0 and 2 hold labels and whose column 1 is a spacer, filled two labels per row. The
 * constructor calls RenderLabels, which walks the item labels and, depending on which main-menu
 * radio button is checked, emits either one label per serial number or one label per batch of
 * serials. Each label stacks three tables: a CE image with an identification code (DrawCEImage), a
 * header with firm name and certificate numbers (DrawCEHeader), and a tests table (DrawCETests or
 * DrawCETestsSingleStruct, both finishing in DrawCETestsAll). Those builders read certificate and
 * test fields that RenderLabels or DrawPage load per structure, so the fields must be loaded
 * before the builders run.
 */
#region Using directives

using FppTranslator;
using FppUtilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.C1Preview;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Config;
using DorraLor;
using DorraLor.Core.FPPro;

#endregion

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The instance is itself the render table that receives the labels; _dcpf page settings and
    /// _jobName are inherited from RenderBasePageDocCE and used throughout.
    /// </summary>
    internal class RenderItemsDocCE : RenderBasePageDocCE
    {
        #region Private Member Variables

        /// <summary>
        /// Index of the grid row that receives the next label; it grows by one each time column 2
        /// is filled and a row is appended.
        /// </summary>
        private int _currRows;
        /// <summary>
        /// Keys are the job's item labels and drive the outer loop of RenderLabels. Values are
        /// alternative descriptions that, when non-empty, replace the structure description in the
        /// tests table.
        /// </summary>
        private Dictionary<string, string> _itemsLabels = new Dictionary<string, string>();
        /// <summary>
        /// Per-structure certificate state shared by the builders. _listJobCeObj and _listCertifCe
        /// hold one entry per certificate of the structure, and their [0] entries are copied into
        /// _jobCeObj and _certifCe, which DrawCEHeader and DrawCETests read.
        /// </summary>
        private GetJobCeObj _jobCeObj = new GetJobCeObj();
        private List<GetJobCeObj> _listJobCeObj = new List<GetJobCeObj>();
        private CertificatiCeObj _certifCe = new CertificatiCeObj();
        private List<CertificatiCeObj> _listCertifCe = new List<CertificatiCeObj>();
        /// <summary>
        /// Main-menu view whose two radio buttons choose the label layout in RenderLabels.
        /// </summary>
        private MainMenuDocCE _mainMenuExp = new MainMenuDocCE();

        #endregion

        #region Public Properties

        /// <summary>
        /// Searched by label for quantity in RenderLabels and for length and height in
        /// DrawCETestsAll; the first match per label is used.
        /// </summary>
        public List<JobItemInfo> _jobItems = new List<JobItemInfo>();
        /// <summary>
        /// Certificate info and test list of the current structure; DrawCETestsAll rewrites each
        /// test's TransDescr and replaces the list with a sorted copy.
        /// </summary>
        private CertifInfoObj _currentCif = new CertifInfoObj();
        private List<TestsInfoObj> _currentTestsInfoStruct = new List<TestsInfoObj>();
        #endregion

        #region Constructors

        /// <summary>
        /// Builds no labels and attaches nothing to a document.
        /// </summary>
        public RenderItemsDocCE()
        { }

        /// <summary>
        /// The label grid is fully built by RenderLabels before the table is added to the document
        /// body.
        /// </summary>
        public RenderItemsDocCE(C1PrintDocument doc, List<JobItemInfo> jobItems, string jobName, FpReportParamObject fprpo, MainMenuDocCE mainMenuExp, DocumentCePageCfg dcpf)
            : base(doc, 1, dcpf.CeLabelCol, fprpo.DocCEReference, dcpf)
        {
            _jobName = jobName;
            _jobItems = jobItems;
            _mainMenuExp = mainMenuExp;
            this.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            this.Style.FontSize = _dcpf.CeFontSize;
            _itemsLabels = fprpo.DictJobItemsLabelAltDescr;
            // Two label columns plus the middle spacer, e.g. labels 90 wide with a 10 spacer give
            // 190.
            this.Width = _dcpf.CeLabelWidth * 2 + _dcpf.CeLabelMidCol;
            RenderLabels();
            doc.Body.Children.Add(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Any exception inside the loop is logged and ends the rendering, so labels already placed
        /// stay in the grid and later item labels are skipped.
        /// </summary>
        private void RenderLabels()
        {
            try
            {
                _currRows = 0;
                // nLabelIndex is the grid column for the next label (0 or 2); it is passed by ref
                // so it carries over between item labels and batches.
                int nLabelIndex = 0;
                int i = 0;
                string jobUniqueId = string.Empty;
                // bLast marks the final item label so DrawPage skips appending a row after it.
                bool bLast = false;

                // The job's unique id is only needed to synthesize serial numbers in the
                // per-structure layout.
                if (_mainMenuExp.rdbDocCEStruttura.IsChecked.Value)
                {
                    jobUniqueId = QueryHandler.GetJobUniqueID(_jobName);
                }

                foreach (var lbl in _itemsLabels.Keys)
                {
                    // Each item label maps to one structure id, whose serial numbers, certificate
                    // info and tests are looked up here.
                    string idStruct = QueryHandler.GetIdStruct(_jobName, lbl);
                    List<string> strLabels = QueryHandler.GetMatMobCe(_jobName, lbl);
                    _currentCif = QueryHandler.GetCertifInfo(idStruct);
                    _currentTestsInfoStruct = QueryHandler.GetTestsInfo(idStruct);

                    // Per-structure layout: one label per serial number, with the image and header
                    // tables built once and cloned for each label.
                    if (_mainMenuExp.rdbDocCEStruttura.IsChecked.Value)
                    {
                        // Element [0] is read with no count check: GetJobCe always returns at
                        // least one entry, so both lists below hold one.
                        _listJobCeObj = DorraLor.FpPro.Dal_m.QueryHandler.GetJobCe(idStruct);
                        _jobCeObj = _listJobCeObj[0];

                        // The list is cleared first so only this structure's certificates feed
                        // DrawCEImage's identification code.
                        _listCertifCe.Clear();
                        foreach (var item in _listJobCeObj)
                        {
                            // One CertificatiCeObj per certificate number, in the order GetJobCe
                            // returned them.
                            CertificatiCeObj certifCe = DorraLor.FpPro.Dal_m.QueryHandler.GetCertifValueCe(item.NumCertificato);
                            _listCertifCe.Add(certifCe);
                        }
                        _certifCe = _listCertifCe[0];

                        _currentCif = QueryHandler.GetCertifInfo(idStruct);
                        _currentTestsInfoStruct = QueryHandler.GetTestsInfo(idStruct);

                        // Both builders read _listCertifCe, _certifCe and _currentCif, so they run
                        // only after those are loaded above.
                        RenderTable rndTableImg = DrawCEImage();
                        RenderTable rndTableHead = DrawCEHeader();

                        if (strLabels.Count > 0)
                        {
                            RenderSingleStruct(strLabels, rndTableImg, rndTableHead, ref nLabelIndex, _itemsLabels[lbl], lbl);
                        }
                        else
                        {
                            // Without stored serials, quantity copies are synthesized from the
                            // first job item with this label. A quantity of zero or less yields no
                            // labels, and a missing job item throws into the outer catch.
                            int numQty = _jobItems.Where(x => x.label == lbl).ToList()[0].quantity;

                            strLabels.Clear();

                            if (string.IsNullOrEmpty(jobUniqueId))
                            {
                                // Without a unique id every synthesized entry is the same text,
                                // e.g. job J1 and label A with quantity 3 give three labels
                                // reading "J1 - A".
                                for (int mtb = 1; mtb <= numQty; mtb++)
                                {
                                    string newMatr = _jobName + " - " + lbl;
                                    strLabels.Add(newMatr);
                                }
                            }
                            else
                            {
                                // With a unique id each entry gets a four-digit counter, e.g.
                                // label A at index 7 gives the unique id followed by A0007.
                                for (int mtb = 1; mtb <= numQty; mtb++)
                                {
                                    string newMatr = jobUniqueId + lbl + string.Format("{0:0000}", mtb);
                                    strLabels.Add(newMatr);
                                }
                            }
                            RenderSingleStruct(strLabels, rndTableImg, rndTableHead, ref nLabelIndex, _itemsLabels[lbl], lbl);
                        }
                    }
                    else if (_mainMenuExp.rdbDocCEVoce.IsChecked.Value)
                    {
                        // No stored serials: a single label carries the job name and label
                        // instead.
                        if (strLabels.Count == 0)
                        {
                            string newMatr = _jobName + " - " + lbl;
                            strLabels.Add(newMatr);
                            DrawPage(lbl, idStruct, strLabels, ref nLabelIndex, bLast);
                        }
                        else
                        {
                            if (strLabels.Count > 0)
                            {
                                List<string> lstMatricole = new List<string>();
                                int j = 0;
                                // Serials are flushed into a label every CeMatricoleMax entries
                                // and at the end, e.g. 10 serials with a maximum of 4 give labels
                                // of 4, 4 and 2. The batch list is cleared only after DrawPage has
                                // written it into the tests table.
                                for (int i2 = 0; i2 < strLabels.Count; i2++)
                                {
                                    lstMatricole.Add(strLabels[i2]);
                                    j++;
                                    if (j >= _dcpf.CeMatricoleMax || i2 == strLabels.Count - 1)
                                    {
                                        // Only the batch holding the final serial of the final
                                        // item label is passed as last.
                                        DrawPage(lbl, idStruct, lstMatricole, ref nLabelIndex, bLast && i2 == strLabels.Count - 1);
                                        j = 0;
                                        lstMatricole.Clear();
                                    }
                                }
                            }
                        }
                    }

                    // Trace with three keys: after the second key i becomes 2, so bLast is true
                    // while the third key renders. With a single key i reaches 1 and bLast stays
                    // false.
                    i++;
                    if (i == _itemsLabels.Keys.Count - 1)
                    {
                        bLast = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) RenderLabels - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Renderto il certificato CE
        /// </summary>
        private void DrawPage(string label, string idStruct, List<string> strLabels, ref int labelIndex, bool bLast)
        {
            // Reloads the structure's certificates and tests on each call, since each call carries
            // its own idStruct, then builds one label and places it in the grid.
            bool bNewRow = false;
            // Three stacked rows: image with identification code, header, tests.
            RenderTable rndTableLabel = new RenderTable(3, 1);

            _listCertifCe.Clear();

            _listJobCeObj = DorraLor.FpPro.Dal_m.QueryHandler.GetJobCe(idStruct);
            _jobCeObj = _listJobCeObj[0];
            foreach (var item in _listJobCeObj)
            {
                CertificatiCeObj certifCe = DorraLor.FpPro.Dal_m.QueryHandler.GetCertifValueCe(item.NumCertificato);
                _listCertifCe.Add(certifCe);
            }
            // The first certificate drives the header and the standard shown in the tests table.
            _certifCe = _listCertifCe[0];

            _currentCif = QueryHandler.GetCertifInfo(idStruct);
            _currentTestsInfoStruct = QueryHandler.GetTestsInfo(idStruct);

            rndTableLabel.Cols[0].Width = _dcpf.CeLabelWidth;
            // The first row holds both the image row and the identification-code row of
            // DrawCEImage, so its height is their sum.
            rndTableLabel.Rows[0].Height = _dcpf.CeLabelImageH + _dcpf.CeLabelCidentH;
            rndTableLabel.Rows[1].Height = _dcpf.CeLabelHeaderH;
            rndTableLabel.Rows[2].Height = _dcpf.CeLabelTestsH;

            rndTableLabel.Cells[0, 0].RenderObject = DrawCEImage();
            rndTableLabel.Cells[1, 0].RenderObject = DrawCEHeader();
            // The alternative description is looked up by label, so the label must be a key of
            // _itemsLabels.
            RenderTable rndTableTests = DrawCETests(label, _itemsLabels[label], strLabels);
            rndTableLabel.Cells[2, 0].RenderObject = rndTableTests;

            // Column 1 is the spacer between the two label columns.
            this.Cols[1].Width = _dcpf.CeLabelMidCol;
            // Labels alternate between columns 0 and 2: from 0 the index jumps to 2, and after
            // filling 2 it resets to 0 and a new row is requested.
            if (labelIndex <= 2)
            {
                this.Cells[_currRows, labelIndex].RenderObject = rndTableLabel;
                this.Cols[labelIndex].Width = _dcpf.CeLabelWidth;
                if (labelIndex == 2)
                {
                    bNewRow = true;
                    labelIndex = 0;
                }
                else
                {
                    labelIndex += 2;
                }
            }
            // No row is appended after the final label, so the grid does not end with an empty
            // row.
            if (bNewRow && !bLast)
            {
                // Marks a page break after the completed row, then grows the grid by one row for
                // the next labels.
                this.Cells[_currRows, labelIndex].RenderObject.BreakAfter = BreakEnum.After;
                this.Rows.Count += 1;
                _currRows += 1;
                bNewRow = false;
            }
        }

        /// <summary>
        /// Places one label per entry of strLabels with the same column and row bookkeeping as
        /// DrawPage, but appends a row after every filled column 2, including after the last label.
        /// </summary>
        private void RenderSingleStruct(List<string> strLabels, RenderTable rndTableImg, RenderTable rndTableHead, ref int labelIndex, string altDescr, string labelItem)
        {
            // A failure is logged here and stops the remaining entries of this item label, while
            // RenderLabels goes on with the next item label.
            try
            {
                bool bNewRow = false;

                foreach (var lbl in strLabels)
                {
                    RenderTable rndTableLabelSingleStruct = new RenderTable(3, 1);

                    rndTableLabelSingleStruct.Cols[0].Width = _dcpf.CeLabelWidth;
                    rndTableLabelSingleStruct.Rows[0].Height = _dcpf.CeLabelImageH + _dcpf.CeLabelCidentH;
                    rndTableLabelSingleStruct.Rows[1].Height = _dcpf.CeLabelHeaderH;
                    rndTableLabelSingleStruct.Rows[2].Height = _dcpf.CeLabelTestsH;

                    // Each label gets its own clone of the image and header tables built once per
                    // item label in RenderLabels.
                    rndTableLabelSingleStruct.Cells[0, 0].RenderObject = ((RenderObject)rndTableImg).Clone();
                    rndTableLabelSingleStruct.Cells[1, 0].RenderObject = ((RenderObject)rndTableHead).Clone();
                    // The entry text fills the tests table's third row, while labelItem drives the
                    // description lookup.
                    RenderTable rndTableTests = DrawCETestsSingleStruct(lbl, altDescr, labelItem);

                    // The tests row takes the height of the tests table, which
                    // DrawCETestsSingleStruct sets to CeLabelTestsH.
                    rndTableLabelSingleStruct.Rows[2].Height = rndTableTests.Height;
                    rndTableLabelSingleStruct.Cells[2, 0].RenderObject = rndTableTests;

                    this.Cols[1].Width = _dcpf.CeLabelMidCol;

                    if (labelIndex <= 2)
                    {
                        this.Cells[_currRows, labelIndex].RenderObject = rndTableLabelSingleStruct;
                        this.Cols[labelIndex].Width = _dcpf.CeLabelWidth;
                        if (labelIndex == 2)
                        {
                            bNewRow = true;
                            labelIndex = 0;
                        }
                        else
                        {
                            labelIndex += 2;
                        }
                    }

                    if (bNewRow)
                    {
                        this.Cells[_currRows, labelIndex].RenderObject.BreakAfter = BreakEnum.After;
                        this.Rows.Count += 1;
                        _currRows += 1;
                        bNewRow = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) RenderSingleStruct - EXCEPTION: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns a two-row table: the CE image from an embedded resource, then an identification
        /// code derived from the structure's certificates.
        /// </summary>
        private RenderTable DrawCEImage()
        {
            // The image is loaded before the try block, so a missing resource stream throws to the
            // caller instead of being logged here.
            Image img = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(_dcpf.ImageNamespace + _dcpf.CeImage));
            RenderTable rndTableImg = new RenderTable(2, 1);

            try
            {
                RenderImage ri = new RenderImage(img);

                rndTableImg.Rows[0].Height = _dcpf.CeLabelImageH;
                rndTableImg.Rows[1].Height = _dcpf.CeLabelCidentH;

                rndTableImg.Cols[0].Width = _dcpf.CeLabelWidth;

                rndTableImg.Cells[0, 0].RenderObject = ri;
                rndTableImg.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                rndTableImg.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

                string numId = string.Empty;
                // Entries whose AoC1 is not "1" add nothing; the first entry with AoC1 "1" appends
                // its code and ends the loop, so numId holds at most one non-empty code.
                foreach (var item in _listCertifCe)
                {
                    string strNumId = "";
                    // Code priority: an explicit NumIdentif, then a translated text when the
                    // series is "(ALL)", then a fixed code chosen by the first matching substring
                    // of Laboratorio; no match leaves it empty.
                    if (item.AoC1 != "1")
                    {
                        strNumId = "";
                    }
                    else if (!string.IsNullOrEmpty(item.NumIdentif))
                    {
                        strNumId = item.NumIdentif;
                    }
                    else if (item.Serie.ToUpper() == "(ALL)")
                    {
                        strNumId = FppTranslatorMsg.GetValue("ID_SECONDO_METODOTAB", "");
                    }
                    else if (item.Laboratorio.Contains("GIORDANO"))
                    {
                        strNumId = "0407";
                    }
                    else if (item.Laboratorio.Contains("CSI"))
                    {
                        strNumId = "0497";
                    }
                    else if (item.Laboratorio.Contains("TREVISO"))
                    {
                        strNumId = "1600";
                    }
                    else if (item.Laboratorio.Contains("EUROFINS"))
                    {
                        strNumId = "0477";
                    }
                    else if (item.Laboratorio.Contains("ISTEDIL"))
                    {
                        strNumId = "0529";
                    }
                    else if (item.Laboratorio.Contains("ITC"))
                    {
                        strNumId = "0970";
                    }
                    else if (item.Laboratorio.Contains("SGM"))
                    {
                        strNumId = "1676";
                    }
                    else if (item.Laboratorio.Contains("IFT"))
                    {
                        strNumId = "0757";
                    }
                    else if (item.Laboratorio.Contains("ICIM"))
                    {
                        strNumId = "0425";
                    }
                    else if (item.Laboratorio.Contains("LEGNO LEGNO"))
                    {
                        strNumId = "1709";
                    }
                    else if (item.Laboratorio.Contains("IRCCOS"))
                    {
                        strNumId = "1994";
                    }

                    numId += strNumId;
                    if (item.AoC1 == "1")
                    {
                        break;
                    }
                }
                // The code goes in the second row, under the image.
                rndTableImg.Cells[1, 0].Text = numId;
                rndTableImg.Style.Borders.All = LineDef.Default;
                rndTableImg.Style.TextAlignHorz = AlignHorzEnum.Center;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) DrawCEImage - EXCEPTION: " + ex.Message);
            }

            return rndTableImg;
        }

        /// <summary>
        /// Five rows: firm name spanning two rows, a reference text, then the CE certificate number
        /// and the certificate number, the last two only when AoC1 is "1".
        /// </summary>
        private RenderTable DrawCEHeader()
        {
            RenderTable rndTableHeader = new RenderTable(5, 1);

            try
            {
                FirmInfoObj _firmInfo = DorraLor.FpPro.Dal_m.QueryHandler.GetFirmInfo();
                string ragSoc = "";
                // The firm's label text InfoEtichettaCE wins over RagioneSociale; tabs and line
                // breaks become spaces so the name flows as one line of text in the cell.
                if (string.IsNullOrEmpty(_firmInfo.InfoEtichettaCE))
                {
                    ragSoc = Regex.Replace(_firmInfo.RagioneSociale, @"\t|\n|\r", " ");
                }
                else
                {
                    ragSoc = Regex.Replace(_firmInfo.InfoEtichettaCE, @"\t|\n|\r", " ");
                }

                rndTableHeader.Cells[0, 0].Text = ragSoc;
                rndTableHeader.Cells[0, 0].Style.FontBold = true;
                rndTableHeader.Cells[0, 0].SpanRows = 2;
                rndTableHeader.Cells[1, 0].Text = " ";

                // The reference text is a program option chosen by the standard named in
                // DirettivaRiferimento. For EN 14351 it depends on AoC1, and values other than "1"
                // and "3" leave it empty; any other standard gets the two-digit current year.
                string certUnico = string.Empty;
                if (_currentCif.DirettivaRiferimento.Contains("EN 13659"))
                {
                    certUnico = QueryHandler.GetFpOptionItem("EN 13659");
                }
                else if (_currentCif.DirettivaRiferimento.Contains("EN 14351"))
                {
                    if (_certifCe.AoC1 == "1")
                    {
                        certUnico = QueryHandler.GetFpOptionItem("EN 14351-1_1");
                    }
                    else if (_certifCe.AoC1 == "3")
                    {
                        certUnico = QueryHandler.GetFpOptionItem("EN 14351-1");
                    }
                }
                else
                {
                    certUnico = DateTime.Now.ToString("yy");
                }

                rndTableHeader.Cells[2, 0].Text = certUnico;
                rndTableHeader.Cells[2, 0].Style.FontBold = true;

                // A blank is written rather than nothing when AoC1 is not "1"; row 4 gets no text
                // in that case.
                if (_certifCe.AoC1 != "1")
                {
                    rndTableHeader.Cells[3, 0].Text = " ";
                }
                else
                {
                    rndTableHeader.Cells[3, 0].Text = _certifCe.NumeroCertificatoCe;
                }

                //Dichiarazione prove campione per Norma NA (1)
                if (_certifCe.AoC1 == "1")
                {
                    rndTableHeader.Cells[4, 0].Text = _certifCe.NumCertificato;
                }

                rndTableHeader.Style.Borders.All = LineDef.Default;
                rndTableHeader.Style.TextAlignHorz = AlignHorzEnum.Center;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) DrawCEHeader - EXCEPTION: " + ex.Message);
            }

            return rndTableHeader;
        }


        /// <summary>
        /// Tests table for per-item labels: the standard from _certifCe in row 0, a blank row,
        /// serial numbers from row 2 on, then description, use and tests from DrawCETestsAll
        /// starting at the next free row.
        /// </summary>
        private RenderTable DrawCETests(string label, string altDescr, List<string> strLabels)
        {
            RenderTable rndTableTests = new RenderTable(_dcpf.CeTestsRows, 1);

            try
            {
                rndTableTests.Style.Borders.All = LineDef.Default;
                rndTableTests.Style.TextAlignHorz = AlignHorzEnum.Center;
                rndTableTests.Style.TextAlignVert = AlignVertEnum.Top;

                rndTableTests.Cells[0, 0].Text = _certifCe.DirettivaRiferimento;
                rndTableTests.Cells[0, 0].Style.FontBold = true;
                rndTableTests.Cells[1, 0].Text = " ";

                string strLbl = string.Empty;
                int indRow = 2;
                if (strLabels.Count > 0)
                {
                    // Serials go three per row, each followed by a comma, e.g. five serials give
                    // "s1,s2,s3," in row 2 and "s4,s5," in row 3, leaving indRow at 4.
                    int nRadRiga = 0;
                    for (int i = 0; i < strLabels.Count; i++)
                    {
                        if (nRadRiga < 3)
                        {
                            strLbl += strLabels[i] + ",";
                            nRadRiga++;
                        }

                        if (nRadRiga >= 3 || i == strLabels.Count - 1)
                        {
                            rndTableTests.Cells[indRow, 0].Text = strLbl;
                            strLbl = string.Empty;
                            nRadRiga = 0;
                            indRow++;
                        }
                    }

                    if (!string.IsNullOrEmpty(strLbl))
                    {
                        strLbl = strLbl.Remove(strLbl.Length - 1);
                    }
                }
                else
                {
                    // Without serials, row 2 shows the job name and label.
                    strLbl = _jobName + " - " + label;
                    rndTableTests.Cells[indRow, 0].Text = strLbl;
                }
                // indRow is passed by ref and the filled table is returned and reassigned here.
                rndTableTests = DrawCETestsAll(ref rndTableTests, label, altDescr, ref indRow); //<-- Prove

                // The height is fixed however many rows were written.
                rndTableTests.Height = _dcpf.CeLabelTestsH;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) DrawCETests - EXCEPTION: " + ex.Message);
            }

            return rndTableTests;
        }

        /// <summary>
        /// Same layout as DrawCETests for one serial: the standard comes from _currentCif, the
        /// entry sits in row 2, and DrawCETestsAll starts at row 3 using the item label for its
        /// lookups.
        /// </summary>
        private RenderTable DrawCETestsSingleStruct(string label, string altDescr, string labelItem)
        {
            RenderTable rndTableTests = new RenderTable(_dcpf.CeTestsRows, 1);

            try
            {
                rndTableTests.Style.Borders.All = LineDef.Default;
                rndTableTests.Style.TextAlignHorz = AlignHorzEnum.Center;
                rndTableTests.Style.TextAlignVert = AlignVertEnum.Top;

                rndTableTests.Cells[0, 0].Text = _currentCif.DirettivaRiferimento;
                rndTableTests.Cells[0, 0].Style.FontBold = true;
                rndTableTests.Cells[1, 0].Text = " ";
                rndTableTests.Cells[2, 0].Text = label;
                int indRow = 3;
                rndTableTests = DrawCETestsAll(ref rndTableTests, labelItem, altDescr, ref indRow); //<-- Prove
                rndTableTests.Height = _dcpf.CeLabelTestsH;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) DrawCETestsSingleStruct - EXCEPTION: " + ex.Message);
            }

            return rndTableTests;
        }

        /// <summary>
        /// Tab Prove (caso n_etichette = n_serramenti - modo 1)
        /// </summary>
        private RenderTable DrawCETestsAll(ref RenderTable rndTable, string label, string altDescr, ref int currRow)
        {
            try
            {
                // Structure info and job item are both found by label; the first job item with
                // that label supplies the dimensions, and a missing one throws into the catch
                // below.
                var statStr = QueryHandler.GetStructInfo(_jobName, label);
                // Description choice: with no structure description the opening type is used, or a
                // translated placeholder when that is empty too; with a description, a non-empty
                // alternative description takes its place.
                string rigaTipoApertura = string.Empty;
                var jobItem = _jobItems.Where(x => x.label == label).ToList();

                // The line starts with the dimensions, e.g. length 1200 and height 1400 give
                // "[1200X1400]", followed directly by the description and series.
                rigaTipoApertura = "[" + jobItem[0].length.ToString() + "X" + jobItem[0].height.ToString() + "]";

                // An empty profile series falls back to the certificate's series.
                if (statStr.SerieProfili == string.Empty || statStr.SerieProfili == "")
                {
                    statStr.SerieProfili = _currentCif.Serie;
                }

                //1) Descrizione + 2) serie
                if (string.IsNullOrEmpty(statStr.Descrizione))
                {
                    if (string.IsNullOrEmpty(statStr.TipoApertura))
                    {
                        rigaTipoApertura = rigaTipoApertura + FppTranslatorMsg.GetValue("ID_NESSUNA_DESCRIZIONE", "") + " " + statStr.SerieProfili;
                    }
                    else
                    {
                        rigaTipoApertura = rigaTipoApertura + statStr.TipoApertura + " " + statStr.SerieProfili;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(altDescr))
                    {
                        rigaTipoApertura = rigaTipoApertura + statStr.Descrizione + " " + statStr.SerieProfili;
                    }
                    else
                    {
                        rigaTipoApertura = rigaTipoApertura + altDescr + " " + statStr.SerieProfili;
                    }
                }

                rndTable.Cells[currRow, 0].Text = rigaTipoApertura;
                // The description row gets a fixed height of 10.
                rndTable.Rows[currRow].Height = 10;

                string usoSerramento = string.Empty;
                // A job-level use code is translated when present; otherwise the certificate's
                // DescrUso is used, and either is prefixed with the translated intended-use
                // caption.
                usoSerramento = QueryHandler.GetUseCE(_jobName);
                if (!string.IsNullOrEmpty(usoSerramento))
                {
                    usoSerramento = FppTranslatorMsg.GetValue(usoSerramento, "");
                }
                else
                {
                    usoSerramento = _currentCif.DescrUso;
                }

                usoSerramento = FppTranslatorMsg.GetValue("ID_USO_PREVISTO", "") + " " + usoSerramento;
                rndTable.Cells[currRow + 1, 0].Text = usoSerramento;
                //3) Uso previsto
                rndTable.Cells[currRow + 1, 0].SpanRows = 4;
                rndTable.Cells[currRow + 1, 0].Text = usoSerramento;

                string strUnique = string.Empty;
                // Row currRow+5 holds the text returned by GetAndUpdateJobNameDOP; row currRow+6
                // stays empty and tests start at currRow+7.
                strUnique = QueryHandler.GetAndUpdateJobNameDOP(_jobName);
                rndTable.Cells[currRow + 5, 0].Text = strUnique;

                int currRowTest = currRow + 7;
                // The first pass builds each test's display text into TransDescr, which the sort
                // and the second pass both use.
                foreach (var tst in _currentTestsInfoStruct)
                {
                    string strDescr = string.Empty;

                    if (tst.IdDescr == "ID_TRASM_TERMICA")
                    {
                        string strValue = tst.Valore;
                        double nValue = 0;
                        bool resVal = double.TryParse(strValue, out nValue);
                        // Thermal transmittance is rounded and given the W/m2K unit only when the
                        // value parses as a number and is neither empty nor equal to the
                        // translated ID_NPD text or that text minus its last character, e.g.
                        // "1.2345" with TTNumCifre 2 becomes "1.23 W/m2K".
                        if (resVal && tst.Valore != FppTranslatorMsg.GetValue("ID_NPD", "") && tst.Valore != FppTranslatorMsg.GetValue("ID_NPD", "").Substring(0, FppTranslatorMsg.GetValue("ID_NPD", "").Length - 1) && !String.IsNullOrEmpty(tst.Valore))
                        {
                            double dval = Convert.ToDouble(tst.Valore);
                            int cifre = FPProIni.General.TTNumCifre;
                            dval = Math.Round(dval, cifre);
                            strDescr = " - " + FppTranslatorMsg.GetValue(tst.IdDescr, "") + " " + dval.ToString() + " W/m2K";
                        }
                        else
                        {
                            strDescr = " - " + FppTranslatorMsg.GetValue(tst.IdDescr, "") + " " + tst.Valore;
                        }
                    }
                    else
                    {
                        strDescr = " - " + FppTranslatorMsg.GetValue(tst.IdDescr, "") + " " + tst.Valore;
                    }

                    tst.TransDescr = strDescr;
                }
                // Tests are ordered alphabetically by display text, and the sorted copy replaces
                // the shared list.
                _currentTestsInfoStruct = _currentTestsInfoStruct.OrderBy(x => x.TransDescr).ToList();

                // Each test takes one left-aligned row; an embedded bitmap named after the test id
                // becomes the row's background when such a resource exists.
                foreach (var tst in _currentTestsInfoStruct)
                {
                    rndTable.Cells[currRowTest, 0].Text = tst.TransDescr;
                    rndTable.Cells[currRowTest, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                    rndTable.Cells[currRowTest, 0].CellStyle.TextIndent = 5;

                    Stream strImage = Assembly.GetExecutingAssembly().GetManifestResourceStream(_dcpf.ImageNamespace + tst.IdDescr + ".bmp");
                    if (strImage != null)
                    {
                        Image img = new Bitmap(strImage);
                        rndTable.Cells[currRowTest, 0].Style.BackgroundImage = img;
                    }
                    currRowTest += 1;
                }

                // A blank row closes the list after the last test.
                rndTable.Cells[currRowTest, 0].Text = " ";

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderItemsDocCE) DrawCETestsAll - EXCEPTION: " + ex.Message);
            }

            return rndTable;
        }

        #endregion
    }
}
