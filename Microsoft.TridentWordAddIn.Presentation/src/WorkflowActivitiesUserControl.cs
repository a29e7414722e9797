/*
 * Shows a workflow as a label and a tree: Refresh puts the workflow's name in the label and
 * rebuilds the tree with one node per activity, each holding one child per parameter marked input
 * or output. Passing null clears the tree and shows the placeholder text.
 */
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Shows a workflow's activities, each with its input and output parameters.
    /// </summary>
    public class WorkflowActivitiesUserControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowActivitiesUserControl"/> class
        /// </summary>
        public WorkflowActivitiesUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the activities of this workflow; null shows none.
        /// </summary>
        /// <param name="workflow">The workflow, or null.</param>
        public void Refresh(Workflow workflow)
        {
            // Redrawing is held off while the nodes are rebuilt; this must stay paired with
            // EndUpdate below, which runs on both the null and non-null paths.
            this.tvActivities.BeginUpdate();
            this.tvActivities.Nodes.Clear();
            this.lblWorkflow.Text = workflow == null ? "No workflow selected" : workflow.Name;
            if (workflow != null)
            {
                foreach (WorkflowActivity activity in workflow.Activities)
                {
                    // An activity without a Label is shown by its Name.
                    TreeNode node = this.tvActivities.Nodes.Add(activity.Label ?? activity.Name);
                    // Parameters are looked up on the workflow by activity name, not taken from
                    // the activity itself.
                    foreach (WorkflowParameter parameter in workflow.GetActivityParameters(activity.Name))
                    {
                        node.Nodes.Add(parameter.Name + (parameter.IsInput ? " (input)" : " (output)"));
                    }
                }

                // Expanded so every parameter is visible without clicking.
                this.tvActivities.ExpandAll();
            }

            this.tvActivities.EndUpdate();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblWorkflow = new System.Windows.Forms.Label();
            this.tvActivities = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // lblWorkflow
            // 
            this.lblWorkflow.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWorkflow.Name = "lblWorkflow";
            this.lblWorkflow.Size = new System.Drawing.Size(273, 20);
            this.lblWorkflow.Text = "No workflow selected";
            // 
            // tvActivities
            // 
            this.tvActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvActivities.Name = "tvActivities";
            this.tvActivities.TabIndex = 0;
            // 
            // WorkflowActivitiesUserControl
            // 
            this.Controls.Add(this.tvActivities);
            this.Controls.Add(this.lblWorkflow);
            this.Name = "WorkflowActivitiesUserControl";
            this.Size = new System.Drawing.Size(273, 298);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblWorkflow;
        private System.Windows.Forms.TreeView tvActivities;

        #endregion
    }
}
