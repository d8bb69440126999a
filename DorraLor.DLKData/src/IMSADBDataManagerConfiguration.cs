/*
 * MSADB data manager settings that can also build a connection string and resolve the MDB full
 * path, with or without a path argument.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IMSADBDataManagerConfiguration
    {
        String Connection { get; set; }
        String Path { get; set; }
        String MDB { get; set; }
        String Password { get; set; }
        Int32 Backup { get; set; }
        Boolean Restore { get; set; }

        String GetConnectionString();
        String GetMDBFullPath(string path);
        String GetMDBFullPath();
    }
}
