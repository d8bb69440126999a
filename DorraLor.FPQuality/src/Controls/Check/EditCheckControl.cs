/*
 * Provides an editor tab for one production quality check. The constructor builds the form and
 * copies the check's name, description and position into it. It fills seven drop-downs (job item
 * types plus six record types from the data source) and two nonconformity trees: every record in
 * one, those linked to the check in the other. While open, it listens to EventsProxy.Manager, so
 * records accepted or deleted elsewhere are added, replaced or removed here, and the tab closes
 * itself if the edited check is deleted. Accept copies the form back into the check, saves it,
 * raises CheckAccepted and closes the tab, whereas the link arrows call the check's add and remove
 * methods at once; Dispose detaches every handler the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;


using DorraLor.Core.Forms;
using Microsoft.Win32;
using DorraLor.DLKData;
using DorraLor.FPQuality.Events;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Forms;

namespace DorraLor.FPQuality.Controls.Check
{
    /// <summary>
    /// The base constructor receives the tab strip and the data source. TabStrip is used both to
    /// open sibling editor tabs for related records and to close this tab once the check is
    /// accepted, cancelled or deleted.
    /// </summary>
    public class EditCheckControl : TabStripControl
    {
        #region Constants
        /// <summary>
        /// Prefix handed to Translator.Run in the constructor along with this control; the key read
        /// by Caption starts with the same text.
        /// </summary>
        private const string ControlLabelPrefix = "TSIEDITCHECK_";
        #endregion
        #region Designer
        #region System Component Model Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When disposing is true, it first detaches the fifteen handlers the constructor attached
        /// to EventsProxy.Manager, then disposes the component container if there is one, and
        /// finally lets the base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventsProxy eventsProxy = EventsProxy.Manager;
                // Each removal builds a new delegate for the same method on this instance, and
                // delegate equality compares target and method, so it cancels the matching
                // subscription. Keep this list in step with the constructor: if the manager
                // outlives the tab, a handler left attached keeps this control referenced and
                // would still run against it.
                eventsProxy.FeatureAccepted -= new JobQualityFeatureEventHandler(OnFeatureAccepted);
                eventsProxy.FeatureDeleted -= new JobQualityFeatureEventHandler(OnFeatureDeleted);
                eventsProxy.ReferenceAccepted -= new JobQualityDocumentEventHandler(OnReferenceAccepted);
                eventsProxy.ReferenceDeleted -= new JobQualityDocumentEventHandler(OnReferenceDeleted);
                eventsProxy.AcceptanceAccepted -= new JobQualityAcceptanceEventHandler(OnAcceptanceAccepted);
                eventsProxy.AcceptanceDeleted -= new JobQualityAcceptanceEventHandler(OnAcceptanceDeleted);
                eventsProxy.SamplingAccepted -= new JobQualitySamplingEventHandler(OnSamplingAccepted);
                eventsProxy.SamplingDeleted -= new JobQualitySamplingEventHandler(OnSamplingDeleted);
                eventsProxy.UtensilAccepted -= new JobQualityUtensilEventHandler(OnUtensilAccepted);
                eventsProxy.UtensilDeleted -= new JobQualityUtensilEventHandler(OnUtensilDeleted);
                eventsProxy.PhaseAccepted -= new JobQualityPhaseEventHandler(OnPhaseAccepted);
                eventsProxy.PhaseDeleted -= new JobQualityPhaseEventHandler(OnPhaseDeleted);
                eventsProxy.CheckDeleted -= new JobQualityCheckEventHandler(OnCheckDeleted);
                eventsProxy.NonconformityAccepted -= new JobQualityNonconformityEventHandler(OnNonconformityAccepted);
                eventsProxy.NonconformityDeleted -= new JobQualityNonconformityEventHandler(OnNonconformityDeleted);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Components
        /// <summary>
        /// The check being edited, assigned once in the constructor. Form fields reach it only when
        /// Accept is clicked, but the link and unlink arrows change its nonconformities
        /// immediately.
        /// </summary>
        private readonly DorraLor.DLKData.IJobQualityProductionCheck _check = null;
        private TextBox tbName;
        private TextBox tbDescription;
        /// <summary>
        /// Typology holds JobItemTypeDescriptor entries, while the other six drop-downs hold the
        /// data-source records themselves. That is why the event handlers find entries with Equals
        /// and why Accept casts SelectedItem straight back to the record interfaces.
        /// </summary>
        private ComboBox cbTypology;
        private ComboBox cbFeature;
        private ComboBox cbDocument;
        private ComboBox cbAcceptance;
        private ComboBox cbSampling;
        private ComboBox cbUtensil;
        private ComboBox cbPhase;
        /// <summary>
        /// Its range is 0 to 1000: the decimal built from the int array in InitializeComponent has
        /// low word 1000 and no scale, and Minimum keeps its default of 0. Assigning a Value
        /// outside that range throws ArgumentOutOfRangeException.
        /// </summary>
        private NumericUpDown nudPosition;
        private Button bCancel;
        /// <summary>
        /// Starts disabled, and only the name and selection-change handlers switch it; see
        /// tbName_TextChanged for the rule they share.
        /// </summary>
        private Button bAccept;
        private Button bFeature;
        private Button bDocument;
        private Button bAcceptance;
        private Button bSampling;
        private Button bUtensil;
        private Button bPhase;
        private Button bUnlink;
        private Button bLink;
        private Label lNonconformityToLink;
        private Label lNonconformityLinked;
        /// <summary>
        /// Both trees show check boxes and key their nodes by nonconformity name, so the event
        /// handlers can look nodes up with ContainsKey and RemoveByKey, and the link arrows act on
        /// whichever nodes are checked.
        /// </summary>
        private TreeView tvNonconformityToLink;
        private TreeView tvNonconformityLinked;
        private Panel pCheck;
        private Panel pNonconformity;
        private Panel pButton;
        

        #endregion

        /// <summary>
        /// Builds three panels: pCheck with the field editors and the arrow buttons that open
        /// related editors, pNonconformity with the two trees and the link arrows, and pButton with
        /// Accept and Cancel. pCheck and pNonconformity dock to the top and pButton fills the
        /// remaining space. WinForms docks children in reverse z-order, so adding pButton first and
        /// pCheck last puts pCheck at the very top; changing the Controls.Add order changes the
        /// stacking.
        /// </summary>
        private void InitializeComponent()
        {
            // Members
            this.tvNonconformityToLink = new TreeView();
            this.tvNonconformityLinked = new TreeView();
            this.bUnlink = new Button();
            this.bLink = new Button();
            this.lNonconformityToLink = new Label();
            this.lNonconformityLinked = new Label();
            this.tbName = new TextBox();
            this.tbDescription = new TextBox();
            this.cbTypology = new ComboBox();
            this.cbFeature = new ComboBox();
            this.cbDocument = new ComboBox();
            this.cbAcceptance = new ComboBox();
            this.cbSampling = new ComboBox();
            this.cbUtensil = new ComboBox();
            this.cbPhase = new ComboBox();
            this.nudPosition = new NumericUpDown();
            this.bCancel = new Button();
            this.bAccept = new Button();
            this.bFeature = new Button();
            this.bDocument = new Button();
            this.bAcceptance = new Button();
            this.bSampling = new Button();
            this.bUtensil = new Button();
            this.bPhase = new Button();
            this.pCheck = new Panel();
            this.pNonconformity = new Panel();
            this.pButton = new Panel();
            Label lName = new Label();
            Label lDescription = new Label();
            Label lTypology = new Label();
            Label lFeature = new Label();
            Label lReference = new Label();
            Label lAcceptance = new Label();
            Label lSampling = new Label();
            Label lUtensil = new Label();
            Label lPhase = new Label();
            Label lPosition = new Label();
            GroupBox gNonconformity = new GroupBox();
            gNonconformity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPosition)).BeginInit();
            pCheck.SuspendLayout();
            pNonconformity.SuspendLayout();
            pButton.SuspendLayout();
            this.SuspendLayout();
            // lName
            lName.Location = new System.Drawing.Point(5, 5);
            lName.Name = "lName";
            lName.Size = new System.Drawing.Size(190, 20);
            lName.TabIndex = 0;
            lName.Text = "LNAME";
            lName.TextAlign = ContentAlignment.MiddleLeft;
            // lDescription
            lDescription.Location = new System.Drawing.Point(5, 30);
            lDescription.Name = "lDescription";
            lDescription.Size = new System.Drawing.Size(190, 20);
            lDescription.TabIndex = 2;
            lDescription.Text = "LDESCRIPTION";
            lDescription.TextAlign = ContentAlignment.MiddleLeft;
            // lTypology
            lTypology.Location = new System.Drawing.Point(5, 95);
            lTypology.Name = "lTypology";
            lTypology.Size = new System.Drawing.Size(190, 20);
            lTypology.TabIndex = 4;
            lTypology.Text = "LTYPOLOGY";
            lTypology.TextAlign = ContentAlignment.MiddleLeft;
            // lFeature
            lFeature.Location = new System.Drawing.Point(5, 120);
            lFeature.Name = "lFeature";
            lFeature.Size = new System.Drawing.Size(190, 20);
            lFeature.TabIndex = 6;
            lFeature.Text = "LFEATURE";
            lFeature.TextAlign = ContentAlignment.MiddleLeft;
            // lReference
            lReference.Location = new System.Drawing.Point(5, 145);
            lReference.Name = "lDocument";
            lReference.Size = new System.Drawing.Size(190, 20);
            lReference.TabIndex = 9;
            lReference.Text = "LDOCUMENT";
            lReference.TextAlign = ContentAlignment.MiddleLeft;
            // lAcceptance
            lAcceptance.Location = new System.Drawing.Point(5, 170);
            lAcceptance.Name = "lAcceptance";
            lAcceptance.Size = new System.Drawing.Size(190, 20);
            lAcceptance.TabIndex = 12;
            lAcceptance.Text = "LACCEPTANCE";
            lAcceptance.TextAlign = ContentAlignment.MiddleLeft;
            // lSampling
            lSampling.Location = new System.Drawing.Point(5, 195);
            lSampling.Name = "lSampling";
            lSampling.Size = new System.Drawing.Size(190, 20);
            lSampling.TabIndex = 15;
            lSampling.Text = "LSAMPLING";
            lSampling.TextAlign = ContentAlignment.MiddleLeft;
            // lUtensil
            lUtensil.Location = new System.Drawing.Point(5, 220);
            lUtensil.Name = "lUtensil";
            lUtensil.Size = new System.Drawing.Size(190, 20);
            lUtensil.TabIndex = 18;
            lUtensil.Text = "LUTENSIL";
            lUtensil.TextAlign = ContentAlignment.MiddleLeft;
            // lPhase
            lPhase.Location = new System.Drawing.Point(5, 245);
            lPhase.Name = "lPhase";
            lPhase.Size = new System.Drawing.Size(190, 20);
            lPhase.TabIndex = 21;
            lPhase.Text = "LPHASE";
            lPhase.TextAlign = ContentAlignment.MiddleLeft;
            // lPosition
            lPosition.Location = new System.Drawing.Point(5, 270);
            lPosition.Name = "lPosition";
            lPosition.Size = new System.Drawing.Size(190, 20);
            lPosition.TabIndex = 24;
            lPosition.Text = "LPOSITION";
            lPosition.TextAlign = ContentAlignment.MiddleLeft;
            // gNonconformity
            gNonconformity.Controls.Add(this.tvNonconformityToLink);
            gNonconformity.Controls.Add(this.tvNonconformityLinked);
            gNonconformity.Controls.Add(this.bUnlink);
            gNonconformity.Controls.Add(this.bLink);
            gNonconformity.Controls.Add(this.lNonconformityToLink);
            gNonconformity.Controls.Add(this.lNonconformityLinked);
            gNonconformity.Location = new System.Drawing.Point(5, 5);
            gNonconformity.Name = "gNonconformity";
            gNonconformity.Size = new System.Drawing.Size(545, 345);
            gNonconformity.TabIndex = 0;
            gNonconformity.TabStop = false;
            gNonconformity.Text = "GNONCONFORMITY";
            // tvNonconformityToLink
            this.tvNonconformityToLink.CheckBoxes = true;
            this.tvNonconformityToLink.Indent = 5;
            this.tvNonconformityToLink.Location = new System.Drawing.Point(10, 40);
            this.tvNonconformityToLink.Name = "tvNonconformityToLink";
            this.tvNonconformityToLink.ShowLines = false;
            this.tvNonconformityToLink.ShowNodeToolTips = true;
            this.tvNonconformityToLink.ShowPlusMinus = false;
            this.tvNonconformityToLink.ShowRootLines = false;
            this.tvNonconformityToLink.Size = new System.Drawing.Size(240, 300);
            this.tvNonconformityToLink.TabIndex = 1;
            // tvNonconformityLinked
            this.tvNonconformityLinked.CheckBoxes = true;
            this.tvNonconformityLinked.Indent = 5;
            this.tvNonconformityLinked.Location = new System.Drawing.Point(300, 40);
            this.tvNonconformityLinked.Name = "tvNonconformityLinked";
            this.tvNonconformityLinked.ShowLines = false;
            this.tvNonconformityLinked.ShowNodeToolTips = true;
            this.tvNonconformityLinked.ShowPlusMinus = false;
            this.tvNonconformityLinked.ShowRootLines = false;
            this.tvNonconformityLinked.Size = new System.Drawing.Size(240, 300);
            this.tvNonconformityLinked.TabIndex = 3;
            // bUnlink
            this.bUnlink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navleft;
            this.bUnlink.BackgroundImageLayout = ImageLayout.Zoom;
            this.bUnlink.Location = new System.Drawing.Point(255, 210);
            this.bUnlink.Name = "bUnlink";
            this.bUnlink.Size = new System.Drawing.Size(35, 35);
            this.bUnlink.TabIndex = 5;
            this.bUnlink.UseVisualStyleBackColor = true;
            this.bUnlink.Click += new EventHandler(bUnlink_Click);
            // bLink
            this.bLink.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.navright;
            this.bLink.BackgroundImageLayout = ImageLayout.Zoom;
            this.bLink.Location = new System.Drawing.Point(255, 135);
            this.bLink.Name = "bLink";
            this.bLink.Size = new System.Drawing.Size(35, 35);
            this.bLink.TabIndex = 4;
            this.bLink.UseVisualStyleBackColor = true;
            this.bLink.Click += new EventHandler(bLink_Click);
            // lNonconformityToLink
            this.lNonconformityToLink.Location = new System.Drawing.Point(5, 20);
            this.lNonconformityToLink.Name = "lNonconformityToLink";
            this.lNonconformityToLink.Size = new System.Drawing.Size(225, 20);
            this.lNonconformityToLink.TabIndex = 0;
            this.lNonconformityToLink.Text = "LNONCONFORMITYTOLINK";
            this.lNonconformityToLink.TextAlign = ContentAlignment.MiddleLeft;
            // lNonconformityLinked
            this.lNonconformityLinked.Location = new System.Drawing.Point(295, 20);
            this.lNonconformityLinked.Name = "lNonconformityLinked";
            this.lNonconformityLinked.Size = new System.Drawing.Size(245, 20);
            this.lNonconformityLinked.TabIndex = 2;
            this.lNonconformityLinked.Text = "LNONCONFORMITYLINKED";
            this.lNonconformityLinked.TextAlign = ContentAlignment.MiddleLeft;
            // tbName
            this.tbName.Location = new System.Drawing.Point(200, 5);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(350, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new EventHandler(tbName_TextChanged);
            // tbDescription
            this.tbDescription.Location = new System.Drawing.Point(200, 30);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(350, 60);
            this.tbDescription.TabIndex = 3;
            // cbTypology
            this.cbTypology.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTypology.FormattingEnabled = true;
            this.cbTypology.Location = new System.Drawing.Point(200, 95);
            this.cbTypology.Name = "cbTypology";
            this.cbTypology.Size = new System.Drawing.Size(350, 21);
            this.cbTypology.TabIndex = 5;
            this.cbTypology.SelectedIndexChanged += new EventHandler(cbTypology_SelectedIndexChanged);
            // cbFeature
            this.cbFeature.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFeature.FormattingEnabled = true;
            this.cbFeature.Location = new System.Drawing.Point(200, 120);
            this.cbFeature.Name = "cbFeature";
            this.cbFeature.Size = new System.Drawing.Size(350, 21);
            this.cbFeature.TabIndex = 7;
            this.cbFeature.SelectedIndexChanged += new EventHandler(cbFeature_SelectedIndexChanged);
            // cbDocument
            this.cbDocument.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDocument.FormattingEnabled = true;
            this.cbDocument.Location = new System.Drawing.Point(200, 145);
            this.cbDocument.Name = "cbDocument";
            this.cbDocument.Size = new System.Drawing.Size(350, 21);
            this.cbDocument.TabIndex = 10;
            this.cbDocument.SelectedIndexChanged += new EventHandler(cbReference_SelectedIndexChanged);
            // cbAcceptance
            this.cbAcceptance.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAcceptance.FormattingEnabled = true;
            this.cbAcceptance.Location = new System.Drawing.Point(200, 170);
            this.cbAcceptance.Name = "cbAcceptance";
            this.cbAcceptance.Size = new System.Drawing.Size(350, 21);
            this.cbAcceptance.TabIndex = 13;
            this.cbAcceptance.SelectedIndexChanged += new EventHandler(cbAcceptance_SelectedIndexChanged);
            // cbSampling
            this.cbSampling.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSampling.FormattingEnabled = true;
            this.cbSampling.Location = new System.Drawing.Point(200, 195);
            this.cbSampling.Name = "cbSampling";
            this.cbSampling.Size = new System.Drawing.Size(350, 21);
            this.cbSampling.TabIndex = 16;
            this.cbSampling.SelectedIndexChanged += new EventHandler(cbSampling_SelectedIndexChanged);
            // cbUtensil
            this.cbUtensil.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbUtensil.FormattingEnabled = true;
            this.cbUtensil.Location = new System.Drawing.Point(200, 220);
            this.cbUtensil.Name = "cbUtensil";
            this.cbUtensil.Size = new System.Drawing.Size(350, 21);
            this.cbUtensil.TabIndex = 19;
            this.cbUtensil.SelectedIndexChanged += new EventHandler(cbUtensil_SelectedIndexChanged);
            // cbPhase
            this.cbPhase.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPhase.FormattingEnabled = true;
            this.cbPhase.Location = new System.Drawing.Point(200, 245);
            this.cbPhase.Name = "cbPhase";
            this.cbPhase.Size = new System.Drawing.Size(350, 21);
            this.cbPhase.TabIndex = 22;
            this.cbPhase.SelectedIndexChanged += new EventHandler(cbPhase_SelectedIndexChanged);
            // nudPosition
            this.nudPosition.Location = new System.Drawing.Point(200, 270);
            this.nudPosition.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudPosition.Name = "nudPosition";
            this.nudPosition.Size = new System.Drawing.Size(50, 20);
            this.nudPosition.TabIndex = 25;
            // bCancel
            this.bCancel.Location = new System.Drawing.Point(310, 10);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "BCANCEL";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(bCancel_Click);
            // bAccept
            this.bAccept.Enabled = false;
            this.bAccept.Location = new System.Drawing.Point(190, 10);
            this.bAccept.Name = "bAccept";
            this.bAccept.Size = new System.Drawing.Size(75, 23);
            this.bAccept.TabIndex = 0;
            this.bAccept.Text = "BACCEPT";
            this.bAccept.UseVisualStyleBackColor = true;
            this.bAccept.Click += new EventHandler(bAccept_Click);
            // bFeature
            this.bFeature.BackColor = SystemColors.Control;
            this.bFeature.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bFeature.BackgroundImageLayout = ImageLayout.Zoom;
            this.bFeature.FlatAppearance.BorderColor = SystemColors.Control;
            this.bFeature.FlatAppearance.BorderSize = 0;
            this.bFeature.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bFeature.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bFeature.FlatStyle = FlatStyle.Flat;
            this.bFeature.Location = new System.Drawing.Point(550, 120);
            this.bFeature.Name = "bFeature";
            this.bFeature.Size = new System.Drawing.Size(21, 21);
            this.bFeature.TabIndex = 8;
            this.bFeature.UseVisualStyleBackColor = false;
            this.bFeature.Click += new EventHandler(bFeature_Click);
            // bDocument
            this.bDocument.BackColor = SystemColors.Control;
            this.bDocument.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bDocument.BackgroundImageLayout = ImageLayout.Zoom;
            this.bDocument.FlatAppearance.BorderColor = SystemColors.Control;
            this.bDocument.FlatAppearance.BorderSize = 0;
            this.bDocument.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bDocument.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bDocument.FlatStyle = FlatStyle.Flat;
            this.bDocument.Location = new System.Drawing.Point(550, 145);
            this.bDocument.Name = "bDocument";
            this.bDocument.Size = new System.Drawing.Size(21, 21);
            this.bDocument.TabIndex = 11;
            this.bDocument.UseVisualStyleBackColor = false;
            this.bDocument.Click += new EventHandler(bReference_Click);
            // bAcceptance
            this.bAcceptance.BackColor = SystemColors.Control;
            this.bAcceptance.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bAcceptance.BackgroundImageLayout = ImageLayout.Zoom;
            this.bAcceptance.FlatAppearance.BorderColor = SystemColors.Control;
            this.bAcceptance.FlatAppearance.BorderSize = 0;
            this.bAcceptance.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bAcceptance.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bAcceptance.FlatStyle = FlatStyle.Flat;
            this.bAcceptance.Location = new System.Drawing.Point(550, 170);
            this.bAcceptance.Name = "bAcceptance";
            this.bAcceptance.Size = new System.Drawing.Size(21, 21);
            this.bAcceptance.TabIndex = 14;
            this.bAcceptance.UseVisualStyleBackColor = false;
            this.bAcceptance.Click += new EventHandler(bAcceptance_Click);
            // bSampling
            this.bSampling.BackColor = SystemColors.Control;
            this.bSampling.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bSampling.BackgroundImageLayout = ImageLayout.Zoom;
            this.bSampling.FlatAppearance.BorderColor = SystemColors.Control;
            this.bSampling.FlatAppearance.BorderSize = 0;
            this.bSampling.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bSampling.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bSampling.FlatStyle = FlatStyle.Flat;
            this.bSampling.Location = new System.Drawing.Point(550, 195);
            this.bSampling.Name = "bSampling";
            this.bSampling.Size = new System.Drawing.Size(21, 21);
            this.bSampling.TabIndex = 17;
            this.bSampling.UseVisualStyleBackColor = false;
            this.bSampling.Click += new EventHandler(bSampling_Click);
            // bUtensil
            this.bUtensil.BackColor = SystemColors.Control;
            this.bUtensil.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bUtensil.BackgroundImageLayout = ImageLayout.Zoom;
            this.bUtensil.FlatAppearance.BorderColor = SystemColors.Control;
            this.bUtensil.FlatAppearance.BorderSize = 0;
            this.bUtensil.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bUtensil.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bUtensil.FlatStyle = FlatStyle.Flat;
            this.bUtensil.Location = new System.Drawing.Point(550, 220);
            this.bUtensil.Name = "bUtensil";
            this.bUtensil.Size = new System.Drawing.Size(21, 21);
            this.bUtensil.TabIndex = 20;
            this.bUtensil.UseVisualStyleBackColor = false;
            this.bUtensil.Click += new EventHandler(bUtensil_Click);
            // bPhase
            this.bPhase.BackColor = SystemColors.Control;
            this.bPhase.BackgroundImage = global::DorraLor.FPQuality.Properties.Resources.arrow_right;
            this.bPhase.BackgroundImageLayout = ImageLayout.Zoom;
            this.bPhase.FlatAppearance.BorderColor = SystemColors.Control;
            this.bPhase.FlatAppearance.BorderSize = 0;
            this.bPhase.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.bPhase.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.bPhase.FlatStyle = FlatStyle.Flat;
            this.bPhase.Location = new System.Drawing.Point(550, 245);
            this.bPhase.Name = "bPhase";
            this.bPhase.Size = new System.Drawing.Size(21, 21);
            this.bPhase.TabIndex = 23;
            this.bPhase.UseVisualStyleBackColor = false;
            this.bPhase.Click += new EventHandler(bPhase_Click);
            // pCheck
            this.pCheck.Controls.Add(lName);
            this.pCheck.Controls.Add(this.tbName);
            this.pCheck.Controls.Add(this.bPhase);
            this.pCheck.Controls.Add(lDescription);
            this.pCheck.Controls.Add(this.bUtensil);
            this.pCheck.Controls.Add(this.tbDescription);
            this.pCheck.Controls.Add(this.bSampling);
            this.pCheck.Controls.Add(lTypology);
            this.pCheck.Controls.Add(this.bAcceptance);
            this.pCheck.Controls.Add(this.cbTypology);
            this.pCheck.Controls.Add(this.bDocument);
            this.pCheck.Controls.Add(lFeature);
            this.pCheck.Controls.Add(this.bFeature);
            this.pCheck.Controls.Add(this.cbFeature);
            this.pCheck.Controls.Add(lReference);
            this.pCheck.Controls.Add(this.cbDocument);
            this.pCheck.Controls.Add(this.nudPosition);
            this.pCheck.Controls.Add(lAcceptance);
            this.pCheck.Controls.Add(lPosition);
            this.pCheck.Controls.Add(this.cbAcceptance);
            this.pCheck.Controls.Add(this.cbPhase);
            this.pCheck.Controls.Add(lSampling);
            this.pCheck.Controls.Add(lPhase);
            this.pCheck.Controls.Add(this.cbSampling);
            this.pCheck.Controls.Add(this.cbUtensil);
            this.pCheck.Controls.Add(lUtensil);
            this.pCheck.Dock = DockStyle.Top;
            this.pCheck.Location = new System.Drawing.Point(0, 0);
            this.pCheck.Name = "pCheck";
            this.pCheck.Size = new System.Drawing.Size(575, 300);
            this.pCheck.TabIndex = 0;
            // pNonconformity
            this.pNonconformity.Controls.Add(gNonconformity);
            this.pNonconformity.Dock = DockStyle.Top;
            this.pNonconformity.Location = new System.Drawing.Point(0, 300);
            this.pNonconformity.Name = "pNonconformity";
            this.pNonconformity.Size = new System.Drawing.Size(575, 355);
            this.pNonconformity.TabIndex = 1;
            // pButton
            this.pButton.Controls.Add(this.bAccept);
            this.pButton.Controls.Add(this.bCancel);
            this.pButton.Dock = DockStyle.Fill;
            this.pButton.Location = new System.Drawing.Point(0, 655);
            this.pButton.Name = "pButton";
            this.pButton.Size = new System.Drawing.Size(575, 45);
            this.pButton.TabIndex = 2;
            // EditCheckControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pButton);
            this.Controls.Add(this.pNonconformity);
            this.Controls.Add(this.pCheck);
            this.Name = "EditCheckControl";
            this.Size = new System.Drawing.Size(575, 700);
            gNonconformity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPosition)).EndInit();
            this.pCheck.ResumeLayout(false);
            this.pCheck.PerformLayout();
            this.pNonconformity.ResumeLayout(false);
            this.pButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Costructors
        /// <summary>
        /// Builds the form and then loads the check into it. Setting tbName.Text and each combo's
        /// selection raises the change handlers below, so by the end of construction Accept is
        /// enabled only if the name is non-empty and every drop-down found a match. The name is set
        /// before any combo is filled, so its handler sees no selections and leaves Accept
        /// disabled; the last matching selection made by the Fill calls is the one that can enable
        /// it.
        /// </summary>
        public EditCheckControl(DorraLor.FPQuality.Components.TabStrip container, DLKitDataSource dataSource, IJobQualityProductionCheck check) : base(container, dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Only the visibility depends on this setting; both trees are filled and kept up to
            // date either way.
            pNonconformity.Visible = Program.UseFullQualityManagement;
            // Called after InitializeComponent so every child control already exists when
            // Translator.Run receives this control.
            Translator.Run(ControlLabelPrefix, this, true);
            // Must be assigned before the Fill calls, since each of them reads the check's current
            // value to choose the initial selection.
            _check = check;
            tbName.Text = check.Name;
            tbDescription.Text = check.Description;
            FillTypology();
            FillFeature();
            FillDocument();
            FillAcceptance();
            FillSampling();
            FillUtensil();
            FillPhase();
            FillNonconformityToLink();
            FillNonconformityLinked();
            // Needs check.Position to lie between 0 and 1000, or the NumericUpDown throws and
            // construction fails.
            nudPosition.Value = check.Position;
            // Attach Events
            EventsProxy eventsProxy = EventsProxy.Manager;
            // Each of these fifteen subscriptions has a matching removal in Dispose; add or remove
            // them in pairs.
            eventsProxy.FeatureAccepted += new JobQualityFeatureEventHandler(OnFeatureAccepted);
            eventsProxy.FeatureDeleted += new JobQualityFeatureEventHandler(OnFeatureDeleted);
            eventsProxy.ReferenceAccepted += new JobQualityDocumentEventHandler(OnReferenceAccepted);
            eventsProxy.ReferenceDeleted += new JobQualityDocumentEventHandler(OnReferenceDeleted);
            eventsProxy.AcceptanceAccepted += new JobQualityAcceptanceEventHandler(OnAcceptanceAccepted);
            eventsProxy.AcceptanceDeleted += new JobQualityAcceptanceEventHandler(OnAcceptanceDeleted);
            eventsProxy.SamplingAccepted += new JobQualitySamplingEventHandler(OnSamplingAccepted);
            eventsProxy.SamplingDeleted += new JobQualitySamplingEventHandler(OnSamplingDeleted);
            eventsProxy.UtensilAccepted += new JobQualityUtensilEventHandler(OnUtensilAccepted);
            eventsProxy.UtensilDeleted += new JobQualityUtensilEventHandler(OnUtensilDeleted);
            eventsProxy.PhaseAccepted += new JobQualityPhaseEventHandler(OnPhaseAccepted);
            eventsProxy.PhaseDeleted += new JobQualityPhaseEventHandler(OnPhaseDeleted);
            eventsProxy.CheckDeleted += new JobQualityCheckEventHandler(OnCheckDeleted);
            eventsProxy.NonconformityAccepted += new JobQualityNonconformityEventHandler(OnNonconformityAccepted);
            eventsProxy.NonconformityDeleted += new JobQualityNonconformityEventHandler(OnNonconformityDeleted);
        }
        #endregion
        #region Events
        /// <summary>
        /// Closes this tab only when the deleted check equals the one being edited, so no editor
        /// stays open for a removed record; deletions of other checks are ignored.
        /// </summary>
        private void OnCheckDeleted(object sender, JobQualityCheckEventArgs e)
        {
            if (e.IsEqual(_check))
                TabStrip.CloseTab(this);
        }
        /// <summary>
        /// Keeps cbFeature in step with features saved elsewhere. If an equal entry exists, it is
        /// replaced at the same position by the event's object, so the list and a later Accept use
        /// that object; otherwise the feature is appended. Example: with items A, B, C and B
        /// selected at index 1, an accepted B2 equal to B is removed at 1, inserted at 1, and index
        /// 1 is selected again.
        /// </summary>
        private void OnFeatureAccepted(object sender, JobQualityFeatureEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbFeature.Items.Count; index++)
            {
                IJobQualityProductionFeature feature = cbFeature.Items[index] as IJobQualityProductionFeature;
                if (feature != null && e.Feature.Equals(feature))
                {
                    // Index saved before RemoveAt, because removing the selected entry can change
                    // the selection. Reassigning it raises cbFeature_SelectedIndexChanged, which
                    // re-evaluates Accept.
                    int selectedIndex = cbFeature.SelectedIndex;
                    cbFeature.Items.RemoveAt(index);
                    cbFeature.Items.Insert(index, e.Feature);
                    cbFeature.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            // No equal entry was found, so the feature is new to this list; it is appended without
            // being selected.
            if (!foundIt)
                cbFeature.Items.Add(e.Feature);
        }
        /// <summary>
        /// Removes a deleted feature from cbFeature. The loop returns after the first equal entry,
        /// and nothing happens if none matches.
        /// </summary>
        private void OnFeatureDeleted(object sender, JobQualityFeatureEventArgs e)
        {
            for (int index = 0; index < cbFeature.Items.Count; index++)
            {
                IJobQualityProductionFeature feature = cbFeature.Items[index] as IJobQualityProductionFeature;
                if (feature != null && e.Feature.Equals(feature))
                {
                    // Clearing the selection first raises cbFeature_SelectedIndexChanged with
                    // index -1, which disables Accept, so a deleted feature cannot be written into
                    // the check.
                    if (cbFeature.SelectedIndex == index)
                        cbFeature.SelectedIndex = -1;
                    cbFeature.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Same replace-or-append logic as OnFeatureAccepted, applied to cbDocument for the
        /// document carried by the event.
        /// </summary>
        private void OnReferenceAccepted(object sender, JobQualityDocumentEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbDocument.Items.Count; index++)
            {
                IJobQualityProductionDocument document = cbDocument.Items[index] as IJobQualityProductionDocument;
                if (document != null && e.Document.Equals(document))
                {
                    int selectedIndex = cbDocument.SelectedIndex;
                    cbDocument.Items.RemoveAt(index);
                    cbDocument.Items.Insert(index, e.Document);
                    cbDocument.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            if (!foundIt)
                cbDocument.Items.Add(e.Document);
        }
        /// <summary>
        /// Same removal logic as OnFeatureDeleted for cbDocument; clearing a selected entry first
        /// disables Accept through cbReference_SelectedIndexChanged.
        /// </summary>
        private void OnReferenceDeleted(object sender, JobQualityDocumentEventArgs e)
        {
            for (int index = 0; index < cbDocument.Items.Count; index++)
            {
                IJobQualityProductionDocument document = cbDocument.Items[index] as IJobQualityProductionDocument;
                if (document != null && e.Document.Equals(document))
                {
                    if (cbDocument.SelectedIndex == index)
                        cbDocument.SelectedIndex = -1;
                    cbDocument.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Same replace-or-append logic as OnFeatureAccepted, applied to cbAcceptance, with the
        /// selection index restored after the swap.
        /// </summary>
        private void OnAcceptanceAccepted(object sender, JobQualityAcceptanceEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbAcceptance.Items.Count; index++)
            {
                IJobQualityProductionAcceptance acceptance = cbAcceptance.Items[index] as IJobQualityProductionAcceptance;
                if (acceptance != null && e.Acceptance.Equals(acceptance))
                {
                    int selectedIndex = cbAcceptance.SelectedIndex;
                    cbAcceptance.Items.RemoveAt(index);
                    cbAcceptance.Items.Insert(index, e.Acceptance);
                    cbAcceptance.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            if (!foundIt)
                cbAcceptance.Items.Add(e.Acceptance);
        }
        /// <summary>
        /// Same removal logic as OnFeatureDeleted for cbAcceptance; if the deleted entry was
        /// selected, Accept becomes disabled.
        /// </summary>
        private void OnAcceptanceDeleted(object sender, JobQualityAcceptanceEventArgs e)
        {
            for (int index = 0; index < cbAcceptance.Items.Count; index++)
            {
                IJobQualityProductionAcceptance acceptance = cbAcceptance.Items[index] as IJobQualityProductionAcceptance;
                if (acceptance != null && e.Acceptance.Equals(acceptance))
                {
                    if (cbAcceptance.SelectedIndex == index)
                        cbAcceptance.SelectedIndex = -1;
                    cbAcceptance.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Same replace-or-append logic as OnFeatureAccepted, applied to cbSampling.
        /// </summary>
        private void OnSamplingAccepted(object sender, JobQualitySamplingEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbSampling.Items.Count; index++)
            {
                IJobQualityProductionSampling sampling = cbSampling.Items[index] as IJobQualityProductionSampling;
                if (sampling != null && e.Sampling.Equals(sampling))
                {
                    int selectedIndex = cbSampling.SelectedIndex;
                    cbSampling.Items.RemoveAt(index);
                    cbSampling.Items.Insert(index, e.Sampling);
                    cbSampling.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            if (!foundIt)
                cbSampling.Items.Add(e.Sampling);
        }
        /// <summary>
        /// Same removal logic as OnFeatureDeleted for cbSampling; only the first equal entry is
        /// removed.
        /// </summary>
        private void OnSamplingDeleted(object sender, JobQualitySamplingEventArgs e)
        {
            for (int index = 0; index < cbSampling.Items.Count; index++)
            {
                IJobQualityProductionSampling sampling = cbSampling.Items[index] as IJobQualityProductionSampling;
                if (sampling != null && e.Sampling.Equals(sampling))
                {
                    if (cbSampling.SelectedIndex == index)
                        cbSampling.SelectedIndex = -1;
                    cbSampling.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Same replace-or-append logic as OnFeatureAccepted, applied to cbUtensil.
        /// </summary>
        private void OnUtensilAccepted(object sender, JobQualityUtensilEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbUtensil.Items.Count; index++)
            {
                IJobQualityProductionUtensil utensil = cbUtensil.Items[index] as IJobQualityProductionUtensil;
                if (utensil != null && e.Utensil.Equals(utensil))
                {
                    int selectedIndex = cbUtensil.SelectedIndex;
                    cbUtensil.Items.RemoveAt(index);
                    cbUtensil.Items.Insert(index, e.Utensil);
                    cbUtensil.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            if (!foundIt)
                cbUtensil.Items.Add(e.Utensil);
        }
        /// <summary>
        /// Same removal logic as OnFeatureDeleted for cbUtensil; a selected entry is deselected
        /// before removal so Accept is disabled.
        /// </summary>
        private void OnUtensilDeleted(object sender, JobQualityUtensilEventArgs e)
        {
            for (int index = 0; index < cbUtensil.Items.Count; index++)
            {
                IJobQualityProductionUtensil utensil = cbUtensil.Items[index] as IJobQualityProductionUtensil;
                if (utensil != null && e.Utensil.Equals(utensil))
                {
                    if (cbUtensil.SelectedIndex == index)
                        cbUtensil.SelectedIndex = -1;
                    cbUtensil.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Same replace-or-append logic as OnFeatureAccepted, applied to cbPhase.
        /// </summary>
        private void OnPhaseAccepted(object sender, JobQualityPhaseEventArgs e)
        {
            bool foundIt = false;
            for (int index = 0; index < cbPhase.Items.Count; index++)
            {
                IJobQualityProductionPhase phase = cbPhase.Items[index] as IJobQualityProductionPhase;
                if (phase != null && e.Phase.Equals(phase))
                {
                    int selectedIndex = cbPhase.SelectedIndex;
                    cbPhase.Items.RemoveAt(index);
                    cbPhase.Items.Insert(index, e.Phase);
                    cbPhase.SelectedIndex = selectedIndex;
                    foundIt = true;
                    break;
                }
            }
            if (!foundIt)
                cbPhase.Items.Add(e.Phase);
        }
        /// <summary>
        /// Same removal logic as OnFeatureDeleted for cbPhase.
        /// </summary>
        private void OnPhaseDeleted(object sender, JobQualityPhaseEventArgs e)
        {
            for (int index = 0; index < cbPhase.Items.Count; index++)
            {
                IJobQualityProductionPhase phase = cbPhase.Items[index] as IJobQualityProductionPhase;
                if (phase != null && e.Phase.Equals(phase))
                {
                    if (cbPhase.SelectedIndex == index)
                        cbPhase.SelectedIndex = -1;
                    cbPhase.Items.RemoveAt(index);
                    return;
                }
            }
        }
        /// <summary>
        /// Adds an accepted nonconformity to the to-link tree only when no node there has its name.
        /// An existing node keeps its old text, tooltip and Tag, and the linked tree is not
        /// touched.
        /// </summary>
        private void OnNonconformityAccepted(object sender, JobQualityNonconformityEventArgs e)
        {
            if (!tvNonconformityToLink.Nodes.ContainsKey(e.Nonconformity.Name))
            {
                TreeNode node = new TreeNode();
                node.Name = node.Text = e.Nonconformity.Name;
                node.ToolTipText = e.Nonconformity.Description;
                node.Tag = e.Nonconformity;
                tvNonconformityToLink.Nodes.Add(node);
            }
        }
        /// <summary>
        /// Removes the deleted nonconformity's node, matched by name, from both trees, so it can no
        /// longer be linked or unlinked here; a name missing from a tree is simply ignored.
        /// </summary>
        private void OnNonconformityDeleted(object sender, JobQualityNonconformityEventArgs e)
        {
            tvNonconformityToLink.Nodes.RemoveByKey(e.Nonconformity.Name);
            tvNonconformityLinked.Nodes.RemoveByKey(e.Nonconformity.Name);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Fills cbTypology with the job item type descriptors and selects the one whose Type
        /// equals the check's JobItemType. If several match, the last match stays selected; if none
        /// does, nothing is selected and Accept stays disabled until the user picks one.
        /// </summary>
        private void FillTypology()
        {
            JobItemTypeDescriptor[] descriptors = JobProductionItemInfo.GetTypesDescription();
            cbTypology.Items.Clear();
            for (int index = 0; index < descriptors.Length; index++)
            {
                cbTypology.Items.Add(descriptors[index]);
                if (descriptors[index].Type == _check.JobItemType)
                    cbTypology.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Fills cbFeature with every feature from the data source and selects the one equal to the
        /// check's feature. If several are equal, the last one wins; a null feature leaves the
        /// selection empty, which keeps Accept disabled until a feature is chosen.
        /// </summary>
        private void FillFeature()
        {
            JobQualityProductionFeatureCollection features = DataSource.GetJobQualityFeature();
            IJobQualityProductionFeature feature = _check.Feature;
            cbFeature.Items.Clear();
            for (int index = 0; index < features.Count; index++)
            {
                cbFeature.Items.Add(features[index]);
                if (feature != null && features[index].Equals(feature))
                    cbFeature.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Same pattern as FillFeature, for documents and the check's Document.
        /// </summary>
        private void FillDocument()
        {
            JobQualityProductionDocumentCollection documents = DataSource.GetJobQualityDocument();
            IJobQualityProductionDocument reference = _check.Document;
            cbDocument.Items.Clear();
            for (int index = 0; index < documents.Count; index++)
            {
                cbDocument.Items.Add(documents[index]);
                if (reference != null && documents[index].Equals(reference))
                    cbDocument.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Same pattern as FillFeature, for acceptances and the check's Acceptance.
        /// </summary>
        private void FillAcceptance()
        {
            JobQualityProductionAcceptanceCollection acceptances = DataSource.GetJobQualityAcceptance();
            IJobQualityProductionAcceptance acceptance = _check.Acceptance;
            cbAcceptance.Items.Clear();
            for (int index = 0; index < acceptances.Count; index++)
            {
                cbAcceptance.Items.Add(acceptances[index]);
                if (acceptance != null && acceptances[index].Equals(acceptance))
                    cbAcceptance.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Same pattern as FillFeature, for samplings and the check's Sampling.
        /// </summary>
        private void FillSampling()
        {
            JobQualityProductionSamplingCollection samplings = DataSource.GetJobQualitySampling();
            IJobQualityProductionSampling sampling = _check.Sampling;
            cbSampling.Items.Clear();
            for (int index = 0; index < samplings.Count; index++)
            {
                cbSampling.Items.Add(samplings[index]);
                if (sampling != null && samplings[index].Equals(sampling))
                    cbSampling.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Same pattern as FillFeature, for utensils and the check's Utensil.
        /// </summary>
        private void FillUtensil()
        {
            JobQualityProductionUtensilCollection utensils = DataSource.GetJobQualityUtensil();
            IJobQualityProductionUtensil utensil = _check.Utensil;
            cbUtensil.Items.Clear();
            for (int index = 0; index < utensils.Count; index++)
            {
                cbUtensil.Items.Add(utensils[index]);
                if (utensil != null && utensils[index].Equals(utensil))
                    cbUtensil.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Same pattern as FillFeature, for phases and the check's Phase. This is the last
        /// selection set during construction, so its handler usually decides whether Accept starts
        /// enabled.
        /// </summary>
        private void FillPhase()
        {
            JobQualityProductionPhaseCollection phases = DataSource.GetJobQualityPhase();
            IJobQualityProductionPhase phase = _check.Phase;
            cbPhase.Items.Clear();
            for (int index = 0; index < phases.Count; index++)
            {
                cbPhase.Items.Add(phases[index]);
                if (phase != null && phases[index].Equals(phase))
                    cbPhase.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Rebuilds the linked tree from the check's current nonconformities, clearing it first so
        /// it can run again after every link or unlink. BeginUpdate suppresses repainting while
        /// nodes are added, and EndUpdate sits in finally so the tree repaints even if reading the
        /// collection throws.
        /// </summary>
        private void FillNonconformityLinked()
        {
            tvNonconformityLinked.BeginUpdate();
            try
            {
                tvNonconformityLinked.Nodes.Clear();
                foreach (IJobQualityProductionNonconformity nonconformity in _check.Nonconformities)
                {
                    TreeNode node = new TreeNode();
                    // Name and Text both take the nonconformity's name, so the key used by
                    // ContainsKey and RemoveByKey is the displayed name; Tag keeps the record for
                    // the link buttons.
                    node.Name = node.Text = nonconformity.Name;
                    node.ToolTipText = nonconformity.Description;
                    node.Tag = nonconformity;
                    tvNonconformityLinked.Nodes.Add(node);
                }
            }
            finally
            {
                tvNonconformityLinked.EndUpdate();
            }
        }
        /// <summary>
        /// Lists every nonconformity from the data source, including ones already linked to the
        /// check. Nodes are added without clearing the tree, so this relies on its single call from
        /// the constructor on an empty tree.
        /// </summary>
        private void FillNonconformityToLink()
        {
            tvNonconformityToLink.BeginUpdate();
            try
            {
                // Get The records
                var nonconformities = DataSource.GetJobQualityNonconformity();
                foreach (IJobQualityProductionNonconformity nonconformity in nonconformities)
                {
                    TreeNode node = new TreeNode();
                    node.Name = node.Text = nonconformity.Name;
                    node.ToolTipText = nonconformity.Description;
                    node.Tag = nonconformity;
                    tvNonconformityToLink.Nodes.Add(node);
                }
            }
            finally
            {
                tvNonconformityToLink.EndUpdate();
            }
        }
        #endregion
        #region Delegates
        /// <summary>
        /// Copies the form into the check and saves it; an empty name returns without doing
        /// anything. Save runs before RaiseCheckAccepted so listeners receive the saved check, and
        /// CloseTab runs last so the tab closes only when everything before it succeeded. Any
        /// exception is shown in a message box and leaves the tab open, with the assignments made
        /// so far still on the check.
        /// </summary>
        private void bAccept_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Length <= 0) return;
            // The wait cursor is set back to the default in finally, whichever path the try takes.
            Cursor = Cursors.WaitCursor;
            try
            {
                _check.Name = tbName.Text;
                _check.Description = tbDescription.Text;
                // Typology entries are descriptors, so the type is read from the selected one. The
                // other combos hold records assigned directly, and the as casts yield null where
                // nothing is selected.
                _check.JobItemType = (cbTypology.SelectedItem as JobItemTypeDescriptor).Type;
                // Value stays within 0 to 1000, so the cast to int cannot overflow.
                _check.Position = (int)nudPosition.Value;
                _check.Phase = cbPhase.SelectedItem as IJobQualityProductionPhase;
                _check.Feature = cbFeature.SelectedItem as IJobQualityProductionFeature;
                _check.Acceptance = cbAcceptance.SelectedItem as IJobQualityProductionAcceptance;
                _check.Document = cbDocument.SelectedItem as IJobQualityProductionDocument;
                _check.Utensil = cbUtensil.SelectedItem as IJobQualityProductionUtensil;
                _check.Sampling = cbSampling.SelectedItem as IJobQualityProductionSampling;
                _check.Save();
                EventsProxy.Manager.RaiseCheckAccepted(this, new JobQualityCheckEventArgs(_check));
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
        /// <summary>
        /// Closes the tab without writing the form's fields into the check; links made with the
        /// arrow buttons have already been passed to the check.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            TabStrip.CloseTab(this);
        }
        /// <summary>
        /// This handler and the seven after it share one rule: if the handler's own input is empty,
        /// Accept is disabled; otherwise Accept is enabled only when the name is non-empty and all
        /// seven drop-downs have a selection. If some other input is still missing, the button is
        /// left alone, and it is already disabled because that input disabled it or it was never
        /// enabled. Example: typing a name while cbPhase is at -1 leaves Accept disabled; picking a
        /// phase then finds every other input set and enables it.
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (tbName.Text.Length == 0)
                bAccept.Enabled = false;
            else if (
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Typology version of the rule in tbName_TextChanged; every other input is checked except
        /// typology itself.
        /// </summary>
        private void cbTypology_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTypology.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Feature version of the same rule; also runs when OnFeatureDeleted clears the selection.
        /// </summary>
        private void cbFeature_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbFeature.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Utensil version of the same rule.
        /// </summary>
        private void cbUtensil_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbUtensil.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Acceptance version of the same rule.
        /// </summary>
        private void cbAcceptance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAcceptance.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Sampling version of the same rule.
        /// </summary>
        private void cbSampling_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbSampling.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Handles cbDocument and is wired to cbDocument.SelectedIndexChanged in
        /// InitializeComponent; same rule as the others.
        /// </summary>
        private void cbReference_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDocument.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0 &&
                cbPhase.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        /// <summary>
        /// Phase version of the same rule.
        /// </summary>
        private void cbPhase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbPhase.SelectedIndex < 0)
                bAccept.Enabled = false;
            else if (
                tbName.Text.Length > 0 &&
                cbTypology.SelectedIndex >= 0 &&
                cbFeature.SelectedIndex >= 0 &&
                cbDocument.SelectedIndex >= 0 &&
                cbAcceptance.SelectedIndex >= 0 &&
                cbSampling.SelectedIndex >= 0 &&
                cbUtensil.SelectedIndex >= 0)
                bAccept.Enabled = true;
        }
        
        /// <summary>
        /// Opens an editor tab for the feature selected in cbFeature; with no selection, nothing
        /// happens. If that editor raises FeatureAccepted, OnFeatureAccepted replaces the entry
        /// here. Any exception from opening is shown in a message box.
        /// </summary>
        private void bFeature_Click(object sender, EventArgs e)
        {
            IJobQualityProductionFeature feature = cbFeature.SelectedItem as IJobQualityProductionFeature;
            if (feature != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditFeature(DataSource, feature);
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
        /// <summary>
        /// Same as bFeature_Click, for the document selected in cbDocument; wired to bDocument.
        /// </summary>
        private void bReference_Click(object sender, EventArgs e)
        {
            IJobQualityProductionDocument reference = cbDocument.SelectedItem as IJobQualityProductionDocument;
            if (reference != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditReference(DataSource, reference);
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
        /// <summary>
        /// Same as bFeature_Click, for the acceptance selected in cbAcceptance.
        /// </summary>
        private void bAcceptance_Click(object sender, EventArgs e)
        {
            IJobQualityProductionAcceptance acceptance = cbAcceptance.SelectedItem as IJobQualityProductionAcceptance;
            if (acceptance != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditAcceptance(DataSource, acceptance);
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
        /// <summary>
        /// Same as bFeature_Click, for the sampling selected in cbSampling.
        /// </summary>
        private void bSampling_Click(object sender, EventArgs e)
        {
            IJobQualityProductionSampling sampling = cbSampling.SelectedItem as IJobQualityProductionSampling;
            if (sampling != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditSampling(DataSource, sampling);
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
        /// <summary>
        /// Same as bFeature_Click, for the utensil selected in cbUtensil.
        /// </summary>
        private void bUtensil_Click(object sender, EventArgs e)
        {
            IJobQualityProductionUtensil utensil = cbUtensil.SelectedItem as IJobQualityProductionUtensil;
            if (utensil != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditUtensil(DataSource, utensil);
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
        /// <summary>
        /// Same as bFeature_Click, for the phase selected in cbPhase.
        /// </summary>
        private void bPhase_Click(object sender, EventArgs e)
        {
            IJobQualityProductionPhase phase = cbPhase.SelectedItem as IJobQualityProductionPhase;
            if (phase != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    TabStrip.OpenEditPhase(DataSource, phase, false);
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
        /// <summary>
        /// Passes every checked nonconformity in the to-link tree to the check in one call, then
        /// rebuilds the linked tree. Nodes whose Tag is not a nonconformity are skipped, and with
        /// nothing checked the check is not called at all. The to-link tree keeps its nodes and
        /// check marks.
        /// </summary>
        private void bLink_Click(object sender, EventArgs e)
        {
            try
            {
                List<IJobQualityProductionNonconformity> nonconformities = new List<IJobQualityProductionNonconformity>();
                foreach (TreeNode node in tvNonconformityToLink.Nodes)
                    if (node.Checked)
                    {
                        IJobQualityProductionNonconformity nonconformity = node.Tag as IJobQualityProductionNonconformity;
                        if (nonconformity != null)
                            nonconformities.Add(nonconformity);
                    }
                if (nonconformities.Count > 0)
                {
                    _check.AddNonconformity(nonconformities);
                    // Rebuilding from the check, rather than copying nodes across, makes the
                    // linked tree show exactly the collection the check holds after
                    // AddNonconformity.
                    FillNonconformityLinked();
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
        }
        /// <summary>
        /// Mirror of bLink_Click for the linked tree: checked nonconformities are passed to
        /// RemoveNonconformity in one call. The tree is then rebuilt, so removed entries disappear
        /// and the remaining nodes come back unchecked.
        /// </summary>
        private void bUnlink_Click(object sender, EventArgs e)
        {
            try
            {
                List<IJobQualityProductionNonconformity> nonConformities = new List<IJobQualityProductionNonconformity>();
                foreach (TreeNode node in tvNonconformityLinked.Nodes)
                    if (node.Checked)
                    {
                        IJobQualityProductionNonconformity nonconformity = node.Tag as IJobQualityProductionNonconformity;
                        if (nonconformity != null)
                            nonConformities.Add(nonconformity);
                    }
                if (nonConformities.Count > 0)
                {
                    _check.RemoveNonconformity(nonConformities);
                    FillNonconformityLinked();
                }
            }
            catch (Exception ex)
            {
                FENLERENMessageBox.Show(ex);
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Tab caption, translated from its key each time it is read rather than stored.
        /// </summary>
        public string Caption
        {
            get { return Translator.Run("TSIEDITCHECK_CAPTION"); }
        }
        #endregion
    }
}
