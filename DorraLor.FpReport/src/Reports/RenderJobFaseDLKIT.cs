/*
 * Builds the body of the DLKIT production control plan by appending render objects, in order, to
 * the document body from inside the constructor. The base constructor installs the footer before
 * that. A job-level section lists each control under its phase, showing sampling, outcome choices,
 * optional non-conformities, corrective action and cause. A structure-level section then repeats
 * this per structure, under a header with quantity and picture. When repetition is enabled and an
 * item's quantity exceeds one, Ristampa prints copies 2 to N from controls collected in a
 * temporary list. Static helpers add separators, date/checked-by rows, page breaks and
 * non-conformity lists.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DorraLor.FpReport.Wpf.CC;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// class for format the body
    /// in the Constructor we print all the Fasi
    /// </summary>
    class RenderJobFaseDLKIT : RenderBasePageDLKIT
    {
        /// <summary>
        /// Item info for the structure being printed. It is replaced at each new structure and
        /// still holds the previous item when that item's repeat copies are flushed.
        /// </summary>
        protected JobItemInfo _jobItemInfo;

        public RenderJobFaseDLKIT()
            : base()
        {
        }

        /// <summary>
        /// Everything is appended to doc.Body in call order, so the printed layout follows the
        /// order of both control lists. Phases and structures are grouped only by consecutive equal
        /// values.
        /// </summary>
        public RenderJobFaseDLKIT(C1.C1Preview.C1PrintDocument doc, List<JobItemData> jobItems, string jobName,
            FpReportParamObject fprpo,
            MainMenuExpDLKIT mainMenuExp, DocumentDLKITPageCfg dcpf,
            List<FasiControlliCommessa> listaControlliCommessa, List<FasiControlliStruttura> listaControlliStrutture)
            : base(doc, 1, 1, fprpo.DocCEReference, dcpf)
        {
            #region Intestazione
            int pageFont = dcpf.PageFontSize;

            // Titles are 30% larger than body text, so a page font of 10 gives titles of 13.
            var titleFontSize = pageFont * 1.3f;

            int padding = 3;
            int i = 0;

            // Records whether the job section printed anything; this decides the page break before
            // the structure section.
            bool stampato = false;
            #endregion

            #region Piano di Controllo
            if (dcpf.FasiCommessa)
            {
                int _i = 0;
                // An empty list prints nothing, not even the title, and leaves stampato false.
                if (listaControlliCommessa.Count > 0)
                {
                    stampato = true;
                    // Section title: translated heading, then the job id and the current job name.
                    RenderText dLKIT = new RenderText(doc);
                    dLKIT.Style.TextAlignHorz = AlignHorzEnum.Center;
                    dLKIT.Style.FontBold = true;
                    dLKIT.Style.Font = new Font("Arial", titleFontSize, FontStyle.Regular);
                    // Reading the first element is safe because Count is above zero; the job id
                    // comes from that first control.
                    dLKIT.Text = FppTranslator.FppTranslatorMsg.GetValue("PIANO_CONTROLLO_PRODUZIONE", ":") +
                                                        "\n" +
                                                        FppTranslator.FppTranslatorMsg.GetValue("COMMESSA", "")
                                                        + listaControlliCommessa[0].IdCommessa +
                                                         " " + CurrentJob.JobName;

                    doc.Body.Children.Add(dLKIT);


                    string fase = "";

                    // A phase is detected only by comparison with the previous control, so a phase
                    // that reappears later gets a new header. For phases A, A, B the output is:
                    // header A and first control; separator and second control; separator,
                    // date/checked-by row, header B and third control.
                    foreach (FasiControlliCommessa control in listaControlliCommessa)
                    {
                        // Closes the previous phase before a new header starts; this is skipped
                        // for the first control because fase starts empty.
                        if (control.Fase != fase && fase != "")
                        {
                            stampaLineaDivisoria(doc);
                            stampaDataControllatoDa(doc, pageFont);
                        }
                        if (control.Fase != fase)
                        {
                            RenderTable rtfase = new RenderTable();
                            rtfase.Cells[_i, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                            rtfase.Cells[_i, 0].Style.BackColor = Color.LightGray;
                            rtfase.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                            rtfase.Cells[_i, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                            rtfase.Cells[_i, 0].Style.Font = new Font("Arial", titleFontSize, FontStyle.Regular);
                            rtfase.Cells[_i, 0].Text = control.Fase;
                            fase = control.Fase;
                            doc.Body.Children.Add(rtfase);
                            _i++;
                        }
                        else
                        {
                            // Further controls in the same phase are divided by a separator line
                            // instead of a header.
                            stampaLineaDivisoria(doc);
                            _i++;
                        }

                        // Control name and description, each placed in its own table.
                        RenderTable rt = new RenderTable();
                        rt.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);

                        rt.Cells[_i, 0].Text = "\n" + control.Nome + ": " + control.Descrizione;
                        doc.Body.Children.Add(rt);
                        _i++;

                        RenderTable rt2 = new RenderTable();
                        rt2.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                        // The sampling frequency is shown as a percentage, so 0.5 prints as (50%).
                        // A frequency of zero omits the brackets.
                        if (control.FrequenzaCampionamento != 0)
                        {
                            rt2.Cells[_i, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") +
                                                    control.Campionamento +
                                                    " (" + (control.FrequenzaCampionamento * 100) + "%)";
                        }
                        else
                        {
                            rt2.Cells[_i, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + control.Campionamento;
                        }
                        _i++;

                        rt2.Cells[_i, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        // Row of outcome choices: not applicable, positive, negative, resolved.
                        rt2.Cells[_i, 0].Text = "\n\u0007 " +
                                                FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") +
                                                "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") +
                                                "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") +
                                                "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") +
                                                "\n";
                        _i++;
                        rt2.Cells[_i, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                        rt2.Cells[_i, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                        rt2.Cells[_i, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        _i++;
                        doc.Body.Children.Add(rt2);

                        // The control's existing non-conformities are listed only when the
                        // configuration enables it.
                        if (dcpf.VisualizzaNC)
                        {
                            StampaNC(doc, control.NonConformita, pageFont);
                        }

                        RenderTable rtac = new RenderTable();
                        rtac.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                        rtac.Cells[_i, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                        rtac.Cells[_i, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        _i++;
                        doc.Body.Children.Add(rtac);
                        _i++;

                        // Cause of non-conformity line with a bottom border, followed by a row
                        // holding a single space.
                        RenderTable rtnc = new RenderTable();
                        rtnc.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                        rtnc.Cells[_i, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                        rtnc.Cells[_i, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        _i++;
                        rtnc.Cells[_i, 0].Text = " ";
                        doc.Body.Children.Add(rtnc);
                        _i++;

                    }
                    // The loop closes a phase only when the next one begins, so the last phase is
                    // closed here.
                    stampaLineaDivisoria(doc);
                    stampaDataControllatoDa(doc, pageFont);
                }
            }
            // Page break between the two sections. It is added only when both are enabled, the job
            // section printed something, and structure controls exist.
            if (dcpf.FasiStruttura && dcpf.FasiCommessa && stampato && listaControlliStrutture.Count > 0)
            {
                stampaSaltoPagina(doc);
            }
            #endregion

            #region Fasi Struttura
            int _j = 0;
            if (dcpf.FasiStruttura && listaControlliStrutture.Count > 0)
            {
                string fase = "";
                string struttura = "";
                int strutture = 0;
                
                // These track the structure just printed: whether it needs repeat copies, its
                // quantity, and, in _tmp, its controls.
                bool scriviPrecedente = false;
                int quantita = 0;
                
                List<FasiControlliStruttura> _tmp = new List<FasiControlliStruttura>();
                foreach (FasiControlliStruttura control in listaControlliStrutture)
                {
                    bool isNewStructure = false;
                    // A new structure starts whenever Struttura differs from the previous
                    // control's value.
                    if (control.Struttura != struttura)
                    {
                        isNewStructure = true;
                        // Closes the last phase of the previous structure; strutture is zero only
                        // before the first structure.
                        if (strutture != 0)
                        {
                            stampaLineaDivisoria(doc);
                            stampaDataControllatoDa(doc, pageFont);
                        }
                        // Flushes the previous structure's repeat copies before any part of the
                        // new one is printed. It must run before _jobItemInfo is replaced and
                        // strutture is incremented, so the copies carry the previous item's
                        // picture and number. For example, quantity 3 prints copies labelled 2/3
                        // and 3/3.
                        if (scriviPrecedente == true && dcpf.RipetiPerQtaVoce && quantita > 1)
                        {
                            for (int _i = 2; _i <= quantita; _i++)
                            {
                                Ristampa(doc, _tmp, dcpf, _jobItemInfo, strutture, _i);
                            }
                            _tmp.Clear();
                        }
                        // Optional page break between structures, never before the first one.
                        if (dcpf.DividiStrutture && strutture != 0)
                        {
                            stampaSaltoPagina(doc);
                        }
                        strutture++;
                        // Structure header: label with sequence number and code, quantity, and
                        // picture in three cells.
                        RenderTable rtstruttura = new RenderTable(doc);
                        rtstruttura.Style.TextAlignVert = AlignVertEnum.Center;
                        rtstruttura.Style.Font = new Font("Arial", titleFontSize, FontStyle.Bold);
                        int _verifica;
                        // Characters 6 and 7 of the structure code are read as a one-based index
                        // into jobItems, so "03" selects jobItems[2]. A code shorter than 8
                        // characters makes Substring throw. An unparsable pair leaves 0, which
                        // gives index -1 and an out-of-range exception; neither is caught here.
                        int.TryParse(control.Struttura.Substring(6, 2), out _verifica);
                        _jobItemInfo = new JobItemInfo(jobItems[_verifica - 1]);
                        rtstruttura.Cells[_j, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                        rtstruttura.Cells[_j, 0].Style.TextAlignVert = AlignVertEnum.Center;
                        rtstruttura.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", " ") + strutture + ": " + control.Struttura;
                        rtstruttura.Cells[_j, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
                        rtstruttura.Cells[_j, 1].Style.TextAlignVert = AlignVertEnum.Center;
                        // With repetition on, this first copy is labelled 1/N; otherwise the plain
                        // quantity is shown.
                        if (_jobItemInfo.quantity > 1 && dcpf.RipetiPerQtaVoce)
                        {
                            rtstruttura.Cells[_j, 1].Text =
                                "\t" + FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") + "1/" + _jobItemInfo.quantity;
                        }
                        else
                            rtstruttura.Cells[_j, 1].Text =
                                "\t" + FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") + _jobItemInfo.quantity;
                        scriviPrecedente = false;
                        // Collects every control with the same Struttura from the whole list, not
                        // only consecutive ones, for Ristampa to reprint later.
                        if (_jobItemInfo.quantity > 1)
                        {
                            scriviPrecedente = true;
                            quantita = _jobItemInfo.quantity;
                            foreach (FasiControlliStruttura cont in listaControlliStrutture)
                            {
                                if (cont.Struttura == control.Struttura)
                                    _tmp.Add(cont);
                            }
                        }
                        struttura = control.Struttura;
                        // The header row has a fixed height of 20. The third cell shows the item
                        // picture scaled with its aspect ratio kept.
                        rtstruttura.Rows[_j].Height = 20;
                        rtstruttura.Cells[_j, 2].Style.Padding.All = 2;
                        rtstruttura.Cells[_j, 2].Image = _jobItemInfo.GetBitmap(false);
                        rtstruttura.Cells[_j, 2].Style.ImageAlign.KeepAspectRatio = true;
                        rtstruttura.Cells[_j, 2].Style.ImageAlign.AlignHorz =
                            ImageAlignHorzEnum.Center;
                        doc.Body.Children.Add(rtstruttura);
                        _j++;
                    }
                    // A phase change inside one structure closes the previous phase; at a new
                    // structure that closing was already done above.
                    if (control.Fase != fase && fase != "" && !isNewStructure)
                    {
                        stampaLineaDivisoria(doc);
                        stampaDataControllatoDa(doc, pageFont);
                    }
                    // A phase header is printed at every new structure even when the phase name is
                    // unchanged, and its text also names the structure.
                    if ((control.Fase != fase) || isNewStructure)
                    {
                        RenderTable rtfase = new RenderTable();
                        rtfase.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        rtfase.Cells[_j, 0].Style.BackColor = Color.LightGray;
                        rtfase.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        rtfase.Cells[_j, 0].Style.Font = new Font("Arial", titleFontSize, FontStyle.Regular);
                        rtfase.Cells[_j, 0].Text = control.Fase + " - " + FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", ":") + " " + control.Struttura;
                        doc.Body.Children.Add(rtfase);
                        fase = control.Fase;
                        _j++;
                    }
                    else
                    {
                        stampaLineaDivisoria(doc);
                        _j++;
                    }

                    // Control body with the same content as in the job section, here built in a
                    // single table.
                    RenderTable rt = new RenderTable();
                    rt.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);

                    rt.Cells[_j, 0].Text = "\n" + control.Nome + ": " + control.Descrizione;
                    _j++;

                    if (control.FrequenzaCampionamento != 0)
                    {
                        rt.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") +
                                                control.Campionamento +
                                                " (" + (control.FrequenzaCampionamento * 100) + "%)";
                    }
                    else
                    {
                        rt.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + control.Campionamento;
                    }
                    _j++;
                    rt.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    rt.Cells[_j, 0].Text = "\n\u0007 " +
                                            FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") +
                                            "\n";
                    _j++;
                    rt.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                    rt.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                    rt.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    doc.Body.Children.Add(rt);
                    _j++;

                    // In this section a blank bordered row follows the non-conformity list,
                    // separating it from the corrective action line.
                    if (dcpf.VisualizzaNC)
                    {
                        StampaNC(doc, control.NonConformita, pageFont);
                        RenderTable rtspnc = new RenderTable();
                        rtspnc.Cells[_j, 0].Text = "";
                        rtspnc.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        doc.Body.Children.Add(rtspnc);
                        _j++;
                    }
                    
                    RenderTable rtac = new RenderTable();
                    rtac.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                    rtac.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                    rtac.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    _j++;
                    doc.Body.Children.Add(rtac);
                    _j++;

                    RenderTable rtnc = new RenderTable();
                    rtnc.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                    rtnc.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                    rtnc.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    _j++;
                    rtnc.Cells[_j, 0].Text = " ";
                    doc.Body.Children.Add(rtnc);
                    _j++;

                }
                
                // Closes the final phase and flushes the last structure's repeat copies, because
                // the loop does both only when the structure changes.
                stampaLineaDivisoria(doc);
                stampaDataControllatoDa(doc, pageFont);
                if (scriviPrecedente == true && dcpf.RipetiPerQtaVoce && quantita>1)
                {
                    for (int _i = 2; _i <= quantita; _i++)
                    {
                        Ristampa(doc, _tmp, dcpf, _jobItemInfo, strutture, _i);
                    }
                    _tmp.Clear();
                }
            }
            #endregion

            // Closing block, appended whatever the flags and lists contain: shipping suitability
            // line, then a row with date and signature labels.
            i++;
            RenderTable rowMoveMaterial = new RenderTable(doc);
            rowMoveMaterial.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
            rowMoveMaterial.Style.BackColor = Color.LightGray;
            rowMoveMaterial.Style.Padding.All = padding;
            rowMoveMaterial.Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
            rowMoveMaterial.Cells[i, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("MATERIALE_IDONEO_ALLA_SPEDIZIONE", "") + "\n";
            i++;
            rowMoveMaterial.Cells[i, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
            rowMoveMaterial.Cells[i, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("DATA", ": ");
            rowMoveMaterial.Cells[i, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            rowMoveMaterial.Cells[i, 1].Text = FppTranslator.FppTranslatorMsg.GetValue("FIRMA", ": ") + "                            ";
            doc.Body.Children.Add(rowMoveMaterial);

        }

        /// <summary>
        /// Ristampa
        /// </summary>
        private static void Ristampa(C1.C1Preview.C1PrintDocument doc, List<FasiControlliStruttura> _tmp, DocumentDLKITPageCfg dcpf, JobItemInfo _JobItemInfoRistampa, int strutture, int _i)
        {
            #region Intestazione
            // Prints one extra copy, number _i, of a structure from the controls in _tmp. It uses
            // the structure section's layout, with _i/quantity in the header.
            int pageFont = dcpf.PageFontSize;

            var titleFontSize = pageFont * 1.3f;
            #endregion
            #region Fasi Struttura
            string fase = "";
            try
            {
                // With DividiStrutture set, each copy starts on a new page.
                if (dcpf.DividiStrutture)
                {
                    stampaSaltoPagina(doc);
                }

                RenderTable rtstruttura = new RenderTable(doc);
                int _j = 0;
                rtstruttura.Style.TextAlignVert = AlignVertEnum.Center;
                rtstruttura.Style.Font = new Font("Arial", titleFontSize, FontStyle.Bold);
                rtstruttura.Cells[_j, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                rtstruttura.Cells[_j, 0].Style.TextAlignVert = AlignVertEnum.Center;
                // The structure code comes from the first collected control. An empty _tmp throws
                // here, abandoning the copy, and the exception is logged below.
                rtstruttura.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", "") + " " + strutture + ": " + _tmp.ElementAt(0).Struttura;
                rtstruttura.Cells[_j, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
                rtstruttura.Cells[_j, 1].Style.TextAlignVert = AlignVertEnum.Center;
                rtstruttura.Cells[_j, 1].Text =
                    "\t"+FppTranslator.FppTranslatorMsg.GetValue("QUANTITA", ": ") + _i +"/" +_JobItemInfoRistampa.quantity;
                rtstruttura.Rows[_j].Height = 20;
                rtstruttura.Cells[_j, 2].Style.Padding.All = 2;
                rtstruttura.Cells[_j, 2].Image = _JobItemInfoRistampa.GetBitmap(false);
                rtstruttura.Cells[_j, 2].Style.ImageAlign.KeepAspectRatio = true;
                rtstruttura.Cells[_j, 2].Style.ImageAlign.AlignHorz =
                    ImageAlignHorzEnum.Center;
                doc.Body.Children.Add(rtstruttura);
                _j++;
                // prima keeps a date/checked-by row from appearing before the first phase header.
                // Since fase starts empty, the first control always gets a header.
                bool prima = true;
                foreach (FasiControlliStruttura control in _tmp)
                {
                    if (control.Fase != fase)
                    {
                        if (!prima)
                        {
                            stampaLineaDivisoria(doc);
                            stampaDataControllatoDa(doc, pageFont);
                        }
                        RenderTable rtfase = new RenderTable();
                        rtfase.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        rtfase.Cells[_j, 0].Style.BackColor = Color.LightGray;
                        rtfase.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        rtfase.Cells[_j, 0].Style.Font = new Font("Arial", titleFontSize, FontStyle.Regular);
                        rtfase.Cells[_j, 0].Text = control.Fase + " - " + FppTranslator.FppTranslatorMsg.GetValue("STRUTTURA", ":") + " " + control.Struttura;
                        doc.Body.Children.Add(rtfase);
                        fase = control.Fase;
                        _j++;
                    }
                    else
                    {
                        stampaLineaDivisoria(doc);
                        _j++;
                    }

                    RenderTable rt = new RenderTable();
                    rt.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);

                    rt.Cells[_j, 0].Text = "\n" + control.Nome + ": " + control.Descrizione;
                    _j++;

                    if (control.FrequenzaCampionamento != 0)
                    {
                        rt.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") +
                                                control.Campionamento +
                                                " (" + (control.FrequenzaCampionamento * 100) + "%)";
                    }
                    else
                    {
                        rt.Cells[_j, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("ID_CAMPIONAMENTO", ": ") + control.Campionamento;
                    }
                    _j++;
                    rt.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    rt.Cells[_j, 0].Text = "\n\u0007 " +
                                            FppTranslator.FppTranslatorMsg.GetValue("NON_APPLICABILE", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("POSITIVO", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("NEGATIVO", "") +
                                            "\t\u0007 " + FppTranslator.FppTranslatorMsg.GetValue("RISOLTO", "") +
                                            "\n";
                    _j++;
                    rt.Cells[_j, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                    rt.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("NC", ":");
                    rt.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    doc.Body.Children.Add(rt);
                    _j++;

                    if (dcpf.VisualizzaNC)
                    {
                        StampaNC(doc, control.NonConformita, pageFont);
                        RenderTable rtspnc = new RenderTable();
                        rtspnc.Cells[_j, 0].Text = "";
                        rtspnc.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                        doc.Body.Children.Add(rtspnc);
                        _j++;
                    }

                    RenderTable rtac = new RenderTable();
                    rtac.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                    rtac.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("AZIONE_CORRETTIVA", ":");
                    rtac.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    _j++;
                    doc.Body.Children.Add(rtac);
                    _j++;

                    RenderTable rtnc = new RenderTable();
                    rtnc.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                    rtnc.Cells[_j, 0].Text = "\n" + FppTranslator.FppTranslatorMsg.GetValue("CAUSA_NC", ":");
                    rtnc.Cells[_j, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
                    _j++;
                    rtnc.Cells[_j, 0].Text = " ";
                    doc.Body.Children.Add(rtnc);
                    _j++;
                    prima = false;
                }

                // Closes the copy's last phase, because the loop closes a phase only when the next
                // one begins.
                stampaLineaDivisoria(doc);
                stampaDataControllatoDa(doc, pageFont);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. A failed copy leaves whatever it had already
                // appended, and the caller carries on.
                LogUtils.WriteLogException("(RenderJobFaseDLKIT) Ristampa - EXCEPTION: " + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// Appends a two-column row, with the date label on the left and the checked-by label on
        /// the right, to close a phase.
        /// </summary>
        private static void stampaDataControllatoDa(C1PrintDocument doc, int pageFont)
        {
            RenderTable dataStampa = new RenderTable();
            dataStampa.Style.Padding.All = 3;
            dataStampa.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
            dataStampa.Cells[0, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
            dataStampa.Cells[0, 0].Text =
                FppTranslator.FppTranslatorMsg.GetValue("DATA", " ............................");
            dataStampa.Cells[0, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
            dataStampa.Cells[0, 1].Text =
                FppTranslator.FppTranslatorMsg.GetValue("CONTROLLATO_DA", " ............................");
            doc.Body.Children.Add(dataStampa);
        }

        /// <summary>
        /// Appends a light grey row with a bottom border, used as a separator; its height defaults
        /// to 1.
        /// </summary>
        private static void stampaLineaDivisoria(C1PrintDocument doc, int altezzaLinea = 1)
        {
            RenderTable rtLinea = new RenderTable();
            rtLinea.Cells[0, 0].Style.BackColor = Color.LightGray;
            rtLinea.Cells[0, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
            rtLinea.Rows[0].Height = altezzaLinea;
            rtLinea.Cells[0, 0].Text = " ";
            doc.Body.Children.Add(rtLinea);
        }

        /// <summary>
        /// An empty text with a page break after it pushes the next appended object onto a new
        /// page.
        /// </summary>
        private static void stampaSaltoPagina(C1PrintDocument doc)
        {
            RenderText saltopagina = new RenderText();
            saltopagina.Text = "";
            saltopagina.BreakAfter = BreakEnum.Page;
            doc.Body.Children.Add(saltopagina);
        }

        /// <summary>
        /// Appends one two-column table per non-conformity: the name in a column 15% wide and the
        /// description beside it. An empty list adds nothing.
        /// </summary>
        private static void StampaNC(C1PrintDocument doc, List<NonConformita> controlloNonConformita, int pageFont)
        {
            foreach (NonConformita nonConformita in controlloNonConformita)
            {
                int i = 0;
                RenderTable rtnc = new RenderTable();
                rtnc.Cols[0].Width = "15%";

                rtnc.Style.Font = new Font("Arial", pageFont, FontStyle.Regular);
                // The NoNC entry is printed without the leading marker character given to other
                // non-conformities.
                if (nonConformita.Nome == "NoNC")
                {
                    rtnc.Cells[i, 0].Text = nonConformita.Nome + ": ";
                }
                else
                {
                    rtnc.Cells[i, 0].Text = "\u0007 " + nonConformita.Nome + ": ";
                }
                rtnc.Cells[i, 1].Text = nonConformita.Descrizione;

                doc.Body.Children.Add(rtnc);
                i++;
            }
        }

    }

}
