/*
 * Read-only dialog that shows one history quality check. The constructor builds the layout, runs
 * Translator with the CHECKPROPERTYFORM_ prefix and fills the job and job-item text boxes from the
 * data source. It then passes the root document and the check to the embedded
 * CheckPropertyControl, which shows the details.
 */
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.FPQuality.Controls.Check;
using System.ComponentModel;
using System.Drawing;
using DLKData = DorraLor.DLKData;
using Data = DorraLor.FPQuality.DataSources;
using FPQ = DorraLor.FPQuality;
using DorraLor.FPQuality.Components;

namespace DorraLor.FPQuality.Forms.Check
{
	public class JobItemInfoHistoryCheckPropertyForm : Form
	{
		private System.Windows.Forms.TextBox tbxCheck;
		private System.Windows.Forms.TextBox tbxJobItemInfo;
		private System.Windows.Forms.TextBox tbxJobItem;
		private System.Windows.Forms.TextBox tbxJob;
		private CheckPropertyControl cpInfo;

		#region Dispose method
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Visual designer area
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.tbxCheck = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label lblJobItemInfo = new System.Windows.Forms.Label();
			this.tbxJobItemInfo = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label lblJobItem = new System.Windows.Forms.Label();
			this.tbxJobItem = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label lblJob = new System.Windows.Forms.Label();
			this.tbxJob = new System.Windows.Forms.TextBox();
			this.cpInfo = new CheckPropertyControl();
			this.SuspendLayout();
			// 
			// lblJobItemInfo
			// 
			lblJobItemInfo.Location = new System.Drawing.Point(10, 50);
			lblJobItemInfo.Name = "lblJobItemInfo";
			lblJobItemInfo.Size = new System.Drawing.Size(140, 20);
			lblJobItemInfo.TabIndex = 4;
			lblJobItemInfo.Text = "LBLJOBITEMINFO";
			lblJobItemInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblJobItem
			// 
			lblJobItem.Location = new System.Drawing.Point(10, 30);
			lblJobItem.Name = "lblJobItem";
			lblJobItem.Size = new System.Drawing.Size(140, 20);
			lblJobItem.TabIndex = 2;
			lblJobItem.Text = "LBLJOBITEM";
			lblJobItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblJob
			// 
			lblJob.Location = new System.Drawing.Point(10, 10);
			lblJob.Name = "lblJob";
			lblJob.Size = new System.Drawing.Size(140, 20);
			lblJob.TabIndex = 0;
			lblJob.Text = "LBLJOB";
			lblJob.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbxCheck
			// 
			this.tbxCheck.BackColor = System.Drawing.SystemColors.Window;
			this.tbxCheck.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.tbxCheck.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxCheck.Location = new System.Drawing.Point(0, 0);
			this.tbxCheck.Margin = new System.Windows.Forms.Padding(0);
			this.tbxCheck.Name = "tbxCheck";
			this.tbxCheck.ReadOnly = true;
			this.tbxCheck.Size = new System.Drawing.Size(514, 20);
			this.tbxCheck.TabIndex = 1;
			// 
			// tbxJobItemInfo
			// 
			this.tbxJobItemInfo.BackColor = System.Drawing.SystemColors.Window;
			this.tbxJobItemInfo.Location = new System.Drawing.Point(150, 50);
			this.tbxJobItemInfo.Name = "tbxJobItemInfo";
			this.tbxJobItemInfo.ReadOnly = true;
			this.tbxJobItemInfo.Size = new System.Drawing.Size(620, 20);
			this.tbxJobItemInfo.TabIndex = 5;
			this.tbxJobItemInfo.TabStop = false;
			// 
			// tbxJobItem
			// 
			this.tbxJobItem.BackColor = System.Drawing.SystemColors.Window;
			this.tbxJobItem.Location = new System.Drawing.Point(150, 30);
			this.tbxJobItem.Name = "tbxJobItem";
			this.tbxJobItem.ReadOnly = true;
			this.tbxJobItem.Size = new System.Drawing.Size(620, 20);
			this.tbxJobItem.TabIndex = 3;
			this.tbxJobItem.TabStop = false;
			// 
			// tbxJob
			// 
			this.tbxJob.BackColor = System.Drawing.SystemColors.Window;
			this.tbxJob.Location = new System.Drawing.Point(150, 10);
			this.tbxJob.Name = "tbxJob";
			this.tbxJob.ReadOnly = true;
			this.tbxJob.Size = new System.Drawing.Size(620, 20);
			this.tbxJob.TabIndex = 1;
			this.tbxJob.TabStop = false;
			// 
			// cpInfo
			// 
			this.cpInfo.Check = null;
			this.cpInfo.Location = new System.Drawing.Point(10, 80);
			this.cpInfo.Margin = new System.Windows.Forms.Padding(0);
			this.cpInfo.MaximumSize = new System.Drawing.Size(760, 430);
			this.cpInfo.MinimumSize = new System.Drawing.Size(760, 430);
			this.cpInfo.Name = "cpInfo";
			this.cpInfo.RootDocument = null;
			this.cpInfo.Size = new System.Drawing.Size(760, 430);
			this.cpInfo.TabIndex = 6;
			// 
			// JobItemInfoHistoryCheckPropertyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(779, 514);
			this.Controls.Add(this.cpInfo);
			this.Controls.Add(this.tbxJobItemInfo);
			this.Controls.Add(lblJobItemInfo);
			this.Controls.Add(this.tbxJobItem);
			this.Controls.Add(lblJobItem);
			this.Controls.Add(this.tbxJob);
			this.Controls.Add(lblJob);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JobItemInfoHistoryCheckPropertyForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CAPTION";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Constructor
		public JobItemInfoHistoryCheckPropertyForm(Data.JobQualityHistoryCheckDataSource check, string rootDocument)
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, so the controls it translates already exist.
			Translator.Run("CHECKPROPERTYFORM_", this, true);

			// A null Job or JobItemInfo leaves the matching boxes empty rather than failing.
			if (check.Job != null) this.tbxJob.Text = check.Job.FullDescription;
			if (check.JobItemInfo != null)
			{
				this.tbxJobItem.Text = check.JobItemInfo.FullDescription;
				// For example, quantity 2, length 1000, height 2000 and area 2000000 give "2 x
				// [1000 x 2000 (2.0 label)]", since Area is divided by 1000000 and shown with one
				// decimal.
				this.tbxJobItemInfo.Text = string.Format("{0} x [{1} x {2} ({3:F1} {4})]",
					check.JobItemInfo.Quantity, check.JobItemInfo.Length, check.JobItemInfo.Height, check.JobItemInfo.Area / 1000000, Translator.Run("CHECKPROPERTYFORM_LABELSUM"));
			}

			// setty la descrizione del controllo
			this.cpInfo.RootDocument = rootDocument;
			this.cpInfo.Check = check;
		}
		#endregion
	}
}
