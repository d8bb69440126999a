/*
 * Fills the JX language combo box. The setup language, upper-cased, is added first and selected.
 * After it come, in alphabetical order, the other extensions of FP_PRO.* files in the program
 * folder, with EXE, MSG and UAF excluded. Both Init overloads call LoadLanguages, and each call
 * appends items without clearing the existing ones.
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
    /// <summary>
    /// Logica di interazione per MainMenuJX.xaml
    /// </summary>
    public partial class MainMenuJX : UserControl
    {
        public MainMenuJX()
        {
            InitializeComponent();
            lblLangJX.Content = FppTranslatorMsg.GetValue("ID_LINGUA", "");
        }

        private void cmboxLanguageJX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void Init(object sender, System.EventArgs e)
        {
            LoadLanguages();

        }
        private void LoadLanguages()
        {
            List<string> language_files = new List<string>();

            string dir = FPProIni.System.StartPath;
            // A start path containing "\.." is rebuilt without its last two segments and with a
            // trailing backslash.
            if (dir.Contains("\\.."))
            {
                string newpath = string.Empty;
                string[] DIRS = dir.Split(new string[] { "\\" }, System.StringSplitOptions.RemoveEmptyEntries);
                // Example: "C:\A\B\.." splits into C:, A, B and .., four parts, so the loop keeps
                // the first two and gives "C:\A\".
                for (int index = 0; index < DIRS.Count() - 2; index++)
                {
                    newpath += DIRS[index] + "\\";

                }
                dir = newpath;
            }
            // GetDirectoryName drops everything after the last backslash, so "C:\A\" becomes
            // "C:\A" and the folder itself is searched.
            dir = Path.GetDirectoryName(dir);
            string filexte = "FP_PRO";
            DirectoryInfo di = new DirectoryInfo(dir);
            foreach (var fi in di.GetFiles(filexte + ".*"))
            {
                // For example "FP_PRO.ita" gives "ITA".
                string extension = fi.Extension.ToUpper().TrimStart(new char[] { '.' });
                // Skips duplicates and the non-language extensions. It also skips the setup
                // language, which is inserted separately at the top.
                if (!language_files.Contains(extension) && !extension.Equals("EXE") && !extension.Equals("MSG") && !extension.Equals("UAF") && !extension.Equals((FPProIni.General.LanguageSetup).ToUpper()))
                    language_files.Add(extension);
            }

            var sorted = language_files.OrderBy(x => x);

            cmboxLanguageJX.Items.Add(FPProIni.General.LanguageSetup.ToUpper());
            foreach (var s in sorted)
            {
                cmboxLanguageJX.Items.Add(s);
            }

            // Index 0 is always the setup language added just above.
            cmboxLanguageJX.SelectedIndex = 0;
        }
        private void Init(object sender, RoutedEventArgs e)
        {
            LoadLanguages();
        }
    }

}
