/*
 * Driver section with start path, enable flag, data manager, import level, job replace and auto
 * delete switches, job lifetime, quality switches and logging.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IDLKitIniDriverSection
    {
        string StartPath { get; set; }
        Boolean Enabled { get; set; }
        JobDataManagerType DataManager { get; set; }
        JobImportType ImportLevel { get; set; }
        Boolean ReplaceJobEnabled { get; set; }
        Boolean AutoJobDeleteEnabled { get; set; }
        int JobMeanLifeTime { get; set; }
        Boolean QualityEnabled { get; set; }
        Boolean AutoMappingQualityEnabled { get; set; }
        /// <summary>
        /// SourceLevels is a flags enum, so several log levels can be combined here.
        /// </summary>
        System.Diagnostics.SourceLevels LogLevel { get; set; }
        string LogPath { get; set; }
    }
}
