/*
 * Base for renderers that build C1 preview print documents from order data loaded from the
 * database. The constructor stores the target document and parameters, resets the current job,
 * sets up the query handler with a connection string chosen by database type, and then builds
 * _DBCommessa according to the report mode. The settings methods clear documents and reset page
 * counters, so they must run before any content is added. The Stampa methods each append a
 * RenderTable or a page break to a document body. SingleDocumentGenerate then generates a
 * document, writes a page message into its headers and reflows it, adding to _countPagesNum across
 * successive documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.FpPro.Dal_m;
using FppLogManager;
using FppUtilities;
using System.Data;
using FppTranslator;
using DorraLor.FpReport.Utilities;
using DorraLor.Core.FPPro;
using System.Globalization;

namespace DorraLor.FpReport
{
    /// <summary>
    /// Derives from RenderTable, but the members below build separate tables and add them to a
    /// document body rather than filling this instance.
    /// </summary>
    public class RendererBaseDB : RenderTable
    {
        #region Membri protetti

        /// <summary>
        /// Multi-document that DefaultSettings walks to set units on every contained print
        /// document.
        /// </summary>
        protected C1.C1Preview.C1MultiDocument _doc;
        protected FpReportParamObject _fpParams;
        /// <summary>
        /// Built in the constructor only for the DBCLIENTE and DBFORNITORE modes; for any other
        /// mode it stays null.
        /// </summary>
        public DBCommessa _DBCommessa;

        // pagina corrente se si stampa in modalità Multi report
        protected int _curRepPgNumber;
        /// <summary>
        /// Running total of pages generated so far. DefaultSettings sets it to zero and each
        /// SingleDocumentGenerate call adds that document's page count, so it is the page offset of
        /// the next document.
        /// </summary>
        protected int _countPagesNum;

        //altezza corrente primata di stampare
        protected int _currentPageBodyHeight;
        protected int _currentFirstPageBodyHeight;

        //altezza tabella minima al di sotto della quale non è più possibile stampare
        protected int _minBodyHeight;
        protected int _deltaBodyHeight;

        protected int _widthBodyPage;

        /// <summary>
        /// Size value passed as the final style argument of every RepStyle call in the supplier,
        /// order and detail tables below.
        /// </summary>
        protected int dd = 8;

        /// <summary>
        /// Font size of the body of the supplier order tables; the titles add to it.
        /// </summary>
        protected int mediumFontSize = 8;

        /// <summary>
        /// Font size of the title row of the order detail table.
        /// </summary>
        protected int RowRColor = 8;

        #endregion


        protected RendererBaseDB()
        {
        }

        /// <summary>
        /// Any exception raised here is rethrown as a plain Exception that carries only the
        /// original message, prefixed with "RendererBaseDB - ".
        /// </summary>
        protected RendererBaseDB(C1MultiDocument doc, FpReportParamObject fpParams = null, string LabelList = "")
        {

            try
            {
                _doc = doc;

                // A null parameter object is replaced by a default one, so later reads of
                // _fpParams never see null.
                if (fpParams == null)
                {
                    _fpParams = new FpReportParamObject();
                }
                else
                {
                    _fpParams = fpParams;
                }

                CurrentJob.ResetJob();

                // The default connection string is used unless the configured database type is
                // MySql, in which case the MySql entry replaces it.
                string connString = FPPDbConnIni.FPPro.ConnectionString;
                if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                    connString = FPPDbConnIni.FPProMySql.ConnectionString;

                LogManager.WriteLogDebug("RendererBase" + " - connString impostata");

                // The query handler is set up before either DBCommessa subclass is built below, so
                // those constructors run against an initialised handler.
                QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

                LogManager.WriteLogDebug("RendererBaseDB - DBCommessa");
                // Client offers need only the job name and the commessa version. Supplier orders
                // also take the order type as a short and the supplier order ids.
                switch (_fpParams.fpReportMode)
                {
                    case FpReportParamObject.FpReportMode.DBCLIENTE:
                        _DBCommessa = new DBOffertaCliente(CurrentJob.JobName, _fpParams.IdVersioneCommessa);
                        break;
                    case FpReportParamObject.FpReportMode.DBFORNITORE:
                        _DBCommessa = new DBOrdineFornitore(Convert.ToInt16(_fpParams.OrdineFornitoreType), CurrentJob.JobName, _fpParams.IdOrdiniFornitore);
                        break;
                }

                LogManager.WriteLogDebug("RendererBaseDB - Fine");
            }
            catch (Exception ex)
            {
                throw new Exception("RendererBaseDB - " + ex.Message);
            }

        }

        /// <summary>
        /// Resets the multi-document before rendering. Because _countPagesNum is zeroed here, page
        /// numbering in SingleDocumentGenerate restarts from the first document after each call.
        /// </summary>
        public void DefaultSettings()
        {

            try
            {

                // Impostazioni RenderDocument di default
                _doc.Clear();
                // Each item's document is cast to C1PrintDocument and set to millimetres, so sizes
                // such as the header heights checked in SingleDocumentGenerate are read in mm.
                foreach (C1MultiDocumentItem item in _doc.Items)
                {
                    C1PrintDocument prDoc = (C1.C1Preview.C1PrintDocument)item.GetDocument();
                    prDoc.DefaultUnit = UnitTypeEnum.Mm;
                    prDoc.ResolvedUnit = UnitTypeEnum.Mm;
                }

                _doc.UseGdiPlusTextRendering = true;

                _countPagesNum = 0;

            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown with the same prefixed message, so
                // callers still see the error.
                FppLogManager.LogManager.WriteLogException("RendererDB.cs - DefaultSettings " + ex.Message);
                throw new Exception("RendererDB.cs - DefaultSettings " + ex.Message);
            }

        }

        /// <summary>
        /// Clears the given document and sets millimetre units and GDI+ text rendering. Since Clear
        /// empties the document, call this before any Stampa method adds content, never after.
        /// </summary>
        public void DefaultSettingsSingle(C1PrintDocument prDoc, FpReportParamObject.FpReportMode fpParamsMode = FpReportParamObject.FpReportMode.STANDARD)
        {

            try
            {

                // Impostazioni RenderDocument di default
                prDoc.Clear();
                prDoc.DefaultUnit = UnitTypeEnum.Mm;
                prDoc.ResolvedUnit = UnitTypeEnum.Mm;
                prDoc.UseGdiPlusTextRendering = true;

                _curRepPgNumber = 0;
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("RendererDB.cs - DefaultSettingsSingle " + ex.Message);
                throw new Exception("RendererDB.cs - DefaultSettingsSingle " + ex.Message);
            }

        }

        /// <summary>
        /// Generate runs first so that Pages.Count is known when the message is built. The headers
        /// are changed afterwards, and Reflow lays the pages out again with the new text.
        /// </summary>
        protected void SingleDocumentGenerate(C1PrintDocument prDoc, String message)
        {

            try
            {
                prDoc.Generate();
                // Example: with message "Ordine", 3 pages counted before and 4 pages in this
                // document, the text becomes "Ordine ([PageNo - 3] " followed by the translated
                // "di" and then "4)". The bracketed part includes the earlier page total as an
                // offset to PageNo.
                message = message + " ([PageNo - " + _countPagesNum.ToString() + "] " + FppTranslatorMsg.GetValue("di") + " " + prDoc.Pages.Count.ToString() + ")";
                // The total is updated only after the message is built, so the offset above refers
                // to earlier documents only.
                _countPagesNum += prDoc.Pages.Count;

                // The first-page header and the regular header are handled the same way. Either
                // one is skipped when it is null, and each must be a RenderTable or the cast
                // fails.
                if (prDoc.PageLayouts.FirstPage.PageHeader != null)
                {
                    // The message goes into row index Rows.Count, one past the existing rows. When
                    // the header has a single row of at least 15 units, that height is split, for
                    // example 20 into 15 for row 0 and 5 for the new row.
                    int RowIndex = ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows.Count;
                    if (RowIndex == 1)
                    {
                        C1.C1Preview.Unit headerHeight = prDoc.PageLayouts.FirstPage.PageHeader.Height;
                        if ((double)headerHeight >= 15)
                        {
                            ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[0].Height = (double)headerHeight - 5;
                            ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[1].Height = 5;
                        }
                    }

                    ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[RowIndex, 0].Text = message;
                    ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[RowIndex, 0].SpanCols = ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cols.Count;
                    ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[RowIndex, 0].Style.FontBold = true;
                    ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[RowIndex, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                }

                if (prDoc.PageLayout.PageHeader != null)
                {
                    // Same steps as the first-page header above: split a single row of 15 or more
                    // units, then write the right-aligned bold message across all columns of the
                    // next row.
                    int RowIndex = ((RenderTable)prDoc.PageLayout.PageHeader).Rows.Count;
                    if (RowIndex == 1)
                    {
                        C1.C1Preview.Unit headerHeight = prDoc.PageLayout.PageHeader.Height;
                        if ((double)headerHeight >= 15)
                        {
                            ((RenderTable)prDoc.PageLayout.PageHeader).Rows[0].Height = (double)headerHeight - 5;
                            ((RenderTable)prDoc.PageLayout.PageHeader).Rows[1].Height = 5;
                        }
                    }

                    ((RenderTable)prDoc.PageLayout.PageHeader).Cells[RowIndex, 0].Text = message;
                    ((RenderTable)prDoc.PageLayout.PageHeader).Cells[RowIndex, 0].SpanCols = ((RenderTable)prDoc.PageLayout.PageHeader).Cols.Count;
                    ((RenderTable)prDoc.PageLayout.PageHeader).Cells[RowIndex, 0].Style.FontBold = true;
                    ((RenderTable)prDoc.PageLayout.PageHeader).Cells[RowIndex, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                }

                // Without this reflow the header text set after Generate would not appear in the
                // laid-out pages.
                prDoc.Reflow();
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("RendererDB.cs - SingleDocumentGenerate " + ex.Message);
                throw new Exception("RendererDB.cs - SingleDocumentGenerate " + ex.Message);
            }

        }

        //aggiunge salto pagina
        protected static void stampaSaltoPagina(C1.C1Preview.C1PrintDocument doc)
        {
            C1.C1Preview.RenderText t = new C1.C1Preview.RenderText();
            t.Text = "";
            t.BreakAfter = C1.C1Preview.BreakEnum.Page;
            doc.Body.Children.Add(t);
        }

        /// <summary>
        /// Fills six fixed keys with translated unit labels. Any MeasurementUnit value other than
        /// exactly "MM" selects the inch and feet labels. Dictionary.Add throws if a key is already
        /// present, so the dictionary passed in must not hold these keys.
        /// </summary>
        protected void GetTraduzioniSIorImperial(Dictionary<string, string> traduzioniSIorImperial)
        {
            if (FPProIni.General.MeasurementUnit != "MM")
            {
                traduzioniSIorImperial.Add("mmOrInch", FppTranslatorMsg.GetValue("inch"));
                traduzioniSIorImperial.Add("mtOrFeet", FppTranslatorMsg.GetValue("IDL_FT"));
                traduzioniSIorImperial.Add("AccMtOrFeet", FppTranslatorMsg.GetValue("ID_ACCESSORI_A_FEET"));
                traduzioniSIorImperial.Add("AccSquareMtOrFeet", FppTranslatorMsg.GetValue("ID_ACCESSORI_A_SQUARE_FEET"));
                traduzioniSIorImperial.Add("TipMtOrFeet", FppTranslatorMsg.GetValue("ID_TIPLIBERA_A_FEET"));
                traduzioniSIorImperial.Add("TipSquareMtOrFeet", FppTranslatorMsg.GetValue("ID_TIPLIBERA_A_SQUARE_FEET"));
            }
            else
            {
                traduzioniSIorImperial.Add("mmOrInch", FppTranslatorMsg.GetValue("mm"));
                traduzioniSIorImperial.Add("mtOrFeet", FppTranslatorMsg.GetValue("IDL_M"));
                traduzioniSIorImperial.Add("AccMtOrFeet", FppTranslatorMsg.GetValue("ID_ACCESSORI_A_METRO_LINEARE2"));
                traduzioniSIorImperial.Add("AccSquareMtOrFeet", FppTranslatorMsg.GetValue("ID_ACCESSORI_A_METRO_QUADRO2"));
                traduzioniSIorImperial.Add("TipMtOrFeet", FppTranslatorMsg.GetValue("ID_TIPLIBERA_A_METRO_LINEARE"));
                traduzioniSIorImperial.Add("TipSquareMtOrFeet", FppTranslatorMsg.GetValue("ID_TIPLIBERA_A_METRO_QUADRO"));
            }

        }

        /// <summary>
        /// Builds a two-column label and value table whose first column is 20% wide. It opens with
        /// a blank row, and a row is added only for each non-empty supplier field. The compared
        /// fields must not be null, because each is tested with Equals.
        /// </summary>
        protected void StampaDatiFornitore(C1.C1Preview.C1PrintDocument doc, Ordine itemOrdine)
        {
            int RowIndex = 0;

            C1.C1Preview.RenderTable tFornitoreOrdine = new C1.C1Preview.RenderTable();

            tFornitoreOrdine.Cols[0].Width = "20%";

            FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], " ", false, false, dd);
            RowIndex++;

            // A fornitoreid of -1 skips every supplier row, yet the table holding only the blank
            // first row is still added to the body.
            if (itemOrdine.fornitoreid != -1)
            {
                if (!itemOrdine.FornitoreOrdine.nome.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Spettle") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.nome, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }
                if (!itemOrdine.FornitoreOrdine.indirizzo.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("INDIRIZZO") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.GetIndirizzoFornitore(), false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }



                if (!itemOrdine.FornitoreOrdine.partiva.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("PIVA") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.partiva, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }

                if (!itemOrdine.FornitoreOrdine.e_mail.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("INDIRIZZO_MAIL") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.e_mail, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }

                string telFaxTitle = "";
                string telFaxValue = "";
                // Telephone and fax share one row. Both strings start empty, which is what
                // GetTelFaxFormattato expects, and an empty value means neither number is set.
                GetTelFaxFormattato(itemOrdine.FornitoreOrdine.tel, itemOrdine.FornitoreOrdine.fax, ref telFaxTitle, ref telFaxValue);

                if (!telFaxValue.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], telFaxTitle, false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], telFaxValue, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }

                if (!itemOrdine.FornitoreOrdine.bancaappoggio.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_BANCA_DAPPOGGIO") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.bancaappoggio, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }

                if (!itemOrdine.FornitoreOrdine.note.Equals(string.Empty))
                {
                    // Notes span both columns in a single cell, so they have no separate label
                    // cell.
                    tFornitoreOrdine.Cells[RowIndex, 0].SpanCols = 2;
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("FP_NOTE") + ": " + itemOrdine.FornitoreOrdine.note, false, false, dd);
                    RowIndex++;
                }

                if (!itemOrdine.FornitoreOrdine.riferimento.Equals(string.Empty))
                {
                    FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Attenzione_Sig") + ":", false, false, dd);
                    FppUtility.RepStyle.SetBoldCellStyle(tFornitoreOrdine.Cells[RowIndex, 1], itemOrdine.FornitoreOrdine.riferimento, false, AlignHorzEnum.Left, dd);
                    RowIndex++;
                }

                // The trailing blank row is written at the current index without advancing it,
                // since nothing follows.
                FppUtility.RepStyle.SetCellStyle(tFornitoreOrdine.Cells[RowIndex, 0], " ", false, false, dd);
            }

            doc.Body.Children.Add(tFornitoreOrdine);
        }

        /// <summary>
        /// Builds a three-column table at 20%, 40% and 40%. The left two columns hold order labels
        /// and values. The third column holds a nested address table in cell [0,2] that spans the
        /// rows of the left side.
        /// </summary>
        protected void StampaDatiOrdineConsegna(C1.C1Preview.C1PrintDocument doc, Ordine itemOrdine, bool isPrintValuta, string valutaCorrente)
        {
            int RowIndex = 0;

            C1.C1Preview.RenderTable tOrdineConsegna = new C1.C1Preview.RenderTable();
            tOrdineConsegna.Cols[0].Width = "20%";
            tOrdineConsegna.Cols[1].Width = "40%";
            tOrdineConsegna.Cols[2].Width = "40%";

            FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Numero_Ordine") + ":", false, AlignHorzEnum.Left, dd);
            string OrdNum;
            // An order type string, when present, replaces the numeric order id as the shown order
            // number.
            if (!itemOrdine.tipoord.Equals(string.Empty))
                OrdNum = itemOrdine.tipoord;
            else
                OrdNum = itemOrdine.idordine.ToString();
            FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], OrdNum, false, AlignHorzEnum.Left, dd);

            RowIndex++;

            if (!itemOrdine.pagamento.Equals(string.Empty))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Pagamento") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], itemOrdine.pagamento, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            // Dates are compared as invariant dd/MM/yyyy strings. A date that formats the same as
            // DateTime.MinValue, which is 01/01/0001, counts as unset and its row is omitted.
            string dataCompilazione = itemOrdine.datacompilazione.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            if (!dataCompilazione.Equals(DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_DATA_DI_COMPILAZIONE") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], dataCompilazione, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            string dataConsegna = itemOrdine.dataconsegna.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            if (!dataConsegna.Equals(DateTime.MinValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("DATA_DI_CONSEGNA") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], dataConsegna, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            // A job name of "-" is treated like a missing or empty one.
            if (itemOrdine.nomeCommessa != null && itemOrdine.nomeCommessa != "-" && !itemOrdine.nomeCommessa.Equals(string.Empty))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_COMMESSA") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], itemOrdine.nomeCommessa, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            if (!itemOrdine.descr.Equals(string.Empty))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_DESCRIZIONE") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], itemOrdine.descr, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }
            if (!itemOrdine.note.Equals(string.Empty))
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_NOTE") + ":", false, false, dd);
                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], itemOrdine.note, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            if (isPrintValuta)
            {
                FppUtility.RepStyle.SetCellStyle(tOrdineConsegna.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Valuta") + ":", false, false, dd);

                FppUtility.RepStyle.SetBoldCellStyle(tOrdineConsegna.Cells[RowIndex, 1], valutaCorrente, false, AlignHorzEnum.Left, dd);
                RowIndex++;
            }

            //imposto il dettaglio dell'indirizzo
            C1.C1Preview.RenderTable tAddress = new C1.C1Preview.RenderTable();
            tAddress.CellStyle.GridLines.All = LineDef.Default;

            // Keeps the number of rows the left side used, then reuses RowIndex for the address
            // table so the cell span can be computed from both.
            int IndirizzoRowIndex = RowIndex;
            RowIndex = 0;

            // When there is no recipient name, the first address line still goes to row 1 below,
            // because each later block increments RowIndex before writing, leaving row 0 empty.
            if (itemOrdine.RagSoc_Dest != null && !itemOrdine.RagSoc_Dest.Equals(string.Empty))
            {
                FppUtility.RepStyle.SetCellStyle(tAddress.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_Spedire"), false, false, dd);
                RowIndex++;
                FppUtility.RepStyle.SetBoldCellStyle(tAddress.Cells[RowIndex, 0], itemOrdine.RagSoc_Dest, false, AlignHorzEnum.Left, dd);
            }

            string Indirizzo = itemOrdine.GetIndirizzo(itemOrdine.Indirizzo_Dest, itemOrdine.CAP_Dest, itemOrdine.Citta_Dest, itemOrdine.Prov_Dest, itemOrdine.Stato_Dest);
            if (Indirizzo != null && !Indirizzo.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetBoldCellStyle(tAddress.Cells[RowIndex, 0], Indirizzo, false, AlignHorzEnum.Left, dd);

            }

            if (itemOrdine.PartIva_Dest != null && !itemOrdine.PartIva_Dest.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetBoldCellStyle(tAddress.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_PARTITAIVA") + ": " + itemOrdine.PartIva_Dest, false, AlignHorzEnum.Left, dd);
            }

            string telFaxTitleInd = "";
            string telFaxValueInd = "";
            GetTelFaxFormattato(itemOrdine.Tel_Dest, itemOrdine.Fax_Dest, ref telFaxTitleInd, ref telFaxValueInd);

            if (!telFaxValueInd.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetCellStyle(tAddress.Cells[RowIndex, 0], telFaxTitleInd + ": " + telFaxValueInd, false, false, dd);
            }

            if (!itemOrdine.E_Mail_Dest.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetCellStyle(tAddress.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("INDIRIZZO_MAIL") + ": " + itemOrdine.E_Mail_Dest, false, false, dd);
            }

            if (itemOrdine.Riferimento_Dest != null && !itemOrdine.Riferimento_Dest.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetCellStyle(tAddress.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_RIFERIMENTO") + ": " + itemOrdine.Riferimento_Dest, false, false, dd);
            }

            if (itemOrdine.Notes_Dest != null && !itemOrdine.Notes_Dest.Equals(string.Empty))
            {
                RowIndex++;
                FppUtility.RepStyle.SetCellStyle(tAddress.Cells[RowIndex, 0], FppTranslatorMsg.GetValue("ID_NOTE") + ": " + itemOrdine.Notes_Dest, false, false, dd);
            }

            // RowIndex becomes the address row count and the span is one more than the larger of
            // the address row count plus one and the left row count. Example: left rows 5 and last
            // address index 3 give RowIndex 4, max(5, 5) is 5, and the span is 6.
            tOrdineConsegna.Cells[0, 2].SpanRows = Math.Max((RowIndex = RowIndex + 1), IndirizzoRowIndex) + 1;
            tOrdineConsegna.Cells[0, 2].RenderObject = tAddress;

            doc.Body.Children.Add(tOrdineConsegna);
        }

        /// <summary>
        /// Builds the label and value in the ref strings, which callers pass empty. Whether the
        /// title is already non-empty decides between setting and appending. Example: telephone
        /// "123" and fax "456" give the two translated labels joined by " / " and the value "123 /
        /// 456". Both inputs must be non-null.
        /// </summary>
        protected void GetTelFaxFormattato(string tel, string fax, ref string telFaxTitle, ref string telFaxValue)
        {
            if (!tel.Equals(string.Empty))
            {
                telFaxTitle = FppTranslatorMsg.GetValue("ID_NUMEROTELEF");

                telFaxValue = tel;
            }

            if (!fax.Equals(string.Empty))
            {
                if (telFaxTitle.Equals(string.Empty))
                {
                    telFaxTitle = FppTranslatorMsg.GetValue("ID_NUMEROFAX");
                    telFaxValue = fax;
                }
                else
                {
                    telFaxTitle = telFaxTitle + " / " + FppTranslatorMsg.GetValue("ID_NUMEROFAX");
                    telFaxValue = telFaxValue + " / " + fax;
                }
            }
        }

        /// <summary>
        /// Both sizes above zero give "length x height". A length alone gives just the length. A
        /// length of zero or less gives an empty string even when the height is positive.
        /// </summary>
        protected string GetLxHFormattato(double lunghezza, double altezza)
        {
            string val = string.Empty;
            if (lunghezza > 0 && altezza > 0)
                val = MeasurementUnits.FormatDistance(lunghezza, true, false) + " x " + MeasurementUnits.FormatDistance(altezza);
            else if (lunghezza > 0)
                val = MeasurementUnits.FormatDistance(lunghezza);
            return val;
        }

        /// <summary>
        /// Works on a clone of the given title table, so the template stays unchanged for later
        /// calls. Each detail fills one row across ten fixed columns with a bottom grid line. An
        /// empty list still adds the clone to the body.
        /// </summary>
        protected void StampaItemDettaglio(C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable DettagliOrdineTitoli, List<Dettaglioordini> listaDettagliOrdine)
        {
            int RowIndex = 0;

            C1.C1Preview.RenderTable tRepDettaglioOrdine = (C1.C1Preview.RenderTable)DettagliOrdineTitoli.Clone();

            foreach (Dettaglioordini itemOrdine in listaDettagliOrdine)
            {

                string LxH = GetLxHFormattato(itemOrdine.l, itemOrdine.h);

                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 0], itemOrdine.marca, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 1], itemOrdine.serie, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 2], itemOrdine.codice, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 3], itemOrdine.CodMag_Stampa, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 4], LxH, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 5], itemOrdine.trattsupext, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 6], itemOrdine.trattsupint, false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 7], itemOrdine.qtaordinata.ToString(), false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                // Column 8 holds the quantity still to deliver, ordered minus delivered. For
                // example, 10 ordered and 4 delivered gives 6, placed between the ordered and
                // delivered columns.
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 8], (itemOrdine.qtaordinata - itemOrdine.qtaconsegnata).ToString(), false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);
                FppUtility.RepStyle.SetCellStyle(tRepDettaglioOrdine.Cells[RowIndex, 9], itemOrdine.qtaconsegnata.ToString(), false, false, dd, AlignHorzEnum.Left, AlignVertEnum.Center, 1);

                tRepDettaglioOrdine.Rows[RowIndex].Style.GridLines.Bottom = LineDef.Default;

                RowIndex++;
            }

            doc.Body.Children.Add(tRepDettaglioOrdine);
        }

    }
}
