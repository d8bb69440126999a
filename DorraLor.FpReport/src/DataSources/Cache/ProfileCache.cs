/*
 * Looks up densities for profile, glass and panel codes of the current job and keeps them in
 * memory. Each public getter first checks one shared static dictionary. On a miss it scans
 * CurrentJob item lists in a fixed order, reads the density line from the DXF file of the first
 * matching code under FPProIni.System.DxfPath, and stores the result, including 0 when no list
 * holds the code. All three getters share the dictionary and key it only by code, so whichever
 * getter first resolves a code decides the value the others return.
 */
using DorraLor.FpReport.Utilities;
using DorraLor.Core.FPPro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FppCoreLib.EntityClasses;
using System.Globalization;
using FppTranslator;
using FppFileManager;
using DorraLor.FpReport.DataSources;

namespace DorraLor.FpReport.DataSources.Cache
{
    public static class ProfileCache
    {
        /// <summary>
        /// Maps an item code to its density, rounded to three decimals. The getters here only add
        /// entries and never refresh one, so a stored value is returned on every later call even if
        /// the DXF file changes.
        /// </summary>
        public static Dictionary<string, double> DicDensProf = new Dictionary<string, double>();

        /// <summary>
        /// Returns the number after the "DENS:" line of a DXF text file. A missing file or a
        /// missing density line gives 0; other read or parse failures are logged and rethrown.
        /// </summary>
        private static double ReadDensityFromDxf(string dxfFileName)
        {
            //Apro il file DXF leggo la densità
            double dens = 0d;
            try
            {
                // A missing file is not fatal: the translated message is only logged, and the 0
                // returned is then cached by the caller.
                if (!File.Exists(dxfFileName))
                {
                    Exception ex = new Exception(FppTranslatorMsg.GetValue("FILE_NON_TROVATO_2") + ": " + dxfFileName);
                    LogUtils.WriteLogException("ReadDensityFromDxf - " + ex.Message);
                    return 0d;
                }

                string[] dxfLines = File.ReadAllLines(dxfFileName);
                string densFound = string.Empty;

                try
                {
                    // Single throws both when no line starts with "DENS:" and when more than one
                    // does, so a file with duplicate density lines also yields 0. The prefix match
                    // is case-sensitive.
                    densFound = dxfLines.Single(den => den.StartsWith("DENS:"));
                }
                catch (Exception)
                {
                    //se il file dxf non contiente densità torno 0
                    return 0d;
                }

                string valStr = densFound.Substring(5, densFound.Length - 5);
                var ci = new NumberFormatInfo { NumberDecimalSeparator = "." };
                dens = Convert.ToDouble(valStr, ci);
                dens = Math.Round(dens, 3);
            }
            catch (Exception ex)
            {
                // The log prefers the inner exception's message when there is one. The exception
                // still propagates, so the calling getter caches nothing.
                if (ex.InnerException == null)
                {
                    LogUtils.WriteLogException("ReadDensityFromDxf - " + ex.Message);
                }
                else
                {
                    LogUtils.WriteLogException("ReadDensityFromDxf - " + ex.InnerException.Message);
                }
                throw ex;
            }
            return dens;
        }

        private static double ReadDensityFromDb(string dxfFileName)
        {
            string valStr = "0.0";

            var ci = new NumberFormatInfo { NumberDecimalSeparator = "." };
            double dens = Math.Round(Convert.ToDouble(valStr, ci), 3);

            return dens;
        }

        /// <summary>
        /// Searches LSTItems, then LSAItems, then OPTItems, stopping at the first list that
        /// contains the code. Only the first item of the matching group supplies the DXF file name.
        /// </summary>
        public static double GetDensity(string profCode)
        {
            double dens = 0;
            if (!ProfileCache.DicDensProf.TryGetValue(profCode, out dens))
            {
                var procFound = false;
                foreach (var item in CurrentJob.LSTItems.GroupBy(prof => prof.code))
                {
                    if (profCode == item.Key)
                    {
                        dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                        procFound = true;
                        break;
                    }
                }

                if (!procFound)
                {
                    foreach (var item in CurrentJob.LSAItems.GroupBy(prof => prof.code))
                    {
                        if (profCode == item.Key)
                        {
                            dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                            procFound = true;
                            break;
                        }
                    }
                }

                if (!procFound)
                {
                    foreach (var item in CurrentJob.OPTItems.GroupBy(prof => prof.code))
                    {
                        if (profCode == item.Key)
                        {
                            dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                            procFound = true;
                            break;
                        }
                    }
                }

                // A code found in no list keeps the 0 that TryGetValue left in dens, and that 0 is
                // cached too, so later calls skip the scan. Add meets no duplicate here because it
                // runs only after TryGetValue missed.
                ProfileCache.DicDensProf.Add(profCode, dens);
            }

            return dens;
        }


        /// <summary>
        /// Same lookup for glass codes over GLSItems and then LSAItems. A code already cached by
        /// another getter is returned without any search.
        /// </summary>
        public static double GetGlassDensity(string GlassCode)
        {
            double dens = 0;
            if (!ProfileCache.DicDensProf.TryGetValue(GlassCode, out dens))
            {
                var procFound = false;

                foreach (var item in CurrentJob.GLSItems.GroupBy(prof => prof.code))
                {
                    if (GlassCode == item.Key)
                    {
                        dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                        procFound = true;
                        break;
                    }
                }

                if (!procFound)
                {
                    foreach (var item in CurrentJob.LSAItems.GroupBy(prof => prof.code))
                    {
                        if (GlassCode == item.Key)
                        {
                            dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                            procFound = true;
                            break;
                        }
                    }
                }

                ProfileCache.DicDensProf.Add(GlassCode, dens);
            }
            return dens;
        }

        /// <summary>
        /// Panel counterpart: searches PANItems, then LSAItems, and caches the outcome, 0 included,
        /// in the shared dictionary.
        /// </summary>
        public static double GetPannDensity(string PannCode)
        {
            double dens = 0;
            if (!ProfileCache.DicDensProf.TryGetValue(PannCode, out dens))
            {
                var procFound = false;

                foreach (var item in CurrentJob.PANItems.GroupBy(prof => prof.code))
                {
                    if (PannCode == item.Key)
                    {
                        dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                        procFound = true;
                        break;
                    }
                }

                if (!procFound)
                {
                    foreach (var item in CurrentJob.LSAItems.GroupBy(prof => prof.code))
                    {
                        if (PannCode == item.Key)
                        {
                            dens = ReadDensityFromDxf(Path.Combine(FPProIni.System.DxfPath, item.ToList()[0].dxfFile));
                            procFound = true;
                            break;
                        }
                    }
                }
                ProfileCache.DicDensProf.Add(PannCode, dens);
            }


            return dens;
        }
    }
}
