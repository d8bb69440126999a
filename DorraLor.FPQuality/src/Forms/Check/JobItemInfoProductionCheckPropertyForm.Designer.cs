namespace DorraLor.FPQuality.Forms.Check
{
    partial class JobItemInfoProductionCheckPropertyForm
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Libera le risorse in uso.
        /// </summary>
        /// <param name="disposing">true se le risorse gestite devono essere eliminate; in caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region codice generato da Progettazione Windows Form

        private System.Windows.Forms.TextBox tbxCheck;
        private System.Windows.Forms.PictureBox pbxJobItem;
        private System.Windows.Forms.TextBox tbxJobItemInfo;
        private System.Windows.Forms.TextBox tbxJobItem;
        private System.Windows.Forms.TextBox tbxJob;
        private Controls.Check.CheckPropertyControl cpInfo;

        #endregion

        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblJobItemInfo = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblJobItem = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblJob = new System.Windows.Forms.Label();
            this.tbxCheck = new System.Windows.Forms.TextBox();
            this.pbxJobItem = new System.Windows.Forms.PictureBox();
            this.tbxJobItemInfo = new System.Windows.Forms.TextBox();
            this.tbxJobItem = new System.Windows.Forms.TextBox();
            this.tbxJob = new System.Windows.Forms.TextBox();
            this.cpInfo = new DorraLor.FPQuality.Controls.Check.CheckPropertyControl();
            ((System.ComponentModel.ISupportInitialize)(this.pbxJobItem)).BeginInit();
            this.SuspendLayout();
            // 
            // lblJobItemInfo
            // 
            lblJobItemInfo.Location = new System.Drawing.Point(70, 50);
            lblJobItemInfo.Name = "lblJobItemInfo";
            lblJobItemInfo.Size = new System.Drawing.Size(140, 20);
            lblJobItemInfo.TabIndex = 4;
            lblJobItemInfo.Text = "LBLJOBITEMINFO";
            lblJobItemInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblJobItem
            // 
            lblJobItem.Location = new System.Drawing.Point(70, 30);
            lblJobItem.Name = "lblJobItem";
            lblJobItem.Size = new System.Drawing.Size(140, 20);
            lblJobItem.TabIndex = 2;
            lblJobItem.Text = "LBLJOBITEM";
            lblJobItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblJob
            // 
            lblJob.Location = new System.Drawing.Point(70, 10);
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
            // pbxJobItem
            // 
            this.pbxJobItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxJobItem.InitialImage = null;
            this.pbxJobItem.Location = new System.Drawing.Point(10, 10);
            this.pbxJobItem.Name = "pbxJobItem";
            this.pbxJobItem.Size = new System.Drawing.Size(60, 60);
            this.pbxJobItem.TabIndex = 33;
            this.pbxJobItem.TabStop = false;
            // 
            // tbxJobItemInfo
            // 
            this.tbxJobItemInfo.BackColor = System.Drawing.SystemColors.Window;
            this.tbxJobItemInfo.Location = new System.Drawing.Point(210, 50);
            this.tbxJobItemInfo.Name = "tbxJobItemInfo";
            this.tbxJobItemInfo.ReadOnly = true;
            this.tbxJobItemInfo.Size = new System.Drawing.Size(560, 20);
            this.tbxJobItemInfo.TabIndex = 5;
            this.tbxJobItemInfo.TabStop = false;
            // 
            // tbxJobItem
            // 
            this.tbxJobItem.BackColor = System.Drawing.SystemColors.Window;
            this.tbxJobItem.Location = new System.Drawing.Point(210, 30);
            this.tbxJobItem.Name = "tbxJobItem";
            this.tbxJobItem.ReadOnly = true;
            this.tbxJobItem.Size = new System.Drawing.Size(560, 20);
            this.tbxJobItem.TabIndex = 3;
            this.tbxJobItem.TabStop = false;
            // 
            // tbxJob
            // 
            this.tbxJob.BackColor = System.Drawing.SystemColors.Window;
            this.tbxJob.Location = new System.Drawing.Point(210, 10);
            this.tbxJob.Name = "tbxJob";
            this.tbxJob.ReadOnly = true;
            this.tbxJob.Size = new System.Drawing.Size(560, 20);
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
            // JobItemInfoProductionCheckPropertyForm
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
            this.Controls.Add(this.pbxJobItem);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobItemInfoProductionCheckPropertyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CAPTION";
            ((System.ComponentModel.ISupportInitialize)(this.pbxJobItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
