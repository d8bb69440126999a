/*
 * Edits the description and frequency of one sampling inside a tab. The constructor copies the
 * sampling's values into the text box and up-down control and subscribes to SamplingDeleted, which
 * Dispose removes again. Accept writes the values back, saves, raises SamplingAccepted and closes
 * the tab. Cancel closes the tab without touching the sampling.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Sampling
{
    /// <summary>
    /// Represents the control used to add/edit a sampling.
    /// </summary>
    public class EditSamplingControl : TabStripControl
    {
        private const string ControlLabelPrefix = "TSIEDITSAMPLING_";

        /// <summary>
        /// Set only in the constructor; every handler below reads and writes this same object.
        /// </summary>
        private readonly IJobQualityProductionSampling _sampling = null;

        private Button bCancel;
        private Button bAccept;
        private TextBox tbDescription;
        private NumericUpDown nudFrequency;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // A fresh delegate removes the earlier subscription because delegates compare equal by
            // target and method, so this control is no longer kept alive by the event manager.
            if (disposing)
                EventsProxy.Manager.SamplingDeleted -= new JobQualitySamplingEventHandler(OnSamplingDeleted);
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
            this.nudFrequency = new NumericUpDown();
            Label lFrequency = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).BeginInit();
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
            // lFrequency
            // 
            lFrequency.Location = new System.Drawing.Point(5, 70);
            lFrequency.Name = "lFrequency";
            lFrequency.Size = new System.Drawing.Size(150, 20);
            lFrequency.TabIndex = 2;
            lFrequency.Text = "LFREQUENCY";
            lFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudFrequency
            // 
            this.nudFrequency.DecimalPlaces = 2;
            this.nudFrequency.Increment = 0.01M;
            this.nudFrequency.Location = new System.Drawing.Point(160, 70);
            this.nudFrequency.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFrequency.Name = "nudFrequency";
            this.nudFrequency.Size = new System.Drawing.Size(80, 20);
            this.nudFrequency.TabIndex = 3;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(255, 100);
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
            this.bAccept.Location = new System.Drawing.Point(135, 100);
            this.bAccept.Name = "bAccept";
            this.bAccept.Size = new System.Drawing.Size(75, 23);
            this.bAccept.TabIndex = 20;
            this.bAccept.Text = "BACCEPT";
            this.bAccept.UseVisualStyleBackColor = true;
            this.bAccept.Click += new EventHandler(this.bAccept_Click);
            // 
            // EditSamplingControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(this.nudFrequency);
            Controls.Add(lFrequency);
            Controls.Add(this.bCancel);
            Controls.Add(this.bAccept);
            Controls.Add(this.tbDescription);
            Controls.Add(lDescription);
            Name = "EditSamplingControl";
            Size = new System.Drawing.Size(465, 130);
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).EndInit();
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
        /// <param name="sampling">The sampling to edit.</param>
        public EditSamplingControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionSampling sampling)
            : base(container, dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            Translator.Run(ControlLabelPrefix, this, true);
            // The sampling must be non-null, since its members are read on the next lines.
            _sampling = sampling;
            // A non-empty description raises TextChanged, which enables Accept. The frequency must lie
            // in the range of the up-down control, or assigning it throws.
            tbDescription.Text = _sampling.Description;
            // The up-down control allows 0 to 1 in steps of 0.01, so a stored 0.25 loads while 1.5
            // would throw.
            nudFrequency.Value = (decimal)_sampling.Frequency;
            // Closes this tab when the sampling being edited is deleted elsewhere.
            EventsProxy.Manager.SamplingDeleted += new JobQualitySamplingEventHandler(OnSamplingDeleted);
        }

        private void OnSamplingDeleted(object sender, JobQualitySamplingEventArgs e)
        {
            // Only the sampling being edited closes this tab; deletions of other samplings are
            // ignored.
            if (e.Sampling.Equals(_sampling))
                TabStrip.CloseTab(this);
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            // Accept starts disabled and is enabled only while the description is non-empty.
            bAccept.Enabled = (tbDescription.Text.Length > 0);
        }

        private void bAccept_Click(object sender, EventArgs e)
        {
            // Repeats the enable rule in case Accept is reached with an empty description; then
            // nothing is written.
            if (tbDescription.Text.Length > 0)
            {
                // The values are written to the sampling before Save, so a failed Save leaves the
                // edited values on the object while the tab stays open.
                _sampling.Description = tbDescription.Text;
                _sampling.Frequency = (double)nudFrequency.Value;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The event and the close come after Save; if Save fails the tab stays open.
                    _sampling.Save();
                    EventsProxy.Manager.RaiseSamplingAccepted(this, new JobQualitySamplingEventArgs(_sampling));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    FENLERENMessageBox.Show(ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            // Nothing is copied back, so the sampling keeps the values it had when the tab opened.
            TabStrip.CloseTab(this);
        }
    }
}
