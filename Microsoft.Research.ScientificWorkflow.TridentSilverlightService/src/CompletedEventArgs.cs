/*
 * Event arguments handed to the completion handlers of the service's asynchronous calls.
 * ResultCompletedEventArgs<T> keeps the results array the call produced. When Result is read, the
 * AsyncCompletedEventArgs base first rethrows any failure or cancellation, and only then is the
 * first element cast to T. Each subclass only fixes T to one operation's result type and passes
 * its four arguments through unchanged.
 */
namespace Microsoft.Research.ScientificWorkflow.TridentSilverlightService {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    /// <summary>
    /// The arguments of an operation's completed event: Result is the operation's result, and
    /// reading it throws when the call failed or was cancelled.
    /// </summary>
    public class ResultCompletedEventArgs<T> : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Holds the call's outputs as received. Only element 0 is ever read, so after a successful
        /// call the array must hold at least one element, or Result throws.
        /// </summary>
        private object[] results;
        
        public ResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored without any check; nothing is validated until Result is read.
            this.results = results;
        }
        
        public T Result {
            get {
                // Throws InvalidOperationException when the call was cancelled, and a
                // TargetInvocationException wrapping Error when it failed, so the cast below runs
                // only for a successful call.
                base.RaiseExceptionIfNecessary();
                // A mismatched element type throws InvalidCastException, and for a value type such
                // as bool a null element throws NullReferenceException on unboxing.
                return ((T)(this.results[0]));
            }
        }
    }

    
    /// <summary>
    /// Binds T to the UserRole enum, so Result unboxes the role from results[0].
    /// </summary>
    public class GetUserRoleCompletedEventArgs : ResultCompletedEventArgs<UserRole> {
        
        public GetUserRoleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class LoadUserCompletedEventArgs : ResultCompletedEventArgs<UserModel> {
        
        public LoadUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetWorkflowCategoriesCompletedEventArgs : ResultCompletedEventArgs<List<LeftPaneModel>> {
        
        public GetWorkflowCategoriesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetAllUsersMyWorkflowsCompletedEventArgs : ResultCompletedEventArgs<List<LeftPaneModel>> {
        
        public GetAllUsersMyWorkflowsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetMyWorkflowsForUserCompletedEventArgs : ResultCompletedEventArgs<List<LeftPaneModel>> {
        
        public GetMyWorkflowsForUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetAllSharedWorkflowsForCurrentUserCompletedEventArgs : ResultCompletedEventArgs<List<LeftPaneModel>> {
        
        public GetAllSharedWorkflowsForCurrentUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetWorkflowByIdCompletedEventArgs : ResultCompletedEventArgs<DetailedWorkflowModel> {
        
        public GetWorkflowByIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetWorkflowRequiredParamsCompletedEventArgs : ResultCompletedEventArgs<List<ParameterDescriptionModel>> {
        
        public GetWorkflowRequiredParamsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetAvailableNodesCompletedEventArgs : ResultCompletedEventArgs<List<NodeModel>> {
        
        public GetAvailableNodesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetOutputsCompletedEventArgs : ResultCompletedEventArgs<List<DataProductModel>> {
        
        public GetOutputsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    public class GetJobDetailsCompletedEventArgs : ResultCompletedEventArgs<JobDetails> {
        
        public GetJobDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// ExecuteWorkflow shares JobDetails as T with GetJobDetails, yet the two argument types stay
    /// distinct, so handlers for the two calls are told apart by type.
    /// </summary>
    public class ExecuteWorkflowCompletedEventArgs : ResultCompletedEventArgs<JobDetails> {
        
        public ExecuteWorkflowCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// T is bool here, so Result can never return null; it either unboxes a value or throws.
    /// </summary>
    public class CheckForActivityCompletedEventArgs : ResultCompletedEventArgs<bool> {
        
        public CheckForActivityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
}
