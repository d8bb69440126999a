/*
 * Declares property contracts for settings sections: a data-source section and a driver section,
 * each choosing a JobDataManagerType, plus separate sections for XML and MSADB data manager
 * settings. No behavior lives here; implementers supply the storage.
 */
using System;
using System.Diagnostics;

namespace DorraLor.DLKData {
    /// <summary>
    /// Values are set explicitly, so Default is 0, the value an uninitialized field or
    /// default(JobDataManagerType) takes, while Unknown sits apart at -1.
    /// </summary>
    public enum JobDataManagerType : int {
        Unknown = -1,
        Default = 0,
        FPPRO = 1,
        MSADB = 2,
        XML = 3
    };

    public interface IDLKitIniDataSourceSection {
        JobDataManagerType DataManager { get; set; }
        string Image { get; set; }
        string Section { get; set; }
        string Dxf { get; set; }
        string Document { get; set; }
        string Quality { get; set; }
    }

    public interface IDLKitIniXMLDataManagerSection {
        string Path { get; set; }
    }

    public interface IDLKitIniMSADBDataManagerSection {
        string Connection { get; set; }
        string Path { get; set; }
        string Mdb { get; set; }
        string Password { get; set; }
        Boolean Restore { get; set; }
        int Backup { get; set; }
    }

    public interface IDLKitIniDriverSection {
        string StartPath { get; set; }
        bool Enabled { get; set; }
        JobDataManagerType DataManager { get; set; }
        bool ReplaceJobEnabled { get; set; }
        bool AutoJobDeleteEnabled { get; set; }
        int JobMeanLifeTime { get; set; }
        bool QualityEnabled { get; set; }
        bool AutoMappingQualityEnabled { get; set; }
        /// <summary>
        /// SourceLevels comes from System.Diagnostics, which is why that namespace is imported.
        /// </summary>
        SourceLevels LogLevel { get; set; }
        string LogPath { get; set; }
    }
}
