using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorraLor.FPQuality.Controls.Check
{
	partial class ViewHistoryCheckControl
	{
		/// <summary> 
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Liberare tutse le risorse in uso.
		/// </summary>
		/// <param name="disposing">true se le risorse gestite devono essere eliminate; false in caso contrario.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Codice generato da Progettazione componenti

		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewHistoryCheckControl));
            ColumnHeader chCheckName;
            this.lvChecks = new ListView();
            this.tsMain = new ToolStrip();
            this.tsbShowCompliant = new ToolStripButton();
            this.tsbShowNotCompliant = new ToolStripButton();
            this.tsbShowNotCompliantSolved = new ToolStripButton();
            this.tsbShowNotVerified = new ToolStripButton();
            this.tsbShowNotExecuted = new ToolStripButton();
            ToolStripSeparator tssSeparator1 = new ToolStripSeparator();
            this.tsbInfo = new ToolStripButton();
            chCheckName = new ColumnHeader();
            ToolStripContainer tscMain = new ToolStripContainer();
            ColumnHeader chCheckFrequency = new ColumnHeader();
            ColumnHeader chCheckStatus = new ColumnHeader();
            ColumnHeader chCheckDate = new ColumnHeader();
            ColumnHeader chUser = new ColumnHeader();
            ColumnHeader chPhase = new ColumnHeader();
            tscMain.ContentPanel.SuspendLayout();
            tscMain.TopToolStripPanel.SuspendLayout();
            tscMain.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();

            // 
            // chCheckName
            // 
            chCheckName.Text = "LVCHCHECKNAME";
            // 
            // tscMain
            // 
            tscMain.BottomToolStripPanelVisible = false;
            // 
            // tscMain.ContentPanel
            // 
            tscMain.ContentPanel.Controls.Add(this.lvChecks);
            tscMain.ContentPanel.Size = new Size(580, 425);
            tscMain.Dock = DockStyle.Fill;
            tscMain.LeftToolStripPanelVisible = false;
            tscMain.Location = new Point(0, 0);
            tscMain.Name = "tscMain";
            tscMain.RightToolStripPanelVisible = false;
            tscMain.Size = new Size(580, 450);
            tscMain.TabIndex = 0;
            tscMain.Text = "toolStripContainer1";
            // 
            // tscMain.TopToolStripPanel
            // 
            tscMain.TopToolStripPanel.Controls.Add(this.tsMain);
            // 
            // lvChecks
            // 
            this.lvChecks.AutoArrange = false;
            this.lvChecks.Columns.AddRange(new ColumnHeader[] { chCheckName, chCheckFrequency, chCheckStatus, chCheckDate, chPhase, chUser });
            this.lvChecks.Dock = DockStyle.Fill;
            this.lvChecks.FullRowSelect = true;
            this.lvChecks.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvChecks.Location = new Point(0, 0);
            this.lvChecks.MultiSelect = false;
            this.lvChecks.Name = "lvChecks";
            this.lvChecks.Size = new Size(580, 425);
            this.lvChecks.TabIndex = 0;
            this.lvChecks.UseCompatibleStateImageBehavior = false;
            this.lvChecks.View = View.Details;
            this.lvChecks.DoubleClick += new System.EventHandler(this.lvChecks_DoubleClick);
            this.lvChecks.SelectedIndexChanged += new System.EventHandler(this.lvChecks_SelectedIndexChanged);
            // 
            // chCheckFrequency
            // 
            chCheckFrequency.Text = "LVCHCHECKFREQUENCY";
            // 
            // chCheckStatus
            // 
            chCheckStatus.Text = "LVCHCHECKSTATUS";
            // 
            // chCheckDate
            // 
            chCheckDate.Text = "LVCHCHECKDATE";
            // 
            // chUser
            // 
            chUser.DisplayIndex = 4;
            chUser.Text = "LVCHCHECKUSER";
            // 
            // tsMain
            // 
            this.tsMain.Dock = DockStyle.None;
            this.tsMain.Items.AddRange(new ToolStripItem[] {
            this.tsbShowCompliant,
            this.tsbShowNotCompliant,
            this.tsbShowNotCompliantSolved,
            this.tsbShowNotVerified,
            this.tsbShowNotExecuted,
            tssSeparator1,
            this.tsbInfo});
            this.tsMain.Location = new Point(3, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new Size(156, 25);
            this.tsMain.TabIndex = 0;
            // 
            // tsbShowCompliant
            // 
            this.tsbShowCompliant.Checked = true;
            this.tsbShowCompliant.CheckOnClick = true;
            this.tsbShowCompliant.CheckState = CheckState.Checked;
            this.tsbShowCompliant.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbShowCompliant.Image = FPQuality.Properties.Resources.clipboard_check;
            this.tsbShowCompliant.Name = "tsbShowCompliant";
            this.tsbShowCompliant.Size = new Size(23, 22);
            this.tsbShowCompliant.Text = "TSBSHOWCOMPLIANT";
            // 
            // tsbShowNotCompliant
            // 
            this.tsbShowNotCompliant.Checked = true;
            this.tsbShowNotCompliant.CheckOnClick = true;
            this.tsbShowNotCompliant.CheckState = CheckState.Checked;
            this.tsbShowNotCompliant.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbShowNotCompliant.Image = (Image)resources.GetObject("tsbShowNotCompliant.Image");
            this.tsbShowNotCompliant.Name = "tsbShowNotCompliant";
            this.tsbShowNotCompliant.Size = new Size(23, 22);
            this.tsbShowNotCompliant.Text = "TSBSHOWNOTCOMPLIANT";
            // 
            // tsbShowNotCompliantSolved
            // 
            this.tsbShowNotCompliantSolved.Checked = true;
            this.tsbShowNotCompliantSolved.CheckOnClick = true;
            this.tsbShowNotCompliantSolved.CheckState = CheckState.Checked;
            this.tsbShowNotCompliantSolved.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbShowNotCompliantSolved.Image = FPQuality.Properties.Resources.clipboard_solution;
            this.tsbShowNotCompliantSolved.ImageTransparentColor = Color.Transparent;
            this.tsbShowNotCompliantSolved.Name = "tsbShowNotCompliantSolved";
            this.tsbShowNotCompliantSolved.Size = new Size(23, 22);
            this.tsbShowNotCompliantSolved.Text = "TSBSHOWNOTCOMPLIANTSOLVED";
            // 
            // tsbShowNotVerified
            // 
            this.tsbShowNotVerified.Checked = true;
            this.tsbShowNotVerified.CheckOnClick = true;
            this.tsbShowNotVerified.CheckState = CheckState.Checked;
            this.tsbShowNotVerified.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbShowNotVerified.Image = FPQuality.Properties.Resources.clipboard_square;
            this.tsbShowNotVerified.Name = "tsbShowNotVerified";
            this.tsbShowNotVerified.Size = new Size(23, 22);
            this.tsbShowNotVerified.Text = "TSBSHOWNOTVERIFIED";
            // 
            // tsbShowNotExecuted
            // 
            this.tsbShowNotExecuted.Checked = true;
            this.tsbShowNotExecuted.CheckOnClick = true;
            this.tsbShowNotExecuted.CheckState = CheckState.Checked;
            this.tsbShowNotExecuted.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbShowNotExecuted.Image = FPQuality.Properties.Resources.clipboard_star;
            this.tsbShowNotExecuted.ImageTransparentColor = Color.Magenta;
            this.tsbShowNotExecuted.Name = "tsbShowNotExecuted";
            this.tsbShowNotExecuted.Size = new Size(23, 22);
            this.tsbShowNotExecuted.Text = "TSBSHOWNOTEXECUTED";
            // 
            // tssSeparator1
            // 
            tssSeparator1.Name = "tssSeparator1";
            tssSeparator1.Size = new Size(6, 25);
            // 
            // tsbInfo
            // 
            this.tsbInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbInfo.Enabled = false;
            this.tsbInfo.Image = FPQuality.Properties.Resources.info;
            this.tsbInfo.Name = "tsbInfo";
            this.tsbInfo.Size = new Size(23, 22);
            this.tsbInfo.Text = "TSBINFO";
            this.tsbInfo.Click += new System.EventHandler(this.tsbInfo_Click);
            // 
            // chPhase
            // 
            chPhase.DisplayIndex = 5;
            chPhase.Text = "LVCHCHECKPHASE";
            // 
            // ViewHistoryCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tscMain);
            this.Name = "ViewHistoryCheckControl";
            this.Size = new System.Drawing.Size(580, 450);
            tscMain.ContentPanel.ResumeLayout(false);
            tscMain.TopToolStripPanel.ResumeLayout(false);
            tscMain.TopToolStripPanel.PerformLayout();
            tscMain.ResumeLayout(false);
            tscMain.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion


        private System.Windows.Forms.ListView lvChecks;
        private ToolStripButton tsbShowCompliant;
        private ToolStripButton tsbShowNotCompliant;
        private ToolStripButton tsbShowNotVerified;
        private ToolStrip tsMain;
        private ToolStripButton tsbInfo;
        private ToolStripButton tsbShowNotExecuted;
        private ToolStripButton tsbShowNotCompliantSolved;
    }
}
