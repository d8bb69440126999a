/*
 * Stores one font size for a list report in a configuration section, default 8. It hands that size
 * out as a ReportFontStyleInfo offering sizes 7, 8 and 9, whose change event writes the chosen
 * size back into DefaultFontSize. A new wrapper, with its own subscription, is built on every read
 * of ReportFontStyleSetting.
 */
using System.Configuration;
using DorraLor.FpReport.Wpf.Views;

namespace DorraLor.FpReport.Config
{
    public class MacListSettings : ConfigurationSection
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
                ReportFontStyleInfo reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("LISTA_LAVORAZIONI", ""),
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
