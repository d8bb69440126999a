/*
 * Builds a C1PrintDocument report for one DBCommessa. The constructor first draws the template
 * pages. It then appends, in this order: a header table, one bordered table per VociCommessa and
 * per PreventivoPrezziTipLibera entry, a summary table built from RiepilogoVociCommessa, a totals
 * table and, when present, a closing text. Every amount is multiplied by the shared factor
 * _lnCambio, rounded with _lnRound (both set up in the constructor before any table is built) and,
 * in most cells, formatted with _numbInfo. RenderSpeseVarie serves both the per-item tables and
 * the summary table, and advances the caller's row counter through a ref parameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

using C1.C1Preview;
using C1.C1Report;

using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Utilities;

using FppGenericObjects;
using FppUtilities;
using FppTranslator;
using FppLogManager;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The whole report is produced as a side effect of the four-argument constructor; nothing
    /// needs to be called after it. The parameterless constructor sets none of the fields the
    /// rendering relies on.
    /// </summary>
    public class RenderDBConfermaOffertaCliente : RendererBaseDB
    {
        /// <summary>
        /// Multiplier applied to every amount before it is rounded or printed. It stays 1 unless
        /// the constructor finds that the selected Valuta is not valutaBase.
        /// </summary>
        private decimal _lnCambio = 1;
        private int _printFontSize = 8;
        /// <summary>
        /// Decimal places for every Math.Round in the class. The constructor sets it to 3 before
        /// computing _lnCambio, because that computation is rounded with it as well.
        /// </summary>
        private int _lnRound;
        /// <summary>
        /// Built in the constructor from the selected Valuta's sepdec and sepmigl and used with the
        /// "N" format. A new NumberFormatInfo keeps two decimal digits, so with sepdec "," and
        /// sepmigl "." the value 1234.567 prints as 1.234,57.
        /// </summary>
        private System.Globalization.NumberFormatInfo _numbInfo;

        public RenderDBConfermaOffertaCliente() { }

        /// <summary>
        /// Each table is appended to doc.Body.Children as soon as it is built, so the order of the
        /// steps below is the order of the printed document. The constructor also writes
        /// DBCommessa.valutaCorrente from the combo box selection, and the totals code may later
        /// modify that same object.
        /// </summary>
        public RenderDBConfermaOffertaCliente(C1.C1Preview.C1PrintDocument doc, FpReportParamObject fprpo, MainMenuDBCliente mainMenuExp, DBCommessa DBCommessa)
        {
            // Disegna template 
            Template.Default(doc, fprpo.fpReportMode).RenderFirstPage();
            // Both template pages are drawn through Template.Default before any content is added
            // to the body.
            Template.Default(doc, fprpo.fpReportMode).RenderDefaultPage();

            // This must be assigned before the factor below is computed, because that factor is
            // rounded to this many places.
            _lnRound = 3;

            // The per-item tables receive this path. When it is null or empty, they put a blank
            // text in the picture cell instead of an image.
            String FullTempPathBitmap = DBCommessa.FullTempPathBitmap;
            String testoPrimaOss = string.Empty;
            String testoDopoOss = string.Empty;
            // The selected combo item becomes the Valuta object from which the factor, the
            // separators and the descriptions are taken for the rest of the report.
            DBCommessa.valutaCorrente = mainMenuExp.cmboxValutaDB.SelectedItem as Valuta;
            if (DBCommessa.valutaCorrente.pkidValuta != DBCommessa.valutaBase.pkidValuta)
            {
                // The factor is the reciprocal of valuta, rounded to 3 places. For example, valuta
                // 1.25 gives 0.8 and valuta 3.0 gives 0.333. When the selected Valuta has the base
                // pkidValuta, the factor stays 1.
                _lnCambio = Math.Round(Convert.ToDecimal(1 / DBCommessa.valutaCorrente.valuta), _lnRound);
            }

            // Only the two separators are overridden here. Digit count and grouping keep the
            // NumberFormatInfo defaults.
            _numbInfo =new NumberFormatInfo();
            _numbInfo.NumberDecimalSeparator = DBCommessa.valutaCorrente.sepdec;
            _numbInfo.NumberGroupSeparator = DBCommessa.valutaCorrente.sepmigl;

            // Tabella 1 - Intestazione 
            int rigaCorrente = 0;
            // rigaCorrente is the next free row. Each optional header line writes its label into
            // column 0 and its bold value into column 1, then advances the counter, so a skipped
            // line leaves no gap.
            RenderTable rndTableIntestazione = new RenderTable();
            // Only column 0 is given an explicit width.
            rndTableIntestazione.Cols[0].Width = "20%";

            // A blank row opens the header. A second blank row closes the label block before the
            // optional intro text.
            FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], " ", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            rigaCorrente++;
            // printValuta controls both this row and the matching row at the top of the totals
            // table.
            if (DBCommessa.printValuta)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Valuta", "") + ":", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTableIntestazione.Cells[rigaCorrente, 1], DBCommessa.valutaCorrente.descr, false, AlignHorzEnum.Left, _printFontSize, 0.5);
                rigaCorrente++;
            }
            // The date is formatted with a fixed pattern and the invariant culture, so the text
            // does not depend on the machine's culture. It is computed before the check because
            // the validity test below compares against this string.
            string sDatCalcolo = DBCommessa.testataCommessa.dataDiCalcolo.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // DateTime.MinValue counts as no date, and in that case the row is skipped.
            if (!(DBCommessa.testataCommessa.dataDiCalcolo.Equals(DateTime.MinValue)))
            {
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_DATACALCOLO", "") + ":", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTableIntestazione.Cells[rigaCorrente, 1], sDatCalcolo, false, AlignHorzEnum.Left, _printFontSize, 0.5);
                rigaCorrente++;
            }
            string sDatValidita = DBCommessa.testataCommessa.dataValidita.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // The row is skipped only when the validity date is MinValue and its text equals the
            // calculation date's text, which happens only when both dates are MinValue. If only
            // the calculation date is set, the validity row still prints 01/01/0001.
            if (!(DBCommessa.testataCommessa.dataValidita.Equals(DateTime.MinValue)) ||
                   !(sDatValidita.Equals(sDatCalcolo)))
            {
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_DataValidita", "") + ":", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTableIntestazione.Cells[rigaCorrente, 1], sDatValidita, false, AlignHorzEnum.Left, _printFontSize, 0.5);
                rigaCorrente++;
            }
            // A numeroversione of -1 suppresses the row.
            if (DBCommessa.testataCommessa.numeroversione != -1)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_VERSIONE", "") + ":", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTableIntestazione.Cells[rigaCorrente, 1], DBCommessa.testataCommessa.numeroversione.ToString(), false, AlignHorzEnum.Left, _printFontSize, 0.5);
                rigaCorrente++;
            }
            FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], " ", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            rigaCorrente++;

            // The intro and closing texts depend on DocumentoClientType. ConfermaOrdine reads the
            // testo of objects looked up by nomecommessa alone. Preventivo also passes
            // numeroversione and takes the returned strings directly. Any other type leaves both
            // texts empty, so neither is printed.
            if (fprpo.DocumentoClientType == FpReportParamObject.DocClientType.ConfermaOrdine)
            {
                testoPrimaOss = QueryHandler.getIntroFromNomeCommessaOrdine(DBCommessa.testataCommessa.nomecommessa).testo;
                testoDopoOss = QueryHandler.getConclFromNomeCommessaOrdine(DBCommessa.testataCommessa.nomecommessa).testo;
            }
            else
                if (fprpo.DocumentoClientType == FpReportParamObject.DocClientType.Preventivo)
                {
                    testoPrimaOss = QueryHandler.getIntroFromCommesse(DBCommessa.testataCommessa.nomecommessa, DBCommessa.testataCommessa.numeroversione);
                    testoDopoOss = QueryHandler.getConclFromCommesse(DBCommessa.testataCommessa.nomecommessa, DBCommessa.testataCommessa.numeroversione);
                }

            // Intro text, when present, spans both columns and is followed by a blank row. An
            // empty text adds nothing.
            if (!(testoPrimaOss.Equals(string.Empty)))
            {
                rndTableIntestazione.Cells[rigaCorrente, 0].SpanCols = 2;
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], testoPrimaOss, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetCellStyle(rndTableIntestazione.Cells[rigaCorrente, 0], " ", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }
            // The header table is complete at this point and goes into the body before the column
            // header and the entry tables.
            doc.Body.Children.Add(rndTableIntestazione);

            // Tabella 2 - Corpo (ripetuto per ogni record del datasource) 
            RenderTable rndTableCfgLabel = new RenderTable();
            // These four widths are shared by the column header and every per-entry table, all of
            // which are clones of this layout. The columns follow the header keys ID_Descrizione,
            // ID_Prezzo_Unitario, ID_Quantita and ID_Prezzo_Complessivo.
            rndTableCfgLabel.Cols[0].Width = "60%";
            rndTableCfgLabel.Cols[1].Width = "15%";
            rndTableCfgLabel.Cols[2].Width = "10%";
            rndTableCfgLabel.Cols[3].Width = "15%";
            
            // Tabella 2a - Intestazione corpo 
            RenderHeader(doc, (RenderTable)rndTableCfgLabel.Clone());
            
            // Numbering runs on from the VociCommessa entries into the PreventivoPrezziTipLibera
            // entries. With 3 items, the first free entry is labelled 04.
            int countItem = 1;
            RenderTable rndTableLabel;
            
            // Each entry gets its own cloned table with grey 0.5pt grid lines, followed by a
            // one-space RenderText used as a spacer before the next entry.
            foreach (VociCommessa item in DBCommessa.InfoVociCommessa)
            {
                // countItem supplies the two-digit prefix of this entry's title.
                rndTableLabel = RenderSingleLabelItem(rndTableCfgLabel, item, FullTempPathBitmap, countItem);
                rndTableLabel.Style.GridLines.All = new LineDef("0.5pt", Color.Gray);
                countItem++;
                doc.Body.Children.Add(rndTableLabel);
                doc.Body.Children.Add(new RenderText(" "));
            }
            // The free entries use the same layout, border and spacer as the items above, but get
            // their table from RenderSingleLabelTipLib.
            foreach (PreventivoPrezziTipLibera ptl in DBCommessa.preventivoPrezziTipLibera)
            {
                rndTableLabel = RenderSingleLabelTipLib(rndTableCfgLabel, ptl, countItem);
                rndTableLabel.Style.GridLines.All = new LineDef("0.5pt", Color.Gray);
                countItem++;
                doc.Body.Children.Add(rndTableLabel);
                doc.Body.Children.Add(new RenderText(" "));
            }

            // Tabella 5 - Riepilogo spese commessa 
            rigaCorrente = 0;
            // The summary table gets no explicit column widths.
            RenderTable rndTableRiepilogo = new RenderTable();

            // The summary reuses the per-item expense renderer, starting at row 0, with
            // RiepilogoVociCommessa passed as the VociCommessa whose included and excluded
            // SpeseVarie are listed.
            RenderSpeseVarie(rndTableRiepilogo, ref rigaCorrente, DBCommessa.RiepilogoVociCommessa);
            doc.Body.Children.Add(rndTableRiepilogo);

            // Tabella 6 - Valori totali
            RenderTableValoriTotali(doc, DBCommessa);

            // The closing text goes in its own table after the totals and is added only when
            // non-empty.
            if (!(testoDopoOss.Equals(string.Empty)))
            {
                RenderTable rndTableTestoFinale = new RenderTable();
                rigaCorrente = 0;
                // The span mirrors the intro text cell in the header table.
                rndTableTestoFinale.Cells[rigaCorrente, 0].SpanCols = 2;
                FppUtility.RepStyle.SetCellStyle(rndTableTestoFinale.Cells[rigaCorrente, 0], testoDopoOss, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                doc.Body.Children.Add(rndTableTestoFinale);
            }
        }

        /// <summary>
        /// Fills row 0 of the table passed in with the four translated labels in bold and appends
        /// it to the body immediately, so the labels sit directly above the first entry table.
        /// </summary>
        private void RenderHeader(C1.C1Preview.C1PrintDocument doc, RenderTable rndTableHeader)
        {
            FppUtility.RepStyle.SetBoldCellStyle(rndTableHeader.Cells[0, 0],
                                                FppTranslatorMsg.GetValue("ID_Descrizione", ""), false, AlignHorzEnum.Left, _printFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTableHeader.Cells[0, 1],
                                                FppTranslatorMsg.GetValue("ID_Prezzo_Unitario", ""), false, AlignHorzEnum.Left, _printFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTableHeader.Cells[0, 2],
                                                FppTranslatorMsg.GetValue("ID_Quantita", ""), false, AlignHorzEnum.Left, _printFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTableHeader.Cells[0, 3],
                                                FppTranslatorMsg.GetValue("ID_Prezzo_Complessivo", ""), false, AlignHorzEnum.Left, _printFontSize, 0.5);
            doc.Body.Children.Add(rndTableHeader);
        }

        /// <summary>
        /// Builds one item's table from a clone of the shared layout. Cell [0,0] nests a two-column
        /// sub-table: a numbered title across both columns, then the picture in column 0 with a
        /// detail list in column 1, then notes across both columns. Cells [0,1] to [0,3] hold the
        /// unit price, quantity and total. When showmqoffer is set, row 1 adds the per-area price.
        /// Any exception is rethrown as a new Exception whose message is prefixed text plus the
        /// original message.
        /// </summary>
        private RenderTable RenderSingleLabelItem(RenderTable rndTableCfgLabel, VociCommessa item, String FullTempPathBitmap, int countItem)
        {
            RenderTable rndTableLabel = (RenderTable)rndTableCfgLabel.Clone();
            try
            {
                int rigaCorrente = 0;
                // SubTabella 1: riga 1 etichetta , riga 2 parte fissa , riga3 parte variabile
                RenderTable rndSubTableLabel = new RenderTable();
                rndSubTableLabel.Cols[0].Width = "35%";
                rndSubTableLabel.Cols[1].Width = "65%";

                rndSubTableLabel.Cells[rigaCorrente, 0].SpanCols = 2;
                if (!(item.itemDescriptionNoDim.Equals(string.Empty)))
                {
                    // countItem is padded to two digits, so 7 prints as "07". Values of 100 or
                    // more print all their digits.
                    FppUtility.RepStyle.SetBoldCellStyle(rndSubTableLabel.Cells[rigaCorrente, 0], countItem.ToString("00") + " " +
                                                                                                    item.itemDescriptionNoDim,
                                                                                        false, AlignHorzEnum.Left, _printFontSize, 0.5);
                }
                else
                {
                    rndSubTableLabel.Cells[rigaCorrente, 0].Text = " ";
                }
                rigaCorrente++;
                // The picture is requested only when the path is non-empty and the directory
                // exists. For a non-empty path to a missing directory, the cell is left untouched
                // instead of being set to a blank.
                if (!string.IsNullOrEmpty(FullTempPathBitmap))
                {
                    if (Directory.Exists(FullTempPathBitmap))
                    {
                        rndSubTableLabel.Cells[rigaCorrente, 0].Image = item.GetBitmap(FullTempPathBitmap, false);
                    }
                }
                else
                {
                    rndSubTableLabel.Cells[rigaCorrente, 0].Text = " ";
                }
                rigaCorrente++;

                rndSubTableLabel.Cells[rigaCorrente, 0].SpanCols = 2;
                // An empty note still produces a blank row, so the sub-table always has its three
                // rows.
                if (!(item.note.Equals(string.Empty)))
                {
                    FppUtility.RepStyle.SetCellStyle(rndSubTableLabel.Cells[rigaCorrente, 0],
                                                            FppTranslatorMsg.GetValue("NOTE_2", "") + ": " + item.note, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                }
                else
                {
                    rndSubTableLabel.Cells[rigaCorrente, 0].Text = " ";
                }
                rigaCorrente++;

                RenderTable rndSubTableCfg = new RenderTable();
                // This second sub-table holds the detail lines, and rigaCorrente restarts at 0 for
                // it. Each line is added only when its source value is present, so the rows pack
                // without gaps.
                rigaCorrente = 0;
                string sRenderText;
                if (!(item.label.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tipo", "") + ": " + item.label;
                    FppUtility.RepStyle.SetCellStyle(
                    rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                // Both dimensions must be non-zero. Each is formatted by
                // MeasurementUnits.FormatDistance, and the two share one line separated by a tab.
                if ((item.lVoce != 0) && (item.hVoce != 0))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Larghezza", "") + ": " +
                                                                        MeasurementUnits.FormatDistance(item.lVoce, true, true, -1, -1, false, false) + "\t" +
                                                                        FppTranslatorMsg.GetValue("ID_Altezza", "") + ": " +
                                                                        MeasurementUnits.FormatDistance(item.hVoce, true, true, -1, -1, false, false);
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(item.serieprofili.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Profili", "") + ": " + item.serieprofili;
                    FppUtility.RepStyle.SetCellStyle(
                    rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                // The three treatment checks split on whether trattsupext equals trattsupint.
                // Equal non-blank values produce one ID_Tratt line. Different values produce
                // separate exterior and interior lines, each only when that value is neither empty
                // nor a single space. For example, ext "A" with int "A" gives one line, while ext
                // "A" with int " " gives only the ID_Tratt_Sup_Esterno line.
                if (!(item.trattsupext.Equals(string.Empty)) &&
                     !(item.trattsupext.Equals(" ")) && (item.trattsupext.Equals(item.trattsupint)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tratt", "") + ": " + item.trattsupext;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(item.trattsupext.Equals(string.Empty)) &&
                     !(item.trattsupext.Equals(" ")) && !(item.trattsupext.Equals(item.trattsupint)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tratt_Sup_Esterno", "") + ": " + item.trattsupext;
                    FppUtility.RepStyle.SetCellStyle(
                    rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(item.trattsupint.Equals(string.Empty)) &&
                     !(item.trattsupint.Equals(" ")) && !(item.trattsupint.Equals(item.trattsupext)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tratt_Sup_Interno", "") + ": " + item.trattsupint;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(item.seriepannelli.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Pannelli", "") + ": " + item.seriepannelli;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(item.serievetri.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Vetri", "") + ": " + item.serievetri;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                // A single space counts as empty here, as it does for the treatment values above.
                if (!(item.trattsupaccessori.Equals(string.Empty)) && !(item.trattsupaccessori.Equals(" ")))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tratt_Accessori", "") + ": " + item.trattsupaccessori;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }


                if (item.SpeseLavorazioneVoceTotal != 0)
                {
                    // The cost is printed only when non-zero, after conversion and rounding to 3
                    // places. It is concatenated into the string, so it uses the current culture's
                    // formatting rather than _numbInfo.
                    sRenderText = FppTranslatorMsg.GetValue("COSTO", "") + " " + FppTranslatorMsg.GetValue("LAVORAZIONE", "") + ": " + Math.Round(item.SpeseLavorazioneVoceTotal * _lnCambio, _lnRound);
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }

                // Included and excluded SpeseVarie lines follow the details, continuing from the
                // current row through the ref counter.
                RenderSpeseVarie(rndSubTableCfg, ref rigaCorrente, item);

                // The detail list is placed at fixed index [1,1], beside the picture, however many
                // rows it holds.
                rndSubTableLabel.Cells[1, 1].RenderObject = rndSubTableCfg;
                rndTableLabel.Cells[0, 0].RenderObject = rndSubTableLabel;

                // The unit price is ImponibileImposto divided by numerostrutture, or 0 when there
                // are no structures, then converted and rounded. For example, 1500 over 3 with
                // factor 1 prints 500.00.
                FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[0, 1], Math.Round((item.numerostrutture != 0 ? item.ImponibileImposto / item.numerostrutture : 0) * _lnCambio, _lnRound).ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[0, 2], item.numerostrutture.ToString(), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[0, 3], Math.Round(item.ImponibileImposto * _lnCambio, _lnRound).ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);

                // When set, a second row is added to the entry table with a label, the per-area
                // price and the total area, in columns 0 to 2.
                if (item.showmqoffer)
                {
                    decimal PrezzoAMQ = 0;
                    double TotalmQ = 0;
                    // The area is turned into text by MeasurementUnits.FormatArea and parsed back
                    // with Convert.ToDecimal, so the parse uses the current culture.
                    decimal DecimalArea = Convert.ToDecimal(MeasurementUnits.FormatArea(item.area, false, 2, 3));

                    // There are three cases. When both the count and the area are non-zero, the
                    // price is converted Imponibile ÷ (area × count) and the total is count ×
                    // area. For example, Imponibile 1200, area 2 and 3 structures give 200 over a
                    // total of 6. When the area is zero, the price is the whole converted
                    // Imponibile and the total is 1. When the count is zero and the area is not,
                    // both stay 0. This uses Imponibile, not the ImponibileImposto used above.
                    if (((item.numerostrutture != 0) && (item.area != 0)))
                    {
                        PrezzoAMQ = Math.Round((item.Imponibile * _lnCambio) / (DecimalArea * item.numerostrutture), _lnRound);
                        TotalmQ = (item.numerostrutture * Convert.ToDouble(DecimalArea));
                    }
                    else
                        if (item.area == 0)
                        {
                            PrezzoAMQ = Math.Round((item.Imponibile * _lnCambio), _lnRound);
                            TotalmQ = 1;
                        }

                    sRenderText = FppTranslatorMsg.GetValue("ID_PREZZO", "") +
                                              " " + MeasurementUnits.AreaUnitString +
                                              " / " + FppTranslatorMsg.GetValue("ID_TOTALE", "") +
                                              " " + MeasurementUnits.AreaUnitString;
                    FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[1, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[1, 1], PrezzoAMQ.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    // TotalmQ is a double printed with plain ToString, not with _numbInfo.
                    FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[1, 2], TotalmQ.ToString(), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                }
            }
            catch (Exception e)
            {
                throw new Exception("(RenderConfermaOffertaDB.cs) RenderSingleLabel - EXCEPTION: " + e.Message);
            }

            return rndTableLabel;
        }
        
        /// <summary>
        /// Mirrors RenderSingleLabelItem for a PreventivoPrezziTipLibera. The prices come from
        /// costonetto and qta, and the optional picture is loaded from a file under StylePicsPath.
        /// No notes row, per-area row or SpeseVarie lines are added, and exceptions are rethrown
        /// the same way.
        /// </summary>
        private RenderTable RenderSingleLabelTipLib(RenderTable rndTableCfgLabel, PreventivoPrezziTipLibera itemTipLib, int indexItemTipLib)
        {
            RenderTable rndTableLabel = (RenderTable)rndTableCfgLabel.Clone();
            try
            {
                int rigaCorrente = 0;
                // SubTabella 1: riga 1 etichetta , riga 2 parte fissa , riga3 parte variabile
                RenderTable rndSubTableLabel = new RenderTable();
                rndSubTableLabel.Cols[0].Width = "35%";
                rndSubTableLabel.Cols[1].Width = "65%";

                rndSubTableLabel.Cells[rigaCorrente, 0].SpanCols = 2;
                if (!(itemTipLib.descr.Equals(string.Empty)))
                {
                    FppUtility.RepStyle.SetBoldCellStyle(rndSubTableLabel.Cells[rigaCorrente, 0], indexItemTipLib.ToString("00") + " " + itemTipLib.descr,
                                                                                        false, AlignHorzEnum.Left, _printFontSize, 0.5);
                }
                else
                {
                    rndSubTableLabel.Cells[rigaCorrente, 0].Text = " ";
                }


                // rigaCorrente is still 0 here, so the prices land in row 0 of the outer table.
                // The unit price is costonetto ÷ qta, or 0 when qta is 0, so costonetto 300 with
                // qta 4 prints 75.00.
                FppUtility.RepStyle.SetCellStyle(
                     rndTableLabel.Cells[rigaCorrente, 1], Math.Round((itemTipLib.qta != 0 ? itemTipLib.costonetto / Convert.ToDecimal(itemTipLib.qta) : 0) * _lnCambio, _lnRound).ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[rigaCorrente, 2], itemTipLib.qta.ToString(), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                        rndTableLabel.Cells[rigaCorrente, 3], Math.Round(itemTipLib.costonetto * _lnCambio, _lnRound).ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);


                rigaCorrente++;

                string sRenderText;
                // Pictures are read only when Estimate.ShowPics is set. The file path is
                // StylePicsPath, marca, serie and fileNameImg joined in that order.
                if (DorraLor.Core.FPPro.FPDbIni.Estimate.ShowPics)
                {
                    string fileToOpen = Path.Combine(DorraLor.Core.FPPro.FPDbIni.General.StylePicsPath, itemTipLib.marca, itemTipLib.serie, itemTipLib.fileNameImg);
                    if (!string.IsNullOrEmpty(fileToOpen) && File.Exists(fileToOpen))
                    {
                        Bitmap bitmap_temp;
                        // The file image is copied into a new Bitmap and the file-backed Image is
                        // disposed, so the report does not keep the file open.
                        using (Image image_temp = Image.FromFile(fileToOpen))
                            bitmap_temp = new Bitmap(image_temp);
                        rndSubTableLabel.Cells[rigaCorrente, 0].CellStyle.Padding.All = 3;
                        rndSubTableLabel.Cells[rigaCorrente, 0].Image = bitmap_temp;
                    }
                    // The row index advances whether or not the file was found.
                    rigaCorrente++;
                }

                RenderTable rndSubTableCfg = new RenderTable();
                rigaCorrente = 0;
                
                // Unlike the VociCommessa path, l and h are printed with plain ToString, without
                // MeasurementUnits formatting.
                if ((itemTipLib.l != 0) && (itemTipLib.h != 0))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Larghezza", "") + ": " +
                                                                        itemTipLib.l.ToString() + "\t" +
                                                                        FppTranslatorMsg.GetValue("ID_Altezza", "") + ": " +
                                                                        itemTipLib.h.ToString();
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(itemTipLib.marca.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_MARCA", "") + ": " + itemTipLib.marca;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(itemTipLib.serie.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_SERIE", "") + ": " + itemTipLib.serie;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(itemTipLib.codice.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_CODICE", "") + ": " + itemTipLib.codice;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                if (!(itemTipLib.trattsup.Equals(string.Empty)))
                {
                    sRenderText = FppTranslatorMsg.GetValue("ID_Tratt_Sup_Esterno", "") + ": " + itemTipLib.trattsup;
                    FppUtility.RepStyle.SetCellStyle(
                        rndSubTableCfg.Cells[rigaCorrente, 0], sRenderText, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                }
                // As in the item method, the detail list goes to fixed cell [1,1], whatever rows
                // the picture step used.
                rndSubTableLabel.Cells[1, 1].RenderObject = rndSubTableCfg;
                rndTableLabel.Cells[0, 0].RenderObject = rndSubTableLabel;
            }
            catch (Exception e)
            {
                throw new Exception("(RenderConfermaOffertaDB.cs) RenderSingleLabel - EXCEPTION: " + e.Message);
            }

            return rndTableLabel;
        }

        /// <summary>
        /// Computes the totals from RiepilogoVociCommessa, each converted by the factor and rounded
        /// to 3 places, and appends a three-column table. Column 1 holds the labels and column 2
        /// the right-aligned values, while column 0 receives no cells.
        /// </summary>
        private void RenderTableValoriTotali(C1.C1Preview.C1PrintDocument doc, DBCommessa DBCommessa)
        {
            RenderTable rndTableTotali = new RenderTable();
            rndTableTotali.Cols[0].Width = "45%";
            rndTableTotali.Cols[1].Width = "35%";
            rndTableTotali.Cols[2].Width = "20%";

            // bru is the converted ImponibileImposto and net subtracts sconto before converting.
            // tot comes straight from ImponibileIvato, not from net plus tax.
            decimal bru = Math.Round(DBCommessa.RiepilogoVociCommessa.ImponibileImposto * _lnCambio, _lnRound);
            decimal scont = Math.Round(DBCommessa.RiepilogoVociCommessa.sconto * _lnCambio, _lnRound);
            decimal net = Math.Round((DBCommessa.RiepilogoVociCommessa.ImponibileImposto - DBCommessa.RiepilogoVociCommessa.sconto) * _lnCambio, _lnRound);
            decimal tot = Math.Round(DBCommessa.RiepilogoVociCommessa.ImponibileIvato * _lnCambio, _lnRound);
            // iva is a fraction applied to the discounted net. For example, (1000 − 100) × 0.22 = 198,
            // and the label below prints it as "22%" through iva × 100.
            decimal tax = Math.Round((DBCommessa.RiepilogoVociCommessa.ImponibileImposto - DBCommessa.RiepilogoVociCommessa.sconto) * DBCommessa.RiepilogoVociCommessa.iva * _lnCambio, _lnRound);

            // A zero euro2val is replaced by 1 on the shared valutaCorrente object itself. The
            // divisions below therefore never divide by zero, and the change remains on DBCommessa
            // after the report.
            if (DBCommessa.valutaCorrente.euro2val == 0)
            {
                DBCommessa.valutaCorrente.euro2val = 1;
            }

            // The euro amounts divide the already converted values by euro2val. For example, tot
            // 500 with euro2val 2 gives 250.
            decimal totale_euro = Math.Round(tot / Convert.ToDecimal(DBCommessa.valutaCorrente.euro2val), _lnRound);
            decimal netto_euro = Math.Round(net / Convert.ToDecimal(DBCommessa.valutaCorrente.euro2val), _lnRound);


            int rigaCorrente = 0;
            if (DBCommessa.printValuta)
            {
                string sValutaCambio = String.Format("({0} {1})", (FppTranslatorMsg.GetValue("ID_Valuta", "") + ":"), DBCommessa.valutaCorrente.descr);
                FppUtility.RepStyle.SetBoldCellStyle(rndTableTotali.Cells[rigaCorrente, 1], sValutaCambio, false, AlignHorzEnum.Left, _printFontSize, 0.5);
                rigaCorrente++;

            }
            // The full breakdown is shown only when there is at least one VociCommessa and the
            // last one has hideivaoffer false and a non-zero iva. Otherwise only the net and,
            // optionally, the euro net are shown. The rate printed in the tax label comes from
            // RiepilogoVociCommessa.iva, not from that last entry.
            if (
                (DBCommessa.InfoVociCommessa != null) &&
                (DBCommessa.InfoVociCommessa.Count > 0) &&
                (!DBCommessa.InfoVociCommessa.LastOrDefault().hideivaoffer) &&
                (DBCommessa.InfoVociCommessa.LastOrDefault().iva != 0)
               )
            {

                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Imponibile", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 2], bru.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                // The discount and net lines appear only for a non-zero sconto. Without them, the
                // tax line follows the gross line directly.
                if (DBCommessa.RiepilogoVociCommessa.sconto != 0)
                {
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Sconto1", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 2], scont.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Imponibile_Netto", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 2], net.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                    rigaCorrente++;

                }
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_IVA", "") + " " + DBCommessa.RiepilogoVociCommessa.iva * 100 + "%", false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 2], tax.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                // The divider row takes its own row index, so the counter advances past it before
                // the total.
                stampaMezzaLineaDivisoria(rndTableTotali, rigaCorrente);
                rigaCorrente++;
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 2], tot.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                // The euro total needs EuroTot and a non-zero Totale. The value printed is
                // totale_euro, derived from tot.
                if ((DBCommessa.EuroTot) && (DBCommessa.RiepilogoVociCommessa.Totale != 0))
                {
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale_Euro", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 2], totale_euro.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                }
            }
            else
            {

                // Without the breakdown, the net line is the only amount, printed from the same
                // net value computed above.
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Imponibile_Netto", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(
                                    rndTableTotali.Cells[rigaCorrente, 2], net.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                if ((DBCommessa.EuroTot) && (DBCommessa.RiepilogoVociCommessa.Totale != 0))
                {
                    // In this branch a divider appears only before the euro net line.
                    stampaMezzaLineaDivisoria(rndTableTotali, rigaCorrente);
                    rigaCorrente++;
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale_Euro", ""), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                    FppUtility.RepStyle.SetCellStyle(
                                        rndTableTotali.Cells[rigaCorrente, 2], netto_euro.ToString("N", _numbInfo), false, false, _printFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                }
            }
            doc.Body.Children.Add(rndTableTotali);
        }

        /// <summary>
        /// Writes into column 0 of tblDettaglio, starting at rigaCorrente: for the included set, a
        /// total line and then one indented line per SpeseVarie; then the same for the excluded
        /// set. A set with no entries adds nothing. The ref counter ends at the first free row for
        /// the caller. Amounts are multiplied by the factor but not rounded, and string
        /// concatenation formats them with the current culture rather than _numbInfo.
        /// </summary>
        public void RenderSpeseVarie(RenderTable tblDettaglio, ref int rigaCorrente, VociCommessa item)
        {
            #region SPESE GENERALI E VARIE

            if (item.SpeseVarieVoceIncluse.Count() > 0)
            {
                FppUtility.RepStyle.SetCellStyle(
                                                    tblDettaglio.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Totale", "") + "(" + FppTranslatorMsg.GetValue("ID_Incluso", "") + ")" + item.SpeseVarieVoceTotalIncluse * _lnCambio, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }
            foreach (SpeseVarie sv in item.SpeseVarieVoceIncluse)
            {
                // Each line holds a two-space indent, descrspesa, the translated included tag, the
                // PosizCalc value and the converted prezzo.
                FppUtility.RepStyle.SetCellStyle(
                                                    tblDettaglio.Cells[rigaCorrente, 0], "  " +
                                                    sv.descrspesa + "(" + FppTranslatorMsg.GetValue("ID_Incluso", "") + ")" + 
                                                    " PosizCalc: "  + sv.PosizCalc + " " + sv.prezzo * _lnCambio, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }
            if (item.SpeseVarieVoceEscluse.Count() > 0)
            {
                FppUtility.RepStyle.SetCellStyle(
                                                    tblDettaglio.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Totale", "") + "(" + FppTranslatorMsg.GetValue("ID_Escluso", "") + ")" + item.SpeseVarieVoceTotalEscluse * _lnCambio, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }
            foreach (SpeseVarie sv in item.SpeseVarieVoceEscluse)
            {
                // The excluded lines follow the same pattern as the included ones, with the
                // ID_Escluso tag.
                FppUtility.RepStyle.SetCellStyle(
                                                    tblDettaglio.Cells[rigaCorrente, 0], "  " +
                                                    sv.descrspesa + "(" + FppTranslatorMsg.GetValue("ID_Escluso", "") + ")" +
                                                    " PosizCalc: " + sv.PosizCalc + " " + sv.prezzo * _lnCambio, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }

            #endregion
        }

        /// <summary>
        /// Turns row rigaCorrente into a separator by giving columns 1 and 2 a grey bottom border;
        /// column 0 gets none, so the line spans the labels and values only. The single space gives
        /// the row content. Callers must advance their own row counter afterwards, as both call
        /// sites do.
        /// </summary>
        private static void stampaMezzaLineaDivisoria(RenderTable rndTable, int rigaCorrente)
        {
            rndTable.Cells[rigaCorrente, 1].Text = " ";
            rndTable.Cells[rigaCorrente, 1].Style.Borders.Bottom = new LineDef("0.5pt", Color.Gray);
            rndTable.Cells[rigaCorrente, 2].Style.Borders.Bottom = new LineDef("0.5pt", Color.Gray);
        }
    }
}
