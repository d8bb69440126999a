/*
 * Settings dialog that switches between two panels, printable classes and visual page options,
 * inside mainStkPnl. Each panel is created the first time its radio button is checked and then
 * reused, with _currentUIELement tracking the visible one so it can be hidden when the other is
 * chosen. OK commits pending class changes and, if the visual panel lists changes, asks for
 * confirmation before closing.
 */
using System.Windows;
using System.Windows.Controls;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Wpf.VisualSettings;
using FppTranslator;

namespace DorraLor.FpReport.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        private const int _Zorder = 100;
        private SettingsClassesUC settingClasses;
        private VisualConfigUC visualConfig;
        /// <summary>
        /// The panel currently shown; hidden when the other radio button is checked.
        /// </summary>
        private UIElement _currentUIELement;
        /// <summary>
        /// Passed to VisualConfigUC when that panel is first created.
        /// </summary>
        private Utilities.FpReportParamObject.FpReportMode _fpReportMode;

        public SettingsWindow(Utilities.FpReportParamObject.FpReportMode fpReportMode = Utilities.FpReportParamObject.FpReportMode.STANDARD)
        {
            InitializeComponent();
            rdbClassiStampabile.Content = FppTranslatorMsg.GetValue("CLASSI");
            rdbPageVisualOpt.Content = FppTranslatorMsg.GetValue("VISUAL_OPTIONS");
            btnOk.Content = FppTranslatorMsg.GetValue("IDL_OK");
            btnClose.Content = FppTranslatorMsg.GetValue("CHIUDI");
            _fpReportMode = fpReportMode;
        }

        private void rdbClassiStampabile_Checked(object sender, RoutedEventArgs e)
        {
            // The panel is built once and then only shown or hidden, so its edits survive
            // switching back and forth.
            if (settingClasses == null)
            {
                settingClasses = new SettingsClassesUC();
                mainStkPnl.Children.Add(settingClasses);
            }
            if (_currentUIELement != null)
                _currentUIELement.Visibility = Visibility.Hidden;
            settingClasses.Visibility = Visibility.Visible;
            _currentUIELement = settingClasses;

        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (settingClasses.IsChanged)
                settingClasses.Commit();
            // Pending visual changes make the window ask first: Yes closes, No leaves it open;
            // these changes are not committed here.
            if (visualConfig != null && visualConfig.lstChanges.Items.Count > 0)
            {
                MessageBoxResult resultChange = MessageBox.Show(FppTranslatorMsg.GetValue("CONFIRM_PAGE_CHANGE"),
                                                        FppTranslatorMsg.GetValue("ATTENZIONE"),
                                                        MessageBoxButton.YesNo,
                                                        MessageBoxImage.Warning);
                if (resultChange == MessageBoxResult.Yes)
                    Close();
            }
            else
                Close();
        }

        private void rdbPageVisualOpt_Checked(object sender, RoutedEventArgs e)
        {
            // Created lazily with the report mode given to the window's constructor.
            if (visualConfig == null)
            {
                visualConfig = new VisualConfigUC(_fpReportMode);
                mainStkPnl.Children.Add(visualConfig);
            }
            _currentUIELement.Visibility = Visibility.Hidden;
            visualConfig.Visibility = Visibility.Visible;
            _currentUIELement = visualConfig;
        }       
    }
}
