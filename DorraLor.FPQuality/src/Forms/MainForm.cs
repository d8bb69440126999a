/*
 * Builds the main window. InitializeComponent creates a File, Jobs and Quality menu over a
 * TabStrip that fills the area below it. Every menu handler goes through Open: it loads records
 * from one of two DLKitDataSource instances, then passes them, with that source, to a TabStrip
 * opener. Only the job import reads the design-program source; every other command reads the
 * configured quality source. Both sources are created in the constructor and disposed with the
 * form.
 */
using System;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Enumerations;
using FPProVersion = DorraLor.Core.Device.AladdinHardLock.FPProVersion;

namespace DorraLor.FPQuality.Forms
{
    /// <summary>
    /// Main window: a menu opening each screen as a tab of the tab strip. Screens work on the
    /// quality data source configured in DLKIT.INI; the job import lists the jobs of the design
    /// program.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Prefix of this form's translation keys, so the caption key becomes MAINFORM_CAPTION. The
        /// same prefix is handed to the menu strip translation.
        /// </summary>
        private const string ControlLabelPrefix = "MAINFORM_";

        /// <summary>
        /// Hardware key version received from Program, forwarded to every GetJobs and
        /// OpenJobManagement call.
        /// </summary>
        private readonly FPProVersion _version;
        private readonly DLKitDataSource _dataSource = null;
        private readonly DLKitDataSource _fpProDataSource = null;

        /// <summary>
        /// Designer container, disposed together with the data sources in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip msMain;
        private TabStrip tsMain;
        /// <summary>
        /// These two items are kept as fields, unlike the other menu items, because the constructor
        /// sets their visibility.
        /// </summary>
        private ToolStripMenuItem tsmiNonconformity;
        private ToolStripMenuItem tsmiNonconformitySolution;

        public MainForm(FPProVersion version)
        {
            // Must run first: the lines below touch tsmiNonconformity, tsmiNonconformitySolution
            // and msMain, which are null until it has built them.
            InitializeComponent();

            _version = version;
            // Both data sources come from DLKIT.INI: the configured quality manager, and the
            // design-program manager for the job import.
            _dataSource = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), version);
            _fpProDataSource = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.FPPRO), version);

            // Nonconformities and their solutions belong to full quality management only.
            tsmiNonconformity.Visible = tsmiNonconformitySolution.Visible = Program.UseFullQualityManagement;

            // Translation runs after InitializeComponent, so it can replace the placeholder texts
            // such as TSMIFILE that the designer put on the menu items.
            Text = Translator.Run(ControlLabelPrefix + "CAPTION");
            Translator.Run(ControlLabelPrefix, msMain);
        }

        /// <summary>
        /// Runs one menu command; an error is shown and leaves the window as it was.
        /// </summary>
        private void Open(Action open)
        {
            // The exception is caught here, so a failing command never reaches Program's
            // thread-exception handler, which would end the application. The cursor goes back to
            // default in finally, whether the command succeeds or throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                open();
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tsmiImportJob_Click(object sender, EventArgs e)
        {
            // Loads every job from the design-program source and opens it in Import mode with that
            // same source, so the import tab works on design-program data.
            Open(() => tsMain.OpenJobManagement(_fpProDataSource, JobManagementType.Import, _fpProDataSource.GetJobs(JobStatus.All, _version), JobStatus.All, _version));
        }

        private void tsmiJobAll_Click(object sender, EventArgs e)
        {
            // The three list commands differ only in the JobStatus filter, which goes both to
            // GetJobs and to the opener. For example, the production command loads and labels
            // JobStatus.Production jobs.
            Open(() => tsMain.OpenJobManagement(_dataSource, JobManagementType.List, _dataSource.GetJobs(JobStatus.All, _version), JobStatus.All, _version));
        }

        private void tsmiJobProduction_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenJobManagement(_dataSource, JobManagementType.List, _dataSource.GetJobs(JobStatus.Production, _version), JobStatus.Production, _version));
        }

        private void tsmiJobHistory_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenJobManagement(_dataSource, JobManagementType.List, _dataSource.GetJobs(JobStatus.History, _version), JobStatus.History, _version));
        }

        private void tsmiAccount_Click(object sender, EventArgs e)
        {
            // Each quality command loads its whole record set before the tab opens. A slow query
            // therefore runs under Open's wait cursor, and a failing one ends in Open's message
            // box with no tab opened.
            Open(() => tsMain.OpenViewAccount(_dataSource, _dataSource.GetJobQualityAccount()));
        }

        private void tsmiCheck_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewCheck(_dataSource, _dataSource.GetJobQualityCheck()));
        }

        private void tsmiFeature_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewFeature(_dataSource, _dataSource.GetJobQualityFeature()));
        }

        private void tsmiReference_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewReference(_dataSource, _dataSource.GetJobQualityDocument()));
        }

        private void tsmiAcceptance_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewAcceptance(_dataSource, _dataSource.GetJobQualityAcceptance()));
        }

        private void tsmiSampling_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewSampling(_dataSource, _dataSource.GetJobQualitySampling()));
        }

        private void tsmiUtensil_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewUtensil(_dataSource, _dataSource.GetJobQualityUtensil()));
        }

        private void tsmiPhase_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewPhase(_dataSource, _dataSource.GetJobQualityPhase()));
        }

        private void tsmiPlan_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewPlan(_dataSource, _dataSource.GetJobQualityPlan()));
        }

        private void tsmiNonconformity_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewNonconformity(_dataSource, _dataSource.GetJobQualityNonconformity()));
        }

        private void tsmiNonconformitySolution_Click(object sender, EventArgs e)
        {
            Open(() => tsMain.OpenViewNonconformitySolution(_dataSource, _dataSource.GetJobQualityNonconformitySolution()));
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            // Closing the form passed to Application.Run ends the message loop, and Main then
            // returns.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only on the disposing path. The finalizer path goes
            // straight to the base call.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // The data sources live as long as the window.
                if (_dataSource != null)
                    _dataSource.Dispose();
                if (_fpProDataSource != null)
                    _fpProDataSource.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// The text is a translation key that the constructor replaces. A null click leaves the
        /// item without a handler, as for the three top-level menus.
        /// </summary>
        private ToolStripMenuItem MenuItem(string name, string text, System.Drawing.Image image, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, click);
            item.Name = name;
            return item;
        }

        /// <summary>
        /// tsMain is added before msMain. Docking is laid out from the last-added control first, so
        /// the menu strip, docked at the top by default, takes its row and the Fill-docked tab
        /// strip gets the space left below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msMain = new MenuStrip();
            this.tsMain = new TabStrip();
            ToolStripMenuItem tsmiFile = MenuItem("tsmiFile", "TSMIFILE", null, null);
            ToolStripMenuItem tsmiJobs = MenuItem("tsmiJobs", "TSMIJOBS", null, null);
            ToolStripMenuItem tsmiQuality = MenuItem("tsmiQuality", "TSMIQUALITY", null, null);
            this.tsmiNonconformity = MenuItem("tsmiNonconformity", "TSMINONCONFORMITY", Properties.Resources.clipboard_error, tsmiNonconformity_Click);
            this.tsmiNonconformitySolution = MenuItem("tsmiNonconformitySolution", "TSMINONCONFORMITYSOLUTION", Properties.Resources.clipboard_check, tsmiNonconformitySolution_Click);
            this.msMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsmiFile
            // 
            tsmiFile.DropDownItems.Add(MenuItem("tsmiExit", "TSMIEXIT", null, tsmiExit_Click));
            // 
            // tsmiJobs
            // 
            tsmiJobs.DropDownItems.AddRange(new ToolStripItem[] {
            MenuItem("tsmiImportJob", "TSMIIMPORTJOB", Properties.Resources.import_job, tsmiImportJob_Click),
            new ToolStripSeparator(),
            MenuItem("tsmiJobAll", "TSMIJOBALL", Properties.Resources.job, tsmiJobAll_Click),
            MenuItem("tsmiJobProduction", "TSMIJOBPRODUCTION", Properties.Resources.job, tsmiJobProduction_Click),
            MenuItem("tsmiJobHistory", "TSMIJOBHISTORY", Properties.Resources.job, tsmiJobHistory_Click)});
            // 
            // tsmiQuality
            // 
            tsmiQuality.DropDownItems.AddRange(new ToolStripItem[] {
            MenuItem("tsmiAccount", "TSMIACCOUNT", Properties.Resources.users, tsmiAccount_Click),
            new ToolStripSeparator(),
            MenuItem("tsmiPlan", "TSMIPLAN", Properties.Resources.scroll, tsmiPlan_Click),
            MenuItem("tsmiPhase", "TSMIPHASE", Properties.Resources.phase, tsmiPhase_Click),
            MenuItem("tsmiCheck", "TSMICHECK", Properties.Resources.clipboard, tsmiCheck_Click),
            new ToolStripSeparator(),
            MenuItem("tsmiFeature", "TSMIFEATURE", Properties.Resources.clipboard_feature, tsmiFeature_Click),
            MenuItem("tsmiReference", "TSMIREFERENCE", Properties.Resources.clipboard_reference, tsmiReference_Click),
            MenuItem("tsmiAcceptance", "TSMIACCEPTANCE", Properties.Resources.clipboard_acceptance, tsmiAcceptance_Click),
            MenuItem("tsmiSampling", "TSMISAMPLING", Properties.Resources.clipboard_sampling, tsmiSampling_Click),
            MenuItem("tsmiUtensil", "TSMIUTENSIL", Properties.Resources.wrench, tsmiUtensil_Click),
            new ToolStripSeparator(),
            this.tsmiNonconformity,
            this.tsmiNonconformitySolution});
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new ToolStripItem[] { tsmiFile, tsmiJobs, tsmiQuality });
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(900, 24);
            this.msMain.TabIndex = 0;
            // 
            // tsMain
            // 
            this.tsMain.Dock = DockStyle.Fill;
            this.tsMain.Location = new System.Drawing.Point(0, 24);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(900, 576);
            this.tsMain.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
