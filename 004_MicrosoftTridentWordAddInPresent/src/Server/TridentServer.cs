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
            return Open(this.CurrentTridentConnection).Jobs.Where(job => job.Status == "Completed").Select(job =>
            {
                WorkflowJob workflowJob = new WorkflowJob { Id = job.Id, Name = job.Name, WorkflowId = job.WorkflowId };
                workflowJob.Outputs.AddRange(job.Outputs.Select(output => new ShallowJobOutput { Id = output.Id, Name = output.Name }));
                return workflowJob;
            }).ToList();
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
                workflow.Parameters.AddRange(activity.Parameters.Select(parameter => new WorkflowParameter { Name = parameter.Name, BelongsToActivity = activity.Name, IsInput = parameter.IsInput }));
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

        public void Dispose()
        {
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
