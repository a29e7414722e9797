using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.TridentWordAddIn.Common;
using Stubs.Registry;

namespace Microsoft.TridentWordAddIn.Server
{
    /// <summary>
    /// The workflow registry reached through a connection (here the registry stand-in, loaded once
    /// a process from its file beside the program); each call first opens the connection.
    /// </summary>
    public class TridentServer : ITridentServer
    {
        public TridentConnection CurrentTridentConnection { get; set; }

        /// <summary>
        /// Returns whether the connection reaches the registry: a server of its type and name that
        /// holds its database (SQL) or container (cloud database) and lets its login in. When it
        /// does not, connectionFailedException tells why.
        /// </summary>
        public static bool TestConnection(TridentConnection connection, ref ConnectionFailedException connectionFailedException)
        {
            try
            {
                Open(connection);
                return true;
            }
            catch (ConnectionFailedException exception)
            {
                connectionFailedException = exception;
                return false;
            }
        }

        /// <summary>
        /// Returns the completed jobs of the registry, with their outputs.
        /// </summary>
        public List<WorkflowJob> GetCompletedJobs()
        {
            return Open(this.CurrentTridentConnection).Jobs.Where(job => job.Status == "Completed").Select(ToWorkflowJob).ToList();
        }

        /// <summary>
        /// Returns the workflow of this id with its activities and their parameters; null when the
        /// registry has none.
        /// </summary>
        public Common.Workflow GetWorkflowById(Guid workflowId)
        {
            Stubs.Registry.Workflow found = Open(this.CurrentTridentConnection).FindWorkflow(workflowId);
            if (found == null)
            {
                return null;
            }

            Common.Workflow workflow = new Common.Workflow { Id = found.Id, Name = found.Name };
            foreach (Activity activity in found.Activities)
            {
                workflow.Activities.Add(new WorkflowActivity { Name = activity.Name, Label = activity.Label });
                workflow.Parameters.AddRange(activity.Parameters.Select(parameter => new WorkflowParameter { Name = parameter.Name, BelongsToActivity = activity.Name, IsInput = parameter.IsInput, Type = parameter.Type, DefaultValue = parameter.DefaultValue }));
            }

            return workflow;
        }

        /// <summary>
        /// Returns the workflow's package, to be kept in a document: its definition as the registry
        /// holds it, in XML.
        /// </summary>
        public byte[] DownloadWorkflow(Guid workflowId)
        {
            Stubs.Registry.Workflow found = Open(this.CurrentTridentConnection).FindWorkflow(workflowId);
            if (found == null)
            {
                throw new ArgumentException(string.Format("The registry holds no workflow {0}.", workflowId));
            }

            using (MemoryStream stream = new MemoryStream())
            {
                new XmlSerializer(typeof(Stubs.Registry.Workflow)).Serialize(stream, found);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns the output of this id with its contents.
        /// </summary>
        public Common.JobOutput GetJobOutputById(Guid outputId)
        {
            Stubs.Registry.JobOutput found = Open(this.CurrentTridentConnection).Jobs.SelectMany(job => job.Outputs).FirstOrDefault(output => output.Id == outputId);
            if (found == null)
            {
                throw new ArgumentException(string.Format("The registry holds no job output {0}.", outputId));
            }

            return new Common.JobOutput { Id = found.Id, Contents = found.Contents };
        }

        /// <summary>
        /// Returns the names of the machines jobs run on.
        /// </summary>
        public List<string> GetMachineNames()
        {
            return Open(this.CurrentTridentConnection).Machines.Select(machine => machine.Name).ToList();
        }

        /// <summary>
        /// Returns whether the workflow was deleted on the server; false when it holds no such
        /// workflow.
        /// </summary>
        public bool IsWorkflowDeleted(Guid workflowId)
        {
            Stubs.Registry.Workflow found = Open(this.CurrentTridentConnection).FindWorkflow(workflowId);
            return found != null && found.Deleted;
        }

        /// <summary>
        /// Returns whether the workflow holds an activity that needs an interactive machine.
        /// </summary>
        public bool IsWorkflowIntractive(Guid workflowId)
        {
            Stubs.Registry.Workflow found = Open(this.CurrentTridentConnection).FindWorkflow(workflowId);
            return found != null && found.Interactive;
        }

        /// <summary>
        /// Returns whether the machine of this name is interactive.
        /// </summary>
        public bool IsMachineIntractive(string machineName)
        {
            return Open(this.CurrentTridentConnection).Machines.Exists(machine => machine.Name == machineName && machine.Interactive);
        }

        /// <summary>
        /// Starts a job of the workflow with the information's name, machine and input values,
        /// scheduled by the user of this program, and returns its id; Guid.Empty when the registry
        /// refuses it, the workflow having been deleted there. Throws NoRecordFoundException when
        /// the registry holds no such workflow and DatabaseException when it does not take the job.
        /// </summary>
        public Guid SubmitJob(RerunWorkflowInformation information)
        {
            WorkflowRegistry registry = Open(this.CurrentTridentConnection);
            Stubs.Registry.Workflow found = registry.FindWorkflow(information.Workflow.Id);
            if (found == null)
            {
                throw new NoRecordFoundException(string.Format("The registry holds no workflow {0}.", information.Workflow.Id));
            }

            if (found.Deleted)
            {
                return Guid.Empty;
            }

            try
            {
                Job job = registry.Submit(information.Workflow.Id, information.MachineName, information.JobName, information.Parameters
                    .Select(parameter => new Stubs.Registry.JobParameter { ActivityName = parameter.ActivityName, Name = parameter.Name, Value = parameter.Value }).ToList());
                job.ScheduledBy = Environment.UserName;
                return job.Id;
            }
            catch (ArgumentException exception)
            {
                throw new DatabaseException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Polls the job and returns its state: Running, Completed or Terminated; finished is true
        /// once it is no longer Running.
        /// </summary>
        public string JobState(Guid jobId, out bool finished)
        {
            string state = ExistingJob(Open(this.CurrentTridentConnection).Poll(jobId), jobId).Status;
            finished = state != "Running";
            return state;
        }

        /// <summary>
        /// Stops the running job; it makes no outputs.
        /// </summary>
        public void TerminateJob(Guid jobId)
        {
            Open(this.CurrentTridentConnection).Terminate(jobId);
        }

        /// <summary>
        /// Returns the job of this id with its input values and outputs.
        /// </summary>
        public WorkflowJob GetJobById(Guid jobId)
        {
            return ToWorkflowJob(ExistingJob(Open(this.CurrentTridentConnection).FindJob(jobId), jobId));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the job found; throws NoRecordFoundException when none was.
        /// </summary>
        private static Job ExistingJob(Job found, Guid jobId)
        {
            if (found == null)
            {
                throw new NoRecordFoundException(string.Format("The registry holds no job {0}.", jobId));
            }

            return found;
        }

        private static WorkflowJob ToWorkflowJob(Job job)
        {
            // A terminated job is one that failed to give its outputs.
            WorkflowJobStatus status = job.Status == "Terminated" ? WorkflowJobStatus.Failed : (WorkflowJobStatus)Enum.Parse(typeof(WorkflowJobStatus), job.Status);
            WorkflowJob workflowJob = new WorkflowJob { Id = job.Id, Name = job.Name, WorkflowId = job.WorkflowId, Status = status, ScheduledBy = job.ScheduledBy };
            workflowJob.Outputs.AddRange(job.Outputs.Select(output => new ShallowJobOutput { Id = output.Id, Name = output.Name, Extension = "." + output.Type, IsDataProduct = output.DataProduct }));
            workflowJob.Parameters.AddRange(job.Parameters.Select(parameter => new Common.JobParameter { ActivityName = parameter.ActivityName, Name = parameter.Name, Value = parameter.Value }));
            return workflowJob;
        }

        /// <summary>
        /// Opens the connection and returns the registry it reaches; throws
        /// ConnectionFailedException when it is refused.
        /// </summary>
        private static WorkflowRegistry Open(TridentConnection connection)
        {
            try
            {
                Connect(connection);
                return WorkflowRegistry.Shared;
            }
            catch (ArgumentException exception)
            {
                throw new ConnectionFailedException(string.Format("The connection '{0}' does not reach the workflow registry.", connection.Name), exception);
            }
        }

        /// <summary>
        /// Opens the connection on the registry; throws ArgumentException when it is refused.
        /// </summary>
        internal static DataServer Connect(TridentConnection connection)
        {
            WorkflowRegistry registry = WorkflowRegistry.Shared;
            string type = connection.ConnectionType.ToString();
            switch (connection.ConnectionType)
            {
                case ConnectionType.Sql:
                    TridentSqlConnectionParameters sql = connection.SqlParameters;
                    return registry.Connect(type, sql.ServerName, sql.DatabaseName, sql.IsTrusted, sql.UserName, sql.Password);
                case ConnectionType.Sitka:
                    TridentSitkaConnectionParameters sitka = connection.SitkaParameters;
                    return registry.Connect(type, sitka.AuthorityId, sitka.ContainerId, false, sitka.UserName, sitka.Password);
                case ConnectionType.AmazonWebService:
                    TridentWebServiceConnectionParameters amazon = connection.AmazonParameters;
                    return registry.Connect(type, amazon.Bucket, null, false, amazon.AccessKey, amazon.SecretKey);
                default:
                    WebServiceParameters webService = connection.WebServiceParameters;
                    return registry.Connect(type, webService.Url, null, webService.IsAnonymous, webService.UserName, webService.Password);
            }
        }
    }
}
