using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Base of the add-in's dialogs.
    /// </summary>
    public class BaseForm : Form
    {
    }
}
