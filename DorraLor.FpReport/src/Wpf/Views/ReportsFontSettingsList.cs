/*
 * Observable collection of report font-style settings, taken from ConfigurationSettings at
 * construction in a fixed order: ItemsCompactList, ManufacturingList, then UnOptCuttingList.
 */
using System.Collections.ObjectModel;

namespace DorraLor.FpReport.Wpf.Views
{
    public class ReportsFontSettingsList : ObservableCollection<ReportFontStyleInfo> 
    {
        public ReportsFontSettingsList() 
        {
            Add(ConfigurationSettings.ItemsCompactListSettings.ReportFontStyleSetting);
            Add(ConfigurationSettings.ManufacturingListSettings.ReportFontStyleSetting);
            Add(ConfigurationSettings.UnOptCuttingListSettings.ReportFontStyleSetting);
        }
    }
}
