/*
 * Produces the TT report into a caller-supplied C1 multi-document through one shared static
 * renderer, which InitializeRenderTT creates and configures before GenerateReport can use it.
 * Generate always builds one print document and renders the template's first and default page into
 * it. The document is queued only in TT mode with a STANDARD or RESOCONTO type, and RenderJobTT or
 * RenderResocontoTT respectively is built on it. The multi-document is then generated, or a
 * default first-page document is added when nothing was queued. SingleDocumentGenerate adds a
 * page-count title row to page-header tables after a document is generated.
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
    public class RendererTT
    {
        #region private class properties
        /// <summary>
        /// Shared instance read by GenerateReport. It is null before the first InitializeRenderTT,
        /// and each call replaces it.
        /// </summary>
        public static RendererTT _rendererTT;
        private MainMenuTT _mainMenuTT;
        #endregion

        #region protected class members
        /// <summary>
        /// Caller's multi-document; Generate queues its print documents here and generates them
        /// together.
        /// </summary>
        protected C1.C1Preview.C1MultiDocument _doc;                            
        protected FpReportParamObject _fpParams;  
        protected int _currentPageBodyHeight;
        protected int _curRepPgNumber;                                          
        /// <summary>
        /// Pages already produced in this run by documents passed through SingleDocumentGenerate;
        /// used as the offset in their header titles.
        /// </summary>
        protected int _countPagesNum;                                           
        #endregion

        #region CONSTRUCTOR 
        /// <summary>
        /// Reachable only through InitializeRenderTT. A null fpParams becomes a default-constructed
        /// parameter object, and the current job is reset on every construction.
        /// </summary>
        private RendererTT(C1.C1Preview.C1MultiDocument doc, MainMenuTT mainMenuExp, out bool bresult, FpReportParamObject fpParams = null)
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

            CurrentJob.ResetJob();

            _mainMenuTT = mainMenuExp;

            bresult = true;
        } 
        #endregion

        #region public static initializer
        public static void InitializeRenderTT(C1.C1Preview.C1MultiDocument doc, MainMenuTT mainMenuExp, out bool bResult, FpReportParamObject fpParams = null)
        {
            try
            {
                _rendererTT = new RendererTT(doc, mainMenuExp, out bResult, fpParams);

                // bResult comes from the constructor; DefaultSettings is skipped when it is false.
                if (!bResult)
                {
                    return;
                }

                _rendererTT.DefaultSettings();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererTT.cs - InitializeRenderTT " + ex.Message);
                throw new Exception("RendererTT.cs - InitializeRenderTT " + ex.Message);
            }
        }

        #endregion

        #region class methods
        #region report settings
        public void DefaultSettings()
        {
            try
            {
                // The shared multi-document is cleared before millimetres are set on each print
                // document remaining in Items.
                _doc.Clear();
                foreach (C1MultiDocumentItem doc in _doc.Items)
                {
                    C1.C1Preview.C1PrintDocument prDoc = (C1.C1Preview.C1PrintDocument)doc.GetDocument();
                    prDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Mm;
                }
                // Text rendering is switched to GDI+ for the whole multi-document;
                // DefaultSettingsSingle does the same on each single document.
                _doc.UseGdiPlusTextRendering = true;
                _curRepPgNumber = 0;
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererTT.cs - DefaultSettings " + ex.Message); 
                throw new Exception("RendererTT.cs - DefaultSettings " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Sets millimetres as default and resolved unit and turns on GDI+ text, without clearing
        /// the document. Any content already rendered into prDoc is kept, which Generate relies on
        /// when it calls this after the template pages. _curRepPgNumber also restarts at 0.
        /// </summary>
        public void DefaultSettingsSingle(C1PrintDocument prDoc, FpReportParamObject.FpReportMode fpParamsMode = FpReportParamObject.FpReportMode.STANDARD)
        {
            try
            {
                    prDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Mm;
                    prDoc.UseGdiPlusTextRendering = true;
                    _curRepPgNumber = 0;
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererTT.cs - DefaultSettingsSingle " + ex.Message); 
                throw new Exception("RendererTT.cs - DefaultSettingsSingle " + ex.Message);
            }
        }

        #region report generate
        public static void GenerateReport(FpReportParamObject fpParams)
        {
            _rendererTT.Generate(fpParams);
        }
        private void Generate(FpReportParamObject fpParams)
        {
            try
            {
                // Restarting the count keeps offsets from an earlier run out of this run's
                // headers.
                _countPagesNum = 0;

                if (_fpParams == null)
                {
                    LogUtils.WriteLogException("Generate - ERROR: NULL parameters for TT!");
                }
                else
                {
                    {
                        // This document gets the template's first and default page before the mode
                        // is checked. If the mode or type matches neither branch below, it is left
                        // unqueued and the fallback is used.
                        C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                        Template.Default(prDoc, fpParams.fpReportMode).RenderFirstPage();
                        Template.Default(prDoc, fpParams.fpReportMode).RenderDefaultPage();

                        // TT trasmittanza termica - condizione aggiunta per trasmittanza termica
                        if (fpParams.fpReportMode == FpReportParamObject.FpReportMode.TT && fpParams.TrasmittanzaType == FpReportParamObject.TTType.STANDARD)
                        {
                            // Units and text rendering are applied after the template pages are
                            // rendered, but before the TT job is built on the document.
                            DefaultSettingsSingle(prDoc, fpParams.fpReportMode);
                            RenderJobTT renderJob = new RenderJobTT(prDoc, _fpParams, _mainMenuTT);
                            _doc.Items.Add(prDoc);
                        }
                        else if (fpParams.fpReportMode == FpReportParamObject.FpReportMode.TT && fpParams.TrasmittanzaType == FpReportParamObject.TTType.RESOCONTO)
                        {
                            DefaultSettingsSingle(prDoc, fpParams.fpReportMode);
                            // Same sequence as the STANDARD branch, but with the RESOCONTO
                            // renderer on the same document and the same menu.
                            RenderResocontoTT renderJob = new RenderResocontoTT(prDoc, _fpParams, _mainMenuTT);
                            _doc.Items.Add(prDoc);
                        }
                    }
                }

                // Items is empty when no branch above matched, and also when _fpParams is null; in
                // both cases a default document is supplied instead.
                if (_doc.Items.Count > 0)
                {
                    _doc.Generate();
                }
                else
                {
                    // nessun report è valido - default standard report
                    C1.C1Preview.C1PrintDocument prDoc = new C1.C1Preview.C1PrintDocument();
                    // The fallback is prepared in STANDARD mode, rendered with Template.Default's
                    // single-argument form, and added without calling _doc.Generate.
                    DefaultSettingsSingle(prDoc, FpReportParamObject.FpReportMode.STANDARD);
                    Template.Default(prDoc).RenderFirstPage();
                    _doc.Items.Add(prDoc);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererTT.cs - Generate " + ex.Message);
                throw new Exception("RendererTT.cs - Generate " + ex.Message);
            }
        }

        /// <summary>
        /// Generates prDoc and builds its title as message + " ([PageNo - " + earlier page total +
        /// "] " + the translated "di" value + " " + this document's page count + ")". For example,
        /// 5 earlier pages and 2 here give "[PageNo - 5]", then the translated value and 2. The
        /// title is written into a new bottom row of the first-page header and the default page
        /// header, and the document is reflowed.
        /// </summary>
        private void SingleDocumentGenerate(C1.C1Preview.C1PrintDocument prDoc, string message)
        {
            try
            {
                prDoc.Generate();
                message = message + " ([PageNo - " + _countPagesNum.ToString() + "] " + FppTranslatorMsg.GetValue("di", "") + " " + prDoc.Pages.Count.ToString() + ")";
                // The total is updated only after the title is built, so the next document's
                // offset includes this one's pages.
                _countPagesNum += prDoc.Pages.Count;
                // Each header is cast to RenderTable; a header of another type throws
                // InvalidCastException, which the catch rewraps.
                if (prDoc.PageLayouts.FirstPage.PageHeader != null)
                {
                    // Using the row count as the index makes Cells[lastRow, 0] the row just past
                    // the last existing one, so the title always goes below the existing header
                    // rows.
                    int lastRow = ((C1.C1Preview.RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows.Count;
                    if (lastRow == 1)
                    {
                        // la tabella ha solo una riga, dividiamo in due e assegnamo alla seconda il conteggio delle pagine
                        C1.C1Preview.Unit totPgHeight = prDoc.PageLayouts.FirstPage.PageHeader.Height;
                        // Split only headers at least 15 high. A height of 18 gives the top row 13
                        // and the title row 5. Below 15, no row heights are changed and the title
                        // row is added without an explicit height.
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
                // The same title goes into the default page header, so pages laid out with it show
                // the page count too.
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
                // The header tables were changed after prDoc.Generate, so Reflow lays the document
                // out again to include the added row.
                prDoc.Reflow();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("RendererTT.cs - SingleDocumentGenerate " + ex.Message); 
                throw new Exception("RendererTT.cs - SingleDocumentGenerate " + ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
