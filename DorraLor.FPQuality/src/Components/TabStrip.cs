/*
 * Opens the program's quality screens (accounts, checks, features, references, acceptances,
 * samplings, utensils, phases, plans, nonconformities, jobs and reports) as tabs on one strip, and
 * finds those tabs again by type or by the control they show. Each open-view method for a whole
 * collection keeps at most one tab of its type: it looks the type up with FindFirstTab, reselects
 * the tab if found, and builds a new control only if none exists. Open-edit methods never search,
 * so every call adds a fresh tab. Per-record views (checks by phase, history checks, reports, job
 * plans) scan all tabs of their type with FindAllTab and match on a property of the shown control.
 * Every screen control is built with this strip as its first argument, and tabs removed from the
 * strip are disposed in OnControlRemoved.
 */
#region " Using... "

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using DorraLor.DLKData;
using DorraLor.Core.Device.AladdinHardLock;
using DorraLor.FPQuality.Collections;
using DorraLor.FPQuality.Enumerations;

#endregion

namespace DorraLor.FPQuality.Components
{
    /// <summary>
    /// Only strip items that are TabStripItem instances take part in the lookups below; any other
    /// FATabStripItem is skipped by the as-cast in each loop.
    /// </summary>
    public class TabStrip : FarsiLibrary.Win.FATabStrip
    {
		#region " Span... "

		/// <summary>
		/// Container created by InitializeComponent and released in Dispose; nothing is added to it
		/// here.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

        public TabStrip()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Collects every TabStripItem whose Type equals the given type, in strip order; returns an
        /// empty collection, never null, when nothing matches.
        /// </summary>
        public TabStripItemCollection FindTabs(TabStripItemType type)
        {
            TabStripItemCollection tabItems = new TabStripItemCollection();

            foreach (FarsiLibrary.Win.FATabStripItem tabItem in this.Items)
            {
                // The as-cast gives null for items of the base strip type, and the null test below
                // skips them instead of throwing.
                TabStripItem item = tabItem as TabStripItem;

                if (item == null || item.Type != type)
                    continue;

                tabItems.Add(item);
            }

            return tabItems;
        }

        /// <summary>
        /// Returns the first matching tab in strip order, or null when there is none; the open-view
        /// methods use that null to decide whether to build a new screen.
        /// </summary>
        public TabStripItem FindFirstTab(TabStripItemType type)
        {
            foreach (FarsiLibrary.Win.FATabStripItem tabItem in this.Items)
            {
                TabStripItem item = tabItem as TabStripItem;

                if (item == null || item.Type != type)
                    continue;

                return item;
            }

            return null;
        }

        /// <summary>
        /// Matches by reference on DisplayControl, so only the exact control instance counts;
        /// returns null when no tab shows it.
        /// </summary>
        public TabStripItem FindTab(Control control)
        {
            foreach (FarsiLibrary.Win.FATabStripItem tabItem in this.Items)
            {
                TabStripItem item = tabItem as TabStripItem;

                if (item == null || item.DisplayControl != control)
                    continue;

                return item;
            }

            return null;
        }

        /// <summary>
        /// Same filter as FindTabs but returns a plain array, which the per-record open methods
        /// index through.
        /// </summary>
        public TabStripItem[] FindAllTab(TabStripItemType type)
        {
            List<TabStripItem> tabItems = new List<TabStripItem>();

            foreach (FarsiLibrary.Win.FATabStripItem tabItem in this.Items)
            {
                TabStripItem item = tabItem as TabStripItem;

                if (item == null || item.Type != type)
                    continue;

                tabItems.Add(item);
            }

            return tabItems.ToArray();
        }

        /// <summary>
        /// Removes only the first tab that shows the given control; if none shows it, the call does
        /// nothing.
        /// </summary>
        public void CloseTab(Control control)
        {
            foreach (FarsiLibrary.Win.FATabStripItem tabItem in this.Items)
            {
                TabStripItem item = tabItem as TabStripItem;

                if (item == null || item.DisplayControl != control)
                    continue;

                // Returning straight after RemoveTab stops the foreach from going on over an Items
                // collection that has just changed.
                this.RemoveTab(tabItem);
                return;
            }
        }

        /// <summary>
        /// A tab taken off the strip, by its close button or by CloseTab, is disposed with its
        /// screen, so the screen's handlers leave the shared event manager.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // The base handler runs first, then the removed control is disposed only if it is a
            // TabStripItem; other controls taken off the strip are left alone.
            base.OnControlRemoved(e);
            if (e.Control is TabStripItem)
                e.Control.Dispose();
        }

        #region " Account methods... "

        /// <summary>
        /// At most one account list tab is kept: the collection argument is used only when the tab
        /// is first created, so a later call with a different collection just reselects the
        /// existing tab.
        /// </summary>
        public void OpenViewAccount(DLKitDataSource dataSource, JobQualityProductionAccountCollection accountCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewAccount);

            if (item == null)
            {
                Controls.Account.ViewAccountControl viewAccountControl = new Controls.Account.ViewAccountControl(this, dataSource, accountCollection);

                item = new TabStripItem(viewAccountControl.Caption, TabStripItemType.ViewAccount, viewAccountControl);
                item.Image = Properties.Resources.users;

                this.AddTab(item);
                item.Focus();
            }

            // Selects the tab in both cases, whether it was found or just added.
            this.SelectedItem = item;
        }

        /// <summary>
        /// No lookup is done, so opening the same account twice gives two tabs; isNewAccount is
        /// passed through to the edit control unchanged.
        /// </summary>
        public void OpenEditAccount(DLKitDataSource dataSource, IJobQualityProductionAccount account, bool isNewAccount)
        {
            Controls.Account.EditAccountControl editAccountControl = new Controls.Account.EditAccountControl(this, dataSource, account, isNewAccount);
            TabStripItem item = new TabStripItem(editAccountControl.Caption, TabStripItemType.EditAccount, editAccountControl);
            item.Image = Properties.Resources.users;

            this.AddTab(item);
            editAccountControl.Focus();

            this.SelectedItem = item;
        }

        /// <summary>
        /// Shorthand that treats the account as new by passing true for isNewAccount.
        /// </summary>
        public void OpenEditAccount(DLKitDataSource dataSource, IJobQualityProductionAccount account)
        {
            this.OpenEditAccount(dataSource, account, true);
        }

        #endregion

        #region " Check methods... "

        /// <summary>
        /// Same reuse-or-create pattern as OpenViewAccount, wrapped so that any exception while
        /// finding, building or adding the tab is caught here.
        /// </summary>
        public void OpenViewCheck(DLKitDataSource dataSource, JobQualityProductionCheckCollection checkCollection)
        {
            try
            { 
                TabStripItem item = this.FindFirstTab(TabStripItemType.ViewCheck);

                if (item == null)
                {
                    Controls.Check.ViewCheckControl viewCheckControl = new Controls.Check.ViewCheckControl(this, dataSource, checkCollection);

                    item = new TabStripItem(viewCheckControl.Caption, TabStripItemType.ViewCheck, viewCheckControl);
                    item.Image = Properties.Resources.clipboard;

                    this.AddTab(item);
                    viewCheckControl.Focus();
                }

                this.SelectedItem = item;
            }
            catch (Exception ex)
            {
                // Only the stack trace is shown; the method then returns, and the tab may not have
                // been selected.
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Keeps one tab per phase: tabs of type ViewCheckByPhase are searched for a control whose
        /// Phase equals the given phase. For example, opening phase A, then B, then A again gives
        /// two tabs and the third call just reselects the first.
        /// </summary>
        public void OpenViewCheck(DLKitDataSource dataSource, IJobQualityProductionPhase phase)
        {
            TabStripItem item = null;
            Controls.Check.ViewCheckByPhaseControl viewCheckByPhaseControl = null;
            TabStripItem[] tabItemCollection = this.FindAllTab(TabStripItemType.ViewCheckByPhase);

            for(int index = 0; index < tabItemCollection.Length; index++)
            {
                TabStripItem tabItem = tabItemCollection[index];
                Controls.Check.ViewCheckByPhaseControl viewCheckByPhaseControlFound = tabItem.DisplayControl as Controls.Check.ViewCheckByPhaseControl;

                // Equality goes through Phase.Equals, so what counts as the same phase depends on
                // the phase type's Equals.
                if(viewCheckByPhaseControlFound != null && viewCheckByPhaseControlFound.Phase.Equals(phase))
                {
                    item = tabItem;
                    viewCheckByPhaseControl = viewCheckByPhaseControlFound;
                    break;
                }
            }

            // The control and the item are set together in the loop, so a null control here means
            // no matching tab was found.
            if (viewCheckByPhaseControl == null)
            {
                viewCheckByPhaseControl = new Controls.Check.ViewCheckByPhaseControl(this, dataSource, phase);

                item = new TabStripItem(viewCheckByPhaseControl.Caption, TabStripItemType.ViewCheckByPhase, viewCheckByPhaseControl);
                item.Image = Properties.Resources.clipboard;

                this.AddTab(item);
                viewCheckByPhaseControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Each call adds a new edit tab for the check, with no search for an existing one.
        /// </summary>
        public void OpenEditCheck(DLKitDataSource dataSource, IJobQualityProductionCheck check)
        {
            Controls.Check.EditCheckControl editCheckControl = new Controls.Check.EditCheckControl(this, dataSource, check);
            TabStripItem item = new TabStripItem(editCheckControl.Caption, TabStripItemType.EditCheck, editCheckControl);
            item.Image = Properties.Resources.clipboard;

            this.AddTab(item);
            editCheckControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Feature methods... "

        /// <summary>
        /// Same reuse-or-create pattern as OpenViewAccount; the feature collection is read only
        /// when the tab is first built.
        /// </summary>
        public void OpenViewFeature(DLKitDataSource dataSource, JobQualityProductionFeatureCollection featureCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewFeature);

            if (item == null)
            {
                Controls.Feature.ViewFeatureControl viewFeatureControl = new Controls.Feature.ViewFeatureControl(this, dataSource, featureCollection);

                item = new TabStripItem(viewFeatureControl.Caption, TabStripItemType.ViewFeature, viewFeatureControl);
                item.Image = Properties.Resources.clipboard_feature;

                this.AddTab(item);
                viewFeatureControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new tab; the edit control gets the strip, data source and feature.
        /// </summary>
        public void OpenEditFeature(DLKitDataSource dataSource, IJobQualityProductionFeature feature)
        {
            Controls.Feature.EditFeatureControl editFeatureControl = new Controls.Feature.EditFeatureControl(this, dataSource, feature);
            TabStripItem item = new TabStripItem(editFeatureControl.Caption, TabStripItemType.EditFeature, editFeatureControl);
            item.Image = Properties.Resources.clipboard_feature;

            this.AddTab(item);
            editFeatureControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Reference methods... "

        /// <summary>
        /// Single reference list tab: reselected if open, otherwise built from the given document
        /// collection.
        /// </summary>
        public void OpenViewReference(DLKitDataSource dataSource, JobQualityProductionDocumentCollection referenceCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewReference);

            if (item == null)
            {
                Controls.Reference.ViewDocumentControl viewDocumentControl = new Controls.Reference.ViewDocumentControl(this, dataSource, referenceCollection);

                item = new TabStripItem(viewDocumentControl.Caption, TabStripItemType.ViewReference, viewDocumentControl);
                item.Image = Properties.Resources.clipboard_reference;

                this.AddTab(item);
                viewDocumentControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new tab for the document, even if one is already being edited.
        /// </summary>
        public void OpenEditReference(DLKitDataSource dataSource, IJobQualityProductionDocument document)
        {
            Controls.Reference.EditDocumentControl editDocumentControl = new Controls.Reference.EditDocumentControl(this, dataSource, document);
            TabStripItem item = new TabStripItem(editDocumentControl.Caption, TabStripItemType.EditReference, editDocumentControl);
            item.Image = Properties.Resources.clipboard_reference;

            this.AddTab(item);
            editDocumentControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Acceptance methods... "

        /// <summary>
        /// Single acceptance list tab; the acceptance collection matters only on the first open.
        /// </summary>
        public void OpenViewAcceptance(DLKitDataSource dataSource, JobQualityProductionAcceptanceCollection acceptanceCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewAcceptance);

            if (item == null)
            {
                Controls.Acceptance.ViewAcceptanceControl viewAcceptanceControl = new Controls.Acceptance.ViewAcceptanceControl(this, dataSource, acceptanceCollection);

                item = new TabStripItem(viewAcceptanceControl.Caption, TabStripItemType.ViewAcceptance, viewAcceptanceControl);
                item.Image = Properties.Resources.clipboard_acceptance;

                this.AddTab(item);
                viewAcceptanceControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new edit tab for the acceptance.
        /// </summary>
        public void OpenEditAcceptance(DLKitDataSource dataSource, IJobQualityProductionAcceptance acceptance)
        {
            Controls.Acceptance.EditAcceptanceControl editAcceptanceControl = new Controls.Acceptance.EditAcceptanceControl(this, dataSource, acceptance);
            TabStripItem item = new TabStripItem(editAcceptanceControl.Caption, TabStripItemType.EditAcceptance, editAcceptanceControl);
            item.Image = Properties.Resources.clipboard_acceptance;

            this.AddTab(item);
            editAcceptanceControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Sampling methods... "

        /// <summary>
        /// Single sampling list tab, reused on later calls regardless of the collection passed.
        /// </summary>
        public void OpenViewSampling(DLKitDataSource dataSource, JobQualityProductionSamplingCollection samplingCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewSampling);

            if (item == null)
            {
                Controls.Sampling.ViewSamplingControl viewSamplingControl = new Controls.Sampling.ViewSamplingControl(this, dataSource, samplingCollection);

                item = new TabStripItem(viewSamplingControl.Caption, TabStripItemType.ViewSampling, viewSamplingControl);
                item.Image = Properties.Resources.clipboard_sampling;

                this.AddTab(item);
                viewSamplingControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new edit tab for the sampling.
        /// </summary>
        public void OpenEditSampling(DLKitDataSource dataSource, IJobQualityProductionSampling sampling)
        {
            Controls.Sampling.EditSamplingControl editSamplingControl = new Controls.Sampling.EditSamplingControl(this, dataSource, sampling);
            TabStripItem item = new TabStripItem(editSamplingControl.Caption, TabStripItemType.EditSampling, editSamplingControl);
            item.Image = Properties.Resources.clipboard_sampling;

            this.AddTab(item);
            editSamplingControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Utensil methods... "

        /// <summary>
        /// Single utensil list tab; the utensil collection is read only when the tab is created.
        /// </summary>
        public void OpenViewUtensil(DLKitDataSource dataSource, JobQualityProductionUtensilCollection utensilCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewUtensil);

            if (item == null)
            {
                Controls.Utensil.ViewUtensilControl viewUtensilControl = new Controls.Utensil.ViewUtensilControl(this, dataSource, utensilCollection);

                item = new TabStripItem(viewUtensilControl.Caption, TabStripItemType.ViewUtensil, viewUtensilControl);
                item.Image = Properties.Resources.wrench;

                this.AddTab(item);
                viewUtensilControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new edit tab for the utensil.
        /// </summary>
        public void OpenEditUtensil(DLKitDataSource dataSource, IJobQualityProductionUtensil utensil)
        {
            Controls.Utensil.EditUtensilControl editUtensilControl = new Controls.Utensil.EditUtensilControl(this, dataSource, utensil);
            TabStripItem item = new TabStripItem(editUtensilControl.Caption, TabStripItemType.EditUtensil, editUtensilControl);
            item.Image = Properties.Resources.wrench;

            this.AddTab(item);
            editUtensilControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Phase methods... "

        /// <summary>
        /// Single phase list tab, reused on later calls regardless of the collection passed.
        /// </summary>
        public void OpenViewPhase(DLKitDataSource dataSource, JobQualityProductionPhaseCollection phaseCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewPhase);

            if (item == null)
            {
                Controls.Phase.ViewPhaseControl viewPhaseControl = new Controls.Phase.ViewPhaseControl(this, dataSource, phaseCollection);

                item = new TabStripItem(viewPhaseControl.Caption, TabStripItemType.ViewPhase, viewPhaseControl);
                item.Image = Properties.Resources.wrench;

                this.AddTab(item);
                viewPhaseControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new tab; isNewPhase is passed to the edit control unchanged.
        /// </summary>
        public void OpenEditPhase(DLKitDataSource dataSource, IJobQualityProductionPhase phase, bool isNewPhase)
        {
            Controls.Phase.EditPhaseControl editPhaseControl = new Controls.Phase.EditPhaseControl(this, dataSource, phase, isNewPhase);
            TabStripItem item = new TabStripItem(editPhaseControl.Caption, TabStripItemType.EditPhase, editPhaseControl);
            item.Image = Properties.Resources.phase;

            this.AddTab(item);
            editPhaseControl.Focus();

            this.SelectedItem = item;
        }

        /// <summary>
        /// Shorthand that treats the phase as new by passing true for isNewPhase.
        /// </summary>
        public void OpenEditPhase(DLKitDataSource dataSource, IJobQualityProductionPhase phase)
        {
            this.OpenEditPhase(dataSource, phase, true);
        }

        #endregion

        #region " Plan methods... "

        /// <summary>
        /// Single plan list tab; the plan collection matters only on the first open.
        /// </summary>
        public void OpenViewPlan(DLKitDataSource dataSource, JobQualityProductionPlanCollection planCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewPlan);

            if (item == null)
            {
                Controls.Plan.ViewPlanControl viewPlanControl = new Controls.Plan.ViewPlanControl(this, dataSource, planCollection);

                item = new TabStripItem(viewPlanControl.Caption, TabStripItemType.ViewPlan, viewPlanControl);
                item.Image = Properties.Resources.scroll;

                this.AddTab(item);
                viewPlanControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new edit tab for the plan.
        /// </summary>
        public void OpenEditPlan(DLKitDataSource dataSource, IJobQualityProductionPlan plan)
        {
            Controls.Plan.EditPlanControl editPlanControl = new Controls.Plan.EditPlanControl(this, dataSource, plan);
            TabStripItem item = new TabStripItem(editPlanControl.Caption, TabStripItemType.EditPlan, editPlanControl);
            item.Image = Properties.Resources.scroll;

            this.AddTab(item);
            editPlanControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Nonconformity methods... "

        /// <summary>
        /// Single nonconformity list tab, built from the given collection only when none is open.
        /// </summary>
        public void OpenViewNonconformity(DLKitDataSource dataSource, JobQualityProductionNonconformityCollection nonconformityCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewNonconformity);

            if (item == null)
            {
                Controls.Conformity.ViewNonconformityControl viewNonconformityControl = new Controls.Conformity.ViewNonconformityControl(this, dataSource, nonconformityCollection);

                item = new TabStripItem(viewNonconformityControl.Caption, TabStripItemType.ViewNonconformity, viewNonconformityControl);
                item.Image = Properties.Resources.clipboard_error;

                this.AddTab(item);
                viewNonconformityControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new tab; isNewNonconformity is passed to the edit control unchanged.
        /// </summary>
        public void OpenEditNonconformity(DLKitDataSource dataSource, IJobQualityProductionNonconformity nonconformity, bool isNewNonconformity)
        {
            Controls.Conformity.EditNonconformityControl editNonconformityControl = new Controls.Conformity.EditNonconformityControl(this, dataSource, nonconformity, isNewNonconformity);
            TabStripItem item = new TabStripItem(editNonconformityControl.Caption, TabStripItemType.EditNonconformity, editNonconformityControl);
            item.Image = Properties.Resources.clipboard_error;

            this.AddTab(item);
            editNonconformityControl.Focus();

            this.SelectedItem = item;
        }

        /// <summary>
        /// Shorthand that treats the nonconformity as new by passing true for isNewNonconformity.
        /// </summary>
        public void OpenEditNonconformity(DLKitDataSource dataSource, IJobQualityProductionNonconformity nonconformity)
        {
            this.OpenEditNonconformity(dataSource, nonconformity, true);
        }

        /// <summary>
        /// Single solution list tab, kept apart from the nonconformity list by its own tab type.
        /// </summary>
        public void OpenViewNonconformitySolution(DLKitDataSource dataSource, JobQualityProductionNonconformitySolutionCollection solutionCollection)
        {
            TabStripItem item = this.FindFirstTab(TabStripItemType.ViewNonconformitySolution);

            if (item == null)
            {
                Controls.Conformity.ViewNonconformitySolutionControl viewNonconformitySolutionControl = new Controls.Conformity.ViewNonconformitySolutionControl(this, dataSource, solutionCollection);

                item = new TabStripItem(viewNonconformitySolutionControl.Caption, TabStripItemType.ViewNonconformitySolution, viewNonconformitySolutionControl);
                item.Image = Properties.Resources.clipboard_check;

                this.AddTab(item);
                viewNonconformitySolutionControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Always adds a new edit tab for the solution.
        /// </summary>
        public void OpenEditNonconformitySolution(DLKitDataSource dataSource, IJobQualityProductionNonconformitySolution solution)
        {
            Controls.Conformity.EditNonconformitySolutionControl editNonconformitySolutionControl = new Controls.Conformity.EditNonconformitySolutionControl(this, dataSource, solution);
            TabStripItem item = new TabStripItem(editNonconformitySolutionControl.Caption, TabStripItemType.EditNonconformitySolution, editNonconformitySolutionControl);
            item.Image = Properties.Resources.clipboard_check;

            this.AddTab(item);
            editNonconformitySolutionControl.Focus();

            this.SelectedItem = item;
        }

        #endregion

        #region " Job methods... "

        /// <summary>
        /// Picks the tab type from managementType and, for lists, from jobSource, then reuses or
        /// creates one tab of that type. For example, List with History maps to ViewJobHistory, and
        /// a second such call reselects that tab without building a control. Import maps to one
        /// ImportJob tab whatever jobSource is.
        /// </summary>
        public void OpenJobManagement(DLKitDataSource dataSource, JobManagementType managementType, IEnumerable<IJob> jobCollection, JobStatus jobSource, FPProVersion fpProVersion)
        {
            TabStripItem item = null;
            // Stays None except in the List branch; the same value is reused when the new tab is
            // created, so the created tab carries exactly the type that was searched for.
            TabStripItemType tabTypeView = TabStripItemType.None;

            switch (managementType)
            {
                case JobManagementType.Import:
                    item = this.FindFirstTab(TabStripItemType.ImportJob);
                    break;

                case JobManagementType.List:
                    switch (jobSource)
                    {
                        case JobStatus.All:
                            tabTypeView = TabStripItemType.ViewJobAll;
                            break;

                        case JobStatus.Production:
                            tabTypeView = TabStripItemType.ViewJobProduction;
                            break;

                        case JobStatus.History:
                            tabTypeView = TabStripItemType.ViewJobHistory;
                            break;

                        // A jobSource other than All, Production or History ends the call with no
                        // tab opened or selected.
                        default:
                            return;
                    }

                    item = this.FindFirstTab(tabTypeView);
                    break;
            }

            if (item == null)
            {
                // The control is built before the tab type is chosen, so its Caption is available
                // for the new item.
                Controls.Jobs.ViewJobControl viewJobControl = new Controls.Jobs.ViewJobControl(this, dataSource, managementType, jobCollection, jobSource, fpProVersion);

                switch(managementType)
                {
                    case JobManagementType.Import:
                        item = new TabStripItem(viewJobControl.Caption, TabStripItemType.ImportJob, viewJobControl);
                        break;

                    case JobManagementType.List:
                        item = new TabStripItem(viewJobControl.Caption, tabTypeView, viewJobControl);
                        break;
                }

                // The item stays null when managementType matches neither case; then nothing is
                // added, focused or selected.
                if (item != null)
                {
                    item.Image = Properties.Resources.job;

                    this.AddTab(item);
                    viewJobControl.Focus();
                }
            }

            // Guards the selection against the same null case as above.
            if (item != null)
                this.SelectedItem = item;
        }

        #endregion

        #region " History methods... "

        /// <summary>
        /// Keeps one history-check tab per job: an open tab is reused when its control's Job.Code
        /// equals the given job's Code, otherwise a new tab is built for the job.
        /// </summary>
        public void OpenViewHistoryCheck(DLKitDataSource dataSource, IJob job)
        {
            TabStripItem item = null;
            Controls.Check.ViewHistoryCheckControl viewHistoryCheckControl = null;
            TabStripItem[] tabItemCollection = this.FindAllTab(TabStripItemType.ViewHistoryCheck);

            for (int index = 0; index < tabItemCollection.Length; index++)
            {
                TabStripItem tabItem = tabItemCollection[index];
                Controls.Check.ViewHistoryCheckControl viewHistoryCheckControlFound = tabItem.DisplayControl as Controls.Check.ViewHistoryCheckControl;

                if (viewHistoryCheckControlFound != null && viewHistoryCheckControlFound.Job.Code == job.Code)
                {
                    item = tabItem;
                    viewHistoryCheckControl = viewHistoryCheckControlFound;
                    break;
                }
            }

            if (viewHistoryCheckControl == null)
            {
                viewHistoryCheckControl = new Controls.Check.ViewHistoryCheckControl(this, dataSource, job);

                item = new TabStripItem(viewHistoryCheckControl.Caption, TabStripItemType.ViewHistoryCheck, viewHistoryCheckControl);
                item.Image = Properties.Resources.clipboard;

                this.AddTab(item);
                viewHistoryCheckControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Keeps one report tab per pair of job code and report type. For example, two report types
        /// for the same job give two tabs, and asking again for either pair reselects its existing
        /// tab.
        /// </summary>
        public void OpenViewHistoryCheckReport(DLKitDataSource dataSource, IJob job, Controls.Check.ViewHistoryCheckReportControl.ReportType reportType)
        {
            TabStripItem item = null;
            Controls.Check.ViewHistoryCheckReportControl viewHistoryCheckReportControl = null;
            TabStripItem[] tabItemCollection = this.FindAllTab(TabStripItemType.ViewHistoryCheckReport);

            for (int index = 0; index < tabItemCollection.Length; index++)
            {
                TabStripItem tabItem = tabItemCollection[index];
                Controls.Check.ViewHistoryCheckReportControl viewHistoryCheckReportControlFound = tabItem.DisplayControl as Controls.Check.ViewHistoryCheckReportControl;

                // Both the job code and the report type must match; a tab for the same job with
                // another report type does not count.
                if (viewHistoryCheckReportControlFound != null && viewHistoryCheckReportControlFound.Job.Code == job.Code && viewHistoryCheckReportControlFound.Report == reportType)
                {
                    item = tabItem;
                    viewHistoryCheckReportControl = viewHistoryCheckReportControlFound;
                    break;
                }
            }

            if (viewHistoryCheckReportControl == null)
            {
                viewHistoryCheckReportControl = new Controls.Check.ViewHistoryCheckReportControl(this, dataSource, job, reportType);

                item = new TabStripItem(viewHistoryCheckReportControl.Caption, TabStripItemType.ViewHistoryCheckReport, viewHistoryCheckReportControl);
                item.Image = Properties.Resources.clipboard_printer;

                this.AddTab(item);
                viewHistoryCheckReportControl.Focus();
            }

            this.SelectedItem = item;
        }

        /// <summary>
        /// Keeps one plan report tab per job, matched on Job.Code the same way as the history check
        /// tabs.
        /// </summary>
        public void OpenPrintJobPlan(DLKitDataSource dataSource, IJob job)
        {
            TabStripItem item = null;
            Controls.Check.ViewCheckPlanReportControl viewCheckPlanReportControl = null;
            TabStripItem[] tabItemCollection = this.FindAllTab(TabStripItemType.ViewCheckPlanReport);

            for (int index = 0; index < tabItemCollection.Length; index++)
            {
                TabStripItem tabItem = tabItemCollection[index];
                Controls.Check.ViewCheckPlanReportControl viewCheckPlanReportControlFound = tabItem.DisplayControl as Controls.Check.ViewCheckPlanReportControl;

                if (viewCheckPlanReportControlFound != null && viewCheckPlanReportControlFound.Job.Code == job.Code)
                {
                    item = tabItem;
                    viewCheckPlanReportControl = viewCheckPlanReportControlFound;
                    break;
                }
            }

            // Here the found item, not the control, decides whether to build a new tab; both are
            // set together in the loop above.
            if (item == null)
            {
                viewCheckPlanReportControl = new Controls.Check.ViewCheckPlanReportControl(this, dataSource, job);

                item = new TabStripItem(viewCheckPlanReportControl.Caption, TabStripItemType.ViewCheckPlanReport, viewCheckPlanReportControl);
                item.Image = Properties.Resources.scroll_printer;

                this.AddTab(item);
                viewCheckPlanReportControl.Focus();
            }

            this.SelectedItem = item;
        }

        #endregion

        #region " Dispose... "

        /// <summary>
        /// The designer container is released only when disposing is true; the base strip is
        /// disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region " Component designer generated code... "

        /// <summary>
        /// Only creates the empty container; no child controls or settings are made here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
