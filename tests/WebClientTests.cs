/*
 * Runs the service host on a free loopback port over the loaded registry, points RegistryService
 * at it, and routes every completed event to one handler. Next then turns each asynchronous client
 * call into an awaitable result: it arms a fresh TaskCompletionSource, makes the call, and waits
 * for the first completed event. The source is a single static slot, so only one call may be
 * outstanding at a time. That is why every test class shares this fixture through one collection
 * with parallel runs turned off. The tests check the client's results and also read or change the
 * same registry directly, for example to submit or poll jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Research.ScientificWorkflow;
using Microsoft.Research.ScientificWorkflow.TridentModelSL;
using Microsoft.Research.ScientificWorkflow.WebClient.Common;
using Stubs.Registry;
using Stubs.Service;
using Xunit;
using Service = Microsoft.Research.ScientificWorkflow.TridentSilverlightService;

namespace Tests
{
    /// <summary>
    /// The stand-in service on a free localhost port over Registry.xml, with RegistryService set up
    /// for it and every completed event handed to Next.
    /// </summary>
    public class WebServiceFixture : IDisposable
    {
        /// <summary>
        /// Shared with the tests, which submit and poll jobs on it directly, bypassing the client.
        /// </summary>
        public readonly WorkflowRegistry Registry = WorkflowRegistry.Load();
        private readonly ServiceHost host;
        /// <summary>
        /// Static because Done is a static handler; it holds the call Next is waiting on.
        /// </summary>
        private static TaskCompletionSource<EventArgs> pending;

        public WebServiceFixture()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped again so
            // that the host can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = TridentService.Start(port, Registry);
            RegistryService.Initialize(new Uri("http://localhost:" + port + "/trident"));
            // Each completed event the tests await must be subscribed here; one left out makes
            // Next wait out its full timeout and fail.
            RegistryService.LoadUserCompleted += Done;
            RegistryService.GetWorkflowCategoriesCompleted += Done;
            RegistryService.GetMyWorkflowsForUserCompleted += Done;
            RegistryService.GetAllUsersMyWorkflowsCompleted += Done;
            RegistryService.GetAllSharedWorkflowsForCurrentUserCompleted += Done;
            RegistryService.GetWorkflowByIdCompleted += Done;
            RegistryService.ExecuteWFOnMachineCompleted += Done;
            RegistryService.TerminateJobCompleted += Done;
            RegistryService.GetOutputsCompleted += Done;
            RegistryService.GetJobDetailsCompleted += Done;
            // These events are raised by the proxy itself, not by RegistryService, so they are
            // subscribed on it.
            RegistryService.WebServiceProxy.GetUserRoleCompleted += Done;
            RegistryService.WebServiceProxy.GetWorkflowRequiredParamsCompleted += Done;
            RegistryService.WebServiceProxy.GetAvailableNodesCompleted += Done;
            RegistryService.WebServiceProxy.CheckForActivityCompleted += Done;
        }

        private static void Done(object sender, EventArgs e)
        {
            // TrySetResult keeps only the first event for a call, and a later one does not throw.
            pending.TrySetResult(e);
        }

        /// <summary>
        /// Makes the call and returns the arguments of the completed event it raises.
        /// </summary>
        public static async Task<T> Next<T>(Action call) where T : EventArgs
        {
            // Armed before the call, so that an event raised during the call still lands in this
            // source.
            pending = new TaskCompletionSource<EventArgs>();
            call();
            // The 30-second delay bounds the wait; if it finishes first, Assert.Same fails instead
            // of the test hanging.
            Assert.Same(pending.Task, await Task.WhenAny(pending.Task, Task.Delay(30000)));
            // The exact-type check fails if a different completed event arrived first.
            return Assert.IsType<T>(pending.Task.Result);
        }

        public void Dispose()
        {
            host.Close();
        }
    }

    /// <summary>
    /// Parallelization is disabled because Next keeps only one pending call at a time.
    /// </summary>
    [CollectionDefinition("WebService", DisableParallelization = true)]
    public class WebServiceCollection : ICollectionFixture<WebServiceFixture> { }

    [Collection("WebService")]
    public class WebClientTests
    {
        /// <summary>
        /// Workflow ids in the loaded registry; the tests expect the first to be named "Salinity
        /// report" and the second "Tide table".
        /// </summary>
        private static readonly Guid SalinityReport = new Guid("5c1f1e0a-8d4b-4b7e-9f5a-1a2b3c4d5e01");
        private static readonly Guid TideTable = new Guid("5c1f1e0a-8d4b-4b7e-9f5a-1a2b3c4d5e02");
        /// <summary>
        /// The client-side user model, built from a service model; ToNetwork converts it back for
        /// direct proxy calls.
        /// </summary>
        private static readonly UserModel Alice = new UserModel(new Service.UserModel { Name = "alice" });
        private readonly WorkflowRegistry registry;

        public WebClientTests(WebServiceFixture service)
        {
            registry = service.Registry;
        }

        /// <summary>
        /// Flattens categories for comparison as "Category: workflow, workflow; Category: ...",
        /// e.g. "Oceanography: Salinity report".
        /// </summary>
        private static string Names(List<CategoryModel> categories)
        {
            return string.Join("; ", categories.Select(category => category.Name + ": " + string.Join(", ", category.Workflows.Values)));
        }

        /// <summary>
        /// Submits a run with one parameter straight to the registry and returns the job, for tests
        /// that need an existing job.
        /// </summary>
        private Job Submitted()
        {
            return registry.Submit(SalinityReport, "headnode01", "Salinity run", new List<JobParameter> {
                new JobParameter { ActivityName = "ReadSamples", Name = "Station", Value = "Pier 3" } });
        }

        [Fact]
        public async Task LoadsAUser()
        {
            var e = await WebServiceFixture.Next<LoadUserCompletedEventArgs>(() => RegistryService.LoadUserAsync("alice"));
            Assert.Equal("alice", e.User.Name);
        }

        [Fact]
        public async Task ListsTheCategoriesOfTheWorkflowsTheUserSees()
        {
            var e = await WebServiceFixture.Next<GetWorkflowCategoriesCompletedEventArgs>(() => RegistryService.GetWorkflowCategoriesAsync(Alice));
            Assert.Equal("Oceanography: Salinity report; Genomics: Sequence summary", Names(e.Categories));
        }

        [Fact]
        public async Task ListsTheUsersOwnWorkflows()
        {
            var e = await WebServiceFixture.Next<GetMyWorkflowsForUserCompletedEventArgs>(() => RegistryService.GetMyWorkflowsForUserAsync(Alice));
            Assert.Equal("Oceanography: Salinity report", Names(e.Categories));
        }

        [Fact]
        public async Task ListsEveryOtherUsersOwnWorkflows()
        {
            var e = await WebServiceFixture.Next<GetAllUsersMyWorkflowsCompletedEventArgs>(() => RegistryService.GetAllUsersMyWorkflowsAsync(Alice));
            Assert.Equal("bob: Tide table, Sequence summary", Names(e.Categories));
        }

        [Fact]
        public async Task ListsTheWorkflowsOthersShare()
        {
            var e = await WebServiceFixture.Next<GetAllSharedWorkflowsForCurrentUserCompletedEventArgs>(() => RegistryService.GetAllSharedWorkflowsForCurrentUserAsync(Alice));
            Assert.Equal("Genomics: Sequence summary", Names(e.Categories));
        }

        [Fact]
        public async Task GetsAWorkflowById()
        {
            var e = await WebServiceFixture.Next<GetWorkflowByIdCompletedEventArgs>(() => RegistryService.GetWorkflowByIdAsync(TideTable));
            Assert.Equal("Tide table", e.wfModel.Name);
            Assert.Equal("bob", e.wfModel.Owner);
            Assert.True(e.wfModel.IsInteractive);
        }

        [Fact]
        public async Task RunsAWorkflowOnAMachine()
        {
            var parameters = new List<Service.ParameterDescriptionModel> {
                new Service.ParameterDescriptionModel { ActivityName = "ReadSamples", Name = "Station", Value = "Pier 3" } };
            var description = new JobDescriptionModel(SalinityReport, "Salinity run", "headnode01", parameters);
            var e = await WebServiceFixture.Next<ExecuteWFOnMachineCompletedEventArgs>(() => RegistryService.ExecuteWFOnMachineAsync(description, Alice));
            Assert.Equal("Running", e.Job.Status);
            Assert.Equal("Pier 3", registry.FindJob(e.Job.Id).Parameters.Single().Value);
        }

        [Fact]
        public async Task PollsAJobUntilItCompletes()
        {
            Job job = Submitted();
            var e = await WebServiceFixture.Next<GetJobDetailsCompletedEventArgs>(() => RegistryService.GetJobDetailsAsync(job.Id));
            // Each pass is a full round trip through the client, repeated until the job leaves
            // Running.
            while (e.Job.Status == "Running")
                e = await WebServiceFixture.Next<GetJobDetailsCompletedEventArgs>(() => RegistryService.GetJobDetailsAsync(job.Id));
            Assert.Equal("Salinity run", e.Job.Name);
            Assert.Equal("Completed", e.Job.Status);
        }

        [Fact]
        public async Task GetsTheOutputsOfAJob()
        {
            Job job = Submitted();
            // Busy-waits on the registry itself, so the outputs requested next belong to a
            // finished job.
            while (registry.Poll(job.Id).Status == "Running") { }
            var e = await WebServiceFixture.Next<GetOutputsCompletedEventArgs>(() => RegistryService.GetOutputsAsync(job.Id));
            WorkflowOutputModel report = Assert.Single(e.Outputs);
            Assert.Equal("Report", report.Name);
            Assert.Equal("txt", report.Type);
            // The report text is expected to echo the submitted parameter as Activity.Name =
            // Value.
            Assert.Contains("ReadSamples.Station = Pier 3", Encoding.UTF8.GetString(report.Contents));
        }

        [Fact]
        public async Task TerminatesAJob()
        {
            Job job = Submitted();
            // Termination returns no payload, only a plain CompletedEventArgs whose Error must be
            // null.
            var e = await WebServiceFixture.Next<CompletedEventArgs>(() => RegistryService.TerminateJobAsync(job.Id, Alice));
            Assert.Null(e.Error);
            Assert.Equal("Terminated", registry.Poll(job.Id).Status);
        }

        [Fact]
        public async Task TheClientGetsAUsersRole()
        {
            var e = await WebServiceFixture.Next<Service.GetUserRoleCompletedEventArgs>(() => RegistryService.WebServiceProxy.GetUserRoleAsync(Alice.ToNetwork()));
            Assert.Equal(Service.UserRole.Admin, e.Result);
        }

        [Fact]
        public async Task TheClientGetsAWorkflowsRequiredParameters()
        {
            var e = await WebServiceFixture.Next<Service.GetWorkflowRequiredParamsCompletedEventArgs>(
                () => RegistryService.WebServiceProxy.GetWorkflowRequiredParamsAsync(new Service.WorkflowModel { Id = SalinityReport }));
            // These values come from the workflow's own definition, not from the "Pier 3" run that
            // Submitted makes.
            Assert.Equal("ReadSamples.Station = Buoy 7, ReadSamples.Depth = 50",
                string.Join(", ", e.Result.Select(parameter => parameter.ActivityName + "." + parameter.Name + " = " + parameter.Value)));
        }

        [Fact]
        public async Task TheClientGetsTheAvailableMachines()
        {
            var e = await WebServiceFixture.Next<Service.GetAvailableNodesCompletedEventArgs>(() => RegistryService.WebServiceProxy.GetAvailableNodesAsync(true));
            Assert.Equal("labdesk02", Assert.Single(e.Result).Name);
        }

        [Fact]
        public async Task TheClientChecksForAnInteractiveActivity()
        {
            var e = await WebServiceFixture.Next<Service.CheckForActivityCompletedEventArgs>(
                () => RegistryService.WebServiceProxy.CheckForActivityAsync(new Service.WorkflowModel { Id = TideTable }, Alice.ToNetwork()));
            Assert.True(e.Result);
        }

        [Fact]
        public async Task ANullResultWithNoErrorLeavesThePayloadNull()
        {
            // The registry has no user of this name: the result is null, and no error is set.
            var e = await WebServiceFixture.Next<LoadUserCompletedEventArgs>(() => RegistryService.LoadUserAsync("nobody"));
            Assert.Null(e.User);
            Assert.Null(e.Error);
        }

        [Fact]
        public async Task AServerFaultArrivesAsError()
        {
            // A fresh random Guid names no workflow in the registry. The server's fault comes back
            // as e.Error, a FaultException, and Job stays null.
            var description = new JobDescriptionModel(Guid.NewGuid(), "Lost run", "headnode01", new List<Service.ParameterDescriptionModel>());
            var e = await WebServiceFixture.Next<ExecuteWFOnMachineCompletedEventArgs>(() => RegistryService.ExecuteWFOnMachineAsync(description, Alice));
            Assert.Null(e.Job);
            Assert.Contains("There is no workflow", Assert.IsAssignableFrom<FaultException>(e.Error).Message);
        }
    }
}
