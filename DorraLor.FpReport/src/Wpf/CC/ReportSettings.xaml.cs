/*
 * Settings control that fills a printer combo box from the printers installed on the machine and
 * binds a font-options grid to a new list of report font-style settings. Commit saves the static
 * ConfigurationSettings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Drawing.Text;
using DorraLor.FpReport.Wpf.Views;

namespace DorraLor.FpReport.Wpf.CC
{
    public partial class ReportSettings : UserControl
    {
        bool _isChanged=false;

        public ReportSettings() {
            // Must run first, because the printer loop and InitDataGrid use the named controls it
            // creates.
            InitializeComponent();

            foreach(string strPrinter in PrinterSettings.InstalledPrinters)
                cbxPrinterName.Items.Add(strPrinter);

            InitDataGrid();
        }

        public bool IsChanged {
            get { return true; }
        }
        public void Commit() {
            ConfigurationSettings.Save();
        }

        private void cbxUsableFonts_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            _isChanged = true;
        }

        private void InitDataGrid() {
            // A new list is built on each call, taking the current entries from
            // ConfigurationSettings at that moment.
            dgrFntsOptions.ItemsSource = new ReportsFontSettingsList();
        }

        private void ComboBox_TargetUpdated(object sender, DataTransferEventArgs e) {
        }

        private void ComboBox_LostFocus(object sender, RoutedEventArgs e) {
            MessageBox.Show((sender as ComboBox).Text);
        }
    }
}
