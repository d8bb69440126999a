using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Check
{
    /// <summary>
    /// Tab control to view quality checks.
    /// </summary>
    public partial class ViewCheckControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWCHECK_";

        /// <summary>
        /// Caption.
        /// </summary>
        public virtual string Caption
        {
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected check, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionCheck Current
        {
            get
            {
                if (dgvChecks.SelectedRows.Count == 1)
                {
                    int index = dgvChecks.SelectedRows[0].Index;
                    if (index >= 0 && index < bsChecks.Count) return (bsChecks[index] as DataSources.JobQualityCheckDataSource).Source;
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
        /// <param name="collection">Quality checks to show.</param>
        public ViewCheckControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionCheckCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvChecks);
            Translator.Run(ControlLabelPrefix, bnChecks);

            bsChecks.DataSource = new DataSources.JobQualityCheckDataSourceCollection(collection);

            // Keeps the list current when a check is confirmed in an editor, including new ones.
            EventsProxy.Manager.CheckAccepted += new JobQualityCheckEventHandler(OnCheckAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Check accepted: an equal item is replaced in place, otherwise the check is appended.
        /// </summary>
        private void OnCheckAccepted(Object sender, JobQualityCheckEventArgs e)
        {
            // Only checks this view accepts are listed: an edited check that no longer fits is removed.
            bool accept = CheckToAccept(e.Check);
            for (int i = 0; i < bsChecks.Count; i++)
            {
                IJobQualityProductionCheck item = (bsChecks[i] as DataSources.JobQualityCheckDataSource).Source;
                if (item != null && item.Equals(e.Check))
                {
                    if (accept) bsChecks[i] = new DataSources.JobQualityCheckDataSource(e.Check);
                    else bsChecks.RemoveAt(i);
                    return;
                }
            }
            if (accept) bsChecks.Add(new DataSources.JobQualityCheckDataSource(e.Check));
        }

        private void dgvChecks_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionCheck record = Current;
            bindingNavigatorEditItem.Enabled = record != null;
            // Edit and delete need a selected check.
            bindingNavigatorDeleteItem.Enabled = record != null;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new check appears in the list only when its editor accepts it.
                TabStrip.OpenEditCheck(DataSource, CreateNew());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionCheck record = Current;
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETECHECK,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvChecks.SelectedRows[0].Index;
                    record.Delete();
                    if (index >= 0 && index < bsChecks.Count) bsChecks.RemoveAt(index);
                    EventsProxy.Manager.RaiseCheckDeleted(this, new JobQualityCheckEventArgs(record));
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
            IJobQualityProductionCheck record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditCheck(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        /// <summary>
        /// Whether an accepted check belongs in this view; every check does here.
        /// </summary>
        protected virtual bool CheckToAccept(IJobQualityProductionCheck check)
        {
            return true;
        }

        /// <summary>
        /// The check the add button edits.
        /// </summary>
        protected virtual IJobQualityProductionCheck CreateNew()
        {
            return DataSource.CreateJobQualityCheck();
        }

        private void dgvChecks_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
