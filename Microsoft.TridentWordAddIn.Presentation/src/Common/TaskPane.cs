using System;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Implemented by every task pane so that it can lay itself out for the side it is docked on.
    /// </summary>
    public interface ITaskPaneControl
    {
        /// <summary>
        /// Adapts the layout to the dock position of the task pane.
        /// </summary>
        /// <param name="dockPosition">The dock position of the task pane.</param>
        void SetDockPosition(TaskPaneDockPositions dockPosition);
    }

    /// <summary>
    /// The sides of the word processor's window a task pane docks on.
    /// </summary>
    [Flags]
    public enum TaskPaneDockPositions
    {
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    /// <summary>
    /// Names the task panes that the add-in shows, one of each per document.
    /// </summary>
    public enum TaskPaneKey
    {
        Dashboard,
        AssociateWorkflow,
        PublishDocument,
        RerunWorkflow,
        ViewAssociatedWorkflows
    }
}
