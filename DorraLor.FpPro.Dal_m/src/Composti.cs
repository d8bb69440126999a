/*
 * Holds two data holders. Componenti has five public fields preset to empty values. Composti
 * exposes three shared string lists that its static constructor creates empty once. The lists live
 * for the whole process, so every caller sees and changes the same contents.
 */
using System;
using System.Collections.Generic;
#region using DorraLor.Core.FPPro
using DorraLor.Core.FPPro;
#endregion using DorraLor.Core.FPPro
#region using DorraLor.Core.FPPro.FPParams
using DorraLor.Core.FPPro.FPParams;
#endregion using DorraLor.Core.FPPro.FPParams
using System.Data.SqlClient;
#region using Database
using DorraLor.Core;
using DorraLor.FpPro.Dal_m;
using FppLogManager;
using FppUtilities;

#endregion using Database

namespace DorraLor.FpPro.Dal_m
{
    public class Componenti
    {
        public string profCode = string.Empty;
        public string profSerie = string.Empty;
        public string profFatherCode = string.Empty;
        public string profFatherSerie = string.Empty;
        public DalSerieType profType = DalSerieType.FPPDAL_EMPTY;
    }

    public static class Composti
    {
        /// <summary>
        /// Liste di dove vanno i componenti usati per creare le etichette
        /// </summary>
        public static List<String> listJumpCompound;
        public static List<String> listFakeCompound;
        public static List<String> listCompound;

        /// <summary>
        /// An exception thrown here reaches callers wrapped in TypeInitializationException, and the
        /// type then stays unusable for the rest of the process.
        /// </summary>
        static Composti()
        {
            try
            {
                listJumpCompound = new List<String>();
                listCompound = new List<String>();
                listFakeCompound = new List<String>();
            }
            catch (Exception ex)
            {
                Exception newEx = new Exception("Composti - " + ex.Message);
                throw newEx;
            }
        }
    }
}
