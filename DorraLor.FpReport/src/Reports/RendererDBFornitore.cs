/*
 * Builds the supplier database report through one static instance: InitializeRenderDBFornitore
 * must run before GenerateReport, because GenerateReport forwards straight to that instance.
 * Generate builds one print document for each checked option in the supplier menu and fills it
 * with the order or order-detail renderer. It then paginates the document with a translated title
 * and queues it in the shared multi-document. If nothing was queued, a default first-page template
 * is added instead; otherwise the whole multi-document is generated.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.C1Preview;
using C1.C1Report;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppLogManager;
using FppTranslator;
using RenderField = C1.C1Preview.RenderField;

namespace DorraLor.FpReport.Reports
{
    public class RendererDBFornitore : RendererBaseDB
    {
        #region private class properties
        /// <summary>
        /// Single shared instance. Each InitializeRenderDBFornitore call replaces it, and it stays
        /// null until the first call.
        /// </summary>
        public static RendererDBFornitore _rendererDBFornitore;
        /// <summary>
        /// Supplier menu whose checkboxes decide which sub-reports Generate builds.
        /// </summary>
        private MainMenuDBFornitore _mainMenuDBFornitore;
        #endregion

        #region CONSTRUCTOR
        public RendererDBFornitore(C1.C1Preview.C1MultiDocument doc, MainMenuDBFornitore mainMenuExp, FpReportParamObject fpParams = null, string LabelList = "")
            : base(doc, fpParams, LabelList)
        {
       
            _mainMenuDBFornitore = mainMenuExp;
        }

        #region PUBLIC STATIC INITIALIZER
        public static void InitializeRenderDBFornitore(C1.C1Preview.C1MultiDocument doc, MainMenuDBFornitore mainMenuExp, FpReportParamObject fpParams = null)
        {
            try
            {
                // The instance is stored before DefaultSettings runs, so if DefaultSettings
                // throws, the static field already holds the new renderer.
                _rendererDBFornitore = new RendererDBFornitore(doc, mainMenuExp, fpParams);

                _rendererDBFornitore.DefaultSettings();
            }
            catch (Exception ex)
            {
                // Only the message is carried over, prefixed with the method name; the caught
                // exception is not attached as the inner exception.
                throw new Exception("InitializeRenderDBFornitore - " + ex.Message);
            }
        }

        #endregion
        #endregion
        #region CLASS METHODS
        #region REPORT GENERATE
        public static void GenerateReport(FpReportParamObject fpParams)
        {
            _rendererDBFornitore.Generate(fpParams);
        }
        private void Generate(FpReportParamObject fpParams)
        {
            try
            {
                // The page counter restarts here, so page offsets written into headers count only
                // the documents of this run.
                _countPagesNum = 0;

                // This tests the fpParams argument, which also gives the mode and the report's
                // parameters below.
                if (fpParams == null)
                {
                    LogUtils.WriteLogException("Generate - ERROR: NULL parameters for DataBase Report!");
                }
                else if (fpParams.fpReportMode == FpReportParamObject.FpReportMode.DBFORNITORE)
                {
                    _countPagesNum = 0;

                    // IsChecked is a nullable bool, and .Value throws when it is null; that
                    // exception is rewrapped by the catch below.
                    if (_mainMenuDBFornitore.chDBOrdineFornitore.IsChecked.Value)
                    {

                        C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                        DefaultSettingsSingle(prDoc, fpParams.fpReportMode);
                        // Header title joined from two translated keys; SingleDocumentGenerate
                        // appends the page information to it.
                        string message = FppTranslatorMsg.GetValue("ID_Ordine", "") + " " + FppTranslatorMsg.GetValue("ID_FORNITORE", "");
                        RenderDBOrdineFornitore renderDBOrdineFornitore = new RenderDBOrdineFornitore(prDoc, fpParams, _mainMenuDBFornitore, _DBCommessa);
                        prDoc.Body.Children.Add(renderDBOrdineFornitore);
                        // Each document is paginated before it joins the multi-document, so
                        // _countPagesNum already holds the offset for the next sub-report's title.
                        SingleDocumentGenerate(prDoc, message);
                        _doc.Items.Add(prDoc);
                    }


                    if (_mainMenuDBFornitore.chDBDettaglioOrdineFornitore.IsChecked.Value)
                    {


                        C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                        DefaultSettingsSingle(prDoc, fpParams.fpReportMode);
                        string message = FppTranslatorMsg.GetValue("ID_DETTAGLIO_ORDINE", "") + " " + FppTranslatorMsg.GetValue("ID_FORNITORE", "");
                        RenderDBDettaglioOrdineFornitore renderDBOrdineFornitore = new RenderDBDettaglioOrdineFornitore(prDoc, _fpParams, _mainMenuDBFornitore, _DBCommessa);
                        prDoc.Body.Children.Add(renderDBOrdineFornitore);
                        SingleDocumentGenerate(prDoc, message);
                        _doc.Items.Add(prDoc);
                    }

                }

                // Nothing is queued when fpParams is null, when the mode is not DBFORNITORE, or
                // when neither checkbox is set; the fallback document covers all three.
                if (_doc.Items.Count > 0)
                {
                    _doc.Generate();
                }
                else
                {
                    // nessun report è valido - default standard report
                    C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                    // The fallback is added without calling _doc.Generate.
                    Template.Default(prDoc).RenderFirstPage();
                    _doc.Items.Add(prDoc);
                }

            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("RendererDBFornitore.cs - Generate " + ex.Message);
                throw new Exception("RendererDBFornitore.cs - Generate " + ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
