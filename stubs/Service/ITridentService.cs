// Stand-in for the server side of the workflow web service (TridentService.svc, which cannot be
// had here): the service contract of the client's ITridentService in its plain synchronous form. Its
// name, namespace, operation and parameter names are those of the client's contract, so the two meet on
// the wire.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.Research.ScientificWorkflow.TridentSilverlightService;

namespace Stubs.Service
{
    [ServiceContract(Name = "ITridentService")]
    public interface ITridentService
    {
        [OperationContract]
        UserRole GetUserRole(UserModel user);
        [OperationContract]
        UserModel LoadUser(string userName);
        [OperationContract]
        List<LeftPaneModel> GetWorkflowCategories(UserModel user);
        [OperationContract]
        List<LeftPaneModel> GetAllUsersMyWorkflows(UserModel currentUser);
        [OperationContract]
        List<LeftPaneModel> GetMyWorkflowsForUser(UserModel user);
        [OperationContract]
        List<LeftPaneModel> GetAllSharedWorkflowsForCurrentUser(UserModel user);
        [OperationContract]
        DetailedWorkflowModel GetWorkflowById(Guid workflowId);
        [OperationContract]
        List<ParameterDescriptionModel> GetWorkflowRequiredParams(WorkflowModel workflow);
        [OperationContract]
        List<NodeModel> GetAvailableNodes(bool isInteractive);
        [OperationContract]
        List<DataProductModel> GetOutputs(Guid jobID);
        [OperationContract]
        JobDetails GetJobDetails(Guid jobID);
        [OperationContract]
        void TerminateJob(Guid jobID, UserModel user);
        [OperationContract]
        JobDetails ExecuteWorkflow(JobDescriptionModel jobDetails, UserModel scheduledUser);
        [OperationContract]
        bool CheckForActivity(WorkflowModel workflow, UserModel user);
    }
}
