/*
 * Lists samplings in a read-only grid bound to bsSamplings, where each sampling is wrapped in a
 * data-source item whose Description and Frequency feed the two columns. Grid selection drives
 * Current, which decides whether the edit and delete buttons are enabled. Add and edit open an
 * editor tab and do not change the list themselves; changes come back through the SamplingAccepted
 * handler, which replaces or appends the item. The constructor subscribes that handler and the
 * Dispose override detaches it, so a disposed control stops reacting to the shared event manager.
 */
using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Sampling
{
    /// <summary>
    /// Tab control to view samplings.
    /// </summary>
    public partial class ViewSamplingControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWSAMPLING_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            // The key is the prefix plus "CAPTION", so Translator.Run receives
            // "TSIVIEWSAMPLING_CAPTION".
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected sampling, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionSampling Current
        {
            get
            {
                // The grid has MultiSelect off, so this is false only when nothing is selected,
                // and Current is then null.
                if (dgvSamplings.SelectedRows.Count == 1)
                {
                    int index = dgvSamplings.SelectedRows[0].Index;
                    // This relies on the grid row index matching the binding source position; an
                    // index outside 0..Count-1 falls through to null.
                    if (index >= 0 && index < bsSamplings.Count) return (bsSamplings[index] as DataSources.JobQualitySamplingDataSource).Source;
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
        /// <param name="collection">Samplings to show.</param>
        public ViewSamplingControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionSamplingCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvSamplings);
            Translator.Run(ControlLabelPrefix, bnSamplings);

            // The grid and the navigator both read this wrapped collection, so the navigator's
            // position and count follow the same list.
            bsSamplings.DataSource = new DataSources.JobQualitySamplingDataSourceCollection(collection);

            // Keeps the list current when a sampling is confirmed in an editor, including new ones.
            EventsProxy.Manager.SamplingAccepted += new JobQualitySamplingEventHandler(OnSamplingAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Sampling accepted: an equal item is replaced in place, otherwise the sampling is appended.
        /// </summary>
        private void OnSamplingAccepted(Object sender, JobQualitySamplingEventArgs e)
        {
            // The match is decided by Equals on the sampling, so the first equal item wins. For
            // example, with three items and a match at position 1, that slot gets a fresh wrapper
            // and the count stays 3; with no match, the sampling is appended and the count becomes
            // 4.
            bool found = false;
            for (int i = 0; i < bsSamplings.Count; i++)
            {
                IJobQualityProductionSampling item = (bsSamplings[i] as DataSources.JobQualitySamplingDataSource).Source;
                // Wrappers with a null Source are skipped, so they never match.
                if (item != null && item.Equals(e.Sampling))
                {
                    bsSamplings[i] = new DataSources.JobQualitySamplingDataSource(e.Sampling);
                    found = true;
                    break;
                }
            }
            if (!found) bsSamplings.Add(new DataSources.JobQualitySamplingDataSource(e.Sampling));
        }

        private void dgvSamplings_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionSampling record = Current;
            // Edit needs only a selection, while delete also depends on the check count below.
            bindingNavigatorEditItem.Enabled = record != null;
            // Delete is offered only while no check uses the sampling.
            bindingNavigatorDeleteItem.Enabled = record != null && record.ChecksCount <= 0;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even when creating the sampling or opening its
            // editor throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new sampling appears in the list only when its editor accepts it.
                TabStrip.OpenEditSampling(DataSource, DataSource.CreateJobQualitySampling());
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so the click handler always
                // returns normally.
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionSampling record = Current;
            // Short-circuiting means no confirmation is asked when nothing is selected.
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETESAMPLING,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvSamplings.SelectedRows[0].Index;
                    record.Delete();
                    // The captured index is rechecked against the current count; if it is out of
                    // range, removal is skipped but the deletion is still announced.
                    if (index >= 0 && index < bsSamplings.Count) bsSamplings.RemoveAt(index);
                    EventsProxy.Manager.RaiseSamplingDeleted(this, new JobQualitySamplingEventArgs(record));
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
            IJobQualityProductionSampling record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Edits reach this list only through OnSamplingAccepted once the editor
                    // accepts them.
                    TabStrip.OpenEditSampling(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvSamplings_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The event arguments are ignored and Current is used, so a double-click edits the
            // selected row whichever cell was hit, and does nothing when no row is selected.
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
