/*
 * Builds the summary version of the transmittance report into a C1PrintDocument, again all inside
 * the constructor. When the XML file exists it reads the header and items from it. It prints one
 * line with the total structure count and the average Uw, then appends for each item the same
 * image-and-labels table as the detailed report, always ending with the final title/value row. No
 * RTF templates or Uf tables are added, items are separated by a blank line instead of a page
 * break, and exceptions are logged and rethrown.
 */
using C1.C1Preview;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppLogManager;
using FppUtilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace DorraLor.FpReport.Reports
{
    internal class RenderResocontoTT : RenderBasePageTT
    {
        #region private
        string _fileLang = string.Empty;
        /// <summary>
        /// The font name stays empty unless the XML header supplies one; the size defaults to 8.
        /// </summary>
        string _printFontName = string.Empty;
        int _printFontSize = 8;
        #endregion

        #region constructor/destructor

        public RenderResocontoTT()
        {
        }

        public RenderResocontoTT(C1PrintDocument doc, FpReportParamObject fprpo, MainMenuTT mainMenuExp)
        {
            _fileLang = mainMenuExp.cmboxLanguageTT.SelectedValue.ToString();
            bool pageBreak = false;
            TTXmlRead readTT = new TTXmlRead();
            FpHeaderTT header = new FpHeaderTT();
            List<FPItemTT> items = new List<FPItemTT>();
            int conta = 0;
            bool bAllFileOk = SetTTFile(fprpo);

            try
            {
                // Only the XML file is needed here, because the summary uses no RTF template. If
                // it is missing, the item list stays empty and only the summary line is printed,
                // using the header's default values.
                if (File.Exists(this.XMLPath))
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

                RenderText rt = new RenderText();
                rt.Style.FontSize = _printFontSize;
                rt.Style.FontName = _printFontName;
                // The summary line holds the translated piece-count label with
                // header.NumStruttureTotale, a tab, then Uw with the translated average label and
                // header.UwAverage.
                rt.Text = String.Format("\n {0} {1}\tUw {2} {3}",FppTranslator.FppTranslatorMsg.GetValue("NUMERO_PEZZI", ""),  header.NumStruttureTotale, FppTranslator.FppTranslatorMsg.GetValue("MEDIA", ":"), header.UwAverage);
                doc.Body.Children.Add(rt);

                int itemsTotalNum = items.Count();
                conta = 0;
                foreach (FPItemTT item in items)
                {
                    pageBreak = false;
                    int i = 0;
                    // Every item except the last gets the separator; with 2 items, only the first
                    // qualifies, because conta 0 is below 1.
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
                    // Only the out values are used. The final row below is added for every item,
                    // even when its title and value are empty.
                    readTT.valorizzaHeaderResocontoValoreFinale(item, out strValoreFinale, out strTitoloFinale, out bGR);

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
                    // Glass and panel rows are skipped for bGR items, so those tables have 9 rows
                    // and the others 11, all spanned by the image cell.
                    if (!bGR)
                    {
                        tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("VETRI_3", "");
                        tb.Cells[i, 2].Text = sSop;
                        i++;
                        tb.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2", "");
                        tb.Cells[i, 2].Text = sFp;
                        i++;
                    }
                    tb.Cells[i, 1].Text = strTitoloFinale;
                    tb.Cells[i, 2].Text = strValoreFinale;
                    i++;

                    tb.Cells[0, 0].SpanRows = i;
                    // GetBitmap returns a copy of the image, so the image file is released once it
                    // has been loaded.
                    tb.Cells[0, 0].Image = GetBitmap(item.imageItem);
                    doc.Body.Children.Add(tb);
                    // Only a blank line separates items, with none after the last, so the items
                    // follow each other without page breaks.
                    if (pageBreak)
                        stampaLineaVuota(doc);
                }   //fine foreach
            }
            catch (Exception x)
            {
                // The exception is logged, then rethrown as a new exception that carries only the
                // prefixed message text.
                LogManager.WriteLogException("RenderResocontoTT.cs - RenderResocontoTT " + x.Message);
                throw new Exception("RenderResocontoTT.cs - RenderResocontoTT " + x.Message);
            }
        }
        #endregion
    }
}
