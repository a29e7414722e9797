using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Common
{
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
    }
}
