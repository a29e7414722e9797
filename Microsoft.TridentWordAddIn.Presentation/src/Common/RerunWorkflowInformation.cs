using System.Collections.Generic;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// What a rerun of a workflow is submitted with: the new job's name, the machine it runs on
    /// and the values of the workflow's inputs.
    /// </summary>
    public class RerunWorkflowInformation
    {
        public RerunWorkflowInformation(string jobName, string machineName, Workflow workflow, List<JobParameter> parameters)
        {
            this.JobName = jobName;
            this.MachineName = machineName;
            this.Workflow = workflow;
            this.Parameters = parameters;
        }

        public string JobName { get; private set; }

        public string MachineName { get; private set; }

        public Workflow Workflow { get; private set; }

        public List<JobParameter> Parameters { get; private set; }
    }
}
