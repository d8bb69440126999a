/*
 * Lists quality accounts in a read-only, single-select grid bound to bsAccounts, with a navigator
 * for paging and add, edit and delete buttons. Add and edit pass an account to
 * TabStrip.OpenEditAccount and leave the grid alone. Rows change only through a delete here or the
 * AccountAccepted event, which replaces a matching row or appends a new one. The constructor
 * subscribes to that event and Dispose unsubscribes, so the handler lives as long as the control.
 */
using System;
using System.Collections.Generic;
using FPQ = DorraLor.FPQuality;
using DorraLor.FPQuality.Components;
using System.Windows.Forms;
using DLKData = DorraLor.DLKData;
using Data = DorraLor.FPQuality.DataSources;
using DorraLor.Core.Forms;
using System.ComponentModel;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Account
{
	/// <summary>
	/// Tab page listing quality accounts, with add, edit and delete actions driven from the
	/// navigator toolbar.
	/// </summary>
	public class ViewAccountControl : TabStripControl
	{
		/// <summary>
		/// Key prefix for Translator.Run; Caption appends "CAPTION" to it, giving
		/// "TSIVIEWACCOUNT_CAPTION".
		/// </summary>
		private const string ControlLabelPrefix = "TSIVIEWACCOUNT_";

		private System.Windows.Forms.DataGridView dgvAccounts;
		private System.Windows.Forms.BindingNavigator bnAccounts;
		private System.Windows.Forms.BindingSource bsAccounts;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcName;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcDescription;
		/// <summary>
		/// The delete and edit buttons are fields, unlike the other navigator items, because the
		/// selection handler toggles them.
		/// </summary>
		private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorEditItem;

		#region Dispose method
		protected override void Dispose(bool disposing)
		{
			// Without this, the manager's event would keep a reference to this control and call
			// OnAccountAccepted after disposal.
			if (disposing)
				FPQ.Events.EventsProxy.Manager.AccountAccepted -= new JobQualityAccountEventHandler(this.OnAccountAccepted);
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Visual designer area
		/// <summary>
		/// Owns bsAccounts and bnAccounts, which are created with it, so Dispose releases them too.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The 25 and 75 fill weights split a 346-pixel grid into about 86 and 260 pixels.
		/// AddNewItem and DeleteItem are null, so the navigator takes no built-in action and only
		/// the click handlers here run.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ToolStripContainer tscMain;
			System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
			System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAccountControl));
			this.dgvAccounts = new System.Windows.Forms.DataGridView();
			this.dgvtbcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvtbcDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bsAccounts = new System.Windows.Forms.BindingSource(this.components);
			this.bnAccounts = new System.Windows.Forms.BindingNavigator(this.components);
			this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorEditItem = new System.Windows.Forms.ToolStripButton();
			tscMain = new System.Windows.Forms.ToolStripContainer();
			bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
			bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
			System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
			System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
			tscMain.ContentPanel.SuspendLayout();
			tscMain.TopToolStripPanel.SuspendLayout();
			tscMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAccounts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsAccounts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bnAccounts)).BeginInit();
			this.bnAccounts.SuspendLayout();
			this.SuspendLayout();
			// 
			// tscMain
			// 
			tscMain.BottomToolStripPanelVisible = false;
			tscMain.ContentPanel.Controls.Add(this.dgvAccounts);
			tscMain.ContentPanel.Size = new System.Drawing.Size(346, 336);
			tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
			tscMain.LeftToolStripPanelVisible = false;
			tscMain.Location = new System.Drawing.Point(0, 0);
			tscMain.Name = "tscMain";
			tscMain.RightToolStripPanelVisible = false;
			tscMain.Size = new System.Drawing.Size(346, 361);
			tscMain.TabIndex = 1;
			tscMain.TopToolStripPanel.Controls.Add(this.bnAccounts);
			// 
			// dgvAccounts
			// 
			this.dgvAccounts.AllowUserToAddRows = false;
			this.dgvAccounts.AllowUserToDeleteRows = false;
			this.dgvAccounts.AutoGenerateColumns = false;
			this.dgvAccounts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvAccounts.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvAccounts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvAccounts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.dgvtbcName,
				this.dgvtbcDescription});
			this.dgvAccounts.DataSource = this.bsAccounts;
			defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
			defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.NotSet;
			this.dgvAccounts.DefaultCellStyle = defaultCellStyle;
			this.dgvAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvAccounts.Location = new System.Drawing.Point(0, 0);
			this.dgvAccounts.MultiSelect = false;
			this.dgvAccounts.Name = "dgvAccounts";
			this.dgvAccounts.ReadOnly = true;
			this.dgvAccounts.RowHeadersVisible = false;
			this.dgvAccounts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvAccounts.Size = new System.Drawing.Size(346, 336);
			this.dgvAccounts.TabIndex = 0;
			this.dgvAccounts.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAccounts_CellDoubleClick);
			this.dgvAccounts.SelectionChanged += new System.EventHandler(this.dgvAccounts_SelectionChanged);
			// 
			// dgvtbcName
			// 
			this.dgvtbcName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvtbcName.DataPropertyName = "Name";
			this.dgvtbcName.FillWeight = 25F;
			this.dgvtbcName.HeaderText = "DGVTBCNAME";
			this.dgvtbcName.Name = "dgvtbcName";
			this.dgvtbcName.ReadOnly = true;
			// 
			// dgvtbcDescription
			// 
			this.dgvtbcDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvtbcDescription.DataPropertyName = "Description";
			this.dgvtbcDescription.FillWeight = 75F;
			this.dgvtbcDescription.HeaderText = "DGVTBCDESCRIPTION";
			this.dgvtbcDescription.Name = "dgvtbcDescription";
			this.dgvtbcDescription.ReadOnly = true;
			// 
			// bsAccounts
			// 
			this.bsAccounts.AllowNew = false;
			this.bsAccounts.DataSource = typeof(DorraLor.DLKData.JobQualityAccount);
			this.bsAccounts.Sort = "";
			// 
			// bnAccounts
			// 
			this.bnAccounts.AddNewItem = null;
			this.bnAccounts.BindingSource = this.bsAccounts;
			this.bnAccounts.CountItem = bindingNavigatorCountItem;
			this.bnAccounts.CountItemFormat = "/ {0}";
			this.bnAccounts.DeleteItem = null;
			this.bnAccounts.Dock = System.Windows.Forms.DockStyle.None;
			this.bnAccounts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				bindingNavigatorMoveFirstItem,
				bindingNavigatorMovePreviousItem,
				bindingNavigatorSeparator,
				bindingNavigatorPositionItem,
				bindingNavigatorCountItem,
				bindingNavigatorSeparator1,
				bindingNavigatorMoveNextItem,
				bindingNavigatorMoveLastItem,
				bindingNavigatorSeparator2,
				bindingNavigatorAddNewItem,
				this.bindingNavigatorDeleteItem,
				this.bindingNavigatorEditItem});
			this.bnAccounts.Location = new System.Drawing.Point(3, 0);
			this.bnAccounts.MoveFirstItem = bindingNavigatorMoveFirstItem;
			this.bnAccounts.MoveLastItem = bindingNavigatorMoveLastItem;
			this.bnAccounts.MoveNextItem = bindingNavigatorMoveNextItem;
			this.bnAccounts.MovePreviousItem = bindingNavigatorMovePreviousItem;
			this.bnAccounts.Name = "bnAccounts";
			this.bnAccounts.PositionItem = bindingNavigatorPositionItem;
			this.bnAccounts.Size = new System.Drawing.Size(273, 25);
			this.bnAccounts.TabIndex = 0;
			// 
			// bindingNavigatorCountItem
			// 
			bindingNavigatorCountItem.AccessibleName = "";
			bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
			bindingNavigatorCountItem.Size = new System.Drawing.Size(30, 22);
			bindingNavigatorCountItem.Text = "/ {0}";
			bindingNavigatorCountItem.ToolTipText = "BNLBLCOUNTITEM";
			// 
			// bindingNavigatorMoveFirstItem
			// 
			bindingNavigatorMoveFirstItem.AccessibleName = "";
			bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			bindingNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveFirstItem.Image")));
			bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
			bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
			bindingNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
			bindingNavigatorMoveFirstItem.Text = "BNBTNMOVEFIRSTITEM";
			// 
			// bindingNavigatorMovePreviousItem
			// 
			bindingNavigatorMovePreviousItem.AccessibleName = "";
			bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			bindingNavigatorMovePreviousItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMovePreviousItem.Image")));
			bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
			bindingNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
			bindingNavigatorMovePreviousItem.Size = new System.Drawing.Size(23, 22);
			bindingNavigatorMovePreviousItem.Text = "BNBTNMOVEPREVIOUSITEM";
			// 
			// bindingNavigatorSeparator
			// 
			bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
			bindingNavigatorSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// bindingNavigatorPositionItem
			// 
			bindingNavigatorPositionItem.AccessibleName = "";
			bindingNavigatorPositionItem.AutoSize = false;
			bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
			bindingNavigatorPositionItem.Size = new System.Drawing.Size(50, 21);
			bindingNavigatorPositionItem.Text = "0";
			bindingNavigatorPositionItem.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			bindingNavigatorPositionItem.ToolTipText = "BNTBXPOSITIONITEM";
			// 
			// bindingNavigatorSeparator1
			// 
			bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
			bindingNavigatorSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// bindingNavigatorMoveNextItem
			// 
			bindingNavigatorMoveNextItem.AccessibleName = "";
			bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			bindingNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveNextItem.Image")));
			bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
			bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
			bindingNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
			bindingNavigatorMoveNextItem.Text = "BNBTNMOVENEXTITEM";
			// 
			// bindingNavigatorMoveLastItem
			// 
			bindingNavigatorMoveLastItem.AccessibleName = "";
			bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			bindingNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveLastItem.Image")));
			bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
			bindingNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
			bindingNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
			bindingNavigatorMoveLastItem.Text = "BNBTNMOVELASTITEM";
			// 
			// bindingNavigatorSeparator2
			// 
			bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
			bindingNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// bindingNavigatorAddNewItem
			// 
			bindingNavigatorAddNewItem.AccessibleName = "";
			bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			bindingNavigatorAddNewItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorAddNewItem.Image")));
			bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
			bindingNavigatorAddNewItem.RightToLeftAutoMirrorImage = true;
			bindingNavigatorAddNewItem.Size = new System.Drawing.Size(23, 22);
			bindingNavigatorAddNewItem.Text = "BNBTNADDNEWITEM";
			bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
			// 
			// bindingNavigatorDeleteItem
			// 
			this.bindingNavigatorDeleteItem.AccessibleName = "";
			this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorDeleteItem.Enabled = false;
			this.bindingNavigatorDeleteItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorDeleteItem.Image")));
			this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
			this.bindingNavigatorDeleteItem.RightToLeftAutoMirrorImage = true;
			this.bindingNavigatorDeleteItem.Size = new System.Drawing.Size(23, 22);
			this.bindingNavigatorDeleteItem.Text = "BNBTNDELETEITEM";
			this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
			// 
			// bindingNavigatorEditItem
			// 
			this.bindingNavigatorEditItem.AccessibleName = "";
			this.bindingNavigatorEditItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorEditItem.Enabled = false;
			this.bindingNavigatorEditItem.Image = global::DorraLor.FPQuality.Properties.Resources.pencil;
			this.bindingNavigatorEditItem.Name = "bindingNavigatorEditItem";
			this.bindingNavigatorEditItem.RightToLeftAutoMirrorImage = true;
			this.bindingNavigatorEditItem.Size = new System.Drawing.Size(23, 22);
			this.bindingNavigatorEditItem.Text = "BNBTNEDITITEM";
			this.bindingNavigatorEditItem.Click += new System.EventHandler(this.bindingNavigatorEditItem_Click);
			// 
			// ViewAccountControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(tscMain);
			this.Name = "ViewAccountControl";
			this.Size = new System.Drawing.Size(346, 361);
			tscMain.ContentPanel.ResumeLayout(false);
			tscMain.TopToolStripPanel.ResumeLayout(false);
			tscMain.TopToolStripPanel.PerformLayout();
			tscMain.ResumeLayout(false);
			tscMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAccounts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bsAccounts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bnAccounts)).EndInit();
			this.bnAccounts.ResumeLayout(false);
			this.bnAccounts.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructor
		public ViewAccountControl(TabStrip container, DLKData.DLKitDataSource dataSource, DLKData.JobQualityProductionAccountCollection accountCollection)
			: base(container, dataSource)
		{
			// This must run first, because the translator calls and the binding below use controls
			// created here.
			this.InitializeComponent();
			this.Dock = DockStyle.Fill;

			Translator.Run(ControlLabelPrefix, this, true);
			Translator.Run(ControlLabelPrefix, this.dgvAccounts);
			Translator.Run(ControlLabelPrefix, this.bnAccounts);

			// assegna la collection
			this.bsAccounts.DataSource = accountCollection;

			// Keeps this grid in step with accounts accepted elsewhere.
			FPQ.Events.EventsProxy.Manager.AccountAccepted += new JobQualityAccountEventHandler(this.OnAccountAccepted);
		}
		#endregion

		#region Events handlers

		#region DataGridView dgvAccounts
		private void dgvAccounts_SelectionChanged(object sender, EventArgs e)
		{
			// Both buttons start disabled and are enabled only while a row is selected.
			this.bindingNavigatorDeleteItem.Enabled =
				this.bindingNavigatorEditItem.Enabled = dgvAccounts.SelectedRows.Count > 0;
		}
		#endregion

		#region Binding Navigator bnAccounts
		private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
		{
			// Resetting the cursor in finally keeps it from staying busy if opening the editor
			// throws.
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// The grid is not changed here; a new account appears only through
				// OnAccountAccepted.
				TabStrip.OpenEditAccount(this.DataSource, this.DataSource.CreateJobQualityAccount());
			}
			catch (Exception ex)
			{
				FENLERENMessageBox.Show(ex);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Does nothing unless Current is non-null and the user answers Yes.
		/// </summary>
		private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
		{
			DLKData.IJobQualityProductionAccount account = this.Current;
			if (account != null)
			{
				if (FENLERENMessageBox.Show(Translator.QuestionMsgBoxCaption, Translator.QuestionLabelDELETEACCOUNT, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.Cursor = Cursors.WaitCursor;
					try
					{
						// The index is read before Delete and bounds-checked, so an account
						// missing from the list (IndexOf gives -1) is still deleted without
						// touching the grid.
						int index = bsAccounts.IndexOf(account);
						account.Delete();
						if (index >= 0 & index < bsAccounts.Count) bsAccounts.RemoveAt(index);
						// Raised only when Delete did not throw, after the row is gone, and
						// carries the deleted account.
						EventsProxy.Manager.RaiseAccountDeleted(this, new JobQualityAccountEventArgs(account));
					}
					catch (Exception ex)
					{
						// If Delete throws, the row stays in the grid and no event is raised.
						FENLERENMessageBox.Show(Translator.ErrorMsgBoxCaption, ex);
					}
					finally
					{
						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		private void bindingNavigatorEditItem_Click(object sender, EventArgs e)
		{
			DLKData.IJobQualityProductionAccount account = this.Current;
			if (account != null)
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					TabStrip.OpenEditAccount(this.DataSource, account, false);
				}
				catch (Exception ex)
				{
					FENLERENMessageBox.Show(ex);
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}
		#endregion

		/// <summary>
		/// Does nothing when no row is selected, because the edit handler gets a null Current.
		/// </summary>
		private void dgvAccounts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Acts on the selected row, not on e.RowIndex, so it behaves exactly like the edit
			// button.
			this.bindingNavigatorEditItem_Click(sender, e);
		}
		#endregion

		#region Event Manager interface reactions
		/// <summary>
		/// Replaces the first row whose account Equals the accepted one; with no match the account
		/// is appended, which is how new accounts reach this grid.
		/// </summary>
		private void OnAccountAccepted(object sender, JobQualityAccountEventArgs e)
		{
			bool found = false;
			for (int i = 0; i < bsAccounts.Count; i++)
			{
				// Items that are not IJobQualityProductionAccount are skipped. For example, with
				// three accounts and a match at index 1, row 1 is replaced and the loop stops.
				DLKData.IJobQualityProductionAccount account = this.bsAccounts[i] as DLKData.IJobQualityProductionAccount;
				if (account != null && account.Equals(e.Account))
				{
					// Sostituisce l'account
					this.bsAccounts[i] = e.Account;
					found = true;
					break;
				}
			}
			// non ha trovato l'elemento nel controllo, quindi si assume
			// che si tratti di un nuovo inserimento e quindi viene aggiunto
			if(!found) this.bsAccounts.Add(e.Account);
		}
		#endregion

		#region Exposed properties
		public string Caption
		{
			// The caption is looked up again on every read.
			get { return Translator.Run(ControlLabelPrefix + "CAPTION"); }
		}

		/// <summary>
		/// Null unless exactly one row is selected and its index lies inside the binding source;
		/// callers must check for null.
		/// </summary>
		public DLKData.IJobQualityProductionAccount Current
		{
			get
			{
				// MultiSelect is off, so at most one row can be selected.
				if (dgvAccounts.SelectedRows.Count == 1)
				{
					// The grid row index is used as the index into bsAccounts, because the grid's
					// DataSource is that binding source.
					int index = dgvAccounts.SelectedRows[0].Index;
					if (index >= 0 && index < this.bsAccounts.Count)
						return this.bsAccounts[index] as DLKData.IJobQualityProductionAccount;
				}

				// This is reached when nothing is selected, for example when the list is empty.
				return null;
			}
		}
		#endregion
	}
}
