/*
 * Loads one job's parsed data into shared lists for callers. The constructor resolves the job
 * folder through the database and then runs ReadItems. ReadItems copies each OPT/OPA, LST/LSA and
 * FIT file it finds to the temp folder, parses the copy with the matching reader, and merges the
 * items into FpProDataList. It also fills profile descriptions from the database. The constructor
 * then reads job items, applies multilayer data and filters every list by the requested labels.
 * The reader fields keep their parsed lists, so ReloadItems can rebuild FpProDataList later
 * without touching the files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraLor.Core.FPPro;
using FppLogManager;
using System.IO;
using DorraLor.FpPro.Dal_m;
using System.Text.RegularExpressions;

namespace FppFileManager
{
    public partial class FppFileManagerClass
    {
        public List<FPProItemData> FpProDataList;
        public List<JobItemData> JobItemsList;
        public List<VarItemData> VarItemsList;
        public OPT_Header OPTHeaderData;
        public OPT_Header OPAHeaderData;
        public Dictionary<String, Dictionary<String, Dictionary<String, List<FPProItemData>>>> DictByClassUseLSTA;
        public Dictionary<String, Dictionary<String, List<FPProItemData>>> DictByClassCodeLSTA;
        public Dictionary<String, Dictionary<String, List<FPProItemData>>> DictByUseLSTA;
        public Dictionary<String, List<FPProItemData>> DictByCodeLSTA;

        public Dictionary<String, Dictionary<String, Dictionary<String, Dictionary<String, List<FPProItemData>>>>> DictByClassUseOPTA;
        public Dictionary<String, Dictionary<String, Dictionary<String, List<FPProItemData>>>> DictByClassCodeOPTA;
        public Dictionary<String, Dictionary<String, Dictionary<String, List<FPProItemData>>>> DictByUseOPTA;
        public Dictionary<String, Dictionary<String, List<FPProItemData>>> DictByCodeOPTA;

        /// <summary>
        /// Receives the computed-item entries from the LST and LSA readers, in that order.
        /// </summary>
        public List<int> JobComputedList;
        public int IndexValue;
        public Boolean SaveOPTA;
        public Boolean SaveLSTA;
        public Boolean SaveFIT;

        /// <summary>
        /// Each reader keeps its parsed results after ReadItems, and ReloadItems reads them again
        /// from here.
        /// </summary>
        private FppFileOPTA _fppOPT;
        private FppFileOPTA _fppOPA;
        private FppFileLSTA _fppLST;
        private FppFileLSTA _fppLSA;
        private FppFileFIT _fppFIT;
        private string _jobPath;
        private string _jobName;
        private string _bmpPath;
        private int myBarID;
        private FFMLoadMode _loadMode;
        private const string LOG_FILE = "FppFileManager";
        /// <summary>
        /// Built from the application base directory, so the path sits under a logs folder next to
        /// the executable.
        /// </summary>
        String FILE_TEST_NAME = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\testResult.csv";
        public String LabelListGlobal;
        /// <summary>
        /// These three selected lists are assigned only at the end of the constructor, so they stay
        /// null if construction returns early after a failed read.
        /// </summary>
        public List<FPProItemData> FpProDataListSelected;
        public List<JobItemData> JobItemsListSelected;
        public List<VarItemData> VarItemsListSelected;

        public FppFileManagerClass(string jobPath, string jobName, string bmpPath, out bool bResult, FFMLoadMode loadingMode, String LabelList = "")
        {
            // Rethrows after logging, so a caller never gets a half-built instance from an
            // exception, though an early return on a failed read still yields one.
            IndexValue = -1;
            _fppOPT = new FppFileOPTA(FPReaderType.OPT_READER);
            _fppOPA = new FppFileOPTA(FPReaderType.OPA_READER);
            _fppLST = new FppFileLSTA(FPReaderType.LST_READER);
            _fppLSA = new FppFileLSTA(FPReaderType.LSA_READER);
            _fppFIT = new FppFileFIT();
            _jobName = string.Empty;
            _jobPath = string.Empty;
            _bmpPath = string.Empty;
            bResult = true;
            LabelListGlobal = String.Empty;
            try
            {
                FpProDataList = new List<FPProItemData>();
                JobItemsList = new List<JobItemData>();
                VarItemsList = new List<VarItemData>();
                DictByClassUseLSTA = new Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>>();
                DictByClassCodeLSTA = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                DictByUseLSTA = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                DictByCodeLSTA = new Dictionary<string, List<FPProItemData>>();

                DictByClassCodeOPTA = new Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>>();
                DictByClassUseOPTA = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>>>();
                DictByCodeOPTA = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
                DictByUseOPTA = new Dictionary<string, Dictionary<string, Dictionary<string, List<FPProItemData>>>>();

                JobComputedList = new List<int>();
                // The resolved directory must be set here, before ReadItems builds the file paths,
                // and the multilayer reader is pointed at the same place.
                _jobPath = GetJobDirectory(jobPath, jobName);
                FPProJidReader.SetJobPath(_jobPath);
                _jobName = jobName;
                _bmpPath = bmpPath;
                _loadMode = loadingMode;

                LogManager.InitLog(LOG_FILE);
                // In MODE_JOB_INFO none of the file groups in ReadItems match, so it only reads
                // job info. The result is forced to true so construction goes on even when
                // ReadItems reports failure.
                bResult = ReadItems();
                if (loadingMode == FFMLoadMode.MODE_JOB_INFO)
                    bResult = true;
                if (bResult == false)
                    return;
                LogManager.WriteLogDebug("Inizio - ReadJobItemsData()\nJobItemsList.count: " + JobItemsList.Count);
                ReadJobItemsData();
                LogManager.WriteLogDebug("Fine - ReadJobItemsData()\nJobItemsList.count: " + JobItemsList.Count);
                LogManager.WriteLogDebug("Inizio - FPProJidReader.SetMultilayerData");
                // Only job items with Computed equal to 1 get multilayer data. FpProDataList is
                // passed by reference so the reader can change the shared list.
                foreach (var jobItem in JobItemsList.Where(x => x.Computed == 1).ToList())
                {
                    FPProJidReader.SetMultilayerData(_jobName, jobItem.item, ref FpProDataList);
                }

                LogManager.WriteLogDebug("Fine - FPProJidReader.SetMultilayerData");


                LabelListGlobal = LabelList;
                FpProDataListSelected = new List<FPProItemData>();
                JobItemsListSelected = new List<JobItemData>();
                VarItemsListSelected = new List<VarItemData>();

                // Splits on vertical-tab characters. An empty LabelList gives one empty string, so
                // only items whose compared label is empty get selected.
                string[] words = Regex.Split(LabelList,@"\v");
                
                // FP items and var items drop the first five characters of their label before
                // comparing, while job items compare the whole label. A label shorter than five
                // characters makes Substring throw, and the catch below then logs the error and
                // rethrows it.
                FpProDataListSelected = FpProDataList.Where(u => words.Any(k => k == u.ItemLabel.Substring(5))).ToList();
                JobItemsListSelected = JobItemsList.Where(u => words.Any(k => k == u.label)).ToList();
                VarItemsListSelected = VarItemsList.Where(u => words.Any(k => k == u.label.Substring(5))).ToList();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("FppFileManagerClass EXCEPTION - " + ex.Message + "\n\t--> " + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Picks the connection string for the configured database type and sets up QueryHandler.
        /// That setup must come before ReadItems, which calls QueryHandler for descriptions. A job
        /// year of 0 keeps the caller's jobPath. Any other year points into the archive under a
        /// subfolder named by that number.
        /// </summary>
        private string GetJobDirectory(string jobPath, string jobName)
        {
            string newJobPath = string.Empty;

            string Conn = FPPDbConnIni.FPPro.ConnectionString;

            if (FPProIni.System.DbType == (int)EnumDbType.MYSQL)
                Conn = FPPDbConnIni.FPProMySql.ConnectionString;

            QueryHandler.InitQueryHandler(Conn, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

            int yearValue = QueryHandler.GetJobYear(jobName);

            if (yearValue == 0)
                newJobPath = jobPath;
            else
                newJobPath = Path.Combine(FPProIni.System.JobPathArchive, yearValue.ToString());
            return newJobPath;
        }

        /// <summary>
        /// The load mode chooses the file groups. MODE_UNKNOW loads all three groups, MODE_OPT,
        /// MODE_NON_OPT and MODE_FIT each load one, and any other mode loads none. Results are
        /// appended to FpProDataList without clearing it first.
        /// </summary>
        public Boolean ReadItems()
        {
            Boolean bResult = true;
            // Resets the counter field before any file is read.
            myBarID = 0;
            try
            {
                if (_loadMode == FFMLoadMode.MODE_UNKNOW || _loadMode == FFMLoadMode.MODE_OPT)
                {
                    // Source is <jobPath>\<jobName>\<jobName>.OPT. The copy in TmpPath is
                    // overwritten each time and is what the reader parses. A missing file is
                    // skipped without error.
                    String OPTPath = Path.Combine(_jobPath, _jobName, _jobName + ".OPT");
                    String TempOPTPath = Path.Combine(FPProIni.System.TmpPath, _jobName + ".OPT");
                    if (File.Exists(OPTPath))
                    {
                        File.Copy(OPTPath, TempOPTPath, true);
                        ReadOPTItems(TempOPTPath);
                        FpProDataList.AddRange(_fppOPT.OPTADataList);
                        OPTHeaderData = _fppOPT.OptHeader;
                    }

                    // Same copy-then-parse pattern as the OPT file, and its header goes to a
                    // separate field.
                    String OPAPath = Path.Combine(_jobPath, _jobName, _jobName + ".OPA");
                    String TempOPAPath = Path.Combine(FPProIni.System.TmpPath, _jobName + ".OPA");
                    if (File.Exists(OPAPath))
                    {
                        File.Copy(OPAPath, TempOPAPath, true);
                        ReadOPAItems(TempOPAPath);
                        FpProDataList.AddRange(_fppOPA.OPTADataList);
                        OPAHeaderData = _fppOPA.OptHeader;
                    }
                }

                if (_loadMode == FFMLoadMode.MODE_UNKNOW || _loadMode == FFMLoadMode.MODE_NON_OPT)
                {
                    // LST and LSA also feed JobComputedList, which the constructor relies on when
                    // it marks computed job items.
                    String LSTPath = Path.Combine(_jobPath, _jobName, _jobName + ".LST");
                    String TempLSTPath = Path.Combine(FPProIni.System.TmpPath, _jobName + ".LST");
                    if (File.Exists(LSTPath))
                    {
                        File.Copy(LSTPath, TempLSTPath, true);
                        ReadLSTItems(TempLSTPath);
                        FpProDataList.AddRange(_fppLST.LSTADataList);
                        JobComputedList.AddRange(_fppLST.ComputedItemsList);
                    }

                    String LSAPath = Path.Combine(_jobPath, _jobName, _jobName + ".LSA");
                    String TempLSAPath = Path.Combine(FPProIni.System.TmpPath, _jobName + ".LSA");
                    if (File.Exists(LSAPath))
                    {
                        File.Copy(LSAPath, TempLSAPath, true);
                        ReadLSAItems(TempLSAPath);
                        FpProDataList.AddRange(_fppLSA.LSTADataList);
                        JobComputedList.AddRange(_fppLSA.ComputedItemsList);
                    }
                }

                if (_loadMode == FFMLoadMode.MODE_UNKNOW || _loadMode == FFMLoadMode.MODE_FIT)
                {
                    // FIT items are merged in too, but the description pass below leaves them
                    // untouched.
                    String FITPath = Path.Combine(_jobPath, _jobName, _jobName + ".FIT");
                    String TempFITPath = Path.Combine(FPProIni.System.TmpPath, _jobName + ".FIT");
                    if (File.Exists(FITPath))
                    {
                        File.Copy(FITPath, TempFITPath, true);
                        ReadFITItems(TempFITPath);
                        FpProDataList.AddRange(_fppFIT.FITDataList);
                    }
                }

                // Caches descriptions by series concatenated with code, so each distinct key costs
                // one database query. For example, three items with series "A" and code "12" share
                // key "A12" and cause one GetProfileDescr call.
                Dictionary<String, string> DictID = new Dictionary<string, string>();
                foreach(FPProItemData item in FpProDataList)
                {
                    // Only items from the four OPT/OPA/LST/LSA readers get a description. FIT
                    // items keep whatever their reader set.
                    if(item.readerType == FPReaderType.LSA_READER || item.readerType == FPReaderType.LST_READER || item.readerType == FPReaderType.OPA_READER || item.readerType == FPReaderType.OPT_READER)
                        if(DictID.Keys.Contains(item.series + item.code))
                        {
                            item.Description = DictID[item.series + item.code];
                        }
                        else
                        {
                            item.Description = QueryHandler.GetProfileDescr(item.series, item.code);
                            DictID[item.series + item.code] = item.Description;
                        }
                }

                if (JobComputedList == null)
                    bResult = false;
            }
            catch (Exception ex)
            {
                // On any exception it logs the message and returns false. Items added before the
                // failure stay in FpProDataList.
                LogManager.WriteLogException("ReadItems EXCEPTION - " + ex.Message);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Rebuilds FpProDataList from all five readers' current lists, whatever the load mode,
        /// without rereading any file. JobComputedList is not cleared, so each call appends the LST
        /// and LSA computed items again.
        /// </summary>
        public void ReloadItems()
        {
            try
            {
                FpProDataList.Clear();
                FpProDataList.AddRange(_fppOPT.OPTADataList);
                OPTHeaderData = _fppOPT.OptHeader;
                FpProDataList.AddRange(_fppOPA.OPTADataList);
                OPAHeaderData = _fppOPA.OptHeader;
                FpProDataList.AddRange(_fppLST.LSTADataList);
                JobComputedList.AddRange(_fppLST.ComputedItemsList);
                FpProDataList.AddRange(_fppLSA.LSTADataList);
                JobComputedList.AddRange(_fppLSA.ComputedItemsList);
                FpProDataList.AddRange(_fppFIT.FITDataList);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the list may be left partly rebuilt.
                LogManager.WriteLogException("ReloadItems EXCEPTION - " + ex.Message);
            }
        }
    }
}
