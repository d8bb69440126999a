/*
 * Renders supplier purchase orders into a C1PrintDocument. The constructor writes the template
 * pages, then walks every order of the DBCommessa: supplier and delivery data first, then up to
 * ten item categories, each with a title, marca/serie headings and one small RenderTable per
 * detail row. For each category it sums list cost, discounted cost and absolute discount, and for
 * area-priced categories the printed area, then appends group totals and an order total. The
 * per-order flag llPrintCost decides whether price columns exist, so the setWidth, renderTitoli
 * and aggiungiDettaglio helpers must run after it is set. Amounts are formatted through _numbInfo.
 */
using System;
using System.Collections.Generic;
using C1.C1Preview;
using DorraLor.FpReport.Utilities;
using FppUtilities;
using C1.C1Report;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpPro.Dal_m;
using DorraLor.Core.FPPro;
using FppTranslator;
using System.Globalization;
using FppLogManager;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The mediumFontSize field and the stampaSaltoPagina and GetTraduzioniSIorImperial methods are
    /// not declared here, so they come from RendererBaseDB. All rendering happens inside the
    /// four-argument constructor, which appends objects to doc.Body one after another. The order of
    /// calls in it is therefore the printed order: moving a block also moves its output on the
    /// page.
    /// </summary>
    public class RenderDBOrdineFornitore : RendererBaseDB
    {
        /// <summary>
        /// Number of decimal places used to round unit costs and the recomputed order total. It
        /// stays 0 unless the constructor finds at least one order, and then it becomes 2. Example:
        /// Math.Round(12.345m, 2) gives 12.34, because Math.Round without a MidpointRounding
        /// argument rounds a midpoint to the even digit.
        /// </summary>
        private int _lnRound = 0;
        /// <summary>
        /// Multiplier applied to the recomputed order total. It is reset to 1 at the start of every
        /// order, so with the values assigned in this class the total is only rounded, never
        /// scaled. Example: 1000.004 × 1, rounded to 2 places, is 1000.00.
        /// </summary>
        private decimal _lnCambio = 1;
        /// <summary>
        /// Per-order switch for price columns, unit prices and totals. Every setWidth*,
        /// renderTitoli* and aggiungiDettaglio* method reads it. A table built or cloned while it
        /// held one value keeps that column layout even if the flag changes later, so it must hold
        /// the current order's value before that order's templates are created.
        /// </summary>
        private bool llPrintCost = false;

        /// <summary>
        /// Number format used by every "N" conversion in this class, with decimal and group
        /// separators taken from the base currency. A new NumberFormatInfo has two decimal digits
        /// by default, so with separators "," and "." the value 1234.5 prints as 1.234,50. It stays
        /// null when the order list is empty, because no amounts are printed then.
        /// </summary>
        private NumberFormatInfo _numbInfo;

        //per il mixer Imperial/Metriche
        private Dictionary<string, string> traduzioniSIorImperial = new Dictionary<string, string>();


        /// <summary>
        /// Parameterless constructor that renders nothing. Fields keep their initial values:
        /// llPrintCost is false, so any table helper called on such an instance builds the layout
        /// without price columns, and _numbInfo is null.
        /// </summary>
        public RenderDBOrdineFornitore() { }

        /// <summary>
        /// Renders the whole report during construction: template pages, then every order in
        /// ListaOrdini. The outer try/catch logs any exception with the file name prefixed to its
        /// message and then throws a new Exception with the same text. A failure in any order or
        /// row therefore stops the remaining output, and the caller receives only that message
        /// string.
        /// </summary>
        public RenderDBOrdineFornitore(C1PrintDocument doc, FpReportParamObject fprpo, MainMenuDBFornitore mainMenuExp, DBCommessa DBCommessa)
        {
            try
            {
                //creo la testata
                Template.Default(doc, fprpo.fpReportMode).RenderFirstPage();
                //creo le intestazioni
                Template.Default(doc, fprpo.fpReportMode).RenderDefaultPage();
                // With an empty ListaOrdini only the template's first page and default page are
                // written. No separators, rounding precision or metric/imperial captions are set
                // up in that case.
                if (DBCommessa.ListaOrdini.Count > 0)
                {

                    // Two decimals for rounded unit costs and the order total, set only once there
                    // is at least one order to print.
                    _lnRound = 2;

                    _numbInfo = new NumberFormatInfo();
                    // Both separators come from valutaBase, and the next statement also makes
                    // valutaBase the current currency. The currency description printed with each
                    // order and the number format therefore refer to the same currency.
                    _numbInfo.NumberDecimalSeparator = DBCommessa.valutaBase.sepdec;
                    _numbInfo.NumberGroupSeparator = DBCommessa.valutaBase.sepmigl;
                    //imposto la lingua ufficiale
                    DBCommessa.valutaCorrente = DBCommessa.valutaBase;

                    //per l'imperial
                    GetTraduzioniSIorImperial(traduzioniSIorImperial);


                    /*******************************************************CICLO SUGLI ORDINI***********************************************************/
                    Int32 lnCount = 0;
                    // Orders print in list order. The dictionary filled just above must contain
                    // the keys AccMtOrFeet, AccSquareMtOrFeet, TipMtOrFeet, TipSquareMtOrFeet and
                    // mmOrInch. The Dictionary indexer used below throws KeyNotFoundException for
                    // a missing key, which reaches the outer catch and ends the report.
                    foreach (Ordine o in DBCommessa.ListaOrdini)
                    {
                        // A page break separates orders. lnCount is 0 only for the first order, so
                        // two orders produce exactly one break, placed before the second.
                        if (lnCount != 0)
                            stampaSaltoPagina(doc);

                        // Reset for every order so the total computed at the end uses a neutral
                        // multiplier. Each order's supplier currency is also forced to the base
                        // currency before its supplier block is written.
                        this._lnCambio = 1;
                        o.ValutaOrdineFornitore = DBCommessa.valutaBase;
                        // Supplier data, then order and delivery data, are written before any item
                        // table. The currency description passed in is valutaCorrente's, which was
                        // set to the base currency before the loop.
                        StampaDatiFornitore(doc, o);

                        StampaDatiOrdineConsegna(doc, o, DBCommessa.printValuta, DBCommessa.valutaCorrente.descr);
                        // llPrintCost is decided here, before any table template below is built.
                        // An order flagged to hide prices never shows them; otherwise the global
                        // ShowOrderPrice setting decides. If this moved after the setWidth calls,
                        // this order's tables would get the previous order's column layout.
                        if (o.flagnascondiprezzo)
                            llPrintCost = false;
                        else
                            llPrintCost = FPDbIni.Order.ShowOrderPrice;
                        // Current marca and serie of the group being printed. A new heading is
                        // emitted whenever either value differs from the previous row of the same
                        // category.
                        string marcaCorrente, serieCorrente;
                        // Becomes true once any category of this order has printed. With
                        // PrintDivByType set, every later non-empty category then starts on a new
                        // page, while the first printed category never breaks.
                        bool isStampaHeaderTabella = false;

                        // Running sum of the discounted group totals (costoDettaglio) over all
                        // categories of this order. It feeds the recomputed order total after the
                        // last category.
                        decimal costoOrdineNoSconti = 0;

                        #region COSTANTI TABELLE
                        //costanti tabelle
                        int nRigaCorrente = 0, ctRigaCorrente = 0;
                        // Placeholders only: each category block replaces both with clones of its
                        // own templates before writing anything.
                        RenderTable rndTableRigheDettaglio = new RenderTable();
                        RenderTable rndTableTitoliGruppo = new RenderTable();
                        // Template for per-piece accessory, linear accessory and gasket accessory
                        // rows: three columns without prices, five with them. Each template then
                        // gets a bottom border, and its title table is cloned from it, so headings
                        // share the rows' widths and border.
                        RenderTable rndTableAccPzMtGr = setWidthAccPzMtGr();

                        rndTableAccPzMtGr.Style.Borders.Bottom = LineDef.Default;
                        // Title template: row 0 is left free for the marca/serie line written by
                        // addMarcaSerie, and row 1 holds the column captions. It is cloned again
                        // at every marca/serie change, so its captions are built only once per
                        // order.
                        RenderTable rndTitoliAccPzMtGr = renderTitoliAccPzMtGr(rndTableAccPzMtGr);

                        // Template for area-priced accessories: five columns without prices. With
                        // prices, widths are declared at indices 0–4, 6 and 7, with index 6
                        // holding the unit price and 7 the nested cost table.
                        RenderTable rndTableAccMq = setWidthAccMq();
                        rndTableAccMq.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliAccMq = renderTitoliAccMq(rndTableAccMq);

                        // Glass and panel template shared by both categories: description,
                        // quantity and L x H, plus unit price and total when prices are shown.
                        RenderTable rndTableGlsPnl = setWidthGlsPnl();
                        rndTableGlsPnl.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliGlsPnl = renderTitoliGlsPnl(rndTableGlsPnl);

                        // Profile template: code, description, quantity and length, plus a single
                        // total column when prices are shown.
                        RenderTable rndTableProfili = setWidthProfili();
                        rndTableProfili.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliProfili = renderTitoliProfili(rndTableProfili);

                        // Template for per-piece free typologies. Its quantity caption comes from
                        // getconfOrQta, which here always receives false and so returns the ID_Qta
                        // label rather than ID_Conf.
                        RenderTable rndTableTipLibPezzo = setWidthTipLibPezzo();
                        rndTableTipLibPezzo.Style.Borders.Bottom = LineDef.Default;

                        string OrQta = "";
                        OrQta = getconfOrQta(false);
                        RenderTable rndTitoliTipLibPezzo = renderTitoliTipLibPezzo(rndTableTipLibPezzo, OrQta);

                        // The linear free-typology and free-typology gasket templates have
                        // identical widths (three columns, four with prices) but separate width
                        // and caption builders.
                        RenderTable rndTableTipLiberaMetroLineare = setWidthTipLiberaMetroLineare();
                        rndTableTipLiberaMetroLineare.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliTipLibMetroLineare = renderTitoliTipLibMetroLineare(rndTableTipLiberaMetroLineare);

                        // Template for area free typologies: code, description, L x H and
                        // quantity, plus a total when prices are shown.
                        RenderTable rndTableTipLiberaMetroQuadro = setWidthTipLiberaMetroQuadro();
                        rndTableTipLiberaMetroQuadro.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliTipLibMetroQuadro = renderTitoliTipLibMetroQuadro(rndTableTipLiberaMetroQuadro);

                        RenderTable rndTableTipLiberaGuarnizioni = setWidthTipLiberaGuarnizioni();
                        rndTableTipLiberaGuarnizioni.Style.Borders.Bottom = LineDef.Default;
                        RenderTable rndTitoliTipLibGuarnizioni = renderTitoliTipLibGuarnizioni(rndTableTipLiberaGuarnizioni);


                        // Per-group accumulators shared by every category block and reset at the
                        // start of each. singleCosto sums list cost, costoDettaglio sums
                        // discounted cost, and scontoAssolutoGruppo sums the difference between
                        // the two.
                        Decimal singleCosto;
                        Decimal costoDettaglio;
                        Decimal scontoAssolutoGruppo;

                        // Order-level discount percentage, read from o.sconto after all categories
                        // have printed.
                        decimal dcTotaleOrdineScontato;
                        #endregion COSTANTI TABELLE

                        #region ACCESSORI PEZZO
                        //SE SONO PRESENTI ACCESSORI PEZZO
                        if (o.ListaDettaglioAccessoriPezzo.Count > 0)
                        {
                            // Records that a category has printed, so later categories can insert
                            // a page break when PrintDivByType is set.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            // Category title: a blank spacer row, then the translated category
                            // name in bold at mediumFontSize + 3. It is added before any group
                            // heading of the category.
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Accessori_a_Pezzo", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioAccessoriPezzo[0].marca;
                            // Seeds marca and serie from the first row. The loop's first pass
                            // still prints a heading because ctRigaCorrente is 0, and that pass
                            // also replaces the title and row tables prepared here.
                            serieCorrente = o.ListaDettaglioAccessoriPezzo[0].serie;
                            rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioAccessoriPezzo)
                            {
                                // Rewrites the stored unit cost as a rounded, formatted string:
                                // 12.345 parsed with the current culture becomes 12.34 with two
                                // decimals. A value that cannot be converted throws inside this
                                // try; the exception is caught here, the row keeps its original
                                // text and still prints.
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                // Grouping compares only with the previous row, so rows must
                                // arrive sorted by marca and serie to get one heading per pair.
                                // Example: A/1, A/1, B/1 gives two headings, while A/1, B/1, A/1
                                // gives three.
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;
                                    rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                // Every detail row is a fresh clone of the template and is added
                                // to the body at once, so rows print in list order under the most
                                // recent heading.
                                rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                // The price cell holds a nested table. A zero list cost or an
                                // empty discount text gives a single plain amount; otherwise the
                                // cell shows total, discount and discounted total on three lines.
                                // Both costs are converted to decimal and formatted with
                                // _numbInfo.
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // Fills code, description with treatment and colour lines,
                                // quantity and, when prices are shown, the unit price and the
                                // nested cost table.
                                aggiungiDettaglioAccPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                // Example: rows with costo 100 / costoScontato 90 and costo 50 /
                                // costoScontato 50 give singleCosto 150, costoDettaglio 140 and
                                // scontoAssolutoGruppo 10.
                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            // The order sum is built from discounted group totals, so line
                            // discounts are already included before the order discount is applied
                            // at the end.
                            costoOrdineNoSconti += costoDettaglio;


                            // Group totals print only when prices are shown. With
                            // scontoAssolutoGruppo 0 a single bold total row appears; otherwise
                            // the list total, the absolute discount and the discounted total
                            // appear.
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));

                        }
                        #endregion



                        #region ACCESSORI METRO LINEARE
                        //SE SONO PRESENTI ACCESSORI METRO LINEARE
                        if (o.ListaDettaglioAccessoriMetroLineare.Count > 0)
                        {

                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // The page break just above fires only if an earlier category of this
                            // order has printed and PrintDivByType is set. From here this block
                            // follows the per-piece accessory block and uses the same templates
                            // and row filler.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // This category title comes from the metric/imperial dictionary rather
                            // than the translator, so its text follows the unit system chosen for
                            // the report.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], traduzioniSIorImperial["AccMtOrFeet"].ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioAccessoriMetroLineare[0].marca;
                            serieCorrente = o.ListaDettaglioAccessoriMetroLineare[0].serie;
                            rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            singleCosto = 0;
                            scontoAssolutoGruppo = 0;
                            costoDettaglio = 0;
                            // Counters and sums are reset for each category, so headings and group
                            // totals do not carry over from the previous category.
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioAccessoriMetroLineare)
                            {
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;
                                    rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                aggiungiDettaglioAccPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            // Adds this category's discounted total to the order sum.
                            costoOrdineNoSconti += costoDettaglio;

                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        #region ACCESSORI METRO QUADRO
                        //SE SONO PRESENTI ACCESSORI METRO QUADRO
                        if (o.ListaDettaglioAccessoriMetroQuadro.Count > 0)
                        {

                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Area-priced accessories use their own seven-width template. Unlike
                            // the per-piece categories, they also print the summed area before the
                            // group totals.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableAccMq.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Title text from the metric/imperial dictionary, as for the linear
                            // category.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], traduzioniSIorImperial["AccSquareMtOrFeet"].ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioAccessoriMetroQuadro[0].marca;
                            serieCorrente = o.ListaDettaglioAccessoriMetroQuadro[0].serie;
                            // The first row's sconto1 and sconto2 are converted here.
                            // Convert.ToDecimal throws on non-numeric text, which ends the whole
                            // report through the outer catch.
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioAccessoriMetroQuadro[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioAccessoriMetroQuadro[0].sconto2);
                            // Builds a title table from the row template itself; the first loop
                            // pass replaces it with a clone of rndTitoliAccMq.
                            rndTableTitoliGruppo = renderTitoliAccMq(rndTableRigheDettaglio);
                            rndTableRigheDettaglio = (RenderTable)rndTableRigheDettaglio.Clone();
                            double totaleAreaAccMq = 0;
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioAccessoriMetroQuadro)
                            {
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    // Headings for this block are cloned from rndTitoliAccMq,
                                    // whose L x H caption includes the length unit from the
                                    // mmOrInch entry.
                                    rndTableTitoliGruppo = (RenderTable)rndTitoliAccMq.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableAccMq.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // aggiungiDettaglioAccMq writes L x H, unit of measure and
                                // quantity instead of the per-piece quantity formatting.
                                aggiungiDettaglioAccMq(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                // Area_Stampa is summed as a double, separately from the decimal
                                // cost sums.
                                totaleAreaAccMq += itemDettaglio.Area_Stampa;
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));


                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;
                            // The area row prints whether or not prices are shown. Example: areas
                            // 0.5 and 1.0 give 1.5, which renderMQGruppo passes to FormatArea as
                            // 1,500,000.
                            double areaComputo = totaleAreaAccMq;
                            renderMQGruppo(doc, areaComputo);
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        #region ACCESSORI GUARNIZIONI
                        //SE SONO PRESENTI ACCESSORI GUARNIZIONI
                        if (o.ListaDettaglioAccessoriGuarnizioni.Count > 0)
                        {

                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Gasket accessories reuse the per-piece accessory templates and row
                            // filler, so their quantity and unit price follow the same rules as
                            // those rows.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // The gasket title comes from the translator key ID_Guarnizioni, not
                            // from the metric/imperial dictionary.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Guarnizioni", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioAccessoriGuarnizioni[0].marca;
                            serieCorrente = o.ListaDettaglioAccessoriGuarnizioni[0].serie;
                            // As in the area block, the first row's two discount fields are
                            // converted, and a non-numeric value aborts the report.
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioAccessoriGuarnizioni[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioAccessoriGuarnizioni[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioAccessoriGuarnizioni)
                            {
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;
                                    rndTableTitoliGruppo = (RenderTable)rndTitoliAccPzMtGr.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableAccPzMtGr.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                aggiungiDettaglioAccPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;

                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        #region PANNELLI

                        //SE SONO PRESENTI PANNELLI
                        if (o.ListaDettaglioPannelli.Count > 0)
                        {

                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Panels and glass share one template and row filler, which have no
                            // code column. Both also print the summed area before the group
                            // totals.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Pannelli", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioPannelli[0].marca;
                            serieCorrente = o.ListaDettaglioPannelli[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioPannelli[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioPannelli[0].sconto2);
                            // Heading and row tables come from the glass/panel templates; the
                            // first loop pass replaces both.
                            rndTableTitoliGruppo = (RenderTable)rndTitoliGlsPnl.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                            double totaleAreaPnl = 0;
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioPannelli)
                            {
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliGlsPnl.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // aggiungiDettaglioGlsPnl adds voce and Label lines to the
                                // description when they carry a value.
                                aggiungiDettaglioGlsPnl(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                // The panel area sum feeds the area row below.
                                totaleAreaPnl += itemDettaglio.Area_Stampa;
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));


                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;
                            double areaComputo = totaleAreaPnl;
                            // The summed area prints even when prices are hidden.
                            renderMQGruppo(doc, areaComputo);
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        #region VETRI

                        //SE SONO PRESENTI VETRI
                        if (o.ListaDettaglioVetri.Count > 0)
                        {

                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // The glass block repeats the panel logic with the same templates.
                            // Only the category title and the source list differ.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Translated glass category title, added after any page break.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Vetri", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);

                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioVetri[0].marca;
                            serieCorrente = o.ListaDettaglioVetri[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioVetri[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioVetri[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliGlsPnl.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                            double totaleAreaVetr = 0;
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioVetri)
                            {
                                try
                                {
                                    //CASO ARROTONDAMENTO PREZZO
                                    itemDettaglio.costoun = (Math.Round(Convert.ToDecimal(itemDettaglio.costoun), _lnRound)).ToString("N", _numbInfo);
                                }
                                catch (Exception lEx)
                                {
                                }
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliGlsPnl.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableGlsPnl.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                aggiungiDettaglioGlsPnl(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                // Glass areas are summed before the cost sums; the order of these
                                // additions does not change the results.
                                totaleAreaVetr += itemDettaglio.Area_Stampa;
                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;
                            double areaComputo = totaleAreaVetr;
                            // The area row precedes the price totals, matching the panel block.
                            renderMQGruppo(doc, areaComputo);
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion

                        #region PROFILI
                        //SE SONO PRESENTI PROFILI
                        if (o.ListaDettaglioProfili.Count > 0)
                        {
                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Profile rows skip the unit-cost rounding done in the accessory,
                            // panel and glass blocks. Their price column holds only the nested
                            // cost table.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableProfili.Clone();
                            RenderTable rndDesTableAccessori = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableAccessori.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Profili", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableAccessori);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioProfili[0].marca;
                            serieCorrente = o.ListaDettaglioProfili[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioProfili[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioProfili[0].sconto2);
                            // Title and row tables come from the profile templates; headings reuse
                            // the profile captions, including the length column.
                            rndTableTitoliGruppo = (RenderTable)rndTitoliProfili.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableProfili.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioProfili)
                            {
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliProfili.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableProfili.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // aggiungiDettaglioProfili prints Codice_Stampa and a formatted
                                // length instead of codice.
                                aggiungiDettaglioProfili(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);


                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        #region TipLIbera A PEZZO A KIT
                        //SE SONO PRESENTI TIPOLOGIA LIBERA A PEZZO
                        if (o.ListaDettaglioTipLiberaPezzo.Count > 0)
                        {
                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Per-piece free typologies use their own template, whose quantity
                            // caption was chosen by getconfOrQta.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLibPezzo.Clone();
                            RenderTable rndDesTableTipLibera = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Translated title for this category, added after any page break.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_TipLibera_a_Pezzo", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableTipLibera);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioTipLiberaPezzo[0].marca;
                            serieCorrente = o.ListaDettaglioTipLiberaPezzo[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioTipLiberaPezzo[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioTipLiberaPezzo[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibPezzo.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLibPezzo.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioTipLiberaPezzo)
                            {
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibPezzo.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableTipLibPezzo.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // The shared free-typology filler prints a plain count here,
                                // because these rows' tipo is tipLiberaPezzo.
                                aggiungiDettaglioTipLibPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;

                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion



                        #region TipLIbera A METRO LINEARE

                        //SE SONO PRESENTI TIPOLOGIA LIBERA A METRI Lineare
                        if (o.ListaDettaglioTipLiberaMetroLineare.Count > 0)
                        {
                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Linear free typologies have their own template but use the same row
                            // filler as the per-piece ones.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroLineare.Clone();
                            RenderTable rndDesTableTipLibera = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Title from the metric/imperial dictionary, so it follows the
                            // report's unit system.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], traduzioniSIorImperial["TipMtOrFeet"].ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableTipLibera);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioTipLiberaMetroLineare[0].marca;
                            serieCorrente = o.ListaDettaglioTipLiberaMetroLineare[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioTipLiberaMetroLineare[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioTipLiberaMetroLineare[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibMetroLineare.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroLineare.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioTipLiberaMetroLineare)
                            {
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibMetroLineare.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroLineare.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // These rows are not of type tipLiberaPezzo, so the shared filler
                                // prints qtaordinata × 1000 through FormatDistance.
                                aggiungiDettaglioTipLibPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;


                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion

                        #region TipLIbera A METRO QUADRO

                        //SE SONO PRESENTI TIPOLOGIA LIBERA A METRI QUADRO
                        if (o.ListaDettaglioTipLiberaMetroQuadro.Count > 0)
                        {
                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Area free typologies use their own template and filler, and print
                            // the summed area before the group totals.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroQuadro.Clone();
                            RenderTable rndDesTableTipLibera = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Title from the metric/imperial dictionary key TipSquareMtOrFeet.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], traduzioniSIorImperial["TipSquareMtOrFeet"].ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableTipLibera);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioTipLiberaMetroQuadro[0].marca;
                            serieCorrente = o.ListaDettaglioTipLiberaMetroQuadro[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioTipLiberaMetroQuadro[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioTipLiberaMetroQuadro[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibMetroQuadro.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroQuadro.Clone();
                            double totaleAreaTlMq = 0;
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioTipLiberaMetroQuadro)
                            {
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibMetroQuadro.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaMetroQuadro.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // This filler writes L x H and quantity, with the nested cost
                                // table in column 4 when prices are shown.
                                aggiungiDettaglioTipLiberaMetroQuadro(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                totaleAreaTlMq += itemDettaglio.Area_Stampa;
                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;
                            double areaComputo = totaleAreaTlMq;
                            // The area row prints regardless of llPrintCost, as in the other area
                            // categories.
                            renderMQGruppo(doc, areaComputo);
                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion

                        #region TipLIbera GUARNIZIONI

                        //SE SONO PRESENTI TIPOLOGIA LIBERA A GUARNIZIONI
                        if (o.ListaDettaglioTipLiberaGuarnizioni.Count > 0)
                        {
                            //=============================
                            //AGGIUNGO IL RIDONDANTE!!!!!!
                            //=============================
                            if (isStampaHeaderTabella && DBCommessa.PrintDivByType)
                                stampaSaltoPagina(doc);

                            // Free-typology gaskets use their own width template and captions, but
                            // share the row filler with per-piece and linear free typologies.
                            isStampaHeaderTabella = true;
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaGuarnizioni.Clone();
                            RenderTable rndDesTableTipLibera = new RenderTable();
                            nRigaCorrente = 0;
                            //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, 0.5);
                            nRigaCorrente++;
                            // Translated title from the ID_TipLibera_Guarnizioni key.
                            FppUtility.RepStyle.SetBoldCellStyle(rndDesTableTipLibera.Cells[nRigaCorrente, 0], FppTranslatorMsg.GetValue("ID_TipLibera_Guarnizioni", "").ToUpper(), false, AlignHorzEnum.Center, mediumFontSize + 3, true);
                            doc.Body.Children.Add(rndDesTableTipLibera);
                            //PRENDO IL NOME DEL TIPOLOGICO DEL PRIMO DETTAGLIO
                            marcaCorrente = o.ListaDettaglioTipLiberaGuarnizioni[0].marca;
                            serieCorrente = o.ListaDettaglioTipLiberaGuarnizioni[0].serie;
                            decimal scontoTipologico1 = Convert.ToDecimal(o.ListaDettaglioTipLiberaGuarnizioni[0].sconto1);
                            decimal scontoTipologico2 = Convert.ToDecimal(o.ListaDettaglioTipLiberaGuarnizioni[0].sconto2);
                            rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibGuarnizioni.Clone();
                            rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaGuarnizioni.Clone();
                            singleCosto = 0;
                            costoDettaglio = 0;
                            scontoAssolutoGruppo = 0;
                            ctRigaCorrente = 0;
                            foreach (Dettaglioordini itemDettaglio in o.ListaDettaglioTipLiberaGuarnizioni)
                            {
                                if (ctRigaCorrente == 0 || marcaCorrente != itemDettaglio.marca || serieCorrente != itemDettaglio.serie)
                                {
                                    marcaCorrente = itemDettaglio.marca;
                                    serieCorrente = itemDettaglio.serie;

                                    rndTableTitoliGruppo = (RenderTable)rndTitoliTipLibGuarnizioni.Clone();
                                    //AGGIUNGO LA DESCRIZIONE DEI TIPOLOGICI
                                    addMarcaSerie(rndTableTitoliGruppo, marcaCorrente, serieCorrente);
                                    doc.Body.Children.Add(rndTableTitoliGruppo);
                                }
                                rndTableRigheDettaglio = (RenderTable)rndTableTipLiberaGuarnizioni.Clone();
                                //SE IL COSTO DEL DETTAGLIO è ZERO 
                                bool isCostoZero = itemDettaglio.costo == 0;
                                RenderTable rndCostoTotaleDettaglio = renderCostoTotaleDettaglio(Convert.ToDecimal(itemDettaglio.costo).ToString("N", _numbInfo), itemDettaglio.scontoDettaglioString, Convert.ToDecimal(itemDettaglio.costoScontato).ToString("N", _numbInfo), isCostoZero);
                                // For gasket rows the shared filler takes the non-per-piece
                                // branch, formatting quantity as a distance.
                                aggiungiDettaglioTipLibPzMtGr(rndTableRigheDettaglio, ctRigaCorrente, itemDettaglio, rndCostoTotaleDettaglio);
                                doc.Body.Children.Add(rndTableRigheDettaglio);

                                singleCosto += Convert.ToDecimal(itemDettaglio.costo);
                                costoDettaglio += Convert.ToDecimal(itemDettaglio.costoScontato);
                                scontoAssolutoGruppo += (Convert.ToDecimal(itemDettaglio.costo) - Convert.ToDecimal(itemDettaglio.costoScontato));

                                ctRigaCorrente++;
                            }
                            costoOrdineNoSconti += costoDettaglio;

                            if (llPrintCost)
                                this.renderTotaliGruppo2(doc, (singleCosto).ToString("N", _numbInfo), scontoAssolutoGruppo, costoDettaglio.ToString("N", _numbInfo));
                        }
                        #endregion


                        // Order discount percentage. Convert.ToDecimal throws if o.sconto is not
                        // numeric, and the outer catch then ends the report.
                        dcTotaleOrdineScontato = System.Convert.ToDecimal(o.sconto);
                        // Recomputes the order total by dividing the discounted sum by (100 −
                        // sconto)/100. Example: 900 with sconto 10 gives 900 / 0.9 = 1000, times
                        // _lnCambio 1, rounded to 1000.00. A sconto of 100 makes the divisor zero,
                        // and the resulting DivideByZeroException reaches the outer catch.
                        o.totaleOrdineScontato = Math.Round((costoOrdineNoSconti / ((100 - dcTotaleOrdineScontato) / 100)) * _lnCambio, _lnRound);

                        // The order-total row prints o.costo formatted with _numbInfo. The value
                        // computed just above is stored on the order as totaleOrdineScontato.
                        if (llPrintCost) //STAMPA TOTALE ORDINE
                            this.renderTotaliOrdine(doc, (o.costo).ToString("N", _numbInfo), dcTotaleOrdineScontato, o.totaleOrdineScontato.ToString("N", _numbInfo), o.idordine);
                        // Counts orders already rendered, so the next one starts on a new page.
                        lnCount++;
                    }
                    /*******************************************************FINE CICLO SUGLI ORDINI***********************************************************/
                }
            }
            catch (Exception ex)
            {
                // Logs the prefixed message, then rethrows it as a new Exception carrying the same
                // text.
                LogManager.WriteLogException("RendererDBOrdineFornitore.cs " + ex.Message);
                throw new Exception("RendererDBOrdineFornitore.cs " + ex.Message);
            }
        }

        #region METODI
        /// <summary>
        /// Clones the configured table so widths and bottom border carry over, then writes captions
        /// in row 1 only, leaving row 0 for addMarcaSerie. With prices, five captions fill every
        /// column of setWidthAccPzMtGr's layout; without prices, three. The caller must pass a
        /// table built under the same llPrintCost value, or caption and column counts differ.
        /// </summary>
        public RenderTable renderTitoliAccPzMtGr(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            if (llPrintCost)
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_PrezzoUn", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 4], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            }
            else
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            }
            return rndTitli;
        }

        /// <summary>
        /// Writes the group heading into row 0 of a title table. The text is the translated marca
        /// label plus value, then the serie label plus value. Cell (0,0) is spanned across every
        /// column, the row height is set to mediumFontSize + 2, and the text is centred and
        /// underlined.
        /// </summary>
        public void addMarcaSerie(RenderTable rndTitoli, string marcaCorrente, string serieCorrente)
        {
            string marcaSerieComp = string.Empty;
            // Empty checks call Equals on the strings, so a null marca or serie throws here. An
            // empty marca contributes nothing to the heading.
            marcaSerieComp = !marcaCorrente.Equals(string.Empty) ? FppTranslatorMsg.GetValue("ID_Marca", ": ") + marcaCorrente : "";
            // A tab separates the two parts only when both exist. Example: marca X with an empty
            // serie gives the marca part alone; both empty give an empty, underlined row.
            marcaSerieComp += !marcaSerieComp.Equals(string.Empty) && !serieCorrente.Equals(string.Empty) ? "\t" : "";
            marcaSerieComp += !serieCorrente.Equals(string.Empty) ? FppTranslatorMsg.GetValue("ID_Serie", ": ") + serieCorrente : "";
            // The span uses the clone's column count, so the heading stretches across three, five
            // or more columns depending on the template.
            rndTitoli.Cells[0, 0].SpanCols = rndTitoli.Cols.Count;
            rndTitoli.Rows[0].Height = (Unit)(mediumFontSize + 2);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitoli.Cells[0, 0], marcaSerieComp, false, AlignVertEnum.Center, AlignHorzEnum.Center, mediumFontSize, false);
            rndTitoli.Cells[0, 0].Style.FontUnderline = true;
        }

        /// <summary>
        /// Fills one accessory or gasket row. For rows whose tipo is not the cost type, quantity is
        /// formatted as a distance and the unit price is recomputed from costo. Cost-type rows keep
        /// CostoUn_Stampa and print qtaordinata in N format with _numbInfo.
        /// </summary>
        public void aggiungiDettaglioAccPzMtGr(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);

            string QtaValue = "";
            decimal costoUnitario = Convert.ToDecimal(itemDettaglio.CostoUn_Stampa);
            // The comparison is against the short value of the cost enum member, so only that type
            // skips the distance formatting.
            if (itemDettaglio.tipo != Convert.ToInt16(DataBaseEnum.TipoElementoOrd.costo))
            {
                // qtaordinata is multiplied by 1000 before FormatDistance. The unit price divides
                // costo by the same value formatted without a unit and parsed back to decimal:
                // costo 30 with a formatted quantity of 2 gives 15. Text that does not parse
                // throws FormatException, and zero throws DivideByZeroException.
                QtaValue = MeasurementUnits.FormatDistance(itemDettaglio.qtaordinata * 1000, false, true);
                costoUnitario = itemDettaglio.costo / Convert.ToDecimal(MeasurementUnits.FormatDistance(itemDettaglio.qtaordinata * 1000, false, false));
            }
            else
            {
                QtaValue = itemDettaglio.qtaordinata.ToString("N", _numbInfo);
            }

            // Column indices match setWidthAccPzMtGr: 0 code, 1 description with treatment and
            // colour lines, 2 quantity. Columns 3 and 4 exist only when prices are shown.
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.codice, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.descrinord + trattamento, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], QtaValue, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            if (llPrintCost)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 3], costoUnitario.ToString("N", _numbInfo), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                // The nested cost table becomes the cell's content in place of text.
                rndTableRigheDettaglio.Cells[rigaCorrente, 4].RenderObject = rndTotaleDettaglio;
            }
        }

        /// <summary>
        /// Writes code, description with treatment lines, L x H, unit of measure and quantity in
        /// columns 0–4. When prices are shown, the unit price goes to column 6 and the nested cost
        /// table to column 7, matching setWidthAccMq and renderTitoliAccMq; nothing is written to
        /// column 5. areaTxt is empty, so the description carries no area text.
        /// </summary>
        public void aggiungiDettaglioAccMq(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);
            string areaTxt = string.Empty;

            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.codice, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.descrinord + trattamento + areaTxt, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            // Both dimensions are formatted by FormatDistance without a unit and joined with " x
            // ". The unit appears once, in the column caption built from mmOrInch.
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], MeasurementUnits.FormatDistance(itemDettaglio.l, true, false) + " x " + MeasurementUnits.FormatDistance(itemDettaglio.h, true, false), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 3], itemDettaglio.UnMis_Stampa.ToString(), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 4], itemDettaglio.qtaordinata.ToString(), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            if (llPrintCost)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 6], itemDettaglio.CostoUn_Stampa.ToString("N", _numbInfo), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rndTableRigheDettaglio.Cells[rigaCorrente, 7].RenderObject = rndTotaleDettaglio;
            }
        }

        /// <summary>
        /// Glass and panel rows have no code column: column 0 carries description, treatment and
        /// colour lines, then a voce line and a Label line. Quantity and L x H follow in columns 1
        /// and 2, and with prices the unit price and nested cost table go in 3 and 4.
        /// </summary>
        public void aggiungiDettaglioGlsPnl(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);
            // Each extra line is added only when its value is neither "0" nor empty. Example: voce
            // "3" with Label "0" adds the voce line alone. A null voce or Label throws on Equals.
            string etilinfo = (itemDettaglio.voce != "0" && !itemDettaglio.voce.Equals(string.Empty)) ? "\n" + FppTranslatorMsg.GetValue("ID_VOCE", "") + ": " + itemDettaglio.voce : string.Empty;
            etilinfo += (!itemDettaglio.Label.Equals("0") && !itemDettaglio.Label.Equals(string.Empty)) ? "\n" + FppTranslatorMsg.GetValue("ID_Tipo", "") + ": " + itemDettaglio.Label : string.Empty;
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.descrinord + trattamento + etilinfo, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.qtaordinata.ToString(), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);

            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], MeasurementUnits.FormatDistance(itemDettaglio.l, true, false) + " x " + MeasurementUnits.FormatDistance(itemDettaglio.h, true, false), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            if (llPrintCost)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 3], itemDettaglio.CostoUn_Stampa.ToString("N", _numbInfo), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rndTableRigheDettaglio.Cells[rigaCorrente, 4].RenderObject = rndTotaleDettaglio;
            }
        }

        /// <summary>
        /// Profile rows print Codice_Stampa rather than codice, the quantity in column 2 and the
        /// length l with its unit in column 3. With prices, column 4 holds only the nested cost
        /// table, since setWidthProfili has no unit-price column.
        /// </summary>
        public void aggiungiDettaglioProfili(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);

            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.Codice_Stampa, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.descrinord + trattamento, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], itemDettaglio.qtaordinata.ToString(), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 3], MeasurementUnits.FormatDistance(itemDettaglio.l, true, true), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            if (llPrintCost)
                rndTableRigheDettaglio.Cells[rigaCorrente, 4].RenderObject = rndTotaleDettaglio;
        }

        /// <summary>
        /// Row filler shared by per-piece, linear and gasket free typologies. The
        /// three-or-four-column layout matches setWidthTipLibPezzo, setWidthTipLiberaMetroLineare
        /// and setWidthTipLiberaGuarnizioni. With prices, column 3 receives the nested cost table.
        /// </summary>
        public void aggiungiDettaglioTipLibPzMtGr(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);

            string QtaValue = "";
            // Only rows of type tipLiberaPezzo print qtaordinata as a plain count. Every other
            // type prints qtaordinata × 1000 through FormatDistance with its unit.
            if (itemDettaglio.tipo == Convert.ToInt16(DataBaseEnum.TipoElementoOrd.tipLiberaPezzo))
            {
                QtaValue = itemDettaglio.qtaordinata.ToString();
            }
            else
            {
                QtaValue = MeasurementUnits.FormatDistance(itemDettaglio.qtaordinata * 1000, false, true);
            }

            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.codice, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.descrinord + trattamento, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], QtaValue, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            if (llPrintCost)
                rndTableRigheDettaglio.Cells[rigaCorrente, 3].RenderObject = rndTotaleDettaglio;
        }

        /// <summary>
        /// Same column order as renderTitoliTipLibMetroQuadro: code, description, L x H, quantity,
        /// then the nested cost table in column 4 when prices are shown. areaTxt is empty, so the
        /// description ends with the treatment lines.
        /// </summary>
        public void aggiungiDettaglioTipLiberaMetroQuadro(RenderTable rndTableRigheDettaglio, int rigaCorrente, Dettaglioordini itemDettaglio, RenderTable rndTotaleDettaglio)
        {
            string trattamento = setTrattamento(itemDettaglio);
            string areaTxt = string.Empty;

            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 0], itemDettaglio.codice, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 1], itemDettaglio.descrinord + trattamento + areaTxt, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 2], MeasurementUnits.FormatDistance(itemDettaglio.l, true, false) + " x " + MeasurementUnits.FormatDistance(itemDettaglio.h, true, false), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndTableRigheDettaglio.Cells[rigaCorrente, 3], itemDettaglio.qtaordinata.ToString(), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);

            if (llPrintCost)
                rndTableRigheDettaglio.Cells[rigaCorrente, 4].RenderObject = rndTotaleDettaglio;
        }

        /// <summary>
        /// Builds note lines describing how a quantity was computed: a heading line when any of the
        /// three flags is set, then one starred line per set flag showing its value. Example: only
        /// useMultiploL with MultiploL 500 gives the heading plus one line ending in ": 500". No
        /// flags give an empty string.
        /// </summary>
        public string addInfoCalcoloArea(Dettaglioordini itemDettaglio)
        {
            string retInfoElab = string.Empty;
            // The heading is assigned, not appended, so it always comes first and appears once
            // however many flags are set.
            if (itemDettaglio.useMultiploL || itemDettaglio.useMultiploH || itemDettaglio.useMinFatt) retInfoElab = "\n" + FppTranslatorMsg.GetValue("ID_INFORMAZIONI", "") + " " + FppTranslatorMsg.GetValue("ID_QUANTITA", "");
            if (itemDettaglio.useMultiploL) retInfoElab += "\n*" + FppTranslatorMsg.GetValue("ID_MULTIPLO_L_MM", "") + ": " + itemDettaglio.MultiploL;
            if (itemDettaglio.useMultiploH) retInfoElab += "\n*" + FppTranslatorMsg.GetValue("ID_MULTIPLO_H_MM", "") + ": " + itemDettaglio.MultiploH;
            if (itemDettaglio.useMinFatt) retInfoElab += "\n*" + FppTranslatorMsg.GetValue("ID_MIN_FATT_MQ", "") + ": " + itemDettaglio.MinFatt;

            return retInfoElab;
        }

        /// <summary>
        /// Appends a three-column totals table at 50/20/30%, with the empty first column acting as
        /// an indent. It takes two percentage discounts rather than one absolute amount.
        /// </summary>
        public void renderTotaliGruppo(C1PrintDocument doc, string costoGruppo, decimal sconto1, decimal sconto2, string totaleGruppoScontato)
        {
            int rigaCorrente = 0;

            RenderTable rndDescrConsegna = new RenderTable();
            rndDescrConsegna.Cols[0].Width = (Unit)"50%";
            rndDescrConsegna.Cols[1].Width = (Unit)"20%";
            rndDescrConsegna.Cols[2].Width = (Unit)"30%";

            // Both discounts at zero produce a single bold total row. Otherwise three rows: the
            // total, a row joining the discounts as "sconto1 + sconto2" with decimal's default
            // ToString (current culture, not _numbInfo), and a bold discounted total.
            if (sconto1 == 0 && sconto2 == 0)
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], costoGruppo, false, AlignHorzEnum.Right, mediumFontSize, 0.5);
                rigaCorrente++;
            }
            else
            {
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale", ""), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], costoGruppo.ToString(), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Sconto", ""), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], sconto1.ToString() + " + " + sconto2.ToString(), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale_Scontato", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], totaleGruppoScontato.ToString(), false, AlignHorzEnum.Right, mediumFontSize, 0.5);
            }

            doc.Body.Children.Add(rndDescrConsegna);
        }


        /// <summary>
        /// Group totals used by every category block. The discount is an absolute amount, the
        /// summed difference between list and discounted cost, formatted with _numbInfo; the two
        /// cost strings arrive already formatted.
        /// </summary>
        public void renderTotaliGruppo2(C1PrintDocument doc, string costoGruppo, decimal scontoAssolutoDettaglio, string totaleGruppoScontato)
        {
            int rigaCorrente = 0;

            RenderTable rndDescrConsegna = new RenderTable();
            rndDescrConsegna.Cols[0].Width = (Unit)"50%";
            rndDescrConsegna.Cols[1].Width = (Unit)"20%";
            rndDescrConsegna.Cols[2].Width = (Unit)"30%";

            // Only an exactly zero discount gives the single bold row. Example: costoGruppo
            // "150.00", discount 10 and "140.00" give three rows, while discount 0 shows
            // costoGruppo alone.
            if (scontoAssolutoDettaglio == 0)
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], costoGruppo, false, AlignHorzEnum.Right, mediumFontSize, 0.5);
                rigaCorrente++;
            }
            else
            {
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale", ""), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], costoGruppo.ToString(), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_SCONTO1", ""), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                FppUtility.RepStyle.SetCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], scontoAssolutoDettaglio.ToString("N", _numbInfo), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale_Scontato", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndDescrConsegna.Cells[rigaCorrente, 2], totaleGruppoScontato.ToString(), false, AlignHorzEnum.Right, mediumFontSize, 0.5);
            }

            doc.Body.Children.Add(rndDescrConsegna);
        }

        /// <summary>
        /// Builds the nested table placed in a row's price cell; costoDettaglio and
        /// totaleDettaglioScontato arrive already formatted. scontoDettaglio must not be null,
        /// because Equals is called on it.
        /// </summary>
        public RenderTable renderCostoTotaleDettaglio(string costoDettaglio, string scontoDettaglio, string totaleDettaglioScontato, bool isCostoZero)
        {
            int rigaCorrente = 0;

            RenderTable rndTableCostoDettaglio = new RenderTable();

            // An empty discount text or a zero list cost gives one plain line with the list cost,
            // so a free item never shows a discount. Otherwise three lines: labelled total,
            // labelled discount text as supplied, and a bold labelled discounted total.
            if (scontoDettaglio.Equals(string.Empty) == true | isCostoZero)
            {
                FppUtility.RepStyle.SetCellStyle(rndTableCostoDettaglio.Cells[rigaCorrente, 0], costoDettaglio, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
            }
            else
            {
                FppUtility.RepStyle.SetCellStyle(rndTableCostoDettaglio.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Totale", "") + ": " + costoDettaglio, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetCellStyle(rndTableCostoDettaglio.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Sconto", "") + ": " + scontoDettaglio, false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
                rigaCorrente++;
                FppUtility.RepStyle.SetBoldCellStyle(rndTableCostoDettaglio.Cells[rigaCorrente, 0], FppTranslatorMsg.GetValue("ID_Totale_Scontato", "") + ": " + totaleDettaglioScontato, false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            }
            return rndTableCostoDettaglio;
        }

        /// <summary>
        /// Appends the order total using the same 50/20/30% widths as the group totals, so the
        /// amount lines up under the group amounts.
        /// </summary>
        public void renderTotaliOrdine(C1PrintDocument doc, string costoOrdine, decimal sconto, string totaleOrdineScontato, int nOrdine)
        {
            int rigaCorrente = 0;

            RenderTable rndTotaleOrdine = new RenderTable();
            rndTotaleOrdine.Cols[0].Width = (Unit)"50%";
            rndTotaleOrdine.Cols[1].Width = (Unit)"20%";
            rndTotaleOrdine.Cols[2].Width = (Unit)"30%";

            // A blank spacer row at the larger font separates the order total from the last group,
            // then the bold label and costoOrdine follow at mediumFontSize + 3, right-aligned in
            // the 30% column. Only costoOrdine appears in the printed table.
            FppUtility.RepStyle.SetBoldCellStyle(rndTotaleOrdine.Cells[rigaCorrente, 1], " ", false, AlignHorzEnum.Left, mediumFontSize + 3, false);
            rigaCorrente++;

            FppUtility.RepStyle.SetBoldCellStyle(rndTotaleOrdine.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_Totale_Ordine", ""), false, AlignHorzEnum.Left, mediumFontSize + 3, true);
            FppUtility.RepStyle.SetBoldCellStyle(rndTotaleOrdine.Cells[rigaCorrente, 2], costoOrdine, false, AlignHorzEnum.Right, mediumFontSize + 3, true);
            rigaCorrente++;

            doc.Body.Children.Add(rndTotaleOrdine);
        }

        /// <summary>
        /// Widths depend on llPrintCost at call time. With prices: 15/40/10/15/20% for code,
        /// description, quantity, unit price and total. Without prices: 20/60/20%. Both sets add up
        /// to 100%.
        /// </summary>
        public RenderTable setWidthAccPzMtGr()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"40%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"20%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"60%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"20%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// With prices, widths are declared at indices 0–4, 6 and 7 as 15/35/12/10/5/10/18%, and
        /// index 5 gets no width. Without prices there are five widths, 20/53/12/10/5%, adding up
        /// to 100%.
        /// </summary>
        public RenderTable setWidthAccMq()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"35%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"12%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"5%";
                rndTableBaseCfg.Cols[6].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[7].Width = (Unit)"18%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"53%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"12%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"5%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// The description takes most of the width. With prices: 55/5/10/10/20% for description,
        /// quantity, L x H, unit price and total. Without prices: 70/15/15%.
        /// </summary>
        public RenderTable setWidthGlsPnl()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"55%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"5%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"20%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"70%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"15%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// With prices: 15/50/10/10/15% for code, description, quantity, length and total. Without
        /// prices: 20/60/10/10%. Both add up to 100%.
        /// </summary>
        public RenderTable setWidthProfili()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"50%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"15%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"60%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// With prices: 20/50/10/20% for code, description, quantity and total. Without prices:
        /// 20/70/10%.
        /// </summary>
        public RenderTable setWidthTipLibPezzo()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"50%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"20%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"70%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// With prices 15/60/10/15%, without 20/70/10%. setWidthTipLiberaGuarnizioni holds
        /// identical values in its own body, so a change here does not reach the gasket table.
        /// </summary>
        public RenderTable setWidthTipLiberaMetroLineare()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"60%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"15%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"70%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// Same widths as the linear free-typology table, kept in a separate method so the gasket
        /// layout can be changed on its own.
        /// </summary>
        public RenderTable setWidthTipLiberaGuarnizioni()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"15%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"60%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"15%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"70%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
            }
            return rndTableBaseCfg;
        }
        /// <summary>
        /// With prices: 20/40/20/5/15% for code, description, L x H, quantity and total. Without
        /// prices: 20/60/10/10%. Both add up to 100%.
        /// </summary>
        public RenderTable setWidthTipLiberaMetroQuadro()
        {
            RenderTable rndTableBaseCfg = new RenderTable();
            if (llPrintCost)
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"40%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"5%";
                rndTableBaseCfg.Cols[4].Width = (Unit)"15%";
            }
            else
            {
                rndTableBaseCfg.Cols[0].Width = (Unit)"20%";
                rndTableBaseCfg.Cols[1].Width = (Unit)"60%";
                rndTableBaseCfg.Cols[2].Width = (Unit)"10%";
                rndTableBaseCfg.Cols[3].Width = (Unit)"10%";
            }
            return rndTableBaseCfg;
        }

        /// <summary>
        /// Captions in row 1: code, description/colour, L x H with the unit from mmOrInch, unit of
        /// measure and quantity. With prices, the unit price goes to column 6 and the total to
        /// column 7, matching aggiungiDettaglioAccMq. Reading mmOrInch needs the dictionary filled
        /// first, which the constructor does before the order loop.
        /// </summary>
        public RenderTable renderTitoliAccMq(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Dim_LxH", "") + "(" + traduzioniSIorImperial["mmOrInch"] + ")", false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_UN_MIS", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 4], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 6], FppTranslatorMsg.GetValue("ID_PrezzoUn", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 7], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            }
            return rndTitli;
        }

        /// <summary>
        /// Glass/panel captions in row 1: description, quantity and L x H with the unit from
        /// mmOrInch. With prices, unit price and total follow in columns 3 and 4, matching
        /// aggiungiDettaglioGlsPnl.
        /// </summary>
        public RenderTable renderTitoliGlsPnl(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Descrizione", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Dim_LxH", "") + "(" + traduzioniSIorImperial["mmOrInch"] + ")", false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
            {
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_PrezzoUn", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 4], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            }
            return rndTitli;
        }

        /// <summary>
        /// Profile captions: code, description/colour, quantity and length. With prices, a single
        /// price caption goes in column 4, where the row holds the nested cost table.
        /// </summary>
        public RenderTable renderTitoliProfili(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_Lung", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 4], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            return rndTitli;
        }

        /// <summary>
        /// The quantity caption is passed in rather than looked up here; the constructor supplies
        /// getconfOrQta(false). With prices, column 3 gets the price caption.
        /// </summary>
        public RenderTable renderTitoliTipLibPezzo(RenderTable rndTableBaseCfg, string confOrQta)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], confOrQta, false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            return rndTitli;
        }

        /// <summary>
        /// Linear free-typology captions: code, description/colour and a length caption over the
        /// distance-formatted quantity. With prices, column 3 gets the price caption.
        /// </summary>
        public RenderTable renderTitoliTipLibMetroLineare(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Lung", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            return rndTitli;
        }

        /// <summary>
        /// Captions match aggiungiDettaglioTipLiberaMetroQuadro: code, description/colour, L x H
        /// with the mmOrInch unit, quantity, and a price caption in column 4 when prices are shown.
        /// </summary>
        public RenderTable renderTitoliTipLibMetroQuadro(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Dim_LxH", "") + "(" + traduzioniSIorImperial["mmOrInch"] + ")", false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_Qta", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 4], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            return rndTitli;
        }

        /// <summary>
        /// Same captions as the linear free-typology title, built separately for the gasket
        /// template.
        /// </summary>
        public RenderTable renderTitoliTipLibGuarnizioni(RenderTable rndTableBaseCfg)
        {
            //PER STAMPE NORMALI
            RenderTable rndTitli = (RenderTable)rndTableBaseCfg.Clone();

            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 0], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 1], FppTranslatorMsg.GetValue("ID_Descrizione", "") + " / " + FppTranslatorMsg.GetValue("ID_Colore", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 2], FppTranslatorMsg.GetValue("ID_Lung", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            if (llPrintCost)
                FppUtility.RepStyle.SetBoldCellStyle(rndTitli.Cells[1, 3], FppTranslatorMsg.GetValue("ID_Prezzo", ""), false, AlignHorzEnum.Left, mediumFontSize, 0.5);
            return rndTitli;
        }

        /// <summary>
        /// Appends one row with the ID_DIM_FATT label and the group area, using the same 50/20/30%
        /// widths as the totals. The summed Area_Stampa is multiplied by 1,000,000 before
        /// FormatArea: 2.25 becomes 2,250,000. The row is added regardless of llPrintCost.
        /// </summary>
        public void renderMQGruppo(C1PrintDocument doc, double areaGruppo)
        {
            int rigaCorrente = 0;

            RenderTable rndMQGruppo = new RenderTable();
            rndMQGruppo.Cols[0].Width = (Unit)"50%";
            rndMQGruppo.Cols[1].Width = (Unit)"20%";
            rndMQGruppo.Cols[2].Width = (Unit)"30%";

            FppUtility.RepStyle.SetCellStyle(rndMQGruppo.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_DIM_FATT", ""), false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndMQGruppo.Cells[rigaCorrente, 2], MeasurementUnits.FormatArea(areaGruppo * 1000000), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);

            doc.Body.Children.Add(rndMQGruppo);
        }



        /// <summary>
        /// Same table as renderMQGruppo, except that a fixed literal is appended to the translated
        /// label.
        /// </summary>
        public void renderMQGruppo2(C1PrintDocument doc, double areaGruppo)
        {
            int rigaCorrente = 0;

            RenderTable rndMQGruppo = new RenderTable();
            rndMQGruppo.Cols[0].Width = (Unit)"50%";
            rndMQGruppo.Cols[1].Width = (Unit)"20%";
            rndMQGruppo.Cols[2].Width = (Unit)"30%";

            FppUtility.RepStyle.SetCellStyle(rndMQGruppo.Cells[rigaCorrente, 1], FppTranslatorMsg.GetValue("ID_DIM_FATT", "") + "Prova Utente ", false, false, mediumFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, 0.5);
            FppUtility.RepStyle.SetCellStyle(rndMQGruppo.Cells[rigaCorrente, 2], MeasurementUnits.FormatArea(areaGruppo * 1000000), false, false, mediumFontSize, AlignHorzEnum.Right, AlignVertEnum.Top, 0.5);

            doc.Body.Children.Add(rndMQGruppo);
        }


        /// <summary>
        /// Builds treatment and colour lines appended to a row's description; each line starts with
        /// a newline, so an item with neither gives an empty string. A null treatment or colour
        /// field throws on Equals.
        /// </summary>
        public string setTrattamento(Dettaglioordini itemDettaglio)
        {
            string strReturn = string.Empty;
            // Equal, non-empty treatments print once under the generic label. Example: outer "A",
            // inner "A" gives a single line with A.
            if (!itemDettaglio.trattsupext.Equals(string.Empty) && itemDettaglio.trattsupint.Equals(itemDettaglio.trattsupext))
            {
                strReturn += "\n" + FppTranslatorMsg.GetValue("ID_Tratt", "") + ": " + itemDettaglio.trattsupext;
            }
            // Differing treatments print separate outer and inner lines. Example: outer "A", inner
            // "B" gives both; outer "A", inner "" gives only the outer line.
            if (!itemDettaglio.trattsupext.Equals(string.Empty) && !itemDettaglio.trattsupext.Equals(itemDettaglio.trattsupint))
            {
                strReturn += "\n" + FppTranslatorMsg.GetValue("ID_Tratt_Sup_Esterno", "") + ": " + itemDettaglio.trattsupext;
            }
            // An inner treatment prints on its own only when it differs from the outer one.
            // Example: outer "", inner "B" gives only the inner line.
            if (!itemDettaglio.trattsupint.Equals(string.Empty) && !itemDettaglio.trattsupint.Equals(itemDettaglio.trattsupext))
            {
                strReturn += "\n" + FppTranslatorMsg.GetValue("ID_Tratt_Sup_Interno", "") + ": " + itemDettaglio.trattsupint;
            }
            // One colour line appears when either colour is set. The label ends with ": " and each
            // colour is prefixed with a space.
            if (!itemDettaglio.coloreext.Equals(string.Empty) || !itemDettaglio.coloreint.Equals(string.Empty))
            {
                strReturn += "\n" + FppTranslatorMsg.GetValue("ID_Colore", "") + ": ";
                if (!itemDettaglio.coloreext.Equals(string.Empty))
                {
                    strReturn += " " + itemDettaglio.coloreext;
                }
                // The inner colour is added only when it is set and differs from the outer one.
                // Example: outer R, inner G gives " R G"; R and R gives " R"; empty and G gives "
                // G".
                if (!itemDettaglio.coloreext.Equals(itemDettaglio.coloreint) && !itemDettaglio.coloreint.Equals(string.Empty))
                {
                    strReturn += " " + itemDettaglio.coloreint;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Chooses the quantity caption for per-piece free typologies: ID_Conf when true, ID_Qta
        /// when false.
        /// </summary>
        public string getconfOrQta(bool isUseMinSupply)
        {
            string OrQta;
            if (isUseMinSupply == true)
            {
                OrQta = FppTranslatorMsg.GetValue("ID_Conf", "");
            }
            else
            {
                OrQta = FppTranslatorMsg.GetValue("ID_Qta", "");
            }
            return OrQta;
        }
        #endregion

    }
}
