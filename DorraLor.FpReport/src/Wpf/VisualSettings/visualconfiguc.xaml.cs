/*
 * A WPF user control for browsing and editing the report configuration XML. It loads the config
 * file into an XmlDocument and binds the page, section and column lists to it, filtered by report
 * mode. It then shows checkboxes and combo boxes for the properties of the selected table or
 * column. Selection handlers build an XPath to the selected PROPERTY elements from page, section
 * and column fragments, and ManageControlsVisibility reads each option through ConfigRead and
 * shows only those it reports as available. Edits are not written at once: each option handler
 * sets a property predicate and calls ModifyingOption, which stores the value under its full XPath
 * and adds a readable line to the change list. The save button hands all pending values and the
 * document to ConfigRead.SaveConfigChanges, then clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.Wpf.VisualSettings
{
    /// <summary>
    /// Logica di interazione per visualconfiguc.xaml
    /// </summary>
    public partial class VisualConfigUC : UserControl
    {   
        /// <summary>
        /// Set true by any keystroke in a property TextBox and cleared once TextBox_LostFocus has
        /// recorded the value; while it is true, lstviewProperties_SelectionChanged leaves the
        /// tracked property names unchanged.
        /// </summary>
        private bool _bOptChange;
        /// <summary>
        /// Reads ConfigRead.CfgPath on every access, the same path the constructor loads into _doc;
        /// nothing is cached in the control.
        /// </summary>
        public string MyPath
        {
            get
            {
                return DorraLor.FpReport.Config.ConfigRead.CfgPath;
            }
        }
        
        /// <summary>
        /// Report mode received by the constructor; its only use here is choosing which PAGE
        /// elements the XmlDataProvider exposes.
        /// </summary>
        private FpReportParamObject.FpReportMode _fpReportMode;

        #region Variables

        private string _xmlSelectedPathPage = string.Empty;
        private string _xmlSelectedPathSection = string.Empty;
        private string _xmlSelectedPathCol = string.Empty;
        private string _xmlSelectedPathProp = string.Empty;
        /// <summary>
        /// Full XPath to the PROPERTY elements of the selected section table or column;
        /// ManageControlsVisibility reads all options from it, and ModifyingOption extends it only
        /// for the duration of one call.
        /// </summary>
        private string _xmlSelectedPath = string.Empty;
        /// <summary>
        /// Scratch buffer in which ModifyingOption builds a readable "name -&gt; name = value"
        /// line; it is emptied again after each use.
        /// </summary>
        private string _xmlSelectedVisualPath = string.Empty;
        /// <summary>
        /// Names of the two most recently selected rows in the property lists. On the first
        /// selection both hold the same name; for example selecting A and then B leaves prev = A
        /// and curr = B.
        /// </summary>
        private string _currStringProp = string.Empty;
        private string _prevStringProp = string.Empty;
        /// <summary>
        /// Pending edits, keyed by the full XPath of one PROPERTY element, with the new text as the
        /// value. A later edit of the same path replaces the earlier value, and the dictionary is
        /// emptied only after a save.
        /// </summary>
        private Dictionary<string, string> _dictOptChanges = new Dictionary<string, string>();
        /// <summary>
        /// Page and section names taken from the path of the last recorded change.
        /// </summary>
        private string _changesPage = string.Empty;
        /// <summary>
        /// Empty when the last recorded path held only one named segment.
        /// </summary>
        private string _changesSection = string.Empty;

        /// <summary>
        /// In-memory copy of the config file. The XmlDataProvider binds the lists to it, so their
        /// items are its XmlElement nodes and every attribute write in this class changes it
        /// directly; it is also the document handed to SaveConfigChanges.
        /// </summary>
        public XmlDocument _doc = new XmlDocument();
        #endregion

        /// <summary>
        /// Registers two keyboard shortcuts, loads the config into _doc, and filters pages by
        /// report mode. It then fills every label, checkbox caption and combo box with translated
        /// text.
        /// </summary>
        public VisualConfigUC(FpReportParamObject.FpReportMode fpReportMode)
        {
            // Alt+G runs ActivateSettingsEventHandler and Ctrl+R runs
            // ActivateRestoreButtonEventHandler; the bindings sit on this control, so they react
            // only when the key press is routed through it.
            RoutedCommand specialShortcutCommand = new RoutedCommand();
            specialShortcutCommand.InputGestures.Add(new KeyGesture(Key.G, ModifierKeys.Alt) );
            CommandBindings.Add(new CommandBinding(specialShortcutCommand, ActivateSettingsEventHandler));
            RoutedCommand specialShortcutCommand2 = new RoutedCommand();
            specialShortcutCommand2.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Control));
            CommandBindings.Add(new CommandBinding(specialShortcutCommand2, ActivateRestoreButtonEventHandler));
            InitializeComponent();
            this._fpReportMode = fpReportMode;
            // In the designer the constructor stops here, so the config file is never read and the
            // controls keep their XAML text.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // The provider comes from the XAML resources; if it is not found, _doc stays empty and
            // the lists get no data, but the caption setup below still runs.
            var xdp = this.TryFindResource("xmlDataProvider") as XmlDataProvider;
            if (xdp != null)
            {
                _doc = new XmlDocument();
                // XmlDocument.Load throws when the file is missing or is not well-formed XML, and
                // the exception propagates out of the constructor.
                this._doc.Load(DorraLor.FpReport.Config.ConfigRead.CfgPath);
                xdp.Document = this._doc;
                // Each mode selects the PAGE children of CONFIG whose ReportMode attribute
                // contains the mode name as a substring, so one attribute can list several modes;
                // TT, for example, gives /CONFIG/PAGE[contains(@ReportMode,"TT")]. Any other mode
                // binds the root CONFIG element instead.
                switch (this._fpReportMode)
                {
                    case FpReportParamObject.FpReportMode.STANDARD:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.STANDARD.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.DOC_CE:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.DOC_CE.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.TT:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.TT.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.JX:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.JX.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.DBCLIENTE:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.DBCLIENTE.ToString());
                        break;
                    case FpReportParamObject.FpReportMode.DBFORNITORE:
                        xdp.XPath = string.Format("/CONFIG/PAGE[contains(@ReportMode,\"{0}\")]", FpReportParamObject.FpReportMode.DBFORNITORE.ToString());
                        break;
                    default:
                        xdp.XPath = "/CONFIG";
                        break;
                }
            }
            // Each column header must be a TextBlock in the XAML or the cast throws; all columns
            // of one list receive the same translated caption.
            foreach (GridViewColumn column in ((GridView)lstviewPages.View).Columns)
            {
                ((TextBlock)column.Header).Text = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("PAGES");
            }

            foreach (GridViewColumn column in ((GridView)lstviewSections.View).Columns)
            {
                ((TextBlock)column.Header).Text = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SECTIONS");
            }

            foreach (GridViewColumn column in ((GridView)lstviewColumns.View).Columns)
            {
                ((TextBlock)column.Header).Text = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("COLUMNS");
            }
            
            // Opzioni
            this.lblModifList.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("MODIFICATIONS_LIST");
            this.lblOpt.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("OPTIONS");
            this.chboxBackColor.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("ISBACKCOLORGRAY");
            this.chboxIsBold.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("ISBOLD");
            this.chboxIsVisible.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("ISVISIBLE");
            this.btnSavePrintOpt.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SAVE_CHANGES");
            this.btnRestoreDefault.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RESTORE_DEFAULT");
            this.btnManage.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TABLE_MANAGER");
            this.chboxColIDCompact.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("COLIDCOMPACT");
            this.chboxShowGrid.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SHOWGRID");
            this.chboxAlternateColor.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("ALTERNATECOLOR");
            this.chboxShowBorder.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SHOWBORDER");
            this.lblFontSize.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("PAGEFONTSIZE");
            this.lblColsNum.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("COLUMNS_NUMBER");
            this.lblLineDrawWidth.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("LINEDRAWWIDTH");
            this.lblImageType.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RM_IMAGETYPE");
            this.lblTableType.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RM_TABLETYPE");
            this.lblSplitType.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RM_SPLITTYPE");
            this.lblSplitFacType.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RM_SPLITFACTYPE");
            this.chboxShowNotes.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SHOWNOTE");
            this.chboxHorizontalMode.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("HORIZONTALMODE");
            this.btnProfileExtended.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("PROFILEEXTENDED");
            this.btnProfileCompressed.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("PROFILECOMPRESSED");
            this.txtbToolTipProfComp.Text = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TOOLTIPIMMEDIATECHANGE");
            this.txtbToolTipProfExt.Text = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TOOLTIPIMMEDIATECHANGE");
            // These combos hold KeyValuePair items: Key is the integer stored in the config and
            // Value the translated caption. ManageControlsVisibility selects an item by matching
            // Key, and the DropDownClosed handlers record Key.
            this.cboxImageType.SelectedValuePath = "Key";
            this.cboxImageType.DisplayMemberPath = "Value";
            this.cboxImageType.Items.Add(new KeyValuePair<int, string>(0, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_BITMAP")));
            this.cboxImageType.Items.Add(new KeyValuePair<int, string>(1, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_QUOTES")));
            this.cboxImageType.Items.Add(new KeyValuePair<int, string>(2, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_SECTIONS")));
            this.cboxImageType.Items.Add(new KeyValuePair<int, string>(3, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_MODULE")));
            this.cboxTableType.SelectedValuePath = "Key";
            this.cboxTableType.DisplayMemberPath = "Value";
            this.cboxTableType.Items.Add(new KeyValuePair<int, string>(0, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TB_COMPACT")));
            this.cboxTableType.Items.Add(new KeyValuePair<int, string>(1, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TB_EXTENDED_MAC_NO")));
            this.cboxTableType.Items.Add(new KeyValuePair<int, string>(2, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TB_EXTENDED_MAC_V")));
            this.cboxTableType.Items.Add(new KeyValuePair<int, string>(3, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("TB_EXTENDED_MAC_H")));
            this.cboxSplitType.SelectedValuePath = "Key";
            this.cboxSplitType.DisplayMemberPath = "Value";
            this.cboxSplitType.Items.Add(new KeyValuePair<int, string>(0, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SP_NONE")));
            this.cboxSplitType.Items.Add(new KeyValuePair<int, string>(1, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SP_FACADE")));
            this.cboxSplitType.Items.Add(new KeyValuePair<int, string>(2, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("SP_MODULE")));
            this.cboxSplitFacType.SelectedValuePath = "Key";
            this.cboxSplitFacType.DisplayMemberPath = "Value";
            this.cboxSplitFacType.Items.Add(new KeyValuePair<int, string>(0, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RESOCONTO_COMPLESSIVO")));
            this.cboxSplitFacType.Items.Add(new KeyValuePair<int, string>(1, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RESOCONTO_SINGOLO")));
            this.chboxFasiCommessa.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("FASICOMMESSA");
            this.chboxFasiStruttura.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("FASISTRUTTURA");
            this.chboxVisualizzaNC.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("VISUALIZZANC");
            this.chboxDividiStrutture.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("DIVIDISTRUTTURE");
            this.chboxRipetiPerQtaVoce.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RIPETIPERQTAVOCE");
            this.lblPageOrientation.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("PAGEORIENTATION");
            // This list uses keys 0, 1, 2 and 4, so position and key differ for the last item: key
            // 4 sits at index 3.
            this.cboxImageTypeLV.SelectedValuePath = "Key";
            this.cboxImageTypeLV.DisplayMemberPath = "Value";
            this.cboxImageTypeLV.Items.Add(new KeyValuePair<int, string>(0, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_BITMAP")));
            this.cboxImageTypeLV.Items.Add(new KeyValuePair<int, string>(1, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_QUOTES")));
            this.cboxImageTypeLV.Items.Add(new KeyValuePair<int, string>(2, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("IT_SECTIONS")));
            this.cboxImageTypeLV.Items.Add(new KeyValuePair<int, string>(4, DorraLor.FpReport.Config.ConfigRead.TranslateTagName("ID_NESSUNA")));
            this.lblImageTypeLV.Content = DorraLor.FpReport.Config.ConfigRead.TranslateTagName("RM_IMAGETYPE");
        }

        #region Commands Event Handlers

        /// <summary>
        /// EventHandler per visualize le proprietà della collezione selezionata
        /// </summary>
        private void ActivateSettingsEventHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // When a section is selected and no column is, the shortcut swaps the table property
            // list with the options panel; otherwise it swaps the column property list. Only
            // Hidden counts as hidden, so a Collapsed list takes the else path and is set to
            // Hidden.
            if (!string.IsNullOrEmpty(this._xmlSelectedPathSection) && string.IsNullOrEmpty(this._xmlSelectedPathCol))
            {
                if (this.lstviewTabProperties.Visibility == Visibility.Hidden)
                {
                    this.lstviewTabProperties.Visibility = Visibility.Visible;
                    this.panOptions.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.lstviewTabProperties.Visibility = Visibility.Hidden;
                    this.panOptions.Visibility = Visibility.Visible;
                }
            }
            else if (this.lstviewProperties.Visibility == Visibility.Hidden)
            {
                this.lstviewProperties.Visibility = Visibility.Visible;
                this.panOptions.Visibility = Visibility.Hidden;
            }
            else
            {
                this.lstviewProperties.Visibility = Visibility.Hidden;
                this.panOptions.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// EventHandler per abilitare il bottone "Ripristina impostazioni"
        /// </summary>
        private void ActivateRestoreButtonEventHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Flips the restore button between Hidden and Visible; a Collapsed button is not equal
            // to Hidden, so the first press sets it to Hidden and a second press shows it.
            if (this.btnRestoreDefault.Visibility == Visibility.Hidden)
            {
                this.btnRestoreDefault.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnRestoreDefault.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Runs after every layout pass and rewrites each page element's Trans attribute with the
        /// translation of its Name. Each element needs both attributes, or the indexer yields null
        /// and the access throws; the writes land in _doc.
        /// </summary>
        private void lstviewPages_LayoutUpdated(object sender, EventArgs e)
        {
            foreach (XmlElement element in this.lstviewPages.Items)
            {
                element.Attributes["Trans"].Value = DorraLor.FpReport.Config.ConfigRead.TranslateTagName(element.Attributes["Name"].Value);
            }
        }

        /// <summary>
        /// Retranslates the page captions, then records the new page fragment and clears the
        /// section, column and property fragments. It hides every option panel and disables the
        /// table manager until a section is chosen.
        /// </summary>
        private void lstviewPages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (XmlElement element in this.lstviewPages.Items)
            {
                element.Attributes["Trans"].Value = DorraLor.FpReport.Config.ConfigRead.TranslateTagName(element.Attributes["Name"].Value);
            }
            XmlElement xmlEl = (XmlElement)this.lstviewPages.SelectedItem;
            if (xmlEl != null)
            {
                string elName = xmlEl.Name;
                string att = xmlEl.Attributes["Name"].Value;
                // elName is the element's tag, so a page named P1 gives "/PAGE[@Name='P1']".
                _xmlSelectedPathPage = string.Format("/{0}[@Name='{1}']", elName, att);
                _xmlSelectedPathSection = string.Empty;
                _xmlSelectedPathCol = string.Empty;
                _xmlSelectedPathProp = string.Empty;

                this.panOptions.Visibility = Visibility.Hidden;
                this.lstviewTabProperties.Visibility = Visibility.Hidden;
                this.lstviewProperties.Visibility = Visibility.Hidden;

                this.btnManage.IsEnabled = false;
                
                // Translates the captions of whatever items the section list currently holds.
                foreach (XmlElement element in this.lstviewSections.Items)
                {
                    element.Attributes["Trans"].Value = DorraLor.FpReport.Config.ConfigRead.TranslateTagName(element.Attributes["Name"].Value);
                }
            }
        }

        /// <summary>
        /// Builds the section fragment, resets the column and property fragments, and chooses which
        /// controls apply from substrings of the section's Name attribute.
        /// </summary>
        private void lstviewSections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XmlElement xmlEl = (XmlElement)this.lstviewSections.SelectedItem;
            if (xmlEl != null)
            {
                string elName = xmlEl.Name;
                string att = xmlEl.Attributes["Name"].Value;
                _xmlSelectedPathSection = string.Format("/{0}[@Name='{1}']", elName, att);
                _xmlSelectedPathCol = string.Empty;
                _xmlSelectedPathProp = string.Empty;

                this.panOptions.Visibility = Visibility.Hidden;

                // Three cases. "RENDERPROFILE": profile buttons shown unless the page fragment
                // contains "RENDEROPTRESULTS", columns hidden, manager enabled. "RENDERCUSTOM":
                // profile buttons collapsed, columns hidden, manager enabled. Anything else:
                // columns shown and translated, manager disabled. Hidden keeps the buttons' layout
                // space; Collapsed removes it.
                if (att.Contains("RENDERPROFILE"))
                {
                    if (!this._xmlSelectedPathPage.Contains("RENDEROPTRESULTS"))
                    {
                        this.btnProfileExtended.Visibility = Visibility.Visible;
                        this.btnProfileCompressed.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.btnProfileExtended.Visibility = Visibility.Hidden;
                        this.btnProfileCompressed.Visibility = Visibility.Hidden;
                    }
                    this.lstviewColumns.Visibility = Visibility.Hidden;
                    this.btnManage.IsEnabled = true;
                }
                else if (att.Contains("RENDERCUSTOM"))
                {
                    this.btnProfileExtended.Visibility = Visibility.Collapsed;
                    this.btnProfileCompressed.Visibility = Visibility.Collapsed;
                    this.lstviewColumns.Visibility = Visibility.Hidden;
                    this.btnManage.IsEnabled = true;
                }
                else
                {
                    this.btnProfileExtended.Visibility = Visibility.Collapsed;
                    this.btnProfileCompressed.Visibility = Visibility.Collapsed;
                    this.lstviewColumns.Visibility = Visibility.Visible;
                    this.btnManage.IsEnabled = false;
                    foreach (XmlElement element in this.lstviewColumns.Items)
                    {
                        // Colons are stripped from the translated caption before it is stored in
                        // Trans.
                        string tagName = DorraLor.FpReport.Config.ConfigRead.TranslateTagName(element.Attributes["Name"].Value).Replace(":", "");
                        element.Attributes["Trans"].Value = tagName;
                        DorraLor.FpReport.Config.ConfigRead.GetColProperties("/CONFIG" + _xmlSelectedPathPage + _xmlSelectedPathSection + "/COLUMN[@Name='" + element.Attributes["Name"].Value + "']/PROPERTY");
                    }
                }

                // Points at the section's table properties, for example "/CONFIG/PAGE[@Name='P1']"
                // + section fragment + "/TABLE/PROPERTY"; the column handler replaces it when a
                // column is chosen.
                _xmlSelectedPath = "/CONFIG" + _xmlSelectedPathPage + _xmlSelectedPathSection + "/TABLE/PROPERTY";

                // The panel was hidden at the start of this branch and is shown again once the
                // section case is settled.
                this.panOptions.Visibility = Visibility.Visible;

                _xmlSelectedPathProp = string.Empty;
                // Must run after _xmlSelectedPath is assigned, because every option shown is read
                // from that path.
                ManageControlsVisibility();
            }
        }

        /// <summary>
        /// Repoints _xmlSelectedPath at the chosen column's PROPERTY elements, hides both property
        /// lists, shows the options panel and refills it from the column's values.
        /// </summary>
        private void lstviewColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XmlElement xmlEl = (XmlElement)this.lstviewColumns.SelectedItem;
            if (xmlEl != null)
            {
                string elName = xmlEl.Name;
                string att = xmlEl.Attributes["Name"].Value;
                _xmlSelectedPathCol = string.Format("/{0}[@Name='{1}']", elName, att);
                _xmlSelectedPath = "/CONFIG" + _xmlSelectedPathPage + _xmlSelectedPathSection + _xmlSelectedPathCol + "/PROPERTY";

                this.panOptions.Visibility = Visibility.Visible;

                this.lstviewProperties.Visibility = Visibility.Hidden;
                this.lstviewTabProperties.Visibility = Visibility.Hidden;

                _xmlSelectedPathProp = string.Empty;
                ManageControlsVisibility();
            }
        }
        #endregion

        /// <summary>
        /// While a TextBox edit is pending, a new selection does not shift the tracked names, so
        /// TextBox_LostFocus still finds the name it relies on.
        /// </summary>
        private void lstviewProperties_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_bOptChange)
            {
                XmlElement xmlEl = (XmlElement)this.lstviewProperties.SelectedItem;
                if (xmlEl != null)
                {
                    string att = xmlEl.Attributes["Name"].Value;
                    // The old current name becomes the previous one and the new name becomes
                    // current; only on the very first selection does the previous name take the
                    // new value too.
                    if (string.IsNullOrEmpty(this._prevStringProp))
                        this._prevStringProp = att;
                    else
                        this._prevStringProp = this._currStringProp;
                    this._currStringProp = att;
                }
            }
        }

        /// <summary>
        /// Same name tracking for the table property list, without the pending-edit check.
        /// </summary>
        private void lstviewTabProperties_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XmlElement xmlEl = (XmlElement)this.lstviewTabProperties.SelectedItem;
            if (xmlEl != null)
            {
                string att = xmlEl.Attributes["Name"].Value;
                if (string.IsNullOrEmpty(this._prevStringProp))
                    this._prevStringProp = att;
                else
                    this._prevStringProp = this._currStringProp;
                this._currStringProp = att;
            }
        }

        private void lstviewColumns_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes every option control from _xmlSelectedPath. For each property name, the return
        /// value of IsPropertyAvailable decides Visible or Collapsed, and its ref argument supplies
        /// the checkbox state or the integer to select; isVisible and intValue are reused across
        /// all of these calls.
        /// </summary>
        private void ManageControlsVisibility()
        {
            bool isVisible = false;
            int intValue = 0;
            this.chboxIsVisible.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "IsVisible", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxIsVisible.IsChecked = isVisible;

            this.chboxIsBold.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "IsBold", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxIsBold.IsChecked = isVisible;

            this.chboxBackColor.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "IsBackColoGrey", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxBackColor.IsChecked = isVisible;

            this.chboxShowBorder.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ShowBorder", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxShowBorder.IsChecked = isVisible;

            this.chboxAlternateColor.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "AlternateColor", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxAlternateColor.IsChecked = isVisible;

            this.chboxShowGrid.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ShowGrid", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxShowGrid.IsChecked = isVisible;

            this.chboxColIDCompact.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ColIDCompact", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxColIDCompact.IsChecked = isVisible;

            // Items are compared by Content text against the integer's text, so a value of 10
            // selects an item whose content is "10"; if nothing matches, index 0 is selected.
            this.panFontSize.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "PageFontSize", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            int indexSelect = 0;
            for (int i = 0; i < this.cboxFontSize.Items.Count; i++)
            {
                if (((ComboBoxItem)this.cboxFontSize.Items[i]).Content.ToString() == intValue.ToString())
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxFontSize.SelectedIndex = indexSelect;

            this.panLineDrawWidth.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "LineDrawWidth", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            for (int i = 0; i < this.cboxLineDrawWidth.Items.Count; i++)
            {
                if (((ComboBoxItem)this.cboxLineDrawWidth.Items[i]).Content.ToString() == intValue.ToString())
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxLineDrawWidth.SelectedIndex = indexSelect;

            this.chboxShowNotes.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ShowNote", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxShowNotes.IsChecked = isVisible;

            // HorizontalMode drives two different controls. On pages whose fragment contains
            // "RENDEROPTCUTTINGLIST" it fills a checkbox. On all other pages it sets the
            // orientation combo, with true selecting index 0 and false index 1.
            if (this._xmlSelectedPathPage.Contains("RENDEROPTCUTTINGLIST"))
            {
                this.chboxHorizontalMode.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "HorizontalMode", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
                this.chboxHorizontalMode.IsChecked = isVisible;
            }

            if (!this._xmlSelectedPathPage.Contains("RENDEROPTCUTTINGLIST"))
            {
                this.panPageOrientation.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "HorizontalMode", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
                if (isVisible)
                    this.cboxPageOrientation.SelectedIndex = 0;
                else
                    this.cboxPageOrientation.SelectedIndex = 1;
            }

            // Same Content-text match as for font size, applied to the number of columns.
            this.panColsNum.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ColumnsNumber", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            for (int i = 0; i < this.cboxColsNum.Items.Count; i++)
            {
                if (((ComboBoxItem)this.cboxColsNum.Items[i]).Content.ToString() == intValue.ToString())
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxColsNum.SelectedIndex = indexSelect;


            // Items are matched by Key rather than by position, so an ImageTypeLV value of 4
            // selects index 3; any value without a matching key selects index 0.
            this.panImageTypeLV.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ImageTypeLV", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            indexSelect = 0;
            for (int i = 0; i < this.cboxImageTypeLV.Items.Count; i++)
            {
                KeyValuePair<int, string> value = (KeyValuePair<int, string>)this.cboxImageTypeLV.Items[i];
                if (value.Key == intValue)
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxImageTypeLV.SelectedIndex = indexSelect;

            // Key match for the remaining KeyValuePair combos; indexSelect is reset to 0 before
            // each one, so unknown values select the first item.
            this.panImageType.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "ImageType", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            indexSelect = 0;
            for (int i = 0; i < this.cboxImageType.Items.Count; i++)
            {
                KeyValuePair<int, string> value = (KeyValuePair<int, string>)this.cboxImageType.Items[i];
                if (value.Key == intValue)
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxImageType.SelectedIndex = indexSelect;

            this.panTableType.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "TableType", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            indexSelect = 0;
            for (int i = 0; i < this.cboxTableType.Items.Count; i++)
            {
                KeyValuePair<int, string> value = (KeyValuePair<int, string>)this.cboxTableType.Items[i];
                if (value.Key == intValue)
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxTableType.SelectedIndex = indexSelect;

            this.panSplitType.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "SplitType", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            indexSelect = 0;
            for (int i = 0; i < this.cboxSplitType.Items.Count; i++)
            {
                KeyValuePair<int, string> value = (KeyValuePair<int, string>)this.cboxSplitType.Items[i];
                if (value.Key == intValue)
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxSplitType.SelectedIndex = indexSelect;

            this.panSplitFacType.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "SplitFacadeType", ref intValue) ? Visibility.Visible : Visibility.Collapsed;
            indexSelect = 0;
            for (int i = 0; i < this.cboxSplitFacType.Items.Count; i++)
            {
                KeyValuePair<int, string> value = (KeyValuePair<int, string>)this.cboxSplitFacType.Items[i];
                if (value.Key == intValue)
                {
                    indexSelect = i;
                    break;
                }
            }
            this.cboxSplitFacType.SelectedIndex = indexSelect;

            this.chboxFasiCommessa.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "FasiCommessa", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxFasiCommessa.IsChecked = isVisible;

            this.chboxFasiStruttura.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "FasiStruttura", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxFasiStruttura.IsChecked = isVisible;

            this.chboxDividiStrutture.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "DividiStrutture", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxDividiStrutture.IsChecked = isVisible;

            // FasiStruttura gates the two dependent checkboxes: when it is checked, both are
            // enabled.
            if (this.chboxFasiStruttura.IsChecked == true)
            {
                this.chboxDividiStrutture.IsEnabled = true;
                this.chboxRipetiPerQtaVoce.IsEnabled = true;
            }
            else
            {
                this.chboxDividiStrutture.IsChecked = false;
                this.chboxRipetiPerQtaVoce.IsChecked = false;
            }

            this.chboxRipetiPerQtaVoce.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "RipetiPerQtaVoce", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxRipetiPerQtaVoce.IsChecked = isVisible;

            this.chboxVisualizzaNC.Visibility = DorraLor.FpReport.Config.ConfigRead.IsPropertyAvailable(_xmlSelectedPath, "VisualizzaNC", ref isVisible) ? Visibility.Visible : Visibility.Collapsed;
            this.chboxVisualizzaNC.IsChecked = isVisible;
        }
        #region Event Handlers for modifying Options
        /// <summary>
        /// Any keystroke in a property TextBox marks an edit as pending; the value is recorded only
        /// when the box loses focus.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this._bOptChange = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Records the text once per pending edit, under the property name held in
            // _prevStringProp, then clears the flag so a later focus loss without typing records
            // nothing.
            if (this._bOptChange)
            {
                TextBox textBox = (TextBox)sender;
                _xmlSelectedPathProp = string.Format("[@Name='{0}']", this._prevStringProp);
                this.ModifyingOption(textBox.Text);
                this._bOptChange = false;
            }
        }

        /// <summary>
        /// Each checkbox handler sets its property predicate and records the state as text: bool?
        /// ToString gives "True" or "False", lowercased here, and an indeterminate (null) state
        /// gives an empty string.
        /// </summary>
        private void chboxIsVisible_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "IsVisible");
            this.ModifyingOption(this.chboxIsVisible.IsChecked.ToString().ToLower());
        }

        private void chboxIsBold_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "IsBold");
            this.ModifyingOption(this.chboxIsBold.IsChecked.ToString().ToLower());
        }

        private void chboxBackColor_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "IsBackColoGrey");
            this.ModifyingOption(this.chboxBackColor.IsChecked.ToString().ToLower());
        }

        private void chboxShowBorder_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ShowBorder");
            this.ModifyingOption(this.chboxShowBorder.IsChecked.ToString().ToLower());
        }

        private void chboxAlternateColor_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "AlternateColor");
            this.ModifyingOption(this.chboxAlternateColor.IsChecked.ToString().ToLower());
        }

        private void chboxShowGrid_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ShowGrid");
            this.ModifyingOption(this.chboxShowGrid.IsChecked.ToString().ToLower());
        }

        private void chboxColIDCompact_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ColIDCompact");
            this.ModifyingOption(this.chboxColIDCompact.IsChecked.ToString().ToLower());
        }

        /// <summary>
        /// Combo handlers run whenever the drop-down closes, even if the selection did not change,
        /// so opening and closing the list records the current value again; this one records the
        /// item's Content text.
        /// </summary>
        private void cboxFontSize_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "PageFontSize");
            this.ModifyingOption(((ComboBoxItem)cboxFontSize.SelectedItem).Content.ToString());
        }

        private void cboxLineDrawWidth_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "LineDrawWidth");
            this.ModifyingOption(((ComboBoxItem)cboxLineDrawWidth.SelectedItem).Content.ToString());
        }

        private void cboxColsNum_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ColumnsNumber");
            this.ModifyingOption(((ComboBoxItem)cboxColsNum.SelectedItem).Content.ToString());
        }

        /// <summary>
        /// KeyValuePair combos record the Key, so choosing the third image type records "2".
        /// </summary>
        private void cboxImageType_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ImageType");
            this.ModifyingOption(((KeyValuePair<int, string>)cboxImageType.SelectedItem).Key.ToString());
        }

        private void cboxTableType_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "TableType");
            this.ModifyingOption(((KeyValuePair<int, string>)cboxTableType.SelectedItem).Key.ToString());
        }

        private void cboxSplitType_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "SplitType");
            this.ModifyingOption(((KeyValuePair<int, string>)cboxSplitType.SelectedItem).Key.ToString());
        }

        private void cboxSplitFacType_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "SplitFacadeType");
            this.ModifyingOption(((KeyValuePair<int, string>)cboxSplitFacType.SelectedItem).Key.ToString());
        }

        private void chboxShowNotes_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ShowNote");
            this.ModifyingOption(this.chboxShowNotes.IsChecked.ToString().ToLower());
        }

        private void chboxHorizontalMode_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "HorizontalMode");
            this.ModifyingOption(this.chboxHorizontalMode.IsChecked.ToString().ToLower());
        }

        private void chboxFasiCommessa_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "FasiCommessa");
            this.ModifyingOption(this.chboxFasiCommessa.IsChecked.ToString().ToLower());
        }

        /// <summary>
        /// After recording, enables or disables the two dependent checkboxes to match;
        /// IsChecked.Value throws if the box is in the indeterminate state.
        /// </summary>
        private void chboxFasiStruttura_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "FasiStruttura");
            this.ModifyingOption(this.chboxFasiStruttura.IsChecked.ToString().ToLower());
            if (this.chboxFasiStruttura.IsChecked.Value)
            {
                this.chboxDividiStrutture.IsEnabled = true;
                this.chboxRipetiPerQtaVoce.IsEnabled = true;
            }
            else
            {
                this.chboxDividiStrutture.IsEnabled = false;
                this.chboxRipetiPerQtaVoce.IsEnabled = false;
            }
        }

        private void chboxDividiStrutture_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "DividiStrutture");
            this.ModifyingOption(this.chboxDividiStrutture.IsChecked.ToString().ToLower());
        }

        private void chboxRipetiPerQtaVoce_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "RipetiPerQtaVoce");
            this.ModifyingOption(this.chboxRipetiPerQtaVoce.IsChecked.ToString().ToLower());
        }

        private void chboxVisualizzaNC_Click(object sender, RoutedEventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "VisualizzaNC");
            this.ModifyingOption(this.chboxVisualizzaNC.IsChecked.ToString().ToLower());
        }

        /// <summary>
        /// Turns the current path plus property predicate into a pending change. The full XPath
        /// becomes the dictionary key, a readable line is added to lstChanges, and the page and
        /// section names used by the next save are updated.
        /// </summary>
        private void ModifyingOption(string value)
        {
            string oldPath = this._xmlSelectedPath;
            // The predicate narrows the key to a single PROPERTY element; _xmlSelectedPath is
            // restored from oldPath at the end, so the next edit starts from the unextended path.
            _xmlSelectedPath += _xmlSelectedPathProp;
            string[] arrPath = _xmlSelectedPath.Split('/');
            // Every '/'-separated segment containing "@Name=" contributes the text between its
            // first two apostrophes. For example,
            // "/CONFIG/PAGE[@Name='P1']/X[@Name='S1']/TABLE/PROPERTY[@Name='IsBold']" yields "P1
            // -> S1 -> IsBold -> ".
            foreach (string arrPr in arrPath)
            {
                if (arrPr.Contains("@Name="))
                {
                    int index0 = arrPr.IndexOf("'", 0) + 1;
                    int index1 = arrPr.IndexOf("'", index0);
                    string att = arrPr.Substring(index0, index1 - index0);
                    this._xmlSelectedVisualPath += att;
                    this._xmlSelectedVisualPath += " -> ";
                }
            }
            // Drops the trailing " -> " (four characters). At least one segment always matches,
            // because every caller sets a [@Name='...'] predicate first.
            this._xmlSelectedVisualPath = this._xmlSelectedVisualPath.Substring(0, this._xmlSelectedVisualPath.Length - 4);
            string[] changeNames = this._xmlSelectedVisualPath.Split(new[] { " -> " }, StringSplitOptions.None);
            // The first name is taken as the page and the second as the section; they overwrite
            // the previous values, so a save uses the page and section of the most recent change.
            this._changesPage = changeNames[0];
            this._changesSection = changeNames.Length > 1 ? changeNames[1] : string.Empty;
            // Continuing the example, with value "true" the list shows "P1 -> S1 -> IsBold =
            // true".
            this._xmlSelectedVisualPath = this._xmlSelectedVisualPath + " = " + value;
            this.lstChanges.Items.Add(this._xmlSelectedVisualPath);
            this._xmlSelectedVisualPath = string.Empty;
            
            // Remove followed by Add makes the newest value win for a repeated path, while
            // lstChanges keeps a line for every edit.
            if (_dictOptChanges.ContainsKey(_xmlSelectedPath))
                _dictOptChanges.Remove(_xmlSelectedPath);
            _dictOptChanges.Add(_xmlSelectedPath, value);
            _xmlSelectedPath = oldPath;
        }
        #endregion

        #region Buttons Event Handlers

        /// <summary>
        /// Does nothing when there are no pending changes. Otherwise it passes every pending value,
        /// the page and section of the last change, and _doc to SaveConfigChanges; pending state is
        /// cleared only after that call and the message box return.
        /// </summary>
        private void btnSavePrintOpt_Click(object sender, RoutedEventArgs e)
        {
            if (this._dictOptChanges.Count > 0)
            {
                // Page and section come from the path of the recorded changes, not from the
                // current list selection.
                string page = this._changesPage;
                string section = this._changesSection;
                LogUtils.TraceCfgFileAction("--SAVE BUTTON CLICKED--");
                DorraLor.FpReport.Config.ConfigRead.SaveConfigChanges(this._dictOptChanges, page, section, this._doc);
                MessageBox.Show(DorraLor.FpReport.Config.ConfigRead.TranslateTagName("CONFIG_SAVED_MSG"), DorraLor.FpReport.Config.ConfigRead.TranslateTagName("CONFIG_SAVED_TITLE"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this._dictOptChanges.Clear();
                lstChanges.Items.Clear();
            }
        }

        /// <summary>
        /// Delegates entirely to ConfigRead.RestoreBackupFile; the button is only reachable after
        /// Ctrl+R shows it.
        /// </summary>
        private void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
            DorraLor.FpReport.Config.ConfigRead.RestoreBackupFile();
        }

        /// <summary>
        /// Opens the profile manager modally with the Name attributes of the selected page and
        /// section; nothing happens unless both lists have a selection.
        /// </summary>
        private void btnManageProfile_Click(object sender, RoutedEventArgs e)
        {
            if (this.lstviewPages.SelectedItem != null && this.lstviewSections.SelectedItem != null)
            {
                string page = ((XmlElement)this.lstviewPages.SelectedItem).Attributes["Name"].Value;
                string section = ((XmlElement)this.lstviewSections.SelectedItem).Attributes["Name"].Value;
                VisualProfileManager f = new VisualProfileManager(page, section);
                f.ShowDialog();
            }
        }

        private void btnProfileExtended_Click(object sender, RoutedEventArgs e)
        {
            // With no page selected, an empty page name is passed on.
            XmlElement xmlEl = (XmlElement)this.lstviewPages.SelectedItem;
            string namePage = string.Empty;
            if (xmlEl != null)
            {
                namePage = xmlEl.Attributes["Name"].Value;
            }
            DorraLor.FpReport.Config.ConfigRead.SetProfileExtended(namePage);
        }

        private void btnProfileCompressed_Click(object sender, RoutedEventArgs e)
        {
            // With no page selected, an empty page name is passed on.
            XmlElement xmlEl = (XmlElement)this.lstviewPages.SelectedItem;
            string namePage = string.Empty;
            if (xmlEl != null)
            {
                namePage = xmlEl.Attributes["Name"].Value;
            }
            DorraLor.FpReport.Config.ConfigRead.SetProfileCompressed(namePage);
        }
        #endregion

        /// <summary>
        /// Records the chosen item's Content text as the HorizontalMode value, rather than a
        /// lowercased "true" or "false" as the checkbox does.
        /// </summary>
        private void cboxPageOrientation_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "HorizontalMode");
            this.ModifyingOption(((ComboBoxItem)cboxPageOrientation.SelectedItem).Content.ToString());
        }

        /// <summary>
        /// Records the Key of the chosen item, so the fourth entry records "4" rather than "3".
        /// </summary>
        private void cboxImageTypeLV_DropDownClosed(object sender, EventArgs e)
        {
            _xmlSelectedPathProp = string.Format("[@Name='{0}']", "ImageTypeLV");
            this.ModifyingOption(((KeyValuePair<int, string>)cboxImageTypeLV.SelectedItem).Key.ToString());
        }

    }
}
