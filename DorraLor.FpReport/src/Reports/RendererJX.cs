/*
 * Produces the JX report into a caller-supplied C1 multi-document through one shared static
 * renderer. InitializeRenderJX builds that renderer, which stores the parameters (or defaults) and
 * resets the current job, and then clears and configures the multi-document. GenerateReport must
 * come afterwards, because it calls Generate on the static instance. In JX mode, Generate prepares
 * a millimetre print document, renders the template's first and default page into it, builds the
 * JX job on it, queues it and generates the multi-document; with nothing queued, a default first
 * page is added instead. SingleDocumentGenerate stamps a page-count title into page-header tables
 * after a document has been generated.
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
    public class RendererJX
    {
        #region private class properties
        /// <summary>
        /// Shared instance used by GenerateReport. It is null until InitializeRenderJX succeeds,
        /// and each call replaces it.
        /// </summary>
        public static RendererJX _rendererJX;
        private MainMenuJX _mainMenuJX;
        #endregion

        #region protected class members
        /// <summary>
        /// Multi-document passed in by the caller; every print document built here is queued into
        /// its Items.
        /// </summary>
        protected C1.C1Preview.C1MultiDocument _doc;                            
        protected FpReportParamObject _fpParams;  
        protected int _currentPageBodyHeight;
        protected int _curRepPgNumber;                                          
        /// <summary>
        /// Running total of pages from documents that have gone through SingleDocumentGenerate;
        /// Generate resets it to 0 at the start.
        /// </summary>
        protected int _countPagesNum;                                           
        #endregion

        #region CONSTRUCTOR 
        /// <summary>
        /// Private, so instances come only from InitializeRenderJX. A null fpParams is replaced by
        /// a default-constructed parameter object, so _fpParams is set after construction.
        /// </summary>
        private RendererJX(C1.C1Preview.C1MultiDocument doc, MainMenuJX mainMenuExp, out bool bresult, FpReportParamObject fpParams = null)
        {
            _doc = doc;

            if (fpParams == null)
            {
                _fpParams = new FpReportParamObject(); // USE DEFAULTS
            }
            else
            {
                _fpParams = fpParams;
            }

            // Runs on every construction, so each initialization calls CurrentJob.ResetJob even if
            // the later DefaultSettings call throws.
            CurrentJob.ResetJob();

            _mainMenuJX = mainMenuExp;

            bresult = true;
        } 
        #endregion

        #region public static initializer
        public static void InitializeRenderJX(C1.C1Preview.C1MultiDocument doc, MainMenuJX mainMenuExp, out bool bResult, FpReportParamObject fpParams = null)
        {
            try
            {
                _rendererJX = new RendererJX(doc, mainMenuExp, out bResult, fpParams);

                if (!bResult)
                {
                    return;
                }

                // DefaultSettings runs only when the constructor reports success through bResult.
                _rendererJX.DefaultSettings();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererJX.cs - InitializeRenderJX " + ex.Message);
                throw new Exception("RendererJX.cs - InitializeRenderJX " + ex.Message);
            }
        }

        #endregion

        #region class methods
        #region report settings
        public void DefaultSettings()
        {
            try
            {
                // Clears the shared multi-document first; the loop then sets millimetres on each
                // print document still listed in Items.
                _doc.Clear();
                foreach (C1MultiDocumentItem doc in _doc.Items)
                {
                    C1.C1Preview.C1PrintDocument prDoc = (C1.C1Preview.C1PrintDocument)doc.GetDocument();
                    prDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Mm;
                }
                // GDI+ text rendering is set here on the multi-document, and in
                // DefaultSettingsSingle on each single document.
                _doc.UseGdiPlusTextRendering = true;
                _curRepPgNumber = 0;
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererJX.cs - DefaultSettings " + ex.Message); 
                throw new Exception("RendererJX.cs - DefaultSettings " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Prepares a print document before content goes in: it clears it, sets millimetres as both
        /// the default and the resolved unit, and turns on GDI+ text. _curRepPgNumber also restarts
        /// at 0 for each document prepared here.
        /// </summary>
        public void DefaultSettingsSingle(C1PrintDocument prDoc, FpReportParamObject.FpReportMode fpParamsMode = FpReportParamObject.FpReportMode.JX)
        {
            try
            {
                    prDoc.Clear();
                    prDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.UseGdiPlusTextRendering = true;
                    _curRepPgNumber = 0;
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererJX.cs - DefaultSettingsSingle " + ex.Message); 
                throw new Exception("RendererJX.cs - DefaultSettingsSingle " + ex.Message);
            }
        }

        #region report generate
        public static void GenerateReport(FpReportParamObject fpParams)
        {
            _rendererJX.Generate(fpParams);
        }
        private void Generate(FpReportParamObject fpParams)
        {
            try
            {
                // Restarting the count here keeps page offsets from a previous GenerateReport call
                // out of this run's headers.
                _countPagesNum = 0;

                if (_fpParams == null)
                {
                    LogUtils.WriteLogException("Generate - ERROR: NULL parameters for JX!");
                }
                else if (fpParams.fpReportMode == FpReportParamObject.FpReportMode.JX)
                {
                        // Order matters here. The document is cleared and set to millimetres
                        // first. Then the template's first and default pages are rendered, and
                        // only after that is the JX job constructed on the same document.
                        C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                        DefaultSettingsSingle(prDoc, fpParams.fpReportMode);
                        Template.Default(prDoc, fpParams.fpReportMode).RenderFirstPage();
                        Template.Default(prDoc, fpParams.fpReportMode).RenderDefaultPage();
                        RenderJobJX renderJob = new RenderJobJX(prDoc, _fpParams, _mainMenuJX);
                        // Queued without being generated on its own; _doc.Generate below lays out
                        // every queued item together.
                        _doc.Items.Add(prDoc);

                }

                // When the mode is not JX, nothing is queued, so the else branch supplies a
                // default first-page document instead.
                if (_doc.Items.Count > 0)
                {
                    _doc.Generate();
                }
                else
                {
                    // nessun report è valido - default standard report
                    C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                    DefaultSettingsSingle(prDoc, FpReportParamObject.FpReportMode.JX);
                    // This fallback calls Template.Default without a mode argument and is added
                    // without calling _doc.Generate.
                    Template.Default(prDoc).RenderFirstPage();
                    _doc.Items.Add(prDoc);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererJX.cs - Generate " + ex.Message);
                throw new Exception("RendererJX.cs - Generate " + ex.Message);
            }
        }

        /// <summary>
        /// Generates one document, then puts a bold, centred title with page information into a new
        /// bottom row of its first-page and default page-header tables. It reflows the document
        /// afterwards. The title is message + " ([PageNo - " + pages counted before this document +
        /// "] " + the translated "di" value + " " + this document's page count + ")". For example,
        /// with 3 earlier pages and 4 here, the bracket reads "[PageNo - 3]", followed by the
        /// translated value and 4.
        /// </summary>
        private void SingleDocumentGenerate(C1.C1Preview.C1PrintDocument prDoc, string message)
        {
            try
            {
                prDoc.Generate();
                message = message + " ([PageNo - " + _countPagesNum.ToString() + "] " + FppTranslatorMsg.GetValue("di", "") + " " + prDoc.Pages.Count.ToString() + ")";
                // The total advances only after the message is built, so the offset covers earlier
                // documents and not this one.
                _countPagesNum += prDoc.Pages.Count;
                // Each header is cast to RenderTable; a header of another render type throws
                // InvalidCastException, which the catch below rewraps.
                if (prDoc.PageLayouts.FirstPage.PageHeader != null)
                {
                    // lastRow equals the row count, so Cells[lastRow, 0] addresses the row just
                    // after the existing ones, and the title goes there.
                    int lastRow = ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows.Count;
                    if (lastRow == 1)
                    {
                        // la tabella ha solo una riga, dividiamo in due e assegnamo alla seconda il conteggio delle pagine
                        C1.C1Preview.Unit totPgHeight = prDoc.PageLayouts.FirstPage.PageHeader.Height;
                        // Only a header at least 15 high is split. For a height of 20, the top row
                        // gets 15 and the new bottom row gets 5. A header of 12 keeps its row, and
                        // the title row gets no explicit height.
                        if ( (double)totPgHeight >= 15)
                        {
                            ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[0].Height = (double)totPgHeight - 5;
                            ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[1].Height = 5;
                        }
                    }
                    ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[lastRow, 0].Text = message;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[lastRow, 0].SpanCols = ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cols.Count;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[lastRow, 0].Style.FontBold = true;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[lastRow, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                }
                // The same stamping is applied to the default page header, so pages using the
                // default layout also carry the title.
                if (prDoc.PageLayout.PageHeader != null)
                {
                    int lastRow = ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Rows.Count;
                    if (lastRow == 1)
                    {
                        // la tabella ha solo una riga, dividiamo in due e assegnamo alla seconda il conteggio delle pagine
                        C1.C1Preview.Unit totPgHeight = prDoc.PageLayout.PageHeader.Height;
                        if ((double)totPgHeight >= 15)
                        {
                            ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Rows[0].Height = (double)totPgHeight - 5;
                            ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Rows[1].Height = 5;
                        }
                    }
                    ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Cells[lastRow, 0].Text = message;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Cells[lastRow, 0].SpanCols = ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Cols.Count;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Cells[lastRow, 0].Style.FontBold = true;
                    ((C1.C1Preview.RenderTable)prDoc.PageLayout.PageHeader).Cells[lastRow, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                }
                // Generate ran before the headers were edited, so Reflow lays the document out
                // again with the new header rows.
                prDoc.Reflow();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererJX.cs - SingleDocumentGenerate " + ex.Message); 
                throw new Exception("RendererJX.cs - SingleDocumentGenerate " + ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
