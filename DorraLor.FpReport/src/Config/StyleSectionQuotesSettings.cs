/*
 * Keeps a required small integer size for dimension text in a configuration section, defaulting to
 * 2, and exposes it as a ReportFontStyleInfo. Each read of ReportFontStyleSetting builds a new
 * object from the current DefaultFontSize and the array 1 to 5, and hooks its change event so
 * edits return to the section.
 */
using DorraLor.FpReport.Wpf.Views;
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class StyleSectionQuotesSettings : ConfigurationSection
    {
        [ConfigurationPropertyAttribute("DefaultFontSize", DefaultValue = 2, IsRequired = true)]
        public int DefaultFontSize
        {
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }

        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                // The title joins two translated strings with a single space between them. If both
                // come back empty, the title is just " ".
                string title = Translator.GetValue("QUOTE", "") + " " + Translator.GetValue("DISEGNI_STRUTTURE_SEZIONI", "");
                var reportInfoStyleSetting = new ReportFontStyleInfo(title,
                                                   DefaultFontSize, new int[] { 1, 2, 3, 4, 5 });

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
