/*
 * Keeps a required integer font size in a configuration section and presents it to the settings
 * view as a ReportFontStyleInfo. Each read of ReportFontStyleSetting builds a new object from the
 * current DefaultFontSize and the fixed array 7 to 11, then subscribes to its change event so
 * edits reach the section.
 */
using DorraLor.FpReport.Wpf.Views;
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class GlassListSettings : ConfigurationSection
    {
        [ConfigurationPropertyAttribute("DefaultFontSize", DefaultValue = 8, IsRequired = true)]
        public int DefaultFontSize
        {
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }

        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                var reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("DISTINTA_VETRI_2", ""),
                                                   DefaultFontSize, new int[] { 7, 8, 9, 10, 11 });

                // Without this handler, a change made on the returned object would never reach
                // DefaultFontSize.
                reportInfoStyleSetting.PropertyValueChanged += new ReportFontStyleInfo.PropertyValueChangedHandler<int>(reportInfoStyleSetting_PropertyValueChanged);

                return reportInfoStyleSetting;
            }
        }

        private void reportInfoStyleSetting_PropertyValueChanged(object sender, PropertyValueChangedEventArgs<int> e)
        {
            DefaultFontSize = e.PropertyValue;
        }
    }
}
