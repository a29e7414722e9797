using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Base of the task panes: the controller and the document the pane works on.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        /// <summary>
        /// Set once the pane has released its handlers.
        /// </summary>
        protected bool disposed;

        /// <summary>
        /// Gets the controller of the add-in.
        /// </summary>
        public IController ControllerInstance { get; private set; }

        /// <summary>
        /// Gets the key of the document the pane was created for.
        /// </summary>
        public string DocumentKey { get; private set; }

        /// <summary>
        /// Gets or sets the server the pane works with.
        /// </summary>
        public ITridentServer Server { get; set; }

        /// <summary>
        /// Takes the controller and the active document; runs before InitializeComponent, so it
        /// touches no child control.
        /// </summary>
        /// <param name="followsSelection">True for a pane that shows the selected picture's data;
        /// such a pane takes the same controller and document as any other.</param>
        protected void Initialize(bool followsSelection)
        {
            Controller controller = (Controller)Controller.Instance(null);
            this.ControllerInstance = controller;
            this.DocumentKey = controller.ActiveDocumentKey;
        }

        /// <summary>
        /// Releases what the base control holds, once the pane has removed its handlers.
        /// </summary>
        protected new void Disposing()
        {
            this.ControllerInstance = null;
        }
    }
}
