/*
 * Produces the DLKIT export preview. InitializeRenderDLKIT builds the one shared renderer, whose
 * base constructor loads the job files and item lists. It then fills the static CurrentJob with
 * the description, commessa id, LSA and LST reader records and the order flag, and attaches the
 * matching records to each item. GenerateReport builds a page only for the FPC checkbox in
 * FP_EXPORT_DLKIT mode, first checking that the job's controls and labels match the last import
 * and rendering an error text if they do not. Because the instance and CurrentJob are static,
 * InitializeRenderDLKIT must succeed before the other calls.
 */
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppFileManager;
using FppTranslator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLor.FpReport
{
    public class RendererDLKIT : RendererBase
    {
        /// <summary>
        /// Set by InitializeRenderDLKIT even when bResult is false; DefaultSettings and
        /// DefaultSettingsSingle write the body height through it, so they need it set.
        /// </summary>
        public static RendererDLKIT _renderDLKIT;
        private MainMenuExpDLKIT _mainMenuExpDLKIT;

        private RendererDLKIT(C1MultiDocument doc, MainMenuExpDLKIT mainMenuExp, out bool bresult,
            FpReportParamObject fpParams = null) : base(doc, out bresult, fpParams)
        {
            _mainMenuExpDLKIT = mainMenuExp;
        }

        /// <summary>
        /// Initialize the renderer for DLKIT reports.
        /// </summary>
        public static void InitializeRenderDLKIT(C1MultiDocument doc, MainMenuExpDLKIT mainMenuExp,
            out bool bResult, FpReportParamObject fpParams = null)
        {
            try
            {
                // The MySql connection string replaces the default only when the configured DbType
                // is MySql; the handler is initialised before the renderer is constructed.
                string connString = FPPDbConnIni.FPPro.ConnectionString;
                if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                {
                    connString = FPPDbConnIni.FPProMySql.ConnectionString;
                }
                QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

                _renderDLKIT = new RendererDLKIT(doc, mainMenuExp, out bResult, fpParams);
                // On failure the method returns with bResult false, and the renderer is neither
                // configured nor filled.
                if (bResult) //continua solo se la chiamata è riuscita
                {
                    _renderDLKIT.DefaultSettings();

                    //Prelevo le liste di items
                    LogUtils.WriteLogDebug("InitializeRenderDLKIT - Inizio fase 'GET delle liste di items'");
                    // Job state is read again after DefaultSettings, overwriting the value set by
                    // the base constructor.
                    CurrentJob.JobState = QueryHandler.GetJobState(CurrentJob.JobName);
                    if (_renderDLKIT._itemsTotal.Count > 0)
                    {
                        // The first item's jobDescription stands for the whole job.
                        CurrentJob.Description = _renderDLKIT._itemsTotal[0].jobDescription;
                        CurrentJob.jobCommessa = QueryHandler.GetCommessaFasi(CurrentJob.JobName).IdCommessa;
                        CurrentJob.LSAItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == FPReaderType.LSA).ToList();
                        CurrentJob.LSTItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == FPReaderType.LST).ToList();
                        LogUtils.WriteLogDebug("InitializeRenderDLKIT - Fine fase 'GET delle liste di items'");

                        // A job counts as an order only when the first LST record has a non-empty
                        // bar code; with no LST records the flag stays 0.
                        CurrentJob.JobIsOrder = 0;
                        if (CurrentJob.LSTItems != null && CurrentJob.LSTItems.Count != 0 && CurrentJob.LSTItems.First().barCode !="")
                        {
                            CurrentJob.JobIsOrder = 1;
                        }

                        //Riempio le liste di items con tutti gli items di lst e lsa per ogni etichetta
                        LogUtils.WriteLogDebug("InitializeRenderDLKIT - Inizio fase 'Riempio le liste di items correnti'");
                        // Every item is compared with every LST and LSA record by item number. For
                        // example, a job of 5 items with 20 LST records does 100 LST comparisons,
                        // and an item with no match gets nothing added.
                        foreach (var item in _renderDLKIT._itemsTotal)
                        {
                            foreach (FPProItemData fppitem in CurrentJob.LSTItems)
                            {
                                if (item.item == fppitem.item)
                                {
                                    item.AddLst(fppitem);
                                }
                            }
                            foreach (FPProItemData fppitem in CurrentJob.LSAItems)
                            {
                                if (item.item == fppitem.item)
                                {
                                    item.AddLsaItemData(fppitem);
                                }
                            }
                        }
                        LogUtils.WriteLogDebug("InitializeRenderDLKIT - Fine fase 'Riempio le liste di items correnti'");
                    } // Fine - Riempimento lista items correnti
                } //Fine - caso successo

            } //Fine - Try
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Set some default properties for the preview control for all the documents in the multi document.
        /// </summary>
        public void DefaultSettings()
        {
            _doc.Clear();
            foreach (C1MultiDocumentItem cDoc in _doc.Items)
            {
                C1PrintDocument cSingle = (C1PrintDocument)cDoc.GetDocument();
                cSingle.DefaultUnit = UnitTypeEnum.Point;
                cSingle.ResolvedUnit = UnitTypeEnum.Point;
                _renderDLKIT._currentPageBodyHeight = Template.Default(cSingle).BodyHeightFirstPage;
            }
            _doc.UseGdiPlusTextRendering = true;
            _curRepPgNumber = 0; //default current report page number on preview control
        }
        public void DefaultSettingsSingle(C1PrintDocument prDoc, FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {
            // Clears the given print document and sets points as its unit; the template for the
            // given mode (STANDARD by default) then supplies the first-page body height.
            prDoc.Clear();
            prDoc.DefaultUnit = UnitTypeEnum.Point;
            prDoc.ResolvedUnit = UnitTypeEnum.Point;
            prDoc.UseGdiPlusTextRendering = true;
            _curRepPgNumber = 0; //default current report page number on preview control

            _renderDLKIT._currentPageBodyHeight = Template.Default(prDoc, fpParams).BodyHeightFirstPage;
        }

        /// <summary>
        /// Generic static method for generating all the report types in document con fasestruttura e fasecommessa.
        /// </summary>
        public static void GenerateReport(FpReportParamObject.FpReportMode fprepMode)
        {
            // Needs a prior successful InitializeRenderDLKIT; a null _renderDLKIT gives a
            // NullReferenceException.
            _renderDLKIT.Generate(fprepMode);
        }

        /// <summary>
        /// Generates the multi document in the preview control.
        /// </summary>
        private void Generate(FpReportParamObject.FpReportMode fprepMode)
        {
            _countPagesNum = 0; // Reset number of pages in the buffer every new processing

            // The base constructor replaces a null fpParams with a default object, so on the
            // normal path this branch is not taken; the fallback below still runs either way.
            if (_fpParams == null)
            {
                LogUtils.WriteLogException("Generate - ERROR: NULL parameters for Doc DLKIT!");
            }
            else
            {
                DocumentDLKITPageCfg dcpf = ConfigRead.ReadDocDLKITPageCfg();


                //PRIMA PAGINA
                if (_mainMenuExpDLKIT.chFPC.IsChecked.Value && fprepMode == FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT)
                {
                    List<FasiControlliCommessa> listaControlliCommessa = new List<FasiControlliCommessa>();
                    List<FasiControlliStruttura> listaControlliStruttura = new List<FasiControlliStruttura>();
                    string strError = "";
                    C1PrintDocument cPrintDoc = new C1PrintDocument();
                    DefaultSettingsSingle(cPrintDoc, fprepMode); //Pagina A4 Verticale
                    // Template.Default is called twice on the same document, once to draw the
                    // first page and once the default page.
                    Template.Default(cPrintDoc, fprepMode).RenderFirstPage();
                    Template.Default(cPrintDoc, fprepMode).RenderDefaultPage();

                    // The validation also supplies the commessa and structure control lists passed
                    // to the renderer; when it fails they may be empty, and the page gets the
                    // error text instead.
                    if (isImportataCorrettamenteFunction(dcpf, _fppFileManagerData.JobItemsList, out listaControlliCommessa, out listaControlliStruttura, out strError) == true)//True se è stata importata correttamente
                    {
                        //Genera il RenderDLKIT sulla prima pagina del file con i parametri scelti dall'utente
                        RenderJobFaseDLKIT rDetail = new RenderJobFaseDLKIT(cPrintDoc, _fppFileManagerData.JobItemsList,
                            CurrentJob.jobCommessa, _fpParams, _mainMenuExpDLKIT, dcpf, listaControlliCommessa, listaControlliStruttura);
                    }
                    else 
                    {
                        //Messaggistica a schermo
                        RenderText cTextError = new RenderText(FppTranslatorMsg.GetValue("IMPORTARE_FPC_COMMESSA", "") + " " + CurrentJob.JobName + " (" + CurrentJob.jobCommessa + ")" + "\n" + strError, C1.C1Preview.AlignHorzEnum.Center);
                        // The message joins the translated prompt, the job name, the commessa id
                        // in parentheses and, on a new line, every error line gathered by the
                        // validation.
                        cPrintDoc.Body.Children.Add(cTextError);                        
                    }
                    _doc.Items.Add(cPrintDoc);            

                } //Fine - Generazione prima pagina

            } //Fine - Else


            // The placeholder document uses STANDARD settings and only its first page, so the
            // preview is not left empty.
            if (_doc.Items.Count > 0)
            {
                _doc.Generate();
            }
            else
            {
                C1PrintDocument cPrintDoc = new C1PrintDocument();
                DefaultSettingsSingle(cPrintDoc);
                Template.Default(cPrintDoc).RenderFirstPage();
                _doc.Items.Add(cPrintDoc);
            }
        }

        /// <summary>
        /// Funzione di controllo sul caricamento delle commesse dopo la sostituzione degli fpc eliminati
        /// </summary>
        private bool isImportataCorrettamenteFunction(DocumentDLKITPageCfg dcpf, List<JobItemData> jobItems, out List<FasiControlliCommessa> listaControlliCommessa, out List<FasiControlliStruttura> listaControlliStrutture, out string strError)
        {
            // The result starts true and is only ever set false. That happens when the
            // configuration enables neither commessa nor structure phases, when both control
            // queries return nothing, or once for each structure label that is missing from the
            // job or bound to another item number.
            bool isCommessaValida = false;
            bool isStrutturaValida = false;
            bool isImportataCorrettamente = true;
            strError = "";

            listaControlliCommessa = new List<FasiControlliCommessa>();
            listaControlliStrutture = new List<FasiControlliStruttura>();

            try
            {
                // This case by itself adds no text to strError, so the error page can show only
                // the prompt.
                if (dcpf.FasiCommessa == false && dcpf.FasiStruttura == false)
                {
                    isImportataCorrettamente = false;
                }

                listaControlliCommessa = QueryHandler.GetFasiControlliCommessa(CurrentJob.jobCommessa);
                if (listaControlliCommessa.Count > 0)
                {
                    isCommessaValida = true;
                }

                listaControlliStrutture = QueryHandler.GetFasiControlliStruttura(CurrentJob.jobCommessa);
                if (listaControlliStrutture.Count > 0)
                {
                    isStrutturaValida = true;
                }

                if (isCommessaValida == false && isStrutturaValida == false)
                {
                    strError = strError + FppTranslatorMsg.GetValue("NESSUN_CONTROLLO_ASSOCIATO_COMMESSA","") + "\n";
                    isImportataCorrettamente = false; //FALSE: Controllo commessa/struttura importati
                }

                //Controllo etichette. 
                //Buildo le due tabelle hash e le confronto 
                Dictionary<string, int> dic1 = new Dictionary<string, int>();
                Dictionary<string, int> dic2 = new Dictionary<string, int>();

                //tabella hash etichette potenziale
                foreach (JobItemData item in jobItems)
                {
                    // Only the first occurrence of a label is kept; a later item with the same
                    // label but another number is ignored.
                    if (!dic1.ContainsKey(item.label))
                    {
                        dic1.Add(item.label, item.item);
                    }
                }
                //tabella hash etichette originale
                foreach (FasiControlliStruttura controllo in listaControlliStrutture)
                {
                    // Characters 6 and 7 of Struttura give the item number, e.g. "ABCDEF03" gives
                    // 3. A non-numeric pair gives 0, and a string shorter than 8 characters
                    // throws, which ends the check in the catch below.
                    int.TryParse(controllo.Struttura.Substring(6, 2), out int ival);
                    if (!dic2.ContainsKey(controllo.Etichetta))
                    {
                        dic2.Add(controllo.Etichetta, ival);
                    }
                }
                //confronto tabelle
                foreach (KeyValuePair<string, int> labels in dic2)
                {
                    if (dic1.ContainsKey(labels.Key))
                    {
                        if (dic1.ContainsKey(labels.Key) && dic1[labels.Key].Equals(labels.Value))
                        {
                            continue;
                        }
                    }
                    strError = strError + FppTranslatorMsg.GetValue("VOCI_COMMESSA_CAMBIATE_ULTIMA_IMP", "") + "\n";
                    isImportataCorrettamente = false; //FALSE: Soglia commessa non importata
                }
            }
            catch (Exception e)
            {
                // An exception is only logged; the method returns the flag as it stood and
                // whatever lists were assigned before the failure.
                LogUtils.WriteLogException("(RendererDLKIT) isImportataCorrettamenteFunction - EXCEPTION: " + e.Message);
            }


            return isImportataCorrettamente;
        }

    }
}
