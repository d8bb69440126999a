/*
 * Fills the TT language combo box from the folder of the configured transmittance file. The setup
 * language comes first and is selected, followed in alphabetical order by the other extensions of
 * files sharing that file's base name, excluding RTF.
 */
using System.Windows;
using System.Windows.Controls;

using System.Collections.Generic;
using System.Linq;
using System.IO;
using DorraLor.Core.FPPro;
using FppTranslator;
using DorraLor.FpReport.Interfaces;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.Wpf.CC
{
 
    public partial class MainMenuTT : UserControl
    {
        public MainMenuTT()
        {
            InitializeComponent();
            lblLangTT.Content = FppTranslatorMsg.GetValue("ID_LINGUA", "");
        }

        private void cmboxLanguageTT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           

        }

        public void Init(object sender, System.EventArgs e)
        {
            LoadLanguages();
             
        }
        private void LoadLanguages()
        {
            List<string> language_files = new List<string>();

            // Example: for "C:\X\Termo.rtf" the folder is "C:\X" and the search pattern becomes
            // "Termo.*", so "Termo.eng" contributes "ENG".
            string dir = Path.GetDirectoryName( FPDbIni.General.fileTermotrasmittanza);
             string filexte = Path.GetFileNameWithoutExtension(FPDbIni.General.fileTermotrasmittanza);
            DirectoryInfo di = new DirectoryInfo(dir);
            foreach (var fi in di.GetFiles(filexte + ".*"))
            {
                string extension = fi.Extension.ToUpper().TrimStart(new char[] { '.' });
                // RTF is the base file's own extension. The setup language is left out here
                // because it is added first below.
                if (!language_files.Contains(extension) && !extension.Equals("RTF") && !extension.Equals((FPProIni.General.LanguageSetup).ToUpper()))
                    language_files.Add(extension);
            }

            var sorted = language_files.OrderBy(x => x);
          
            cmboxLanguageTT.Items.Add(FPProIni.General.LanguageSetup.ToUpper());
            foreach(var s in sorted)
            {
                cmboxLanguageTT.Items.Add(s);
            }
     
            // Index 0 is the setup language added first.
            cmboxLanguageTT.SelectedIndex = 0;
      }
        private void Init(object sender, RoutedEventArgs e)
        {
            LoadLanguages();
        }
    }
}
