/*
 * Builds a CE report as a multi-document with one sub-document per checked option in the CE menu.
 * InitializeRenderDocCE creates the single static instance, clearing the document only when the
 * base constructor reports success. GenerateReport then runs Generate on that instance. Generate
 * copies the menu's reference and language into the shared parameters and reads the page
 * configuration once. It then fills and adds each checked sub-document in a fixed order, which is
 * the order of the output.
 */
using C1.C1Preview;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using System;

namespace DorraLor.FpReport
{
    /// <summary>
    /// Builds the CE documents of the job (DOC_CE and MATRICOLA_CE modes), one document per
    /// checked menu option: the CE labels (accompanying document, by item or by structure), the
    /// minimal labels, the configured minimal labels and the declarations of performance.
    /// </summary>
    public class RendererDocCE : RendererBase
    {
        /// <summary>
        /// The one live renderer: each InitializeRenderDocCE call replaces it, and GenerateReport
        /// works only on it.
        /// </summary>
        public static RendererDocCE _rendererDocCE;
        private MainMenuDocCE _mainMenuDocCE;

        /// <summary>
        /// The base constructor decides bresult; the menu is kept because Generate reads its
        /// controls later.
        /// </summary>
        private RendererDocCE(C1MultiDocument doc, MainMenuDocCE mainMenuExp, out bool bresult,
            FpReportParamObject fpParams = null, string LabelList = "") : base(doc, out bresult, fpParams, LabelList)
        {
            _mainMenuDocCE = mainMenuExp;
        }

        /// <summary>
        /// Initialize the renderer for the CE documents: loads the job's items.
        /// </summary>
        public static void InitializeRenderDocCE(C1MultiDocument doc, MainMenuDocCE mainMenuExp,
            out bool bResult, FpReportParamObject fpParams = null, string LabelList = "")
        {
            try
            {
                // The instance is stored even when bResult comes back false; it is just left
                // without the reset below.
                _rendererDocCE = new RendererDocCE(doc, mainMenuExp, out bResult, fpParams, LabelList);
                if (bResult)
                {
                    _rendererDocCE.DefaultSettings();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, then thrown again with the method name as a prefix on the
                // message.
                LogUtils.WriteLogException("RendererDocCE.cs - InitializeRenderDocCE " + ex.Message);
                throw new Exception("RendererDocCE.cs - InitializeRenderDocCE " + ex.Message);
            }
        }

        public void DefaultSettings()
        {
            // Clearing here drops any sub-documents left from a previous run before Generate adds
            // new ones.
            _doc.Clear();
            _doc.UseGdiPlusTextRendering = true;
            _curRepPgNumber = 0;
        }

        public void DefaultSettingsSingle(C1PrintDocument prDoc)
        {
            // Each new sub-document is cleared and set to millimetres before its renderer draws
            // into it.
            prDoc.Clear();
            prDoc.DefaultUnit = UnitTypeEnum.Mm;
            prDoc.ResolvedUnit = UnitTypeEnum.Mm;
            prDoc.UseGdiPlusTextRendering = true;
            _curRepPgNumber = 0;
        }

        public static void GenerateReport(FpReportParamObject fpParams)
        {
            // InitializeRenderDocCE must have run first, or _rendererDocCE is null and this call
            // throws.
            _rendererDocCE.Generate();
        }

        /// <summary>
        /// The document reference typed in the menu (when given) and the chosen language go into
        /// the parameters the CE reports read.
        /// </summary>
        private void Generate()
        {
            try
            {
                _countPagesNum = 0;
                // An empty reference box leaves whatever DocCEReference the parameters already
                // held.
                if (!string.IsNullOrEmpty(_mainMenuDocCE.txtRefDocCE.Text))
                {
                    _fpParams.DocCEReference = _mainMenuDocCE.txtRefDocCE.Text;
                }
                if (_mainMenuDocCE.cmboxLanguageDocCE.SelectedItem != null)
                {
                    _fpParams.DocCELang = _mainMenuDocCE.cmboxLanguageDocCE.SelectedItem.ToString();
                }
                // One page configuration is read and shared by every CE renderer in this run.
                DocumentCePageCfg dcpf = ConfigRead.ReadDocCePageCfg();
                string jobName = CurrentJob.JobName;

                // IsChecked is a nullable bool, so an indeterminate check box makes .Value throw,
                // and the catch below reports it.
                if (_mainMenuDocCE.chDocAccompagnamento.IsChecked.Value)
                {
                    C1PrintDocument prDoc = new C1PrintDocument();
                    DefaultSettingsSingle(prDoc);
                    Template.Default(prDoc).RenderDefaultPageNoHeader();
                    new RenderItemsDocCE(prDoc, _itemsTotal, jobName, _fpParams, _mainMenuDocCE, dcpf);
                    _doc.Items.Add(prDoc);
                }
                if (_mainMenuDocCE.chEticMinima.IsChecked.Value)
                {
                    C1PrintDocument prDoc = new C1PrintDocument();
                    DefaultSettingsSingle(prDoc);
                    Template.Default(prDoc).RenderDefaultPageNoHeader();
                    new RenderCompactItemsDocCE(prDoc, jobName, _fpParams, dcpf);
                    _doc.Items.Add(prDoc);
                }
                // Unlike the other label documents, this one gets no default template page and
                // takes the job items list rather than _itemsTotal.
                if (_mainMenuDocCE.chEticMinimaCustom.IsChecked.Value)
                {
                    C1PrintDocument prDoc = new C1PrintDocument();
                    DefaultSettingsSingle(prDoc);
                    new RenderCompactItemsCustomDocCE(prDoc, _fppFileManagerData.JobItemsList, jobName, _fpParams, dcpf);
                    _doc.Items.Add(prDoc);
                }
                if (_mainMenuDocCE.chDicPrestazione.IsChecked.Value)
                {
                    // One declaration page and one table page for each norm and system.
                    RenderPerfAttestationDocCE rPerf = new RenderPerfAttestationDocCE(jobName, _fpParams, dcpf);
                    foreach (C1PrintDocument prDoc in rPerf.PrintDocList)
                    {
                        _doc.Items.Add(prDoc);
                    }
                }

                // The multi-document is generated only when at least one option added a
                // sub-document; otherwise a single first-page document is added so the result is
                // not empty.
                if (_doc.Items.Count > 0)
                {
                    _doc.Generate();
                }
                else
                {
                    C1PrintDocument prDoc = new C1PrintDocument();
                    DefaultSettingsSingle(prDoc);
                    Template.Default(prDoc).RenderFirstPage();
                    _doc.Items.Add(prDoc);
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("RendererDocCE.cs - Generate " + ex.Message);
                throw new Exception("RendererDocCE.cs - Generate " + ex.Message);
            }
        }
    }
}
