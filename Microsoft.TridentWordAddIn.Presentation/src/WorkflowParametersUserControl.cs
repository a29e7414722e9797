using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Shows the parameters of a workflow's activities, one row each, with the values a job gave
    /// the inputs.
    /// </summary>
    public class WorkflowParametersUserControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowParametersUserControl"/> class
        /// </summary>
        public WorkflowParametersUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the parameters of these activities with the job's values (an input the job gave
        /// no value shows its default value).
        /// </summary>
        /// <param name="activities">The activities, each with its parameters.</param>
        /// <param name="job">The job whose values are shown.</param>
        public void UpdateParameters(List<WorkflowActivity> activities, WorkflowJob job)
        {
            this.lvParameters.BeginUpdate();
            this.lvParameters.Items.Clear();
            foreach (WorkflowActivity activity in activities)
            {
                foreach (WorkflowParameter parameter in activity.Parameters)
                {
                    string value = ParameterHelper.GetValue(parameter, job.GetParameter(activity.Name, parameter.Name));
                    this.lvParameters.Items.Add(new ListViewItem(new[] { activity.Label ?? activity.Name, parameter.Name + (parameter.IsInput ? string.Empty : " (output)"), value }));
                }
            }

            this.lvParameters.EndUpdate();
        }

        /// <summary>
        /// Shows no parameters.
        /// </summary>
        public void ClearParameters()
        {
            this.lvParameters.Items.Clear();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lvParameters = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lvParameters
            // 
            this.lvParameters.Columns.Add("Activity", 90);
            this.lvParameters.Columns.Add("Parameter", 90);
            this.lvParameters.Columns.Add("Value", 120);
            this.lvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvParameters.FullRowSelect = true;
            this.lvParameters.Name = "lvParameters";
            this.lvParameters.TabIndex = 0;
            this.lvParameters.View = System.Windows.Forms.View.Details;
            // 
            // WorkflowParametersUserControl
            // 
            this.Controls.Add(this.lvParameters);
            this.Name = "WorkflowParametersUserControl";
            this.Size = new System.Drawing.Size(267, 180);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvParameters;

        #endregion
    }
}
