/*
 * Sets up a user control with a language choice, a currency choice and two checkboxes whose states
 * are saved. Init must run InitializeQueryHandler first, because LoadValute reads currencies
 * through the static QueryHandler that it configures. Languages come from the extensions of
 * FP_PRO.* files in the start folder, and label texts come from FppTranslatorMsg. Each checkbox
 * reads its state from the RENDERDBFORNITORE section of ConfigRead when it is initialized and
 * writes it back on each click, so the two handlers of a pair must use the same key.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using FppLogManager;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Interaction logic for MainMenuDBFornitore.xaml
    /// </summary>
    public partial class MainMenuDBFornitore : UserControl
    {
        /// <summary>
        /// Holds the value passed to the constructor, which is empty when the control is created
        /// without an argument.
        /// </summary>
        private string _Commessa;
        /// <summary>
        /// OverLoad
        /// </summary>
        /// <param name="Commessa">Parametro di input opzionale</param>
        public MainMenuDBFornitore(String Commessa = "")
        {
            InitializeComponent();
            this._Commessa = Commessa;
        }

        /// <summary>
        /// Order matters: the query handler is configured before LoadValute queries currencies,
        /// while LoadLanguages and LoadMessage do not depend on it.
        /// </summary>
        private void Init(object sender, RoutedEventArgs e)
        {
            InitializeQueryHandler();
            LoadLanguages();
            LoadValute();
            LoadMessage();
        }

        private void LoadLanguages()
        {
            List<string> languages = new List<string>();
            string startPath = DorraLor.Core.FPPro.FPProIni.System.StartPath;
            // Appending a backslash before GetDirectoryName makes that call return the start
            // folder itself: C:\App\ gives C:\App, whereas C:\App without the backslash would give
            // C:\. StartPath must not be empty, or Substring gets a negative index and throws.
            if (startPath.Substring(startPath.Length - 1) != "\\")
            {
                startPath += "\\";
            }
            startPath = System.IO.Path.GetDirectoryName(startPath);

            string filenameMask = "FP_PRO";
            DirectoryInfo dir = new DirectoryInfo(startPath);
            foreach (FileInfo file in dir.GetFiles(filenameMask + ".*"))
            {
                // The extension becomes the language code, so FP_PRO.eng gives ENG. Duplicates,
                // EXE, MSG, UAF and DLL files and the setup language are skipped.
                string language = file.Extension.ToUpper().TrimStart(new char[] { '.' });
                if (!languages.Contains(language) && !language.Equals("EXE") && !language.Equals("MSG") && !language.Equals("UAF") && !language.Equals(DorraLor.Core.FPPro.FPProIni.General.LanguageSetup.ToUpper()) && !language.Equals("DLL"))
                {
                    languages.Add(language);
                }
            }
            IOrderedEnumerable<string> langs = languages.OrderBy(x => x);
            // The setup language is always the first item and the selected one, and the other
            // codes follow in sorted order: FP_PRO.ENG and FP_PRO.DEU with setup ITA give ITA,
            // DEU, ENG.
            cmboxLanguageDB.Items.Add(DorraLor.Core.FPPro.FPProIni.General.LanguageSetup.ToUpper());
            foreach (string _lang in langs)
            {
                cmboxLanguageDB.Items.Add(_lang);
            }
            cmboxLanguageDB.SelectedIndex = 0;
        }

        private void InitializeQueryHandler()
        {
            //presume we want to connect Firebird
            string connString = DorraLor.Core.FPPro.FPPDbConnIni.FPPro.ConnectionString;
            // The Firebird connection string is the default; it is swapped for the MySQL one only
            // when DbType equals the MySql enum value.
            if (DorraLor.Core.FPPro.FPProIni.System.DbType == (int)DorraLor.FPPro.FppDBTypes.MySql) //MySQL
                connString = DorraLor.Core.FPPro.FPPDbConnIni.FPProMySql.ConnectionString;

            LogManager.WriteLogDebug("MainMenuDB - connString set, DbType: " + DorraLor.Core.FPPro.FPProIni.System.DbType);

            DorraLor.FpPro.Dal_m.QueryHandler.InitQueryHandler(
                connString,
                DorraLor.Core.FPPro.FPProIni.System.MdbPath,
                DorraLor.Core.FPPro.FPProIni.System.DbType,
                DorraLor.Core.FPPro.FPProIni.System.SQLPath
            );

            LogManager.WriteLogDebug("MainMenuDB - QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath)");
        }

        private void LoadValute()
        {
            List<DorraLor.FpPro.Dal_m.Valuta> valute = DorraLor.FpPro.Dal_m.QueryHandler.getValutaAll();
            // The second sort becomes the primary key, and because LINQ ordering is stable, descr
            // remains the tie-breaker. Index 0 therefore gets the first item by descending
            // isvalbase, then by descr.
            valute = valute.OrderBy(x => x.descr).OrderByDescending(x => x.isvalbase).ToList();
            cmboxValutaDB.ItemsSource = valute;
            cmboxValutaDB.SelectedIndex = 0;
        }

        private void LoadMessage()
        {
            lblLangDB.Content = FppTranslator.FppTranslatorMsg.GetValue("ID_LINGUA");
            lblValutaDB.Content = FppTranslator.FppTranslatorMsg.GetValue("ID_VALUTA");
            chDBOrdineFornitore.Content = FppTranslator.FppTranslatorMsg.GetValue("ID_ORDINE") + " " + FppTranslator.FppTranslatorMsg.GetValue("ID_FORNITORE");
            chDBDettaglioOrdineFornitore.Content = FppTranslator.FppTranslatorMsg.GetValue("ID_DETTAGLIO_ORDINE") + FppTranslator.FppTranslatorMsg.GetValue("ID_FORNITORE");
        }

        private void chDBOrdineFornitore_Initialized(object sender, EventArgs e)
        {
            // Initialized fires while the XAML loads, so the saved state shows from the start. The
            // Click handlers write back under the same section and key.
            chDBOrdineFornitore.IsChecked = DorraLor.FpReport.Config.ConfigRead.GetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE");
        }

        private void chDBOrdineFornitore_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value assumes a two-state checkbox, whose IsChecked is never null.
            DorraLor.FpReport.Config.ConfigRead.SetIsCheckItems("RENDERDBFORNITORE", "CheckDBORDINEFORNITORE", chDBOrdineFornitore.IsChecked.Value);
        }

        private void chDBDettaglioOrdineFornitore_Click(object sender, RoutedEventArgs e)
        {
            DorraLor.FpReport.Config.ConfigRead.SetIsCheckItems("RENDERDBFORNITORE", "CheckDBDETTAGLIOORDINEFORNITORE", chDBDettaglioOrdineFornitore.IsChecked.Value);
        }

        private void chDBDettaglioOrdineFornitore_Initialized(object sender, EventArgs e)
        {
            chDBDettaglioOrdineFornitore.IsChecked = DorraLor.FpReport.Config.ConfigRead.GetIsCheckItems("RENDERDBFORNITORE", "CheckDBDETTAGLIOORDINEFORNITORE");
        }

    }
}
