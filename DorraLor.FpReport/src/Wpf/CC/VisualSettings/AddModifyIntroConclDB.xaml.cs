/*
 * Dialog that creates or edits one introduction or conclusion text for a quote or an order
 * document. The constructor picks the mode from param: null or an id of -1 opens an empty form for
 * insertion. Otherwise the record is loaded with a read-only name. On confirm, an edit updates
 * text and default flag by id, while a new entry is refused if its name is already listed and
 * inserted otherwise. Either way SetOldDefaultToFalseIntroConcl then clears the flag on the
 * previous default when this one is marked default.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DorraLor.FpPro.Dal_m;
using FppTranslator;
using DorraLor.FpReport.Config;

namespace DorraLor.FpReport.Wpf.CC.VisualSettings
{
    /// <summary>
    /// Logica di interazione per AddModifyIntroConclDB.xaml
    /// </summary>
    
    public partial class AddModifyIntroConclDB : Window
    {
        /// <summary>
        /// True when an existing record is being edited, false when inserting.
        /// </summary>
        private bool _isModifica;
        private bool _isIntro;
        /// <summary>
        /// 0 selects the PREVENTIVO title; the value is also stored with inserted records.
        /// </summary>
        private int _tipoPrevOfferta;
        /// <summary>
        /// -1 when inserting, the record's id when editing.
        /// </summary>
        private int _idIntroConcl;
        /// <summary>
        /// Id of the current default record; -1 means there is none, as checked in
        /// SetOldDefaultToFalseIntroConcl.
        /// </summary>
        private int _idIntroConclDefault;
        /// <summary>
        /// Names that already exist, used to refuse duplicate inserts. The constructor replaces
        /// this initial list with the caller's list.
        /// </summary>
        List<string> _introConclPresenti = new List<string>();

        public AddModifyIntroConclDB(IntroConcl param, List<string> introConclPresenti, int tipoPrevOfferta, bool isIntro, int idIntroConclDefault)
        {
            InitializeComponent();

            _isIntro = isIntro;
           
            _tipoPrevOfferta = tipoPrevOfferta;
            _idIntroConcl = param != null ? param.pkidIntroConcl : -1;
            _idIntroConclDefault = idIntroConclDefault; 

            _introConclPresenti = introConclPresenti;


            string documentoDaStampare = string.Empty;
            // Any value other than 0 gives the combined order-data and offer label.
            if (_tipoPrevOfferta == 0)
                documentoDaStampare = FppTranslatorMsg.GetValue("PREVENTIVO", "");
            else
                documentoDaStampare = FppTranslatorMsg.GetValue("ID_DATIORDINECLIENTE", "") + "-" + FppTranslatorMsg.GetValue("ID_OFFERTA", "");

            if (isIntro)
            {
                if (param == null || param.pkidIntroConcl == -1)
                {
                    frmIntroConclManager.Title = FppTranslatorMsg.GetValue("NUOVA INTRODUZIONE", "") + " " + documentoDaStampare.ToUpper();
                    txtNome.Text = string.Empty;
                    txtTesto.Text = string.Empty;
                    chkDefault.IsChecked = false;
                    _isModifica = false;
                }
                else
                {
                    frmIntroConclManager.Title = FppTranslatorMsg.GetValue("MODIFICA INTRODUZIONE", "") + " " + documentoDaStampare.ToUpper();
                    btnModificaInserisci.Content = FppTranslatorMsg.GetValue("SALVA INTRODUZIONE", "");
                    txtNome.Text = param.nome;
                    // The name is locked in edit mode because the update call changes only text
                    // and default flag by id.
                    txtNome.IsReadOnly = true;
                    txtTesto.Text = param.testo;
                    chkDefault.IsChecked = param.isdefault;
                    _isModifica = true;
                }
            }
            else
            {
                if (param == null || param.pkidIntroConcl == -1)
                {
                    frmIntroConclManager.Title = FppTranslatorMsg.GetValue("NUOVA CONCLUSIONE", "") + " " + documentoDaStampare.ToUpper();
                    txtNome.Text = string.Empty;
                    txtTesto.Text = string.Empty;
                    chkDefault.IsChecked = false;
                    _isModifica = false;
                }
                else
                {
                    frmIntroConclManager.Title = FppTranslatorMsg.GetValue("MODIFICA CONCLUSIONE", "") + " " + documentoDaStampare.ToUpper();
                    btnModificaInserisci.Content = FppTranslatorMsg.GetValue("SALVA CONCLUSIONE", "");
                    txtNome.Text = param.nome;
                    txtNome.IsReadOnly = true;
                    txtTesto.Text = param.testo;
                    chkDefault.IsChecked = param.isdefault;
                    _isModifica = true;
                }
            }


        }

        private void btnModificaInserisci_Click(object sender, RoutedEventArgs e)
        {
            // Both fields are required. Returning early keeps the window open for correction.
            if (txtTesto.Text == "" || txtNome.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Insert Name and/or Text");
                return;
            }
            if (_isModifica)
            {
                QueryHandler.UpdateIntroConclTestoIsDefaultById(txtTesto.Text, Convert.ToBoolean(chkDefault.IsChecked), _idIntroConcl);
                SetOldDefaultToFalseIntroConcl(_idIntroConclDefault, _idIntroConcl);
            }
            else
            {
                // The duplicate check runs only on insert and uses List.Contains, which compares
                // strings case-sensitively.
                if (_introConclPresenti.Contains(txtNome.Text))
                {
                    System.Windows.Forms.MessageBox.Show("Name already present: " + txtNome.Text);
                    return;
                }
                // The two flags are passed as _isIntro and its negation, so the record is always
                // exactly one of intro or conclusion.
                QueryHandler.InsertIntroConcl(txtNome.Text, txtTesto.Text, _isIntro, !_isIntro, Convert.ToBoolean(chkDefault.IsChecked), _tipoPrevOfferta);
                // On insert _idIntroConcl is -1, so any existing default with an id other than -1
                // is cleared when the box is checked.
                SetOldDefaultToFalseIntroConcl(_idIntroConclDefault, _idIntroConcl);
            }
            this.Close();

        }

        private void btnAnnulla_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        public void SetOldDefaultToFalseIntroConcl(int idIntroConclDefault, int idIntroConcl)
        {
            // Example: editing id 5 while id 3 is default, with the box checked, sets record 3 to
            // false. Editing record 3 itself, or having no default (-1), changes nothing.
            if (Convert.ToBoolean(chkDefault.IsChecked) && idIntroConclDefault != idIntroConcl && idIntroConclDefault != -1)
            {
                QueryHandler.UpdateIntroConclIsDefaultById(false, idIntroConclDefault);
            }
        }

       
    }
}
