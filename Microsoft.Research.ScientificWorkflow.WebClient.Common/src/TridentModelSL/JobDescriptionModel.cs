using System;
using System.Collections.Generic;

namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    /// <summary>
    /// What a job to run needs: the workflow, the job's name, the machine it runs on and the
    /// values of the workflow's parameters (as the service's GetWorkflowRequiredParams lists them,
    /// each Value set).
    /// </summary>
    public class JobDescriptionModel
    {
        public JobDescriptionModel(Guid workflowId, string name, string machineName,
            List<TridentSilverlightService.ParameterDescriptionModel> parameters)
        {
            WorkflowId = workflowId;
            Name = name;
            MachineName = machineName;
            Parameters = parameters;
        }
        public Guid WorkflowId { get; set; }
        public string Name { get; set; }
        public string MachineName { get; set; }
        public List<TridentSilverlightService.ParameterDescriptionModel> Parameters { get; set; }
        public TridentSilverlightService.JobDescriptionModel ToNetwork()
        {
            return new TridentSilverlightService.JobDescriptionModel
            {
                WorkflowId = WorkflowId,
                Name = Name,
                MachineName = MachineName,
                Parameters = Parameters
            };
        }
    }
}
