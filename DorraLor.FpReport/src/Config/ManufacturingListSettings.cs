/*
 * Stores one font size for a report in a configuration section, default 7. It hands that size out
 * as a ReportFontStyleInfo with a label looked up through Translator and offered sizes 7 and 8.
 * The wrapper's change event writes the picked size back into DefaultFontSize, and each read of
 * ReportFontStyleSetting builds and subscribes a fresh wrapper.
 */
using System.Configuration;
using DorraLor.FpReport.Wpf.Views;

namespace DorraLor.FpReport.Config
{
    public class ManufacturingListSettings : ConfigurationSection
    {
        [ConfigurationProperty("DefaultFontSize", DefaultValue = 7, IsRequired = true)]
        public int DefaultFontSize
        {
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }
        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                ReportFontStyleInfo reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("DISTINTA_DI_FABR", ""),
                    DefaultFontSize, new int[] { 7, 8 });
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
