/*
 * Shows a job's production nonconformities in a read-only grid bound through bsNonconformities,
 * with a navigator whose add, edit and delete buttons act on the one selected row. The grid's
 * selection drives Current, and Current enables or disables the edit and delete buttons. Add and
 * edit open the editor through TabStrip.OpenEditNonconformity. Delete asks for confirmation,
 * deletes the item, removes its row and raises NonconformityDeleted. The constructor subscribes to
 * NonconformityAccepted so that accepted items replace their matching row or are appended, and
 * Dispose removes that handler.
 */
using System;
using System.Windows.Forms;

using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Conformity
{
    public partial class ViewNonconformityControl : TabStripControl
    {
        /// <summary>
        /// Prefix of every translation key this control uses; the constructor also passes it to
        /// Translator.Run for the control, the grid and the navigator.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWNONCONFORMITY_";

        public string Caption
        {
            get { return Translator.Run(ControlLabelPrefix + "CAPTION"); }
        }

        /// <summary>
        /// Returns the item behind the single selected row, or null when no row is selected, the
        /// row index falls outside the binding source, or the item is not an
        /// IJobQualityProductionNonconformity; with MultiSelect off, the count is 0 or 1.
        /// </summary>
        public IJobQualityProductionNonconformity Current
        {
            get
            {
                if (dgvNonconformities.SelectedRows.Count == 1)
                {
                    int rowIndex = (dgvNonconformities.SelectedRows[0]).Index;
                    if (rowIndex >= 0 && rowIndex < bsNonconformities.Count)
                        return bsNonconformities[rowIndex] as IJobQualityProductionNonconformity;
                }

                return null;
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because the translation and binding steps below use
        /// the controls it creates.
        /// </summary>
        public ViewNonconformityControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionNonconformityCollection nonconformityCollection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, this.dgvNonconformities);
            Translator.Run(ControlLabelPrefix, this.bnNonconformities);

            // Replaces the type-only DataSource set at design time with the real collection, which
            // the grid and the navigator then follow.
            bsNonconformities.DataSource = nonconformityCollection;

            // Dispose unsubscribes this handler; without that, the event manager would keep a
            // reference to the disposed control and keep calling into it.
            EventsProxy.Manager.NonconformityAccepted += new JobQualityNonconformityEventHandler(OnNonconformityAccepted);
        }

        /// <summary>
        /// Finds the first item that Equals the accepted one and overwrites that slot with the
        /// event's instance, so the grid shows its current values; when nothing matches, the item
        /// is appended. Example: the list [A, B] and an event for B2, equal to B, give [A, B2]; an
        /// event for C gives [A, B, C].
        /// </summary>
        private void OnNonconformityAccepted(object sender, JobQualityNonconformityEventArgs e)
        {
            bool found = false;
            for (int i = 0; i < bsNonconformities.Count; i++)
            {
                IJobQualityProductionNonconformity nonconformity = bsNonconformities[i] as IJobQualityProductionNonconformity;
                if (nonconformity != null && nonconformity.Equals(e.Nonconformity))
                {
                    bsNonconformities[i] = e.Nonconformity;
                    found = true;
                    break;
                }
            }
            if (!found)
                bsNonconformities.Add(e.Nonconformity);
        }

        #region Navigator

        /// <summary>
        /// Edit and delete stay usable only while Current resolves to an item.
        /// </summary>
        private void dgvNonconformities_SelectionChanged(object sender, EventArgs e)
        {
            bindingNavigatorEditItem.Enabled = bindingNavigatorDeleteItem.Enabled = Current != null;
        }

        /// <summary>
        /// Nothing is added to this list here; in this class the list grows only through
        /// OnNonconformityAccepted.
        /// </summary>
        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                TabStrip.OpenEditNonconformity(DataSource, DataSource.CreateJobQualityNonconformity());                
            }
            catch (Exception x)
            {
                FENLERENMessageBox.Show(x);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// If Delete throws, the row stays in the list and no event is raised.
        /// </summary>
        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionNonconformity current = this.Current;
            if (current != null)
            {
                if (FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETENONCONFORMITY, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                Cursor = Cursors.WaitCursor;
                try
                {
                    // The index is taken before Delete so the row can still be found afterwards;
                    // the range check covers a list that changed in the meantime.
                    int index = bsNonconformities.IndexOf(current);
                    current.Delete();
                    if (index >= 0 && index < bsNonconformities.Count)
                        bsNonconformities.RemoveAt(index);
                    EventsProxy.Manager.RaiseNonconformityDeleted(this, new JobQualityNonconformityEventArgs(current));
                }
                catch (Exception x)
                {
                    FENLERENMessageBox.Show(x);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void bindingNavigatorEditItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionNonconformity current = this.Current;
            if (current != null)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditNonconformity(DataSource, current, false);
                }
                catch (Exception x)
                {
                    FENLERENMessageBox.Show(x);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Editing uses the selected row, which may not be the clicked one, for example on a header
        /// double-click.
        /// </summary>
        private void dgvNonconformities_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
