/*
 * Shared constants: a log file name, two provider name strings, integer codes grouped in
 * DBConstants, and an ACCDATA struct nested in the partial GruppiStampa class.
 */
namespace DorraLor.FpPro.Dal_m
{
    public static class Constants
    {
        public const string LOG_FILE = "FpDal_m";

        public const string DBTYPE_MySqlClient = "MySql.Data.MySqlClient";
        public const string DBTYPE_OleDb = "System.Data.OleDb";
    }

    public static class DBConstants
    {
        public const int KIT_ACC_PZ = 1;
        public const int KIT_ACC_ML = 2;
        public const int KIT_ACC_MQ = 3;
        public const int KIT_ACC_GZ = 4;
        public const int KIT_PROF = 10;
        public const int KIT_VTR = 11;
        public const int KIT_PAN = 12;
        public const int KIT_ACC_TRATT = 100;
        public const int KIT_ACC_TRATT_COLORE = 101;
    }

    public static partial class GruppiStampa
    {
        /// <summary>
        /// A mutable struct with public fields, so assignment copies it and changing a copy leaves
        /// the original untouched.
        /// </summary>
        public struct ACCDATA
        {
            public string marca;
            public string serie;
            public string codice;
            public int arrotonda;
        };
    }
}
