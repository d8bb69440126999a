/*
 * Keeps a required integer font size in a configuration section and hands it to the settings view
 * as a ReportFontStyleInfo. Each read of ReportFontStyleSetting builds a new object from the
 * current DefaultFontSize, passing a narrower array, 7 to 10, and subscribes to its change event
 * so edits are written back.
 */
using DorraLor.FpReport.Wpf.Views;
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class PageHeaderSettings : ConfigurationSection
    {
        [ConfigurationPropertyAttribute("DefaultFontSize", DefaultValue = 8, IsRequired = true)]
        public int DefaultFontSize
        {
            // Reads the value through the section indexer. The cast unboxes the stored object and
            // so expects an int.
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }

        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                var reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("INFORMAZIONI_STRUTTURA", ""),
                                                   DefaultFontSize, new int[] { 7, 8, 9, 10 });
                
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
