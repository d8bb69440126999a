namespace DorraLor.FPQuality.Controls.Conformity
{
    partial class ViewNonconformityControl
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DorraLor.FPQuality.Events.EventsProxy.Manager.NonconformityAccepted -= OnNonconformityAccepted;
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewNonconformityControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bsNonconformities = new System.Windows.Forms.BindingSource(this.components);
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bnNonconformities = new System.Windows.Forms.BindingNavigator(this.components);
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorEditItem = new System.Windows.Forms.ToolStripButton();
            this.dgvtbcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.dgvNonconformities = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.bsNonconformities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bnNonconformities)).BeginInit();
            this.bnNonconformities.SuspendLayout();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.TopToolStripPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNonconformities)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingNavigatorSeparator2
            // 
            bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            bindingNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // bindingNavigatorCountItem
            // 
            bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            bindingNavigatorCountItem.Size = new System.Drawing.Size(29, 22);
            bindingNavigatorCountItem.Text = "/ {0}";
            bindingNavigatorCountItem.ToolTipText = "BNLBLCOUNTITEM";
            // 
            // bindingNavigatorMoveFirstItem
            // 
            bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveFirstItem.Image")));
            bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveFirstItem.Text = "BNBTNMOVEFIRSTITEM";
            // 
            // bindingNavigatorMovePreviousItem
            // 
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
            bindingNavigatorPositionItem.AccessibleName = "Posizione";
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
            bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveNextItem.Image")));
            bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveNextItem.Text = "BNBTNMOVENEXTITEM";
            // 
            // bindingNavigatorMoveLastItem
            // 
            bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveLastItem.Image")));
            bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            bindingNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveLastItem.Text = "BNBTNMOVELASTITEM";
            // 
            // bindingNavigatorAddNewItem
            // 
            bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorAddNewItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorAddNewItem.Image")));
            bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            bindingNavigatorAddNewItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorAddNewItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorAddNewItem.Text = "BNBTNADDNEWITEM";
            bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
            // 
            // bsNonconformities
            // 
            this.bsNonconformities.DataSource = typeof(DorraLor.DLKData.JobQualityNonconformity);
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Enabled = false;
            this.bindingNavigatorDeleteItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorDeleteItem.Image")));
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            this.bindingNavigatorDeleteItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorDeleteItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorDeleteItem.Text = "BNBTNDELETEITEM";
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
            // 
            // bnNonconformities
            // 
            this.bnNonconformities.AddNewItem = null;
            this.bnNonconformities.BindingSource = this.bsNonconformities;
            this.bnNonconformities.CountItem = bindingNavigatorCountItem;
            this.bnNonconformities.CountItemFormat = "/ {0}";
            this.bnNonconformities.DeleteItem = null;
            this.bnNonconformities.Dock = System.Windows.Forms.DockStyle.None;
            this.bnNonconformities.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.bnNonconformities.Location = new System.Drawing.Point(3, 0);
            this.bnNonconformities.MoveFirstItem = bindingNavigatorMoveFirstItem;
            this.bnNonconformities.MoveLastItem = bindingNavigatorMoveLastItem;
            this.bnNonconformities.MoveNextItem = bindingNavigatorMoveNextItem;
            this.bnNonconformities.MovePreviousItem = bindingNavigatorMovePreviousItem;
            this.bnNonconformities.Name = "bnNonconformities";
            this.bnNonconformities.PositionItem = bindingNavigatorPositionItem;
            this.bnNonconformities.Size = new System.Drawing.Size(303, 25);
            this.bnNonconformities.TabIndex = 0;
            // 
            // bindingNavigatorEditItem
            // 
            this.bindingNavigatorEditItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorEditItem.Enabled = false;
            this.bindingNavigatorEditItem.Image = global::DorraLor.FPQuality.Properties.Resources.pencil;
            this.bindingNavigatorEditItem.Name = "bindingNavigatorEditItem";
            this.bindingNavigatorEditItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorEditItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorEditItem.Text = "BNBTNEDITITEM";
            this.bindingNavigatorEditItem.Click += new System.EventHandler(this.bindingNavigatorEditItem_Click);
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
            // tscMain
            // 
            this.tscMain.BottomToolStripPanelVisible = false;
            // 
            // tscMain.ContentPanel
            // 
            this.tscMain.ContentPanel.Controls.Add(this.dgvNonconformities);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(432, 248);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.LeftToolStripPanelVisible = false;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.RightToolStripPanelVisible = false;
            this.tscMain.Size = new System.Drawing.Size(432, 273);
            this.tscMain.TabIndex = 2;
            // 
            // tscMain.TopToolStripPanel
            // 
            this.tscMain.TopToolStripPanel.Controls.Add(this.bnNonconformities);
            // 
            // dgvNonconformities
            // 
            this.dgvNonconformities.AllowUserToAddRows = false;
            this.dgvNonconformities.AllowUserToDeleteRows = false;
            this.dgvNonconformities.AutoGenerateColumns = false;
            this.dgvNonconformities.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvNonconformities.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvNonconformities.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvNonconformities.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvtbcName,
            this.dgvtbcDescription});
            this.dgvNonconformities.DataSource = this.bsNonconformities;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.NotSet;
            this.dgvNonconformities.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvNonconformities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvNonconformities.Location = new System.Drawing.Point(0, 0);
            this.dgvNonconformities.MultiSelect = false;
            this.dgvNonconformities.Name = "dgvNonconformities";
            this.dgvNonconformities.ReadOnly = true;
            this.dgvNonconformities.RowHeadersVisible = false;
            this.dgvNonconformities.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvNonconformities.Size = new System.Drawing.Size(432, 248);
            this.dgvNonconformities.TabIndex = 0;
            this.dgvNonconformities.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvNonconformities_CellDoubleClick);
            this.dgvNonconformities.SelectionChanged += new System.EventHandler(this.dgvNonconformities_SelectionChanged);
            // 
            // ViewNonconformityControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tscMain);
            this.Name = "ViewNonconformityControl";
            this.Size = new System.Drawing.Size(432, 273);
            ((System.ComponentModel.ISupportInitialize)(this.bsNonconformities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bnNonconformities)).EndInit();
            this.bnNonconformities.ResumeLayout(false);
            this.bnNonconformities.PerformLayout();
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.PerformLayout();
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNonconformities)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource bsNonconformities;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.BindingNavigator bnNonconformities;
        private System.Windows.Forms.ToolStripButton bindingNavigatorEditItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcDescription;
        private System.Windows.Forms.ToolStripContainer tscMain;
        private System.Windows.Forms.DataGridView dgvNonconformities;
    }
}
