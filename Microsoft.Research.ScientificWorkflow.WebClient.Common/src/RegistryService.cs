/*
 * Wraps a generated WCF client for the Trident service behind a static facade that turns its wire
 * results into model objects. Initialize builds the client for "/TridentService.svc" under a base
 * address and attaches one private handler to each completion event of the proxy. Callers start an
 * operation through an Async invoker, which converts model arguments with ToNetwork and forwards
 * them to the proxy. When the proxy reports completion, the matching handler wraps the result in
 * model types and raises this class's own static event with a null sender. Initialize must run
 * before any invoker, because the invokers go through a static client field that stays null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using Microsoft.Research.ScientificWorkflow.WebClient.Common;
using Microsoft.Research.ScientificWorkflow;
using Microsoft.Research.ScientificWorkflow.TridentModelSL;

namespace Microsoft.Research.ScientificWorkflow.WebClient.Common
{
    /// <summary>
    /// All state is one shared client, and the events are static, so every subscriber to an event
    /// sees the completion of every call of that operation, whoever started it.
    /// </summary>
    public static class RegistryService
    {
        #region event declarations
        /// <summary>
        /// Each public event is raised only by its private handler below, always with a null
        /// sender, so subscribers must read everything they need from the event arguments.
        /// </summary>
        public static event EventHandler<GetWorkflowCategoriesCompletedEventArgs> GetWorkflowCategoriesCompleted;
        public static event EventHandler<LoadUserCompletedEventArgs> LoadUserCompleted;
        public static event EventHandler<GetMyWorkflowsForUserCompletedEventArgs> GetMyWorkflowsForUserCompleted;
        public static event EventHandler<GetWorkflowByIdCompletedEventArgs> GetWorkflowByIdCompleted;
        public static event EventHandler<GetAllUsersMyWorkflowsCompletedEventArgs> GetAllUsersMyWorkflowsCompleted;
        public static event EventHandler<GetAllSharedWorkflowsForCurrentUserCompletedEventArgs> GetAllSharedWorkflowsForCurrentUserCompleted;
        /// <summary>
        /// Fed by the proxy's ExecuteWorkflowCompleted event: the name of this event differs from
        /// the name of the proxy operation behind it.
        /// </summary>
        public static event EventHandler<ExecuteWFOnMachineCompletedEventArgs> ExecuteWFOnMachineCompleted;
        /// <summary>
        /// Uses the base argument type because the terminate operation returns no result; only
        /// Error and UserState can be set.
        /// </summary>
        public static event EventHandler<CompletedEventArgs> TerminateJobCompleted;
        public static event EventHandler<GetOutputsCompletedEventArgs> GetOutputsCompleted;
        public static event EventHandler<GetJobDetailsCompletedEventArgs> GetJobDetailsCompleted;
        #endregion

        #region Initialization
        /// <summary>
        /// Null until Initialize runs; each later Initialize call replaces it with a new client.
        /// </summary>
        static TridentSilverlightService.TridentServiceClient service;
        public static TridentSilverlightService.TridentServiceClient WebServiceProxy
        {
            get { return service; }
        }
        /// <summary>
        /// Builds the endpoint from the base address, creates a new client and subscribes the
        /// handlers, all in that order; the invokers depend on the field set here.
        /// </summary>
        public static void Initialize(Uri servicePoint)
        {
            //create the uri by appending the web service name to the servicePoint
            UriBuilder uriBuilder = new UriBuilder(servicePoint);
            uriBuilder.Path += "/TridentService.svc";
            EndpointAddress address = new EndpointAddress(uriBuilder.Uri);
            // A BasicHttpBinding created with its default settings, with nothing changed before
            // the client is built.
            BasicHttpBinding binding = new BasicHttpBinding();
            service = new TridentSilverlightService.TridentServiceClient(binding, address);
            //add all event handlers
            WebServiceProxy.GetWorkflowCategoriesCompleted +=
            new EventHandler<TridentSilverlightService.GetWorkflowCategoriesCompletedEventArgs>(OnGetWorkflowCategoriesCompleted);
            WebServiceProxy.LoadUserCompleted += new EventHandler<TridentSilverlightService.LoadUserCompletedEventArgs>(
            OnLoadUserCompleted);
            WebServiceProxy.GetMyWorkflowsForUserCompleted += new EventHandler<TridentSilverlightService.GetMyWorkflowsForUserCompletedEventArgs>(
            OnGetMyWorkflowsForUserCompleted);
            WebServiceProxy.GetWorkflowByIdCompleted += new EventHandler<TridentSilverlightService.GetWorkflowByIdCompletedEventArgs>(
            OnGetWorkflowByIdCompleted);
            WebServiceProxy.GetAllUsersMyWorkflowsCompleted += new EventHandler<TridentSilverlightService.GetAllUsersMyWorkflowsCompletedEventArgs>(
            OnGetAllUsersMyWorkflowsCompleted);
            WebServiceProxy.GetAllSharedWorkflowsForCurrentUserCompleted +=
            new EventHandler<TridentSilverlightService.GetAllSharedWorkflowsForCurrentUserCompletedEventArgs>(
            OnGetAllSharedWorkflowsForCurrentUserCompleted);
            WebServiceProxy.ExecuteWorkflowCompleted += new EventHandler<TridentSilverlightService.ExecuteWorkflowCompletedEventArgs>(
            OnExecuteWorkflowCompleted);
            WebServiceProxy.TerminateJobCompleted += new EventHandler<AsyncCompletedEventArgs>(OnTerminateJobCompleted);
            WebServiceProxy.GetOutputsCompleted += new EventHandler<TridentSilverlightService.GetOutputsCompletedEventArgs>(
            OnGetOutputsCompleted);
            WebServiceProxy.GetJobDetailsCompleted += new EventHandler<TridentSilverlightService.GetJobDetailsCompletedEventArgs>(
            OnGetJobDetailsCompleted);
        }
        #endregion

        #region Operation invokers
        /// <summary>
        /// Every invoker returns at once, and the result arrives later through the matching static
        /// event. Each one dereferences WebServiceProxy and throws NullReferenceException if
        /// Initialize has not been called.
        /// </summary>
        public static void LoadUserAsync(string userName)
        {
            WebServiceProxy.LoadUserAsync(userName);
        }
        /// <summary>
        /// ToNetwork converts the user model to the service's wire type before it is sent.
        /// </summary>
        public static void GetWorkflowCategoriesAsync(UserModel user)
        {
            WebServiceProxy.GetWorkflowCategoriesAsync(user.ToNetwork());
        }
        public static void GetMyWorkflowsForUserAsync(UserModel user)
        {
            WebServiceProxy.GetMyWorkflowsForUserAsync(user.ToNetwork());
        }
        public static void GetAllUsersMyWorkflowsAsync(UserModel currentUser)
        {
            WebServiceProxy.GetAllUsersMyWorkflowsAsync(currentUser.ToNetwork());
        }
        public static void GetAllSharedWorkflowsForCurrentUserAsync(UserModel currentUser)
        {
            WebServiceProxy.GetAllSharedWorkflowsForCurrentUserAsync(currentUser.ToNetwork());
        }
        /// <summary>
        /// Maps to the proxy's ExecuteWorkflowAsync; both the job description and the scheduling
        /// user are converted before the call.
        /// </summary>
        public static void ExecuteWFOnMachineAsync(JobDescriptionModel jobDetails, UserModel scheduledUser)
        {
            WebServiceProxy.ExecuteWorkflowAsync(jobDetails.ToNetwork(), scheduledUser.ToNetwork());
        }
        /// <summary>
        /// Sends the job id together with the converted user. Completion is reported through
        /// TerminateJobCompleted.
        /// </summary>
        public static void TerminateJobAsync(Guid jobId, UserModel user)
        {
            WebServiceProxy.TerminateJobAsync(jobId, user.ToNetwork());
        }
        /// <summary>
        /// This invoker and the two below it send only an id, with no user.
        /// </summary>
        public static void GetOutputsAsync(Guid jobId)
        {
            WebServiceProxy.GetOutputsAsync(jobId);
        }
        public static void GetWorkflowByIdAsync(Guid wfId)
        {
            WebServiceProxy.GetWorkflowByIdAsync(wfId);
        }
        public static void GetJobDetailsAsync(Guid jobId)
        {
            WebServiceProxy.GetJobDetailsAsync(jobId);
        }
        #endregion

        #region handlers
        /// <summary>
        /// Every handler follows the same three cases. If there is no error and a result, the
        /// result becomes models. If there is an error, it is copied. If there is no error but the
        /// result is null, neither is set and subscribers get Categories and Error both null. The
        /// event is raised in all three cases.
        /// </summary>
        private static void OnGetWorkflowCategoriesCompleted(object sender, TridentSilverlightService.GetWorkflowCategoriesCompletedEventArgs e)
        {
            GetWorkflowCategoriesCompletedEventArgs args = new GetWorkflowCategoriesCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                List<CategoryModel> categories = new List<CategoryModel>();
                // Each returned item is wrapped in a CategoryModel in the order the service
                // returned them, so three items give a list of three.
                e.Result.ForEach(child => categories.Add(new CategoryModel(child)));
                args.Categories = categories;
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            // The arguments are built even when nobody has subscribed; raising is skipped only
            // when the event has no handlers.
            if (GetWorkflowCategoriesCompleted != null)
                GetWorkflowCategoriesCompleted(null, args);
        }
        private static void OnLoadUserCompleted(object sender, TridentSilverlightService.LoadUserCompletedEventArgs e)
        {
            LoadUserCompletedEventArgs args = new LoadUserCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                // Wraps the returned wire user in a UserModel; with no error and a null result,
                // User stays null.
                args.User = new UserModel(e.Result);
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (LoadUserCompleted != null)
                LoadUserCompleted(null, args);
        }
        private static void OnGetMyWorkflowsForUserCompleted(object sender, TridentSilverlightService.GetMyWorkflowsForUserCompletedEventArgs e)
        {
            GetMyWorkflowsForUserCompletedEventArgs args = new GetMyWorkflowsForUserCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                List<CategoryModel> categories = new List<CategoryModel>();
                // Same conversion as for categories: one CategoryModel per returned item, in the
                // same order.
                e.Result.ForEach(child => categories.Add(new CategoryModel(child)));
                args.Categories = categories;
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetMyWorkflowsForUserCompleted != null)
                GetMyWorkflowsForUserCompleted(null, args);
        }
        private static void OnGetAllUsersMyWorkflowsCompleted(object sender, TridentSilverlightService.GetAllUsersMyWorkflowsCompletedEventArgs e)
        {
            // Copies the proxy's UserState through, as most handlers do.
            GetAllUsersMyWorkflowsCompletedEventArgs args = new GetAllUsersMyWorkflowsCompletedEventArgs(
            e.UserState);
            if (e.Error == null && e.Result != null)
            {
                List<CategoryModel> categories = new List<CategoryModel>();
                // One CategoryModel per item of the result, appended in order.
                e.Result.ForEach(child => categories.Add(new CategoryModel(child)));
                args.Categories = categories;
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetAllUsersMyWorkflowsCompleted != null)
                GetAllUsersMyWorkflowsCompleted(null, args);
        }
        private static void OnGetWorkflowByIdCompleted(object sender, TridentSilverlightService.GetWorkflowByIdCompletedEventArgs e)
        {
            // Unlike the other handlers, this one uses the parameterless constructor, so UserState
            // is always null here whatever e.UserState holds.
            GetWorkflowByIdCompletedEventArgs args = new GetWorkflowByIdCompletedEventArgs();
            if (e.Error == null && e.Result != null)
            {
                // Stores the wrapped workflow in the lowercase wfModel property, which subscribers
                // read.
                args.wfModel = new DetailedWorkflowModel(e.Result);
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetWorkflowByIdCompleted != null)
                GetWorkflowByIdCompleted(null, args);
        }
        private static void OnGetAllSharedWorkflowsForCurrentUserCompleted(
        object sender, TridentSilverlightService.GetAllSharedWorkflowsForCurrentUserCompletedEventArgs e)
        {
            GetAllSharedWorkflowsForCurrentUserCompletedEventArgs args =
                new GetAllSharedWorkflowsForCurrentUserCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                List<CategoryModel> categories = new List<CategoryModel>();
                // One CategoryModel per shared item, in the order the service returned them.
                e.Result.ForEach(child => categories.Add(new CategoryModel(child)));
                args.Categories = categories;
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetAllSharedWorkflowsForCurrentUserCompleted != null)
                GetAllSharedWorkflowsForCurrentUserCompleted(null, args);
        }
        private static void OnExecuteWorkflowCompleted(object sender, TridentSilverlightService.ExecuteWorkflowCompletedEventArgs e)
        {
            // Built for the proxy's ExecuteWorkflow completion but raised as
            // ExecuteWFOnMachineCompleted.
            ExecuteWFOnMachineCompletedEventArgs args = new ExecuteWFOnMachineCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                // The returned job is wrapped in JobDetails; with no error and a null result, Job
                // stays null.
                args.Job = new JobDetails(e.Result);
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (ExecuteWFOnMachineCompleted != null)
                ExecuteWFOnMachineCompleted(null, args);
        }
        /// <summary>
        /// AsyncCompletedEventArgs carries no result, so success here simply means Error is null.
        /// </summary>
        private static void OnTerminateJobCompleted(object sender, AsyncCompletedEventArgs e)
        {
            CompletedEventArgs args = new CompletedEventArgs(e.UserState);
            if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (TerminateJobCompleted != null)
                TerminateJobCompleted(null, args);
        }
        private static void OnGetOutputsCompleted(object sender, TridentSilverlightService.GetOutputsCompletedEventArgs e)
        {
            // The constructor creates Outputs, so subscribers always get a list: it is empty on
            // error or on a null result, unlike the Categories lists, which stay null.
            GetOutputsCompletedEventArgs args = new GetOutputsCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                // Appends one WorkflowOutputModel per returned output to the list made in the
                // constructor.
                e.Result.ForEach(output => args.Outputs.Add(new WorkflowOutputModel(output)));
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetOutputsCompleted != null)
                GetOutputsCompleted(null, args);
        }
        private static void OnGetJobDetailsCompleted(object sender, TridentSilverlightService.GetJobDetailsCompletedEventArgs e)
        {
            GetJobDetailsCompletedEventArgs args = new GetJobDetailsCompletedEventArgs(e.UserState);
            if (e.Error == null && e.Result != null)
            {
                // Same wrapping as execution: the returned job becomes a JobDetails, and Job stays
                // null on error or on a null result.
                args.Job = new JobDetails(e.Result);
            }
            else if (e.Error != null)
            {
                args.Error = e.Error;
            }
            if (GetJobDetailsCompleted != null)
                GetJobDetailsCompleted(null, args);
        }
        #endregion
    }
}

namespace Microsoft.Research.ScientificWorkflow
{
    #region EventArgs classes
    /// <summary>
    /// Shared base of every result argument here. A null Error means the call succeeded, and
    /// UserState is carried through unchanged from the proxy.
    /// </summary>
    public class CompletedEventArgs : EventArgs
    {
        public CompletedEventArgs(object userState)
        {
            UserState = userState;
        }
        public Exception Error { get; set; }
        public object UserState { get; set; }
    }
    public class ExecuteWFOnMachineCompletedEventArgs : CompletedEventArgs
    {
        /// <summary>
        /// The parameterless constructors in these classes pass null, leaving UserState null.
        /// </summary>
        public ExecuteWFOnMachineCompletedEventArgs(object userState) : base(userState) { }
        public ExecuteWFOnMachineCompletedEventArgs() : base(null) { }
        public JobDetails Job { get; set; }
    }
    public class GetJobDetailsCompletedEventArgs : CompletedEventArgs
    {
        public GetJobDetailsCompletedEventArgs(object userState) : base(userState) { }
        public GetJobDetailsCompletedEventArgs() : base(null) { }
        public JobDetails Job { get; set; }
    }
    public class GetOutputsCompletedEventArgs : CompletedEventArgs
    {
        /// <summary>
        /// Both constructors set up the empty list so that handlers can append to it straight away.
        /// </summary>
        public GetOutputsCompletedEventArgs(object userState) : base(userState) {
            Outputs = new List<WorkflowOutputModel>();
        }
        public GetOutputsCompletedEventArgs() : base(null) {
            Outputs = new List<WorkflowOutputModel>();
        }
        public List<WorkflowOutputModel> Outputs { get; set; }
    }
    public class GetAllUsersMyWorkflowsCompletedEventArgs : CompletedEventArgs
    {
        public GetAllUsersMyWorkflowsCompletedEventArgs(object userState) : base(userState) { }
        public GetAllUsersMyWorkflowsCompletedEventArgs() : base(null) { }
        public List<CategoryModel> Categories { get; set; }
    }
    public class GetWorkflowByIdCompletedEventArgs : CompletedEventArgs
    {
        public GetWorkflowByIdCompletedEventArgs(object userState) : base(userState) { }
        public GetWorkflowByIdCompletedEventArgs() : base(null) { }
        /// <summary>
        /// Holds the detailed workflow built by OnGetWorkflowByIdCompleted; it stays null on error
        /// or on a null result.
        /// </summary>
        public DetailedWorkflowModel wfModel { get; set; }
    }
    public class GetWorkflowCategoriesCompletedEventArgs : CompletedEventArgs
    {
        public GetWorkflowCategoriesCompletedEventArgs(object userState) : base(userState) { }
        public GetWorkflowCategoriesCompletedEventArgs() : base(null) { }
        public List<CategoryModel> Categories { get; set; }
    }
    public class LoadUserCompletedEventArgs : CompletedEventArgs
    {
        public LoadUserCompletedEventArgs(object userState) : base(userState) { }
        public LoadUserCompletedEventArgs() : base(null) { }
        public UserModel User { get; set; }
    }
    public class GetMyWorkflowsForUserCompletedEventArgs : CompletedEventArgs
    {
        public GetMyWorkflowsForUserCompletedEventArgs(object userState) : base(userState) { }
        public GetMyWorkflowsForUserCompletedEventArgs() : base(null) { }
        public List<CategoryModel> Categories { get; set; }
    }
    public class GetAllSharedWorkflowsForCurrentUserCompletedEventArgs : CompletedEventArgs
    {
        public GetAllSharedWorkflowsForCurrentUserCompletedEventArgs(object userState) : base(userState) { }
        public GetAllSharedWorkflowsForCurrentUserCompletedEventArgs() : base(null) { }
        public List<CategoryModel> Categories { get; set; }
    }
    #endregion
}
