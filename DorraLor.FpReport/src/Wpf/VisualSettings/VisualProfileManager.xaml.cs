/*
 * A WPF window that edits how one page and section of a report lays out its table. The table is a
 * grid of ItemProfileUC cells, five rows by three columns, plus column and row counts and a
 * first-column width; the RENDERCUSTOM section adds label border, label counts and page
 * orientation. The constructor reads the stored table settings through ConfigRead, wires every
 * cell's events and calls LoadPage, which fills the combos and has each cell load its own stored
 * data. Cell edits, user combo changes and typing set a shared changed flag that the exit button
 * checks before closing. Saving writes each visible, enabled cell, hides every column no saved
 * cell shows, stores the bar graph position for the RENDEROPTRESULTS page's RENDERPROFILE section
 * and writes the table settings back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.Wpf.VisualSettings
{
    /// <summary>
    /// Interaction logic for VisualProfileManager.xaml
    /// </summary>
    public partial class VisualProfileManager : Window
    {

        Dictionary<string, string> _dictPages = new Dictionary<string, string>();
        /// <summary>
        /// Keys that select which stored settings ConfigRead reads and writes; comparing them with
        /// literal names such as RENDERCUSTOM, RENDEROPTRESULTS and RENDERPROFILE switches the
        /// extra controls and behaviours on.
        /// </summary>
        String _currentPage = string.Empty;
        String _currentSection = string.Empty;
        /// <summary>
        /// Table settings read once in the constructor. LoadPage fills the controls from it and
        /// OnCellSpanRow takes its span length from it, while btnSavePage_Click reads a fresh copy
        /// instead of writing this one back.
        /// </summary>
        TableDrawRP _tableDrawData;

        /// <summary>
        /// Set by OnCellModify and cleared only after a successful save or when the user confirms
        /// leaving; btnExit_Click asks for confirmation only while it is true.
        /// </summary>
        bool _optionChanged = false;

        /// <summary>
        /// Page and section are stored before ReadTabDrawDataRP and LoadPage, which both use them.
        /// Any exception during setup is only logged, so the window still opens with whatever was
        /// filled in up to the failing step.
        /// </summary>
        public VisualProfileManager(string pagina, string sezione)
        {
            try
            {
                InitializeComponent();
                _currentPage = pagina;
                _currentSection = sezione;
                _tableDrawData = ConfigRead.ReadTabDrawDataRP(_currentPage, _currentSection);
                // Visible texts come from ConfigRead.TranslateTagName by tag; the page and section
                // labels translate the keys themselves.
                this.Title = ConfigRead.TranslateTagName("TABLE_MANAGER");
                lblCols.Content = ConfigRead.TranslateTagName("COLUMNS");
                lblPage.Content = ConfigRead.TranslateTagName(_currentPage);
                lblSection.Content = ConfigRead.TranslateTagName(_currentSection);
                lblRows.Content = ConfigRead.TranslateTagName("ROWS");
                btnExit.Content = ConfigRead.TranslateTagName("ESCI");
                btnSavePage.Content = ConfigRead.TranslateTagName("SAVE_PAGE");
                lblFirstColW.Content = ConfigRead.TranslateTagName("DXF_COL_WIDTH");
                lblGraphBarCol.Content = ConfigRead.TranslateTagName("COLUMN");
                lblGraphBarRow.Content = ConfigRead.TranslateTagName("ROWS");
                txtGraph.Text = ConfigRead.TranslateTagName("OPTBARIMAGE");

                // The cells are named by row then column, rows 0 to 4 and columns 0 to 2, matching
                // the arguments LoadPage passes to LoadColumn. All fifteen report edits through
                // OnCellModify, so any change inside a cell marks the window as changed.
                itemProfUC_0_0.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_1_0.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_2_0.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_3_0.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_0_1.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_1_1.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_2_1.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_3_1.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_0_2.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_1_2.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_2_2.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_3_2.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_4_0.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_4_1.ModifiedValueEvent += new EventHandler(OnCellModify);
                itemProfUC_4_2.ModifiedValueEvent += new EventHandler(OnCellModify);

                // Spanning to the right is possible in every section, so each cell is wired to
                // OnCellSpanCol unconditionally.
                itemProfUC_0_0.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_1_0.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_2_0.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_3_0.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);

                itemProfUC_0_1.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_1_1.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_2_1.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_3_1.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);

                itemProfUC_0_2.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_1_2.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_2_2.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_3_2.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);

                itemProfUC_4_0.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_4_1.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);
                itemProfUC_4_2.SpanColEvent += new ItemProfileUC.SpanColEventHandler(OnCellSpanCol);

                // Row spanning exists only in the RENDERCUSTOM section: the span-row check box is
                // shown on every cell and SpanRowEvent is wired only here. The width label is also
                // retitled for that section.
                if (_currentSection.Equals("RENDERCUSTOM"))
                {
                    lblFirstColW.Content = ConfigRead.TranslateTagName("LARGHEZZA") + " " + ConfigRead.TranslateTagName("ETICHETTA");

                    lblLabelBorderExt.Content = ConfigRead.TranslateTagName("MARGINE_BORDO");
                    lblHorizontalNumberXVerticalNumber.Content = ConfigRead.TranslateTagName("NUMERO_ABR") + "." + ConfigRead.TranslateTagName("ORIZZONTALI_2") + " X " + ConfigRead.TranslateTagName("NUMERO_ABR") + "." + ConfigRead.TranslateTagName("VERTICALI_2");

                    itemProfUC_0_0.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_1_0.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_2_0.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_3_0.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_4_0.chbSpanRow.Visibility = Visibility.Visible;

                    itemProfUC_0_1.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_1_1.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_2_1.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_3_1.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_4_1.chbSpanRow.Visibility = Visibility.Visible;

                    itemProfUC_0_2.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_1_2.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_2_2.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_3_2.chbSpanRow.Visibility = Visibility.Visible;
                    itemProfUC_4_2.chbSpanRow.Visibility = Visibility.Visible;

                    itemProfUC_0_0.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_1_0.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_2_0.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_3_0.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_4_0.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);

                    itemProfUC_0_1.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_1_1.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_2_1.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_3_1.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_4_1.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);

                    itemProfUC_0_2.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_1_2.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_2_2.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_3_2.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);
                    itemProfUC_4_2.SpanRowEvent += new ItemProfileUC.SpanRowEventHandler(OnCellSpanRow);

                }

                // LoadPage runs after every handler is attached. The bar graph combos are set only
                // on the RENDEROPTRESULTS page, the only page where LoadPage collapses
                // rectHideGraph.
                LoadPage();
                if (_currentPage.Equals("RENDEROPTRESULTS"))
                {
                    LoadGraphBarCombos();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the window is not closed.
                LogUtils.WriteLogException("VisualProfileManager - " + ex.Message);
            }
        }

        /// <summary>
        /// Handles a cell turning its span to the right on or off. The span width comes from the
        /// column count shown in cmbxColumns, not the stored count: SpanCol = (columns - cell
        /// column) * 2, so with 3 columns a cell in column 0 gets 6, column 1 gets 4 and column 2
        /// gets 2. SpanCol is set whether spanning is turned on or off. Every cell to the right on
        /// the same row is then disabled to show the sender's selected column with its span box
        /// checked, or re-enabled when the span is removed.
        /// </summary>
        private void OnCellSpanCol(Object sender, int row, int col, Boolean isSpanCol)
        {
            int tabColCount = Convert.ToInt32(((ComboBoxItem)this.cmbxColumns.SelectedItem).Content);

            ((ItemProfileUC)sender).SpanCol = (tabColCount - ((ItemProfileUC)sender).CellColumn) * 2;

            // Each child of gridProfile is cast to ItemProfileUC, so the grid may hold only these
            // cells.
            foreach (Object obj in gridProfile.Children)
            {
                if (((ItemProfileUC)obj).CellRow == row && ((ItemProfileUC)obj).CellColumn > col)
                {
                    if (isSpanCol)
                    {
                        ((ItemProfileUC)obj).DisablePartial(((ItemProfileUC)sender).SelectedCol);
                        ((ItemProfileUC)obj).chbSpanCol.IsChecked = true;
                    }
                    else
                    {
                        ((ItemProfileUC)obj).EnablePartial();
                    }
                }
            }
        }

        /// <summary>
        /// Handles a cell turning its downward span on or off in the RENDERCUSTOM section. The span
        /// length is always the stored tabSpanRow. Within the sender's column, cells below it and
        /// fewer than tabSpanRow rows away get their down arrow shown or hidden; cells above within
        /// that distance are left alone; cells farther away and the sender itself get their
        /// span-row check box enabled. Example: tabSpanRow 2 and sender row 1 shows the arrow on
        /// row 2, leaves row 0 untouched and enables the check box on rows 1, 3 and 4.
        /// </summary>
        private void OnCellSpanRow(Object sender, int row, int col, Boolean isSpanRow)
        {
            int rowSpanVal = _tableDrawData.tabSpanRow ;
            ((ItemProfileUC)sender).SpanRow = rowSpanVal;
            string senderSelectedCol = ((ItemProfileUC)sender).SelectedCol;
            foreach (Object obj in gridProfile.Children)
            {
                if (((ItemProfileUC)obj).CellColumn == col)
                {
                    // A difference of zero is the sender itself, which falls through to the
                    // enabling branch.
                    if ((Math.Abs(((ItemProfileUC)obj).CellRow - row) < rowSpanVal) && (((ItemProfileUC)obj).CellRow - row) != 0)
                    {
                        if (isSpanRow)
                        {
                            if (((ItemProfileUC)obj).CellRow > row)
                            {
                                ((ItemProfileUC)obj).lblArrowDown.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            if (((ItemProfileUC)obj).CellRow > row)
                            {
                                ((ItemProfileUC)obj).lblArrowDown.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    else
                    {
                        ((ItemProfileUC)obj).chbSpanRow.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The one place that marks the window as changed; cells, combos and text boxes all call
        /// it.
        /// </summary>
        private void OnCellModify(Object sender, EventArgs e)
        {
            _optionChanged = true;
        }

        /// <summary>
        /// Selects the stored bar graph position, read under the OPTBARIMAGE key for this page, in
        /// the two graph combos. If no item matches, a combo keeps its current selection;
        /// exceptions are only logged.
        /// </summary>
        private void LoadGraphBarCombos()
        {
            try
            {
                ColumnDetailBarGraph graphBarCell = ConfigRead.ReadColDataBarGraph(this._currentPage, "OPTBARIMAGE");
                foreach (ComboBoxItem item in cmbxGraphBarRow.Items)
                {
                    // Row items read "first-second", as ManageGraphBarCells splits them on '-'.
                    // The first item whose text contains the stored row followed by '-' is chosen,
                    // so a stored row 2 picks an item such as "2-3".
                    if (item.Content.ToString().Contains(graphBarCell.row.ToString() + "-"))
                    {
                        cmbxGraphBarRow.SelectedItem = item;
                        break;
                    }
                }

                foreach (ComboBoxItem item in cmbxGraphBarCol.Items)
                {
                    string val = item.Content.ToString();
                    // The stored column is a table grid column that the save derives from the
                    // combo number n as n*2-1; (col+1)/2 reverses it, so stored 5 selects 3 and
                    // stored 1 selects 1.
                    string curVal = ((graphBarCell.col + 1)/2).ToString();
                    if (val == curVal )
                    {
                        cmbxGraphBarCol.SelectedItem = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("LoadGraphBarCombos - " + ex.Message);
            }
        }

        /// <summary>
        /// Fills every control from _tableDrawData and from each cell's own stored data, then shows
        /// or hides the bar graph area. Exceptions are only logged, so controls after the failing
        /// step stay as they were.
        /// </summary>
        private void LoadPage()
        {
            try
            {
                // The stored column count is n*2+1 and the row count n+1, so a stored 7 selects 3
                // columns and a stored 6 selects 5 rows. Columns are set before rows:
                // cmbxRows_SelectionChanged reads the column selection, while
                // cmbxColumns_SelectionChanged has a branch for no row selection yet.
                this.cmbxColumns.SelectedValue = ((_tableDrawData.tabColCount - 1 )/2).ToString();
                this.cmbxRows.SelectedValue = (_tableDrawData.tabRowCount - 1).ToString();
                this.txtFirstColW.Text = _tableDrawData.tabFstColWidth.ToString();

                // Each cell loads its stored column settings for the row and column passed as the
                // last two arguments.
                this.itemProfUC_0_2.LoadColumn(this._currentPage, this._currentSection, 0, 2);
                this.itemProfUC_1_2.LoadColumn(this._currentPage, this._currentSection, 1, 2);
                this.itemProfUC_2_2.LoadColumn(this._currentPage, this._currentSection, 2, 2);
                this.itemProfUC_3_2.LoadColumn(this._currentPage, this._currentSection, 3, 2);
                this.itemProfUC_4_2.LoadColumn(this._currentPage, this._currentSection, 4, 2);

                this.itemProfUC_0_1.LoadColumn(this._currentPage, this._currentSection, 0, 1);
                this.itemProfUC_1_1.LoadColumn(this._currentPage, this._currentSection, 1, 1);
                this.itemProfUC_2_1.LoadColumn(this._currentPage, this._currentSection, 2, 1);
                this.itemProfUC_3_1.LoadColumn(this._currentPage, this._currentSection, 3, 1);
                this.itemProfUC_4_1.LoadColumn(this._currentPage, this._currentSection, 4, 1);
                
                this.itemProfUC_0_0.LoadColumn(this._currentPage, this._currentSection, 0, 0);
                this.itemProfUC_1_0.LoadColumn(this._currentPage, this._currentSection, 1, 0);
                this.itemProfUC_2_0.LoadColumn(this._currentPage, this._currentSection, 2, 0);
                this.itemProfUC_3_0.LoadColumn(this._currentPage, this._currentSection, 3, 0);
                this.itemProfUC_4_0.LoadColumn(this._currentPage, this._currentSection, 4, 0);

                // For RENDERCUSTOM the label layout fields are shown. The orientation combo gets
                // the vertical entry at index 0 and the horizontal one at index 1, selected by
                // tabIsOrizontal, and each cell also loads its row span data.
                if (_currentSection.Equals("RENDERCUSTOM"))
                {
                    lblLabelBorderExt.Visibility = Visibility.Visible;
                    txtLabelBorderExt.Visibility = Visibility.Visible;
                    lblHorizontalNumberXVerticalNumber.Visibility = Visibility.Visible;
                    txtLabelHorizontalNumber.Visibility = Visibility.Visible;
                    txtLabelVerticalNumber.Visibility = Visibility.Visible;
                    lblX.Visibility = Visibility.Visible;
                    lblOrientamento.Content = ConfigRead.TranslateTagName("PAGEORIENTATION");
                    lblOrientamento.Visibility = Visibility.Visible;
                    cmbxOrientamento.Items.Add(ConfigRead.TranslateTagName("VERTICALE_3"));
                    cmbxOrientamento.Items.Add(ConfigRead.TranslateTagName("ORIZZONTALE_3"));
                    cmbxOrientamento.Visibility = Visibility.Visible;
                    if (_tableDrawData.tabIsOrizontal)
                    {
                        cmbxOrientamento.SelectedIndex = 1;
                    }
                    else
                    {
                        cmbxOrientamento.SelectedIndex = 0;                        
                    }

                    txtLabelBorderExt.Text = _tableDrawData.tabLabelBorderExt.ToString();
                    txtLabelHorizontalNumber.Text = _tableDrawData.tabLabelHorizontalNumber.ToString();
                    txtLabelVerticalNumber.Text = _tableDrawData.tabLabelVerticalNumber.ToString();

                    this.itemProfUC_0_2.LoadRow(this._currentPage, this._currentSection, 0, 2);
                    this.itemProfUC_1_2.LoadRow(this._currentPage, this._currentSection, 1, 2);
                    this.itemProfUC_2_2.LoadRow(this._currentPage, this._currentSection, 2, 2);
                    this.itemProfUC_3_2.LoadRow(this._currentPage, this._currentSection, 3, 2);
                    this.itemProfUC_4_2.LoadRow(this._currentPage, this._currentSection, 4, 2);

                    this.itemProfUC_0_1.LoadRow(this._currentPage, this._currentSection, 0, 1);
                    this.itemProfUC_1_1.LoadRow(this._currentPage, this._currentSection, 1, 1);
                    this.itemProfUC_2_1.LoadRow(this._currentPage, this._currentSection, 2, 1);
                    this.itemProfUC_3_1.LoadRow(this._currentPage, this._currentSection, 3, 1);
                    this.itemProfUC_4_1.LoadRow(this._currentPage, this._currentSection, 4, 1);
                    
                    this.itemProfUC_0_0.LoadRow(this._currentPage, this._currentSection, 0, 0);
                    this.itemProfUC_1_0.LoadRow(this._currentPage, this._currentSection, 1, 0);
                    this.itemProfUC_2_0.LoadRow(this._currentPage, this._currentSection, 2, 0);
                    this.itemProfUC_3_0.LoadRow(this._currentPage, this._currentSection, 3, 0);
                    this.itemProfUC_4_0.LoadRow(this._currentPage, this._currentSection, 4, 0);

                }

                // On RENDEROPTRESULTS rectHideGraph is collapsed and ManageGraphBarCells places
                // the bar graph panels; on any other page rectHideGraph is shown and every cell's
                // panel is collapsed.
                if (this._currentPage == "RENDEROPTRESULTS")
                {
                    this.rectHideGraph.Visibility = Visibility.Collapsed;
                    ManageGraphBarCells();
                }
                else
                {
                    this.rectHideGraph.Visibility = Visibility.Visible;
                    ClearGraphBarCells();
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("LoadPage - " + ex.Message);
            }
        }

        /// <summary>
        /// Closes without saving. With unsaved changes the user is asked first: No keeps the window
        /// open, Yes clears the flag and closes, discarding anything not written by
        /// btnSavePage_Click.
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {

            if (this._optionChanged)
            {
                MessageBoxResult chk = MessageBox.Show(ConfigRead.TranslateTagName("CONFIRM_PAGE_CHANGE"), ConfigRead.TranslateTagName("ATTENZIONE"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (chk == MessageBoxResult.No)
                {
                    return;
                }
                else if (chk == MessageBoxResult.Yes)
                {
                    this._optionChanged = false;
                }
            }
            this.Close();
        }

        /// <summary>
        /// Writes the window's state in a fixed order: cells, hidden columns, bar graph position,
        /// then table settings. A cell whose SaveColumn returns false ends the save at once; cells
        /// saved before it stay written, while hidden columns and table settings are not written.
        /// Any exception is logged and its message shown, which is how a non-numeric box is
        /// reported.
        /// </summary>
        private void btnSavePage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // visibleColName collects the titles selected by saved cells; notVisibleColName
                // receives every other title from the column list.
                List<string> visibleColName = new List<string>();
                List<string> notVisibleColName = new List<string>();

                // The numeric boxes are converted first, so a bad value stops the save before any
                // cell is written.
                Convert.ToInt32(txtFirstColW.Text);
                // The three label boxes are checked only for RENDERCUSTOM, the only section whose
                // save branch reads them.
                if (this._currentSection.Equals("RENDERCUSTOM"))
                {
                    Convert.ToInt32(txtLabelBorderExt.Text);
                    Convert.ToInt32(txtLabelHorizontalNumber.Text);
                    Convert.ToInt32(txtLabelVerticalNumber.Text);
                }

                // Only cells that are visible and not IsDisabled are saved, in this order: rows 0
                // to 3 of column 0, then of column 1, then of column 2, then row 4 of each column.
                if (this.itemProfUC_0_0.Visibility == Visibility.Visible && this.itemProfUC_0_0.IsDisabled == false)
                {
                    if (this.itemProfUC_0_0.SaveColumn(_currentPage, _currentSection, 0, 0))
                        visibleColName.Add(itemProfUC_0_0.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_1_0.Visibility == Visibility.Visible && this.itemProfUC_1_0.IsDisabled == false)
                {
                    if (this.itemProfUC_1_0.SaveColumn(_currentPage, _currentSection, 1, 0))
                        visibleColName.Add(itemProfUC_1_0.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_2_0.Visibility == Visibility.Visible && this.itemProfUC_2_0.IsDisabled == false)
                {
                    if (this.itemProfUC_2_0.SaveColumn(_currentPage, _currentSection, 2, 0))
                        visibleColName.Add(itemProfUC_2_0.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_3_0.Visibility == Visibility.Visible && this.itemProfUC_3_0.IsDisabled == false)
                {
                    if (this.itemProfUC_3_0.SaveColumn(_currentPage, _currentSection, 3, 0))
                        visibleColName.Add(itemProfUC_3_0.SelectedCol);
                    else
                        return;
                }
                
                if (this.itemProfUC_0_1.Visibility == Visibility.Visible && this.itemProfUC_0_1.IsDisabled == false)
                {
                    if (this.itemProfUC_0_1.SaveColumn(_currentPage, _currentSection, 0, 1))
                        visibleColName.Add(itemProfUC_0_1.SelectedCol);
                    else
                        return;
                }


                if (this.itemProfUC_1_1.Visibility == Visibility.Visible && this.itemProfUC_1_1.IsDisabled == false)
                {
                    if (this.itemProfUC_1_1.SaveColumn(_currentPage, _currentSection, 1, 1))
                        visibleColName.Add(itemProfUC_1_1.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_2_1.Visibility == Visibility.Visible && this.itemProfUC_2_1.IsDisabled == false)
                {
                    if (this.itemProfUC_2_1.SaveColumn(_currentPage, _currentSection, 2, 1))
                        visibleColName.Add(itemProfUC_2_1.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_3_1.Visibility == Visibility.Visible && this.itemProfUC_3_1.IsDisabled == false)
                {
                    if (this.itemProfUC_3_1.SaveColumn(_currentPage, _currentSection, 3, 1))
                        visibleColName.Add(itemProfUC_3_1.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_0_2.Visibility == Visibility.Visible && this.itemProfUC_0_2.IsDisabled == false)
                {
                    if (this.itemProfUC_0_2.SaveColumn(_currentPage, _currentSection, 0, 2))
                        visibleColName.Add(itemProfUC_0_2.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_1_2.Visibility == Visibility.Visible && this.itemProfUC_1_2.IsDisabled == false)
                {
                    if (this.itemProfUC_1_2.SaveColumn(_currentPage, _currentSection, 1, 2))
                        visibleColName.Add(itemProfUC_1_2.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_2_2.Visibility == Visibility.Visible && this.itemProfUC_2_2.IsDisabled == false)
                {
                    if (this.itemProfUC_2_2.SaveColumn(_currentPage, _currentSection, 2, 2))
                        visibleColName.Add(itemProfUC_2_2.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_3_2.Visibility == Visibility.Visible && this.itemProfUC_3_2.IsDisabled == false)
                {
                    if (this.itemProfUC_3_2.SaveColumn(_currentPage, _currentSection, 3, 2))
                        visibleColName.Add(itemProfUC_3_2.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_4_0.Visibility == Visibility.Visible && this.itemProfUC_4_0.IsDisabled == false)
                {
                    if (this.itemProfUC_4_0.SaveColumn(_currentPage, _currentSection, 4, 0))
                        visibleColName.Add(itemProfUC_4_0.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_4_1.Visibility == Visibility.Visible && this.itemProfUC_4_1.IsDisabled == false)
                {
                    if (this.itemProfUC_4_1.SaveColumn(_currentPage, _currentSection, 4, 1))
                        visibleColName.Add(itemProfUC_4_1.SelectedCol);
                    else
                        return;
                }

                if (this.itemProfUC_4_2.Visibility == Visibility.Visible && this.itemProfUC_4_2.IsDisabled == false)
                {
                    if (this.itemProfUC_4_2.SaveColumn(_currentPage, _currentSection, 4, 2))
                        visibleColName.Add(itemProfUC_4_2.SelectedCol);
                    else
                        return;
                }

                // Each column in itemProfUC_0_0's ListColumns whose title no saved cell selected
                // goes to HideColumnsRP. Collapsed or disabled cells add nothing, so a column
                // chosen only in such a cell becomes hidden. Example: columns A, B and C, with
                // saved cells selecting A and C, hides B.
                foreach (CellDetailRP item in this.itemProfUC_0_0.ListColumns)
                {
                    if (!visibleColName.Contains(item.title))
                    {
                        notVisibleColName.Add(item.title);
                    }
                }
                ConfigRead.HideColumnsRP(notVisibleColName, this._currentPage, this._currentSection);

                // The bar graph position is stored only for the RENDERPROFILE section of
                // RENDEROPTRESULTS, the same case in which the graph combos react to changes. The
                // row is the first number of the "first-second" item, and combo column n is stored
                // as n*2-1, so 2 stores 3, the reverse of LoadGraphBarCombos.
                if (this._currentPage == "RENDEROPTRESULTS" && this._currentSection == "RENDERPROFILE")
                {
                    int graphBarRow = Convert.ToInt32(((ComboBoxItem)cmbxGraphBarRow.SelectedItem).Content.ToString().Split('-')[0]);
                    int graphBarCol = Convert.ToInt32(((ComboBoxItem)cmbxGraphBarCol.SelectedItem).Content.ToString());

                    ColumnDetailBarGraph colItemToSave = new ColumnDetailBarGraph();
                    colItemToSave.col = (graphBarCol * 2) - 1; // Al curCol conteggiato dalle gridTable della UC assegno i valori della nuova griglia
                    colItemToSave.row = graphBarRow;
                    ConfigRead.WriteColDataBarGraph(this._currentPage, "OPTBARIMAGE", colItemToSave);
                }
                

                // The settings are read again from storage, and only the fields this window edits
                // are overwritten, so other stored fields such as tabSpanRow are written back
                // unchanged. The new instance is replaced at once by the read.
                TableDrawRP tabDrawData = new TableDrawRP();
                tabDrawData = ConfigRead.ReadTabDrawDataRP(this._currentPage, this._currentSection);

                // Inverse of LoadPage. Example: 3 columns gives 7 and 5 rows gives 6.
                // The numeric boxes were already converted above, before any cell was saved.
                tabDrawData.tabRowCount = Convert.ToInt32(((ComboBoxItem)cmbxRows.SelectedItem).Content) + 1;
                tabDrawData.tabColCount = Convert.ToInt32(((ComboBoxItem)cmbxColumns.SelectedItem).Content) * 2 + 1;
                tabDrawData.tabFstColWidth = Convert.ToInt32(txtFirstColW.Text);
                // For RENDERCUSTOM the border is copied as typed. A label count of 0 keeps the
                // stored value, and a stored 0 is then raised to 1, so neither count is saved as
                // 0. Example: typing 0 over a stored 4 keeps 4, and typing 0 over a stored 0 saves
                // 1.
                if (this._currentSection.Equals("RENDERCUSTOM"))
                {
                    tabDrawData.tabLabelBorderExt = Convert.ToInt32(txtLabelBorderExt.Text);
                    if (Convert.ToInt32(txtLabelHorizontalNumber.Text) != 0)
                        tabDrawData.tabLabelHorizontalNumber = Convert.ToInt32(txtLabelHorizontalNumber.Text);
                    if (Convert.ToInt32(txtLabelVerticalNumber.Text) != 0)
                        tabDrawData.tabLabelVerticalNumber = Convert.ToInt32(txtLabelVerticalNumber.Text);

                    if (tabDrawData.tabLabelHorizontalNumber == 0)
                        tabDrawData.tabLabelHorizontalNumber = 1;
                    if (tabDrawData.tabLabelVerticalNumber == 0)
                        tabDrawData.tabLabelVerticalNumber = 1;
                    if (tabDrawData.tabLabelVerticalNumber == 0)
                        tabDrawData.tabLabelVerticalNumber = 1;
                    if (tabDrawData.tabLabelVerticalNumber == 0)
                        tabDrawData.tabLabelVerticalNumber = 1;

                    // Orientation is matched by translated text, the same string LoadPage added to
                    // the combo, so both places must use the same tag.
                    if (cmbxOrientamento.SelectedItem.Equals(ConfigRead.TranslateTagName("ORIZZONTALE_3")))
                    {
                        tabDrawData.tabIsOrizontal = true;
                    }
                    else
                    {
                        tabDrawData.tabIsOrizontal = false;
                    }
                }
                ConfigRead.WriteTabDrawDataRP(tabDrawData, this._currentPage, this._currentSection);

                // The flag is cleared only after the write returns; an exception earlier leaves it
                // set, so leaving still asks for confirmation.
                _optionChanged = false;

                MessageBox.Show(ConfigRead.TranslateTagName("CONFIG_SAVED_MSG"), ConfigRead.TranslateTagName("CONFIG_SAVED_TITLE"), MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("btnSavePage_Click - " + ex.Message);
                MessageBox.Show(ex.Message, ConfigRead.TranslateTagName("ATTENZIONE"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Shows or collapses grid columns 1 and 2 to match the column count; column 0 is never
        /// changed here. With a row count selected, a shown column makes rows 0 and 1 visible and
        /// rows 2 to 4 only up to the count, for example 3 columns and 3 rows shows rows 0 to 2 of
        /// columns 1 and 2. Rows beyond the count are left as they are. A collapsed column hides
        /// all five of its cells.
        /// </summary>
        private void cmbxColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.cmbxRows.SelectedItem != null)
                {
                    String rows = ((ComboBoxItem)this.cmbxRows.SelectedItem).Content.ToString();
                    String cols = ((ComboBoxItem)this.cmbxColumns.SelectedItem).Content.ToString();

                    if (cols != null)
                    {
                        if (Convert.ToInt32(cols) > 1)
                        {
                            this.itemProfUC_0_1.Visibility = Visibility.Visible;
                            this.itemProfUC_1_1.Visibility = Visibility.Visible;

                            if (Convert.ToInt32(rows) > 2)
                            {
                                this.itemProfUC_2_1.Visibility = Visibility.Visible;
                            }
                            if (Convert.ToInt32(rows) > 3)
                            {
                                this.itemProfUC_3_1.Visibility = Visibility.Visible;
                            }
                            if (Convert.ToInt32(rows) > 4)
                            {
                                this.itemProfUC_4_1.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.itemProfUC_0_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_1_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_2_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_3_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_4_1.Visibility = Visibility.Collapsed;
                        }

                        if (Convert.ToInt32(cols) > 2)
                        {
                            this.itemProfUC_0_2.Visibility = Visibility.Visible;
                            this.itemProfUC_1_2.Visibility = Visibility.Visible;

                            if (Convert.ToInt32(rows) > 2)
                            {
                                this.itemProfUC_2_2.Visibility = Visibility.Visible;
                            }
                            if (Convert.ToInt32(rows) > 3)
                            {
                                this.itemProfUC_3_2.Visibility = Visibility.Visible;
                            }
                            if (Convert.ToInt32(rows) > 4)
                            {
                                this.itemProfUC_4_2.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.itemProfUC_0_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_1_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_2_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_3_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_4_2.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    String cols = ((ComboBoxItem)this.cmbxColumns.SelectedItem).Content.ToString();

                    if (cols != null)
                    {
                        if (Convert.ToInt32(cols) > 1)
                        {
                            this.itemProfUC_0_1.Visibility = Visibility.Visible;
                            this.itemProfUC_1_1.Visibility = Visibility.Visible;
                            this.itemProfUC_2_1.Visibility = Visibility.Visible;
                            this.itemProfUC_3_1.Visibility = Visibility.Visible;
                            this.itemProfUC_4_1.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.itemProfUC_0_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_1_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_2_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_3_1.Visibility = Visibility.Collapsed;
                            this.itemProfUC_4_1.Visibility = Visibility.Collapsed;
                        }

                        if (Convert.ToInt32(cols) > 2)
                        {
                            this.itemProfUC_0_2.Visibility = Visibility.Visible;
                            this.itemProfUC_1_2.Visibility = Visibility.Visible;
                            this.itemProfUC_2_2.Visibility = Visibility.Visible;
                            this.itemProfUC_3_2.Visibility = Visibility.Visible;
                            this.itemProfUC_4_2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.itemProfUC_0_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_1_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_2_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_3_2.Visibility = Visibility.Collapsed;
                            this.itemProfUC_4_2.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                // The change counts as an edit only while the drop-down is open, so selections
                // made from code do not mark the window as changed.
                if (((ComboBox)sender).IsDropDownOpen)
                {
                    OnCellModify(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("cmbxColumns_SelectionChanged - " + ex.Message);
            }
        }

        /// <summary>
        /// Shows or collapses grid rows 2, 3 and 4 to match the row count; rows 0 and 1 are never
        /// changed here. A shown row always gets column 0 and gets columns 1 and 2 only up to the
        /// column count, leaving them as they are otherwise, while a hidden row collapses all three
        /// cells. Example: 4 rows and 2 columns shows rows 2 and 3 in columns 0 and 1 and collapses
        /// row 4. The column selection is read unconditionally; if it is missing, the exception is
        /// only logged.
        /// </summary>
        private void cmbxRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                String rows = ((ComboBoxItem)this.cmbxRows.SelectedItem).Content.ToString();
                String cols = ((ComboBoxItem)this.cmbxColumns.SelectedItem).Content.ToString();

                if (rows != null)
                {
                    if (Convert.ToInt32(rows) > 2)
                    {
                        this.itemProfUC_2_0.Visibility = Visibility.Visible;
                        if (Convert.ToInt32(cols) > 1)
                        {
                            this.itemProfUC_2_1.Visibility = Visibility.Visible;
                        }
                        if (Convert.ToInt32(cols) > 2)
                        {
                            this.itemProfUC_2_2.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.itemProfUC_2_0.Visibility = Visibility.Collapsed;
                        this.itemProfUC_2_1.Visibility = Visibility.Collapsed;
                        this.itemProfUC_2_2.Visibility = Visibility.Collapsed;
                    }
                    if (Convert.ToInt32(rows) > 3)
                    {
                        this.itemProfUC_3_0.Visibility = Visibility.Visible;
                        if (Convert.ToInt32(cols) > 1)
                        {
                            this.itemProfUC_3_1.Visibility = Visibility.Visible;
                        }
                        if (Convert.ToInt32(cols) > 2)
                        {
                            this.itemProfUC_3_2.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.itemProfUC_3_0.Visibility = Visibility.Collapsed;
                        this.itemProfUC_3_1.Visibility = Visibility.Collapsed;
                        this.itemProfUC_3_2.Visibility = Visibility.Collapsed;
                    }
                    if (Convert.ToInt32(rows) > 4)
                    {
                        this.itemProfUC_4_0.Visibility = Visibility.Visible;
                        if (Convert.ToInt32(cols) > 1)
                        {
                            this.itemProfUC_4_1.Visibility = Visibility.Visible;
                        }
                        if (Convert.ToInt32(cols) > 2)
                        {
                            this.itemProfUC_4_2.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.itemProfUC_4_0.Visibility = Visibility.Collapsed;
                        this.itemProfUC_4_1.Visibility = Visibility.Collapsed;
                        this.itemProfUC_4_2.Visibility = Visibility.Collapsed;
                    }
                    // As for columns, only a change made with the drop-down open marks the window
                    // as changed.
                    if (((ComboBox)sender).IsDropDownOpen)
                    {
                        OnCellModify(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("cmbxRows_SelectionChanged - " + ex.Message);
            }
        }

        /// <summary>
        /// Accepts input only when its last character is a digit; marking anything else handled
        /// stops it reaching the box. Every input, accepted or rejected, marks the window as
        /// changed.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (!char.IsDigit(e.Text, e.Text.Length - 1))
                {
                    e.Handled = true;
                }
                OnCellModify(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("TextBox_PreviewTextInput - " + ex.Message);
            }
        }

        /// <summary>
        /// Collapses the bar graph panel in every cell; LoadPage uses it for pages other than
        /// RENDEROPTRESULTS.
        /// </summary>
        private void ClearGraphBarCells()
        {
            try
            {
                foreach (object obj in gridProfile.Children)
                {
                    ((ItemProfileUC)obj).pnlGraphBar.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("ClearGraphBarCells - " + ex.Message);
            }
        }

        /// <summary>
        /// Combo values are 1-based and grid positions 0-based. The row item "first-second" names
        /// two rows and the column combo names one column; the cells at those rows in that column
        /// show their bar graph panel, and every other cell hides it. Cells one column to the left
        /// in the same rows have their span to the right cleared, so no span covers the bar graph
        /// cell. Example: "2-3" with column 2 shows panels in rows 1 and 2 of column 1 and clears
        /// the span in rows 1 and 2 of column 0.
        /// </summary>
        private void ManageGraphBarCells()
        {
            try
            {
                // With no selection, or an item without '-', an exception is thrown before the
                // loop and only logged, so no panel changes.
                string[] rows = ((ComboBoxItem)this.cmbxGraphBarRow.SelectedItem).Content.ToString().Split('-');
                int row1 =  Convert.ToInt32(rows[0]);
                int row2 = Convert.ToInt32(rows[1]);
                int col = Convert.ToInt32(((ComboBoxItem)this.cmbxGraphBarCol.SelectedItem).Content.ToString());

                foreach (object obj in gridProfile.Children)
                {
                    bool isVisibleGraphBar = false;
                    if (((ItemProfileUC)obj).CellRow == (row1 - 1) || ((ItemProfileUC)obj).CellRow == (row2 - 1))
                    {
                        if (((ItemProfileUC)obj).CellColumn == (col - 1))
                        {
                            ((ItemProfileUC)obj).pnlGraphBar.Visibility = Visibility.Visible;
                            isVisibleGraphBar = true;
                        }
                        // With column 1 chosen, col-2 is -1, which matches no cell, so no span is
                        // cleared.
                        if (((ItemProfileUC)obj).CellColumn == (col-2))
                        {                            
                            if (((ItemProfileUC)obj).chbSpanCol.IsChecked.Value)
                            {
                                ((ItemProfileUC)obj).chbSpanCol.IsChecked = false;
                            }
                        }
                    }
                    // The flag is per cell, so any cell outside the chosen rows and column
                    // collapses its panel.
                    if (!isVisibleGraphBar)
                    {
                        ((ItemProfileUC)obj).pnlGraphBar.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("ManageGraphBarCells - " + ex.Message);
            }
        }



        /// <summary>
        /// The graph combos react only in the RENDERPROFILE section of RENDEROPTRESULTS, where
        /// btnSavePage_Click stores the position; elsewhere a change neither moves panels nor marks
        /// the window as changed.
        /// </summary>
        private void cmbxGraphBarRow_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this._currentPage == "RENDEROPTRESULTS" && this._currentSection == "RENDERPROFILE")
                {
                    ManageGraphBarCells();
                    OnCellModify(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("cmbxGraphBarRow_SelectionChanged - " + ex.Message);
            }
        }

        /// <summary>
        /// The column change re-places the panels and counts as an edit, under the same page and
        /// section condition as the row combo.
        /// </summary>
        private void cmbxGraphBarCol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this._currentPage == "RENDEROPTRESULTS" && this._currentSection == "RENDERPROFILE")
                {
                    ManageGraphBarCells();
                    OnCellModify(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("cmbxGraphBarCol_SelectionChanged - " + ex.Message);
            }
        }
    }
}
