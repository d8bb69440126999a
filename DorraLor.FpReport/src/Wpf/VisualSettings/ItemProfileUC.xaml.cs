/*
 * Edits one cell of a report page layout: which item is shown there, its width, label and
 * background options and whether it spans columns or rows. LoadColumn reads the cell definitions
 * of a page and section from ConfigRead, fills the combo box with a " - " placeholder plus the
 * translated titles, and selects the item stored at the given grid position. Grid positions map to
 * stored ones as row+1 and col*2+1, and SaveColumn applies the inverse to write a CellDetailRP
 * back under the selected title. User edits raise ModifiedValueEvent, span check boxes raise
 * SpanColEvent or SpanRowEvent with the grid row and column, and DisablePartial and EnablePartial
 * form a pair that locks and later restores the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.Wpf.VisualSettings
{
    /// <summary>
    /// Interaction logic for ItemProfileUC.xaml
    /// </summary>
    public partial class ItemProfileUC : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Starts empty and is replaced by each LoadColumn; LoadRow and the selection handler
        /// search this list.
        /// </summary>
        public List<CellDetailRP> ListColumns { get { return _listColumns; } }
        private List<CellDetailRP> _listColumns = new List<CellDetailRP>();
        /// <summary>
        /// Holds the untranslated title of the chosen item, or " - " for the placeholder;
        /// SaveColumn uses it as the key to write under.
        /// </summary>
        public string SelectedCol { get { return _selectedCol; } }
        private string _selectedCol = string.Empty;
        /// <summary>
        /// Holds a translated title, the one EnablePartial restores into the combo box.
        /// </summary>
        private string _currentCol = string.Empty;
        /// <summary>
        /// Column span read from the loaded cell; SaveColumn derives the stored span from it when
        /// the span check box is ticked.
        /// </summary>
        private int _spanCol = 1;
        private int _spanRow = 1;
        public int SpanCol { get { return _spanCol; } set { _spanCol = value; } }
        public int SpanRow { get { return _spanRow; } set { _spanRow = value; } }
        public event EventHandler ModifiedValueEvent;
        public bool IsDisabled { get { return _isDisabled; } }
        private bool _isDisabled = false;
        /// <summary>
        /// Grid coordinates last passed to LoadColumn, reported unchanged in SpanColEvent and
        /// SpanRowEvent.
        /// </summary>
        private int _col;
        private int _row;
        public int CellColumn { get { return _col; } }
        public int CellRow { get { return _row; } }

        /// <summary>
        /// Check box and label captions come from ConfigRead translations of the given tags.
        /// </summary>
        public ItemProfileUC()
        {
            InitializeComponent();
            chbBackGrey.Content = ConfigRead.TranslateTagName("ISBACKCOLORGRAY");
            chbNoLabel.Content = ConfigRead.TranslateTagName("HIDELABEL");
            lblWidth.Content = ConfigRead.TranslateTagName("LARGHEZZA_2");
            chbSpanCol.Content = ConfigRead.TranslateTagName("SPAN_COLUMNS");
            chbSpanRow.Content = ConfigRead.TranslateTagName("SPAN_ROWS");
        }

        /// <summary>
        /// Load column on actual cell
        /// </summary>
        /// <param name="page"></param>
        /// <param name="section"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        public void LoadColumn(string page, string section, int row, int col)
        {
            try
            {
                // The grid position is stored before anything can throw, so span events carry it
                // even if loading later fails.
                _row = row;
                _col = col;
                cmbxItemNames.Items.Clear();
                _listColumns = ConfigRead.ReadCellDataRP(page, section, true);
                // The placeholder is added as a plain string while real items are ComboBoxItems;
                // the selection handlers tell them apart this way.
                cmbxItemNames.Items.Add(" - ");
                foreach (CellDetailRP cell in _listColumns)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = ConfigRead.TranslateTagName(cell.title);
                    cmbxItemNames.Items.Add(item);
                }
                cmbxItemNames.SelectedIndex = 0;
                foreach (CellDetailRP cell in _listColumns)
                {
                    // Example: grid row 0, column 2 matches a stored cell with row 1 and col 5.
                    if (row + 1 == cell.row && col * 2 + 1 == cell.col)
                    {
                        // Hidden cells are not loaded, and the loop stops at the first visible
                        // match.
                        if (cell.isVisible)
                        {
                            cmbxItemNames.SelectedValue = ConfigRead.TranslateTagName(cell.title);
                            _currentCol = ConfigRead.TranslateTagName(cell.title);
                            chbBackGrey.IsChecked = cell.isBackColoGrey;
                            chbNoLabel.IsChecked = cell.hideLabel;
                            txtColWidth.Text = cell.colWidth.ToString();
                            chbSpanRow.IsChecked = cell.isSpanRow;
                            _selectedCol = cell.title;
                            _spanCol = cell.spanCol;
                            // A span above 1 counts as spanning columns, so a stored spanCol of 1
                            // leaves the box unticked.
                            if (_spanCol > 1)
                            {
                                chbSpanCol.IsChecked = true;
                            }
                            else
                            {
                                chbSpanCol.IsChecked = false;
                            }                            
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, which can leave the controls partly filled.
                LogUtils.WriteLogException("LoadColumn - " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the list from the last LoadColumn and ignores page and section. For each visible
        /// cell at the position whose row-span box is ticked, it replays the row-span click,
        /// raising SpanRowEvent and ModifiedValueEvent again; the click handler does not read its
        /// sender or arguments, so null is passed.
        /// </summary>
        public void LoadRow(string page, string section, int row, int col)
        {
            foreach (CellDetailRP cell in _listColumns)
            {
                if (row + 1 == cell.row && col * 2 + 1 == cell.col && cell.isVisible)
                {
                    if (chbSpanRow.IsChecked == true)
                    {
                        chbSpanRow_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Save column values on actual cell
        /// </summary>
        /// <param name="page"></param>
        /// <param name="section"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        public bool SaveColumn(string page, string section, int row, int col)
        {
            try
            {
                CellDetailRP column = new CellDetailRP();
                // While pnlGraphBar is visible, a hidden placeholder cell at position 1,1 is
                // written instead of the edited values.
                if (pnlGraphBar.Visibility != Visibility.Visible)
                {
                    // A missing title or width shows a translated warning and returns false
                    // without saving.
                    if (string.IsNullOrEmpty(_selectedCol) || string.IsNullOrEmpty(txtColWidth.Text))
                    {
                        MessageBox.Show(ConfigRead.TranslateTagName("ERROR_COMPILE"), "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    column = new CellDetailRP();
                    column.isVisible = true;
                    // Inverse of the mapping in LoadColumn: grid column 2, row 0 is stored as col
                    // 5, row 1.
                    column.col = col * 2 + 1;
                    column.row = row + 1;
                    if (chbSpanCol.IsChecked == true)
                    {
                        // When ticked, the stored span is _spanCol minus one, so a loaded span of
                        // 3 is saved as 2; unticked always stores 1.
                        column.spanCol = _spanCol - 1;
                    }
                    else
                    {
                        column.spanCol = 1;
                    }
                    try
                    {
                        // Non-numeric width text leaves colWidth as the new CellDetailRP set it.
                        column.colWidth = Convert.ToInt32(txtColWidth.Text);
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                    // Casting a nullable IsChecked to bool throws when it is null; the outer catch
                    // then logs and returns false.
                    column.hideLabel = (bool)chbNoLabel.IsChecked;
                    column.isBackColoGrey = (bool)chbBackGrey.IsChecked;
                    column.isSpanRow = (bool)chbSpanRow.IsChecked;
                }
                else
                {
                    column.isVisible = false;
                    column.col = 1;
                    column.row = 1;
                    column.spanCol = 1;
                    column.colWidth = 10;
                    column.hideLabel = (bool)chbNoLabel.IsChecked;
                    column.isBackColoGrey = (bool)chbBackGrey.IsChecked;
                    column.isSpanRow = (bool)chbSpanRow.IsChecked;
                }
                // When the title is empty or the placeholder, nothing is written, yet the method
                // still returns true.
                if (!string.IsNullOrEmpty(_selectedCol) && !_selectedCol.Equals(" - "))
                {
                    ConfigRead.SetColDataRP(column, page, section, _selectedCol);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("SaveColumn - " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Disable value changed of controls adn maintain value for change for all selected item
        /// </summary>
        /// <param name="columnName"></param>
        public void DisablePartial(string columnName)
        {
            // Per-cell controls are hidden and the combo box is fixed to columnName, so the one
            // item keeps its value across all selected cells.
            try
            {
                chbBackGrey.Visibility = Visibility.Hidden;
                chbNoLabel.Visibility = Visibility.Hidden;
                chbSpanCol.Visibility = Visibility.Hidden;
                txtColWidth.Visibility = Visibility.Hidden;
                lblWidth.Visibility = Visibility.Hidden;
                chbSpanRow.Visibility = Visibility.Hidden;
                lblArrowDown.Visibility = Visibility.Hidden;

                // Only a real item is remembered; if the placeholder is selected, the previous
                // _currentCol is kept for EnablePartial.
                if (cmbxItemNames.SelectedItem is ComboBoxItem)
                {
                    _currentCol = ((ComboBoxItem)cmbxItemNames.SelectedItem).Content.ToString();
                }
                cmbxItemNames.SelectedValue = ConfigRead.TranslateTagName(columnName);
                cmbxItemNames.IsEnabled = false;
                _isDisabled = true;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("DisablePartial - " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the per-cell controls again and restores the title remembered by DisablePartial.
        /// </summary>
        public void EnablePartial()
        {
            try
            {
                chbBackGrey.Visibility = Visibility.Visible;
                chbNoLabel.Visibility = Visibility.Visible;
                chbSpanCol.Visibility = Visibility.Visible;
                txtColWidth.Visibility = Visibility.Visible;
                lblWidth.Visibility = Visibility.Visible;
                chbSpanRow.Visibility = Visibility.Visible;

                cmbxItemNames.SelectedValue = _currentCol;
                cmbxItemNames.IsEnabled = true;
                _isDisabled = false;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("EnablePartial - " + ex.Message);
            }
        }

        private void txtColWidth_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                // ModifiedValueEvent is raised before the digit test, so rejected keystrokes also
                // report a change.
                if (ModifiedValueEvent != null)
                    ModifiedValueEvent(this, new System.EventArgs());
                // Only the last character of the composed text is tested, and marking a non-digit
                // handled keeps it out of the box; empty text gives index -1, which throws and is
                // logged.
                if (!Char.IsDigit(e.Text, e.Text.Length-1))
                    e.Handled = true;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("txtColWidth_PreviewTextInput - " + ex.Message);
            }
        }

        private void cmbxItemNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cmbxItemNames.SelectedItem != null)
                {
                    // Matches only the placeholder, which was added as a plain string rather than
                    // a ComboBoxItem.
                    if (cmbxItemNames.SelectedItem.Equals(" - "))
                    {
                        _selectedCol = " - ";
                        if (string.IsNullOrEmpty(txtColWidth.Text))
                        {
                            // Picking the placeholder fills an empty width with 10, so
                            // SaveColumn's width check passes.
                            txtColWidth.Text = "10";
                        }
                        chbSpanRow.IsChecked = false;
                    }
                    else
                    {
                        // The translated caption is mapped back to its raw title by translating
                        // each title in turn; if two titles translate alike, the first one wins.
                        string selection = ((ComboBoxItem)cmbxItemNames.SelectedItem).Content.ToString();
                        foreach (CellDetailRP cell in _listColumns)
                        {
                            string confTag = ConfigRead.TranslateTagName(cell.title);
                            if (selection == confTag)
                            {
                                _selectedCol = cell.title;
                                break;
                            }
                        }
                    }

                    // An open drop-down signals a user choice; selections set in code by
                    // LoadColumn or DisablePartial raise no ModifiedValueEvent.
                    if (((ComboBox)sender).IsDropDownOpen)
                    {
                        if (ModifiedValueEvent != null)
                            ModifiedValueEvent(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("cmbxItemNames_SelectionChanged - " + ex.Message);
            }
        }

        private void chbNoLabel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ModifiedValueEvent != null)
                    ModifiedValueEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbNoLabel_Click - " + ex.Message);
            }
        }

        private void chbBackGrey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ModifiedValueEvent != null)
                    ModifiedValueEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbBackGrey_Click - " + ex.Message);
            }
        }

        /// <summary>
        /// Receives the grid row and column from LoadColumn, not the stored coordinates, plus the
        /// new check state.
        /// </summary>
        public delegate void SpanColEventHandler(object sender, int row, int col, bool isSpan);
        public event SpanColEventHandler SpanColEvent;
        private void chbSpanCol_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanColEvent != null)
                    SpanColEvent(this, _row, _col, (bool)chbSpanCol.IsChecked);
                if (ModifiedValueEvent != null)
                    ModifiedValueEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanCol_Click - " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the Click handler, this raises only SpanColEvent, not ModifiedValueEvent.
        /// </summary>
        private void chbSpanCol_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanColEvent != null)
                    SpanColEvent(this, _row, _col, (bool)chbSpanCol.IsChecked);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanCol_Checked - " + ex.Message);
            }
        }

        private void chbSpanCol_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanColEvent != null)
                    SpanColEvent(this, _row, _col, (bool)chbSpanCol.IsChecked);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanCol_Unchecked - " + ex.Message);
            }
        }

        /// <summary>
        /// Same shape as SpanColEventHandler, raised for the row-span check box.
        /// </summary>
        public delegate void SpanRowEventHandler(object sender, int row, int col, bool isSpan);
        public event SpanRowEventHandler SpanRowEvent;
        private void chbSpanRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanRowEvent != null)
                    SpanRowEvent(this, _row, _col, (bool)chbSpanRow.IsChecked);
                if (ModifiedValueEvent != null)
                    ModifiedValueEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanRow_Click - " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the Click handler, this raises only SpanRowEvent, not ModifiedValueEvent.
        /// </summary>
        private void chbSpanRow_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanRowEvent != null)
                    SpanRowEvent(this, _row, _col, (bool)chbSpanRow.IsChecked);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanRow_Checked - " + ex.Message);
            }
        }

        private void chbSpanRow_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SpanRowEvent != null)
                    SpanRowEvent(this, _row, _col, (bool)chbSpanRow.IsChecked);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("chbSpanRow_Unchecked - " + ex.Message);
            }
        }
    }
}
