using System;
using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Shows an exception's message over a window; posted to the UI thread by a worker.
    /// </summary>
    public delegate void ShowMessageDelegate(Exception exception, IWin32Window owner);

    /// <summary>
    /// The add-in's message boxes, all under one caption.
    /// </summary>
    public static class MessageBoxHelper
    {
        private const string Caption = "Trident";

        public static void ShowDefault(string message)
        {
            ShowDefault(message, MessageBoxIcon.Information);
        }

        public static void ShowDefault(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, icon);
        }

        public static DialogResult ShowYesNo(string message)
        {
            return MessageBox.Show(message, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static void ShowException(Exception exception)
        {
            ShowException(exception, null);
        }

        public static void ShowException(Exception exception, IWin32Window owner)
        {
            MessageBox.Show(owner, exception.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
