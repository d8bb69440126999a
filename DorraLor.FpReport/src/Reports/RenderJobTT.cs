/*
 * Builds the per-item thermal transmittance pages of a report into a C1PrintDocument, all inside
 * the constructor. It takes the language from the form's combo box and lets the base class resolve
 * and check the XML path and three RTF template paths. It then reads the header and items from the
 * XML. For each item it appends a summary table with the item image; for items not flagged bGR it
 * also adds a filled-in RTF template, optional recessed-frame text and a table of profile Uf
 * values. A page break follows every item except the last, and any exception is logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using FppUtilities;
using FppLogManager;
using System.Dynamic;
using DorraLor.FpReport.Utilities;
using System.IO;

namespace DorraLor.FpReport.Reports
{
    internal class RenderJobTT : RenderBasePageTT
    {
        #region private
        /// <summary>
        /// Path of the RTF template chosen for the current item; it is reassigned on every pass of
        /// the loop.
        /// </summary>
        string _fileName = string.Empty;
        /// <summary>
        /// Language code that is appended as an extension to look for a translated copy of the
        /// template.
        /// </summary>
        string _fileLang = string.Empty;
        /// <summary>
        /// Arial at size 8 is used unless the XML header supplies a non-empty font name or a
        /// non-zero size.
        /// </summary>
        string _printFontName = "Arial";
        int _printFontSize = 8;
        #endregion

        #region constructor/destructor

        public RenderJobTT()
        {
        }

        public RenderJobTT(C1PrintDocument doc,FpReportParamObject fprpo, MainMenuTT mainMenuExp)
        {
            // This runs before the try block, so a failure reading the selected language is not
            // written to the log by the catch below.
            _fileLang = mainMenuExp.cmboxLanguageTT.SelectedValue.ToString();
            bool pageBreak = false;
            TTXmlRead readTT = new TTXmlRead();
            FpHeaderTT header = new FpHeaderTT();
            List<FPItemTT> items = new List<FPItemTT>();
            int conta = 0;
            try
            {
                // If any of the four files is missing, the header and items keep their defaults,
                // the item list stays empty and the loop prints nothing.
                if (SetTTFile(fprpo))
                {
                    header = readTT.readFpHeaderTT(this.XMLPath);
                    items = readTT.readFpItemTT(this.XMLPath);
                }
                if (!string.IsNullOrEmpty(header.PrintFontName))
                {
                    _printFontName = header.PrintFontName;
                }
                if (header.PrintFontSize != 0)
                {
                    _printFontSize = header.PrintFontSize;
                }

                int itemsTotalNum = items.Count();
                conta = 0;
                foreach (FPItemTT item in items)
                {
                    pageBreak = false;
                    // i is the next free row of the summary table, and its final value becomes the
                    // row span of the image cell.
                    int i = 0;
                    // Only items before the last get a page break. With 3 items, conta is 0 and
                    // then 1 on the first two passes, both below 2, so those items break and the
                    // third does not.
                    if (conta < (itemsTotalNum - 1))
                    {
                        pageBreak = true;
                    }
                    conta++;
                    stampaLineaVuota(doc);

                    string strValoreFinale = string.Empty;
                    string strTitoloFinale = string.Empty;
                    string sMnf = string.Empty;
                    string sFp = string.Empty;
                    string sSmo = string.Empty;
                    string sSop = string.Empty;
                    string sStx = string.Empty;
                    bool bGR = false;

                    readTT.valorizzaHeaderStandard(item, header.SightInt, out sMnf, out sSmo, out sStx, out sSop, out sFp);
                    // btrans tells whether a final title/value pair is available. bGR switches the
                    // item to the shorter layout, with no glass or panel rows and none of the
                    // transmittance details below.
                    bool btrans = readTT.valorizzaHeaderStandardValoreFinale(item, out strValoreFinale, out strTitoloFinale, out bGR);

                    RenderTable tb = new RenderTable();
                    tb.Style.FontSize = _printFontSize;
                    tb.Style.FontName = _printFontName;
                    tb.CellStyle.Borders.All = FppUtility.RepStyle.GridLineDashedStyle;
                    tb.ColGroups[1, 2].CellStyle.Padding.Left = 1;
                    tb.Cols[0].Width = "20%";
                    tb.Cols[1].Width = "20%";
                    tb.Cols[2].Width = "60%";
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("VOCE_2", "");
                    tb.Cells[i, 2].Text = item.JobItem.ToString();
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("TIPO_3", "");
                    tb.Cells[i, 2].Text = item.JobLabel;
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("DESCRIZIONE_4", "");
                    tb.Cells[i, 2].Text = item.Description;
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("NUMERO_PEZZI", "");
                    tb.Cells[i, 2].Text = item.Multiply.ToString();
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("MISURE", "");
                    tb.Cells[i, 2].Text = item.Size;
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("SERIE_IMPIEGATE", "");
                    tb.Cells[i, 2].Text = sMnf;
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("COLORE_ESTERNO_5", "");
                    tb.Cells[i, 2].Text = sStx;
                    i++;
                    tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("COLORE_INTERNO_5", "");
                    tb.Cells[i, 2].Text = sSmo;
                    i++;
                    // Non-bGR items get glass and panel rows. bGR items get the final title/value
                    // row only when btrans is set, so a bGR item without btrans gets neither.
                    if (!bGR)
                    {
                        tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("VETRI_3", "");
                        tb.Cells[i, 2].Text = sSop;
                        i++;
                        tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", "");
                        tb.Cells[i, 2].Text = sFp;
                        i++;
                    }
                    else if (btrans == true)    //visualizzo info
                    {
                        tb.Cells[i, 1].Text = strTitoloFinale;
                        tb.Cells[i, 2].Text = strValoreFinale;
                        i++;
                    }

                    // The image cell in column 0 spans every filled row: 8 fixed rows plus 2 gives
                    // 10, a bGR item with btrans gives 9, and one without btrans gives 8.
                    tb.Cells[0, 0].SpanRows = i;
                    // GetBitmap copies the image into a new Bitmap and disposes the loaded one, so
                    // the image file is not kept open.
                    tb.Cells[0, 0].Image = GetBitmap(item.imageItem);
                    doc.Body.Children.Add(tb);

                    if (!bGR)
                    {
                        // A non-zero TT_Uwm selects the Uwm template. A zero value selects Uw when
                        // TT_FacadeType is empty, and Ucw when it is not.
                        if (Convert.ToDouble(item.TT_Uwm) == 0)
                        {
                            if (item.TT_FacadeType.Length == 0)
                                _fileName = this.FilenameUw;
                            else
                                _fileName = this.FilenameUcw;
                        }
                        else _fileName = this.FilenameUwm;
                        RenderRichText rr = new RenderRichText();
                        // INIZIO devo replicare il file in più lingue
                        File.Copy(_fileName, _fileName + EXT_FILENAME, true);
                        // The template was just backed up as its name plus _TT. If a file named
                        // like the template, with its extension replaced by the language code,
                        // exists, it is copied over the template so the translated text is loaded;
                        // for example Uw.rtf with language en looks for Uw.en.
                        string fnlang = Path.Combine(Path.GetDirectoryName(_fileName), Path.GetFileNameWithoutExtension(_fileName)) + ".";
                        fnlang = fnlang + _fileLang;
                        if (File.Exists(fnlang))
                            File.Copy(fnlang, _fileName, true);
                        // FINE
                        rr.Load(_fileName);
                        // Tags are replaced with header and item values in the in-memory RTF text,
                        // not in the template file.
                        string rtf = rr.Rtf;
                        readTT.ReplaceTagsRtfFile(ref rtf, header, item);
                        rr.Rtf = rtf;
                        // Restores the untranslated template from the backup and deletes the
                        // backup, so the next item starts from the original file.
                        File.Copy(_fileName + EXT_FILENAME, _fileName, true);
                        File.Delete(_fileName + EXT_FILENAME);
                        doc.Body.Children.Add(rr);

                        // A null or empty result adds nothing; otherwise the text is added as its
                        // own block ending with a newline.
                        string otherTextInfo = readTT.addTelaioIncassatoInfo(item);//gestione info aggiuntiva se telaio incassato
                        if (!string.IsNullOrEmpty(otherTextInfo))
                        {
                            RenderText rtotherTextInfo = new RenderText();
                            rtotherTextInfo.Text = $"{otherTextInfo}\n";
                            doc.Body.Children.Add(rtotherTextInfo);
                        }
                        //stampa UF
                        if (item.ATTProfComb.Count() > 0)
                        {
                            RenderText rtUFTitolo = new RenderText();
                            rtUFTitolo.Text = FppTranslator.FppTranslatorMsg.GetValue("ELENCO_TRASMITTA_TERMICA_DEI_PROFILI_PER", "");
                            doc.Body.Children.Add(rtUFTitolo);
                            i = 0;
                            RenderTable tbUF = new RenderTable();
                            tbUF.Style.FontSize = _printFontSize;
                            tbUF.Style.FontName = _printFontName;
                            tbUF.CellStyle.Borders.All = FppUtility.RepStyle.GridLineDashedStyle;
                            tbUF.CellStyle.Padding.Left = 1;
                            tbUF.Cols[0].Width = "20%";
                            tbUF.Cols[1].Width = "80%";

                            // The bold heading pair returned here fills the first row: index 0
                            // goes to the centred Uf column and index 1 to the codes column.
                            string[] tabncUF = readTT.valorizzaTitoloTableSezioni(item);
                            tbUF.Cells[i, 0].Style.FontBold = true;
                            tbUF.Cells[i, 1].Style.FontBold = true;
                            tbUF.Cols[0].Style.TextAlignHorz = AlignHorzEnum.Center;
                            tbUF.Cells[i, 0].Text = tabncUF[0];     //Uf= valore Uf
                            tbUF.Cells[i, 1].Text = tabncUF[1];     //valore codici
                            i++;
                            // Set when any row shows the default Uf, so the footnote that explains
                            // the asterisk is printed once, after the table.
                            bool bNote = false;
                            foreach (TTProfComb ttpc in item.ATTProfComb)
                            {
                                string ufText = string.Empty;
                                string seriesCodes = string.Empty;
                                string serieCode = string.Empty;
                                if (ttpc.BStandardSerie)        //valore Uf di default per la trasmittanza termica
                                {
                                    // Uf is shown with two decimals and any comma changed to a
                                    // dot, so 1.4 prints as 1.40 even where the decimal separator
                                    // is a comma. Default values get a trailing asterisk.
                                    ufText = string.Format("{0}*", ttpc.Uf.ToString("N2").Replace(",", "."));     //valore Uf
                                    bNote = true;
                                }
                                else
                                    ufText = string.Format("{0}", ttpc.Uf.ToString("N2").Replace(",", "."));      //valore Uf

                                // Pairs each series with the code at the same index as
                                // series\code, separated by " - ", so two pairs give S1\C1 -
                                // S2\C2. ACode needs at least as many entries as ASerie.
                                for (int j = 0; j < ttpc.ASerie.Count(); j++)
                                {
                                    serieCode = string.Format("{0}\\{1}", ttpc.ASerie[j], ttpc.ACode[j]);
                                    seriesCodes += serieCode;                  //stringa serie+codice
                                    if (j < ttpc.ASerie.Count() - 1)
                                        seriesCodes += " - "; //separatore tra i vari codici e serie
                                }
                                //gest rifer lato scorrevole
                                if (ttpc.BinarioScorrevole > 0)     //1=rif interno, 2=rif intermedio, 3=rif esterno
                                {
                                    // Values 1, 2 and 3 append the translated internal,
                                    // intermediate or external reference in parentheses; any other
                                    // positive value appends nothing.
                                    switch (ttpc.BinarioScorrevole)
                                    {
                                        case 1:
                                            seriesCodes += "  (";
                                            seriesCodes += FppTranslator.FppTranslatorMsg.GetValue("RIF_SCORR_INTERNO", "");
                                            seriesCodes += ")";
                                            break;
                                        case 2:
                                            seriesCodes += "  (";
                                            seriesCodes += FppTranslator.FppTranslatorMsg.GetValue("RIF_SCORR_INTERMEDIO", "");
                                            seriesCodes += ")";
                                            break;
                                        case 3:
                                            seriesCodes += "  (";
                                            seriesCodes += FppTranslator.FppTranslatorMsg.GetValue("RIF_SCORR_ESTERNO", "");
                                            seriesCodes += ")";
                                            break;
                                    }
                                }

                                tbUF.Cells[i, 0].Text = ufText;       //Uf
                                tbUF.Cells[i, 1].Text = seriesCodes;      //serie = "RF331\QV002 - TF226\QV004 - RF331\QV002";
                                i++;
                            }
                            doc.Body.Children.Add(tbUF);
                            if (bNote)
                            {
                                RenderText rtUFValueNote = new RenderText();
                                rtUFValueNote.Style.FontSize = _printFontSize;
                                rtUFValueNote.Style.FontName = _printFontName;
                                rtUFValueNote.Text = FppTranslator.FppTranslatorMsg.GetValue("UF_RICAVA_DAL_VALORE_DI_DEFAUL_DI_TRASMI", "");
                                doc.Body.Children.Add(rtUFValueNote);
                            }
                        }   //fine if (item.ATTProfComb.Count() > 0)
                    }   //fine if (!bGR)
                    if (pageBreak)
                        stampaSaltoPagina(doc);
                }   //fine foreach
            }
            catch (Exception x)
            {
                // After logging, the caller receives a new exception that carries only the
                // prefixed message text.
                LogManager.WriteLogException("RenderJobTT.cs - RenderJobTT " + x.Message);
                throw new Exception("RenderJobTT.cs - RenderJobTT " + x.Message);
            }

        }
        #endregion
    }
}
