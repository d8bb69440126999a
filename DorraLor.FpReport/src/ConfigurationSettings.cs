/*
 * Loads the application's own configuration file once, in the static constructor, and keeps one
 * instance of each report settings section for the whole process. The constructor makes sure a
 * MainMenu section group exists. For each section it then reuses the one already in the file, or
 * creates and registers a new one with its defaults, so the getters just return cached references.
 * Setters on those sections only change the in-memory Configuration, and nothing reaches disk
 * until Save is called.
 */
using System;
using System.Configuration;
using DorraLor.FpReport.Config;

namespace DorraLor.FpReport
{
    public static class ConfigurationSettings
    {
        private static ItemsCompactListSettings _compactListOptions;
        private const string ITEMSCOMPACTLIST = "ItemsCompactList";
        private static ManufacturingListSettings _manufacturingListSettings = null;
        private const string MANUFACTURINGLISTSETTINGS = "ManufacturingList";
        private static UnOptCuttingListSettings _unOptCuttinglist = null;
        private const string UNOPTCUTLISTSETTINGS = "UnOptimizedCuttingList";
        private static ArcsListSettings _arcsListSettings = null;
        private const string ARCSLISTSETTINGS = "ArcsListSettings";
        private static MacListSettings _maclist = null;
        private const string MACSLISTSETTINGS = "MacList";
        private static DrawLineWidthSettings _drawLineWidthSettings = null;
        private const string DRAWLINEWIDTHSETTINGS = "DrawLineWidth";
        /// <summary>
        /// Every section belongs to this Configuration object and Save writes through it, so the
        /// cached sections and this object must stay the same instances.
        /// </summary>
        private static Configuration _config;

        static ConfigurationSettings()
        {
            // ConfigurationUserLevel.None opens the configuration file of the executable rather
            // than a per-user file. The static constructor runs once before the first member
            // access; if it throws, every later access fails with TypeInitializationException.
            _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            ConfigurationSectionGroup cigMainMenu;

            // A group added here exists only in memory until Save writes it together with its
            // sections.
            if (_config.SectionGroups["MainMenu"] == null)
            {
                cigMainMenu = new ConfigurationSectionGroup();
                _config.SectionGroups.Add("MainMenu", cigMainMenu);
            }
            else
            {
                cigMainMenu = _config.GetSectionGroup("MainMenu");
            }
            if (cigMainMenu.Sections[ITEMSCOMPACTLIST] == null)
            {
                _compactListOptions = new ItemsCompactListSettings();
                cigMainMenu.Sections.Add(ITEMSCOMPACTLIST, _compactListOptions);
            }
            else
            {
                // The cast uses as, so a section registered under this name with a different type
                // gives null here instead of throwing.
                _compactListOptions = cigMainMenu.Sections[ITEMSCOMPACTLIST] as ItemsCompactListSettings;
            }

            if (cigMainMenu.Sections[MANUFACTURINGLISTSETTINGS] == null)
            {
                _manufacturingListSettings = new ManufacturingListSettings();
                cigMainMenu.Sections.Add(MANUFACTURINGLISTSETTINGS, _manufacturingListSettings);
            }
            else
            {
                _manufacturingListSettings = cigMainMenu.Sections[MANUFACTURINGLISTSETTINGS] as ManufacturingListSettings;
            }

            if (cigMainMenu.Sections[UNOPTCUTLISTSETTINGS] == null)
            {
                _unOptCuttinglist = new UnOptCuttingListSettings();
                cigMainMenu.Sections.Add(UNOPTCUTLISTSETTINGS, _unOptCuttinglist);
            }
            else
            {
                _unOptCuttinglist = cigMainMenu.Sections[UNOPTCUTLISTSETTINGS] as UnOptCuttingListSettings;
            }
            if (cigMainMenu.Sections[ARCSLISTSETTINGS] == null)
            {
                _arcsListSettings = new ArcsListSettings();
                cigMainMenu.Sections.Add(ARCSLISTSETTINGS, _arcsListSettings);
            }
            else
            {
                _arcsListSettings = cigMainMenu.Sections[ARCSLISTSETTINGS] as ArcsListSettings;
            }
            if (cigMainMenu.Sections[MACSLISTSETTINGS] == null)
            {
                _maclist = new MacListSettings();
                cigMainMenu.Sections.Add(MACSLISTSETTINGS, _maclist);
            }
            else
            {
                _maclist = cigMainMenu.Sections[MACSLISTSETTINGS] as MacListSettings;
            }
            if (cigMainMenu.Sections[DRAWLINEWIDTHSETTINGS] == null)
            {
                _drawLineWidthSettings = new DrawLineWidthSettings();
                cigMainMenu.Sections.Add(DRAWLINEWIDTHSETTINGS, _drawLineWidthSettings);
            }
            else
            {
                _drawLineWidthSettings = cigMainMenu.Sections[DRAWLINEWIDTHSETTINGS] as DrawLineWidthSettings;
            }

            // ForceSave makes Save write these section elements even when none of their properties
            // changed, so they show up in the file after the first save.
            _compactListOptions.SectionInformation.ForceSave = true;
            _manufacturingListSettings.SectionInformation.ForceSave = true;
            _unOptCuttinglist.SectionInformation.ForceSave = true;
            _maclist.SectionInformation.ForceSave = true;
            _drawLineWidthSettings.SectionInformation.ForceSave = true;

        }
        public static ItemsCompactListSettings ItemsCompactListSettings
        {
            get { return _compactListOptions; }
        }
        public static ManufacturingListSettings ManufacturingListSettings
        {
            get { return _manufacturingListSettings; }
        }
        public static UnOptCuttingListSettings UnOptCuttingListSettings
        {
            get { return _unOptCuttinglist; }
        }
        public static ArcsListSettings ArcsListSettings
        {
            get { return _arcsListSettings; }
        }
        public static MacListSettings MacListSettings
        {
            get { return _maclist; }
        }
        public static DrawLineWidthSettings DrawLineWidthSettings
        {
            get { return _drawLineWidthSettings; }
        }
        /// <summary>
        /// Minimal mode writes only values that differ from inherited ones, and the true argument
        /// forces a write even if nothing was modified. Any exception is caught and dropped, so
        /// callers get no signal that saving failed.
        /// </summary>
        public static void Save()
        {
            try
            {
                _config.Save(ConfigurationSaveMode.Minimal, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
