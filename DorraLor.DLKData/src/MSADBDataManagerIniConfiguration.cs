using System;

namespace DorraLor.DLKData
{
    /// <summary>
    /// [MSADBDATAMANAGER] of DLKIT.INI. The connection string's [PATH], [MDB] and [PASSWORD] are
    /// replaced by the PATH, MDB and (decoded) PASSWORD keys.
    /// </summary>
    internal class MSADBDataManagerIniConfiguration : IDLKitDataManagerConfiguration, IMSADBDataManagerConfiguration
    {
        public String Connection { get; set; }
        public String Path { get; set; }
        public String MDB { get; set; }
        public String Password { get; set; }
        public Int32 Backup { get; set; }
        public Boolean Restore { get; set; }

        internal static MSADBDataManagerIniConfiguration Read()
        {
            IDLKitIniMSADBDataManagerSection ini = DLKitIni.MSADBDataManager;
            return new MSADBDataManagerIniConfiguration
            {
                Connection = ini.Connection,
                Path = ini.Path,
                MDB = ini.Mdb,
                Password = ini.Password,
                Backup = ini.Backup,
                Restore = ini.Restore
            };
        }

        public String GetConnectionString()
        {
            return Connection.Replace("[PATH]", Path).Replace("[MDB]", MDB).Replace("[PASSWORD]", Password);
        }

        public String GetMDBFullPath(string path)
        {
            return System.IO.Path.Combine(path, MDB);
        }

        public String GetMDBFullPath()
        {
            return GetMDBFullPath(Path);
        }

        public IDLKitDataManagerConfiguration Clone()
        {
            return (IDLKitDataManagerConfiguration)MemberwiseClone();
        }

        /// <summary>
        /// The password is left as stored: the ini keeps it encoded and Password holds it decoded.
        /// </summary>
        public void Save()
        {
            IDLKitIniMSADBDataManagerSection ini = DLKitIni.MSADBDataManager;
            ini.Connection = Connection;
            ini.Path = Path;
            ini.Mdb = MDB;
            ini.Backup = Backup;
            ini.Restore = Restore;
        }
    }
}
