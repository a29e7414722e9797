// Stand-in for the workflow web service (TridentService.svc, which cannot be had here): answers
// the client's contract from the registry stand-in (stubs/Registry), hosted with ServiceHost and
// BasicHttpBinding at http://localhost:PORT/trident/TridentService.svc.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Microsoft.Research.ScientificWorkflow.TridentSilverlightService;
using Stubs.Registry;

namespace Stubs.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class TridentService : ITridentService
    {
        private readonly WorkflowRegistry registry;

        public TridentService(WorkflowRegistry registry)
        {
            this.registry = registry;
        }

        /// <summary>
        /// Opens the service over the registry at http://localhost:port/trident/TridentService.svc;
        /// it answers until the returned host is closed.
        /// </summary>
        public static ServiceHost Start(int port, WorkflowRegistry registry)
        {
            ServiceHost host = new ServiceHost(new TridentService(registry), new Uri("http://localhost:" + port + "/trident"));
            host.AddServiceEndpoint(typeof(ITridentService), new BasicHttpBinding(), "TridentService.svc");
            host.Open();
            return host;
        }

        public UserRole GetUserRole(UserModel user)
        {
            User found = registry.FindUser(user.Name);
            if (found == null)
                throw new ArgumentException("There is no user " + user.Name + ".");
            return (UserRole)Enum.Parse(typeof(UserRole), found.Role);
        }

        /// <summary>
        /// Null when there is no such user.
        /// </summary>
        public UserModel LoadUser(string userName)
        {
            User found = registry.FindUser(userName);
            return found == null ? null : new UserModel { Name = found.Name };
        }

        /// <summary>
        /// The categories holding workflows the user sees: their own and the shared ones.
        /// </summary>
        public List<LeftPaneModel> GetWorkflowCategories(UserModel user)
        {
            return Categories(workflow => workflow.Owner == user.Name || workflow.Shared);
        }

        /// <summary>
        /// Every other user's own workflows, one group a user.
        /// </summary>
        public List<LeftPaneModel> GetAllUsersMyWorkflows(UserModel currentUser)
        {
            return registry.Users.Where(user => user.Name != currentUser.Name)
                .Select(user => Pane(user.Name, registry.Workflows.Where(workflow => workflow.Owner == user.Name)))
                .Where(pane => pane.Workflows.Count > 0).ToList();
        }

        public List<LeftPaneModel> GetMyWorkflowsForUser(UserModel user)
        {
            return Categories(workflow => workflow.Owner == user.Name);
        }

        /// <summary>
        /// The workflows other users share, by category.
        /// </summary>
        public List<LeftPaneModel> GetAllSharedWorkflowsForCurrentUser(UserModel user)
        {
            return Categories(workflow => workflow.Shared && workflow.Owner != user.Name);
        }

        /// <summary>
        /// Null when there is no such workflow.
        /// </summary>
        public DetailedWorkflowModel GetWorkflowById(Guid workflowId)
        {
            Workflow found = registry.FindWorkflow(workflowId);
            return found == null ? null : new DetailedWorkflowModel { Id = found.Id, Name = found.Name, Owner = found.Owner, IsInteractive = found.Interactive };
        }

        /// <summary>
        /// The input parameters of the workflow's activities, each with its default value.
        /// </summary>
        public List<ParameterDescriptionModel> GetWorkflowRequiredParams(WorkflowModel workflow)
        {
            return ExistingWorkflow(workflow.Id).Activities.SelectMany(activity => activity.Parameters.Where(parameter => parameter.IsInput)
                .Select(parameter => new ParameterDescriptionModel { ActivityName = activity.Name, Name = parameter.Name, Type = parameter.Type, Value = parameter.DefaultValue }))
                .ToList();
        }

        /// <summary>
        /// The machines a workflow may run on: the interactive ones for an interactive workflow,
        /// all of them otherwise.
        /// </summary>
        public List<NodeModel> GetAvailableNodes(bool isInteractive)
        {
            return registry.Machines.Where(machine => machine.Interactive || !isInteractive)
                .Select(machine => new NodeModel { Name = machine.Name, IsInteractive = machine.Interactive }).ToList();
        }

        /// <summary>
        /// Null when there is no such job; empty until it has completed.
        /// </summary>
        public List<DataProductModel> GetOutputs(Guid jobID)
        {
            Job job = registry.FindJob(jobID);
            return job == null ? null : job.Outputs.Select(output => new DataProductModel { Name = output.Name, Type = output.Type, Contents = output.Contents }).ToList();
        }

        /// <summary>
        /// Polls the job: null when there is no such job.
        /// </summary>
        public JobDetails GetJobDetails(Guid jobID)
        {
            return Details(registry.Poll(jobID));
        }

        public void TerminateJob(Guid jobID, UserModel user)
        {
            registry.Terminate(jobID);
        }

        public JobDetails ExecuteWorkflow(JobDescriptionModel jobDetails, UserModel scheduledUser)
        {
            return Details(registry.Submit(jobDetails.WorkflowId, jobDetails.MachineName, jobDetails.Name, jobDetails.Parameters
                .Select(parameter => new JobParameter { ActivityName = parameter.ActivityName, Name = parameter.Name, Value = parameter.Value }).ToList()));
        }

        /// <summary>
        /// Whether the workflow holds an activity that needs an interactive machine.
        /// </summary>
        public bool CheckForActivity(WorkflowModel workflow, UserModel user)
        {
            return ExistingWorkflow(workflow.Id).Interactive;
        }

        private Workflow ExistingWorkflow(Guid id)
        {
            Workflow found = registry.FindWorkflow(id);
            if (found == null)
                throw new ArgumentException("There is no workflow " + id + ".");
            return found;
        }

        private List<LeftPaneModel> Categories(Func<Workflow, bool> shown)
        {
            return registry.Categories.Select(category => Pane(category.Name, category.Workflows.Where(shown)))
                .Where(pane => pane.Workflows.Count > 0).ToList();
        }

        private static LeftPaneModel Pane(string name, IEnumerable<Workflow> workflows)
        {
            return new LeftPaneModel { Name = name, Workflows = workflows.Where(workflow => !workflow.Deleted).Select(workflow => new WorkflowModel { Id = workflow.Id, Name = workflow.Name }).ToList() };
        }

        private static JobDetails Details(Job job)
        {
            return job == null ? null : new JobDetails { Id = job.Id, Name = job.Name, MachineName = job.MachineName, Status = job.Status };
        }
    }
}
