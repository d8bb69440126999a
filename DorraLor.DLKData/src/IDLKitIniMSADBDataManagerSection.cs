/*
 * Section for the MSADB data manager with connection, path, Mdb name, password, restore flag and
 * integer backup value.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IDLKitIniMSADBDataManagerSection
    {
        string Connection { get; set; }
        string Path { get; set; }
        string Mdb { get; set; }
        string Password { get; set; }
        Boolean Restore { get; set; }
        int Backup { get; set; }
    }
}
