namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Reads the values of a workflow's parameters.
    /// </summary>
    public static class ParameterHelper
    {
        /// <summary>
        /// Returns the value a job gave to the parameter, or the parameter's default value when
        /// the job gave it none (jobParameter null).
        /// </summary>
        public static string GetValue(WorkflowParameter workflowParameter, JobParameter jobParameter)
        {
            return jobParameter == null ? workflowParameter.DefaultValue : jobParameter.Value;
        }
    }
}
