using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// The tab control of the task panes.
    /// </summary>
    public class CustomTabControl : TabControl
    {
    }
}
