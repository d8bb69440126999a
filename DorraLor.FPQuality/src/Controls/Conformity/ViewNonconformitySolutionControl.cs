/*
 * Lists nonconformity solutions in a grid whose items in bsSolutions wrap each solution in a
 * data-source object, and Source gives the solution back. Add and Edit open an editor tab through
 * the TabStrip, and the list itself does not change then. The list changes only when
 * NonconformitySolutionAccepted is raised: a matching row is replaced, otherwise a row is
 * appended. Delete deletes the record, removes its row and raises NonconformitySolutionDeleted.
 * Edit and Delete act on Current, which gives a solution only while exactly one row is selected,
 * and the same rule enables their buttons.
 */
using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Conformity
{
    /// <summary>
    /// Tab control to view nonconformity solutions.
    /// </summary>
    public partial class ViewNonconformitySolutionControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWNONCONFORMITYSOLUTION_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            // The key is the prefix plus "CAPTION", so "TSIVIEWNONCONFORMITYSOLUTION_CAPTION" is
            // what Translator.Run receives.
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected solution, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionNonconformitySolution Current
        {
            get
            {
                // With zero or several selected rows this returns null, and every caller treats
                // null as nothing to act on.
                if (dgvSolutions.SelectedRows.Count == 1)
                {
                    int index = dgvSolutions.SelectedRows[0].Index;
                    // The grid row index is used as an index into bsSolutions, and the bounds
                    // check returns null instead of throwing when the index is out of range.
                    if (index >= 0 && index < bsSolutions.Count) return (bsSolutions[index] as DataSources.JobQualityNonconformitySolutionDataSource).Source;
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
        /// <param name="collection">Nonconformity solutions to show.</param>
        public ViewNonconformitySolutionControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionNonconformitySolutionCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvSolutions);
            Translator.Run(ControlLabelPrefix, bnSolutions);

            // Each solution is wrapped so grid items expose it through Source, which Current and
            // the accepted handler unwrap.
            bsSolutions.DataSource = new DataSources.JobQualityNonconformitySolutionDataSourceCollection(collection);

            // Keeps the list current when a solution is confirmed in an editor, including new ones.
            EventsProxy.Manager.NonconformitySolutionAccepted += new JobQualityNonconformitySolutionEventHandler(OnNonconformitySolutionAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Solution accepted: an equal item is replaced in place, otherwise the solution is appended.
        /// </summary>
        private void OnNonconformitySolutionAccepted(Object sender, JobQualityNonconformitySolutionEventArgs e)
        {
            bool found = false;
            for (int i = 0; i < bsSolutions.Count; i++)
            {
                IJobQualityProductionNonconformitySolution item = (bsSolutions[i] as DataSources.JobQualityNonconformitySolutionDataSource).Source;
                // Entries are matched with Equals on the unwrapped solution, and entries with a
                // null Source are skipped.
                if (item != null && item.Equals(e.Solution))
                {
                    // A new wrapper is put at the same index, so the row keeps its position, and
                    // the break means only the first match is replaced.
                    bsSolutions[i] = new DataSources.JobQualityNonconformitySolutionDataSource(e.Solution);
                    found = true;
                    break;
                }
            }
            // With no match the solution is added at the end; for example, a list of 3 rows gets
            // the new solution as row 4.
            if (!found) bsSolutions.Add(new DataSources.JobQualityNonconformitySolutionDataSource(e.Solution));
        }

        private void dgvSolutions_SelectionChanged(object sender, EventArgs e)
        {
            // Current is read once so both buttons follow the same result.
            IJobQualityProductionNonconformitySolution record = Current;
            bindingNavigatorEditItem.Enabled = record != null;
            // Edit and delete need a selected solution.
            bindingNavigatorDeleteItem.Enabled = record != null;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            // The cursor is reset in finally even when opening the editor throws, and the error
            // goes to a message box instead of up to the caller.
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new solution appears in the list only when its editor accepts it.
                TabStrip.OpenEditNonconformitySolution(DataSource, DataSource.CreateJobQualityNonconformitySolution());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionNonconformitySolution record = Current;
            // Nothing happens without a single selected row, or when the user answers No.
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETENONCONFORMITYSOLUTION,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvSolutions.SelectedRows[0].Index;
                    record.Delete();
                    // The bounds check keeps RemoveAt from throwing after the record is already
                    // deleted.
                    if (index >= 0 && index < bsSolutions.Count) bsSolutions.RemoveAt(index);
                    // The event carries the deleted record, with this control as sender.
                    EventsProxy.Manager.RaiseNonconformitySolutionDeleted(this, new JobQualityNonconformitySolutionEventArgs(record));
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
            IJobQualityProductionNonconformitySolution record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditNonconformitySolution(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvSolutions_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-click reuses the edit handler, so it has the same rule that nothing happens
            // without a single selected row.
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
