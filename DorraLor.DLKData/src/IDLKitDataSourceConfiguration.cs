/*
 * Data source settings pair a JobDataManagerType with five root strings and nested data manager
 * and data server configurations, each with its own Clone and Save.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IDLKitDataSourceConfiguration
    {
        JobDataManagerType Manager { get; set; }
        String SectionRoot { get; set; }
        String ImageRoot { get; set; }
        String DxfRoot { get; set; }
        String DocumentRoot { get; set; }
        String QualityRoot { get; set; }
        IDLKitDataManagerConfiguration DataManager { get; set; }
        IDLKitDataServerConfiguration DataServer { get; set; }

        IDLKitDataSourceConfiguration Clone();
        void Save();
    }
}
