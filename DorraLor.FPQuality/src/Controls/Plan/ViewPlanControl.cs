using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Plan
{
    /// <summary>
    /// Tab control to view quality plans.
    /// </summary>
    public partial class ViewPlanControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWPLAN_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected plan, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionPlan Current
        {
            get
            {
                if (dgvPlans.SelectedRows.Count == 1)
                {
                    int index = dgvPlans.SelectedRows[0].Index;
                    if (index >= 0 && index < bsPlans.Count) return (bsPlans[index] as DataSources.JobQualityPlanDataSource).Source;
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
        /// <param name="collection">Quality plans to show.</param>
        public ViewPlanControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionPlanCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvPlans);
            Translator.Run(ControlLabelPrefix, bnPlans);

            bsPlans.DataSource = new DataSources.JobQualityPlanDataSourceCollection(collection);

            // Keeps the list current when a plan is confirmed in an editor, including new ones.
            EventsProxy.Manager.PlanAccepted += new JobQualityPlanEventHandler(OnPlanAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Plan accepted: an equal item is replaced in place, otherwise the plan is appended.
        /// </summary>
        private void OnPlanAccepted(Object sender, JobQualityPlanEventArgs e)
        {
            bool found = false;
            for (int i = 0; i < bsPlans.Count; i++)
            {
                IJobQualityProductionPlan item = (bsPlans[i] as DataSources.JobQualityPlanDataSource).Source;
                if (item != null && item.Equals(e.Plan))
                {
                    bsPlans[i] = new DataSources.JobQualityPlanDataSource(e.Plan);
                    found = true;
                    break;
                }
            }
            if (!found) bsPlans.Add(new DataSources.JobQualityPlanDataSource(e.Plan));
        }

        private void dgvPlans_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionPlan record = Current;
            bindingNavigatorEditItem.Enabled = record != null;
            // Edit and delete need a selected plan.
            bindingNavigatorDeleteItem.Enabled = record != null;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new plan appears in the list only when its editor accepts it.
                TabStrip.OpenEditPlan(DataSource, DataSource.CreateJobQualityPlan());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionPlan record = Current;
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEPLAN,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvPlans.SelectedRows[0].Index;
                    record.Delete();
                    if (index >= 0 && index < bsPlans.Count) bsPlans.RemoveAt(index);
                    EventsProxy.Manager.RaisePlanDeleted(this, new JobQualityPlanEventArgs(record));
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
            IJobQualityProductionPlan record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditPlan(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvPlans_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
