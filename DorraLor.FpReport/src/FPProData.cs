/*
 * Reads the records of the current job from FPProFileReader and returns them as an array or lists,
 * with one public method per record kind passing CurrentJob.JobName to a private reader. The list
 * readers share one cursor pattern: a First call fills a ref record and returns a handle, and Next
 * is called with that handle while it stays positive. A record is kept only when its jobName is
 * non-empty and equals the requested name after trimming and upper-casing. The header readers fill
 * one record each, and the last two methods pass an integer straight through.
 */
using System;
using System.Collections.Generic;
using DorraLor.Core.FPPro;

namespace DorraLor.FpReport
{
    public static class FPProData
    {
        /// <summary>
        /// CurrentJob.JobName must be non-null, since the private reader calls Trim and ToUpper on
        /// it.
        /// </summary>
        public static FPProJobItemData[] GetJobItemsData()
        {
            return GetFPProJobItemsData(CurrentJob.JobName);
        }
        /// <summary>
        /// If the first record does not match the job, the loop is never entered and an empty array
        /// comes back. Example for job "abc ": First returns handle 5 with "ABC", which is kept.
        /// Next(5) returns 9 with "XYZ", which is skipped. Next(9) returns 0 with "abc", which is
        /// still kept because the check follows the call; the loop then ends with two records.
        /// </summary>
        private static FPProJobItemData[] GetFPProJobItemsData(string jobName)
		{
			List<FPProJobItemData> lstJobItemData = new List<FPProJobItemData>();
			
            FPProJobItemData _InfoJob = new FPProJobItemData();
			
            int ret;
			// ret is the cursor handle. A value of 0 or below right after First means no further
			// records, but the first record is still used if it matches.
			ret = FPProFileReader.GetJobInfoFirst(jobName, ref _InfoJob);
			if (_InfoJob.jobName.Length > 0)
            {
				// ToUpper uses the current culture, so the match follows that culture's casing
				// rules.
				if (_InfoJob.jobName.Trim().ToUpper() == jobName.Trim().ToUpper())
				{
					lstJobItemData.Add(_InfoJob);
					while (ret > 0)
					{
						// The record from the call that ends the cursor (handle 0 or below) is
						// still checked and added before the while test stops the loop.
						ret = FPProFileReader.GetJobInfoNext(ret, ref _InfoJob);
						if (_InfoJob.jobName.Length > 0)
							if (_InfoJob.jobName.Trim().ToUpper() == jobName.Trim().ToUpper())
								lstJobItemData.Add(_InfoJob);
					}
				}
			}
            // This reader returns an array, while the other readers return the List itself.
            return lstJobItemData.ToArray();
		}
        public static List<FPProLsaItemData> GetLsaItemData()
        {
            return GetFPProLsaItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Uses the same cursor and matching rules with the Lsa First/Next pair; a first record
        /// that is unnamed or belongs to another job yields an empty list.
        /// </summary>
        private static List<FPProLsaItemData> GetFPProLsaItemData(string jobName)
		{
			List<FPProLsaItemData> _lstFPProLsaItemData = new List<FPProLsaItemData>();
			FPProLsaItemData _FPProLsaItemData = new FPProLsaItemData();
			int ret;
			ret = FPProFileReader.GetLsaFirst(jobName, ref _FPProLsaItemData);
			if (_FPProLsaItemData.jobName.Length>0)
				if (_FPProLsaItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
				{
					_lstFPProLsaItemData.Add(_FPProLsaItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetLsaNext(ret, ref _FPProLsaItemData);
						if (_FPProLsaItemData.jobName.Length>0)
							if (_FPProLsaItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
								_lstFPProLsaItemData.Add(_FPProLsaItemData);
					}
				}
			return _lstFPProLsaItemData;
		}
        public static List<FPProLstItemData> GetLstItemData()
        {
            return GetFPProLstItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Lst records follow the same cursor and matching rules. Here the name checks on later
        /// records sit in one combined condition, which behaves like the nested ifs elsewhere.
        /// </summary>
        private static List<FPProLstItemData> GetFPProLstItemData(string jobName)
		{
			List<FPProLstItemData> _lstFPProLsaItemData = new List<FPProLstItemData>();

            FPProLstItemData _FPProLsaItemData = new FPProLstItemData();
			int ret;
			ret = FPProFileReader.GetLstFirst(jobName, ref _FPProLsaItemData, 1);
			if (_FPProLsaItemData.jobName.Length>0)
            {
				if (_FPProLsaItemData.jobName.ToUpper().Trim() == jobName.ToUpper().Trim())
				{
                    _lstFPProLsaItemData.Add(_FPProLsaItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetLstNext(ret, ref _FPProLsaItemData);
                        if (_FPProLsaItemData.jobName.Length > 0 &&
                            _FPProLsaItemData.jobName.Trim().ToUpper() == jobName.ToUpper().Trim())
                        {
                            _lstFPProLsaItemData.Add(_FPProLsaItemData);
                        }
					}
				}
			}
			return _lstFPProLsaItemData;
		}

        public static List<FPProVarItemData> GetVarItemData()
        {
            return GetFPProVartemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Var records follow the same cursor pattern, returning an empty list when the first
        /// record has no name or another job's name.
        /// </summary>
        private static List<FPProVarItemData> GetFPProVartemData(string jobName)
		{
			List<FPProVarItemData> _lstVarItemData = new List<FPProVarItemData>();
			FPProVarItemData _FPProVarItemData = new FPProVarItemData();
			int ret;
			ret = FPProFileReader.GetVarInfoFirst(jobName, ref _FPProVarItemData);
			if (_FPProVarItemData.jobName.Length>0)
				if (_FPProVarItemData.jobName.ToUpper().Trim()==jobName.ToUpper().Trim())
				{
					_lstVarItemData.Add(_FPProVarItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetVarInfoNext(ret, ref _FPProVarItemData);
						if (_FPProVarItemData.jobName.Length>0)
							if (_FPProVarItemData.jobName.ToUpper().Trim()==jobName.ToUpper().Trim())
								_lstVarItemData.Add(_FPProVarItemData);
					}
				}
			return _lstVarItemData;
		}
        #region Macs
        public static List<FPProLstMacItemData> GetMacItemData()
        {
            return GetFPProMactemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Mac records follow the same cursor pattern and matching rules as the other list readers.
        /// </summary>
        private static List<FPProLstMacItemData> GetFPProMactemData(string jobName)
        {
            List<FPProLstMacItemData> lstMacItemData = new List<FPProLstMacItemData>();
            FPProLstMacItemData _FPProMacItemData = new FPProLstMacItemData();
            int ret;
            ret = FPProFileReader.GetMacFirst(jobName, ref _FPProMacItemData);
            if (_FPProMacItemData.jobName.Length > 0)
                if (_FPProMacItemData.jobName.ToUpper().Trim() == jobName.ToUpper().Trim())
                {
                    lstMacItemData.Add(_FPProMacItemData);
                    while (ret > 0)
                    {
                        ret = FPProFileReader.GetMacNext(ret, ref _FPProMacItemData);
                        if (_FPProMacItemData.jobName.Length > 0)
                            if (_FPProMacItemData.jobName.ToUpper().Trim() == jobName.ToUpper().Trim())
                                lstMacItemData.Add(_FPProMacItemData);
                    }
                }
            return lstMacItemData;
        }
        #endregion
        public static List<FPProGlsItemData> GetGlsItemData()
        {
            return GetFPProGlsItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Gls records follow the same First/Next cursor; only records whose trimmed, upper-cased
        /// jobName matches are collected.
        /// </summary>
        private static List<FPProGlsItemData> GetFPProGlsItemData(string jobName)
		{
			List<FPProGlsItemData> lstGlsItemData = new List<FPProGlsItemData>();
			FPProGlsItemData GlsItemData = new FPProGlsItemData();
			int ret;
			ret = FPProFileReader.GetGlsFirst(jobName, ref GlsItemData);
			if (GlsItemData.jobName.Length>0)
				if (GlsItemData.jobName.ToUpper().Trim()==jobName.ToUpper().Trim())
				{
					lstGlsItemData.Add(GlsItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetGlsNext(ret, ref GlsItemData);
						if (GlsItemData.jobName.Length>0)
							if (GlsItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
								lstGlsItemData.Add(GlsItemData);
					}
				}
			return lstGlsItemData;
		}
        public static List<FPProPanItemData> GetPanItemData()
        {
            return GetFPProPanItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Pan records follow the same cursor pattern and job-name filter.
        /// </summary>
        private static List<FPProPanItemData> GetFPProPanItemData(string jobName)
		{
			List<FPProPanItemData> _lstPanItemData = new List<FPProPanItemData>();
			FPProPanItemData _PanItemData = new FPProPanItemData();
			int ret;
			ret = FPProFileReader.GetPanFirst(jobName, ref _PanItemData);
			if (_PanItemData.jobName.Length>0)
				if (_PanItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
				{
					_lstPanItemData.Add(_PanItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetPanNext(ret, ref _PanItemData);
						if (_PanItemData.jobName.Length>0)
							if (_PanItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
								_lstPanItemData.Add(_PanItemData);
					}
				}
			return _lstPanItemData;
		}
        public static List<FPProFitItemData> GetFitItemData()
        {
            return GetFPProFitItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Fit records follow the same cursor pattern and job-name filter.
        /// </summary>
        private static List<FPProFitItemData> GetFPProFitItemData(string jobName)
		{
			List<FPProFitItemData> _lstFitItemData = new List<FPProFitItemData>();
			FPProFitItemData _FitItemData = new FPProFitItemData();
			int ret;
			ret = FPProFileReader.GetFitFirst(jobName, ref _FitItemData);
			if (_FitItemData.jobName.Length>0)
				if (_FitItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
				{
					_lstFitItemData.Add(_FitItemData);
					while (ret>0)
					{
						ret = FPProFileReader.GetFitNext(ret, ref _FitItemData);
						if (_FitItemData.jobName.Length>0)
							if (_FitItemData.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
								_lstFitItemData.Add(_FitItemData);
					}
				}
			return _lstFitItemData;
		}
        public static List<FPProOptItemData> GetOptItemData()
        {
            return GetFPProOptItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Opt records follow the same cursor pattern and job-name filter, stopping once Next
        /// returns a handle of 0 or below.
        /// </summary>
        private static List<FPProOptItemData> GetFPProOptItemData(string jobName)
		{
			List<FPProOptItemData> filegetreturn = new List<FPProOptItemData>();
			FPProOptItemData filestru = new FPProOptItemData();
			int ret;
			ret = FPProFileReader.GetOptFirst(jobName, ref filestru);
			if (filestru.jobName.Length>0)
				if (filestru.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
				{
					filegetreturn.Add(filestru);
					while (ret>0)
					{
						ret = FPProFileReader.GetOptNext(ret, ref filestru);
						if (filestru.jobName.Length>0)
							if (filestru.jobName.Trim().ToUpper()==jobName.Trim().ToUpper())
								filegetreturn.Add(filestru);
					}
				}

			return filegetreturn;
		}

        public static List<FPProHeadOptItemData> GetOptHeadItemData()
        {
            return GetFPProHeadOptItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Calls GetOptPar once and ignores its result, then wraps the record in a list. The list
        /// therefore always has exactly one entry, even when the reader filled nothing for the job.
        /// </summary>
        private static List<FPProHeadOptItemData> GetFPProHeadOptItemData(string jobName)
        {
            List<FPProHeadOptItemData> filegetreturn = new List<FPProHeadOptItemData>();
            FPProHeadOptItemData filestru = new FPProHeadOptItemData();
           
            FPProFileReader.GetOptPar(jobName, ref filestru);
            filegetreturn.Add(filestru);

            return filegetreturn;
        }

        public static List<FPProHeadOpaItemData> GetOpaHeadItemData()
        {
            return GetFPProHeadOpaItemData(CurrentJob.JobName);
        }
        /// <summary>
        /// Works like the Opt header reader: one GetOpaPar call, with the record wrapped in a
        /// single-entry list whatever the reader returned.
        /// </summary>
        private static List<FPProHeadOpaItemData> GetFPProHeadOpaItemData(string jobName)
        {
            List<FPProHeadOpaItemData> filegetreturn = new List<FPProHeadOpaItemData>();
            FPProHeadOpaItemData filestru = new FPProHeadOpaItemData();
            FPProFileReader.GetOpaPar(jobName, ref filestru);
            filegetreturn.Add(filestru);
            return filegetreturn;
        }

        public static int GetCyclesOptJob()
        {
            return GetCyclesOpt(CurrentJob.JobName);
        }
        /// <summary>
        /// Passes the reader's cycle count for the job straight through; the initial 0 is always
        /// overwritten.
        /// </summary>
        private static int GetCyclesOpt(string jobName)
		{
			int ret = 0;
			ret = FPProFileReader.GetCutCyclesOpt(jobName);
			return ret;
		}

        public static int GetJobState()
        {
            return GetState(CurrentJob.JobName);
        }
        /// <summary>
        /// Returns the reader's state code for the job unchanged; this class gives the number no
        /// meaning of its own.
        /// </summary>
        private static int GetState(string jobName)
		{
			int ret = 0;
			ret = FPProFileReader.GetState(jobName);
			return ret;
		}
    }
}
