using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.FPQuality.Controls.Check;
using DorraLor.FPQuality.DataSources;

namespace DorraLor.FPQuality.Forms.Check
{
    /// <summary>
    /// Represents the UI used to display the check evaluation info of a job.
    /// </summary>
    public class JobCheckPropertyForm : Form
    {
        private TextBox tbxCheck;
        private TextBox tbxJob;
        private CheckPropertyControl cpInfo;
        private IContainer components = null;

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// <br/><br/>
        /// If disposing equals true, the method has been called directly or indirectly by a user's code.
        /// <br/>
        /// Managed and unmanaged resources can be disposed.
        /// <br/><br/>
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer
        /// and you should not reference other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">If true, is managed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbxCheck = new System.Windows.Forms.TextBox();
            this.tbxJob = new System.Windows.Forms.TextBox();
            this.cpInfo = new DorraLor.FPQuality.Controls.Check.CheckPropertyControl();
            Label lblJob = new Label();
            this.SuspendLayout();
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
            this.tbxCheck.Dock = DockStyle.Fill;
            this.tbxCheck.Location = new System.Drawing.Point(0, 0);
            this.tbxCheck.Margin = new Padding(0);
            this.tbxCheck.Name = "tbxCheck";
            this.tbxCheck.ReadOnly = true;
            this.tbxCheck.Size = new System.Drawing.Size(514, 20);
            this.tbxCheck.TabIndex = 1;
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
            this.cpInfo.Location = new System.Drawing.Point(10, 40);
            this.cpInfo.Margin = new Padding(0);
            this.cpInfo.MaximumSize = new System.Drawing.Size(760, 430);
            this.cpInfo.MinimumSize = new System.Drawing.Size(760, 430);
            this.cpInfo.Name = "cpInfo";
            this.cpInfo.RootDocument = null;
            this.cpInfo.Size = new System.Drawing.Size(760, 430);
            this.cpInfo.TabIndex = 2;
            // 
            // JobCheckPropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 474);
            this.Controls.Add(this.cpInfo);
            this.Controls.Add(this.tbxJob);
            this.Controls.Add(lblJob);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobCheckPropertyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CAPTION";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the object.
        /// </summary>
        /// <param name="check">A reference to the check.</param>
        /// <param name="rootDocument">A reference to the root documents folder.</param>
        /// <exception cref="System.Exception">An error occurred creating the object.</exception>
        public JobCheckPropertyForm(JobQualityHistoryCheckDataSource check, string rootDocument)
        {
            // Initialize the object
            InitializeComponent();
            // Runs after InitializeComponent so the controls to translate exist. check and
            // check.Job must not be null, since the next line reads check.Job.FullDescription.
            Translator.Run("CHECKPROPERTYFORM_", this, true);
            // Fill the controls
            this.tbxJob.Text = check.Job.FullDescription;
            // Both values pass straight to cpInfo, whose designer defaults are null. The form
            // keeps no reference of its own to either.
            this.cpInfo.RootDocument = rootDocument;
            this.cpInfo.Check = check;
        }
    }
}
