/*
 * Edits the description of one acceptance criterion inside a TabStrip tab. The constructor builds
 * and translates the controls, loads the current description and subscribes to AcceptanceDeleted,
 * and Dispose removes that handler. Accept writes the text back, saves, raises AcceptanceAccepted
 * and closes the tab. Cancel closes the tab without saving.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Acceptance
{
    /// <summary>
    /// Represents the control used to add/edit an acceptance criterion.
    /// </summary>
    public class EditAcceptanceControl : TabStripControl
    {
        /// <summary>
        /// Key prefix for Translator.Run, both for the caption and for the child controls in the
        /// constructor.
        /// </summary>
        private const string ControlLabelPrefix = "TSIEDITACCEPTANCE_";

        /// <summary>
        /// Set once in the constructor. The same object is edited, saved and compared with deleted
        /// criteria.
        /// </summary>
        private readonly IJobQualityProductionAcceptance _acceptance = null;

        private Button bCancel;
        private Button bAccept;
        private TextBox tbDescription;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Removes the handler added in the constructor, so the shared event manager no longer
            // calls into a disposed tab. A new delegate to the same method and instance matches
            // the one that was added.
            if (disposing)
                EventsProxy.Manager.AcceptanceDeleted -= new JobQualityAcceptanceEventHandler(OnAcceptanceDeleted);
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
            Label lDescription = new Label();
            SuspendLayout();
            // 
            // lDescription
            // 
            lDescription.Location = new System.Drawing.Point(5, 5);
            lDescription.Name = "lDescription";
            lDescription.Size = new System.Drawing.Size(150, 20);
            lDescription.TabIndex = 0;
            lDescription.Text = "LDESCRIPTION";
            lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(160, 5);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(300, 60);
            this.tbDescription.TabIndex = 1;
            this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(255, 75);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 21;
            this.bCancel.Text = "BCANCEL";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.bCancel_Click);
            // 
            // bAccept
            // 
            this.bAccept.Enabled = false;
            this.bAccept.Location = new System.Drawing.Point(135, 75);
            this.bAccept.Name = "bAccept";
            this.bAccept.Size = new System.Drawing.Size(75, 23);
            this.bAccept.TabIndex = 20;
            this.bAccept.Text = "BACCEPT";
            this.bAccept.UseVisualStyleBackColor = true;
            this.bAccept.Click += new EventHandler(this.bAccept_Click);
            // 
            // EditAcceptanceControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(this.bCancel);
            Controls.Add(this.bAccept);
            Controls.Add(this.tbDescription);
            Controls.Add(lDescription);
            Name = "EditAcceptanceControl";
            Size = new System.Drawing.Size(465, 105);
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
        /// <param name="acceptance">The acceptance criterion to edit.</param>
        public EditAcceptanceControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionAcceptance acceptance)
            : base(container, dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Runs after InitializeComponent, because that method sets the key texts such as
            // BACCEPT that are translated here.
            Translator.Run(ControlLabelPrefix, this, true);
            _acceptance = acceptance;
            // A non-empty description raises TextChanged, which enables Accept.
            tbDescription.Text = _acceptance.Description;
            // Closes this tab when the acceptance criterion being edited is deleted elsewhere.
            EventsProxy.Manager.AcceptanceDeleted += new JobQualityAcceptanceEventHandler(OnAcceptanceDeleted);
        }

        private void OnAcceptanceDeleted(object sender, JobQualityAcceptanceEventArgs e)
        {
            // Only the tab editing the deleted criterion closes. Tabs editing other criteria stay
            // open.
            if (e.Acceptance.Equals(_acceptance))
                TabStrip.CloseTab(this);
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            // Accept starts disabled and is enabled only while the description is non-empty.
            bAccept.Enabled = (tbDescription.Text.Length > 0);
        }

        private void bAccept_Click(object sender, EventArgs e)
        {
            // A second check of the text, even though Accept is disabled while the text is empty.
            if (tbDescription.Text.Length > 0)
            {
                // Assigned before Save, so after a failed Save the object still holds the new
                // text.
                _acceptance.Description = tbDescription.Text;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The event and the close come after Save; if Save fails the tab stays open.
                    _acceptance.Save();
                    EventsProxy.Manager.RaiseAcceptanceAccepted(this, new JobQualityAcceptanceEventArgs(_acceptance));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    // Save errors are shown in a message box and do not propagate out of the click
                    // handler.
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
            // Closes without writing the text back, so the criterion is left as it was.
            TabStrip.CloseTab(this);
        }
    }
}
