namespace DorraLor.FPQuality.Controls.Conformity
{
    partial class ViewNonconformitySolutionControl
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
                DorraLor.FPQuality.Events.EventsProxy.Manager.NonconformitySolutionAccepted -= OnNonconformitySolutionAccepted;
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
            System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bnSolutions = new System.Windows.Forms.BindingNavigator(this.components);
            this.bsSolutions = new System.Windows.Forms.BindingSource(this.components);
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorEditItem = new System.Windows.Forms.ToolStripButton();
            this.tscMain = new System.Windows.Forms.ToolStripContainer();
            this.dgvSolutions = new System.Windows.Forms.DataGridView();
            this.dgvtbcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.bnSolutions)).BeginInit();
            this.bnSolutions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSolutions)).BeginInit();
            this.tscMain.ContentPanel.SuspendLayout();
            this.tscMain.TopToolStripPanel.SuspendLayout();
            this.tscMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSolutions)).BeginInit();
            this.SuspendLayout();
            // 
            // bnSolutions
            // 
            this.bnSolutions.AddNewItem = null;
            this.bnSolutions.BindingSource = this.bsSolutions;
            this.bnSolutions.CountItem = bindingNavigatorCountItem;
            this.bnSolutions.CountItemFormat = "/ {0}";
            this.bnSolutions.DeleteItem = null;
            this.bnSolutions.Dock = System.Windows.Forms.DockStyle.None;
            this.bnSolutions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.bnSolutions.Location = new System.Drawing.Point(3, 0);
            this.bnSolutions.MoveFirstItem = bindingNavigatorMoveFirstItem;
            this.bnSolutions.MoveLastItem = bindingNavigatorMoveLastItem;
            this.bnSolutions.MoveNextItem = bindingNavigatorMoveNextItem;
            this.bnSolutions.MovePreviousItem = bindingNavigatorMovePreviousItem;
            this.bnSolutions.Name = "bnSolutions";
            this.bnSolutions.PositionItem = bindingNavigatorPositionItem;
            this.bnSolutions.Size = new System.Drawing.Size(304, 25);
            this.bnSolutions.TabIndex = 0;
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Enabled = false;
            this.bindingNavigatorDeleteItem.Image = global::DorraLor.FPQuality.Properties.Resources.error;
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
            this.tscMain.ContentPanel.Controls.Add(this.dgvSolutions);
            this.tscMain.ContentPanel.Size = new System.Drawing.Size(458, 283);
            this.tscMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tscMain.LeftToolStripPanelVisible = false;
            this.tscMain.Location = new System.Drawing.Point(0, 0);
            this.tscMain.Name = "tscMain";
            this.tscMain.RightToolStripPanelVisible = false;
            this.tscMain.Size = new System.Drawing.Size(458, 308);
            this.tscMain.TabIndex = 1;
            this.tscMain.TopToolStripPanel.Controls.Add(this.bnSolutions);
            // 
            // dgvSolutions
            // 
            this.dgvSolutions.AllowUserToAddRows = false;
            this.dgvSolutions.AllowUserToDeleteRows = false;
            this.dgvSolutions.AutoGenerateColumns = false;
            this.dgvSolutions.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSolutions.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvSolutions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSolutions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvtbcName,
            this.dgvtbcDescription});
            this.dgvSolutions.DataSource = this.bsSolutions;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.NotSet;
            this.dgvSolutions.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSolutions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSolutions.Location = new System.Drawing.Point(0, 0);
            this.dgvSolutions.MultiSelect = false;
            this.dgvSolutions.Name = "dgvSolutions";
            this.dgvSolutions.ReadOnly = true;
            this.dgvSolutions.RowHeadersVisible = false;
            this.dgvSolutions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSolutions.Size = new System.Drawing.Size(458, 283);
            this.dgvSolutions.TabIndex = 0;
            this.dgvSolutions.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSolutions_CellDoubleClick);
            this.dgvSolutions.SelectionChanged += new System.EventHandler(this.dgvSolutions_SelectionChanged);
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
            // bindingNavigatorAddNewItem
            // 
            bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorAddNewItem.Image = global::DorraLor.FPQuality.Properties.Resources.clipboard_check;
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
            bindingNavigatorMoveFirstItem.Image = global::DorraLor.FPQuality.Properties.Resources.navleft;
            bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveFirstItem.Text = "BNBTNMOVEFIRSTITEM";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMovePreviousItem.Image = global::DorraLor.FPQuality.Properties.Resources.navleft;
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
            bindingNavigatorMoveNextItem.Image = global::DorraLor.FPQuality.Properties.Resources.navright;
            bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            bindingNavigatorMoveNextItem.Text = "BNBTNMOVENEXTITEM";
            // 
            // bindingNavigatorMoveLastItem
            // 
            bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorMoveLastItem.Image = global::DorraLor.FPQuality.Properties.Resources.navright;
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
            // ViewNonconformitySolutionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tscMain);
            this.Name = "ViewNonconformitySolutionControl";
            this.Size = new System.Drawing.Size(458, 308);
            ((System.ComponentModel.ISupportInitialize)(this.bnSolutions)).EndInit();
            this.bnSolutions.ResumeLayout(false);
            this.bnSolutions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSolutions)).EndInit();
            this.tscMain.ContentPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.ResumeLayout(false);
            this.tscMain.TopToolStripPanel.PerformLayout();
            this.tscMain.ResumeLayout(false);
            this.tscMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSolutions)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingNavigator bnSolutions;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripContainer tscMain;
        private System.Windows.Forms.DataGridView dgvSolutions;
        private System.Windows.Forms.BindingSource bsSolutions;
        private System.Windows.Forms.ToolStripButton bindingNavigatorEditItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcDescription;
    }
}
