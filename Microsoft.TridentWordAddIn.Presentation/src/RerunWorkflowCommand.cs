using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Shows the Rerun pane of the document the user works on, through the add-in's start class;
    /// the View pane's Rerun button calls it.
    /// </summary>
    public class RerunWorkflowCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RerunWorkflowCommand"/> class.
        /// </summary>
        /// <param name="controller">The add-in's controller, which the pane shown works with.</param>
        public RerunWorkflowCommand(IController controller)
        {
        }

        /// <summary>
        /// Shows the Rerun pane (made on the first request), or hides it.
        /// </summary>
        /// <param name="visible">True to show the pane, false to hide it.</param>
        public void Invoke(bool visible)
        {
            ThisAddIn.Current.ShowTaskPane(TaskPaneKey.RerunWorkflow).Visible = visible;
        }
    }
}
