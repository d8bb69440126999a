/*
 * Shows a job's quality-check history in a tab as a grouped list: one group per check set, walked
 * phase by phase, with five toolbar toggles that hide checks by status. The constructor loads the
 * set history from the job, sorts it once, sizes the columns and fills the list. Every toggle
 * click rebuilds the whole list from that same collection. Each row's Tag holds the check, which
 * Selection and Current read back when exactly one row is selected. The info button and a
 * double-click open a property dialog picked by whether the check has item info and whether the
 * job is still in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Core = DorraLor.Core;
using DLKit = DorraLor.DLKData;
using FPQForm = DorraLor.FPQuality.Forms;
using FPQDataSource = DorraLor.FPQuality.DataSources;
using FPQComponents = DorraLor.FPQuality.Components;
using DLKData = DorraLor.DLKData;

namespace DorraLor.FPQuality.Controls.Check
{
    public partial class ViewHistoryCheckControl : TabStripControl
    {
        private const string ControlLabelPrefix = "TSIVIEWHISTORYCHECK_";

        #region Variables
        private readonly DLKit.IJob _job = null;
        private readonly FPQDataSource.JobQualityHistoryCheckSetDataSourceCollection _setCollection = null;
        #endregion

        #region Properties

        public string Caption
        {
            get
            {
                try
                {
                    // Any exception, whether from the translation or from a null _job, gives an
                    // empty caption instead of reaching the tab strip.
                    return Translator.Run(ControlLabelPrefix + "CAPTION", new Translator.Argument("JOB", _job.Name));
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public DLKData.IJob Job
        {
            get { return _job; }
        }

        private FPQDataSource.JobQualityHistoryCheckDataSource Selection
        {
            get
            {
                // The list is single-select, so a count of 1 means a row is selected. The result
                // is null when nothing is selected or when the tag is not a
                // JobQualityHistoryCheckDataSource.
                if (lvChecks.SelectedItems.Count == 1)
                    return lvChecks.SelectedItems[0].Tag as FPQDataSource.JobQualityHistoryCheckDataSource;
                else
                    return null;
            }
        }

        /// <summary>
        /// Unlike Selection, this returns the underlying exec record rather than the data source.
        /// It only decides whether the info button is enabled.
        /// </summary>
        private DLKit.IJobQualityHistoryCheckExec Current
        {
            get
            {
                if (lvChecks.SelectedItems.Count == 1)
                {
                    FPQDataSource.JobQualityHistoryCheckDataSource s = lvChecks.SelectedItems[0].Tag
                        as FPQDataSource.JobQualityHistoryCheckDataSource;
                    if (s != null)
                        return s.Source;
                }

                return null;
            }
        }
        #endregion

        #region Builder

        public ViewHistoryCheckControl(FPQComponents.TabStrip container, DLKData.DLKitDataSource dataSource, DLKData.IJob job)
            : base(container, dataSource)
        {
            // Must run first, because the translation and column sizing below use the controls the
            // designer creates.
            InitializeComponent();

            Dock = DockStyle.Fill;

            //Translate of labels
            Translator.Run(ControlLabelPrefix, this, true);
            Translator.Run(ControlLabelPrefix, tsMain);
            Translator.Run(ControlLabelPrefix, lvChecks);

            _job = job;
            // A null job throws here. The collection is sorted once, and later rebuilds reuse that
            // order without sorting again.
            _setCollection = new FPQDataSource.JobQualityHistoryCheckSetDataSourceCollection(job.GetQualitySetHistory());
            _setCollection.Sort();

            // Widths are fractions of the list width at this moment and are not recomputed on
            // resize. At the designer's 580 px they come to 174, 87, 87, 87, 87 and 58, which add
            // up to exactly 580. Indexes 4 and 5 are phase and user because the designer adds the
            // columns in that order.
            double totalWidth = lvChecks.Width;
            lvChecks.Columns[0].Width = (int)(totalWidth * 0.30);//check name
            lvChecks.Columns[1].Width = (int)(totalWidth * 0.15);//sampling
            lvChecks.Columns[2].Width = (int)(totalWidth * 0.15);//status
            lvChecks.Columns[3].Width = (int)(totalWidth * 0.15);//date
            lvChecks.Columns[4].Width = (int)(totalWidth * 0.15);//phase
            lvChecks.Columns[5].Width = (int)(totalWidth * 0.10);//user

            // Every toggle starts checked, so this first fill shows checks of all statuses.
            FillListView();

            // All five toggles share one handler. With CheckOnClick the button flips Checked
            // before raising Click, so the rebuild sees the new state.
            tsbShowCompliant.Click += new EventHandler(OnFilterCheck);
            tsbShowNotCompliant.Click += new EventHandler(OnFilterCheck);
            tsbShowNotCompliantSolved.Click += new EventHandler(OnFilterCheck);
            tsbShowNotVerified.Click += new EventHandler(OnFilterCheck);
            tsbShowNotExecuted.Click += new EventHandler(OnFilterCheck);
        }

        #endregion

        #region Methods

        private void FillListView()
        {
            // BeginUpdate pairs with the EndUpdate in finally, so redrawing resumes even when the
            // rebuild throws.
            lvChecks.BeginUpdate();
            try
            {
                // Groups are cleared along with items, otherwise each rebuild would stack
                // duplicate headers.
                lvChecks.Items.Clear();
                lvChecks.Groups.Clear();
                string[] phases = _setCollection.Phases;
                foreach (var phase in phases)
                {
                    foreach (var checkSet in _setCollection.FilterByPhase(phase))
                    {
                        //Add group
                        ListViewGroup checkSetGroup = new ListViewGroup(checkSet.Description, HorizontalAlignment.Left);
                        // Mono's ListViewItemCollection(owner) keeps its own list: the items go to lvChecks.Items.
                        List<ListViewItem> items = new List<ListViewItem>();
                        // Each argument is the negation of its toggle, so it is true when that
                        // status should be hidden. The order is compliant, not compliant, solved,
                        // not verified, not executed.
                        foreach (var exec in checkSet.FilterCheckByStatus(!tsbShowCompliant.Checked, !tsbShowNotCompliant.Checked,
                            !tsbShowNotCompliantSolved.Checked, !tsbShowNotVerified.Checked, !tsbShowNotExecuted.Checked))
                        {
                            // The item points at its group before the group joins lvChecks.Groups.
                            // Sets with no visible checks never add their group, so they show no
                            // empty header.
                            ListViewItem lvItem = new ListViewItem(exec.Name, checkSetGroup);
                            lvItem.Tag = exec;
                            // Sub-item order must follow the column order: sampling, status, date,
                            // phase, user.
                            lvItem.SubItems.AddRange(new string[] { exec.Sampling, exec.StatusDescription,
                                exec.VerificationDateDescription, exec.Phase, exec.Account });
                            items.Add(lvChecks.Items.Add(lvItem));
                        }

                        //Add group with items only
                        if (items.Count > 0)
                            lvChecks.Groups.Add(checkSetGroup);
                    }
                }

            }
            catch
            {
                // Emptying the list avoids leaving a half-built view; the exception still reaches
                // the caller, the constructor or a toggle click.
                lvChecks.Items.Clear();
                throw;
            }
            finally
            {
                lvChecks.EndUpdate();
            }
        }
        #endregion

        #region Event handler

        private void OnFilterCheck(object sender, EventArgs e)
        {
            FillListView();
        }

        /// <summary>
        /// Does nothing unless a single row with a non-null Job is selected. With item info, a Wip
        /// job opens the production form and any other status opens the history form. Without item
        /// info it opens the job check form. Errors appear in a message box and do not propagate.
        /// </summary>
        private void tsbInfo_Click(object sender, EventArgs e)
        {
            try
            {
                FPQDataSource.JobQualityHistoryCheckDataSource sel = Selection;
                if (sel != null && sel.Job != null)
                {
                    Form f = null;
                    string root = DataSource.QualityRoot;

                    if (sel.JobItemInfo != null)
                    {
                        if (sel.Job.Status == DLKData.JobStatus.Wip)
                            f = new FPQForm.Check.JobItemInfoProductionCheckPropertyForm(sel, root);
                        else
                            f = new FPQForm.Check.JobItemInfoHistoryCheckPropertyForm(sel, root);
                    }
                    else
                        f = new FPQForm.Check.JobCheckPropertyForm(sel, root);
                    // A form shown with ShowDialog is hidden, not disposed, on close, so using
                    // releases it afterwards.
                    using (f)
                        f.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Core.Forms.FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
            }
        }

        private void lvChecks_DoubleClick(object sender, EventArgs e)
        {
            // This bypasses tsbInfo.Enabled and relies on the Selection check inside the handler.
            tsbInfo_Click(sender, e);
        }

        private void lvChecks_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsbInfo.Enabled = (Current != null);
        }
        #endregion
    }
}
