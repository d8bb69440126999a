/*
 * A WPF user control that sets the language, currency and introduction and conclusion texts for a
 * customer document of one job (_Commessa) and version. Init, a routed event handler, first sets
 * up QueryHandler. It then fills the language combo from files in the start folder, the currency
 * combo from the database, the captions from the translator, and the text lists. The
 * documentoClienteType passed to the constructor decides which record id is resolved and which
 * update calls run for the whole life of the control. List selections and the Default and None
 * buttons each update a text box and write to the database at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DorraLor.FpReport;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Wpf.CC.VisualSettings;
using DorraLor.Utilities;
using System.IO;
using DorraLor.FpPro.Dal_m;
using DorraLor.Core.FPPro;
using FppTranslator;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Interaction logic for MainMenuDBCliente.xaml
    /// </summary>
    public partial class MainMenuDBCliente : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Job name, used as the lookup key in every QueryHandler call made here.
        /// </summary>
        private string _Commessa;
        /// <summary>
        /// Resolved only when the type is 0. It stays -1 otherwise, and it is the id the preventivo
        /// update calls write to.
        /// </summary>
        private int _idCommessePreventivoOfferta = -1;
        /// <summary>
        /// Combined with _Commessa to find the preventivo id and its stored texts; the type 1
        /// lookups ignore it.
        /// </summary>
        private int _idVersioneCommessa;
        /// <summary>
        /// Resolved only when the type is 1, from the job name alone. It stays -1 otherwise and is
        /// the target of the offerta update calls.
        /// </summary>
        private int _idCommessaInOrdine = -1;

        /// <summary>
        /// 0 selects the preventivo path. LoadIntroConcl resolves data only for 0 and 1, while the
        /// button handlers treat every non-zero value as the offerta path.
        /// </summary>
        private int _tipoIntroConcl;

        /// <summary>
        /// Only stores the arguments. Nothing touches the database until Init has initialized
        /// QueryHandler.
        /// </summary>
        public MainMenuDBCliente(string Commessa, int idVersioneCommessa, int documentoClienteType)
        {
            InitializeComponent();
            _Commessa = Commessa;
            _idVersioneCommessa = idVersioneCommessa;
            _tipoIntroConcl = documentoClienteType;
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Init(object sender, System.Windows.RoutedEventArgs e)
        {
            // Must come first, because LoadValute, LoadIntroConcl and the later handlers all query
            // through QueryHandler.
            InitializeQueryHandler();
            LoadLanguages();
            LoadValute();
            LoadMessage();
            LoadIntroConcl();
        }

        /// <summary>
        /// Lettura di tutte le lingue disponibili dai file "FP_PRO.*" nella cartella di avvio
        /// </summary>
        private void LoadLanguages()
        {
            List<string> lingue = new List<string>();

            string startPath = FPProIni.System.StartPath;
            // StartPath must not be empty, since Substring(Length - 1) throws on an empty string.
            // The trailing backslash makes GetDirectoryName return the folder itself: "C:\App"
            // becomes "C:\App\", which yields "C:\App". Without the backslash it would yield
            // "C:\".
            if (startPath.Substring(startPath.Length - 1) != "\\")
            {
                startPath += "\\";
            }
            startPath = Path.GetDirectoryName(startPath);

            //recupero tutte le lingue configurate son il filepath fp con l'estensione es "FP.ITA"
            string fpProFileStart = "FP_PRO";
            DirectoryInfo destinationDirectoryInfo = new DirectoryInfo(startPath);
            // Each match's extension, upper-cased and without its dot, names a language; for
            // example "FP_PRO.eng" gives "ENG".
            var files = destinationDirectoryInfo.GetFiles(fpProFileStart + ".*");
            foreach (FileInfo fi in files)
            {
                string lingua = fi.Extension.ToUpper().TrimStart('.');
                // Skips duplicates, the EXE, MSG, UAF and DLL extensions, and the setup language,
                // which is added separately at the top of the combo.
                if (!lingue.Contains(lingua) && !lingua.Equals("EXE") && !lingua.Equals("MSG") && !lingua.Equals("UAF")
                    && !lingua.Equals(FPProIni.General.LanguageSetup.ToUpper()) && !lingua.Equals("DLL"))
                {
                    lingue.Add(lingua);
                }
            }
            lingue = lingue.OrderBy(x => x).ToList();
            // The setup language goes in first and the others follow in alphabetical order, so
            // index 0 below always selects the setup language.
            cmboxLanguageDB.Items.Add(FPProIni.General.LanguageSetup.ToUpper());
            foreach (string lan in lingue)
            {
                cmboxLanguageDB.Items.Add(lan);
            }
            cmboxLanguageDB.SelectedIndex = 0; //trovo con una stringa in nome della lingua corrente (nell'ini) e la seleziono
        }

        private void InitializeQueryHandler()
        {
            // The default connection string, replaced by the MySQL one only when DbType equals
            // EnumDbType.MYSQL.
            string connString = FPPDbConnIni.FPPro.ConnectionString;
            if (FPProIni.System.DbType == (Int32)EnumDbType.MYSQL)
            {
                connString = FPPDbConnIni.FPProMySql.ConnectionString;
            }
            FppLogManager.LogManager.WriteLogDebug("MainMenuDB - connString loaded");
            QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
            FppLogManager.LogManager.WriteLogDebug("MainMenuDB - QueryHandler.InitQueryHandler(connString, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath)");
        }

        private void LoadValute()
        {
            List<Valuta> valute = QueryHandler.getValutaAll();
            // OrderByDescending is a stable sort, so items with equal isvalbase values keep the
            // alphabetical descr order from the first sort. Index 0 then picks the first item in
            // descending isvalbase order.
            valute = valute.OrderBy(x => x.descr).OrderByDescending(x => x.isvalbase).ToList();
            cmboxValutaDB.ItemsSource = valute;
            cmboxValutaDB.SelectedIndex = 0;
        }

        private void LoadMessage()
        {
            // Every caption comes from a translator key, except the two Default buttons, which get
            // a fixed untranslated string.
            lblLangDB.Content = FppTranslatorMsg.GetValue("ID_LINGUA", "");
            lblValutaDB.Content = FppTranslatorMsg.GetValue("ID_VALUTA", "");

            chDBConfermaOrdine.Content = FppTranslatorMsg.GetValue("ID_DATIORDINECLIENTE", "");
            chDBOfferta.Content = FppTranslatorMsg.GetValue("ID_OFFERTA", "");
            expIntroduzione.Header = FppTranslatorMsg.GetValue("ID_INTRODUZIONE", "");
            expConclusione.Header = FppTranslatorMsg.GetValue("ID_CONCLUSIONE", "");
            btnSelezioneIntroduzione.Content = FppTranslatorMsg.GetValue("SELEZIONA_2", "");
            btnDefaultIntroduzione.Content = "Default";
            btnNessunaIntroduzione.Content = FppTranslatorMsg.GetValue("ID_NESSUNA", "");
            btnSelezioneConclusione.Content = FppTranslatorMsg.GetValue("SELEZIONA_2", "");
            btnDefaultConclusione.Content = "Default";
            btnNessunaConclusione.Content = FppTranslatorMsg.GetValue("ID_NESSUNA", "");
        }

        private void LoadIntroConcl()
        {
            // Type 0 resolves the preventivo id from job name plus version, shows its stored texts
            // and hides the order confirmation checkbox. Type 1 resolves the order id by name
            // only, shows the testo of the returned records and hides the offer checkbox. Any
            // other value resolves nothing, leaves the text boxes and both checkboxes as they are,
            // and still loads the lists.
            if (_tipoIntroConcl == 0)//Preventivo
            {
                _idCommessePreventivoOfferta = QueryHandler.GetIdCommesseByNomeCommesseIdVersione(_Commessa, _idVersioneCommessa);
                txtBxIntroduzione.Text = QueryHandler.getIntroFromCommesse(_Commessa, _idVersioneCommessa);
                txtBxConclusione.Text = QueryHandler.getConclFromCommesse(_Commessa, _idVersioneCommessa);
                chDBConfermaOrdine.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (_tipoIntroConcl == 1)//Offerta
            {
                _idCommessaInOrdine = QueryHandler.GetIdCommessaInOrdineByNomeCommessa(_Commessa);
                txtBxIntroduzione.Text = QueryHandler.getIntroFromNomeCommessaOrdine(_Commessa).testo;
                txtBxConclusione.Text = QueryHandler.getConclFromNomeCommessaOrdine(_Commessa).testo;
                chDBOfferta.Visibility = System.Windows.Visibility.Hidden;
            }
            LoadIntro(_tipoIntroConcl);
            LoadConcl(_tipoIntroConcl);
        }

        public void LoadIntro(int tipoIntroConcl)
        {
            List<IntroConcl> introduzioni = GetIntroItems(tipoIntroConcl);
            // Appends a placeholder with key -1. The selection handlers treat key -1 as nothing to
            // save, so picking it only shows its empty text.
            introduzioni.Add(new IntroConcl(-1, "New...", "", true, false, false, "", "", tipoIntroConcl));
            lbIntroduzioni.ItemsSource = introduzioni;
        }

        /// <summary>
        /// Also used by the add/modify handler, which needs the list without the placeholder.
        /// </summary>
        public List<IntroConcl> GetIntroItems(int tipoIntroConcl)
        {
            return QueryHandler.getIntroduzioni(tipoIntroConcl);
        }

        public void LoadConcl(int tipoIntroConcl)
        {
            // Same as LoadIntro, but the placeholder goes at the end of the conclusion list.
            List<IntroConcl> conclusioni = GetConclItems(tipoIntroConcl);
            conclusioni.Add(new IntroConcl(-1, "New...", "", false, true, false, "", "", tipoIntroConcl));
            lbConclusioni.ItemsSource = conclusioni;
        }

        public List<IntroConcl> GetConclItems(int tipoIntroConcl)
        {
            return QueryHandler.getConclusioni(tipoIntroConcl);
        }

        private void chDBConfermaOrdine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Writes the checkbox state under section RENDERDBCLIENTE. The matching Initialized
            // handler reads the same key back, so the state carries over to the next time the
            // control is built.
            ConfigRead.SetIsCheckItems("RENDERDBCLIENTE", "CheckDBCONFERMAORDINE", chDBConfermaOrdine.IsChecked.Value);
        }

        private void chDBOfferta_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERDBCLIENTE", "CheckDBOFFERTA", chDBOfferta.IsChecked.Value);
        }

        private void chDBConfermaOrdine_Initialized(object sender, System.EventArgs e)
        {
            // Restores the state saved by chDBConfermaOrdine_Click, using the same section and
            // key.
            chDBConfermaOrdine.IsChecked = ConfigRead.GetIsCheckItems("RENDERDBCLIENTE", "CheckDBCONFERMAORDINE");
        }

        private void chDBOfferta_Initialized(object sender, System.EventArgs e)
        {
            chDBOfferta.IsChecked = ConfigRead.GetIsCheckItems("RENDERDBCLIENTE", "CheckDBOFFERTA");
        }

        private void lbIntroduzioni_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection, or any non-IntroConcl item, fails this check, and the handler
                // then does nothing.
                if ((sender as ListBox).SelectedItem is IntroConcl)
                {
                    IntroConcl introAct = new IntroConcl(((sender as ListBox).SelectedItem as IntroConcl));

                    // The text box is updated for every selected item, including the placeholder.
                    txtBxIntroduzione.Text = introAct.testo;

                    // The placeholder (-1) is never saved.
                    if (introAct.pkidIntroConcl != -1)
                    {
                        // The branch follows the item's own tipo, not _tipoIntroConcl; the list is
                        // loaded with _tipoIntroConcl, so the two normally match. For tipo 0 the
                        // text itself is stored on the preventivo record. Otherwise only the
                        // record key is linked to the order.
                        if (introAct.tipo == 0)
                        {
                            QueryHandler.UpdateIntroPreventivoByIdCommesse(introAct.testo, _idCommessePreventivoOfferta);
                        }
                        else
                        {
                            QueryHandler.UpdateIntroOfferta(introAct.pkidIntroConcl, _idCommessaInOrdine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("lbIntroduzioni_SelectionChanged " + ex.Message);
                // Logs the error, then rethrows a new exception carrying only the prefixed
                // message. The original exception type and stack trace are not attached.
                throw new Exception("lbIntroduzioni_SelectionChanged " + ex.Message);
            }
        }

        private void lbConclusioni_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Mirrors lbIntroduzioni_SelectionChanged for the conclusion list, text box and
                // update calls.
                if ((sender as ListBox).SelectedItem is IntroConcl)
                {
                    IntroConcl conclAct = new IntroConcl(((sender as ListBox).SelectedItem as IntroConcl));

                    txtBxConclusione.Text = conclAct.testo;

                    if (conclAct.pkidIntroConcl != -1)
                    {
                        // tipo 0 stores the text itself on the preventivo record; other values
                        // store only the selected record key against the order id.
                        if (conclAct.tipo == 0)
                        {
                            QueryHandler.UpdateConclPreventivoByIdCommesse(conclAct.testo, _idCommessePreventivoOfferta);
                        }
                        else
                        {
                            QueryHandler.UpdateConclOfferta(conclAct.pkidIntroConcl, _idCommessaInOrdine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("lbConclusioni_SelectionChanged " + ex.Message);
                // As in the introduction handler, only the message survives the rethrow.
                throw new Exception("lbConclusioni_SelectionChanged " + ex.Message);
            }
        }

        private void btnSelezionaIntroduzione_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the selection grid. Showing it reloads the list from the database, so
            // records saved by the add/modify dialog appear; hiding it leaves the list untouched.
            if (grdIntro.Visibility == System.Windows.Visibility.Visible)
            {
                grdIntro.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                LoadIntro(_tipoIntroConcl);
                grdIntro.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void btnSelezionaConclusione_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle for the conclusion grid, reloading the list each time it is shown.
            if (grdConcl.Visibility == System.Windows.Visibility.Visible)
            {
                grdConcl.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                LoadConcl(_tipoIntroConcl);
                grdConcl.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void btnDefaultIntroduzione_Click(object sender, RoutedEventArgs e)
        {
            // Both branches show the standard text. The preventivo branch stores that text against
            // the job id, while the offerta branch stores the standard record's key against the
            // order id.
            if (_tipoIntroConcl == 0)//Preventivo
            {
                IntroConcl std = QueryHandler.getIntroSTD(0);
                txtBxIntroduzione.Text = std.testo;
                QueryHandler.UpdateIntroPreventivoByIdCommesse(std.testo, _idCommessePreventivoOfferta);
            }
            else//Offerta
            {
                IntroConcl std = QueryHandler.getIntroSTD(1);
                txtBxIntroduzione.Text = std.testo;
                QueryHandler.UpdateIntroOfferta(std.pkidIntroConcl, _idCommessaInOrdine);
            }
        }

        private void btnDefaultConclusione_Click(object sender, RoutedEventArgs e)
        {
            // Same split as btnDefaultIntroduzione_Click, using the standard conclusion of the
            // matching type.
            if (_tipoIntroConcl == 0)//Preventivo
            {
                IntroConcl std = QueryHandler.getConclSTD(0);
                txtBxConclusione.Text = std.testo;
                QueryHandler.UpdateConclPreventivoByIdCommesse(std.testo, _idCommessePreventivoOfferta);
            }
            else//Offerta
            {
                IntroConcl std = QueryHandler.getConclSTD(1);
                txtBxConclusione.Text = std.testo;
                QueryHandler.UpdateConclOfferta(std.pkidIntroConcl, _idCommessaInOrdine);
            }
        }

        private void btnNessunaIntroduzione_Click(object sender, RoutedEventArgs e)
        {
            // Clears the text. The preventivo branch saves an empty string, while the offerta
            // branch saves key 0 in place of a record key.
            if (_tipoIntroConcl == 0)//Preventivo
            {
                txtBxIntroduzione.Text = String.Empty;
                QueryHandler.UpdateIntroPreventivoByIdCommesse(string.Empty, _idCommessePreventivoOfferta);
            }
            else//Offerta
            {
                txtBxIntroduzione.Text = String.Empty;
                QueryHandler.UpdateIntroOfferta(0, _idCommessaInOrdine);
            }
        }

        private void btnNessunaConclusione_Click(object sender, RoutedEventArgs e)
        {

            // Same as btnNessunaIntroduzione_Click, applied to the conclusion text and its update
            // calls.
            if (_tipoIntroConcl == 0)//Preventivo
            {
                txtBxConclusione.Text = String.Empty;
                QueryHandler.UpdateConclPreventivoByIdCommesse(string.Empty, _idCommessePreventivoOfferta);
            }
            else//Offerta
            {
                txtBxConclusione.Text = String.Empty;
                QueryHandler.UpdateConclOfferta(0, _idCommessaInOrdine);
            }
        }

        private void btnAggiungiModificaIntro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passed to the dialog unchanged.
            bool isAdd = true;
            IntroConcl introAct = new IntroConcl();
            List<string> strListIntro = new List<string>();

            // Fetched fresh, so the names list holds only stored records and not the "New..."
            // placeholder.
            List<IntroConcl> introListBox = GetIntroItems(_tipoIntroConcl);
            int indexList = -1;
            int pkidIntroDefault = QueryHandler.getIntroSTD(_tipoIntroConcl).pkidIntroConcl;

            foreach (IntroConcl act in introListBox)
            {
                strListIntro.Add(act.nome);
            }
            // With no selection, an empty IntroConcl goes to the dialog and indexList stays -1.
            if (lbIntroduzioni.SelectedItem is IntroConcl)
            {
                introAct = (lbIntroduzioni.SelectedItem as IntroConcl);
                indexList = lbIntroduzioni.SelectedIndex;
            }
            AddModifyIntroConclDB winAggiungiModifica = new AddModifyIntroConclDB(introAct, strListIntro,
               _tipoIntroConcl, isAdd, pkidIntroDefault);
            // ShowDialog blocks until the dialog closes, so the reload below sees whatever it
            // saved.
            winAggiungiModifica.ShowDialog();
            LoadIntro(_tipoIntroConcl);
            // Restores the position, not the item. If index 2 was selected, whichever record now
            // sits third is selected. Selecting it raises SelectionChanged, which shows and saves
            // that item as a manual pick would; -1 leaves nothing selected.
            lbIntroduzioni.SelectedIndex = indexList;
        }

        private void btnAggiungiModificaConcl_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isAdd = false;
            IntroConcl conclAct = new IntroConcl();
            List<string> strListConcl = new List<string>();

            // Fetched fresh for the names list, without the placeholder.
            List<IntroConcl> conclListBox = GetConclItems(_tipoIntroConcl);
            int indexList = -1;
            int pkidConclDefault = QueryHandler.getConclSTD(_tipoIntroConcl).pkidIntroConcl;


            foreach (IntroConcl act in conclListBox)
            {
                strListConcl.Add(act.nome);
            }
            // As for introductions, the dialog gets an empty IntroConcl and indexList stays -1
            // when nothing is selected.
            if (lbConclusioni.SelectedItem is IntroConcl)
            {
                conclAct = (lbConclusioni.SelectedItem as IntroConcl);
                indexList = lbConclusioni.SelectedIndex;
            }
            AddModifyIntroConclDB winAggiungiModifica = new AddModifyIntroConclDB(conclAct, strListConcl,
               _tipoIntroConcl, isAdd, pkidConclDefault);
            // The dialog is modal, so LoadConcl below runs only after it closes.
            winAggiungiModifica.ShowDialog();
            LoadConcl(_tipoIntroConcl);
            // Re-selects by position after the reload. This fires lbConclusioni_SelectionChanged,
            // which shows that item's text and writes it to the database again.
            lbConclusioni.SelectedIndex = indexList;
        }

    }
}
