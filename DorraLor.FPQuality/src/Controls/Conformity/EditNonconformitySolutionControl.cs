using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Conformity
{
    /// <summary>
    /// Represents the control used to add/edit a conformity nonconformity solution.
    /// </summary>
    public class EditNonconformitySolutionControl : TabStripControl
    {
        private const string ControlLabelPrefix = "TSIEDITNONCONFORMITYSOLUTION_";

        private readonly IJobQualityProductionNonconformitySolution _solution = null;

        private Button bCancel;
        private Button bAccept;
        private TextBox tbDescription;
        private TextBox tbName;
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
            if (disposing)
                EventsProxy.Manager.NonconformitySolutionDeleted -= new JobQualityNonconformitySolutionEventHandler(OnNonconformitySolutionDeleted);
            if (disposing && (components != null)) {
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
            this.bCancel = new Button();
            this.bAccept = new Button();
            this.tbDescription = new TextBox();
            this.tbName = new TextBox();
            Label lbl_description = new Label();
            Label lbl_name = new Label();
            SuspendLayout();
            // 
            // lDescription
            // 
            lbl_description.Location = new System.Drawing.Point(5, 60);
            lbl_description.Name = "lDescription";
            lbl_description.Size = new System.Drawing.Size(250, 20);
            lbl_description.TabIndex = 2;
            lbl_description.Text = "LDESCRIPTION";
            lbl_description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lName
            // 
            lbl_name.Location = new System.Drawing.Point(5, 5);
            lbl_name.Name = "lName";
            lbl_name.Size = new System.Drawing.Size(250, 20);
            lbl_name.TabIndex = 0;
            lbl_name.Text = "LNAME";
            lbl_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(141, 160);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "BCANCEL";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.bCancel_Click);
            // 
            // bAccept
            // 
            this.bAccept.Enabled = false;
            this.bAccept.Location = new System.Drawing.Point(44, 160);
            this.bAccept.Name = "bAccept";
            this.bAccept.Size = new System.Drawing.Size(75, 23);
            this.bAccept.TabIndex = 4;
            this.bAccept.Text = "BACCEPT";
            this.bAccept.UseVisualStyleBackColor = true;
            this.bAccept.Click += new EventHandler(this.bAccept_Click);
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(5, 85);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(250, 60);
            this.tbDescription.TabIndex = 3;
            //
            // tbName
            //
            this.tbName.Location = new System.Drawing.Point(5, 30);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(250, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // EditControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(this.tbName);
            Controls.Add(lbl_name);
            Controls.Add(this.bCancel);
            Controls.Add(this.bAccept);
            Controls.Add(this.tbDescription);
            Controls.Add(lbl_description);
            Name = "EditNonconformityControl";
            Size = new System.Drawing.Size(260, 200);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Gets the control caption.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run(ControlLabelPrefix + "CAPTION"); }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="container">A reference to the object's container.</param>
        /// <param name="dataSource">A reference to the application data source.</param>
        /// <param name="solution">A reference to the nonconformity work to edit.</param>
        public EditNonconformitySolutionControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionNonconformitySolution solution)
            : base(container, dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Runs after InitializeComponent so the child controls it translates already exist.
            Translator.Run(ControlLabelPrefix, this, true);
            _solution = solution;
            // solution must not be null, since it is read here. Setting a non-empty name raises
            // TextChanged, which enables Accept. An empty name leaves it disabled, as the designer
            // set it.
            tbName.Text = _solution.Name;
            tbDescription.Text = _solution.Description;
            // Closes this tab when the solution being edited is deleted elsewhere, so no edit can
            // be saved for a removed record.
            EventsProxy.Manager.NonconformitySolutionDeleted += new JobQualityNonconformitySolutionEventHandler(OnNonconformitySolutionDeleted);
        }
        private void OnNonconformitySolutionDeleted(object sender, JobQualityNonconformitySolutionEventArgs e)
        {
            // Close if the solution has been deleted
            if (e.Solution.Equals(_solution))
                TabStrip.CloseTab(this);
        }
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Accept starts disabled and is enabled only while the name is non-empty.
            bAccept.Enabled = (tbName.Text.Length > 0); // can't save a solution without a name!
        }
        private void bAccept_Click(object sender, EventArgs e)
        {
            // Repeats the name rule here so this method never saves with an empty name.
            if (tbName.Text.Length > 0)
            {
                // The fields are written before Save. If Save throws, the object keeps the edited
                // values although they were not stored.
                _solution.Name = tbName.Text;
                _solution.Description = tbDescription.Text;
                Cursor = Cursors.WaitCursor;
                try
                {
                    _solution.Save();
                    // The accepted event fires and the tab closes only after Save succeeds. On
                    // failure the error is shown and the tab stays open for another try.
                    EventsProxy.Manager.RaiseNonconformitySolutionAccepted(this, new JobQualityNonconformitySolutionEventArgs(_solution));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally 
                {
                    // Restores the cursor whether Save succeeded or failed.
                    Cursor = Cursors.Default;
                }
            }
        }
        private void bCancel_Click(object sender, EventArgs e)
        {
            TabStrip.CloseTab(this);
        }
    }
}
