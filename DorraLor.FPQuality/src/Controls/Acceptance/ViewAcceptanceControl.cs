using System;
using System.Windows.Forms;
using DorraLor.Core.DataAccess;
using DorraLor.Core;
using DorraLor.Core.Forms;
using DorraLor.FPQuality.Components;
using DorraLor.DLKData;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Acceptance
{
    /// <summary>
    /// Tab control to view acceptations.
    /// </summary>
    public partial class ViewAcceptanceControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWACCEPTANCE_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected acceptance.
        /// </summary>
        public IJobQualityProductionAcceptance Current
        {
            get
            {
                // The grid allows only one full-row selection, so any other count means there is
                // no current record. The index check also returns null when the row has no
                // matching item in the binding source.
                if (dgvAcceptances.SelectedRows.Count == 1)
                {
                    int index = dgvAcceptances.SelectedRows[0].Index;
                    if (index >= 0 && index < bsAcceptances.Count) return bsAcceptances[index] as IJobQualityProductionAcceptance;
                }
                return null;
            }
        }

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">Tab strip control.</param>
        /// <param name="dataSource">Data source.</param>
        /// <param name="acceptanceCollection">Acceptances to show.</param>
        public ViewAcceptanceControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionAcceptanceCollection acceptanceCollection)
            : base (container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvAcceptances);
            Translator.Run(ControlLabelPrefix, bnAcceptances);

            // The binding source shows this collection directly, so the add, replace and remove
            // calls below change it.
            bsAcceptances.DataSource = acceptanceCollection;

            // This keeps the list current when an acceptance is confirmed elsewhere, including
            // ones started with the add button.
            EventsProxy.Manager.AcceptanceAccepted += new JobQualityAcceptanceEventHandler(OnAcceptanceAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Acceptance accepted.
        /// </summary>
        /// <param name="sender">Source.</param>
        /// <param name="e">Event args.</param>
        private void OnAcceptanceAccepted(Object sender, JobQualityAcceptanceEventArgs e)
        {
            // Equals decides which item is the same acceptance. A match is replaced in place so
            // its row keeps its position and shows the new values. Otherwise the acceptance is
            // appended.
            bool found = false;
            for (int i = 0; i < bsAcceptances.Count; i++)
            {
                IJobQualityProductionAcceptance acceptance = bsAcceptances[i] as IJobQualityProductionAcceptance;
                if (acceptance != null && acceptance.Equals(e.Acceptance))
                {
                    bsAcceptances[i] = e.Acceptance;
                    found = true;
                    break;
                }
            }
            if (!found) bsAcceptances.Add(e.Acceptance);
        }

        /// <summary>
        /// Handles the selection changed event of the grid view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dgvAcceptances_SelectionChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                IJobQualityProductionAcceptance record = Current;
                if (record == null) bindingNavigatorEditItem.Enabled = bindingNavigatorDeleteItem.Enabled = false;
                else
                {
                    bindingNavigatorEditItem.Enabled = true;
                    try
                    {
                        // Delete is offered only for acceptances with no checks. Edit stays
                        // available either way.
                        bindingNavigatorDeleteItem.Enabled = record.ChecksCount <= 0;
                    }
                    catch
                    {
                        // If reading the count fails, delete is turned off before the error
                        // reaches the message box below.
                        bindingNavigatorDeleteItem.Enabled = false;
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        #endregion

        #region Gui Events

        /// <summary>
        /// Manages the click on new item button.
        /// </summary>
        /// <param name="sender">Source.</param>
        /// <param name="e">Event args.</param>
        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new acceptance is not added to the list here. It appears only when
                // OnAcceptanceAccepted receives it.
                TabStrip.OpenEditAcceptance(DataSource, DataSource.CreateJobQualityAcceptance()); 
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Manages the click on delete item button.
        /// </summary>
        /// <param name="sender">Source.</param>
        /// <param name="e">Event args.</param>
        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionAcceptance acceptance = Current;
            if (acceptance != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEACCEPTANCE,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The position is looked up before Delete. An index of -1 or one out of range
                    // skips the list removal. If Delete throws, the list is unchanged and no event
                    // is raised.
                    int index = bsAcceptances.IndexOf(acceptance);
                    acceptance.Delete();
                    if (index >= 0 && index < bsAcceptances.Count) bsAcceptances.RemoveAt(index);
                    // Other listeners are notified only after Delete has returned and the row is
                    // removed.
                    EventsProxy.Manager.RaiseAcceptanceDeleted(this,
                        new JobQualityAcceptanceEventArgs(acceptance));
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        /// <summary>
        /// Manages the click on the edit item button.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void bindingNavigatorEditItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionAcceptance acceptance = Current;
            if (acceptance != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditAcceptance(DataSource, acceptance);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Handles the cell double click event of the grid view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgvAcceptances_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // This reuses the edit path, so a double-click with no selected acceptance does
            // nothing.
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
