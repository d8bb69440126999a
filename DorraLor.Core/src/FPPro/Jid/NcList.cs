/*
 * Loads a job's .NCL text file into NcList records and looks them up by item id, by uncompressed
 * code, or by uncompressed code plus DXF code. NcListManager keeps one shared cache for one job at
 * a time: each lookup rebuilds it when it is empty or when the requested job differs from JobName,
 * and Free clears it. SetJobPath must be called before the first load, because the file path is
 * built from it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DorraLor.Core.FPPro.Jid
{
    public class NcList
    {
        public int ItemId { get; set; }

        public string NotCompressedCode { get; set; }

        public string CompressedCode { get; set; }

        public string CodeNew { get; set; }

        public string DxFCode { get; set; }

        public string TreeType { get; set; }

    }

    public static class NcListManager
    {
        public static string JobName;
        public static List<NcList> CachedList = null;
        private static string _jobPath = string.Empty;

        /// <summary>
        /// Changing the path does not clear the cache, so a job already cached under the same name
        /// is served from memory until Free is called.
        /// </summary>
        public static void SetJobPath(string jobPath)
        {
            _jobPath = jobPath;
        }

        private static List<NcList> CreateInstanceNc(string job)
        {
            List<NcList> result = new List<NcList>();

            // For job "J1" the file read is <job path>\J1\J1.NCL.
            string ncList = Path.Combine(Path.Combine(_jobPath, job), job + ".NCL");

            List<string> codeLines = null;
            if (File.Exists(ncList))
            {
                codeLines = new List<string>(File.ReadAllLines(ncList));
            }
            else
            {
                throw new FileNotFoundException("GetItemPiecesFromId -> nclist not found");
            }

            if (codeLines != null)
            {
                string itemId = string.Empty;
                int itemIntId = -1;
                foreach (string s in codeLines)
                {
                    // Each kept line needs at least four comma-separated fields, and its fourth
                    // field needs at least two characters, because two are cut from its end.
                    string[] c = s.Split(',');
                    itemId = s.Substring(0, 3);
                    // Only lines whose first three characters parse as an integer are kept. For a
                    // line starting with "012", ItemId becomes 12, while CompressedCode keeps the
                    // text "012", a dot and the third field.
                    if (int.TryParse(itemId, out itemIntId))
                    {
                        result.Add(new NcList()
                        {
                            NotCompressedCode = c[0],
                            CompressedCode = itemId + "." + c[2],
                            CodeNew = c[1],
                            ItemId = itemIntId,
                            TreeType = s.Substring(s.Length - 1, 1),
                            DxFCode = c[3].Substring(0, c[3].Length - 2)
                        });
                    }
                }
            }
            // JobName is set only after the whole file has been read, so a failed load leaves the
            // previous cache and job name in place.
            JobName = job;
            return result;
        }
        public static List<NcList> GetNcList(string job)
        {
            if (CachedList == null || JobName != job)
            {
                CachedList = CreateInstanceNc(job);
            }
            return CachedList;
        }


        public static List<NcList> GetNcListFromItemId(string job, int itemId)
        {
            try
            {
                if (CachedList == null || JobName != job)
                {
                    CachedList = CreateInstanceNc(job);
                }

                return CachedList.FindAll(s => s.ItemId == itemId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static List<NcList> GetListFromNC(string job, string ncCode)
        {
            try
            {
                List<NcList> ncl = new List<NcList>();
                if (CachedList == null || JobName != job)
                {
                    CachedList = CreateInstanceNc(job);
                }

                // Codes of eight characters or fewer match nothing and yield an empty list. Longer
                // codes are cut to their first eight characters, so "ABCDEFGH01" is compared as
                // "ABCDEFGH".
                if (ncCode.Length > 8)
                    ncl = CachedList.FindAll(s => s.NotCompressedCode.Equals(ncCode.Substring(0, 8)));

                return ncl;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static List<NcList> GetLineFromNcAndCodeDxf(string job, string ncCode, string dxfCode)
        {
            try
            {
                List<NcList> ncl = new List<NcList>();
                if (CachedList == null || JobName != job)
                {
                    CachedList = CreateInstanceNc(job);
                }

                if (ncCode.Length > 8)
                {
                    ncl = CachedList.FindAll(s => s.NotCompressedCode.Equals(ncCode.Substring(0, 8)));
                    // The DXF code is compared with DxFCode, which already has the last two
                    // characters of the file's fourth field removed.
                    ncl = ncl.FindAll(s => s.DxFCode.Equals(dxfCode));
                }

                return ncl;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Forces the next lookup to reread the file, even for the same job.
        /// </summary>
        public static void Free()
        {
            CachedList = null;
            JobName = string.Empty;
        }
    }
}
