/*
 * Builds a landscape report of supplier order details into a C1PrintDocument. The constructor
 * applies the default template and prepares a ten-column header table. Then, for each order in the
 * given DBCommessa, it prints the supplier and delivery data, a copy of the header and one block
 * for each non-empty item list. The item lists go to the inherited StampaItemDettaglio together
 * with the header table. Translations are loaded through GetTraduzioniSIorImperial before the
 * first order is printed, and a page break goes between orders.
 */
using System;
using System.Collections.Generic;

using FppLogManager;

using C1.C1Preview;
using FppCoreLib;
using FppUtilities;
using System.Windows.Forms;


using FppTranslator;


using DorraLor.FpPro.Dal_m;

using DorraLor.FpReport.Wpf.CC;

using DorraLor.FpReport.Utilities;


namespace DorraLor.FpReport.Reports
{
    public class RenderDBDettaglioOrdineFornitore:RendererBaseDB
    {

        /// <summary>
        /// Created by the field initializer, so it is never null when passed to
        /// GetTraduzioniSIorImperial; it is filled only when there is at least one order.
        /// </summary>
        private Dictionary<string, string> traduzioniSIorImperial = new Dictionary<string, string>();
        #region Constructors

        /// <summary>
        /// Does nothing on its own; the full constructor uses it to create the instance that it
        /// adds to the document body.
        /// </summary>
        public RenderDBDettaglioOrdineFornitore()
        {
        }


        /// <summary>
        /// All rendering happens inside this constructor, so creating the object fills doc. fprpo
        /// supplies the report mode for the template, and DBCommessa supplies the orders to print.
        /// </summary>
        public RenderDBDettaglioOrdineFornitore(C1PrintDocument doc, FpReportParamObject fprpo, MainMenuDBFornitore mainMenuExp, DBCommessa DBCommessa)
        {

            
            try
            {
  
                #region "Template standard"

                // The first-page and default-page layouts both come from the default template for
                // the current report mode.
                Template.Default(doc, fprpo.fpReportMode).RenderFirstPage();
                Template.Default(doc, fprpo.fpReportMode).RenderDefaultPage();


                // Landscape is set on both layouts because the first page uses its own layout,
                // separate from the default one.
                doc.PageLayouts.Default.PageSettings.Landscape = true;
                doc.PageLayouts.FirstPage.PageSettings.Landscape = true;



                doc.Body.Children.Add(new RenderDBDettaglioOrdineFornitore());
                #endregion


                // rTable acts as a header template: only row 0 is filled, a clone of it is added
                // for each order, and the original is passed to StampaItemDettaglio.
                RenderTable rTable = new RenderTable();


                // Only the three columns headed by ID_Ordinati, ID_Mancanti and ID_Consegnati get
                // a fixed 7% width; columns 0 to 6 keep their default sizing.
                rTable.Cols[7].Width = "7%";
                rTable.Cols[8].Width = "7%";
                rTable.Cols[9].Width = "7%";



                // Each header label is looked up by key through FppTranslatorMsg with an empty
                // second argument, and is set bold, left-aligned, on RowRColor.
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 0], FppTranslatorMsg.GetValue("ID_Marca", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 1], FppTranslatorMsg.GetValue("ID_Serie", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 2], FppTranslatorMsg.GetValue("ID_Codice", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 3], FppTranslatorMsg.GetValue("ID_Codice_Magazzino", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 4], FppTranslatorMsg.GetValue("ID_Dim_LxH", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 5], FppTranslatorMsg.GetValue("ID_Tratt_Sup_Ext", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 6], FppTranslatorMsg.GetValue("ID_Tratt_Sup_Int", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 7], FppTranslatorMsg.GetValue("ID_Ordinati", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 8], FppTranslatorMsg.GetValue("ID_Mancanti", ""), false, AlignHorzEnum.Left, RowRColor, 1d);
                FppUtility.RepStyle.SetBoldCellStyle(rTable.Cells[0, 9], FppTranslatorMsg.GetValue("ID_Consegnati", ""), false, AlignHorzEnum.Left, RowRColor, 1d);

                // The bottom grid line separates the header row from whatever is printed under it.
                rTable.Rows[0].Style.GridLines.Bottom = LineDef.Default;








                // With an empty order list, the document gets only the template setup and no order
                // pages; a null list throws and ends in the catch below.
                if (DBCommessa.ListaOrdini.Count > 0)
                {

                    //Garantisce che sempre sia ri-inizializzato
                    GetTraduzioniSIorImperial(traduzioniSIorImperial);
                    // rec_count is used only to skip the page break before the first order; for
                    // example, three orders give two breaks.
                    int rec_count = 0;
                    foreach (Ordine rData in DBCommessa.ListaOrdini)
                    {

                        if (rec_count != 0)
                            RendererBaseDB.stampaSaltoPagina(doc);

                        // For each order: supplier block, then order and delivery block, then a
                        // blank line, then a fresh copy of the header.
                        StampaDatiFornitore(doc, rData);
                        StampaDatiOrdineConsegna(doc, rData, false, "");


                        doc.Body.Children.Add(new RenderText(" "));
                        // A clone is added so that the template rTable itself is never placed in
                        // the body and can be reused for the next order.
                        doc.Body.Children.Add(rTable.Clone());

                        #region Accessori Pezzo
                        // Categories are printed in fixed order, each only when its list has
                        // entries: accessories (by piece, linear metre, square metre, gaskets),
                        // panels, glass, profiles, then LP articles in the same four groups.
                        if (rData.ListaDettaglioAccessoriPezzo.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioAccessoriPezzo);
                        }
                        #endregion

                        #region Accessori Metro Lineare
                        if (rData.ListaDettaglioAccessoriMetroLineare.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioAccessoriMetroLineare);
                        }
                        #endregion

                        #region Accessori Metro Quadro
                        if (rData.ListaDettaglioAccessoriMetroQuadro.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioAccessoriMetroQuadro);
                        }
                        #endregion

                        #region Accessori Guarnizioni
                        if (rData.ListaDettaglioAccessoriGuarnizioni.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioAccessoriGuarnizioni);
                        }
                        #endregion


                        #region Pannellature
                        if (rData.ListaDettaglioPannelli.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioPannelli);
                        }
                        #endregion

                        #region Vetri
                        if (rData.ListaDettaglioVetri.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioVetri);
                        }
                        #endregion


                        #region Profili
                        if (rData.ListaDettaglioProfili.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioProfili);
                        }
                        #endregion

                        #region Articoli LP a pezzo
                        if (rData.ListaDettaglioTipLiberaPezzo.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioTipLiberaPezzo);
                        }
                        #endregion

                        #region Articoli LP a metro lineare
                        if (rData.ListaDettaglioTipLiberaMetroLineare.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioTipLiberaMetroLineare);
                        }
                        #endregion

                        #region Articoli LP a metro quadro
                        if (rData.ListaDettaglioTipLiberaMetroQuadro.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioTipLiberaMetroQuadro);
                        }
                        #endregion

                        #region Articoli LP guarnizioni
                        if (rData.ListaDettaglioTipLiberaGuarnizioni.Count > 0)
                        {
                            StampaItemDettaglio(doc, rTable, rData.ListaDettaglioTipLiberaGuarnizioni);
                        }
                        #endregion


                        // Incremented after all blocks of the current order, so the break check at
                        // the top of the loop sees a nonzero count from the second order on.
                        rec_count++;
                    }
                }



            }
            catch (Exception ex)
            {
                // The message is prefixed with the file name for the log. The rethrown exception
                // carries only that text, not the original exception object or its stack trace.
                FppLogManager.LogManager.WriteLogException("RenderDBDettaglioOrdineFornitore.cs " + ex.Message);
                throw (new Exception("RenderDBDettaglioOrdineFornitore.cs " + ex.Message));
            }
        }





        #endregion
    }
}
