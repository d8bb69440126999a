using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Feature
{
    /// <summary>
    /// Tab control to view check features.
    /// </summary>
    public partial class ViewFeatureControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWFEATURE_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected feature, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionFeature Current
        {
            get
            {
                if (dgvFeatures.SelectedRows.Count == 1)
                {
                    int index = dgvFeatures.SelectedRows[0].Index;
                    if (index >= 0 && index < bsFeatures.Count) return (bsFeatures[index] as DataSources.JobQualityFeatureDataSource).Source;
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
        /// <param name="collection">Check features to show.</param>
        public ViewFeatureControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionFeatureCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvFeatures);
            Translator.Run(ControlLabelPrefix, bnFeatures);

            bsFeatures.DataSource = new DataSources.JobQualityFeatureDataSourceCollection(collection);

            // Keeps the list current when a feature is confirmed in an editor, including new ones.
            EventsProxy.Manager.FeatureAccepted += new JobQualityFeatureEventHandler(OnFeatureAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Feature accepted: an equal item is replaced in place, otherwise the feature is appended.
        /// </summary>
        private void OnFeatureAccepted(Object sender, JobQualityFeatureEventArgs e)
        {
            bool found = false;
            for (int i = 0; i < bsFeatures.Count; i++)
            {
                IJobQualityProductionFeature item = (bsFeatures[i] as DataSources.JobQualityFeatureDataSource).Source;
                if (item != null && item.Equals(e.Feature))
                {
                    bsFeatures[i] = new DataSources.JobQualityFeatureDataSource(e.Feature);
                    found = true;
                    break;
                }
            }
            if (!found) bsFeatures.Add(new DataSources.JobQualityFeatureDataSource(e.Feature));
        }

        private void dgvFeatures_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionFeature record = Current;
            bindingNavigatorEditItem.Enabled = record != null;
            // Delete is offered only while no check uses the feature.
            bindingNavigatorDeleteItem.Enabled = record != null && record.ChecksCount <= 0;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new feature appears in the list only when its editor accepts it.
                TabStrip.OpenEditFeature(DataSource, DataSource.CreateJobQualityFeature());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionFeature record = Current;
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEFEATURE,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvFeatures.SelectedRows[0].Index;
                    record.Delete();
                    if (index >= 0 && index < bsFeatures.Count) bsFeatures.RemoveAt(index);
                    EventsProxy.Manager.RaiseFeatureDeleted(this, new JobQualityFeatureEventArgs(record));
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
            IJobQualityProductionFeature record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditFeature(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvFeatures_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
