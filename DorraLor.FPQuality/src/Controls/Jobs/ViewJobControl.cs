/*
 * Shows jobs in a sorted, read-only grid inside a tab, with a navigator toolbar whose extra
 * buttons depend on whether the tab imports jobs or lists them, and on which job status it lists.
 * The constructor builds the controls, shows the buttons for its mode, subscribes list tabs to the
 * shared driver-invoked event, translates the labels and binds the jobs through BuildDataSource.
 * Selection changes go through Current, which maps the selected row to its job, and enable the
 * buttons that fit that job. Import, export and delete run the external driver and wait for it,
 * then raise the shared event so subscribed list tabs reload from DataSource; print and check
 * actions open other tabs through TabStrip. Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using DorraLor.Core.Device.AladdinHardLock;
using DorraLor.Core.Extensions;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.DataSources;
using DorraLor.FPQuality.Enumerations;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Controls.Check;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Jobs
{
    /// <summary>
    /// One instance backs one tab. Its mode and job source are fixed at construction and decide
    /// which toolbar buttons can ever appear.
    /// </summary>
    public class ViewJobControl : TabStripControl
    {
        #region Constants

        /// <summary>
        /// Prefix passed to Translator.Run to build the translation keys for this control and its
        /// child items.
        /// </summary>
        private const string ControlLabelPrefix = "TSIVIEWJOB_";

        #endregion

        #region Variables Declaration

        private ToolStripContainer tscMain;
        private DataGridView dgvJobs;
        private BindingSource bsJobs;
        private BindingNavigator bnJobs;
        private ToolStripButton bindingNavigatorAddNewItem;
        private ToolStripButton bindingNavigatorDeleteItem;
        private ToolStripButton bindingNavigatorRefreshItem;
        private ToolStripButton bindingNavigatorExportItem;
        private ToolStripButton bindingNavigatorViewItemCheck;
        private ToolStripSeparator bindingNavigatorSeparator3;
        private ToolStripSplitButton bindingNavigatorPrintItemCheck;
        private ToolStripMenuItem tsmiHistoryCheckReport;
        private ToolStripMenuItem tsmiJobHistoryCheckReport;
        private ToolStripMenuItem tsmiJobItemHistoryCheckReport;
        private ToolStripButton bindingNavigatorPrintItemPlan;
        /// <summary>
        /// This default only applies until the constructor overwrites it.
        /// </summary>
        private readonly JobManagementType _managementType = JobManagementType.Import;
        /// <summary>
        /// This is the status filter passed to DataSource.GetJobs on every reload. It can be a
        /// combined value such as Production | History.
        /// </summary>
        private readonly JobStatus _jobSource = default(JobStatus);
        /// <summary>
        /// Only the constructor assigns this. Refresh clicks and driver-event reloads pass it on to
        /// GetJobs.
        /// </summary>
        private FPProVersion _fpProVersion = default(FPProVersion);
        private DataGridViewTextBoxColumn dgvtbcCode;
        private DataGridViewTextBoxColumn dgvtbcName;
        private DataGridViewTextBoxColumn dgvtbcDescription;
        private DataGridViewTextBoxColumn dgvtbcCustomer;
        private DataGridViewTextBoxColumn dgvtbcSite;
        private DataGridViewTextBoxColumn dgvtbcStatus;
        /// <summary>
        /// This container is created in InitializeComponent and is passed to the BindingSource and
        /// BindingNavigator constructors there.
        /// </summary>
        IContainer components = null;

        #endregion

        #region Private Properties


        /// <summary>
        /// Rebuilt from the driver's configured start path on each access. The same path is also
        /// used as the working directory of every driver process.
        /// </summary>
        private string DLKitDriverExecutable
        {
            // For example, a start path of C:\Driver gives C:\Driver\DLKDRV.exe.
            get { return Path.Combine(DLKitIni.Driver.StartPath, "DLKDRV.exe"); }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns an empty string for management types other than Import and List.
        /// </summary>
        public string Caption
        {
            get
            {
                // Only Import and List have cases. Any other management type falls through to the
                // empty string below.
                switch (_managementType)
                {
                    case JobManagementType.Import:
                        return Translator.Run("TSIVIEWJOB_IMPORTCAPTION");
                    case JobManagementType.List:
                        // A combined Production | History source matches neither inner case, so it
                        // gets the generic list caption from the default branch.
                        switch (_jobSource)
                        {
                            case JobStatus.Production:
                                return Translator.Run("TSIVIEWJOB_LISTPRODUCTIONCAPTION");
                            case JobStatus.History:
                                return Translator.Run("TSIVIEWJOB_LISTHISTORYCAPTION");
                            default:
                                return Translator.Run("TSIVIEWJOB_LISTCAPTION");
                        }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns null unless exactly one row is selected. MultiSelect is off, so at most one row
        /// can be selected. The row index is used directly as the position in bsJobs, so it is
        /// range-checked against bsJobs.Count first. Null is also returned if the item is not a
        /// JobDataSource.
        /// </summary>
        public IJob Current
        {
            get
            {

                if ((dgvJobs.SelectedRows.Count == 1))
                {
                    int selectedRowDataGridViewIndex = dgvJobs.SelectedRows[0].Index;
                    if (selectedRowDataGridViewIndex >= 0 && selectedRowDataGridViewIndex < bsJobs.Count)
                    {
                        JobDataSource jobDataSource = bsJobs[selectedRowDataGridViewIndex] as JobDataSource;
                        if (jobDataSource != null) return jobDataSource.Source;
                    }
                }


                return null;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// managementType and jobSource pick the toolbar layout and the reload query. jobCollection
        /// is used only for the first binding; later reloads query DataSource instead.
        /// </summary>
        public ViewJobControl(TabStrip container, DLKitDataSource dataSource, JobManagementType managementType, IEnumerable<IJob> jobCollection, JobStatus jobSource, FPProVersion fpProVersion)
            : base(container, dataSource)
        {
            // This must run first, because it creates the buttons and the grid that the rest of
            // the constructor touches. Without it, the switch below would dereference null fields.
            InitializeComponent();
            Dock = DockStyle.Fill;
            // The fields must be set before the switch, which reads them. The readonly ones can
            // only be assigned here.
            _fpProVersion = fpProVersion;
            _managementType = managementType;
            _jobSource = jobSource;
            // Worked example: List with History and full quality management off shows only delete,
            // and separator 3 stays hidden. With Production, print plan, separator 3 and export
            // are shown whether the flag is on or off.
            switch (_managementType)
            {
                case JobManagementType.Import:
                    bindingNavigatorAddNewItem.Visible = true;
                    break;

                // Buttons are only made visible here and in the Import case; whether they are
                // enabled is decided per selection in dgvJobs_SelectionChanged. A hidden button
                // stays hidden whatever its Enabled state.
                case JobManagementType.List:
                    // A List tab with any other job source shows no extra buttons, but it still
                    // subscribes below.
                    if (_jobSource == JobStatus.History)
                    {
                        if (Program.UseFullQualityManagement)
                        {
                            bindingNavigatorViewItemCheck.Visible = true;
                            bindingNavigatorPrintItemCheck.Visible = true;
                            bindingNavigatorSeparator3.Visible = true;
                        }
                        bindingNavigatorDeleteItem.Visible = true;
                    }
                    else if (_jobSource == JobStatus.Production)
                    {
                        bindingNavigatorPrintItemPlan.Visible = true;
                        if (Program.UseFullQualityManagement)
                        {
                            bindingNavigatorViewItemCheck.Visible = true;
                            bindingNavigatorPrintItemCheck.Visible = true;
                        }
                        bindingNavigatorSeparator3.Visible = true;
                        bindingNavigatorExportItem.Visible = true;
                    }
                    else if (_jobSource == (JobStatus.Production | JobStatus.History))
                    {
                        bindingNavigatorPrintItemPlan.Visible = true;
                        if (Program.UseFullQualityManagement)
                        {
                            bindingNavigatorViewItemCheck.Visible = true;
                            bindingNavigatorPrintItemCheck.Visible = true;
                        }
                        bindingNavigatorSeparator3.Visible = true;
                        bindingNavigatorExportItem.Visible = true;
                        bindingNavigatorDeleteItem.Visible = true;
                    }
                    // Only list tabs subscribe, so only they reload after any driver run. An
                    // import tab keeps the collection it was built with.
                    EventsProxy.Manager.DLKDriverInvoked += new EventHandler(OnDLKDriverInvoked);
                    // A management type other than Import or List gets no extra buttons and no
                    // subscription.
                    break;
            }
            // Designer Text, ToolTipText and HeaderText values are translation keys. These calls
            // replace them with the translated labels.
            Translator.Run(ControlLabelPrefix, this, true);
            // The grid pass covers the column HeaderText keys set in InitializeComponent.
            Translator.Run(ControlLabelPrefix, dgvJobs);
            // The navigator pass covers the Text and ToolTipText keys of the toolbar items,
            // including the hidden ones.
            Translator.Run(ControlLabelPrefix, bnJobs);
            // The data source is bound last, after the buttons and labels are set up.
            bsJobs.DataSource = BuildDataSource(jobCollection);

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This is also reached from the refresh button, which is visible in import tabs too. An
        /// import tab that is refreshed therefore replaces its original collection with GetJobs for
        /// its _jobSource. The fpProVersion argument is used for this fetch only; it does not
        /// update _fpProVersion.
        /// </summary>
        public void ReloadDataSource(FPProVersion fpProVersion)
        {
            // The inner finally restores the cursor before the outer catch shows the error box, so
            // the box never appears under a wait cursor.
            try
            {
                // Setting Cursor here sets this control's own cursor, not the application-wide
                // one.
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The list is fetched again from DataSource for _jobSource. Handlers inside
                    // this control pass _fpProVersion.
                    bsJobs.Position = 0; // a shorter list would leave the old position past its end
                    // If GetJobs or BuildDataSource throws, this assignment never happens, and the
                    // grid keeps its previous list.
                    bsJobs.DataSource = BuildDataSource(DataSource.GetJobs(_jobSource, fpProVersion));
                    // Rebinding can clear the selection. SelectionChanged then sees a null Current
                    // and disables the selection-dependent buttons.
                    dgvJobs.Refresh();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the fetch, the rebind or the repaint ends here, so a reload never
                // throws out to the caller, including an event raiser.
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }

        }

        /// <summary>
        /// Jobs are sorted once here, and the grid shows them in this order.
        /// </summary>
        private IEnumerable<JobDataSource> BuildDataSource(IEnumerable<IJob> jobCollection)
        {
            // The collection wraps each IJob in a JobDataSource. Current later casts the bound
            // items back to JobDataSource.
            JobDataSourceCollection result = new JobDataSourceCollection(jobCollection);
            // The sort order is whatever JobDataSourceCollection defines. It is applied before
            // binding, so row indexes follow this order.
            result.Sort();
            return result;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised after any driver run, including one started by this same control, so every
        /// subscribed list reloads.
        /// </summary>
        private void OnDLKDriverInvoked(object sender, EventArgs e)
        {
            // This runs on whatever thread raises the event. The raisers in this control raise it
            // on the UI thread, after the driver process has exited.
            ReloadDataSource(_fpProVersion);
        }

        /// <summary>
        /// The button that triggers this is shown only in List tabs for Production or Production |
        /// History sources. It is enabled only when the selected job's Status is exactly
        /// Production.
        /// </summary>
        private void bindingNavigatorExportItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Current is read once, so the job used below stays the same even if a reload
                // changes the selection while the driver runs.
                IJob current = Current;
                if (current != null)
                {
                    // The confirmation defaults to No (Button2). Nothing runs unless the user
                    // answers Yes.
                    if (FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEJOB, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // The driver is given the job Name after "-d". The delete handler passes
                        // Code instead.
                        ProcessStartInfo psi = new ProcessStartInfo(DLKitDriverExecutable, string.Format("-d {0}", current.Name));
                        // The driver starts in its own directory, so relative paths it uses
                        // resolve against the start path.
                        psi.WorkingDirectory = DLKitIni.Driver.StartPath;
                        Process p = null;

                        // The wait cursor is set only after the user has confirmed, so it is never
                        // shown during the dialog.
                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            // WaitForExit blocks the UI thread until the driver ends. The reload
                            // event is raised only when a process was actually started;
                            // Process.Start can return null.
                            p = Process.Start(psi);
                            if (p != null)
                            {
                                // WaitForExit has no timeout here, so a driver that never exits
                                // keeps the UI blocked indefinitely.
                                p.WaitForExit();
                                // Because this control also subscribes when it is a list tab, it
                                // reloads itself through OnDLKDriverInvoked. Other open list tabs
                                // reload as well.
                                EventsProxy.Manager.RaiseDLKDriverInvoked(this, EventArgs.Empty);
                            }
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }

        }

        /// <summary>
        /// The button that triggers this is shown in List tabs for History or Production | History
        /// sources. It is enabled when the selected job's Status is anything but exactly
        /// Production.
        /// </summary>
        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    if (FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelERASEJOB, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // The driver is given the job Code after "-DF".
                        ProcessStartInfo psi = new ProcessStartInfo(DLKitDriverExecutable, string.Format("-DF {0}", current.Code));
                        // The same start path serves as the working directory for every driver
                        // mode.
                        psi.WorkingDirectory = DLKitIni.Driver.StartPath;
                        Process p = null;

                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            // If the executable cannot be started, the exception passes through
                            // the finally, which resets the cursor, and the outer catch then
                            // reports it.
                            p = Process.Start(psi);
                            // When no process is returned, nothing waits and no reload event is
                            // raised, so the list is left as it is.
                            if (p != null)
                            {
                                p.WaitForExit();
                                EventsProxy.Manager.RaiseDLKDriverInvoked(this, EventArgs.Empty);
                            }
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// This button is visible only in Import tabs. It is enabled for any selected job, whatever
        /// its status.
        /// </summary>
        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike export and delete, import starts the driver without asking for
                // confirmation.
                IJob current = Current;
                if (current != null)
                {
                    // The driver is given the job Name after "-a".
                    ProcessStartInfo psi = new ProcessStartInfo(DLKitDriverExecutable, string.Format("-a {0}", current.Name));
                    // The job value comes from the collection the import tab was built with,
                    // unless a refresh has replaced that collection.
                    psi.WorkingDirectory = DLKitIni.Driver.StartPath;
                    Process p = null;

                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // An import tab does not subscribe to the event it raises below, so it
                        // does not reload itself. Only the list tabs refresh.
                        p = Process.Start(psi);
                        if (p != null)
                        {
                            p.WaitForExit();
                            // Raising the event here lets open list tabs show the newly added job
                            // without a manual refresh.
                            EventsProxy.Manager.RaiseDLKDriverInvoked(this, EventArgs.Empty);
                        }
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }

        }

        /// <summary>
        /// The refresh reuses the constructor's version, so it repeats the tab's original query.
        /// </summary>
        private void bindingNavigatorRefreshItem_Click(object sender, EventArgs e)
        {
            ReloadDataSource(_fpProVersion);
        }

        /// <summary>
        /// This button is shown for Production and Production | History sources. Selection enables
        /// it only for jobs whose Status is exactly Production.
        /// </summary>
        private void bindingNavigatorPrintItemPlan_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // The wait cursor only covers opening the new tab. Any exception it throws
                        // goes to the outer catch after the cursor is reset.
                        TabStrip.OpenPrintJobPlan(DataSource, current);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }

                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// This button is shown only when full quality management is on, and it is enabled for any
        /// selected job.
        /// </summary>
        private void bindingNavigatorViewItemCheck_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // The selected job is handed over as it was read by Current. No reload
                        // happens afterwards, because nothing in this control changes here.
                        TabStrip.OpenViewHistoryCheck(DataSource, current);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }

                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// This is the first of three report menu items. They differ only in the ReportType they
        /// pass, here Default.
        /// </summary>
        private void tsmiHistoryCheckReport_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // These menu items are never disabled directly. They become unreachable
                        // when their parent split button is disabled or hidden.
                        TabStrip.OpenViewHistoryCheckReport(DataSource, current, ViewHistoryCheckReportControl.ReportType.Default);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }

                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// This item requests the Job report type for the selected job.
        /// </summary>
        private void tsmiJobHistoryCheckReport_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // The same DataSource and the same selected job are passed as in the other
                        // report handlers.
                        TabStrip.OpenViewHistoryCheckReport(DataSource, current, ViewHistoryCheckReportControl.ReportType.Job);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }

                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// This item requests the JobItem report type for the selected job.
        /// </summary>
        private void tsmiJobItemHistoryCheckReport_Click(object sender, EventArgs e)
        {
            try
            {
                IJob current = Current;
                if (current != null)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // Any failure while opening the report tab is shown by the outer catch
                        // below.
                        TabStrip.OpenViewHistoryCheckReport(DataSource, current, ViewHistoryCheckReportControl.ReportType.JobItem);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }

                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        /// <summary>
        /// With nothing selected, every selection-dependent button is disabled. Refresh and the
        /// navigation buttons are not touched here.
        /// </summary>
        private void dgvJobs_SelectionChanged(object sender, EventArgs e)
        {
            // A null Current covers no selected row, an index outside bsJobs, and an item that is
            // not a JobDataSource.
            IJob current = Current;
            if (current == null)
            {
                // These flags are set even on buttons that the constructor left hidden. They only
                // take effect on the visible ones.
                bindingNavigatorPrintItemPlan.Enabled = false;
                bindingNavigatorViewItemCheck.Enabled = false;
                bindingNavigatorPrintItemCheck.Enabled = false;
                bindingNavigatorAddNewItem.Enabled = false;
                bindingNavigatorExportItem.Enabled = false;
                bindingNavigatorDeleteItem.Enabled = false;
            }
            else
            {
                // These three stay enabled for a selected job of any status.
                bindingNavigatorViewItemCheck.Enabled = true;
                bindingNavigatorPrintItemCheck.Enabled = true;
                bindingNavigatorAddNewItem.Enabled = true;
                // Only an exact Production status enables plan printing and export. Every other
                // status, History included, enables delete instead.
                if (current.Status == JobStatus.Production)
                {
                    // Worked example: selecting a Production job enables print plan and export and
                    // disables delete. Selecting a History job does the reverse.
                    bindingNavigatorPrintItemPlan.Enabled = true;
                    bindingNavigatorExportItem.Enabled = true;
                    bindingNavigatorDeleteItem.Enabled = false;
                }
                else
                {
                    // A job whose Status is Production | History also lands here, because the
                    // comparison above is for exact equality.
                    bindingNavigatorPrintItemPlan.Enabled = false;
                    bindingNavigatorExportItem.Enabled = false;
                    bindingNavigatorDeleteItem.Enabled = true;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// components owns bsJobs and bnJobs, so disposing it releases them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The event is removed only on an explicit Dispose call, not when a finalizer runs.
            if (disposing)
            {
                // A new delegate for the same method on this instance compares equal to the one
                // added in the constructor, so this removes that subscription. Without it, the
                // manager's event would keep referencing this control and reloading it after
                // disposal.
                EventsProxy.Manager.DLKDriverInvoked -= new EventHandler(OnDLKDriverInvoked);
            }
            // The container is only disposed when called from Dispose. In a finalizer pass, the
            // managed objects it holds are not touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class disposes the child controls, including tscMain and the grid.
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Every optional button starts invisible here. The constructor shows the ones that fit the
        /// management type and job source.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
            System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewJobControl));
            System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.dgvJobs = new System.Windows.Forms.DataGridView();
            this.bsJobs = new System.Windows.Forms.BindingSource(this.components);
            this.bnJobs = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorPrintItemPlan = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorViewItemCheck = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorPrintItemCheck = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiHistoryCheckReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiJobHistoryCheckReport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiJobItemHistoryCheckReport = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingNavigatorSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorExportItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorRefreshItem = new System.Windows.Forms.ToolStripButton();
            this.dgvtbcCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcCustomer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcSite = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.TopToolStripPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bnJobs)).BeginInit();
            this.bnJobs.SuspendLayout();
            this.SuspendLayout();
            // 
            // bindingNavigatorCountItem
            // 
            bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            bindingNavigatorCountItem.Size = new System.Drawing.Size(29, 22);
            bindingNavigatorCountItem.Text = "/ {0}";
            bindingNavigatorCountItem.ToolTipText = "BNLBLCOUNTITEM";
            // 
            // bindingNavigatorPositionItem
            // 
            bindingNavigatorPositionItem.AccessibleName = "Posizione";
            bindingNavigatorPositionItem.AutoSize = false;
            bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            bindingNavigatorPositionItem.Size = new System.Drawing.Size(50, 21);
            bindingNavigatorPositionItem.Text = "0";
            bindingNavigatorPositionItem.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            bindingNavigatorPositionItem.ToolTipText = "BNTBXPOSITIONITEM";
            // 
            // bindingNavigatorSeparator
            // 
            bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            bindingNavigatorSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // bindingNavigatorSeparator1
            // 
            bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            bindingNavigatorSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // bindingNavigatorSeparator2
            // 
            bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            bindingNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // bindingNavigatorMoveFirstItem
            // 
            bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveFirstItem.Image")));
            bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveFirstItem.Text = "BNBTNMOVEFIRSTITEM";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMovePreviousItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMovePreviousItem.Image")));
            bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            bindingNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMovePreviousItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMovePreviousItem.Text = "BNBTNMOVEPREVIOUSITEM";
            // 
            // bindingNavigatorMoveNextItem
            // 
            bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveNextItem.Image")));
            bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveNextItem.Text = "BNBTNMOVENEXTITEM";
            // 
            // bindingNavigatorMoveLastItem
            // 
            bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveLastItem.Image")));
            bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            bindingNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveLastItem.Text = "BNBTNMOVELASTITEM";
            // 
            // tscMain
            // 
            this.tscMain.BottomToolStripPanelVisible = false;
            // 
            // tscMain.ContentPanel
            // 
            this.tscMain.ContentPanel.Controls.Add(this.dgvJobs);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(500, 275);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.LeftToolStripPanelVisible = false;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.RightToolStripPanelVisible = false;
            this.tscMain.Size = new System.Drawing.Size(500, 300);
            this.tscMain.TabIndex = 0;
            // 
            // tscMain.TopToolStripPanel
            // 
            this.tscMain.TopToolStripPanel.Controls.Add(this.bnJobs);
            // 
            // dgvJobs
            // 
            this.dgvJobs.AllowUserToAddRows = false;
            this.dgvJobs.AllowUserToDeleteRows = false;
            this.dgvJobs.AutoGenerateColumns = false;
            this.dgvJobs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvJobs.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvJobs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvtbcCode,
            this.dgvtbcName,
            this.dgvtbcDescription,
            this.dgvtbcCustomer,
            this.dgvtbcSite,
            this.dgvtbcStatus});
            this.dgvJobs.DataSource = this.bsJobs;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvJobs.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvJobs.Location = new System.Drawing.Point(0, 0);
            this.dgvJobs.MultiSelect = false;
            this.dgvJobs.Name = "dgvJobs";
            this.dgvJobs.ReadOnly = true;
            this.dgvJobs.RowHeadersVisible = false;
            this.dgvJobs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvJobs.Size = new System.Drawing.Size(500, 275);
            this.dgvJobs.TabIndex = 0;
            this.dgvJobs.SelectionChanged += new System.EventHandler(this.dgvJobs_SelectionChanged);
            // 
            // bsJobs
            // 
            this.bsJobs.DataSource = typeof(DorraLor.FPQuality.DataSources.JobDataSource);
            // 
            // bnJobs
            // 
            this.bnJobs.AddNewItem = null;
            this.bnJobs.BindingSource = this.bsJobs;
            this.bnJobs.CountItem = bindingNavigatorCountItem;
            this.bnJobs.CountItemFormat = "/ {0}";
            this.bnJobs.DeleteItem = null;
            this.bnJobs.Dock = System.Windows.Forms.DockStyle.None;
            this.bnJobs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            bindingNavigatorMoveFirstItem,
            bindingNavigatorMovePreviousItem,
            bindingNavigatorSeparator,
            bindingNavigatorPositionItem,
            bindingNavigatorCountItem,
            bindingNavigatorSeparator1,
            bindingNavigatorMoveNextItem,
            bindingNavigatorMoveLastItem,
            bindingNavigatorSeparator2,
            this.bindingNavigatorPrintItemPlan,
            this.bindingNavigatorViewItemCheck,
            this.bindingNavigatorPrintItemCheck,
            this.bindingNavigatorSeparator3,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorExportItem,
            this.bindingNavigatorDeleteItem,
            this.bindingNavigatorRefreshItem});
            this.bnJobs.Location = new System.Drawing.Point(3, 0);
            this.bnJobs.MoveFirstItem = bindingNavigatorMoveFirstItem;
            this.bnJobs.MoveLastItem = bindingNavigatorMoveLastItem;
            this.bnJobs.MoveNextItem = bindingNavigatorMoveNextItem;
            this.bnJobs.MovePreviousItem = bindingNavigatorMovePreviousItem;
            this.bnJobs.Name = "bnJobs";
            this.bnJobs.PositionItem = bindingNavigatorPositionItem;
            this.bnJobs.Size = new System.Drawing.Size(226, 25);
            this.bnJobs.TabIndex = 0;
            // 
            // bindingNavigatorPrintItemPlan
            // 
            this.bindingNavigatorPrintItemPlan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorPrintItemPlan.Image = global::DorraLor.FPQuality.Properties.Resources.scroll_printer;
            this.bindingNavigatorPrintItemPlan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorPrintItemPlan.Name = "bindingNavigatorPrintItemPlan";
            this.bindingNavigatorPrintItemPlan.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorPrintItemPlan.Text = "BNBTNPRINTITEMPLAN";
            this.bindingNavigatorPrintItemPlan.Visible = false;
            this.bindingNavigatorPrintItemPlan.Click += new System.EventHandler(this.bindingNavigatorPrintItemPlan_Click);
            // 
            // bindingNavigatorViewItemCheck
            // 
            this.bindingNavigatorViewItemCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorViewItemCheck.Image = global::DorraLor.FPQuality.Properties.Resources.clipboard;
            this.bindingNavigatorViewItemCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorViewItemCheck.Name = "bindingNavigatorViewItemCheck";
            this.bindingNavigatorViewItemCheck.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorViewItemCheck.Text = "BNBTNVIEWITEMCHECK";
            this.bindingNavigatorViewItemCheck.Visible = false;
            this.bindingNavigatorViewItemCheck.Click += new System.EventHandler(this.bindingNavigatorViewItemCheck_Click);
            // 
            // bindingNavigatorPrintItemCheck
            // 
            this.bindingNavigatorPrintItemCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorPrintItemCheck.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHistoryCheckReport,
            this.tsmiJobHistoryCheckReport,
            this.tsmiJobItemHistoryCheckReport});
            this.bindingNavigatorPrintItemCheck.Image = global::DorraLor.FPQuality.Properties.Resources.clipboard_printer;
            this.bindingNavigatorPrintItemCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorPrintItemCheck.Name = "bindingNavigatorPrintItemCheck";
            this.bindingNavigatorPrintItemCheck.Size = new System.Drawing.Size(32, 22);
            this.bindingNavigatorPrintItemCheck.Text = "BNBTNPRINTITEMCHECK";
            this.bindingNavigatorPrintItemCheck.Visible = false;
            // 
            // tsmiHistoryCheckReport
            // 
            this.tsmiHistoryCheckReport.Name = "tsmiHistoryCheckReport";
            this.tsmiHistoryCheckReport.Size = new System.Drawing.Size(277, 22);
            this.tsmiHistoryCheckReport.Text = "TSMIHISTORYCHECKREPORT";
            this.tsmiHistoryCheckReport.Click += new System.EventHandler(this.tsmiHistoryCheckReport_Click);
            // 
            // tsmiJobHistoryCheckReport
            // 
            this.tsmiJobHistoryCheckReport.Name = "tsmiJobHistoryCheckReport";
            this.tsmiJobHistoryCheckReport.Size = new System.Drawing.Size(277, 22);
            this.tsmiJobHistoryCheckReport.Text = "TSMIJOBHISTORYCHECKREPORT";
            this.tsmiJobHistoryCheckReport.Click += new System.EventHandler(this.tsmiJobHistoryCheckReport_Click);
            // 
            // tsmiJobItemHistoryCheckReport
            // 
            this.tsmiJobItemHistoryCheckReport.Name = "tsmiJobItemHistoryCheckReport";
            this.tsmiJobItemHistoryCheckReport.Size = new System.Drawing.Size(277, 22);
            this.tsmiJobItemHistoryCheckReport.Text = "TSMIJOBITEMHISTORYCHECKREPORT";
            this.tsmiJobItemHistoryCheckReport.Click += new System.EventHandler(this.tsmiJobItemHistoryCheckReport_Click);
            // 
            // bindingNavigatorSeparator3
            // 
            this.bindingNavigatorSeparator3.Name = "bindingNavigatorSeparator3";
            this.bindingNavigatorSeparator3.Size = new System.Drawing.Size(6, 25);
            this.bindingNavigatorSeparator3.Visible = false;
            // 
            // bindingNavigatorAddNewItem
            // 
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Image = global::DorraLor.FPQuality.Properties.Resources.import_job;
            this.bindingNavigatorAddNewItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            this.bindingNavigatorAddNewItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorAddNewItem.Text = "BNBTNADDNEWITEM";
            this.bindingNavigatorAddNewItem.Visible = false;
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
            // 
            // bindingNavigatorExportItem
            // 
            this.bindingNavigatorExportItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorExportItem.Image = global::DorraLor.FPQuality.Properties.Resources.export_job;
            this.bindingNavigatorExportItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorExportItem.Name = "bindingNavigatorExportItem";
            this.bindingNavigatorExportItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorExportItem.Text = "BNBTNEXPORTITEM";
            this.bindingNavigatorExportItem.Visible = false;
            this.bindingNavigatorExportItem.Click += new System.EventHandler(this.bindingNavigatorExportItem_Click);
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Image = global::DorraLor.FPQuality.Properties.Resources.delete_job;
            this.bindingNavigatorDeleteItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            this.bindingNavigatorDeleteItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorDeleteItem.Text = "BNBTNDELETEITEM";
            this.bindingNavigatorDeleteItem.Visible = false;
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
            // 
            // bindingNavigatorRefreshItem
            // 
            this.bindingNavigatorRefreshItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorRefreshItem.Image = global::DorraLor.FPQuality.Properties.Resources.refresh;
            this.bindingNavigatorRefreshItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bindingNavigatorRefreshItem.Name = "bindingNavigatorRefreshItem";
            this.bindingNavigatorRefreshItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorRefreshItem.Text = "BNBTNREFRESHITEM";
            this.bindingNavigatorRefreshItem.Click += new System.EventHandler(this.bindingNavigatorRefreshItem_Click);
            // 
            // dgvtbcCode
            // 
            this.dgvtbcCode.DataPropertyName = "Code";
            this.dgvtbcCode.HeaderText = "DGVTBCCODE";
            this.dgvtbcCode.Name = "dgvtbcCode";
            this.dgvtbcCode.ReadOnly = true;
            // 
            // dgvtbcName
            // 
            this.dgvtbcName.DataPropertyName = "Name";
            this.dgvtbcName.HeaderText = "DGVTBCNAME";
            this.dgvtbcName.Name = "dgvtbcName";
            this.dgvtbcName.ReadOnly = true;
            // 
            // dgvtbcDescription
            // 
            this.dgvtbcDescription.DataPropertyName = "Description";
            this.dgvtbcDescription.HeaderText = "DGVTBCDESCRIPTION";
            this.dgvtbcDescription.Name = "dgvtbcDescription";
            this.dgvtbcDescription.ReadOnly = true;
            // 
            // dgvtbcCustomer
            // 
            this.dgvtbcCustomer.DataPropertyName = "Customer";
            this.dgvtbcCustomer.HeaderText = "DGVTBCCUSTOMER";
            this.dgvtbcCustomer.Name = "dgvtbcCustomer";
            this.dgvtbcCustomer.ReadOnly = true;
            // 
            // dgvtbcSite
            // 
            this.dgvtbcSite.DataPropertyName = "Site";
            this.dgvtbcSite.HeaderText = "DGVTBCSITE";
            this.dgvtbcSite.Name = "dgvtbcSite";
            this.dgvtbcSite.ReadOnly = true;
            // 
            // dgvtbcStatus
            // 
            this.dgvtbcStatus.DataPropertyName = "StatusDescription";
            this.dgvtbcStatus.HeaderText = "DGVTBCSTATUS";
            this.dgvtbcStatus.Name = "dgvtbcStatus";
            this.dgvtbcStatus.ReadOnly = true;
            this.dgvtbcStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ViewJobControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tscMain);
            this.Name = "ViewJobControl";
            this.Size = new System.Drawing.Size(500, 300);
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.PerformLayout();
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bnJobs)).EndInit();
            this.bnJobs.ResumeLayout(false);
            this.bnJobs.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
