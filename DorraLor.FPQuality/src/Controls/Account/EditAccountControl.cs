/*
 * Edits a quality account inside a TabStrip tab: its name, description, password and list of
 * iButtons. The constructor fills the fields from the account, makes the name read-only for an
 * existing account and subscribes to AccountDeleted, and Dispose removes that handler. Accept
 * copies every field back, replaces the account's iButtons with the listed ones, saves, raises
 * AccountAccepted and closes the tab. The add and remove buttons change only the list box until
 * Accept is clicked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.Core.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Events;

namespace DorraLor.FPQuality.Controls.Account
{
    /// <summary>
    /// Represents the control used to add/edit a quality account.
    /// </summary>
    public class EditAccountControl : TabStripControl
    {
        /// <summary>
        /// Key prefix for Translator.Run, used for the caption and for the child controls.
        /// </summary>
        private const string ControlLabelPrefix = "TSIEDITACCOUNT_";

        /// <summary>
        /// Set once in the constructor. This object is filled, saved and compared with deleted
        /// accounts.
        /// </summary>
        private readonly IJobQualityProductionAccount _account = null;

        private Button bCancel;
        private Button bAccept;
        private TextBox tbDescription;
        private TextBox tbName;
        private TextBox tbPassword;
        private TextBox tbIButton;
        private ListBox lbIButtons;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Removes the constructor's handler, so the shared event manager no longer calls into
            // a disposed tab. A new delegate to the same method and instance matches the one that
            // was added.
            if (disposing)
                EventsProxy.Manager.AccountDeleted -= new JobQualityAccountEventHandler(OnAccountDeleted);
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
            this.tbPassword = new TextBox();
            this.tbIButton = new TextBox();
            this.lbIButtons = new ListBox();
            Label lName = new Label();
            Label lPassword = new Label();
            Label lIButtons = new Label();
            Button bAddIButton = new Button();
            Button bRemoveIButton = new Button();
            Label lDescription = new Label();
            SuspendLayout();
            // 
            // lDescription
            // 
            lDescription.Location = new System.Drawing.Point(5, 30);
            lDescription.Name = "lDescription";
            lDescription.Size = new System.Drawing.Size(150, 20);
            lDescription.TabIndex = 0;
            lDescription.Text = "LDESCRIPTION";
            lDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(160, 30);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(300, 60);
            this.tbDescription.TabIndex = 1;
            // 
            // lName
            // 
            lName.Location = new System.Drawing.Point(5, 5);
            lName.Name = "lName";
            lName.Size = new System.Drawing.Size(150, 20);
            lName.TabIndex = 2;
            lName.Text = "LNAME";
            lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(160, 5);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(300, 20);
            this.tbName.TabIndex = 3;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // lPassword
            // 
            lPassword.Location = new System.Drawing.Point(5, 95);
            lPassword.Name = "lPassword";
            lPassword.Size = new System.Drawing.Size(150, 20);
            lPassword.TabIndex = 4;
            lPassword.Text = "LPASSWORD";
            lPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(160, 95);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(300, 20);
            this.tbPassword.TabIndex = 5;
            // 
            // lIButtons
            // 
            lIButtons.Location = new System.Drawing.Point(5, 120);
            lIButtons.Name = "lIButtons";
            lIButtons.Size = new System.Drawing.Size(150, 20);
            lIButtons.TabIndex = 6;
            lIButtons.Text = "LIBUTTONS";
            lIButtons.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbIButton
            // 
            this.tbIButton.Location = new System.Drawing.Point(160, 120);
            this.tbIButton.Name = "tbIButton";
            this.tbIButton.Size = new System.Drawing.Size(215, 20);
            this.tbIButton.TabIndex = 7;
            // 
            // bAddIButton
            // 
            bAddIButton.Location = new System.Drawing.Point(385, 119);
            bAddIButton.Name = "bAddIButton";
            bAddIButton.Size = new System.Drawing.Size(75, 23);
            bAddIButton.TabIndex = 8;
            bAddIButton.Text = "BADDIBUTTON";
            bAddIButton.UseVisualStyleBackColor = true;
            bAddIButton.Click += new EventHandler(this.bAddIButton_Click);
            // 
            // lbIButtons
            // 
            this.lbIButtons.Location = new System.Drawing.Point(160, 145);
            this.lbIButtons.Name = "lbIButtons";
            this.lbIButtons.Size = new System.Drawing.Size(215, 95);
            this.lbIButtons.TabIndex = 9;
            // 
            // bRemoveIButton
            // 
            bRemoveIButton.Location = new System.Drawing.Point(385, 145);
            bRemoveIButton.Name = "bRemoveIButton";
            bRemoveIButton.Size = new System.Drawing.Size(75, 23);
            bRemoveIButton.TabIndex = 10;
            bRemoveIButton.Text = "BREMOVEIBUTTON";
            bRemoveIButton.UseVisualStyleBackColor = true;
            bRemoveIButton.Click += new EventHandler(this.bRemoveIButton_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(255, 255);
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
            this.bAccept.Location = new System.Drawing.Point(135, 255);
            this.bAccept.Name = "bAccept";
            this.bAccept.Size = new System.Drawing.Size(75, 23);
            this.bAccept.TabIndex = 20;
            this.bAccept.Text = "BACCEPT";
            this.bAccept.UseVisualStyleBackColor = true;
            this.bAccept.Click += new EventHandler(this.bAccept_Click);
            // 
            // EditAccountControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(this.tbName);
            Controls.Add(lName);
            Controls.Add(this.tbPassword);
            Controls.Add(lPassword);
            Controls.Add(this.tbIButton);
            Controls.Add(bAddIButton);
            Controls.Add(this.lbIButtons);
            Controls.Add(bRemoveIButton);
            Controls.Add(lIButtons);
            Controls.Add(this.bCancel);
            Controls.Add(this.bAccept);
            Controls.Add(this.tbDescription);
            Controls.Add(lDescription);
            Name = "EditAccountControl";
            Size = new System.Drawing.Size(465, 285);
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
        /// <param name="account">The quality account to edit.</param>
        public EditAccountControl(TabStrip container, DLKitDataSource dataSource, IJobQualityProductionAccount account, bool isNewAccount)
            : base(container, dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Must follow InitializeComponent, which sets the key texts such as LNAME that are
            // translated here.
            Translator.Run(ControlLabelPrefix, this, true);
            _account = account;
            // The name is the account's key and can be set only for a new account.
            if (!isNewAccount)
                tbName.ReadOnly = true;
            // A non-empty name raises TextChanged, which enables Accept.
            tbName.Text = _account.Name;
            tbDescription.Text = _account.Description;
            tbPassword.Text = _account.Password;
            // The list box starts with the account's current iButtons. Later edits stay in the
            // list box until Accept.
            lbIButtons.Items.AddRange(_account.IButtons);
            // Closes this tab when the quality account being edited is deleted elsewhere.
            EventsProxy.Manager.AccountDeleted += new JobQualityAccountEventHandler(OnAccountDeleted);
        }

        private void OnAccountDeleted(object sender, JobQualityAccountEventArgs e)
        {
            // Only the tab for the deleted account closes. Tabs editing other accounts stay open.
            if (e.Account.Equals(_account))
                TabStrip.CloseTab(this);
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Accept starts disabled and is enabled only while the name is non-empty.
            bAccept.Enabled = (tbName.Text.Length > 0);
        }

        private void bAddIButton_Click(object sender, EventArgs e)
        {
            // Each iButton is listed once.
            string iButton = tbIButton.Text.Trim();
            // Example: " AB " is trimmed to "AB". If "AB" is already listed, or the trimmed text
            // is empty, nothing is added.
            if (iButton.Length > 0 && !lbIButtons.Items.Contains(iButton))
                lbIButtons.Items.Add(iButton);
            // The input box is cleared in every case, including when nothing was added.
            tbIButton.Clear();
        }

        private void bRemoveIButton_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click then does nothing.
            if (lbIButtons.SelectedIndex >= 0)
                lbIButtons.Items.RemoveAt(lbIButtons.SelectedIndex);
        }

        private void bAccept_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Length > 0)
            {
                // All fields are assigned before Save, so after a failed Save the account object
                // still holds the edited values.
                _account.Name = tbName.Text;
                _account.Description = tbDescription.Text;
                _account.Password = tbPassword.Text;
                // The account takes the listed iButtons in place of the ones it had.
                _account.RemoveIButton();
                foreach (string iButton in lbIButtons.Items)
                    _account.AddIButton(iButton);
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The event and the close come after Save; if Save fails the tab stays open.
                    _account.Save();
                    EventsProxy.Manager.RaiseAccountAccepted(this, new JobQualityAccountEventArgs(_account));
                    TabStrip.CloseTab(this);
                }
                catch (Exception ex)
                {
                    // Save errors are shown in a message box, and the tab stays open for another
                    // try.
                    FENLERENMessageBox.Show(ex);
                }
                finally
                {
                    // Restores the cursor on success and on failure alike.
                    Cursor = Cursors.Default;
                }
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            // Closes without copying anything back, so the account object is left unchanged.
            TabStrip.CloseTab(this);
        }
    }
}
