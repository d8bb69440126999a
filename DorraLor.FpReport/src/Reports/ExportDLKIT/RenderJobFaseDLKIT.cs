/*
 * Builds the body of a production control plan by appending C1Preview render objects to the given
 * C1PrintDocument, all from the constructor. It writes up to three parts in order: job-level
 * controls grouped by consecutive Fase, structure-level controls grouped by consecutive Struttura
 * then Fase, and a closing shipping declaration with date and signature cells. Ristampa prints a
 * structure's collected controls again for each extra unit when its item quantity exceeds one. The
 * static stampa helpers append a divider, a date/checked-by row or a page break. Grouping compares
 * each entry only with the previous one, so equal Fase and Struttura values must be adjacent in
 * the input lists.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Reports.Export;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLor.FpReport.Reports.ExportDLKIT
{
    /// <summary>
    /// All output is produced in the constructor; an instance built with the parameterless
    /// constructor adds nothing to any document.
    /// </summary>
    class RenderJobFaseDLKIT : RenderBasePageDLKIT
    {
        /// <summary>
        /// Item info of the structure being printed. It is replaced on each new Struttura and until
        /// then still describes the previous structure, which is what the pending Ristampa calls
        /// need.
        /// </summary>
        protected JobItemInfo _jobItemInfo;
        public RenderJobFaseDLKIT()
        {

        }

        /// <summary>
        /// Each section is gated by dcpf flags: FasiCommessa and FasiStruttura enable the two
        /// control sections, VisualizzaNC the non-conformity lists, DividiStrutture the page breaks
        /// between structures, and RipetiPerQtaVoce the per-unit copies. The closing declaration is
        /// appended in every case, even when both lists are empty.
        /// </summary>
        public RenderJobFaseDLKIT(C1PrintDocument doc, List<JobItemData> jobItems, string jobName, FpReportParamObject fprpo, MainMenuExpDLKIT mainMenuExp, DocumentDLKITPageCfg dcpf, List<FasiControlliCommessa> listaControlliCommessa, List<FasiControlliStruttura> listaControlliStrutture)
            : base(doc, 1, 1, fprpo.DocCEReference, dcpf)

        {
            // Base font size from the page config; body tables use it and headings use 1.3 times
            // it.
            int baseFontSize = dcpf.PageFontSize;

            // Heading size, 1.3 times the page font, so a PageFontSize of 10 gives 13.
            float fontBig = 1.3f * baseFontSize;

            // Padding applied to the cells of the closing declaration table.
            int fliferPage = 3;

            int riga = 0;
            // Set only when the job section actually printed something; it decides whether a page
            // break separates that section from the structure section.
            bool CI_Controlli_Commessa = false;
            //  CONTROLLI IN COMMESSA

            if (dcpf.FasiCommessa)
            {
                // One running row index shared by every table created in this section; each new
                // table writes at the current value, then the counter moves on.
                int indexRow = 0;

                if (listaControlliCommessa.Count > 0)
                {
                    
                    CI_Controlli_Commessa = true;
                    // Title block: the job id comes from the first entry only, so all entries are
                    // expected to share the same IdCommessa.
                    RenderText rtTitolo = new RenderText(doc);

                    rtTitolo.Style.TextAlignHorz = AlignHorzEnum.Center;
                    rtTitolo.Style.FontBold = true;
                    rtTitolo.Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Regular);

                    rtTitolo.Text = FppTranslator.FppTranslatorMsg.GetValue("PIANO_CONTROLLO_PRODUZIONE", ":") + "\n" + FppTranslator.FppTranslatorMsg.GetValue("COMMESSA", "") + listaControlliCommessa[0].IdCommessa + " " + CurrentJob.JobName;

                    doc.Body.Children.Add(rtTitolo);


                    // An empty string means no Fase heading has been printed yet. If the first
                    // entry's Fase is itself empty, it never differs from this value, so that
                    // entry gets a divider instead of a heading.
                    string faseOld = "";

                    RenderTable rtabInterna = new RenderTable();

                    foreach (FasiControlliCommessa fasiControlloCommessa in listaControlliCommessa)
                    {
                        // A new Fase after an earlier one first closes the previous group with a
                        // divider and the date/checked-by row; the first group has nothing to
                        // close.
                        if (fasiControlloCommessa.Fase != faseOld && faseOld != "")
                        {
                            stampaLineaDivisoria(doc);

                            stampaDataControllatoDa(doc, baseFontSize);
                        }

                        // Opening a group prints a gray, centered heading with the Fase name in
                        // the larger font; further controls in the same Fase are only separated by
                        // a thin divider.
                        if (fasiControlloCommessa.Fase != faseOld)
                        {
                            RenderTable rtFase = new RenderTable();

                            rtFase.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                            rtFase.Cells[indexRow, 0].Style.BackColor = System.Drawing.Color.LightGray;
                            rtFase.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);
                            rtFase.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                            rtFase.Cells[indexRow, 0].Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Regular);
                            rtFase.Cells[indexRow, 0].Text = fasiControlloCommessa.Fase;

                            faseOld = fasiControlloCommessa.Fase;

                            doc.Body.Children.Add(rtFase);

                            indexRow++;
                        }
                        else
                        {
                            stampaLineaDivisoria(doc);
                            indexRow++;
                        }


                        // Control name and description, preceded by a blank line.
                        RenderTable rkDescrizione = new RenderTable();

                        rkDescrizione.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                        rkDescrizione.Cells[indexRow, 0].Text = "\n" + fasiControlloCommessa.Nome + ": " + fasiControlloCommessa.Descrizione;
                        doc.Body.Children.Add(rkDescrizione);

                        indexRow++;

                        RenderTable rtTipoCampionamento = new RenderTable();

                        rtTipoCampionamento.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                        // A non-zero sampling frequency is multiplied by 100 and shown in brackets
                        // after the sampling type, so 0.25 prints as (25%); zero omits the bracket
                        // entirely.
                        if (fasiControlloCommessa.FrequenzaCampionamento != 0)
                        {
                            rtTipoCampionamento.Cells[indexRow, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloCommessa.Campionamento + " (" + fasiControlloCommessa.FrequenzaCampionamento * 100 + "%)";
                        }
                        else
                        {
                            rtTipoCampionamento.Cells[indexRow, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloCommessa.Campionamento;
                        }

                        indexRow++;

                        rtTipoCampionamento.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                        rtTipoCampionamento.Cells[indexRow, 0].Text = "\n\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") + "\n";

                        indexRow++;

                        rtTipoCampionamento.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                        // Non-conformity label, closed by a gray bottom rule.
                        rtTipoCampionamento.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                        rtTipoCampionamento.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        indexRow++;

                        doc.Body.Children.Add(rtTipoCampionamento);

                        if (dcpf.VisualizzaNC)
                        {
                            foreach (NonConformita nc in fasiControlloCommessa.NonConformita)
                            {


                                RenderTable rkNC = new RenderTable();
                                rkNC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                                if (nc.Nome == "NoNC")
                                {
                                    rkNC.Cells[indexRow, 0].Text = nc.Nome + ": " + nc.Descrizione;
                                }
                                else
                                {
                                    rkNC.Cells[indexRow, 0].Text = "\u0007 " + nc.Nome + ": " + nc.Descrizione;
                                }

                                doc.Body.Children.Add(rkNC);

                                indexRow++;
                            }
                        }
                        // Corrective action label with a gray bottom rule; the second increment
                        // after adding this table leaves one row index unused before the cause
                        // block.
                        RenderTable rtStampaAC = new RenderTable();

                        rtStampaAC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                        rtStampaAC.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                        rtStampaAC.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        indexRow++;

                        doc.Body.Children.Add(rtStampaAC);

                        indexRow++;

                        RenderTable rtStampaCausa = new RenderTable();

                        rtStampaCausa.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                        rtStampaCausa.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                        rtStampaCausa.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        indexRow++;
                        // A single space in the next row adds a second, visually blank row under
                        // the cause label.
                        rtStampaCausa.Cells[indexRow, 0].Text = " ";
                        doc.Body.Children.Add(rtStampaCausa);

                        indexRow++;
                    }

                    // Closes the last Fase group, which the loop itself only closes when a later
                    // Fase follows.
                    stampaLineaDivisoria(doc);

                    stampaDataControllatoDa(doc, baseFontSize);
                }
            }


            //  CONTROLLI PER STRUTTURE

            if (dcpf.FasiStruttura && dcpf.FasiCommessa && CI_Controlli_Commessa && listaControlliStrutture.Count > 0)
            {
                // The structure section starts on a new page only when both sections are enabled,
                // the job section printed at least one control and structure controls follow.
                stampaSaltoPagina(doc);
            }

            // Running row index shared by all tables of the structure section, playing the role
            // indexRow plays above.
            int strutture = 0;

            if (dcpf.FasiStruttura && listaControlliStrutture.Count > 0) 
            { 
                string FaseOld = "";
                string strutturaOld = "";

                RenderTable rtabInterna = new RenderTable();

                // Count of structures started so far; it is the number shown in each structure
                // heading and is passed to Ristampa for that structure's copies.
                int numeroStrutture = 0;

                // Pending repeat state for the previous structure: set when its item quantity
                // exceeds one, with _qta holding that quantity and _tmp its controls, consumed
                // when the next structure starts or after the loop.
                bool _Check_Ripeti_x_qta = false;
                int _qta = 0;

                List<FasiControlliStruttura> _tmp = new List<FasiControlliStruttura>();

                foreach (FasiControlliStruttura fasiControlloStruttura in listaControlliStrutture)
                {
                    bool primoGiro = false;

                    // A new Struttura value starts a structure block; primoGiro then forces a Fase
                    // heading even when the Fase name matches the previous structure's last one.
                    if (fasiControlloStruttura.Struttura != strutturaOld)
                    {
                        primoGiro = true;

                        // Closes the last Fase of the previous structure before anything of the
                        // new one is printed.
                        if (numeroStrutture != 0)
                        {
                            stampaLineaDivisoria(doc);
                            stampaDataControllatoDa(doc, baseFontSize);
                        }

                        // Copies 2 to _qta of the previous structure are printed here, before
                        // numeroStrutture is incremented and _jobItemInfo is replaced, so each
                        // copy shows the previous structure's number, quantity and image. For a
                        // quantity of 3, Ristampa runs for i = 2 and i = 3.
                        if (_Check_Ripeti_x_qta && dcpf.RipetiPerQtaVoce && _qta > 1)
                        {
                            for (int i = 2; i <= _qta; i++)
                            {
                                Ristampa(doc, _tmp, dcpf, _jobItemInfo, numeroStrutture, i);

                            }
                            // Cleared after use so the next structure's controls are not printed
                            // with these.
                            _tmp.Clear();
                        }

                        // With DividiStrutture, each structure after the first starts on a new
                        // page; Ristampa adds its own break before each copy.
                        if (dcpf.DividiStrutture && numeroStrutture != 0)
                        {
                            stampaSaltoPagina(doc);
                           
                        }

                        numeroStrutture++;

                        RenderTable rtStruttura = new RenderTable(doc);

                        rtStruttura.Style.TextAlignVert = AlignVertEnum.Center;
                        rtStruttura.Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Bold);


                        int quantita;
                        // Characters 6 and 7 of Struttura are parsed as a 1-based index into
                        // jobItems, so if they read 03, jobItems[2] is used. A string shorter than
                        // eight characters makes Substring throw, and a failed parse leaves 0,
                        // which makes the jobItems indexer throw.
                        int.TryParse(fasiControlloStruttura.Struttura.Substring(6, 2), out quantita);

                        // _jobItemInfo is replaced only here, after any pending copies of the
                        // previous structure were printed.
                        _jobItemInfo = new JobItemInfo(jobItems[quantita - 1]);

                        rtStruttura.Cells[strutture, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                        rtStruttura.Cells[strutture, 0].Style.TextAlignVert = AlignVertEnum.Center;
                        rtStruttura.Cells[strutture, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", " ") + numeroStrutture + ": " + fasiControlloStruttura.Struttura;

                        rtStruttura.Cells[strutture, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
                        rtStruttura.Cells[strutture, 1].Style.TextAlignVert = AlignVertEnum.Center;

                        // With repetition enabled and more than one unit, this heading is copy 1
                        // of the total, e.g. 1/3, and Ristampa prints the rest; otherwise the
                        // plain quantity is shown.
                        if ((_jobItemInfo.quantity > 1) & (dcpf.RipetiPerQtaVoce))
                        {
                            rtStruttura.Cells[strutture, 1].Text = "\t" + FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") +
                                    1 + "" + "/" + _jobItemInfo.quantity;
                        }
                        else
                        {
                            rtStruttura.Cells[strutture, 1].Text = "\t" + FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") +
                                _jobItemInfo.quantity;

                        }
                        // Reset for every structure, so a structure with quantity one leaves no
                        // copies pending.
                        _Check_Ripeti_x_qta = false;

                        // Records the repeat state for this structure and collects every entry of
                        // the whole list with the same Struttura into _tmp, not only the adjacent
                        // ones.
                        if (_jobItemInfo.quantity > 1)
                        {
                            _Check_Ripeti_x_qta = true;
                            _qta = _jobItemInfo.quantity;

                            foreach (FasiControlliStruttura fasiControlloStruttura1 in listaControlliStrutture)
                            {
                                if (fasiControlloStruttura1.Struttura == fasiControlloStruttura.Struttura)
                                {
                                    _tmp.Add(fasiControlloStruttura1);
                                }
                            }
                        }

                        // Remembered so the following entries of the same structure skip this
                        // block.
                        strutturaOld = fasiControlloStruttura.Struttura;


                        // The third column holds the item's bitmap, scaled with its aspect ratio
                        // kept and centered, in a row of height 20.
                        rtStruttura.Rows[strutture].Height = 20;
                        rtStruttura.Cells[strutture, 2].Style.Padding.All = 2;
                        rtStruttura.Cells[strutture, 2].Image = _jobItemInfo.GetBitmap();
                        rtStruttura.Cells[strutture, 2].Style.ImageAlign.KeepAspectRatio = true;
                        rtStruttura.Cells[strutture, 2].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        doc.Body.Children.Add(rtStruttura);

                        strutture++;
                       
                    }
                    //Nuovo paragrafo per ogni FASE

                    if (fasiControlloStruttura.Fase != FaseOld && FaseOld != "" && !primoGiro)
                    {
                        // Closes the previous Fase within the same structure; on a structure's
                        // first entry this is skipped because the structure change already closed
                        // it.
                        stampaLineaDivisoria(doc);

                        stampaDataControllatoDa(doc, baseFontSize);
                    }
                    // The heading joins the Fase and the structure, and FaseOld carries over
                    // between structures, so primoGiro is what gives a repeated Fase its own
                    // heading in a new structure.
                    if ((fasiControlloStruttura.Fase != FaseOld) | primoGiro)
                    {
                        RenderTable rtabFase = new RenderTable();

                        rtabFase.Cells[strutture, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                        rtabFase.Cells[strutture, 0].Style.BackColor = System.Drawing.Color.LightGray;
                        rtabFase.Cells[strutture, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        rtabFase.Cells[strutture, 0].Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Regular);
                        rtabFase.Cells[strutture, 0].Text = fasiControlloStruttura.Fase + " - " + FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", ":") + " " + fasiControlloStruttura.Struttura;
                        
                        doc.Body.Children.Add(rtabFase);

                        FaseOld = fasiControlloStruttura.Fase;

                        strutture++;
                    }
                    else
                    {
                        // Controls within the same Fase are separated by a divider only.
                        stampaLineaDivisoria(doc);
                        strutture++;
                    }

                    //DESCRIZIONE del controllo
                    RenderTable rkDescrizione = new RenderTable();
                    // Unlike the job section, description, sampling, outcome choices and NC label
                    // share one table here, each on its own row.
                    rkDescrizione.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                    rkDescrizione.Cells[strutture, 0].Text = "\n" + fasiControlloStruttura.Nome + ": " + fasiControlloStruttura.Descrizione;

                    strutture++;

                    // Same percentage rule as the job section: a non-zero frequency times 100 in
                    // brackets, zero omits it.
                    if (fasiControlloStruttura.FrequenzaCampionamento != 0)
                    {
                        rkDescrizione.Cells[strutture, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloStruttura.Campionamento + " (" + fasiControlloStruttura.FrequenzaCampionamento * 100 + "%)";
                    }
                    else
                    {
                        rkDescrizione.Cells[strutture, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloStruttura.Campionamento;
                    }

                    strutture++;
                    rkDescrizione.Cells[strutture, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                    rkDescrizione.Cells[strutture, 0].Text = "\n\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") + "\n";

                    strutture++;


                    rkDescrizione.Cells[strutture, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                    rkDescrizione.Cells[strutture, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                    rkDescrizione.Cells[strutture, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    doc.Body.Children.Add(rkDescrizione);

                    strutture++;


                    //NON CONFORMITA

                    if (dcpf.VisualizzaNC)
                    {
                        foreach (NonConformita nc in fasiControlloStruttura.NonConformita)
                        {
                            RenderTable rkNC = new RenderTable();

                            rkNC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                            if (nc.Nome == "NoNC")
                            {
                                rkNC.Cells[strutture, 0].Text = nc.Nome + ":\t" + nc.Descrizione;
                            }
                            else
                            {
                                rkNC.Cells[strutture, 0].Text = "\u0007" + nc.Nome + ":\t" + nc.Descrizione;
                            }

                            doc.Body.Children.Add(rkNC);
                            strutture++;
                        }
                        // After the list, an empty row with a gray bottom rule is added, even when
                        // the control has no non-conformities.
                        RenderTable rtVuota = new RenderTable();
                        rtVuota.Cells[strutture, 0].Text = "";
                        rtVuota.Cells[strutture, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        doc.Body.Children.Add(rtVuota);
                        strutture++;
                    }

                    //Azioni correttive
                    RenderTable rtStampaAC = new RenderTable();

                    rtStampaAC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                    rtStampaAC.Cells[strutture, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                    rtStampaAC.Cells[strutture, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    strutture++;


                    doc.Body.Children.Add(rtStampaAC);
                    strutture++;
                    //Causa Nc

                    RenderTable rtStampaCausa = new RenderTable();

                    rtStampaCausa.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                    rtStampaCausa.Cells[strutture, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                    rtStampaCausa.Cells[strutture, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    strutture++;
                    rtStampaCausa.Cells[strutture, 0].Text = " ";
                    doc.Body.Children.Add(rtStampaCausa);

                    strutture++;
                }


                // Closes the final Fase of the last structure.
                stampaLineaDivisoria(doc);

                stampaDataControllatoDa(doc, baseFontSize);

                // The last structure's copies are printed after the loop, because no further
                // Struttura change will trigger them; _jobItemInfo and numeroStrutture still refer
                // to that structure here.
                if (_Check_Ripeti_x_qta && dcpf.RipetiPerQtaVoce && _qta>1)
                {
                    for (int i = 2; i <= _qta; i++)
                    {
                        Ristampa(doc, _tmp, dcpf, _jobItemInfo, numeroStrutture, i);

                    }
                    _tmp.Clear();
                }


            }

            // riga becomes 1, so the declaration text goes in row 1 and the date and signature
            // labels in row 2.
            riga++;

            //Dichiarazione di corretta produzione
            RenderTable rtPrduzione = new RenderTable(doc);

            rtPrduzione.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);
            // The whole declaration table gets a gray background, padding of fliferPage and a gray
            // bottom rule.
            rtPrduzione.Style.BackColor = System.Drawing.Color.LightGray;
            rtPrduzione.Style.Padding.All = fliferPage;
            rtPrduzione.Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);

            rtPrduzione.Cells[riga, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("MATERIALE_IDONEO_ALLA_SPEDIZIONE", "") + "\n";

            riga++;

            rtPrduzione.Cells[riga, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            rtPrduzione.Cells[riga, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("DATA", ": ");

           
            rtPrduzione.Cells[riga, 1].Style.TextAlignHorz = AlignHorzEnum.Center;
            // The signature label is followed by trailing spaces.
            rtPrduzione.Cells[riga, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("FIRMA", ": ") + "                            ";

            doc.Body.Children.Add(rtPrduzione);
        }
        /// <summary>
        /// Prints copy _i of one structure from the controls collected in _tmp, labelling the
        /// quantity as _i over the total, e.g. 2/3; the strutture parameter is only the number
        /// shown in the heading. Any exception is logged and swallowed, so content already appended
        /// stays and the caller goes on with the next copy. An empty _tmp makes ElementAt(0) throw
        /// before the heading is added.
        /// </summary>
        private static void Ristampa(C1PrintDocument doc, List<FasiControlliStruttura> _tmp, DocumentDLKITPageCfg dcpf, JobItemInfo _JobItemInfoRistampa, int strutture, int _i)
        {
            int baseFontSize = dcpf.PageFontSize;

            float fontBig = 1.3f * baseFontSize;

            // Starts empty so the first control opens a Fase heading, unless its Fase is itself
            // empty, in which case it gets a divider.
            string faseOld = "";

            try
            {
                // Each copy starts on a new page when DividiStrutture is set, like the break
                // before each structure after the first.
                if (dcpf.DividiStrutture)
                {
                    stampaSaltoPagina(doc);

                }

                RenderTable rtStruttura = new RenderTable(doc);

                int indexRow = 0;

                rtStruttura.Style.TextAlignVert = AlignVertEnum.Center;
                rtStruttura.Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Bold);

                rtStruttura.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                rtStruttura.Cells[indexRow, 0].Style.TextAlignVert = AlignVertEnum.Center;
                rtStruttura.Cells[indexRow, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", "") + " " + strutture + ": " + _tmp.ElementAt(0).Struttura;

                rtStruttura.Cells[indexRow, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
                rtStruttura.Cells[indexRow, 1].Style.TextAlignVert = AlignVertEnum.Center;

                rtStruttura.Cells[indexRow, 1].Text = "\t" + FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") + _i + "/" + _JobItemInfoRistampa.quantity;

                rtStruttura.Rows[indexRow].Height = 20;
                rtStruttura.Cells[indexRow, 2].Style.Padding.All = 2;
                rtStruttura.Cells[indexRow, 2].Image = _JobItemInfoRistampa.GetBitmap();
                rtStruttura.Cells[indexRow, 2].Style.ImageAlign.KeepAspectRatio = true;
                rtStruttura.Cells[indexRow, 2].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                doc.Body.Children.Add(rtStruttura);

                indexRow++;

                // primoGiro prevents closing a Fase before the first one; it turns false at the
                // end of each control.
                bool primoGiro = true;

                foreach (FasiControlliStruttura fasiControlloStruttura in _tmp)
                {
                    //Nuovo paragrafo per ogni FASE

                    if (fasiControlloStruttura.Fase != faseOld)
                    {
                        // A Fase change closes the previous group first, except on the first
                        // control.
                        if (!primoGiro)
                        {
                            stampaLineaDivisoria(doc);

                            stampaDataControllatoDa(doc, baseFontSize);
                        }

                        RenderTable rtabControllo = new RenderTable();

                        rtabControllo.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                        rtabControllo.Cells[indexRow, 0].Style.BackColor = System.Drawing.Color.LightGray;
                        rtabControllo.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        rtabControllo.Cells[indexRow, 0].Style.Font = new System.Drawing.Font("Arial", fontBig, System.Drawing.FontStyle.Regular);
                        rtabControllo.Cells[indexRow, 0].Text = fasiControlloStruttura.Fase + " - " + FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", ":") + " " + fasiControlloStruttura.Struttura;

                        doc.Body.Children.Add(rtabControllo);

                        // Remembered so later controls of the same Fase only get a divider.
                        faseOld = fasiControlloStruttura.Fase;

                        indexRow++;
                    }
                    else
                    {
                        // Controls within the same Fase are separated by a divider only.
                        stampaLineaDivisoria(doc);
                        indexRow++;
                    }

                    //DESCRIZIONE del controllo
                    RenderTable rkDescrizione = new RenderTable();
                    // The blocks below match the constructor's structure section row for row, so a
                    // layout change there should be repeated here.
                    rkDescrizione.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);
                    rkDescrizione.Cells[indexRow, 0].Text = "\n" + fasiControlloStruttura.Nome + ": " + fasiControlloStruttura.Descrizione;

                    indexRow++;

                    if (fasiControlloStruttura.FrequenzaCampionamento != 0)
                    {
                        rkDescrizione.Cells[indexRow, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloStruttura.Campionamento + " (" + fasiControlloStruttura.FrequenzaCampionamento * 100 + "%)";
                    }
                    else
                    {
                        rkDescrizione.Cells[indexRow, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + fasiControlloStruttura.Campionamento;
                    }

                    indexRow++;

                    rkDescrizione.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                    rkDescrizione.Cells[indexRow, 0].Text = "\n\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") + "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") + "\n";

                    indexRow++;


                    rkDescrizione.Cells[indexRow, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                    rkDescrizione.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                    rkDescrizione.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    doc.Body.Children.Add(rkDescrizione);

                    indexRow++;


                    //NON CONFORMITA

                    if (dcpf.VisualizzaNC)
                    {
                        foreach (NonConformita nc in fasiControlloStruttura.NonConformita)
                        {
                            RenderTable rkNC = new RenderTable();

                            rkNC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                            if (nc.Nome == "NoNC")
                            {
                                rkNC.Cells[indexRow, 0].Text = nc.Nome + ":\t" + nc.Descrizione;
                            }
                            else
                            {
                                rkNC.Cells[indexRow, 0].Text = "\u0007" + nc.Nome + ":\t" + nc.Descrizione;
                            }

                            doc.Body.Children.Add(rkNC);

                            indexRow++;
                        }


                        // An empty row with a gray rule closes the NC list, as in the constructor.
                        RenderTable rtVuota = new RenderTable();
                        rtVuota.Cells[indexRow, 0].Text = "";
                        rtVuota.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                        doc.Body.Children.Add(rtVuota);
                        indexRow++;
                    }



                    //Azioni correttive
                    RenderTable rtStampaAC = new RenderTable();

                    rtStampaAC.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                    rtStampaAC.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                    rtStampaAC.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    indexRow++;


                    doc.Body.Children.Add(rtStampaAC);

                    indexRow++;


                    //Causa Nc

                    RenderTable rtStampaCausa = new RenderTable();

                    rtStampaCausa.Style.Font = new System.Drawing.Font("Arial", baseFontSize, System.Drawing.FontStyle.Regular);

                    rtStampaCausa.Cells[indexRow, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                    rtStampaCausa.Cells[indexRow, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
                    indexRow++;
                    rtStampaCausa.Cells[indexRow, 0].Text = " ";
                    doc.Body.Children.Add(rtStampaCausa);

                    indexRow++;

                    primoGiro = false;
                }
                // Closes the copy's last Fase group.
                stampaLineaDivisoria(doc);

                stampaDataControllatoDa(doc, baseFontSize);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, with the method name as prefix.
                LogUtils.WriteLogException("(RenderJobFaseDLKIT) Ristampa - EXCEPTION: " + ex.Message);
            }
        }


        /// <summary>
        /// Appends a two-cell row with the translated date label on the left and the checked-by
        /// label on the right, each given a dotted filler as the second GetValue argument. It
        /// follows the closing divider of each Fase group.
        /// </summary>
        private static void stampaDataControllatoDa(C1PrintDocument doc, int pageFont)
        {
            RenderTable rkreturnFaseControlli = new RenderTable();

            rkreturnFaseControlli.Style.Padding.All = 3;
            rkreturnFaseControlli.Style.Font = new System.Drawing.Font("Arial", pageFont, System.Drawing.FontStyle.Regular);
            rkreturnFaseControlli.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Left;

            rkreturnFaseControlli.Cells[0, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("DATA", " ............................");
            rkreturnFaseControlli.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
            rkreturnFaseControlli.Cells[0, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("CONTROLLATO_DA", " ............................");

            doc.Body.Children.Add(rkreturnFaseControlli);
        }

        /// <summary>
        /// Appends a one-cell gray row with a gray bottom rule and a height of altezzaLinea, 1 by
        /// default; the calls in this class all use the default. It separates controls and comes
        /// before each date/checked-by row.
        /// </summary>
        private static void stampaLineaDivisoria(C1PrintDocument doc, int altezzaLinea = 1)
        {
            RenderTable rkLineaDivisoriaFaseControlli = new RenderTable();

            rkLineaDivisoriaFaseControlli.Cells[0, 0].Style.BackColor = System.Drawing.Color.LightGray;
            rkLineaDivisoriaFaseControlli.Cells[0, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
            rkLineaDivisoriaFaseControlli.Rows[0].Height = altezzaLinea;

            rkLineaDivisoriaFaseControlli.Cells[0, 0].Text = " ";

            doc.Body.Children.Add(rkLineaDivisoriaFaseControlli);
        }

        /// <summary>
        /// Appends an empty text object whose BreakAfter is Page, so whatever is added next starts
        /// on a new page.
        /// </summary>
        private static void stampaSaltoPagina(C1PrintDocument doc)
        {
            doc.Body.Children.Add(new RenderText() { Text = "", BreakAfter = BreakEnum.Page });
        }
    }
}
