/*
 * Keeps a required integer font size in a configuration section and offers it to the settings view
 * as a ReportFontStyleInfo. Every read of ReportFontStyleSetting creates a new object from the
 * current DefaultFontSize, with the fixed sizes 8 to 11, and hooks its change event so that edits
 * flow back into DefaultFontSize.
 */
using DorraLor.FpReport.Wpf.Views;
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class FittingListSettings : ConfigurationSection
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
                var reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("DISTINTA_ACCESSORI", ""),
                                                   DefaultFontSize, new int[] { 8, 9, 10, 11 });

                reportInfoStyleSetting.PropertyValueChanged += new ReportFontStyleInfo.PropertyValueChangedHandler<int>(reportInfoStyleSetting_PropertyValueChanged);

                return reportInfoStyleSetting;
            }
        }

        /// <summary>
        /// Copies the changed value into the section. Nothing here checks it against the size
        /// array, so any int is stored.
        /// </summary>
        private void reportInfoStyleSetting_PropertyValueChanged(object sender, PropertyValueChangedEventArgs<int> e)
        {
            DefaultFontSize = e.PropertyValue;
        }
    }
}
