/*
 * Defines report-wide cell style defaults and a printer name as required attributes of a
 * configuration section. Unless set or loaded otherwise, the font name is Calibri, the font size
 * is 7 and the printer name is the text Default.
 */
using System.Configuration;

namespace DorraLor.FpReport.Config
{
    public class ReportStyleSettings : ConfigurationSection
    {
        private const string _CompactedItemsListSettings = "CompactedItemsListSettings";
        [ConfigurationProperty("DefaultCellFontName", DefaultValue = "Calibri", IsRequired = true)]
        public string DefaultCellFontName
        {
            get { return (string)this["DefaultCellFontName"]; }
            set { this["DefaultCellFontName"] = value; }
        }
        [ConfigurationProperty("DefaultCellFontSize", DefaultValue = 7, IsRequired = true)]
        public int DefaultCellFontSize
        {
            get { return (int)this["DefaultCellFontSize"]; }
            set { this["DefaultCellFontSize"] = value; }
        }
        /// <summary>
        /// The default is the literal text Default, stored like any other name. Nothing in this
        /// section turns it into an actual printer.
        /// </summary>
        [ConfigurationProperty("DefaultPrinterName", DefaultValue = "Default", IsRequired = true)]
        public string DefaultPrinterName
        {
            get { return (string)this["DefaultPrinterName"]; }
            set { this["DefaultPrinterName"] = value; }
        }
    }
}
