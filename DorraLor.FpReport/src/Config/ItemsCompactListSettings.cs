/*
 * Holds on/off switches for a compact item list as boolean attributes of a configuration section,
 * all true by default, plus a font size that defaults to 7. ReportFontStyleSetting wraps that size
 * in a ReportFontStyleInfo for the views. The wrapper's change event is routed back into
 * DefaultFontSize, so a size picked through the wrapper lands in the section and reaches the file
 * when ConfigurationSettings.Save runs.
 */
using System.Configuration;
using DorraLor.FpReport.Wpf.Views;

namespace DorraLor.FpReport.Config
{
    public class ItemsCompactListSettings : ConfigurationSection
    {
        /// <summary>
        /// The string key ProfileSerie is what gets read from and written to the file, so it must
        /// keep matching stored files. The C# property name ProfiloSerie can change without
        /// touching them.
        /// </summary>
        [ConfigurationProperty("ProfileSerie", DefaultValue = true, IsRequired = true)]
        public bool ProfiloSerie
        {
            get { return (bool)this["ProfileSerie"]; }
            set { this["ProfileSerie"] = value; }
        }
        [ConfigurationProperty("ExternalColor", DefaultValue = true, IsRequired = true)]
        public bool ExternalColor
        {
            get { return (bool)this["ExternalColor"]; }
            set { this["ExternalColor"] = value; }
        }
        [ConfigurationProperty("InternalColor", DefaultValue = true, IsRequired = true)]
        public bool Internalcolor
        {
            get { return (bool)this["InternalColor"]; }
            set { this["InternalColor"] = value; }
        }
        [ConfigurationProperty("FittingColor", DefaultValue = true, IsRequired = true)]
        public bool FittingColor
        {
            get { return (bool)this["FittingColor"]; }
            set { this["FittingColor"] = value; }
        }
        [ConfigurationProperty("Glazing", DefaultValue = true, IsRequired = true)]
        public bool Glazing
        {
            get { return (bool)this["Glazing"]; }
            set { this["Glazing"] = value; }
        }
        [ConfigurationProperty("Panels", DefaultValue = true, IsRequired = true)]
        public bool Panels
        {
            get { return (bool)this["Panels"]; }
            set { this["Panels"] = value; }
        }
        [ConfigurationProperty("Locations", DefaultValue = true, IsRequired = true)]
        public bool Locations
        {
            get { return (bool)this["Locations"]; }
            set { this["Locations"] = value; }
        }
        [ConfigurationProperty("Type", DefaultValue = true, IsRequired = true)]
        public bool Type
        {
            get { return (bool)this["Type"]; }
            set { this["Type"] = value; }
        }
        [ConfigurationProperty("BarCode", DefaultValue = true, IsRequired = true)]
        public bool BarCode
        {
            get { return (bool)this["BarCode"]; }
            set { this["BarCode"] = value; }
        }
        [ConfigurationProperty("DefaultFontSize", DefaultValue = 7, IsRequired = true)]
        public int DefaultFontSize
        {
            get { return (int)this["DefaultFontSize"]; }
            set { this["DefaultFontSize"] = value; }
        }
        /// <summary>
        /// Each read builds a new ReportFontStyleInfo from the translated label, the current
        /// DefaultFontSize and the offered sizes 7 and 8, and subscribes the handler again. Every
        /// returned object therefore writes back on its own.
        /// </summary>
        public ReportFontStyleInfo ReportFontStyleSetting
        {
            get
            {
                ReportFontStyleInfo reportInfoStyleSetting = new ReportFontStyleInfo(Translator.GetValue("LISTA_VOCI_3", ""),
                    DefaultFontSize, new int[] { 7, 8 });
                reportInfoStyleSetting.PropertyValueChanged += reportInfoStyleSetting_PropertyValueChanged;

                return reportInfoStyleSetting;
            }
        }
        /// <summary>
        /// Copies the size carried by the event into the section. For example, choosing 8 in the
        /// wrapper makes later reads of DefaultFontSize return 8.
        /// </summary>
        void reportInfoStyleSetting_PropertyValueChanged(object sender, PropertyValueChangedEventArgs<int> e)
        {
            DefaultFontSize = e.PropertyValue;
        }
    }
}
