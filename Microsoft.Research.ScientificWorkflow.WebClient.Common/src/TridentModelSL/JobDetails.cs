/*
 * Copies the four fields of the service's JobDetails into the client's class of the same name; a
 * null argument throws NullReferenceException.
 */
using System;

namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    public class JobDetails
    {
        public JobDetails(TridentSilverlightService.JobDetails job)
        {
            Id = job.Id;
            Name = job.Name;
            MachineName = job.MachineName;
            Status = job.Status;
        }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string MachineName { get; set; }
        public string Status { get; set; }
    }
}
