using System.Drawing;
using System.Windows.Forms;

namespace DorraLor.FPQuality.Controls.Utensil
{
	partial class EditUtensilControl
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
			if(disposing)
				DorraLor.FPQuality.Events.EventsProxy.Manager.UtensilDeleted -= OnUtensilDeleted;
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
			this.bCancel = new System.Windows.Forms.Button();
			this.bAccept = new System.Windows.Forms.Button();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			this.dtpExpirationDate = new System.Windows.Forms.DateTimePicker();
			System.Windows.Forms.Label lDescription = new Label();
			System.Windows.Forms.Label lName = new Label();
			System.Windows.Forms.Label lExpirationDate = new Label();
			this.SuspendLayout();
			// 
			// lDescription
			// 
			lDescription.Location = new Point(5, 30);
			lDescription.Name = "lDescription";
			lDescription.Size = new Size(150, 20);
			lDescription.TabIndex = 2;
			lDescription.Text = "LDESCRIPTION";
			lDescription.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lName
			// 
			lName.Location = new Point(5, 5);
			lName.Name = "lName";
			lName.Size = new Size(150, 20);
			lName.TabIndex = 0;
			lName.Text = "LNAME";
			lName.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lExpirationDate
			// 
			lExpirationDate.Location = new Point(5, 95);
			lExpirationDate.Name = "lExprirationDate";
			lExpirationDate.Size = new Size(150, 20);
			lExpirationDate.TabIndex = 4;
			lExpirationDate.Text = "LEXPIRATIONDATE";
			lExpirationDate.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(255, 130);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 9;
			this.bCancel.Text = "BCANCEL";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// bAccept
			// 
			this.bAccept.Enabled = false;
			this.bAccept.Location = new System.Drawing.Point(135, 130);
			this.bAccept.Name = "bAccept";
			this.bAccept.Size = new System.Drawing.Size(75, 23);
			this.bAccept.TabIndex = 8;
			this.bAccept.Text = "BACCEPT";
			this.bAccept.UseVisualStyleBackColor = true;
			this.bAccept.Click += new System.EventHandler(this.bAccept_Click);
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(160, 30);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ScrollBars = ScrollBars.Vertical;
			this.tbDescription.Size = new System.Drawing.Size(300, 60);
			this.tbDescription.TabIndex = 3;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(160, 5);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(300, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// dtpExpirationDate
			// 
			this.dtpExpirationDate.Checked = false;
			this.dtpExpirationDate.Location = new System.Drawing.Point(160, 95);
			this.dtpExpirationDate.Name = "dtpExpirationDate";
			this.dtpExpirationDate.ShowCheckBox = true;
			this.dtpExpirationDate.Size = new System.Drawing.Size(300, 20);
			this.dtpExpirationDate.TabIndex = 5;
			// 
			// EditUtensilControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtpExpirationDate);
			this.Controls.Add(lExpirationDate);
			this.Controls.Add(this.tbName);
			this.Controls.Add(lName);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bAccept);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(lDescription);
			this.Name = "EditUtensilControl";
			this.Size = new System.Drawing.Size(465, 160);
			this.ResumeLayout(false);
			this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bAccept;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.DateTimePicker dtpExpirationDate;
	}
}
