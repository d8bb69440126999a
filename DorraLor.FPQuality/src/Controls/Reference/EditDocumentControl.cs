/*
 * Edits one reference document record, made of a name, a description and an optional file path,
 * inside a tab. The constructor fills the text boxes from the document and subscribes to the
 * shared ReferenceDeleted event. The two TextChanged handlers together keep Accept enabled only
 * while a name is present and the path is empty or names an existing file. The browse button fills
 * the path only with files under the data source's quality root. Accept copies the values onto the
 * document, saves it, raises DocumentAccepted and closes the tab, and Dispose drops the event
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Reference
{
	/// <summary>
	/// User control for insert et edit database item primary data
	/// </summary>
	public class EditDocumentControl : TabStripControl
	{
		#region Componenti
		#region Costanti
		const string ControlLabelPrefix = "TSIEDITDOCUMENT_";
		#endregion

		// UI
		#region Buttons
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bAccept;
		private System.Windows.Forms.TextBox tbDocument;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.TextBox tbName;
		#endregion
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region Campi di lavoro
		/// <summary>
		/// The document being edited; Accept writes the edited values onto this object before
		/// calling Save on it.
		/// </summary>
		readonly IJobQualityProductionDocument _document = null;
		#endregion
				
		public string Caption
		{
			get { return Translator.Run("TSIEDITDOCUMENT_CAPTION"); }
		}
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public EditDocumentControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionDocument document) : base(container, dataSource)
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
			Translator.Run(ControlLabelPrefix, this, true);			
			
			_document = document;
			
			// Setting the texts fires the TextChanged handlers, so Accept starts enabled when the
			// stored name is non-empty and the stored file is empty or exists.
			tbName.Text = _document.Name;
			tbDescription.Text = _document.Description;
			// The path is filled last. With name "A" and a missing file, the name handler first
			// enables Accept because the path box is still empty, then the document handler
			// disables it again.
			tbDocument.Text = _document.Document;
			
			// Closes this tab when the document being edited is deleted elsewhere.
			EventsProxy.Manager.ReferenceDeleted += OnReferenceDeleted;
		}
		
		void OnReferenceDeleted(object sender, JobQualityDocumentEventArgs e)
		{
			if(e.Document.Equals(_document))
				TabStrip.CloseTab(this);
		}
	
		#region Event handlers
		/// <summary>
		/// With a name but a missing file, neither branch changes Accept, which keeps the disabled
		/// state the path handler set.
		/// </summary>
		void tbName_TextChanged(object sender, EventArgs e)
		{
			// Accept needs a name plus a document path that is empty or points to an existing
			// file; this handler and the next each check both fields.
			if(tbName.Text.Length == 0)
				bAccept.Enabled = false;
			else
				if(tbDocument.Text.Length == 0 || File.Exists(tbDocument.Text))
					bAccept.Enabled = true;
		}

		void tbDocument_TextChanged(object sender, EventArgs e)
		{
			// With a valid path but an empty name, nothing changes, leaving the disabled state the
			// name handler set.
			if(tbDocument.Text.Length > 0 && !File.Exists(tbDocument.Text))
				bAccept.Enabled = false;
			else
				if(tbName.Text.Length > 0)
					bAccept.Enabled = true;
		}

		void bCancel_Click(object sender, EventArgs e)
		{
			TabStrip.CloseTab(this);
		}

		void bDocument_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			// The dialog opens in the quality root; RestoreDirectory puts the process's current
			// directory back after the dialog closes.
			dlg.InitialDirectory = DataSource.QualityRoot;
			dlg.Multiselect = false;
			dlg.RestoreDirectory = true;

			// The prefix test ignores case. With root C:\Quality, a pick of c:\quality\a.pdf is
			// taken, while D:\a.pdf is dropped with no message and the box keeps its old text.
			if(dlg.ShowDialog() == DialogResult.OK)
				if(dlg.FileName.StartsWith(DataSource.QualityRoot, StringComparison.OrdinalIgnoreCase))
					tbDocument.Text = dlg.FileName;
		}

		/// <summary>
		/// Salva le modifiche al documento di riferimento
		/// </summary>
		void bAccept_Click(object sender, EventArgs e)
		{
			// The same rule is checked again because the file may have been removed after the path
			// was entered.
			if(tbName.Text.Length > 0 && (tbDocument.Text.Length == 0 || File.Exists(tbDocument.Text)))
			{
				// The values are copied before saving, so a failed save leaves them on the
				// document while the tab stays open.
				_document.Name = tbName.Text;
				_document.Description = tbDescription.Text;
				_document.Document = tbDocument.Text;

				Cursor = Cursors.WaitCursor;

				try
				{
					_document.Save();
					
					// DocumentAccepted is raised only after Save returns without throwing.
					EventsProxy.Manager.RaiseDocumentAccepted(this, new JobQualityDocumentEventArgs(_document));
					
					TabStrip.CloseTab(this);
				}
				catch(Exception ex)
				{
					FENLERENMessageBox.Show(ex);
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}
		#endregion

		#region Codice generato
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				EventsProxy.Manager.ReferenceDeleted -= OnReferenceDeleted;
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// bDocument and the labels live only as locals and are reached afterwards through the
		/// Controls collection; Accept starts disabled until a TextChanged handler enables it.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bAccept = new System.Windows.Forms.Button();
			this.tbDocument = new System.Windows.Forms.TextBox();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label lDocument = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lDescription = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lName = new System.Windows.Forms.Label();
			System.Windows.Forms.Button bDocument = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lDocument
			// 
			lDocument.Location = new System.Drawing.Point(5, 95);
			lDocument.Name = "lDocument";
			lDocument.Size = new System.Drawing.Size(100, 20);
			lDocument.TabIndex = 4;
			lDocument.Text = "LDOCUMENT";
			lDocument.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lDescription
			// 
			lDescription.Location = new System.Drawing.Point(5, 30);
			lDescription.Name = "lDescription";
			lDescription.Size = new System.Drawing.Size(100, 20);
			lDescription.TabIndex = 2;
			lDescription.Text = "LDESCRIPTION";
			lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lName
			// 
			lName.Location = new System.Drawing.Point(5, 5);
			lName.Name = "lName";
			lName.Size = new System.Drawing.Size(100, 20);
			lName.TabIndex = 0;
			lName.Text = "LNAME";
			lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bDocument
			// 
			bDocument.Location = new System.Drawing.Point(365, 93);
			bDocument.Name = "bDocument";
			bDocument.Size = new System.Drawing.Size(75, 23);
			bDocument.TabIndex = 6;
			bDocument.Text = "BDOCUMENT";
			bDocument.UseVisualStyleBackColor = true;
			bDocument.Click += new EventHandler(bDocument_Click);
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(240, 130);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 8;
			this.bCancel.Text = "BCANCEL";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(bCancel_Click);
			// 
			// bAccept
			// 
			this.bAccept.Enabled = false;
			this.bAccept.Location = new System.Drawing.Point(130, 130);
			this.bAccept.Name = "bAccept";
			this.bAccept.Size = new System.Drawing.Size(75, 23);
			this.bAccept.TabIndex = 7;
			this.bAccept.Text = "BACCEPT";
			this.bAccept.UseVisualStyleBackColor = true;
			this.bAccept.Click += new EventHandler(bAccept_Click);
			// 
			// tbDocument
			// 
			this.tbDocument.Location = new System.Drawing.Point(110, 95);
			this.tbDocument.Name = "tbDocument";
			this.tbDocument.Size = new System.Drawing.Size(250, 20);
			this.tbDocument.TabIndex = 5;
			this.tbDocument.TextChanged += new EventHandler(tbDocument_TextChanged);
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(110, 30);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ScrollBars = ScrollBars.Vertical;
			this.tbDescription.Size = new System.Drawing.Size(250, 60);
			this.tbDescription.TabIndex = 3;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(110, 5);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(250, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// EditReferenceControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(bDocument);
			this.Controls.Add(this.tbDocument);
			this.Controls.Add(lDocument);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(lDescription);
			this.Controls.Add(this.tbName);
			this.Controls.Add(lName);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bAccept);
			this.Name = "EditReferenceControl";
			this.Size = new System.Drawing.Size(445, 165);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
