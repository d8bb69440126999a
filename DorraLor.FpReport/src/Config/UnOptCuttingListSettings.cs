/*
 * Stores one font size for a report in a configuration section, default 8. It hands that size out
 * as a ReportFontStyleInfo with a translated label and offered sizes 7, 8 and 9. The wrapper's
 * change event writes the chosen size back into DefaultFontSize, and every read of
 * ReportFontStyleSetting creates and subscribes a new wrapper.
 */
using System.Configuration;
using DorraLor.FpReport.Wpf.Views;

namespace DorraLor.FpReport.Config
{
    public class UnOptCuttingListSettings : ConfigurationSection
    {
        [ConfigurationProperty("DefaultFontSize", DefaultValue = 8, IsRequired = true)]
        public int DefaultFontSize
        {
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }
        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                ReportFontStyleInfo reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("LISTA_DI_TAGLIO_NON_OTTIMIZZATA", ""),
                    DefaultFontSize, new int[] { 7, 8, 9 });
                reportInfoStyleSetting.PropertyValueChanged += reportInfoStyleSetting_PropertyValueChanged;

                return reportInfoStyleSetting;
            }
        }
        void reportInfoStyleSetting_PropertyValueChanged(object sender, PropertyValueChangedEventArgs<int> e)
        {
            DefaultFontSize = e.PropertyValue;
        }
    }
}
