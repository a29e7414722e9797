namespace Microsoft.Research.ScientificWorkflow.TridentSilverlightService {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class TridentServiceClient : System.ServiceModel.ClientBase<ITridentService>, ITridentService {
        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetUserRoleDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetUserRoleDelegate;

        private System.Threading.SendOrPostCallback onGetUserRoleCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginLoadUserDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndLoadUserDelegate;

        private System.Threading.SendOrPostCallback onLoadUserCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetWorkflowCategoriesDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetWorkflowCategoriesDelegate;

        private System.Threading.SendOrPostCallback onGetWorkflowCategoriesCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetAllUsersMyWorkflowsDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetAllUsersMyWorkflowsDelegate;

        private System.Threading.SendOrPostCallback onGetAllUsersMyWorkflowsCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetMyWorkflowsForUserDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetMyWorkflowsForUserDelegate;

        private System.Threading.SendOrPostCallback onGetMyWorkflowsForUserCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetAllSharedWorkflowsForCurrentUserDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetAllSharedWorkflowsForCurrentUserDelegate;

        private System.Threading.SendOrPostCallback onGetAllSharedWorkflowsForCurrentUserCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetWorkflowByIdDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetWorkflowByIdDelegate;

        private System.Threading.SendOrPostCallback onGetWorkflowByIdCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetWorkflowRequiredParamsDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetWorkflowRequiredParamsDelegate;

        private System.Threading.SendOrPostCallback onGetWorkflowRequiredParamsCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetAvailableNodesDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetAvailableNodesDelegate;

        private System.Threading.SendOrPostCallback onGetAvailableNodesCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetOutputsDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetOutputsDelegate;

        private System.Threading.SendOrPostCallback onGetOutputsCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginGetJobDetailsDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndGetJobDetailsDelegate;

        private System.Threading.SendOrPostCallback onGetJobDetailsCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginTerminateJobDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndTerminateJobDelegate;

        private System.Threading.SendOrPostCallback onTerminateJobCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginExecuteWorkflowDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndExecuteWorkflowDelegate;

        private System.Threading.SendOrPostCallback onExecuteWorkflowCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginCheckForActivityDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndCheckForActivityDelegate;

        private System.Threading.SendOrPostCallback onCheckForActivityCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public TridentServiceClient() {
        }

        public TridentServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public TridentServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public TridentServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public TridentServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public event System.EventHandler<GetUserRoleCompletedEventArgs> GetUserRoleCompleted;

        public event System.EventHandler<LoadUserCompletedEventArgs> LoadUserCompleted;

        public event System.EventHandler<GetWorkflowCategoriesCompletedEventArgs> GetWorkflowCategoriesCompleted;

        public event System.EventHandler<GetAllUsersMyWorkflowsCompletedEventArgs> GetAllUsersMyWorkflowsCompleted;

        public event System.EventHandler<GetMyWorkflowsForUserCompletedEventArgs> GetMyWorkflowsForUserCompleted;

        public event System.EventHandler<GetAllSharedWorkflowsForCurrentUserCompletedEventArgs> GetAllSharedWorkflowsForCurrentUserCompleted;

        public event System.EventHandler<GetWorkflowByIdCompletedEventArgs> GetWorkflowByIdCompleted;

        public event System.EventHandler<GetWorkflowRequiredParamsCompletedEventArgs> GetWorkflowRequiredParamsCompleted;

        public event System.EventHandler<GetAvailableNodesCompletedEventArgs> GetAvailableNodesCompleted;

        public event System.EventHandler<GetOutputsCompletedEventArgs> GetOutputsCompleted;

        public event System.EventHandler<GetJobDetailsCompletedEventArgs> GetJobDetailsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> TerminateJobCompleted;

        public event System.EventHandler<ExecuteWorkflowCompletedEventArgs> ExecuteWorkflowCompleted;

        public event System.EventHandler<CheckForActivityCompletedEventArgs> CheckForActivityCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetUserRole(UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserRole(user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UserRole ITridentService.EndGetUserRole(System.IAsyncResult result) {
            return base.Channel.EndGetUserRole(result);
        }
        
        private System.IAsyncResult OnBeginGetUserRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UserModel user = ((UserModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetUserRole(user, callback, asyncState);
        }
        
        private object[] OnEndGetUserRole(System.IAsyncResult result) {
            UserRole retVal = ((ITridentService)(this)).EndGetUserRole(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUserRoleCompleted(object state) {
            if ((this.GetUserRoleCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserRoleCompleted(this, new GetUserRoleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserRoleAsync(UserModel user) {
            this.GetUserRoleAsync(user, null);
        }
        
        public void GetUserRoleAsync(UserModel user, object userState) {
            if ((this.onBeginGetUserRoleDelegate == null)) {
                this.onBeginGetUserRoleDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetUserRole);
            }
            if ((this.onEndGetUserRoleDelegate == null)) {
                this.onEndGetUserRoleDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetUserRole);
            }
            if ((this.onGetUserRoleCompletedDelegate == null)) {
                this.onGetUserRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserRoleCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserRoleDelegate, new object[] {
                        user}, this.onEndGetUserRoleDelegate, this.onGetUserRoleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginLoadUser(string userName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadUser(userName, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UserModel ITridentService.EndLoadUser(System.IAsyncResult result) {
            return base.Channel.EndLoadUser(result);
        }
        
        private System.IAsyncResult OnBeginLoadUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            return ((ITridentService)(this)).BeginLoadUser(userName, callback, asyncState);
        }
        
        private object[] OnEndLoadUser(System.IAsyncResult result) {
            UserModel retVal = ((ITridentService)(this)).EndLoadUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadUserCompleted(object state) {
            if ((this.LoadUserCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadUserCompleted(this, new LoadUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadUserAsync(string userName) {
            this.LoadUserAsync(userName, null);
        }
        
        public void LoadUserAsync(string userName, object userState) {
            if ((this.onBeginLoadUserDelegate == null)) {
                this.onBeginLoadUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginLoadUser);
            }
            if ((this.onEndLoadUserDelegate == null)) {
                this.onEndLoadUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndLoadUser);
            }
            if ((this.onLoadUserCompletedDelegate == null)) {
                this.onLoadUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadUserCompleted);
            }
            base.InvokeAsync(this.onBeginLoadUserDelegate, new object[] {
                        userName}, this.onEndLoadUserDelegate, this.onLoadUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetWorkflowCategories(UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWorkflowCategories(user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<LeftPaneModel> ITridentService.EndGetWorkflowCategories(System.IAsyncResult result) {
            return base.Channel.EndGetWorkflowCategories(result);
        }
        
        private System.IAsyncResult OnBeginGetWorkflowCategories(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UserModel user = ((UserModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetWorkflowCategories(user, callback, asyncState);
        }
        
        private object[] OnEndGetWorkflowCategories(System.IAsyncResult result) {
            System.Collections.Generic.List<LeftPaneModel> retVal = ((ITridentService)(this)).EndGetWorkflowCategories(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWorkflowCategoriesCompleted(object state) {
            if ((this.GetWorkflowCategoriesCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWorkflowCategoriesCompleted(this, new GetWorkflowCategoriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWorkflowCategoriesAsync(UserModel user) {
            this.GetWorkflowCategoriesAsync(user, null);
        }
        
        public void GetWorkflowCategoriesAsync(UserModel user, object userState) {
            if ((this.onBeginGetWorkflowCategoriesDelegate == null)) {
                this.onBeginGetWorkflowCategoriesDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetWorkflowCategories);
            }
            if ((this.onEndGetWorkflowCategoriesDelegate == null)) {
                this.onEndGetWorkflowCategoriesDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetWorkflowCategories);
            }
            if ((this.onGetWorkflowCategoriesCompletedDelegate == null)) {
                this.onGetWorkflowCategoriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWorkflowCategoriesCompleted);
            }
            base.InvokeAsync(this.onBeginGetWorkflowCategoriesDelegate, new object[] {
                        user}, this.onEndGetWorkflowCategoriesDelegate, this.onGetWorkflowCategoriesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetAllUsersMyWorkflows(UserModel currentUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllUsersMyWorkflows(currentUser, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<LeftPaneModel> ITridentService.EndGetAllUsersMyWorkflows(System.IAsyncResult result) {
            return base.Channel.EndGetAllUsersMyWorkflows(result);
        }
        
        private System.IAsyncResult OnBeginGetAllUsersMyWorkflows(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UserModel currentUser = ((UserModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetAllUsersMyWorkflows(currentUser, callback, asyncState);
        }
        
        private object[] OnEndGetAllUsersMyWorkflows(System.IAsyncResult result) {
            System.Collections.Generic.List<LeftPaneModel> retVal = ((ITridentService)(this)).EndGetAllUsersMyWorkflows(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAllUsersMyWorkflowsCompleted(object state) {
            if ((this.GetAllUsersMyWorkflowsCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllUsersMyWorkflowsCompleted(this, new GetAllUsersMyWorkflowsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllUsersMyWorkflowsAsync(UserModel currentUser) {
            this.GetAllUsersMyWorkflowsAsync(currentUser, null);
        }
        
        public void GetAllUsersMyWorkflowsAsync(UserModel currentUser, object userState) {
            if ((this.onBeginGetAllUsersMyWorkflowsDelegate == null)) {
                this.onBeginGetAllUsersMyWorkflowsDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetAllUsersMyWorkflows);
            }
            if ((this.onEndGetAllUsersMyWorkflowsDelegate == null)) {
                this.onEndGetAllUsersMyWorkflowsDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetAllUsersMyWorkflows);
            }
            if ((this.onGetAllUsersMyWorkflowsCompletedDelegate == null)) {
                this.onGetAllUsersMyWorkflowsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllUsersMyWorkflowsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllUsersMyWorkflowsDelegate, new object[] {
                        currentUser}, this.onEndGetAllUsersMyWorkflowsDelegate, this.onGetAllUsersMyWorkflowsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetMyWorkflowsForUser(UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMyWorkflowsForUser(user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<LeftPaneModel> ITridentService.EndGetMyWorkflowsForUser(System.IAsyncResult result) {
            return base.Channel.EndGetMyWorkflowsForUser(result);
        }
        
        private System.IAsyncResult OnBeginGetMyWorkflowsForUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UserModel user = ((UserModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetMyWorkflowsForUser(user, callback, asyncState);
        }
        
        private object[] OnEndGetMyWorkflowsForUser(System.IAsyncResult result) {
            System.Collections.Generic.List<LeftPaneModel> retVal = ((ITridentService)(this)).EndGetMyWorkflowsForUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMyWorkflowsForUserCompleted(object state) {
            if ((this.GetMyWorkflowsForUserCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMyWorkflowsForUserCompleted(this, new GetMyWorkflowsForUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMyWorkflowsForUserAsync(UserModel user) {
            this.GetMyWorkflowsForUserAsync(user, null);
        }
        
        public void GetMyWorkflowsForUserAsync(UserModel user, object userState) {
            if ((this.onBeginGetMyWorkflowsForUserDelegate == null)) {
                this.onBeginGetMyWorkflowsForUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetMyWorkflowsForUser);
            }
            if ((this.onEndGetMyWorkflowsForUserDelegate == null)) {
                this.onEndGetMyWorkflowsForUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetMyWorkflowsForUser);
            }
            if ((this.onGetMyWorkflowsForUserCompletedDelegate == null)) {
                this.onGetMyWorkflowsForUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMyWorkflowsForUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetMyWorkflowsForUserDelegate, new object[] {
                        user}, this.onEndGetMyWorkflowsForUserDelegate, this.onGetMyWorkflowsForUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetAllSharedWorkflowsForCurrentUser(UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllSharedWorkflowsForCurrentUser(user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<LeftPaneModel> ITridentService.EndGetAllSharedWorkflowsForCurrentUser(System.IAsyncResult result) {
            return base.Channel.EndGetAllSharedWorkflowsForCurrentUser(result);
        }
        
        private System.IAsyncResult OnBeginGetAllSharedWorkflowsForCurrentUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UserModel user = ((UserModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetAllSharedWorkflowsForCurrentUser(user, callback, asyncState);
        }
        
        private object[] OnEndGetAllSharedWorkflowsForCurrentUser(System.IAsyncResult result) {
            System.Collections.Generic.List<LeftPaneModel> retVal = ((ITridentService)(this)).EndGetAllSharedWorkflowsForCurrentUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAllSharedWorkflowsForCurrentUserCompleted(object state) {
            if ((this.GetAllSharedWorkflowsForCurrentUserCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllSharedWorkflowsForCurrentUserCompleted(this, new GetAllSharedWorkflowsForCurrentUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllSharedWorkflowsForCurrentUserAsync(UserModel user) {
            this.GetAllSharedWorkflowsForCurrentUserAsync(user, null);
        }
        
        public void GetAllSharedWorkflowsForCurrentUserAsync(UserModel user, object userState) {
            if ((this.onBeginGetAllSharedWorkflowsForCurrentUserDelegate == null)) {
                this.onBeginGetAllSharedWorkflowsForCurrentUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetAllSharedWorkflowsForCurrentUser);
            }
            if ((this.onEndGetAllSharedWorkflowsForCurrentUserDelegate == null)) {
                this.onEndGetAllSharedWorkflowsForCurrentUserDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetAllSharedWorkflowsForCurrentUser);
            }
            if ((this.onGetAllSharedWorkflowsForCurrentUserCompletedDelegate == null)) {
                this.onGetAllSharedWorkflowsForCurrentUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllSharedWorkflowsForCurrentUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllSharedWorkflowsForCurrentUserDelegate, new object[] {
                        user}, this.onEndGetAllSharedWorkflowsForCurrentUserDelegate, this.onGetAllSharedWorkflowsForCurrentUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetWorkflowById(System.Guid workflowId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWorkflowById(workflowId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DetailedWorkflowModel ITridentService.EndGetWorkflowById(System.IAsyncResult result) {
            return base.Channel.EndGetWorkflowById(result);
        }
        
        private System.IAsyncResult OnBeginGetWorkflowById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid workflowId = ((System.Guid)(inValues[0]));
            return ((ITridentService)(this)).BeginGetWorkflowById(workflowId, callback, asyncState);
        }
        
        private object[] OnEndGetWorkflowById(System.IAsyncResult result) {
            DetailedWorkflowModel retVal = ((ITridentService)(this)).EndGetWorkflowById(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWorkflowByIdCompleted(object state) {
            if ((this.GetWorkflowByIdCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWorkflowByIdCompleted(this, new GetWorkflowByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWorkflowByIdAsync(System.Guid workflowId) {
            this.GetWorkflowByIdAsync(workflowId, null);
        }
        
        public void GetWorkflowByIdAsync(System.Guid workflowId, object userState) {
            if ((this.onBeginGetWorkflowByIdDelegate == null)) {
                this.onBeginGetWorkflowByIdDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetWorkflowById);
            }
            if ((this.onEndGetWorkflowByIdDelegate == null)) {
                this.onEndGetWorkflowByIdDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetWorkflowById);
            }
            if ((this.onGetWorkflowByIdCompletedDelegate == null)) {
                this.onGetWorkflowByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWorkflowByIdCompleted);
            }
            base.InvokeAsync(this.onBeginGetWorkflowByIdDelegate, new object[] {
                        workflowId}, this.onEndGetWorkflowByIdDelegate, this.onGetWorkflowByIdCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetWorkflowRequiredParams(WorkflowModel workflow, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWorkflowRequiredParams(workflow, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<ParameterDescriptionModel> ITridentService.EndGetWorkflowRequiredParams(System.IAsyncResult result) {
            return base.Channel.EndGetWorkflowRequiredParams(result);
        }
        
        private System.IAsyncResult OnBeginGetWorkflowRequiredParams(object[] inValues, System.AsyncCallback callback, object asyncState) {
            WorkflowModel workflow = ((WorkflowModel)(inValues[0]));
            return ((ITridentService)(this)).BeginGetWorkflowRequiredParams(workflow, callback, asyncState);
        }
        
        private object[] OnEndGetWorkflowRequiredParams(System.IAsyncResult result) {
            System.Collections.Generic.List<ParameterDescriptionModel> retVal = ((ITridentService)(this)).EndGetWorkflowRequiredParams(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWorkflowRequiredParamsCompleted(object state) {
            if ((this.GetWorkflowRequiredParamsCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWorkflowRequiredParamsCompleted(this, new GetWorkflowRequiredParamsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWorkflowRequiredParamsAsync(WorkflowModel workflow) {
            this.GetWorkflowRequiredParamsAsync(workflow, null);
        }
        
        public void GetWorkflowRequiredParamsAsync(WorkflowModel workflow, object userState) {
            if ((this.onBeginGetWorkflowRequiredParamsDelegate == null)) {
                this.onBeginGetWorkflowRequiredParamsDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetWorkflowRequiredParams);
            }
            if ((this.onEndGetWorkflowRequiredParamsDelegate == null)) {
                this.onEndGetWorkflowRequiredParamsDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetWorkflowRequiredParams);
            }
            if ((this.onGetWorkflowRequiredParamsCompletedDelegate == null)) {
                this.onGetWorkflowRequiredParamsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWorkflowRequiredParamsCompleted);
            }
            base.InvokeAsync(this.onBeginGetWorkflowRequiredParamsDelegate, new object[] {
                        workflow}, this.onEndGetWorkflowRequiredParamsDelegate, this.onGetWorkflowRequiredParamsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetAvailableNodes(bool isInteractive, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAvailableNodes(isInteractive, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<NodeModel> ITridentService.EndGetAvailableNodes(System.IAsyncResult result) {
            return base.Channel.EndGetAvailableNodes(result);
        }
        
        private System.IAsyncResult OnBeginGetAvailableNodes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool isInteractive = ((bool)(inValues[0]));
            return ((ITridentService)(this)).BeginGetAvailableNodes(isInteractive, callback, asyncState);
        }
        
        private object[] OnEndGetAvailableNodes(System.IAsyncResult result) {
            System.Collections.Generic.List<NodeModel> retVal = ((ITridentService)(this)).EndGetAvailableNodes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAvailableNodesCompleted(object state) {
            if ((this.GetAvailableNodesCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAvailableNodesCompleted(this, new GetAvailableNodesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAvailableNodesAsync(bool isInteractive) {
            this.GetAvailableNodesAsync(isInteractive, null);
        }
        
        public void GetAvailableNodesAsync(bool isInteractive, object userState) {
            if ((this.onBeginGetAvailableNodesDelegate == null)) {
                this.onBeginGetAvailableNodesDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetAvailableNodes);
            }
            if ((this.onEndGetAvailableNodesDelegate == null)) {
                this.onEndGetAvailableNodesDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetAvailableNodes);
            }
            if ((this.onGetAvailableNodesCompletedDelegate == null)) {
                this.onGetAvailableNodesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAvailableNodesCompleted);
            }
            base.InvokeAsync(this.onBeginGetAvailableNodesDelegate, new object[] {
                        isInteractive}, this.onEndGetAvailableNodesDelegate, this.onGetAvailableNodesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetOutputs(System.Guid jobID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetOutputs(jobID, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.List<DataProductModel> ITridentService.EndGetOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetOutputs(result);
        }
        
        private System.IAsyncResult OnBeginGetOutputs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid jobID = ((System.Guid)(inValues[0]));
            return ((ITridentService)(this)).BeginGetOutputs(jobID, callback, asyncState);
        }
        
        private object[] OnEndGetOutputs(System.IAsyncResult result) {
            System.Collections.Generic.List<DataProductModel> retVal = ((ITridentService)(this)).EndGetOutputs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetOutputsCompleted(object state) {
            if ((this.GetOutputsCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetOutputsCompleted(this, new GetOutputsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetOutputsAsync(System.Guid jobID) {
            this.GetOutputsAsync(jobID, null);
        }
        
        public void GetOutputsAsync(System.Guid jobID, object userState) {
            if ((this.onBeginGetOutputsDelegate == null)) {
                this.onBeginGetOutputsDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetOutputs);
            }
            if ((this.onEndGetOutputsDelegate == null)) {
                this.onEndGetOutputsDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetOutputs);
            }
            if ((this.onGetOutputsCompletedDelegate == null)) {
                this.onGetOutputsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetOutputsCompleted);
            }
            base.InvokeAsync(this.onBeginGetOutputsDelegate, new object[] {
                        jobID}, this.onEndGetOutputsDelegate, this.onGetOutputsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginGetJobDetails(System.Guid jobID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetJobDetails(jobID, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JobDetails ITridentService.EndGetJobDetails(System.IAsyncResult result) {
            return base.Channel.EndGetJobDetails(result);
        }
        
        private System.IAsyncResult OnBeginGetJobDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid jobID = ((System.Guid)(inValues[0]));
            return ((ITridentService)(this)).BeginGetJobDetails(jobID, callback, asyncState);
        }
        
        private object[] OnEndGetJobDetails(System.IAsyncResult result) {
            JobDetails retVal = ((ITridentService)(this)).EndGetJobDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetJobDetailsCompleted(object state) {
            if ((this.GetJobDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetJobDetailsCompleted(this, new GetJobDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetJobDetailsAsync(System.Guid jobID) {
            this.GetJobDetailsAsync(jobID, null);
        }
        
        public void GetJobDetailsAsync(System.Guid jobID, object userState) {
            if ((this.onBeginGetJobDetailsDelegate == null)) {
                this.onBeginGetJobDetailsDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginGetJobDetails);
            }
            if ((this.onEndGetJobDetailsDelegate == null)) {
                this.onEndGetJobDetailsDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndGetJobDetails);
            }
            if ((this.onGetJobDetailsCompletedDelegate == null)) {
                this.onGetJobDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetJobDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetJobDetailsDelegate, new object[] {
                        jobID}, this.onEndGetJobDetailsDelegate, this.onGetJobDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginTerminateJob(System.Guid jobID, UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTerminateJob(jobID, user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ITridentService.EndTerminateJob(System.IAsyncResult result) {
            base.Channel.EndTerminateJob(result);
        }
        
        private System.IAsyncResult OnBeginTerminateJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid jobID = ((System.Guid)(inValues[0]));
            UserModel user = ((UserModel)(inValues[1]));
            return ((ITridentService)(this)).BeginTerminateJob(jobID, user, callback, asyncState);
        }
        
        private object[] OnEndTerminateJob(System.IAsyncResult result) {
            ((ITridentService)(this)).EndTerminateJob(result);
            return null;
        }
        
        private void OnTerminateJobCompleted(object state) {
            if ((this.TerminateJobCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.TerminateJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TerminateJobAsync(System.Guid jobID, UserModel user) {
            this.TerminateJobAsync(jobID, user, null);
        }
        
        public void TerminateJobAsync(System.Guid jobID, UserModel user, object userState) {
            if ((this.onBeginTerminateJobDelegate == null)) {
                this.onBeginTerminateJobDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginTerminateJob);
            }
            if ((this.onEndTerminateJobDelegate == null)) {
                this.onEndTerminateJobDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndTerminateJob);
            }
            if ((this.onTerminateJobCompletedDelegate == null)) {
                this.onTerminateJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTerminateJobCompleted);
            }
            base.InvokeAsync(this.onBeginTerminateJobDelegate, new object[] {
                        jobID,
                        user}, this.onEndTerminateJobDelegate, this.onTerminateJobCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginExecuteWorkflow(JobDescriptionModel jobDetails, UserModel scheduledUser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecuteWorkflow(jobDetails, scheduledUser, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JobDetails ITridentService.EndExecuteWorkflow(System.IAsyncResult result) {
            return base.Channel.EndExecuteWorkflow(result);
        }
        
        private System.IAsyncResult OnBeginExecuteWorkflow(object[] inValues, System.AsyncCallback callback, object asyncState) {
            JobDescriptionModel jobDetails = ((JobDescriptionModel)(inValues[0]));
            UserModel scheduledUser = ((UserModel)(inValues[1]));
            return ((ITridentService)(this)).BeginExecuteWorkflow(jobDetails, scheduledUser, callback, asyncState);
        }
        
        private object[] OnEndExecuteWorkflow(System.IAsyncResult result) {
            JobDetails retVal = ((ITridentService)(this)).EndExecuteWorkflow(result);
            return new object[] {
                    retVal};
        }
        
        private void OnExecuteWorkflowCompleted(object state) {
            if ((this.ExecuteWorkflowCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteWorkflowCompleted(this, new ExecuteWorkflowCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExecuteWorkflowAsync(JobDescriptionModel jobDetails, UserModel scheduledUser) {
            this.ExecuteWorkflowAsync(jobDetails, scheduledUser, null);
        }
        
        public void ExecuteWorkflowAsync(JobDescriptionModel jobDetails, UserModel scheduledUser, object userState) {
            if ((this.onBeginExecuteWorkflowDelegate == null)) {
                this.onBeginExecuteWorkflowDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginExecuteWorkflow);
            }
            if ((this.onEndExecuteWorkflowDelegate == null)) {
                this.onEndExecuteWorkflowDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndExecuteWorkflow);
            }
            if ((this.onExecuteWorkflowCompletedDelegate == null)) {
                this.onExecuteWorkflowCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteWorkflowCompleted);
            }
            base.InvokeAsync(this.onBeginExecuteWorkflowDelegate, new object[] {
                        jobDetails,
                        scheduledUser}, this.onEndExecuteWorkflowDelegate, this.onExecuteWorkflowCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ITridentService.BeginCheckForActivity(WorkflowModel workflow, UserModel user, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckForActivity(workflow, user, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool ITridentService.EndCheckForActivity(System.IAsyncResult result) {
            return base.Channel.EndCheckForActivity(result);
        }
        
        private System.IAsyncResult OnBeginCheckForActivity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            WorkflowModel workflow = ((WorkflowModel)(inValues[0]));
            UserModel user = ((UserModel)(inValues[1]));
            return ((ITridentService)(this)).BeginCheckForActivity(workflow, user, callback, asyncState);
        }
        
        private object[] OnEndCheckForActivity(System.IAsyncResult result) {
            bool retVal = ((ITridentService)(this)).EndCheckForActivity(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckForActivityCompleted(object state) {
            if ((this.CheckForActivityCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckForActivityCompleted(this, new CheckForActivityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckForActivityAsync(WorkflowModel workflow, UserModel user) {
            this.CheckForActivityAsync(workflow, user, null);
        }
        
        public void CheckForActivityAsync(WorkflowModel workflow, UserModel user, object userState) {
            if ((this.onBeginCheckForActivityDelegate == null)) {
                this.onBeginCheckForActivityDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginCheckForActivity);
            }
            if ((this.onEndCheckForActivityDelegate == null)) {
                this.onEndCheckForActivityDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndCheckForActivity);
            }
            if ((this.onCheckForActivityCompletedDelegate == null)) {
                this.onCheckForActivityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckForActivityCompleted);
            }
            base.InvokeAsync(this.onBeginCheckForActivityDelegate, new object[] {
                        workflow,
                        user}, this.onEndCheckForActivityDelegate, this.onCheckForActivityCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ITridentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ITridentService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ITridentService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override ITridentService CreateChannel() {
            return new TridentServiceClientChannel(this);
        }
        
        private class TridentServiceClientChannel : System.ServiceModel.ClientBase<ITridentService>.ChannelBase<ITridentService>, ITridentService {
            
            public TridentServiceClientChannel(System.ServiceModel.ClientBase<ITridentService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetUserRole(UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = user;
                System.IAsyncResult _result = base.BeginInvoke("GetUserRole", _args, callback, asyncState);
                return _result;
            }
            
            public UserRole EndGetUserRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                UserRole _result = ((UserRole)(base.EndInvoke("GetUserRole", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadUser(string userName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = userName;
                System.IAsyncResult _result = base.BeginInvoke("LoadUser", _args, callback, asyncState);
                return _result;
            }
            
            public UserModel EndLoadUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                UserModel _result = ((UserModel)(base.EndInvoke("LoadUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetWorkflowCategories(UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = user;
                System.IAsyncResult _result = base.BeginInvoke("GetWorkflowCategories", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<LeftPaneModel> EndGetWorkflowCategories(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<LeftPaneModel> _result = ((System.Collections.Generic.List<LeftPaneModel>)(base.EndInvoke("GetWorkflowCategories", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAllUsersMyWorkflows(UserModel currentUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = currentUser;
                System.IAsyncResult _result = base.BeginInvoke("GetAllUsersMyWorkflows", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<LeftPaneModel> EndGetAllUsersMyWorkflows(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<LeftPaneModel> _result = ((System.Collections.Generic.List<LeftPaneModel>)(base.EndInvoke("GetAllUsersMyWorkflows", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMyWorkflowsForUser(UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = user;
                System.IAsyncResult _result = base.BeginInvoke("GetMyWorkflowsForUser", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<LeftPaneModel> EndGetMyWorkflowsForUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<LeftPaneModel> _result = ((System.Collections.Generic.List<LeftPaneModel>)(base.EndInvoke("GetMyWorkflowsForUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAllSharedWorkflowsForCurrentUser(UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = user;
                System.IAsyncResult _result = base.BeginInvoke("GetAllSharedWorkflowsForCurrentUser", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<LeftPaneModel> EndGetAllSharedWorkflowsForCurrentUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<LeftPaneModel> _result = ((System.Collections.Generic.List<LeftPaneModel>)(base.EndInvoke("GetAllSharedWorkflowsForCurrentUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetWorkflowById(System.Guid workflowId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = workflowId;
                System.IAsyncResult _result = base.BeginInvoke("GetWorkflowById", _args, callback, asyncState);
                return _result;
            }
            
            public DetailedWorkflowModel EndGetWorkflowById(System.IAsyncResult result) {
                object[] _args = new object[0];
                DetailedWorkflowModel _result = ((DetailedWorkflowModel)(base.EndInvoke("GetWorkflowById", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetWorkflowRequiredParams(WorkflowModel workflow, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = workflow;
                System.IAsyncResult _result = base.BeginInvoke("GetWorkflowRequiredParams", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<ParameterDescriptionModel> EndGetWorkflowRequiredParams(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<ParameterDescriptionModel> _result = ((System.Collections.Generic.List<ParameterDescriptionModel>)(base.EndInvoke("GetWorkflowRequiredParams", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAvailableNodes(bool isInteractive, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = isInteractive;
                System.IAsyncResult _result = base.BeginInvoke("GetAvailableNodes", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<NodeModel> EndGetAvailableNodes(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<NodeModel> _result = ((System.Collections.Generic.List<NodeModel>)(base.EndInvoke("GetAvailableNodes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetOutputs(System.Guid jobID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = jobID;
                System.IAsyncResult _result = base.BeginInvoke("GetOutputs", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.List<DataProductModel> EndGetOutputs(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.List<DataProductModel> _result = ((System.Collections.Generic.List<DataProductModel>)(base.EndInvoke("GetOutputs", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetJobDetails(System.Guid jobID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = jobID;
                System.IAsyncResult _result = base.BeginInvoke("GetJobDetails", _args, callback, asyncState);
                return _result;
            }
            
            public JobDetails EndGetJobDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                JobDetails _result = ((JobDetails)(base.EndInvoke("GetJobDetails", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTerminateJob(System.Guid jobID, UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = jobID;
                _args[1] = user;
                System.IAsyncResult _result = base.BeginInvoke("TerminateJob", _args, callback, asyncState);
                return _result;
            }
            
            public void EndTerminateJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("TerminateJob", _args, result);
            }
            
            public System.IAsyncResult BeginExecuteWorkflow(JobDescriptionModel jobDetails, UserModel scheduledUser, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = jobDetails;
                _args[1] = scheduledUser;
                System.IAsyncResult _result = base.BeginInvoke("ExecuteWorkflow", _args, callback, asyncState);
                return _result;
            }
            
            public JobDetails EndExecuteWorkflow(System.IAsyncResult result) {
                object[] _args = new object[0];
                JobDetails _result = ((JobDetails)(base.EndInvoke("ExecuteWorkflow", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCheckForActivity(WorkflowModel workflow, UserModel user, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = workflow;
                _args[1] = user;
                System.IAsyncResult _result = base.BeginInvoke("CheckForActivity", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndCheckForActivity(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("CheckForActivity", _args, result)));
                return _result;
            }
        }
    }
}
