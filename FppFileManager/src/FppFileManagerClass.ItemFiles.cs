using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorraLor.Core.FPPro;
using FppLogManager;

namespace FppFileManager
{
    public partial class FppFileManagerClass
    {
        /// <summary>
        /// Which job files ReadItems loads. FFMLOADMODE_NET, the report program's default, loads
        /// them all like MODE_UNKNOW; MODE_JOB_INFO loads none and keeps only the job items.
        /// </summary>
        public enum FFMLoadMode
        {
            MODE_UNKNOW = 0,
            MODE_OPT,
            MODE_NON_OPT,
            MODE_FIT,
            MODE_JOB_INFO,
            FFMLOADMODE_NET = MODE_UNKNOW
        }

        public FppFileManagerClass(string jobPath, string jobName, string bmpPath, out bool bResult)
            : this(jobPath, jobName, bmpPath, out bResult, FFMLoadMode.MODE_UNKNOW)
        {
        }

        private void ReadOPTItems(string fileName)
        {
            _fppOPT.FileName = fileName;
            _fppOPT.LoadFile(ref myBarID);
        }

        private void ReadOPAItems(string fileName)
        {
            _fppOPA.FileName = fileName;
            _fppOPA.LoadFile(ref myBarID);
        }

        private void ReadLSTItems(string fileName)
        {
            _fppLST.FileName = fileName;
            _fppLST.LoadFile();
        }

        private void ReadLSAItems(string fileName)
        {
            _fppLSA.FileName = fileName;
            _fppLSA.LoadFile();
        }

        private void ReadFITItems(string fileName)
        {
            _fppFIT.FileName = fileName;
            _fppFIT.LoadFile();
        }

        private void WriteOPTItems(string fileName)
        {
            _fppOPT.FileName = fileName;
            _fppOPT.SaveFile();
        }

        private void WriteOPAItems(string fileName)
        {
            _fppOPA.FileName = fileName;
            _fppOPA.SaveFile();
        }

        private void WriteLSTItems(string fileName)
        {
            _fppLST.FileName = fileName;
            _fppLST.SaveFile();
        }

        private void WriteLSAItems(string fileName)
        {
            _fppLSA.FileName = fileName;
            _fppLSA.SaveFile();
        }

        private void WriteFITItems(string fileName)
        {
            _fppFIT.FileName = fileName;
            _fppFIT.SaveFile();
        }

        /// <summary>
        /// One job item per item of the job's .dlj file (label, description, size), computed when
        /// its pieces were loaded from the LST/LSA files; the job description comes from the loaded
        /// records, quantity, note, area, treatments and times from the item's .JOB record, and its
        /// pieces by reader type from the loaded records (MAC: the LST/LSA pieces with machinings).
        /// The .MBM pictures are written into the bitmap folder. A job without .dlj file gets no
        /// items (logged). Then the job's variables, also given to their items.
        /// </summary>
        private void ReadJobItemsData()
        {
            try
            {
                string jobDescription = FpProDataList.Select(x => x.JobDescription).FirstOrDefault() ?? string.Empty;
                List<FPProJobItemData> jobRecords = new List<FPProJobItemData>();
                FPProJobItemData jobRecord = new FPProJobItemData();
                for (int next = FPProFileReader.GetJobInfoFirst(_jobName, ref jobRecord); jobRecord.jobName.Length > 0; next = FPProFileReader.GetJobInfoNext(next, ref jobRecord))
                {
                    jobRecords.Add(jobRecord);
                    if (next == 0) break;
                }
                Directory.CreateDirectory(_bmpPath);
                FPProFileReader.OpenMBM(_jobName, _bmpPath);
                foreach (FPProJidItemData jidItem in FPProJidReader.GetItemsData(_jobName))
                {
                    JobItemData jobItem = new JobItemData();
                    jobItem.jobName = _jobName;
                    jobItem.jobDescription = jobDescription;
                    jobItem.item = jidItem.id;
                    jobItem.label = jidItem.label;
                    jobItem.description = jidItem.description;
                    jobItem.length = jidItem.xMax;
                    jobItem.height = jidItem.yMax;
                    jobItem.Computed = JobComputedList.Contains(jidItem.id) ? 1 : 0;
                    foreach (FPProJobItemData rec in jobRecords.Where(x => x.item == jidItem.id))
                    {
                        jobItem.quantity = rec.quantity;
                        jobItem.note = rec.note;
                        jobItem.area = rec.area;
                        jobItem.internalTreatment = rec.internalTreatment;
                        jobItem.externalTreatment = rec.externalTreatment;
                        jobItem.fitTreatment = rec.fitTreatment;
                        jobItem.panelTreatment = rec.panelTreatment;
                        jobItem.glassTreatment = rec.glassTreatment;
                        jobItem.cuttingTime = rec.cuttingTime;
                        jobItem.machiningTime = rec.machiningTime;
                        jobItem.mountingTime = rec.mountingTime;
                        jobItem.placingTime = rec.placingTime;
                    }
                    List<FPProItemData> pieces = FpProDataList.Where(x => x.item == jidItem.id).ToList();
                    jobItem.OPTList = pieces.FindAll(x => x.readerType == FPReaderType.OPT_READER);
                    jobItem.OPAList = pieces.FindAll(x => x.readerType == FPReaderType.OPA_READER);
                    jobItem.LSTList = pieces.FindAll(x => x.readerType == FPReaderType.LST_READER);
                    jobItem.LSAList = pieces.FindAll(x => x.readerType == FPReaderType.LSA_READER);
                    jobItem.GLSList = pieces.FindAll(x => x.readerType == FPReaderType.READER_FP3_VETRO);
                    jobItem.PANList = pieces.FindAll(x => x.readerType == FPReaderType.READER_FP3_PANNELLO);
                    jobItem.FITList = pieces.FindAll(x => x.readerType == FPReaderType.rFit_Machine);
                    jobItem.MACList = pieces.FindAll(x => (x.readerType == FPReaderType.LST_READER || x.readerType == FPReaderType.LSA_READER) && x.AppliedMachinings > 0);
                    JobItemsList.Add(jobItem);
                }

                // The job's variables (.VAR), read as the design program's reader gives them.
                FPProVarItemData varRecord = new FPProVarItemData();
                int ret = FPProFileReader.GetVarInfoFirst(_jobName, ref varRecord);
                while (varRecord.jobName.Length > 0)
                {
                    VarItemsList.Add(new VarItemData { jobName = varRecord.jobName, jobDescription = varRecord.jobDescription, item = varRecord.item, label = varRecord.label,
                        varName = varRecord.VarName, varValue = varRecord.VarValue, varUsed = varRecord.USED, varDescription = varRecord.description });
                    if (ret == 0) break;
                    ret = FPProFileReader.GetVarInfoNext(ret, ref varRecord);
                }
                JobItemsList.ForEach(x => x.VARList = VarItemsList.Where(v => v.item == x.item).ToList());
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("ReadJobItemsData EXCEPTION - " + ex.Message);
            }
        }

        /// <summary>
        /// Cutting cycles of the bar optimisation (.OPT file).
        /// </summary>
        public long GetOptCycleCuts()
        {
            return _fppOPT.OptCycleCut;
        }

        /// <summary>
        /// Sorts the pieces of one optimisation file (OPA_READER: .OPA, otherwise .OPT) by class
        /// (ORDER_CLASS, then usage for ORDER_UTIL), profile, bar and piece length
        /// (Values[indexValue]), reloads the items, marks the pieces as bar entries and adds one
        /// class entry per class and one profile entry per profile, then rebuilds the four OPTA
        /// dictionaries from them.
        /// </summary>
        public void OrderOPTAPieceItems(ItemDataOrderType firstOrderType, ItemDataOrderType secondOrderType, ItemDataOrderType thirdOrderType, int indexValue, FPReaderType readerType)
        {
            try
            {
                FppFileOPTA fppOPTA = (readerType == FPReaderType.OPA_READER) ? _fppOPA : _fppOPT;
                bool byClass = firstOrderType == ItemDataOrderType.ORDER_CLASS;
                bool byUse = byClass && secondOrderType == ItemDataOrderType.ORDER_UTIL;
                var sorted = fppOPTA.OPTADataList.OrderBy(x => byClass ? x.classType : string.Empty).ThenBy(x => byUse ? x.usage : 0)
                    .ThenBy(x => x.series).ThenBy(x => x.code).ThenBy(x => x.externalTreatment.ToString()).ThenBy(x => x.internalTreatment.ToString())
                    .ThenBy(x => x.BarId);
                if (thirdOrderType == ItemDataOrderType.ORDER_LEN_DEC)
                    fppOPTA.OPTADataList = sorted.ThenByDescending(x => x.Values[indexValue]).ToList();
                else
                    fppOPTA.OPTADataList = sorted.ThenBy(x => x.Values[indexValue]).ToList();

                ReloadItems();

                string classKey = null;
                string profileKey = null;
                int pieceKey = 0;
                foreach (FPProItemData piece in fppOPTA.OPTADataList)
                {
                    piece.itemType = FPItemType.ITEMTYPE_BAR;
                    piece.indexValue = indexValue;
                    // A bar's pieces share its shape; by use without class each piece has its own.
                    piece.shapeId = !byClass && secondOrderType == ItemDataOrderType.ORDER_UTIL ? ++pieceKey : piece.BarId;
                    piece.setId = piece.shapeId;
                    piece.data1 = piece.Values[indexValue];
                    piece.data2 = piece.Values[indexValue];

                    if (piece.classType != classKey)
                    {
                        classKey = piece.classType;
                        FPProItemData classItem = new FPProItemData(piece);
                        classItem.itemType = FPItemType.ITEMTYPE_CLASS;
                        FpProDataList.Add(classItem);
                    }
                    string key = piece.classType + "|" + piece.usage + "|" + piece.series + "|" + piece.code + "|" + piece.externalTreatment + "|" + piece.internalTreatment;
                    if (key != profileKey)
                    {
                        profileKey = key;
                        FPProItemData profileItem = new FPProItemData(piece);
                        profileItem.itemType = FPItemType.ITEMTYPE_PROFILE;
                        FpProDataList.Add(profileItem);
                    }
                }

                DictByClassCodeOPTA.Clear();
                DictByClassUseOPTA.Clear();
                DictByCodeOPTA.Clear();
                DictByUseOPTA.Clear();
                ReloadDictionariesOPTA(firstOrderType, secondOrderType, thirdOrderType, readerType, indexValue);
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("OrderOPTAPieceItems EXCEPTION - " + ex.Message);
            }
        }
    }
}
