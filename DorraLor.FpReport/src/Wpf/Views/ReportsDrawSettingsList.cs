/*
 * Builds an observable list for the settings view that starts out holding one entry, the line
 * width ReportDrawInfo.
 */
using DorraLor.FpReport.Config;
using System.Collections.ObjectModel;

namespace DorraLor.FpReport.Wpf.Views
{
    public class ReportsDrawSettingsList : ObservableCollection<ReportDrawInfo>
    {
        public ReportsDrawSettingsList()
        {
            // Because the getter builds a new object on each call, this list owns its own
            // instance, which is still wired to write back.
            Add(ConfigurationSettings.DrawLineWidthSettings.ReportDrawInfoSetting);   // Spessore della linea di disegno
        }
    }
}
