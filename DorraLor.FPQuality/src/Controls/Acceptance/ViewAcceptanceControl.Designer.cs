namespace DorraLor.FPQuality.Controls.Acceptance
{
    partial class ViewAcceptanceControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DorraLor.FPQuality.Events.EventsProxy.Manager.AcceptanceAccepted -= OnAcceptanceAccepted;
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAcceptanceControl));
            System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
            System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
            System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bnAcceptances = new System.Windows.Forms.BindingNavigator(this.components);
            this.bsAcceptances = new System.Windows.Forms.BindingSource(this.components);
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorEditItem = new System.Windows.Forms.ToolStripButton();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.dgvAcceptances = new System.Windows.Forms.DataGridView();
            this.dgvtbcDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.bnAcceptances)).BeginInit();
            this.bnAcceptances.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsAcceptances)).BeginInit();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.TopToolStripPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAcceptances)).BeginInit();
            this.SuspendLayout();
            // 
            // bnAcceptances
            // 
            this.bnAcceptances.AddNewItem = null;
            this.bnAcceptances.BindingSource = this.bsAcceptances;
            this.bnAcceptances.CountItem = bindingNavigatorCountItem;
            this.bnAcceptances.CountItemFormat = "/ {0}";
            this.bnAcceptances.DeleteItem = null;
            this.bnAcceptances.Dock = System.Windows.Forms.DockStyle.None;
            this.bnAcceptances.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.bnAcceptances.Location = new System.Drawing.Point(3, 0);
            this.bnAcceptances.MoveFirstItem = bindingNavigatorMoveFirstItem;
            this.bnAcceptances.MoveLastItem = bindingNavigatorMoveLastItem;
            this.bnAcceptances.MoveNextItem = bindingNavigatorMoveNextItem;
            this.bnAcceptances.MovePreviousItem = bindingNavigatorMovePreviousItem;
            this.bnAcceptances.Name = "bnAcceptances";
            this.bnAcceptances.PositionItem = bindingNavigatorPositionItem;
            this.bnAcceptances.Size = new System.Drawing.Size(304, 25);
            this.bnAcceptances.TabIndex = 0;
            // 
            // bsAcceptances
            // 
            this.bsAcceptances.DataSource = typeof(DorraLor.DLKData.JobQualityAcceptance);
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
            // tscMain
            // 
            this.tscMain.BottomToolStripPanelVisible = false;
            // 
            // tscMain.ContentPanel
            // 
            this.tscMain.ContentPanel.Controls.Add(this.dgvAcceptances);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(458, 283);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.LeftToolStripPanelVisible = false;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.RightToolStripPanelVisible = false;
            this.tscMain.Size = new System.Drawing.Size(458, 308);
            this.tscMain.TabIndex = 1;
            this.tscMain.TopToolStripPanel.Controls.Add(this.bnAcceptances);
            // 
            // dgvAcceptances
            // 
            this.dgvAcceptances.AllowUserToAddRows = false;
            this.dgvAcceptances.AllowUserToDeleteRows = false;
            this.dgvAcceptances.AutoGenerateColumns = false;
            this.dgvAcceptances.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAcceptances.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvAcceptances.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAcceptances.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvtbcDescription});
            this.dgvAcceptances.DataSource = this.bsAcceptances;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.NotSet;
            this.dgvAcceptances.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAcceptances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAcceptances.Location = new System.Drawing.Point(0, 0);
            this.dgvAcceptances.MultiSelect = false;
            this.dgvAcceptances.Name = "dgvAcceptances";
            this.dgvAcceptances.ReadOnly = true;
            this.dgvAcceptances.RowHeadersVisible = false;
            this.dgvAcceptances.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAcceptances.Size = new System.Drawing.Size(458, 283);
            this.dgvAcceptances.TabIndex = 0;
            this.dgvAcceptances.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAcceptances_CellDoubleClick);
            this.dgvAcceptances.SelectionChanged += new System.EventHandler(this.dgvAcceptances_SelectionChanged);
            // 
            // dgvtbcDescription
            // 
            this.dgvtbcDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvtbcDescription.DataPropertyName = "Description";
            this.dgvtbcDescription.HeaderText = "DGVTBCDESCRIPTION";
            this.dgvtbcDescription.Name = "dgvtbcDescription";
            this.dgvtbcDescription.ReadOnly = true;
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
            // bindingNavigatorCountItem
            // 
            bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            bindingNavigatorCountItem.Size = new System.Drawing.Size(30, 22);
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
            // bindingNavigatorSeparator2
            // 
            bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            bindingNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // ViewAcceptanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tscMain);
            this.Name = "ViewAcceptanceControl";
            this.Size = new System.Drawing.Size(458, 308);
            ((System.ComponentModel.ISupportInitialize)(this.bnAcceptances)).EndInit();
            this.bnAcceptances.ResumeLayout(false);
            this.bnAcceptances.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsAcceptances)).EndInit();
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.PerformLayout();
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAcceptances)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingNavigator bnAcceptances;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripContainer tscMain;
        private System.Windows.Forms.DataGridView dgvAcceptances;
        private System.Windows.Forms.BindingSource bsAcceptances;
        private System.Windows.Forms.ToolStripButton bindingNavigatorEditItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcDescription;
    }
}
