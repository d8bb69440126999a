using System;
using System.Windows.Forms;

namespace DorraLor.Core.Forms
{
    /// <summary>
    /// Message boxes of the applications; exceptions are shown with their message.
    /// </summary>
    public static class FENLERENMessageBox
    {
        public static DialogResult Show(Exception exception)
        {
            return Show(Application.ProductName, exception);
        }

        public static DialogResult Show(string caption, Exception exception)
        {
            return Show(caption, null, exception, false);
        }

        /// <summary>
        /// The text is the prefix (when given) followed by the exception message; with details the
        /// full exception (type, inner exceptions, stack) follows.
        /// </summary>
        public static DialogResult Show(string caption, string prefix, Exception exception, bool details)
        {
            string text = exception.Message;
            if (!string.IsNullOrEmpty(prefix))
                text = prefix + Environment.NewLine + text;
            if (details)
                text += Environment.NewLine + Environment.NewLine + exception;
            return Show(caption, text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string caption, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}
