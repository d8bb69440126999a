/*
 * Shows a quality production plan in a tab for editing and writes the edited fields back into that
 * plan object when the user accepts. The constructor copies name, description, item type, the
 * default option and linked checks into the controls. The left tree lists every phase from the
 * data source; the right tree lists the plan's phases. Each phase node loads its checks only when
 * first expanded. The link and unlink buttons collect checked checks from one tree, apply them to
 * the plan at once, and rebuild the right tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;
using DorraLor.Core.Forms;

namespace DorraLor.FPQuality.Controls.Plan
{   
    public class EditPlanControl : TabStripControl
    {
        /// <summary>
        /// Passed to Translator.Run together with the control; the caption key below repeats the
        /// same prefix in full.
        /// </summary>
        private const string ControlLabelPrefix = "TSIEDITPLAN_";

        private System.ComponentModel.IContainer components = null;
        private TextBox tbDescription;
        private Button bCancel;
        private TextBox tbName;
        private ComboBox cbTypology;
        private CheckBox cOptionDefault;
        private TreeView tvCheckLinked;
        private Label lCheckToLink;
        private Label lCheckLinked;
        private TreeView tvCheckToLink;
        private Button bAccept;
        private Button bUnlink;
        private Button bLink;

        /// <summary>
        /// The object being edited; link and unlink change it immediately, and Cancel only closes
        /// the tab without reverting those changes.
        /// </summary>
        private readonly IJobQualityProductionPlan _plan = null;

        public EditPlanControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionPlan plan)
            : base(container, dataSource)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            // Runs after InitializeComponent because the controls to translate must already exist.
            Translator.Run(ControlLabelPrefix, this, true);
            // Assigned before the Fill calls, which read JobItemType and Phases from it.
            _plan = plan;
            tbName.Text = _plan.Name;
            tbDescription.Text = _plan.Description;
            FillTypology();
            // Masks the Default flag out of the plan's options; a nonzero result converts to true,
            // so the box is checked only when that bit is set.
            cOptionDefault.Checked = Convert.ToBoolean(_plan.Option & JobQualityPlanOption.Default);
            FillCheckLinked();
            FillCheckToLink();
            // The shared manager keeps a reference to this handler until Dispose removes it.
            EventsProxy.Manager.PlanDeleted += OnPlanDeleted;
        }

        public string Caption { get { return Translator.Run("TSIEDITPLAN_CAPTION"); } }

        protected override void Dispose(bool disposing)
        {
            // Detaches from the shared event so a disposed control no longer receives plan
            // deletions.
            if (disposing)
                EventsProxy.Manager.PlanDeleted -= OnPlanDeleted;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            bUnlink = new Button();
            bLink = new Button();
            lCheckToLink = new Label();
            lCheckLinked = new Label();
            tvCheckToLink = new TreeView();
            tvCheckLinked = new TreeView();
            tbDescription = new TextBox();
            bCancel = new Button();
            tbName = new TextBox();
            cbTypology = new ComboBox();
            cOptionDefault = new CheckBox();
            bAccept = new Button();
            Label lDescription = new Label();
            Label lName = new Label();
            Label lTypology = new Label();
            GroupBox gCheck = new GroupBox();
            gCheck.SuspendLayout();
            this.SuspendLayout();
            // lDescription
            lDescription.Location = new System.Drawing.Point(5, 30);
            lDescription.Name = "lDescription";
            lDescription.Size = new System.Drawing.Size(150, 20);
            lDescription.TabIndex = 2;
            lDescription.Text = "LDESCRIPTION";
            lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lName
            lName.Location = new System.Drawing.Point(5, 5);
            lName.Name = "lName";
            lName.Size = new System.Drawing.Size(150, 20);
            lName.TabIndex = 0;
            lName.Text = "LNAME";
            lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lTypology
            lTypology.Location = new System.Drawing.Point(5, 95);
            lTypology.Name = "lTypology";
            lTypology.Size = new System.Drawing.Size(150, 20);
            lTypology.TabIndex = 4;
            lTypology.Text = "LTYPOLOGY";
            lTypology.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // gCheck
            gCheck.Controls.Add(bUnlink);
            gCheck.Controls.Add(bLink);
            gCheck.Controls.Add(lCheckToLink);
            gCheck.Controls.Add(lCheckLinked);
            gCheck.Controls.Add(tvCheckToLink);
            gCheck.Controls.Add(tvCheckLinked);
            gCheck.Location = new System.Drawing.Point(5, 155);
            gCheck.Name = "gCheck";
            gCheck.Size = new System.Drawing.Size(505, 345);
            gCheck.TabIndex = 9;
            gCheck.TabStop = false;
            gCheck.Text = "GCHECK";
            // bUnlink
            bUnlink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navleft;
            bUnlink.BackgroundImageLayout = ImageLayout.Zoom;
            bUnlink.Location = new System.Drawing.Point(235, 210);
            bUnlink.Name = "bUnlink";
            bUnlink.Size = new System.Drawing.Size(35, 35);
            bUnlink.TabIndex = 5;
            bUnlink.UseVisualStyleBackColor = true;
            bUnlink.Click += new EventHandler(bUnlink_Click);
            // bLink
            bLink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navright;
            bLink.BackgroundImageLayout = ImageLayout.Zoom;
            bLink.Location = new System.Drawing.Point(235, 135);
            bLink.Name = "bLink";
            bLink.Size = new System.Drawing.Size(35, 35);
            bLink.TabIndex = 4;
            bLink.UseVisualStyleBackColor = true;
            bLink.Click += new EventHandler(bLink_Click);
            // lCheckToLink
            lCheckToLink.Location = new System.Drawing.Point(5, 20);
            lCheckToLink.Name = "lCheckToLink";
            lCheckToLink.Size = new System.Drawing.Size(225, 20);
            lCheckToLink.TabIndex = 2;
            lCheckToLink.Text = "LCHECKTOLINK";
            lCheckToLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lCheckLinked
            lCheckLinked.Location = new System.Drawing.Point(275, 20);
            lCheckLinked.Name = "lCheckLinked";
            lCheckLinked.Size = new System.Drawing.Size(225, 20);
            lCheckLinked.TabIndex = 0;
            lCheckLinked.Text = "LCHECKLINKED";
            lCheckLinked.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // tvCheckToLink
            tvCheckToLink.CheckBoxes = true;
            tvCheckToLink.FullRowSelect = true;
            tvCheckToLink.HideSelection = false;
            tvCheckToLink.Location = new System.Drawing.Point(5, 40);
            tvCheckToLink.Name = "tvCheckToLink";
            tvCheckToLink.ShowNodeToolTips = true;
            tvCheckToLink.Size = new System.Drawing.Size(225, 300);
            tvCheckToLink.TabIndex = 3;
            tvCheckToLink.AfterCheck += new TreeViewEventHandler(tvCheckToLink_AfterCheck);
            tvCheckToLink.BeforeExpand += new TreeViewCancelEventHandler(tvCheckToLink_BeforeExpand);
            // tvCheckLinked
            tvCheckLinked.CheckBoxes = true;
            tvCheckLinked.FullRowSelect = true;
            tvCheckLinked.HideSelection = false;
            tvCheckLinked.Location = new System.Drawing.Point(275, 40);
            tvCheckLinked.Name = "tvCheckLinked";
            tvCheckLinked.ShowNodeToolTips = true;
            tvCheckLinked.Size = new System.Drawing.Size(225, 300);
            tvCheckLinked.TabIndex = 1;
            tvCheckLinked.AfterCheck += new TreeViewEventHandler(tvCheckLinked_AfterCheck);
            tvCheckLinked.BeforeExpand += new TreeViewCancelEventHandler(tvCheckLinked_BeforeExpand);
            // tbDescription
            tbDescription.Location = new System.Drawing.Point(160, 30);
            tbDescription.Multiline = true;
            tbDescription.Name = "tbDescription";
            tbDescription.ScrollBars = ScrollBars.Vertical;
            tbDescription.Size = new System.Drawing.Size(350, 60);
            tbDescription.TabIndex = 3;
            // bCancel
            bCancel.Location = new System.Drawing.Point(275, 510);
            bCancel.Name = "bCancel";
            bCancel.Size = new System.Drawing.Size(75, 23);
            bCancel.TabIndex = 8;
            bCancel.Text = "BCANCEL";
            bCancel.UseVisualStyleBackColor = true;
            bCancel.Click += new EventHandler(bCancel_Click);
            // tbName
            tbName.Location = new System.Drawing.Point(160, 5);
            tbName.Name = "tbName";
            tbName.Size = new System.Drawing.Size(350, 20);
            tbName.TabIndex = 1;
            tbName.TextChanged += new EventHandler(tbName_TextChanged);
            // cbTypology
            cbTypology.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTypology.FormattingEnabled = true;
            cbTypology.Location = new System.Drawing.Point(160, 95);
            cbTypology.Name = "cbTypology";
            cbTypology.Size = new System.Drawing.Size(350, 21);
            cbTypology.TabIndex = 5;
            // cOptionDefault
            cOptionDefault.Location = new System.Drawing.Point(5, 125);
            cOptionDefault.Name = "cOptionDefault";
            cOptionDefault.Size = new System.Drawing.Size(500, 20);
            cOptionDefault.TabIndex = 6;
            cOptionDefault.Text = "COPTIONDEFAULT";
            cOptionDefault.UseVisualStyleBackColor = true;
            // bAccept
            bAccept.Enabled = false;
            bAccept.Location = new System.Drawing.Point(165, 510);
            bAccept.Name = "bAccept";
            bAccept.Size = new System.Drawing.Size(75, 23);
            bAccept.TabIndex = 10;
            bAccept.Text = "BACCEPT";
            bAccept.UseVisualStyleBackColor = true;
            bAccept.Click += new EventHandler(bAccept_Click);
            // EditPlanControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(bAccept);
            this.Controls.Add(gCheck);
            this.Controls.Add(cOptionDefault);
            this.Controls.Add(cbTypology);
            this.Controls.Add(lTypology);
            this.Controls.Add(tbName);
            this.Controls.Add(lName);
            this.Controls.Add(bCancel);
            this.Controls.Add(tbDescription);
            this.Controls.Add(lDescription);
            this.Name = "EditPlanControl";
            this.Size = new System.Drawing.Size(515, 545);
            gCheck.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnPlanDeleted(object sender, JobQualityPlanEventArgs e)
        {
            // Closes this tab when the plan it edits is deleted elsewhere.
            if (e.Plan.Equals(_plan)) TabStrip.CloseTab(this);
        }

        private void FillTypology()
        {
            // Selects the entry whose Type equals the plan's item type; if several match the last
            // wins, and if none matches nothing is selected.
            JobItemTypeDescriptor[] types = JobProductionItemInfo.GetTypesDescription();
            cbTypology.Items.Clear();
            for (int c = 0; c < types.Length; c++)
            {
                cbTypology.Items.Add(types[c]);
                if (types[c].Type == _plan.JobItemType) cbTypology.SelectedIndex = c;
            }
        }

        private void FillCheckLinked()
        {
            // EndUpdate sits in finally so tree redrawing resumes even if reading the phases
            // throws.
            tvCheckLinked.BeginUpdate();
            try
            {
                // Rebuilding collapses every phase node back to its placeholder child, so expanded
                // checks must load again.
                tvCheckLinked.Nodes.Clear();
                foreach (IJobQualityProductionPhase ph in _plan.Phases) tvCheckLinked.Nodes.Add(new TreePhaseNode(_plan, ph));
            }
            finally
            {
                tvCheckLinked.EndUpdate();
            }
        }

        private void FillCheckToLink()
        {
            // Nodes are built without a plan, so Populate lists each phase's own checks; this runs
            // only from the constructor, which is why it does not clear the tree.
            foreach (IJobQualityProductionPhase ph in DataSource.GetJobQualityPhase()) tvCheckToLink.Nodes.Add(new TreePhaseNode(ph));
        }

        #region  Events Handlers
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Accept starts disabled in the designer; setting the name in the constructor raises
            // this handler, so a plan with a non-empty name starts with Accept enabled.
            bAccept.Enabled = tbName.Text.Length > 0;
        }

        private void bAccept_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Length > 0)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    _plan.Name = tbName.Text;
                    _plan.Description = tbDescription.Text;
                    _plan.JobItemType = (cbTypology.SelectedItem as JobItemTypeDescriptor).Type;
                    // Options are rebuilt from scratch, so any flag other than Default set on the
                    // plan before is cleared on save.
                    _plan.Option = JobQualityPlanOption.Nothing;
                    if (cOptionDefault.Checked) _plan.Option |= JobQualityPlanOption.Default;
                    _plan.Save();
                    // Listeners are told only after Save returns; if anything throws, the error is
                    // shown and the tab stays open.
                    EventsProxy.Manager.RaisePlanAccepted(this, new JobQualityPlanEventArgs(_plan));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            TabStrip.CloseTab(this);
        }

        /// <summary>
        /// Copies a node's checked state down to its children; checking a single child never
        /// changes its parent.
        /// </summary>
        private void AfterCheck(TreeNode root)
        {
            foreach (TreeNode tn in root.Nodes) tn.Checked = root.Checked;
        }

        private void BeforeExpand(TreeNode root)
        {
            // Only phase nodes at the top level load children; check nodes have nothing to expand.
            if (root.Level == 0)
            {
                TreePhaseNode tpn = root as TreePhaseNode;
                if (tpn != null)
                {
                    // A failed load puts the placeholder back, so a later expand tries to load
                    // again.
                    try { tpn.Populate(); }
                    catch { tpn.Reset(); }
                }
            }
        }

        private void tvCheckLinked_AfterCheck(object sender, TreeViewEventArgs e)
        {
            AfterCheck(e.Node);
        }

        private void tvCheckLinked_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                BeforeExpand(e.Node);
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
                // Cancelling keeps the node collapsed after an error.
                e.Cancel = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tvCheckToLink_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                BeforeExpand(e.Node);
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
                e.Cancel = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tvCheckToLink_AfterCheck(object sender, TreeViewEventArgs e)
        {
            AfterCheck(e.Node);
        }

        private void bLink_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                List<IJobQualityProductionCheck> l = new List<IJobQualityProductionCheck>();
                // ChecksSelected handles both loaded and unloaded phases, so a checked,
                // never-expanded phase contributes all its checks.
                foreach (TreeNode tn in tvCheckToLink.Nodes)
                {
                    TreePhaseNode tpn = tn as TreePhaseNode;
                    if (tpn != null) l.AddRange(tpn.ChecksSelected);
                }
                if (l.Count > 0)
                {
                    _plan.AddCheck(l);
                    // Only the right tree is rebuilt; check marks in the left tree are kept.
                    FillCheckLinked();
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void bUnlink_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                List<IJobQualityProductionCheck> l = new List<IJobQualityProductionCheck>();
                foreach (TreeNode tn in tvCheckLinked.Nodes)
                {
                    TreePhaseNode tpn = tn as TreePhaseNode;
                    if (tpn != null)
                    {
                        IJobQualityProductionCheck[] o = tpn.ChecksSelected;
                        if (o.Length > 0) l.AddRange(o);
                    }
                }
                if (l.Count > 0)
                {
                    _plan.RemoveCheck(l);
                    FillCheckLinked();
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region  TreePhaseNode

        /// <summary>
        /// A phase node whose children are loaded on demand; one empty child with a null Tag marks
        /// it as not yet loaded.
        /// </summary>
        private class TreePhaseNode : TreeNode
        {
            private readonly IJobQualityProductionPlan _plan = null;
            private readonly IJobQualityProductionPhase _phase = null;

            public TreePhaseNode(IJobQualityProductionPlan plan, IJobQualityProductionPhase phase)
                : base(phase.Name, new TreeNode[] { new TreeNode(string.Empty) })
            {
                Name = phase.Name;
                ToolTipText = phase.Description;
                _plan = plan;
                _phase = phase;
            }

            /// <summary>
            /// With no plan, Populate uses the phase's own check list.
            /// </summary>
            public TreePhaseNode(IJobQualityProductionPhase phase)
                : this(null, phase) { }


            public IJobQualityProductionPlan Plan { get { return _plan; } }

            public IJobQualityProductionPhase Phase { get { return _phase; } }

            public IJobQualityProductionCheck[] ChecksSelected
            {
                get
                {
                    List<IJobQualityProductionCheck> l = new List<IJobQualityProductionCheck>();
                    // When the node is still unloaded, the phase's own checks are returned only if
                    // the phase itself is checked; otherwise only checked children tagged with a
                    // check are collected.
                    if (Nodes.Count == 1 && Nodes[0].Tag == null)
                    {
                        if(Checked) l.AddRange(_phase.Checks);
                    }
                    else
                    {
                        foreach (TreeNode tn in Nodes)
                        {
                            if (tn.Checked)
                            {
                                IJobQualityProductionCheck ck = tn.Tag as IJobQualityProductionCheck;
                                if (ck != null) l.Add(ck);
                            }
                        }
                    }
                    return l.ToArray();
                }
            }

            public void Populate()
            {
                // The placeholder test makes a second expand a no-op once the checks are loaded.
                if (Nodes.Count == 1 && Nodes[0].Tag == null)
                {
                    Nodes.Clear();
                    JobQualityProductionCheckCollection pck = null;
                    // Linked-tree nodes ask the plan for its checks in this phase; left-tree nodes
                    // list every check of the phase.
                    if (_plan != null) pck = _plan.GetChecks(_phase); else pck = _phase.Checks;
                    foreach (IJobQualityProductionCheck ck in pck)
                    {
                        string t = null;
                        // A check named "Weld" for a specific item type shows as "Weld
                        // (description)"; a check for JobItemType.All shows just "Weld".
                        if (ck.JobItemType != JobItemType.All) t = string.Format("{0} ({1})", ck.Name, ck.JobItemTypeDescription); else t = ck.Name;
                        TreeNode tn = new TreeNode();
                        tn.Name = ck.Name;
                        tn.Text = t;
                        tn.ToolTipText = ck.Description;
                        // New children take the phase's current check mark, so a phase checked
                        // before expanding shows all its checks checked.
                        tn.Checked = this.Checked;
                        tn.Tag = ck;
                        Nodes.Add(tn);
                    }
                }
            }

            /// <summary>
            /// Drops the loaded children and restores the placeholder, returning the node to the
            /// unloaded state.
            /// </summary>
            public void Reset()
            {
                Nodes.Clear();
                Nodes.Add(new TreeNode(string.Empty));
            }
        }

        #endregion
    }
}
