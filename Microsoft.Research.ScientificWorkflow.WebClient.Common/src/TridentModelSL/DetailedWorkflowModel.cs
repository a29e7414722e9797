/*
 * Copies the four fields of the service's DetailedWorkflowModel into the client's class of the
 * same name. The constructor reads its argument without a null check, so passing null throws.
 */
using System;

namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    public class DetailedWorkflowModel
    {
        public DetailedWorkflowModel(TridentSilverlightService.DetailedWorkflowModel workflow)
        {
            Id = workflow.Id;
            Name = workflow.Name;
            Owner = workflow.Owner;
            IsInteractive = workflow.IsInteractive;
        }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// True when the workflow must run on an interactive machine.
        /// </summary>
        public bool IsInteractive { get; set; }
    }
}
