/*
 * Declares the service contract the client calls, with each operation split into a Begin/End pair
 * under the asynchronous pattern (AsyncPattern=true). A caller starts an operation with Begin,
 * passing the request, an AsyncCallback and a state object. It then passes the returned
 * IAsyncResult to the matching End to get the result, or the failure as an exception. Only the
 * Begin methods carry OperationContractAttribute; each one's End partner is matched to it by name.
 */
namespace Microsoft.Research.ScientificWorkflow.TridentSilverlightService {
    
    
    /// <summary>
    /// Marks the interface as a WCF service contract. Under the async pattern, each operation's
    /// name is its Begin method's name without the Begin prefix.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface ITridentService {
        
        /// <summary>
        /// Must be paired with exactly one EndGetUserRole call, given the IAsyncResult returned
        /// here; the contract operation is named GetUserRole.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetUserRole(UserModel user, System.AsyncCallback callback, object asyncState);
        
        UserRole EndGetUserRole(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginLoadUser(string userName, System.AsyncCallback callback, object asyncState);
        
        UserModel EndLoadUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWorkflowCategories(UserModel user, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<LeftPaneModel> EndGetWorkflowCategories(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAllUsersMyWorkflows(UserModel currentUser, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<LeftPaneModel> EndGetAllUsersMyWorkflows(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMyWorkflowsForUser(UserModel user, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<LeftPaneModel> EndGetMyWorkflowsForUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAllSharedWorkflowsForCurrentUser(UserModel user, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<LeftPaneModel> EndGetAllSharedWorkflowsForCurrentUser(System.IAsyncResult result);
        
        /// <summary>
        /// Takes the workflow's Guid alone, unlike GetWorkflowRequiredParams and CheckForActivity,
        /// which take a whole WorkflowModel.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWorkflowById(System.Guid workflowId, System.AsyncCallback callback, object asyncState);
        
        DetailedWorkflowModel EndGetWorkflowById(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWorkflowRequiredParams(WorkflowModel workflow, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<ParameterDescriptionModel> EndGetWorkflowRequiredParams(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAvailableNodes(bool isInteractive, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<NodeModel> EndGetAvailableNodes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetOutputs(System.Guid jobID, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<DataProductModel> EndGetOutputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetJobDetails(System.Guid jobID, System.AsyncCallback callback, object asyncState);
        
        JobDetails EndGetJobDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginTerminateJob(System.Guid jobID, UserModel user, System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns nothing, so a call that returns normally is the only sign of success; a failure
        /// reported by the service surfaces as the exception this method throws.
        /// </summary>
        void EndTerminateJob(System.IAsyncResult result);
        
        /// <summary>
        /// Sends the job description together with the user it is scheduled for. The reply
        /// describes the new job using the same JobDetails type that GetJobDetails returns.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginExecuteWorkflow(JobDescriptionModel jobDetails, UserModel scheduledUser, System.AsyncCallback callback, object asyncState);
        
        JobDetails EndExecuteWorkflow(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCheckForActivity(WorkflowModel workflow, UserModel user, System.AsyncCallback callback, object asyncState);
        
        bool EndCheckForActivity(System.IAsyncResult result);
    }
}
