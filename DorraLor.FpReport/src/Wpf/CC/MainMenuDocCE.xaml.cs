/*
 * Builds a user control of checkboxes, two radio buttons and a language combo box, whose option
 * states are saved in the RENDERDCOUMENTCE section of ConfigRead. The constructor sets translated
 * texts after InitializeComponent and shows the language panel only when
 * FPDbIni.CertificatiCE.ChooseCeLang is true. Each Initialized handler loads a saved value and the
 * matching Click handler stores it, so paired handlers must use the same key. Init fills the
 * language list from file extensions found both in the start folder and in the DocCePath folder.
 */
using System.Windows;
using System.Windows.Controls;
using FppTranslator;
using DorraLor.Core.FPPro;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;
using DorraLor.FpReport.Config;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Interaction logic for MainMenuDocCE.xaml
    /// </summary>
    public partial class MainMenuDocCE : UserControl
    {
        public MainMenuDocCE()
        {
            // InitializeComponent creates the named controls, so the text assignments must come
            // after it.
            InitializeComponent();
            chDocAccompagnamento.Content = FppTranslatorMsg.GetValue("DOC_ACCOMPAGNAMENTO");
            rdbDocCEVoce.Content = FppTranslatorMsg.GetValue("VOCE_LABEL");
            rdbDocCEStruttura.Content = FppTranslatorMsg.GetValue("STRUTTURA");
            chEticMinima.Content = FppTranslatorMsg.GetValue("ETIC_MINIMA");
            chDicPrestazione.Content = FppTranslatorMsg.GetValue("DIC_PRESTAZIONE");
            chIstrUsoMan.Content = FppTranslatorMsg.GetValue("ISTR_USO_MANUTENZIONE");
            chMatricole.Content = FppTranslatorMsg.GetValue("MATRICOLE");
            chDicAssSostPer.Content = FppTranslatorMsg.GetValue("DIC_ASSENZA_SOST_PER");
            lblRefDocCE.Content = FppTranslatorMsg.GetValue("RIFERIMENTO");
            lblLangDocCE.Content = FppTranslatorMsg.GetValue("ID_LINGUA");
            chEticMinimaCustom.Content = FppTranslatorMsg.GetValue("ETIC_MINIMA_CUSTOM");
            
            // Collapsing only hides the panel; LoadLanguages still fills the combo box whenever
            // Init runs.
            if (FPDbIni.CertificatiCE.ChooseCeLang == true)
            {
                pnlLanguage.Visibility = Visibility.Visible;
            }
            else
            {
                pnlLanguage.Visibility = Visibility.Collapsed;
            }
        }



        public void Init(object sender, EventArgs e)
        {
            LoadLanguages();
        }

        /// <summary>
        /// Popola i controlli maschera
        /// Language: ricava le sigle delle lingue dai file presenti nella cartella di lavoro e nella cartella DocCE
        /// </summary>
        private void LoadLanguages()
        {
            List<string> languages = new List<string>();
            string startPath = FPProIni.System.StartPath;
            // The trailing backslash is added only when it is missing, and the path is then used
            // directly as the folder. An empty StartPath would make Substring throw.
            if (startPath.Substring(startPath.Length - 1) != "\\")
            {
                startPath += "\\";
            }

            string filenameMask = "FP_PRO";
            DirectoryInfo dir = new DirectoryInfo(startPath);
            foreach (FileInfo file in dir.GetFiles(filenameMask + ".*"))
            {
                // Only three-letter extensions count as language codes. FP_PRO.ENG gives ENG,
                // while EXE, MSG, UAF, DLL, longer or missing extensions and the setup language
                // are skipped.
                string language = file.Extension.ToUpper().TrimStart(new char[] { '.' });
                if (!languages.Contains(language) && !language.Equals("EXE") && !language.Equals("MSG") && !language.Equals("UAF") && !language.Equals(FPProIni.General.LanguageSetup.ToUpper()) && language != "DLL" && language.Length == 3)
                {
                    languages.Add(language);
                }
            }


            //carico tutte le lingue anche dalla cartella DocCE
            dir = new DirectoryInfo(FPProIni.System.DocCePath);
            // Every file in DocCePath is scanned, not only FP_PRO.*. Here only RTF, DLL, the setup
            // language and non-three-letter extensions are excluded, and Contains drops codes
            // already found in the start folder.
            foreach (FileInfo file in dir.GetFiles())
            {
                string language = file.Extension.ToUpper().TrimStart(new char[] { '.' });
                if (!languages.Contains(language) && language != "RTF" && !language.Equals(FPProIni.General.LanguageSetup.ToUpper())  && language != "DLL" && language.Length == 3)
                {
                    languages.Add(language);
                }
            }
            
            // The setup language comes first and is selected, and the rest are sorted. FP_PRO.ENG
            // in the start folder plus Doc.ENG and Doc.FRA in DocCePath, with setup ITA, give ITA,
            // ENG, FRA.
            IOrderedEnumerable<string> langs = languages.OrderBy(x => x);
            cmboxLanguageDocCE.Items.Add(FPProIni.General.LanguageSetup.ToUpper());
            foreach (string _lang in langs)
            {
                cmboxLanguageDocCE.Items.Add(_lang);
            }
            cmboxLanguageDocCE.SelectedIndex = 0;
        }

        private void chDocAccompagnamento_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value assumes a two-state checkbox. The same pattern of reading on
            // Initialized and writing on Click repeats for each checkbox below, each under its own
            // key.
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDocAccompagnamento", chDocAccompagnamento.IsChecked.Value);
        }

        private void chDocAccompagnamento_Initialized(object sender, EventArgs e)
        {
            chDocAccompagnamento.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckDocAccompagnamento");
        }

        /// <summary>
        /// The two radio options are stored as separate keys, so each click sets its own key to
        /// true and the other to false. This keeps at most one of them true in the configuration.
        /// </summary>
        private void rdbDocCEVoce_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEVoce", true);
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEStruttura", false);
        }

        private void rdbDocCEVoce_Initialized(object sender, EventArgs e)
        {
            // Each radio button reads only its own key. If both keys are false, neither button
            // starts checked.
            rdbDocCEVoce.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEVoce");
        }

        private void rdbDocCEStruttura_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors rdbDocCEVoce_Click with the keys swapped; both handlers must be kept in
            // step.
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEStruttura", true);
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEVoce", false);
        }

        private void rdbDocCEStruttura_Initialized(object sender, EventArgs e)
        {
            rdbDocCEStruttura.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckDocCEStruttura");
        }

        private void chEticMinima_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckEticMinima", chEticMinima.IsChecked.Value);
        }

        private void chEticMinima_Initialized(object sender, EventArgs e)
        {
            chEticMinima.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckEticMinima");
        }

        private void chDicPrestazione_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDicPrestazione", chDicPrestazione.IsChecked.Value);
        }

        private void chDicPrestazione_Initialized(object sender, EventArgs e)
        {
            chDicPrestazione.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckDicPrestazione");
        }

        private void chIstrUsoMan_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckIstrUsoMan", chIstrUsoMan.IsChecked.Value);
        }

        private void chIstrUsoMan_Initialized(object sender, EventArgs e)
        {
            chIstrUsoMan.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckIstrUsoMan");
        }

        private void chMatricole_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckMatricole", chMatricole.IsChecked.Value);
        }

        private void chMatricole_Initialized(object sender, EventArgs e)
        {
            chMatricole.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckMatricole");
        }

        private void chDicAssSostPer_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckDicAssSostPer", chDicAssSostPer.IsChecked.Value);
        }

        private void chDicAssSostPer_Initialized(object sender, EventArgs e)
        {
            chDicAssSostPer.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckDicAssSostPer");
        }

        private void cmboxLanguageDocCE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void chEticMinimaCustom_Click(object sender, RoutedEventArgs e)
        {
            // This option follows the same read-on-Initialized, write-on-Click pattern under its
            // own key in the same section.
            ConfigRead.SetIsCheckItems("RENDERDCOUMENTCE", "CheckEticMinimaCustom", chEticMinimaCustom.IsChecked.Value);
        }

        private void chEticMinimaCustom_Initialized(object sender, EventArgs e)
        {
            chEticMinimaCustom.IsChecked = ConfigRead.GetIsCheckItems("RENDERDCOUMENTCE", "CheckEticMinimaCustom");
        }
        
    }
}
