using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Reference
{
    /// <summary>
    /// Tab control to view reference documents.
    /// </summary>
    public partial class ViewDocumentControl : TabStripControl
    {
        /// <summary>
        /// Prefix to label control with.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWDOCUMENT_";

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run(String.Concat(ControlLabelPrefix, "CAPTION")); }
        }

        /// <summary>
        /// Currently selected document, or null unless exactly one row is selected.
        /// </summary>
        public IJobQualityProductionDocument Current
        {
            get
            {
                if (dgvDocuments.SelectedRows.Count == 1)
                {
                    int index = dgvDocuments.SelectedRows[0].Index;
                    if (index >= 0 && index < bsDocuments.Count) return (bsDocuments[index] as DataSources.JobQualityDocumentDataSource).Source;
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
        /// <param name="collection">Reference documents to show.</param>
        public ViewDocumentControl(TabStrip container, DLKitDataSource dataSource, JobQualityProductionDocumentCollection collection)
            : base(container, dataSource)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, dgvDocuments);
            Translator.Run(ControlLabelPrefix, bnDocuments);

            bsDocuments.DataSource = new DataSources.JobQualityDocumentDataSourceCollection(collection);

            // Keeps the list current when a document is confirmed in an editor, including new ones.
            EventsProxy.Manager.ReferenceAccepted += new JobQualityDocumentEventHandler(OnReferenceAccepted);
        }

        #endregion

        #region Events

        /// <summary>
        /// Document accepted: an equal item is replaced in place, otherwise the document is appended.
        /// </summary>
        private void OnReferenceAccepted(Object sender, JobQualityDocumentEventArgs e)
        {
            bool found = false;
            for (int i = 0; i < bsDocuments.Count; i++)
            {
                IJobQualityProductionDocument item = (bsDocuments[i] as DataSources.JobQualityDocumentDataSource).Source;
                if (item != null && item.Equals(e.Document))
                {
                    bsDocuments[i] = new DataSources.JobQualityDocumentDataSource(e.Document);
                    found = true;
                    break;
                }
            }
            if (!found) bsDocuments.Add(new DataSources.JobQualityDocumentDataSource(e.Document));
        }

        private void dgvDocuments_SelectionChanged(object sender, EventArgs e)
        {
            IJobQualityProductionDocument record = Current;
            bindingNavigatorEditItem.Enabled = record != null;
            // Delete is offered only while no check uses the document.
            bindingNavigatorDeleteItem.Enabled = record != null && record.ChecksCount <= 0;
        }

        #endregion

        #region Gui Events

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // The new document appears in the list only when its editor accepts it.
                TabStrip.OpenEditReference(DataSource, DataSource.CreateJobQualityDocument());
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            IJobQualityProductionDocument record = Current;
            if (record != null && FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEDOCUMENT,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Removed from the list and announced only after Delete succeeded.
                    int index = dgvDocuments.SelectedRows[0].Index;
                    record.Delete();
                    if (index >= 0 && index < bsDocuments.Count) bsDocuments.RemoveAt(index);
                    EventsProxy.Manager.RaiseDocumentDeleted(this, new JobQualityDocumentEventArgs(record));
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
            IJobQualityProductionDocument record = Current;
            if (record != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditReference(DataSource, record);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally { Cursor = Cursors.Default; }
            }
        }

        private void dgvDocuments_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            bindingNavigatorEditItem_Click(sender, e);
        }

        #endregion
    }
}
