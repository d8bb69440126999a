/*
 * Shows a collection of quality production phases in a grid bound through bsPhases, wrapping each
 * phase in a JobQualityPhaseDataSource so the grid and the navigator share one list. The Current
 * property maps the single selected row back to its phase, and the edit, delete and view-checks
 * handlers read it first, so they act on that one row or do nothing. Add and edit hand the phase
 * to the tab strip's editor instead of changing the list; the list changes only when the
 * PhaseAccepted event arrives from the shared events manager, which the constructor subscribes to.
 * Delete removes the row directly and then raises PhaseDeleted through the same manager. Each
 * action shows a wait cursor and reports exceptions in a message box.
 */
using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Phase
{
    /// <summary>
    /// Tab control to view quality phases.
    /// </summary>
    public partial class ViewPhaseControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWPHASE_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            // The key is built from the prefix, e.g. "TSIVIEWPHASE_" plus "CAPTION", and
            // translated again on every read; the property keeps no cached value.
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected phase, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionPhase Current
        {
            get
            {
                if (dgvPhases.SelectedRows.Count == 1)
                {
                    int index = dgvPhases.SelectedRows[0].Index;
                    // The bounds check skips a row index with no matching list item; the as-cast
                    // expects every item to be a JobQualityPhaseDataSource, otherwise reading
                    // Source throws.
                    if (index >= 0 && index < bsPhases.Count) return (bsPhases[index] as DataSources.JobQualityPhaseDataSource).Source;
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
        /// <param name="collection">Quality phases to show.</param>
        public ViewPhaseControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionPhaseCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // Labels are applied only after InitializeComponent has created the grid and
            // navigator, all with the same prefix.
            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvPhases);
            Translator.Run(ControlLabelPrefix, bnPhases);

            // The binding source, and through it the grid and navigator, holds wrappers rather
            // than the raw phases, so every lookup goes through Source.
            bsPhases.DataSource = new DataSources.JobQualityPhaseDataSourceCollection(collection);

            // Keeps the list current when a phase is confirmed in an editor, including new ones.
            EventsProxy.Manager.PhaseAccepted += new JobQualityPhaseEventHandler(OnPhaseAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Phase accepted: an equal item is replaced in place, otherwise the phase is appended.
        /// </summary>
        private void OnPhaseAccepted(Object sender, JobQualityPhaseEventArgs e)
        {
            // Linear scan by Equals: the first match is replaced with a fresh wrapper so the row
            // shows the accepted values, and the loop stops there. With three rows and no match,
            // the phase is appended as index 3.
            bool found = false;
            for (int i = 0; i < bsPhases.Count; i++)
            {
                IJobQualityProductionPhase item = (bsPhases[i] as DataSources.JobQualityPhaseDataSource).Source;
                if (item != null && item.Equals(e.Phase))
                {
                    bsPhases[i] = new DataSources.JobQualityPhaseDataSource(e.Phase);
                    found = true;
                    break;
                }
            }
            if (!found) bsPhases.Add(new DataSources.JobQualityPhaseDataSource(e.Phase));
        }

        private void dgvPhases_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionPhase record = Current;
            // Runs on every selection change; with zero or several rows selected Current is null
            // and all three buttons are disabled.
            bindingNavigatorEditItem.Enabled = record != null;
            // Delete is offered only while no check uses the phase.
            bindingNavigatorDeleteItem.Enabled = record != null && record.ChecksCount <= 0;
            bindingNavigatorViewChecksItem.Enabled = record != null;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new phase appears in the list only when its editor accepts it.
                TabStrip.OpenEditPhase(DataSource, DataSource.CreateJobQualityPhase());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionPhase record = Current;
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEPHASE,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvPhases.SelectedRows[0].Index;
                    record.Delete();
                    if (index >= 0 && index < bsPhases.Count) bsPhases.RemoveAt(index);
                    EventsProxy.Manager.RaisePhaseDeleted(this, new JobQualityPhaseEventArgs(record));
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void bindingNavigatorEditItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionPhase record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditPhase(DataSource, record, false);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void bindingNavigatorViewChecksItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionPhase record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenViewCheck(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvPhases_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on any cell takes the edit path, which does nothing unless exactly
            // one row is selected.
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
