/*
 * Builds the customer database report. A static entry point creates one shared renderer bound to
 * the multi document and the menu, and a second static call fills the multi document from it.
 * Generate adds one print document for the order-confirmation checkbox and one for the offer
 * checkbox when each is checked and visible. Each is rendered by RenderDBConfermaOffertaCliente
 * with its own translated title. InitializeRenderDBCliente must run before GenerateReport, which
 * reads the static instance. When nothing is added, a single default first page is put in the
 * multi document so the preview is not empty.
 */
using System;
using C1.C1Preview;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppLogManager;
using FppTranslator;

namespace DorraLor.FpReport
{
    public class RendererDBCliente : RendererBaseDB
    {
        /// <summary>
        /// Single shared instance set by InitializeRenderDBCliente; GenerateReport throws a
        /// NullReferenceException while it is still null.
        /// </summary>
        public static RendererDBCliente _rendererDB;
        private MainMenuDBCliente _mainMenuDBOffertaCliente;

        public RendererDBCliente(C1MultiDocument doc, MainMenuDBCliente mainMenuExp,
            FpReportParamObject fpParams = null, string LabelList = "") : base(doc, fpParams, LabelList)
        {
            _mainMenuDBOffertaCliente = mainMenuExp;
        }

        /// <summary>
        /// Initialize the renderer for the DataBase job state report.
        /// </summary>
        public static void InitializeRenderDBCliente(C1MultiDocument doc, MainMenuDBCliente mainMenuExp, FpReportParamObject fpParams = null)
        {
            try
            {
                _rendererDB = new RendererDBCliente(doc, mainMenuExp, fpParams);

                _rendererDB.DefaultSettings();
            }
            catch (Exception ex)
            {
                // Any failure from construction or DefaultSettings is rethrown as a new exception
                // whose message is prefixed with the method name; only the message is carried
                // over.
                throw new Exception("InitializeRenderDB - " + ex.Message);
            }
        }


        /// <summary>
        /// Generic static method for generating all the report types in document.
        /// </summary>
        public static void GenerateReport(FpReportParamObject fpParams)
        {
            _rendererDB.Generate(fpParams);
        }


        /// <summary>
        /// Generates the multi document in the preview control.
        /// </summary>
        private void Generate(FpReportParamObject fpParams)
        {
            try
            {
                _countPagesNum = 0; // Reset number of pages in the buffer every new processing

                // This tests the fpParams argument, which also gives the mode and the section
                // parameters below.
                if (fpParams == null)
                {
                    LogUtils.WriteLogException("Generate - ERROR: NULL parameters for DataBase Report!");
                }
                else if (fpParams.fpReportMode == FpReportParamObject.FpReportMode.DBCLIENTE)
                {
                    _countPagesNum = 0;
                    // IsChecked is a nullable bool, so .Value throws if it is null, and that
                    // exception is caught below and rethrown. The two checkboxes are tested
                    // independently, so one run can add two documents, with the confirmation
                    // first.
                    if (_mainMenuDBOffertaCliente.chDBConfermaOrdine.IsChecked.Value && _mainMenuDBOffertaCliente.chDBConfermaOrdine.Visibility == System.Windows.Visibility.Visible)
                    {
                        C1PrintDocument cSingle = new C1PrintDocument();
                        DefaultSettingsSingle(cSingle, fpParams.fpReportMode);
                        string title = FppTranslatorMsg.GetValue("ID_DATIORDINECLIENTE", "");

                        //Generate the Report
                        RenderDBConfermaOffertaCliente rDetail = new RenderDBConfermaOffertaCliente(cSingle, fpParams, _mainMenuDBOffertaCliente, _DBCommessa);
                        cSingle.Body.Children.Add(rDetail);

                        SingleDocumentGenerate(cSingle, title);
                        _doc.Items.Add(cSingle);
                    }
                    if (_mainMenuDBOffertaCliente.chDBOfferta.IsChecked.Value && _mainMenuDBOffertaCliente.chDBOfferta.Visibility == System.Windows.Visibility.Visible)
                    {
                        C1PrintDocument cSingle = new C1PrintDocument();
                        DefaultSettingsSingle(cSingle, fpParams.fpReportMode);
                        string title = FppTranslatorMsg.GetValue("ID_OFFERTA", "");

                        //// Generate the Report 
                        RenderDBConfermaOffertaCliente rDetail = new RenderDBConfermaOffertaCliente(cSingle, fpParams, _mainMenuDBOffertaCliente, _DBCommessa);
                        cSingle.Body.Children.Add(rDetail);

                        SingleDocumentGenerate(cSingle, title);
                        _doc.Items.Add(cSingle);
                    }
                }


                // Generate is called only on a non-empty multi document; otherwise a placeholder
                // first page is added without calling it.
                if (_doc.Items.Count > 0)
                {
                    _doc.Generate();
                }
                else
                {
                    C1PrintDocument cSingle = new C1PrintDocument();
                    Template.Default(cSingle).RenderFirstPage();
                    _doc.Items.Add(cSingle);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererDB.cs - Generate " + ex.Message);
                throw new Exception("RendererDB.cs - Generate " + ex.Message);
            }
        }
    }
}
