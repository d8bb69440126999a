/*
 * Shows a list of utensils in a grid bound through bsUtensils to wrapper objects, and offers add,
 * edit and delete from the navigator. The selection decides which navigator buttons are enabled,
 * and Current turns the single selected row back into the utensil it wraps. Add and edit only open
 * an editor tab through TabStrip. The list changes afterwards, when the shared events manager
 * raises UtensilAccepted. Delete works on the record directly, removes its row and then raises
 * UtensilDeleted on the same manager.
 */
using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Utensil
{
    /// <summary>
    /// Tab control to view utensils.
    /// </summary>
    public partial class ViewUtensilControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWUTENSIL_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            // The key is the prefix plus CAPTION, giving TSIVIEWUTENSIL_CAPTION, and the text is
            // translated again on each read.
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected utensil, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionUtensil Current
        {
            get
            {
                if (dgvUtensils.SelectedRows.Count == 1)
                {
                    int index = dgvUtensils.SelectedRows[0].Index;
                    // The grid row index is used as a position in bsUtensils, and an index outside
                    // its range gives null instead of throwing.
                    if (index >= 0 && index < bsUtensils.Count) return (bsUtensils[index] as DataSources.JobQualityUtensilDataSource).Source;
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
        /// <param name="collection">Utensils to show.</param>
        public ViewUtensilControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionUtensilCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvUtensils);
            Translator.Run(ControlLabelPrefix, bnUtensils);

            // Rows hold JobQualityUtensilDataSource wrappers, so Current and OnUtensilAccepted
            // read the utensil back through Source.
            bsUtensils.DataSource = new DataSources.JobQualityUtensilDataSourceCollection(collection);

            // Keeps the list current when a utensil is confirmed in an editor, including new ones.
            EventsProxy.Manager.UtensilAccepted += new JobQualityUtensilEventHandler(OnUtensilAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Utensil accepted: an equal item is replaced in place, otherwise the utensil is appended.
        /// </summary>
        private void OnUtensilAccepted(Object sender, JobQualityUtensilEventArgs e)
        {
            bool found = false;
            // Because of the break, only the first equal item is replaced. With three rows and a
            // utensil equal to the one at index 1, that wrapper is swapped and the count stays 3;
            // with no match, a fourth row is appended.
            for (int i = 0; i < bsUtensils.Count; i++)
            {
                IJobQualityProductionUtensil item = (bsUtensils[i] as DataSources.JobQualityUtensilDataSource).Source;
                if (item != null && item.Equals(e.Utensil))
                {
                    bsUtensils[i] = new DataSources.JobQualityUtensilDataSource(e.Utensil);
                    found = true;
                    break;
                }
            }
            if (!found) bsUtensils.Add(new DataSources.JobQualityUtensilDataSource(e.Utensil));
        }

        private void dgvUtensils_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionUtensil record = Current;
            // Both buttons follow Current, so selecting zero rows or several rows disables them.
            bindingNavigatorEditItem.Enabled = record != null;
            // Delete is offered only while no check uses the utensil.
            bindingNavigatorDeleteItem.Enabled = record != null && record.ChecksCount <= 0;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even when opening the editor throws, and the
            // exception is shown in a message box instead of leaving the handler.
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new utensil appears in the list only when its editor accepts it.
                TabStrip.OpenEditUtensil(DataSource, DataSource.CreateJobQualityUtensil());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionUtensil record = Current;
            // Nothing is asked when no single row is selected, and any answer other than Yes
            // leaves the utensil untouched.
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEUTENSIL,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvUtensils.SelectedRows[0].Index;
                    record.Delete();
                    // The row index was read before Delete ran. If it no longer falls inside
                    // bsUtensils, the removal is skipped, but the event below is still raised.
                    if (index >= 0 && index < bsUtensils.Count) bsUtensils.RemoveAt(index);
                    // The event carries the deleted record, so other listeners of the manager can
                    // react to it.
                    EventsProxy.Manager.RaiseUtensilDeleted(this, new JobQualityUtensilEventArgs(record));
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
            IJobQualityProductionUtensil record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The editor gets the existing record. Once it is accepted, OnUtensilAccepted
                    // finds it by Equals and replaces its row.
                    TabStrip.OpenEditUtensil(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvUtensils_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Reuses the edit handler, so a double click does nothing unless exactly one row is
            // selected.
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
