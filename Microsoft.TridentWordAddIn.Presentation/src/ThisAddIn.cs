using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// The add-in's start class, which the word processor loads: it makes the controller at
    /// start-up and shows the task panes that the ribbon's buttons ask for.
    /// </summary>
    public class ThisAddIn
    {
        private readonly Dictionary<Tuple<string, TaskPaneKey>, Word.TaskPane> taskPanes = new Dictionary<Tuple<string, TaskPaneKey>, Word.TaskPane>();

        private Word.Application application;

        /// <summary>
        /// Gets the start class the word processor loaded, for the add-in's commands.
        /// </summary>
        internal static ThisAddIn Current { get; private set; }

        /// <summary>
        /// Called by the word processor once it has opened its document.
        /// </summary>
        /// <param name="application">The host application.</param>
        public void Startup(Word.Application application)
        {
            this.application = application;
            Current = this;
            Controller.Instance(application);
        }

        /// <summary>
        /// Ribbon callback of the Dashboard button.
        /// </summary>
        public void ShowDashboard()
        {
            this.ShowTaskPane(TaskPaneKey.Dashboard);
        }

        /// <summary>
        /// Ribbon callback of the Associate Workflow button: the pane that links a job to the
        /// selected picture.
        /// </summary>
        public void ShowAssociateWorkflow()
        {
            this.ShowTaskPane(TaskPaneKey.AssociateWorkflow);
        }

        /// <summary>
        /// Ribbon callback of the Publish Document button: the pane that links a job to the
        /// document and inserts a link to it at the selection.
        /// </summary>
        public void ShowPublishDocument()
        {
            this.ShowTaskPane(TaskPaneKey.PublishDocument);
        }

        /// <summary>
        /// Ribbon callback of the Rerun Workflow button: the pane that reruns an association's
        /// workflow with new parameters.
        /// </summary>
        public void ShowRerunWorkflow()
        {
            this.ShowTaskPane(TaskPaneKey.RerunWorkflow);
        }

        /// <summary>
        /// Ribbon callback of the View Associated Workflows button: the pane that shows the
        /// associations of the selected picture, their jobs' outputs and parameters.
        /// </summary>
        public void ShowViewAssociatedWorkflows()
        {
            this.ShowTaskPane(TaskPaneKey.ViewAssociatedWorkflows);
        }

        /// <summary>
        /// Ribbon callback of the New Connection button: the connection dialog for a new connection.
        /// </summary>
        public void NewConnection()
        {
            TridentConnection connection = null;
            using (ConnectionForm form = new ConnectionForm(ref connection, false, false, false))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Ribbon callback of the Edit Connection button: the connection dialog for the current connection.
        /// </summary>
        public void EditConnection()
        {
            TridentConnection connection = Controller.Instance(null).CurrentConnection;
            if (connection == null)
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoConnection"));
                return;
            }

            using (ConnectionForm form = new ConnectionForm(ref connection, false))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the task pane of this key for the active document, made on the first request.
        /// </summary>
        /// <param name="key">The task pane to show.</param>
        /// <returns>The host's pane holding it.</returns>
        public Word.TaskPane ShowTaskPane(TaskPaneKey key)
        {
            Tuple<string, TaskPaneKey> paneKey = Tuple.Create(this.application.ActiveDocument.FullName, key);
            Word.TaskPane taskPane;
            if (!this.taskPanes.TryGetValue(paneKey, out taskPane))
            {
                UserControl control = null;
                string title = null;
                switch (key)
                {
                    case TaskPaneKey.Dashboard:
                        control = new DashboardTaskPane();
                        title = "Dashboard";
                        break;
                    case TaskPaneKey.AssociateWorkflow:
                    case TaskPaneKey.PublishDocument:
                        control = new AssociateWorkflowTaskPane { AssociationMode = key };
                        title = key == TaskPaneKey.PublishDocument ? "Publish Document" : "Associate Workflow";
                        break;
                    case TaskPaneKey.RerunWorkflow:
                        control = new RerunWorkflowTaskPane();
                        title = "Rerun Workflow";
                        break;
                    case TaskPaneKey.ViewAssociatedWorkflows:
                        control = new ViewAssociatedWorkflowsTaskPane();
                        title = "View Associated Workflows";
                        break;
                }

                taskPane = this.application.AddTaskPane(control, title);
                taskPane.DockPositionChanged += new EventHandler(this.TaskPane_DockPositionChanged);
                this.taskPanes.Add(paneKey, taskPane);
                this.TaskPane_DockPositionChanged(taskPane, EventArgs.Empty);
            }

            taskPane.Visible = true;
            return taskPane;
        }

        /// <summary>
        /// Hands the side a pane is now docked on to the pane's control.
        /// </summary>
        private void TaskPane_DockPositionChanged(object sender, EventArgs e)
        {
            Word.TaskPane taskPane = (Word.TaskPane)sender;
            TaskPaneDockPositions dockPosition = (TaskPaneDockPositions)Enum.Parse(typeof(TaskPaneDockPositions), taskPane.DockPosition.ToString());
            ((ITaskPaneControl)taskPane.Control).SetDockPosition(dockPosition);
        }
    }
}
