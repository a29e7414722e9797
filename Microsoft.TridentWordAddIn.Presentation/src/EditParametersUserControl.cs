using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Shows the inputs of a workflow's activities, one row each, with the values a job gave them,
    /// for the user to change; checks the values against the inputs' types.
    /// </summary>
    public class EditParametersUserControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditParametersUserControl"/> class
        /// </summary>
        public EditParametersUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the values shown are the job's; when false, the inputs' default
        /// values are shown.
        /// </summary>
        public bool IsJobPresent { get; set; }

        /// <summary>
        /// Gets the values the user gave the inputs.
        /// </summary>
        public List<JobParameter> Parameters
        {
            get
            {
                List<JobParameter> parameters = new List<JobParameter>();
                foreach (DataGridViewRow row in this.dgvParameters.Rows)
                {
                    WorkflowParameter parameter = (WorkflowParameter)row.Tag;
                    parameters.Add(new JobParameter { ActivityName = parameter.BelongsToActivity, Name = parameter.Name, Value = (string)row.Cells[this.colValue.Index].Value });
                }

                return parameters;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the inputs of the workflow's activities with the job's values; null shows none.
        /// </summary>
        /// <param name="workflow">The workflow, or null.</param>
        /// <param name="job">The job whose values are shown, or null.</param>
        public void Refresh(Workflow workflow, WorkflowJob job)
        {
            this.dgvParameters.Rows.Clear();
            if (workflow == null)
            {
                return;
            }

            foreach (WorkflowActivity activity in workflow.Activities)
            {
                foreach (WorkflowParameter parameter in workflow.GetActivityParameters(activity.Name))
                {
                    if (parameter.IsInput)
                    {
                        JobParameter value = this.IsJobPresent && job != null ? job.GetParameter(activity.Name, parameter.Name) : null;
                        DataGridViewRow row = this.dgvParameters.Rows[this.dgvParameters.Rows.Add(activity.Label ?? activity.Name, parameter.Name, ParameterHelper.GetValue(parameter, value))];
                        row.Tag = parameter;
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether every input has a value of its type (a whole number for an int); the
        /// others are marked with an error.
        /// </summary>
        /// <param name="workflow">The workflow whose inputs are shown.</param>
        public bool ValidateParameters(Workflow workflow)
        {
            this.dgvParameters.EndEdit();
            bool isValid = true;
            foreach (DataGridViewRow row in this.dgvParameters.Rows)
            {
                WorkflowParameter parameter = (WorkflowParameter)row.Tag;
                DataGridViewCell cell = row.Cells[this.colValue.Index];
                string value = (string)cell.Value;
                int number;
                bool valid = !value.IsNullOrEmpty() && (parameter.Type != "int" || int.TryParse(value, out number));
                cell.ErrorText = valid ? string.Empty : "A value of type " + parameter.Type + " is needed.";
                isValid &= valid;
            }

            return isValid;
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dgvParameters = new System.Windows.Forms.DataGridView();
            this.colActivity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvParameters
            // 
            this.dgvParameters.AllowUserToAddRows = false;
            this.dgvParameters.AllowUserToDeleteRows = false;
            this.dgvParameters.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colActivity, this.colName, this.colValue });
            this.dgvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvParameters.Name = "dgvParameters";
            this.dgvParameters.RowHeadersVisible = false;
            this.dgvParameters.TabIndex = 0;
            // 
            // colActivity
            // 
            this.colActivity.HeaderText = "Activity";
            this.colActivity.Name = "colActivity";
            this.colActivity.ReadOnly = true;
            this.colActivity.Width = 90;
            // 
            // colName
            // 
            this.colName.HeaderText = "Parameter";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 80;
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.HeaderText = "Value";
            this.colValue.Name = "colValue";
            // 
            // EditParametersUserControl
            // 
            this.Controls.Add(this.dgvParameters);
            this.Name = "EditParametersUserControl";
            this.Size = new System.Drawing.Size(286, 360);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvParameters;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActivity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;

        #endregion
    }
}
