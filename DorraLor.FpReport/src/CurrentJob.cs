/*
 * Holds the state of the job being reported in static members that the whole process shares: the
 * job name and status, item lists per category and the number format for report texts. The path
 * properties build the job's .dlj and .ncl file and support folder locations from the job name.
 * They use the live job folder when JobState is 0 and otherwise an archive subfolder named after
 * JobState. The name is read on every access, so JobName must be set before Details or any path is
 * read. ResetJob clears the temporary bitmap folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Forms;
using System.IO;
using System.Globalization;

namespace DorraLor.FpReport
{
    public static class CurrentJob
    {

		#region "properties"

        private static string _ws = "";
        public static string ws
        {
            get { return _ws; }
            set {  _ws = value; }
        }

        private static bool _debug = false;
        public static bool debug
        {
            get { return _debug; }
            set { _debug = value; }
        }


        private static string _jobName = System.String.Empty;
        public static string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        private static string _jobCommessa = System.String.Empty; 
        public static string jobCommessa
        {
            get { return _jobCommessa; }
            set { _jobCommessa = value; }
        }

        private static DorraLor.FpReport.DataSources.JobInfo _jobInfo = null;
        /// <summary>
        /// Builds a new JobInfo from the current job name on every read, so each call reflects
        /// JobName at that moment; errors from the constructor reach the caller.
        /// </summary>
        public static DorraLor.FpReport.DataSources.JobInfo Details
        {
            get 
            {
                _jobInfo = null;
                if (_jobInfo == null)
                {
                    try
                    {
                        _jobInfo = new DorraLor.FpReport.DataSources.JobInfo(_jobName);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                return _jobInfo;
            }
        }

        #region items

        public static List<FPProItemData> OPTItems { get; set; }

        public static List<FPProItemData> LSTItems { get; set; }

        public static List<FPProItemData> OPAItems { get; set; }

        public static List<FPProItemData> LSAItems { get; set; }

        public static List<FPProItemData> GLSItems { get; set; }

        public static List<FPProItemData> GLSItemsSelected { get; set; }

        public static List<FPProItemData> PANItems { get; set; }

        public static List<FPProItemData> PANItemsSelected { get; set; }

        public static List<FPProItemData> FITItems { get; set; }

        public static List<FPProItemData> FITItemsSelected { get; set; }

        public static List<FPProItemData> DOGItems { get; set; }

        public static List<FPProItemData> MACItems { get; set; }

        public static List<VarItemData> VARItems { get; set; }

        #endregion

        public static long NumCyclesOpt { get; set; }

        /// <summary>
        /// Number format of the texts written into the reports (the current culture's).
        /// </summary>
        public static NumberFormatInfo NumberFormat { get; set; } = NumberFormatInfo.CurrentInfo;

        public static int JobState { get; set; }

        public static int JobIsOrder { get; set; }

        public static string Description { get; set; }

		/// <summary>
		/// Example with JobName J1: JobState 0 gives JobPath\J1\J1.dlj, and JobState 3 gives
		/// JobPathArchive\3\J1\J1.dlj.
		/// </summary>
		public static string FullDljName
		{
			get
			{
				string sRetVal = _jobName + "\\" + _jobName + ".dlj";
				if (JobState == 0)
				{
					sRetVal = Path.Combine(FPProIni.System.JobPath, sRetVal);
				}
				else
				{
					sRetVal = JobState + "\\" + _jobName + "\\" + _jobName + ".dlj";
					sRetVal = Path.Combine(FPProIni.System.JobPathArchive, sRetVal);
				}
				return sRetVal;
			}
		}

		/// <summary>
		/// Each read tries to create TmpPath\bmp, which does nothing if it already exists. If that
		/// raises an IOException, it returns StartupPath\temp\bmp instead, and that folder is not
		/// created here.
		/// </summary>
		public static string FullTempPathBitmap
		{
			get
			{
				string sRetVal = "";
				try
				{
					sRetVal = Path.Combine(FPProIni.System.TmpPath, "bmp");
					DirectoryInfo di = new DirectoryInfo(sRetVal);
					di.Create();
				}
				catch (IOException)
				{
					// windows nn consente ancora di creare percorsi con nomi riservati....
					// Il percorso specificato utilizza un nome riservato per il sistema. 
					// Specificare un percorso completo su disco.
					sRetVal = Path.Combine(System.Windows.Forms.Application.StartupPath, "temp\\bmp");
				}
				return sRetVal;
			}
		}

		/// <summary>
		/// Uses the same layout rule as FullDljName but ends at the job's support folder with a
		/// trailing separator, e.g. JobPathArchive\3\J1\support\ for JobState 3.
		/// </summary>
		public static string FullDxfPath
		{
			get
			{
				string sRetVal = _jobName + "\\support\\";
				if (JobState == 0)
				{
					sRetVal = Path.Combine(FPProIni.System.JobPath, sRetVal);
				}
				else
				{
					sRetVal = JobState + "\\" + _jobName + "\\support\\";
					sRetVal = Path.Combine(FPProIni.System.JobPathArchive, sRetVal);
				}
				return sRetVal;
			}
		}

		/// <summary>
		/// Uses the same layout rule as FullDljName, for the job's .ncl file.
		/// </summary>
		public static string FullNclPath
		{
			get
			{
				string sRetVal = _jobName + "\\" + _jobName + ".ncl";
				if (JobState == 0)
				{
					sRetVal = Path.Combine(FPProIni.System.JobPath, sRetVal);
				}
				else
				{
					sRetVal = JobState + "\\" + _jobName + "\\" + _jobName + ".ncl";
					sRetVal = Path.Combine(FPProIni.System.JobPathArchive, sRetVal);
				}
				return sRetVal;
			}
		}

        public static string LabelList { get; set; }

        #endregion


        /// <summary>
        /// Only clears the temporary bitmap files; the boolean it returns is always false, and
        /// deletion failures arrive as exceptions instead.
        /// </summary>
        public static bool ResetJob()
        {
            bool retVal = false;
            DeleteTempBitmapPath();
            return retVal;
        }


		/// <summary>
		/// Deletes each file directly inside the bitmap temp folder and leaves subfolders alone. It
		/// then lists the folder again and returns true only if no files remain. The folder path
		/// comes from reading FullTempPathBitmap, which may create the folder.
		/// </summary>
		public static bool DeleteTempBitmapPath()
		{
			Boolean retVal = true;

			DirectoryInfo di = new DirectoryInfo(FullTempPathBitmap);
			foreach (FileInfo fi in di.GetFiles())
			{
				try
				{
					fi.Delete();
				}
				catch
				{
					// The first file that cannot be deleted stops the loop and is reported with
					// this generic message; the original exception is not kept.
					throw new Exception("DeleteTempBitmapPath() - Error while trying to delete Bmp temp Files");
				}
			}

			DirectoryInfo di2 = new DirectoryInfo(FullTempPathBitmap);
			if (di2.GetFiles().Count() > 0) retVal = false;

			return retVal;
		}
	}
}
