/*
 * Keeps a required integer line width in a configuration section and hands it to the settings view
 * as a ReportDrawInfo. Each read of ReportDrawInfoSetting builds a new object from the current
 * DefaultLineWidth and hooks its change event, so an edit made on that object is copied back into
 * the section.
 */
using DorraLor.FpReport.Wpf.Views;
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class DrawLineWidthSettings : ConfigurationSection
    {
        [ConfigurationPropertyAttribute("DefaultLineWidth", DefaultValue = 1, IsRequired = true)]
        public int DefaultLineWidth
        {
            get { return (int)this["DefaultLineWidth"]; }
            set { this["DefaultLineWidth"] = value; }
        }

        public ReportDrawInfo ReportDrawInfoSetting
        {
            get
            {
                var reportInfoStyleSetting = new ReportDrawInfo(Translator.GetValue("SPESSORE_LINEA_DISEGNO", ""),
                                                   DefaultLineWidth, new int[] { 1, 2, 4, 6, 8, 10, 12 });

                // Each get wires a fresh object, so any object returned earlier still writes back
                // here when it changes.
                reportInfoStyleSetting.PropertyValueChanged += new ReportDrawInfo.PropertyValueChangedHandler<int>(reportInfoStyleSetting_PropertyValueChanged);

                return reportInfoStyleSetting;
            }
        }

        private void reportInfoStyleSetting_PropertyValueChanged(object sender, PropertyValueChangedEventArgs<int> e)
        {
            DefaultLineWidth = e.PropertyValue;
        }
    }
}
