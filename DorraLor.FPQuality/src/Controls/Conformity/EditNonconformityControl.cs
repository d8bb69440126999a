using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.DataSources;
using DorraLor.FPQuality.Events;
using DorraLor.FPQuality.Properties;

namespace DorraLor.FPQuality.Controls.Conformity {
	/// <summary>
	/// Summary description for EditNonconformityControl.
	/// </summary>
	public class EditNonconformityControl : TabStripControl {
		/// <summary>
		/// Prefisso per le chiavi di internazionalizzazione
		/// </summary>
		private const string ControlLabelPrefix = "TSIEDITNONCONFORMITY_";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Controls

		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bAccept;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Button bUnlink;
		private System.Windows.Forms.Button bLink;
		private System.Windows.Forms.Label lSolutionToLink;
		private System.Windows.Forms.Label lSolutionLinked;
		private System.Windows.Forms.TreeView tvSolutionToLink;
		private System.Windows.Forms.TreeView tvSolutionLinked;

		#endregion Controls

		#region Fields

		/// <summary>
		/// Non conformità che stiamo gestendo
		/// </summary>
		private readonly IJobQualityProductionNonconformity _nonconformity = null;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Costruttore di default
		/// </summary>
		/// <param name="container">TabStrip che contiene il controllo</param>
		/// <param name="dataSource">DataSource per la connessione a'dati</param>
		/// <param name="nonconformity">Non conformità da inserire o aggiornare</param>
		/// <param name="isNewNonconformity">
		/// Se è true indica una non conformità nuova e possiamo modificarne il nome.
		/// Se false il nome della non conformità non è modificabile.
		/// </param>
		public EditNonconformityControl(
			TabStrip container,
			DLKitDataSource dataSource,
			IJobQualityProductionNonconformity nonconformity,
			bool isNewNonconformity
		) : base(container, dataSource) {
			// Designer setup must come first: every control field below is null until it runs.
			InitializeComponent();

			this.Dock = DockStyle.Fill;

			// Labels are translated before the data is written, so the name and description set
			// next are never overwritten by a translation key.
			Translator.Run(ControlLabelPrefix, this, true);

			// Only a new nonconformity may be renamed; tree nodes and events use the name as the
			// key, so an existing one keeps its name.
			if (isNewNonconformity)
				tbName.ReadOnly = false;
			else
				tbName.ReadOnly = true;

			// Ci facciamo dare la non conformità in lavorazione
			_nonconformity = nonconformity;

			// Scriviamo i dati da modificare o inserire
			tbName.Text = _nonconformity.Name;
			tbDescription.Text = _nonconformity.Description;

			// Inizializziamo le soluzioni alle non conformità
			FillSolutionToLink();
			// The available list comes from the data source and the linked list from the
			// nonconformity itself, so one solution can appear in both trees at once.
			FillSolutionLinked();

			// Registriamo gli eventi
			EventsProxy.Manager.NonconformityDeleted += OnNonconformityDeleted;
			// These handlers are added to a shared manager and are removed in Dispose, so the
			// manager does not keep a reference to this control after it is disposed.
			EventsProxy.Manager.NonconformitySolutionAccepted += OnNonconformitySolutionAccepted;
			EventsProxy.Manager.NonconformitySolutionDeleted += OnNonconformitySolutionDeleted;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Restituisce la didascalia del controllo
		/// </summary>
		/// <remarks>
		/// Nelle sottoclassi ridefinire per restituire la didascalia corretta
		/// </remarks>
		public string Caption {
			get { return Translator.Run("TSIEDITNONCONFORMITY_CAPTION"); }
		}

		#endregion Properties

		#region Methods

		#region BaseClass

		/// <summary>
		/// Rilascia le risorse impiegate
		/// </summary>
		/// <param name="disposing">true se si stanno rilasciando risorse gestite altrimenti false</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				EventsProxy.Manager.NonconformityDeleted -= OnNonconformityDeleted;
				EventsProxy.Manager.NonconformitySolutionAccepted -= OnNonconformitySolutionAccepted;
				EventsProxy.Manager.NonconformitySolutionDeleted -= OnNonconformitySolutionDeleted;
			}
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion BaseClass

		#region Events

		/// <summary>
		/// Viene chiamato quando la non conformità viene cancellata
		/// </summary>
		/// <param name="sender">Chi manda l'evento</param>
		/// <param name="e">Parametri dell'evento</param>
		private void OnNonconformityDeleted(object sender, JobQualityNonconformityEventArgs e) {
			// Only the deletion of this nonconformity closes the tab; deleting another one does
			// nothing here.
			if (e.Nonconformity.Equals(_nonconformity))
				TabStrip.CloseTab(this);
		}

		/// <summary>
		/// Viene chiamato quando una soluzione viene accettata
		/// </summary>
		/// <param name="sender">Chi manda l'evento</param>
		/// <param name="e">Parametri dell'evento</param>
		private void OnNonconformitySolutionAccepted(object sender, JobQualityNonconformitySolutionEventArgs e) {
			// The node key is the solution name, so a solution that is already listed under the
			// same name is not added a second time.
			if (!tvSolutionToLink.Nodes.ContainsKey(e.Solution.Name)) {
				TreeNode tn = new TreeNode();
				tn.Name = tn.Text = e.Solution.Name;
				tn.ToolTipText = e.Solution.Description;
				tn.Tag = e.Solution;
				tn.Checked = false;
				tvSolutionToLink.Nodes.Add(tn);
			}
		}

		/// <summary>
		/// Viene chiamato quando una soluzione viene cancellata
		/// </summary>
		/// <param name="sender">Chi manda l'evento</param>
		/// <param name="e">Parametri dell'evento</param>
		private void OnNonconformitySolutionDeleted(object sender, JobQualityNonconformitySolutionEventArgs e) {
			// RemoveByKey does nothing when no node has that key, so this can run whether or not
			// the solution is shown in either tree.
			tvSolutionToLink.Nodes.RemoveByKey(e.Solution.Name);
			tvSolutionLinked.Nodes.RemoveByKey(e.Solution.Name);
		}

		#endregion Events

		/// <summary>
		/// Carica le soluzioni alla non conformità collegate alla non conformità
		/// </summary>
		private void FillSolutionLinked() {
			// BeginUpdate and EndUpdate stop the tree from redrawing on every Add; the finally
			// block ensures EndUpdate runs even if reading Solutions throws.
			tvSolutionLinked.BeginUpdate();
			try {
				// The tree is rebuilt from scratch after each link or unlink, so any check marks
				// on linked nodes are cleared.
				tvSolutionLinked.Nodes.Clear();
				foreach (IJobQualityProductionNonconformitySolution jqpns in _nonconformity.Solutions) {
					TreeNode tn = new TreeNode();
					tn.Name = tn.Text = jqpns.Name;
					tn.ToolTipText = jqpns.Description;
					tn.Tag = jqpns;
					tn.Checked = false;
					tvSolutionLinked.Nodes.Add(tn);
				}
			}
			finally {
				tvSolutionLinked.EndUpdate();
			}
		}

		/// <summary>
		/// Carica le soluzioni di non conformità da collegare
		/// </summary>
		private void FillSolutionToLink() {
			tvSolutionToLink.BeginUpdate();
			try {
				tvSolutionToLink.Nodes.Clear();
				// The whole catalogue is listed, including solutions that are already linked.
				foreach (IJobQualityProductionNonconformitySolution jqpns in DataSource.GetJobQualityNonconformitySolution()) {
					#region TreeView
					TreeNode tn = new TreeNode();
					tn.Name = tn.Text = jqpns.Name;
					tn.ToolTipText = jqpns.Description;
					tn.Tag = jqpns;
					tn.Checked = false;
					tvSolutionToLink.Nodes.Add(tn);
					#endregion TreeView
				}
			}
			finally {
				tvSolutionToLink.EndUpdate();
			}
		}

		#region Events

		private void tbName_TextChanged(object sender, EventArgs e) {
			// An empty name disables Accept; whitespace alone still counts as a name.
			bAccept.Enabled = (tbName.Text.Length > 0);
		}

		private void bAccept_Click(object sender, EventArgs e) {
			// Accept is checked here as well as through the button state, so an empty name is
			// never saved.
			if (tbName.Text.Length > 0) {
				// The name and description are written to the object before Save. If Save fails
				// they stay changed in memory and the tab stays open.
				_nonconformity.Name = tbName.Text;
				_nonconformity.Description = tbDescription.Text;
				this.Cursor = Cursors.WaitCursor;
				try {
					// Scriviamo la non conformità poi chiudiamo il TabPage
					_nonconformity.Save();
					// The event is raised and the tab closed only after Save succeeds, so other
					// screens never hear of a save that failed.
					EventsProxy.Manager.RaiseNonconformityAccepted(this, new JobQualityNonconformityEventArgs(_nonconformity));
					TabStrip.CloseTab(this);
				}
				catch (Exception Ex) {
					FENLERENMessageBox.Show(Ex);
				}
				finally {
					this.Cursor = Cursors.Default;
				}
			}
		}

		private void bCancel_Click(object sender, EventArgs e) {
			TabStrip.CloseTab(this);
		}

		/// <summary>
		/// Viene chiamato quando viene premuto il pulsante per collegare le soluzioni alla non conformità
		/// </summary>
		/// <param name="sender">Chi ha inviato l'evento</param>
		/// <param name="e">Parametri dell'evento</param>
		private void bLink_Click(object sender, EventArgs e) {
			try {
				// Only checked nodes whose Tag is a solution are collected; if nothing is checked,
				// no call reaches the nonconformity.
				List<IJobQualityProductionNonconformitySolution> solutions = new List<IJobQualityProductionNonconformitySolution>();
				foreach (TreeNode tn in tvSolutionToLink.Nodes) {
					if (tn.Checked) {
						IJobQualityProductionNonconformitySolution solution = tn.Tag as IJobQualityProductionNonconformitySolution;
						if (solution != null)
							solutions.Add(solution);
					}
				}
				if (solutions.Count > 0) {
					// Colleghiamo le soluzioni alla non conformità
					_nonconformity.AddSolution(solutions);

					// Aggiorniamo la tree view
					FillSolutionLinked();
				}
			}
			catch (Exception Ex) {
				FENLERENMessageBox.Show(Ex);
			}
		}

		/// <summary>
		/// Viene chiamato quando viene premuto il pulsante per scollegare le soluzioni alla non conformità
		/// </summary>
		/// <param name="sender">Chi ha inviato l'evento</param>
		/// <param name="e">Parametri dell'evento</param>
		private void bUnlink_Click(object sender, EventArgs e) {
			try {
				// This mirrors linking, but it reads the linked tree.
				List<IJobQualityProductionNonconformitySolution> solutions = new List<IJobQualityProductionNonconformitySolution>();
				foreach (TreeNode tn in tvSolutionLinked.Nodes) {
					if (tn.Checked) {
						IJobQualityProductionNonconformitySolution solution = tn.Tag as IJobQualityProductionNonconformitySolution;
						if (solution != null)
							solutions.Add(solution);
					}
				}
				if (solutions.Count > 0) {
					// Scollegiamo le soluzioni dalla non conformità
					_nonconformity.RemoveSolution(solutions);

					// Aggiorniamo la tree view
					FillSolutionLinked();
				}
			}
			catch (Exception Ex) {
				FENLERENMessageBox.Show(Ex);
			}
		}

		#endregion Events

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tvSolutionToLink = new System.Windows.Forms.TreeView();
			this.tvSolutionLinked = new System.Windows.Forms.TreeView();
			this.bUnlink = new System.Windows.Forms.Button();
			this.bLink = new System.Windows.Forms.Button();
			this.lSolutionToLink = new System.Windows.Forms.Label();
			this.lSolutionLinked = new System.Windows.Forms.Label();
			this.bCancel = new System.Windows.Forms.Button();
			this.bAccept = new System.Windows.Forms.Button();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label lDescription = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lName = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox gSolution = new System.Windows.Forms.GroupBox();
			gSolution.SuspendLayout();
			this.SuspendLayout();

			// lDescription
			lDescription.Location = new System.Drawing.Point(5, 60);
			lDescription.Name = "lDescription";
			lDescription.Size = new System.Drawing.Size(505, 20);
			lDescription.TabIndex = 2;
			lDescription.Text = "LDESCRIPTION";
			lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// lName
			lName.Location = new System.Drawing.Point(5, 5);
			lName.Name = "lName";
			lName.Size = new System.Drawing.Size(505, 20);
			lName.TabIndex = 0;
			lName.Text = "LNAME";
			lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// gSolution
			gSolution.Controls.Add(this.tvSolutionToLink);
			gSolution.Controls.Add(this.tvSolutionLinked);
			gSolution.Controls.Add(this.bUnlink);
			gSolution.Controls.Add(this.bLink);
			gSolution.Controls.Add(this.lSolutionToLink);
			gSolution.Controls.Add(this.lSolutionLinked);
			gSolution.Location = new System.Drawing.Point(5, 155);
			gSolution.Name = "gSolution";
			gSolution.Size = new System.Drawing.Size(505, 345);
			gSolution.TabIndex = 4;
			gSolution.TabStop = false;
			gSolution.Text = "GSOLUTION";

			// tvSolutionToLink
			this.tvSolutionToLink.CheckBoxes = true;
			this.tvSolutionToLink.Indent = 5;
			this.tvSolutionToLink.Location = new System.Drawing.Point(5, 40);
			this.tvSolutionToLink.Name = "tvSolutionToLink";
			this.tvSolutionToLink.ShowLines = false;
			this.tvSolutionToLink.ShowNodeToolTips = true;
			this.tvSolutionToLink.ShowPlusMinus = false;
			this.tvSolutionToLink.ShowRootLines = false;
			this.tvSolutionToLink.Size = new System.Drawing.Size(225, 300);
			this.tvSolutionToLink.TabIndex = 1;

			// tvSolutionLinked
			this.tvSolutionLinked.CheckBoxes = true;
			this.tvSolutionLinked.Indent = 5;
			this.tvSolutionLinked.Location = new System.Drawing.Point(275, 40);
			this.tvSolutionLinked.Name = "tvSolutionLinked";
			this.tvSolutionLinked.ShowLines = false;
			this.tvSolutionLinked.ShowNodeToolTips = true;
			this.tvSolutionLinked.ShowPlusMinus = false;
			this.tvSolutionLinked.ShowRootLines = false;
			this.tvSolutionLinked.Size = new System.Drawing.Size(225, 300);
			this.tvSolutionLinked.TabIndex = 3;

			// bUnlink
			this.bUnlink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navleft;
			this.bUnlink.BackgroundImageLayout = ImageLayout.Zoom;
			this.bUnlink.Location = new System.Drawing.Point(235, 210);
			this.bUnlink.Name = "bUnlink";
			this.bUnlink.Size = new System.Drawing.Size(35, 35);
			this.bUnlink.TabIndex = 5;
			this.bUnlink.UseVisualStyleBackColor = true;
			this.bUnlink.Click += new EventHandler(this.bUnlink_Click);

			// bLink
			this.bLink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navright;
			this.bLink.BackgroundImageLayout = ImageLayout.Zoom;
			this.bLink.Location = new System.Drawing.Point(235, 135);
			this.bLink.Name = "bLink";
			this.bLink.Size = new System.Drawing.Size(35, 35);
			this.bLink.TabIndex = 4;
			this.bLink.UseVisualStyleBackColor = true;
			this.bLink.Click += new EventHandler(this.bLink_Click);

			// lSolutionToLink
			this.lSolutionToLink.Location = new System.Drawing.Point(5, 20);
			this.lSolutionToLink.Name = "lSolutionToLink";
			this.lSolutionToLink.Size = new System.Drawing.Size(225, 20);
			this.lSolutionToLink.TabIndex = 0;
			this.lSolutionToLink.Text = "LSOLUTIONTOLINK";
			this.lSolutionToLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// lSolutionLinked
			this.lSolutionLinked.Location = new System.Drawing.Point(275, 20);
			this.lSolutionLinked.Name = "lSolutionLinked";
			this.lSolutionLinked.Size = new System.Drawing.Size(225, 20);
			this.lSolutionLinked.TabIndex = 2;
			this.lSolutionLinked.Text = "LSOLUTIONLINKED";
			this.lSolutionLinked.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// bCancel
			this.bCancel.Location = new System.Drawing.Point(285, 505);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 5;
			this.bCancel.Text = "BCANCEL";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(this.bCancel_Click);

			// bAccept
			this.bAccept.Enabled = false;
			this.bAccept.Location = new System.Drawing.Point(160, 505);
			this.bAccept.Name = "bAccept";
			this.bAccept.Size = new System.Drawing.Size(75, 23);
			this.bAccept.TabIndex = 4;
			this.bAccept.Text = "BACCEPT";
			this.bAccept.UseVisualStyleBackColor = true;
			this.bAccept.Click += new EventHandler(this.bAccept_Click);

			// tbDescription
			this.tbDescription.Location = new System.Drawing.Point(5, 85);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ScrollBars = ScrollBars.Vertical;
			this.tbDescription.Size = new System.Drawing.Size(505, 60);
			this.tbDescription.TabIndex = 3;

			// tbName
			this.tbName.Location = new System.Drawing.Point(5, 30);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(505, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);

			// EditNonconformityControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(gSolution);
			this.Controls.Add(this.tbName);
			this.Controls.Add(lName);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bAccept);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(lDescription);
			this.Name = "EditNonconformityControl";
			this.Size = new System.Drawing.Size(520, 540);
			gSolution.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer generated code

		#endregion Methods
	}
}
