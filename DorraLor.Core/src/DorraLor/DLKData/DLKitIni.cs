/*
 * Exposes the settings kept in an INI file as typed properties, grouped into four section
 * interfaces that one shared object implements. The object is created on first use of Instance and
 * kept for the rest of the process. DataSource, MSADBDataManager, XMLDataManager and Driver each
 * return that same object under a different interface. Every property maps to one section/key pair
 * and converts text to and from enums, booleans and numbers on each access, through the
 * GetString/SetString/GetUInt/SetUInt calls the class reaches through its Ini base. The stored
 * password is read through Decrypt.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;

using DorraLor.Core.IO;

namespace DorraLor.DLKData
{
    /// <summary>
    /// The section members are explicit interface implementations, so callers can reach them only
    /// through one of the four section interfaces, never directly on a DLKitIni variable.
    /// </summary>
    public class DLKitIni : Ini, IDLKitIniDataSourceSection, IDLKitIniMSADBDataManagerSection, IDLKitIniXMLDataManagerSection, IDLKitIniDriverSection
    {
        /// <summary>
        /// This is the bare file name used when no per-user copy exists; it is also the last part
        /// of the per-user path built in Instance.
        /// </summary>
        public const string FileName = "DLKIT.INI";

        /// <summary>
        /// Holds the single instance once Instance has built it; it stays null until that first
        /// access.
        /// </summary>
        private static DLKitIni _instance = null;
        public static DLKitIni Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The per-user candidate is ApplicationData\DorraLor\DLKIT\DLKIT.INI, with the
                    // platform's directory separator inserted by the {0} placeholders.
                    string appDataIni = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format("DorraLor{0}DLKIT{0}{1}", Path.DirectorySeparatorChar, FileName));
                    // The file is checked only when the instance is first built. A per-user file
                    // that appears later is not picked up, because the cached object keeps its
                    // original path.
                    if (File.Exists(appDataIni))
                        _instance = new DLKitIni(appDataIni);
                    else
                        _instance = new DLKitIni(FileName);
                }

                return _instance;
            }
        }

        /// <summary>
        /// This accessor and the three after it return the same object. Code that writes through
        /// one section sees the change when it reads through another.
        /// </summary>
        public static IDLKitIniDataSourceSection DataSource
        {
            get
            {
                return Instance;
            }
        }

        public static IDLKitIniMSADBDataManagerSection MSADBDataManager
        {
            get
            {
                return Instance;
            }
        }

        public static IDLKitIniXMLDataManagerSection XMLDataManager
        {
            get
            {
                return Instance;
            }
        }

        public static IDLKitIniDriverSection Driver
        {
            get
            {
                return Instance;
            } 
        }

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object of this class.
        /// </summary>
        private DLKitIni(string ini) : base(ini) { }

        #region IDLKitIniDataSource

        /// <summary>
        /// This key lives in the DLKITDATASOURCE section. The Driver section's DataManager reads a
        /// separate key in DLKITDRIVER, so the two settings can differ.
        /// </summary>
        JobDataManagerType IDLKitIniDataSourceSection.DataManager
        {
            // The stored text is matched to an enum name ignoring case. Enum.Parse throws if the
            // text names no member of JobDataManagerType.
            get { return (JobDataManagerType)Enum.Parse(typeof(JobDataManagerType), GetString("DLKITDATASOURCE", "DATAMANAGER"), true); }
            set { SetString("DLKITDATASOURCE", "DATAMANAGER", value.ToString()); }
        }

        string IDLKitIniDataSourceSection.Image
        {
            get { return GetString("DLKITDATASOURCE", "IMAGE"); }
            set { SetString("DLKITDATASOURCE", "IMAGE", value); }
        }

        string IDLKitIniDataSourceSection.Section
        {
            get { return GetString("DLKITDATASOURCE", "SECTION"); }
            set { SetString("DLKITDATASOURCE", "SECTION", value); }
        }

        string IDLKitIniDataSourceSection.Dxf
        {
            get { return GetString("DLKITDATASOURCE", "DXF"); }
            set { SetString("DLKITDATASOURCE", "DXF", value); }
        }

        string IDLKitIniDataSourceSection.Document
        {
            get { return GetString("DLKITDATASOURCE", "DOCUMENT"); }
            set { SetString("DLKITDATASOURCE", "DOCUMENT", value); }
        }

        string IDLKitIniDataSourceSection.Quality
        {
            get { return GetString("DLKITDATASOURCE", "QUALITY"); }
            set { SetString("DLKITDATASOURCE", "QUALITY", value); }
        }

        #endregion

        #region IDLKitIniMSADBDataManagerSection

        string IDLKitIniMSADBDataManagerSection.Connection
        {
            get { return GetString("MSADBDATAMANAGER", "CONNECTION"); }
            set { SetString("MSADBDATAMANAGER", "CONNECTION", value); }
        }

        string IDLKitIniMSADBDataManagerSection.Path
        {
            get { return GetString("MSADBDATAMANAGER", "PATH"); }
            set { SetString("MSADBDATAMANAGER", "PATH", value); }
        }

        string IDLKitIniMSADBDataManagerSection.Mdb
        {
            get { return GetString("MSADBDATAMANAGER", "MDB"); }
            set { SetString("MSADBDATAMANAGER", "MDB", value); }
        }

        string IDLKitIniMSADBDataManagerSection.Password
        {
            // The stored value is passed through Decrypt on every read. An empty or missing value
            // comes back as an empty string.
            get { return Decrypt(GetString("MSADBDATAMANAGER", "PASSWORD")); }
            set { SetString("MSADBDATAMANAGER", "PASSWORD", value); }
        }

        bool IDLKitIniMSADBDataManagerSection.Restore
        {
            // The setting is true only when the stored text equals "TRUE" in any letter case. Any
            // other text reads as false, including "1" or "yes".
            get { return string.Compare(GetString("MSADBDATAMANAGER", "RESTORE"), "TRUE", true) == 0; }
            set { SetString("MSADBDATAMANAGER", "RESTORE", value ? "TRUE" : "FALSE"); }
        }

        int IDLKitIniMSADBDataManagerSection.Backup
        {
            // The value is stored as unsigned. Convert.ToInt32 throws OverflowException for a
            // stored value above Int32.MaxValue, and Convert.ToUInt32 in the setter throws for a
            // negative value.
            get { return Convert.ToInt32(GetUInt("MSADBDATAMANAGER", "BACKUP")); }
            set { SetUInt("MSADBDATAMANAGER", "BACKUP", Convert.ToUInt32(value)); }
        }

        #endregion

        #region IDLKitIniXMLDataManagerSection

        string IDLKitIniXMLDataManagerSection.Path
        {
            get { return GetString("XMLDATAMANAGER", "PATH"); }
            set { SetString("XMLDATAMANAGER", "PATH", value); }
        }

        #endregion

        #region IDLKitIniDriverSection

        string IDLKitIniDriverSection.StartPath
        {
            get { return GetString("DLKITDRIVER", "STARTPATH"); }
            set { SetString("DLKITDRIVER", "STARTPATH", value); }
        }

        bool IDLKitIniDriverSection.Enabled
        {
            get { return string.Compare(GetString("DLKITDRIVER", "ENABLED"), "TRUE", true) == 0; }
            set { SetString("DLKITDRIVER", "ENABLED", value ? "TRUE" : "FALSE"); }
        }

        JobDataManagerType IDLKitIniDriverSection.DataManager
        {
            get { return (JobDataManagerType)Enum.Parse(typeof(JobDataManagerType), GetString("DLKITDRIVER", "DATAMANAGER"), true); }
            set { SetString("DLKITDRIVER", "DATAMANAGER", value.ToString()); }
        }

        JobImportType IDLKitIniDriverSection.ImportLevel
        {
            // Assembly's name is passed to GetString as the third argument, unlike the other enum
            // keys.
            get { return (JobImportType)Enum.Parse(typeof(JobImportType), GetString("DLKITDRIVER", "IMPORTLEVEL", JobImportType.Assembly.ToString()), true); }
            // The setter writes the name in upper case, for example ASSEMBLY. The getter parses
            // ignoring case, so the value round-trips.
            set { SetString("DLKITDRIVER", "IMPORTLEVEL", value.ToString().ToUpper()); }
        }

        bool IDLKitIniDriverSection.ReplaceJobEnabled
        {
            get { return string.Compare(GetString("DLKITDRIVER", "REPLACEJOBENABLED"), "TRUE", true) == 0; }
            set { SetString("DLKITDRIVER", "REPLACEJOBENABLED", value ? "TRUE" : "FALSE"); }
        }

        bool IDLKitIniDriverSection.AutoJobDeleteEnabled
        {
            get { return string.Compare(GetString("DLKITDRIVER", "AUTOJOBDELETEENABLED"), "TRUE", true) == 0; }
            set { SetString("DLKITDRIVER", "AUTOJOBDELETEENABLED", value ? "TRUE" : "FALSE"); }
        }

        int IDLKitIniDriverSection.JobMeanLifeTime
        {
            get { return Convert.ToInt32(GetUInt("DLKITDRIVER", "JOBMEANLIFETIME")); }
            set { SetUInt("DLKITDRIVER", "JOBMEANLIFETIME", Convert.ToUInt32(value)); }
        }

        bool IDLKitIniDriverSection.QualityEnabled
        {
            get { return string.Compare(GetString("DLKITDRIVER", "QUALITYENABLED"), "TRUE", true) == 0; }
            set { SetString("DLKITDRIVER", "QUALITYENABLED", value ? "TRUE" : "FALSE"); }
        }

        bool IDLKitIniDriverSection.AutoMappingQualityEnabled
        {
            get { return string.Compare(GetString("DLKITDRIVER", "AUTOMAPPINGQUALITYENABLED"), "TRUE", true) == 0; }
            set { SetString("DLKITDRIVER", "AUTOMAPPINGQUALITYENABLED", value ? "TRUE" : "FALSE"); }
        }

        SourceLevels IDLKitIniDriverSection.LogLevel
        {
            // LOGLEVEL holds a System.Diagnostics.SourceLevels name, such as WARNING or VERBOSE,
            // matched ignoring case.
            get { return (SourceLevels)Enum.Parse(typeof(SourceLevels), GetString("DLKITDRIVER", "LOGLEVEL"), true); }
            set { SetString("DLKITDRIVER", "LOGLEVEL", value.ToString().ToUpper()); }
        }

        string IDLKitIniDriverSection.LogPath
        {
            get { return GetString("DLKITDRIVER", "LOGPATH"); }
            set { SetString("DLKITDRIVER", "LOGPATH", value); }
        }

        #endregion

        #region Static methods

        // decrypt a full buffer having first character a checksum
        public static string Decrypt(string encrypted)
        {
            // manage empties
            if (string.IsNullOrEmpty(encrypted))
                return string.Empty;

            // Convert.FromBase64String throws FormatException if the text is not valid Base64.
            byte[] buffer = Convert.FromBase64String(encrypted);
            // The first decoded byte is the starting key, not data, so the output is one byte
            // shorter than the decoded buffer.
            byte[] decodeBuffer = new byte[buffer.Length - 1];
            byte checksum = buffer[0];
            // i walks the encrypted bytes from the second one, and j walks the output from zero.
            for (int i = 1, j = 0; i < buffer.Length; i++, j++)
            {
                // XOR and then increase the key. mod for loops
                decodeBuffer[j] = (byte)(buffer[i] ^ checksum);
                // The key goes up by one for each byte and wraps modulo 255, so it stays within
                // 0..254. For example, a start key of 253 XORs three bytes with 253, 254 and then
                // 0.
                checksum = (byte)((checksum + 1) % 255);
            }

            // The result is decoded as ASCII, so any byte above 127 becomes a replacement
            // character.
            return Encoding.ASCII.GetString(decodeBuffer);
        }

        #endregion
    }
}
