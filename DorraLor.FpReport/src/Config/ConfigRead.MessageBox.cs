namespace DorraLor.FpReport.Config
{
    public static partial class ConfigRead
    {
        // ConfigRead, which every report reads its layout through, tells of a settings file error
        // with the WPF message box; these names, nearer than System.Windows', show it through the
        // Windows Forms one, so that the reports also run where WPF is missing (Mono).
        private enum MessageBoxButton { OK }

        private enum MessageBoxImage { Error }

        private static class MessageBox
        {
            public static void Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            {
                System.Windows.Forms.MessageBox.Show(messageBoxText, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
