/*
 * Edits a production utensil's name, description and optional expiration date inside a tab. The
 * constructor copies the utensil's values into the fields and subscribes to the shared
 * utensil-deleted event, which closes this tab when the same utensil is deleted. The designer's
 * Dispose removes that subscription. Accept writes the fields back to the utensil, saves it,
 * raises the accepted event and closes the tab; Cancel closes the tab without writing anything.
 */
using System;
using System.Windows.Forms;
using Core = DorraLor.Core;
using DLKData = DorraLor.DLKData;
using FPQComponents = DorraLor.FPQuality.Components;
using FPQEvents = DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Utensil
{
    public partial class EditUtensilControl : TabStripControl
    {
        private const string ControlLabelPrefix = "TSIEDITUTENSIL_";

        #region Variables
        private readonly DLKData.IJobQualityProductionUtensil _utensil = null;
        #endregion

        #region Properties

        public string Caption
        {
            get { return Translator.Run(ControlLabelPrefix + "CAPTION"); }
        }
        #endregion

        #region Builders

        public EditUtensilControl(FPQComponents.TabStrip container, DLKData.DLKitDataSource dataSource, DLKData.IJobQualityProductionUtensil utensil)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            //Translate of labels
            Translator.Run(ControlLabelPrefix, this, true);

            _utensil = utensil;
            // Setting a non-empty name raises TextChanged, which enables Accept even though it
            // starts disabled.
            tbName.Text = _utensil.Name;
            tbDescription.Text = _utensil.Description;

            // The picker's checkbox mirrors IsExpirationValid. Value is set only when the
            // expiration is valid, otherwise the picker keeps its default date.
            dtpExpirationDate.Checked = _utensil.IsExpirationValid;
            if (_utensil.IsExpirationValid)
                dtpExpirationDate.Value = _utensil.Expiration;

            // The shared manager holds this control through the handler until Dispose
            // unsubscribes.
            FPQEvents.EventsProxy.Manager.UtensilDeleted += new FPQEvents.JobQualityUtensilEventHandler(OnUtensilDeleted);
        }
        #endregion

        #region Event handlers

        private void OnUtensilDeleted(object sender, FPQEvents.JobQualityUtensilEventArgs e)
        {
            // Matched by Equals, not by reference, so another instance of the same utensil also
            // closes the tab.
            if (e.Utensil.Equals(_utensil))
                TabStrip.CloseTab(this);
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            bAccept.Enabled = (tbName.Text.Length > 0);
        }

        private void bAccept_Click(object sender, EventArgs e)
        {
            // This repeats the button's enabling rule, so an empty name never reaches the utensil.
            if (tbName.Text.Length > 0)
            {
                _utensil.Name = tbName.Text;
                _utensil.Description = tbDescription.Text;
                _utensil.IsExpirationValid = dtpExpirationDate.Checked;
                // The date is written even when the checkbox is cleared; IsExpirationValid alone
                // marks whether it counts.
                _utensil.Expiration = dtpExpirationDate.Value;

                Cursor = Cursors.WaitCursor;
                // If Save throws, the event is not raised and the tab stays open. The utensil
                // object already holds the edited values at that point.
                try
                {
                    _utensil.Save();
                    FPQEvents.EventsProxy.Manager.RaiseUtensilAccepted(this, new FPQEvents.JobQualityUtensilEventArgs(_utensil));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    Core.Forms.FENLERENMessageBox.Show(ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            TabStrip.CloseTab(this);
        }
        #endregion
    }
}
