/*
 * Edits one production phase inside a tab. The constructor copies the phase's name, description,
 * type and position into the controls and subscribes to the shared PhaseDeleted event. Accept
 * writes the values back onto the same phase object, saves it, raises PhaseAccepted and closes the
 * tab; if the save throws, the error is shown and the tab stays open. Cancel, or deletion of the
 * edited phase elsewhere, closes the tab without saving, and Dispose removes the event
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Phase
{
	/// <summary>
	/// User control for insert et edit database item primary data
	/// </summary>
	public class EditPhaseControl : TabStripControl
	{
		#region Campi di lavoro
		/// <summary>
		/// The phase being edited; Accept writes the edited values onto this object before calling
		/// Save on it.
		/// </summary>
		readonly IJobQualityProductionPhase _phase = null;
		#endregion

		#region Componenti
		#region Costanti
		const string ControlLabelPrefix = "TSIEDITPHASE_";
		#endregion		
		// UI
		#region Buttons
		private TextBox tbDescription;
		private Button bCancel;
		private Button bAccept;
		private TextBox tbName;
		private ComboBox cbTypology;
		private NumericUpDown nudPosition;
		#endregion
		private System.ComponentModel.IContainer components = null;
		#endregion

		public string Caption
		{
			get { return Translator.Run("TSIEDITPHASE_CAPTION"); }
		}
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public EditPhaseControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionPhase phase, bool isNewPhase) : base(container, dataSource)
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
			Translator.Run(ControlLabelPrefix, this, true);			
			
			// The name can be changed only for a new phase.
			if(!isNewPhase)
				tbName.ReadOnly = true;
			
			_phase = phase;
			
			tbName.Text = _phase.Name;
			tbDescription.Text = _phase.Description;
			
			// Must run after the phase is assigned, since it reads the phase's type.
			FillTypology();
			
			// The position must lie between 0 and 1000, the range of the up-down control, or
			// assigning it throws.
			nudPosition.Value = _phase.Position;
			
			// Dispose removes this handler again; without that, the manager would keep calling the
			// handler of a closed tab.
			EventsProxy.Manager.PhaseDeleted += OnPhaseDeleted;
		}
		
		void FillTypology()
		{
			// Selects the entry that matches the phase's type, or the first entry when none
			// matches.
			JobQualityPhaseTypeDescriptor[] types = JobQualityPhase.GetTypesDescription();
			
			cbTypology.Items.Clear();
			
			for(int index = 0; index < types.Length; index++)
			{
				cbTypology.Items.Add(types[index]);
				
				// The loop does not stop at a match, so if two descriptors share the phase's type,
				// the later one ends up selected.
				if(types[index].Type == _phase.Type)
					cbTypology.SelectedIndex = index;
			}
			
			// This needs at least one descriptor: with an empty list, setting index 0 throws.
			if(cbTypology.SelectedIndex < 0)
				cbTypology.SelectedIndex = 0;
		}
		
		void OnPhaseDeleted(object sender, JobQualityPhaseEventArgs e)
		{
			if(e.Phase.Equals(_phase))
				TabStrip.CloseTab(this);
		}
		
		#region Event handlers
		void tbName_TextChanged(object sender, EventArgs e)
		{
			// Only a name is required; setting the name in the constructor already runs this, so
			// Accept starts enabled for a named phase.
			bAccept.Enabled = tbName.Text.Length > 0;
		}
		
		void bAccept_Click(object sender, EventArgs e)
		{
			if(tbName.Text.Length > 0)
			{
				_phase.Name = tbName.Text;
				_phase.Description = tbDescription.Text;
				// The drop-down list style and the fill step keep an item selected here.
				_phase.Type = (cbTypology.SelectedItem as JobQualityPhaseTypeDescriptor).Type;
				// DecimalPlaces keeps its default of zero, so the cast drops no fraction.
				_phase.Position = (int) nudPosition.Value;
			
				Cursor = Cursors.WaitCursor;

				try
				{
					_phase.Save();
					
					// Reached only after Save returns; an exception skips both the event and
					// closing the tab.
					EventsProxy.Manager.RaisePhaseAccepted(this, new JobQualityPhaseEventArgs(_phase));
					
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

		void bCancel_Click(object sender, EventArgs e)
		{
			TabStrip.CloseTab(this);
		}
		#endregion

		#region Codice generato
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				EventsProxy.Manager.PhaseDeleted -= OnPhaseDeleted;
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Minimum keeps its default of 0 and Maximum is set to 1000, giving the range the
		/// constructor depends on; Accept starts disabled until the name handler enables it.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbDescription = new TextBox();
			this.bCancel = new Button();
			this.bAccept = new Button();
			this.tbName = new TextBox();
			this.cbTypology = new ComboBox();
			this.nudPosition = new NumericUpDown();
			Label lDescription = new Label();
			Label lName = new Label();
			Label lTypology = new Label();
			Label lPosition = new Label();
			((System.ComponentModel.ISupportInitialize)(this.nudPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// lDescription
			// 
			lDescription.Location = new System.Drawing.Point(5, 30);
			lDescription.Name = "lDescription";
			lDescription.Size = new System.Drawing.Size(150, 20);
			lDescription.TabIndex = 2;
			lDescription.Text = "LDESCRIPTION";
			lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lName
			// 
			lName.Location = new System.Drawing.Point(5, 5);
			lName.Name = "lName";
			lName.Size = new System.Drawing.Size(150, 20);
			lName.TabIndex = 0;
			lName.Text = "LNAME";
			lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lTypology
			// 
			lTypology.Location = new System.Drawing.Point(5, 95);
			lTypology.Name = "lTypology";
			lTypology.Size = new System.Drawing.Size(150, 20);
			lTypology.TabIndex = 4;
			lTypology.Text = "LTYPOLOGY";
			lTypology.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lPosition
			// 
			lPosition.Location = new System.Drawing.Point(5, 120);
			lPosition.Name = "lPosition";
			lPosition.Size = new System.Drawing.Size(150, 20);
			lPosition.TabIndex = 6;
			lPosition.Text = "LPOSITION";
			lPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(260, 160);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 9;
			this.bCancel.Text = "BCANCEL";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(bCancel_Click);
			// 
			// bAccept
			// 
			this.bAccept.Enabled = false;
			this.bAccept.Location = new System.Drawing.Point(130, 160);
			this.bAccept.Name = "bAccept";
			this.bAccept.Size = new System.Drawing.Size(75, 23);
			this.bAccept.TabIndex = 8;
			this.bAccept.Text = "BACCEPT";
			this.bAccept.UseVisualStyleBackColor = true;
			this.bAccept.Click += new EventHandler(bAccept_Click);
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(160, 5);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(300, 20);
			this.tbName.TabIndex = 1;
			this.tbName.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// cbTypology
			// 
			this.cbTypology.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTypology.FormattingEnabled = true;
			this.cbTypology.Location = new System.Drawing.Point(160, 95);
			this.cbTypology.Name = "cbTypology";
			this.cbTypology.Size = new System.Drawing.Size(300, 21);
			this.cbTypology.TabIndex = 5;
			// 
			// nudPosition
			// 
			this.nudPosition.Location = new System.Drawing.Point(160, 120);
			this.nudPosition.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.nudPosition.Name = "nudPosition";
			this.nudPosition.Size = new System.Drawing.Size(50, 20);
			this.nudPosition.TabIndex = 7;
			// 
			// EditPhaseControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nudPosition);
			this.Controls.Add(lPosition);
			this.Controls.Add(this.cbTypology);
			this.Controls.Add(lTypology);
			this.Controls.Add(this.tbName);
			this.Controls.Add(lName);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bAccept);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(lDescription);
			this.Name = "EditPhaseControl";
			this.Size = new System.Drawing.Size(465, 190);
			((System.ComponentModel.ISupportInitialize)(this.nudPosition)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
