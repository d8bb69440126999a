using System.Windows;
using System.Windows.Controls;

namespace DorraLor.FpReport.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for HeaderWindow.xaml
    /// </summary>
    public partial class headerWindow : Window
    {
        /// <summary>
        /// Window whose XAML layout holds only an empty grid.
        /// </summary>
        public headerWindow()
        {
            InitializeComponent();
        }
    }
}
