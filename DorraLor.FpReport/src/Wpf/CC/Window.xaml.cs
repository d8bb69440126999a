/*
 * Shows or hides a CircularProgressBar as a checkbox is checked or unchecked. The checkbox's Tag
 * holds the name of the bar, which is looked up with FindName.
 */
using System.Windows;
using System.Windows.Controls;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Logica di interazione per Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // If no element has that name or it is not a CircularProgressBar, nothing happens.
            CircularProgressBar cpg = FindName((sender as FrameworkElement).Tag.ToString()) as CircularProgressBar;
            if (cpg != null)
                cpg.Visibility = Visibility.Visible;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CircularProgressBar cpg = FindName((sender as FrameworkElement).Tag.ToString()) as CircularProgressBar;
            // Hidden keeps the bar's layout space, unlike Collapsed.
            if (cpg != null)
                cpg.Visibility = Visibility.Hidden;
        }

    }
 }
