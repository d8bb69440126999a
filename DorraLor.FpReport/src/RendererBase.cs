using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Utilities;
using FppFileManager;
using FppLogManager;

namespace DorraLor.FpReport
{
    public class RendererBase
    {
        protected C1MultiDocument _doc;             // Preview control
        protected FpReportParamObject _fpParams;            // Various parameters to configure the preview control
        /// <summary>
        /// Static, so every renderer shares the one file manager instance, and the most recently
        /// built renderer replaces it.
        /// </summary>
        public static FppFileManagerClass _fppFileManagerData;    // lists the items and Deliverables fp files

        public List<JobItemInfo> _itemsComputed;           //computed items only
        public List<JobItemInfo> _itemsSelected;           // selected items only
        public List<JobItemInfo> _itemsTotal;              // All items nel singolo kit, esempio 5 items per kit

        protected int _curRepPgNumber;              // index number of the object "current page report on preview control" 
        protected int _currentPageBodyHeight;       // The height in M of the page report
        protected int _countPagesNum;

        protected RendererBase(C1MultiDocument doc, out bool bresult, FpReportParamObject fpParams = null, string LabelList = "")
        {
            _doc = doc;
            if (fpParams == null)
            {
                _fpParams = new FpReportParamObject();
            }
            else
            {
                _fpParams = fpParams;
            }

            // The job is reset before the files are loaded, because both detail reports and list
            // reports are built through this constructor.
            CurrentJob.ResetJob(); //Si resetta qui perchè la funzione este utilizzata sia per report di dettaglio sia per report lista

            // This constructor is used with these params: data structure, loading from libFP and without storing.
            LogManager.WriteLogDebug("RendererBase - _fppFileManagerData = new FppFileManagerClass(" + FPProIni.System.JobPath + "," +
                            CurrentJob.JobName + "," + FPProIni.System.TmpPath + "bmp, out bresult , " + _fpParams.ffmLoadMode + ", " + LabelList + ")");
            // bresult comes from the file load. When it is false the constructor stops here and
            // leaves the database unopened and all item lists null.
            _fppFileManagerData = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + "bmp", out bresult, _fpParams.ffmLoadMode, LabelList);

            if (!bresult)
            {
                return;
            }


            string connString = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
            {
                connString = FPPDbConnIni.FPProMySql.ConnectionString;
            }

            LogManager.WriteLogDebug("RendererBase - connString set for DbType " + FPProIni.System.DbType);
            QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

            LogManager.WriteLogDebug("QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath)");
            
            CurrentJob.JobState = QueryHandler.GetJobState(CurrentJob.JobName); // Make it always

            // _itemsTotal holds every item, computed or not. _itemsComputed keeps only those with
            // Computed == 1, and _itemsSelected applies the same filter to the selected subset.
            _itemsTotal = CurrentJob.Details.GetJobItems(_fppFileManagerData.JobItemsList);
            LogManager.WriteLogDebug("RendererBase - Inizio - _itemsComputed - _itemsTotal - _itemsSelected");
            _itemsComputed = _itemsTotal.Where(x => x.Computed == 1).ToList();
            _itemsSelected = CurrentJob.Details.GetJobItems(_fppFileManagerData.JobItemsListSelected.Where(x => x.Computed == 1).ToList());
            LogManager.WriteLogDebug("RendererBase - Fine");
        }

    } // RendererBase
}
