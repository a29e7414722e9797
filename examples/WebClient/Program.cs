// Example: a web client of the workflow service. Usage:
//   WebClient.exe SERVICE_URL USER [PARAMETER=VALUE ...]
// loads the user, lists their workflow categories, runs the first workflow listed with the
// parameter values given (the others keep their defaults), and prints the job and its outputs,
// each taken from the completed event of its call.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Research.ScientificWorkflow;
using Microsoft.Research.ScientificWorkflow.TridentModelSL;
using Microsoft.Research.ScientificWorkflow.WebClient.Common;
using Service = Microsoft.Research.ScientificWorkflow.TridentSilverlightService;

namespace Examples.WebClient
{
    public static class Program
    {
        /// <summary>
        /// Every completed event the program waits for lands here through Done. Next makes one call
        /// at a time and takes one item after it, so the item taken is counted on being the answer
        /// to that call.
        /// </summary>
        private static readonly BlockingCollection<EventArgs> completed = new BlockingCollection<EventArgs>();

        public static void Main(string[] args)
        {
            // The service address and the user are required; any PARAMETER=VALUE pairs are
            // optional.
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: WebClient.exe SERVICE_URL USER [PARAMETER=VALUE ...]");
                return;
            }
            RegistryService.Initialize(new Uri(args[0]));
            Service.TridentServiceClient proxy = RegistryService.WebServiceProxy;
            // Each completed event must be wired to Done before its first call, or Next waits out
            // its 60 seconds and throws. Calls made directly on the proxy raise the proxy's own
            // events, hence the second group.
            RegistryService.LoadUserCompleted += Done;
            RegistryService.GetWorkflowCategoriesCompleted += Done;
            RegistryService.ExecuteWFOnMachineCompleted += Done;
            RegistryService.GetJobDetailsCompleted += Done;
            RegistryService.GetOutputsCompleted += Done;
            proxy.GetWorkflowRequiredParamsCompleted += Done;
            proxy.CheckForActivityCompleted += Done;
            proxy.GetAvailableNodesCompleted += Done;

            // A null User in the completed event means the service knows no such user.
            UserModel user = Next<LoadUserCompletedEventArgs>(() => RegistryService.LoadUserAsync(args[1])).User;
            if (user == null)
            {
                Console.WriteLine("There is no user " + args[1] + ".");
                return;
            }
            Console.WriteLine("Workflow categories of " + user.Name + ":");
            List<CategoryModel> categories = Next<GetWorkflowCategoriesCompletedEventArgs>(() => RegistryService.GetWorkflowCategoriesAsync(user)).Categories;
            foreach (CategoryModel category in categories)
            {
                Console.WriteLine("  " + category.Name);
                foreach (string name in category.Workflows.Values)
                    Console.WriteLine("    " + name);
            }

            // The first workflow of the first category is run. The list index throws if the user
            // has no categories, and First throws if that category holds no workflows.
            Service.WorkflowModel workflow = new Service.WorkflowModel { Id = categories[0].Workflows.Keys.First() };
            List<Service.ParameterDescriptionModel> parameters = Next<Service.GetWorkflowRequiredParamsCompletedEventArgs>(() => proxy.GetWorkflowRequiredParamsAsync(workflow)).Result;
            // Splitting into at most two pieces keeps later '=' signs in the value: "title=a=b"
            // sets title to "a=b". Names that match no required parameter change nothing.
            foreach (string[] given in args.Skip(2).Select(arg => arg.Split(new[] { '=' }, 2)))
                parameters.Where(parameter => parameter.Name == given[0]).ToList().ForEach(parameter => parameter.Value = given[1]);
            // Whether the workflow needs an interactive machine decides which nodes are asked for;
            // the first node listed runs it.
            bool interactive = Next<Service.CheckForActivityCompletedEventArgs>(() => proxy.CheckForActivityAsync(workflow, user.ToNetwork())).Result;
            Service.NodeModel machine = Next<Service.GetAvailableNodesCompletedEventArgs>(() => proxy.GetAvailableNodesAsync(interactive)).Result[0];

            Console.WriteLine("Running " + categories[0].Workflows[workflow.Id] + " on " + machine.Name + " with "
                + string.Join(", ", parameters.Select(parameter => parameter.Name + " = " + parameter.Value)));
            JobDescriptionModel description = new JobDescriptionModel(workflow.Id, "Example run by " + user.Name, machine.Name, parameters);
            JobDetails job = Next<ExecuteWFOnMachineCompletedEventArgs>(() => RegistryService.ExecuteWFOnMachineAsync(description, user)).Job;
            Console.WriteLine("Job '" + job.Name + "' (" + job.Id + ") on " + job.MachineName + ": " + job.Status);
            // Polls twice a second, one GetJobDetails call per poll, until the status is no longer
            // Running.
            while (job.Status == "Running")
            {
                Thread.Sleep(500);
                job = Next<GetJobDetailsCompletedEventArgs>(() => RegistryService.GetJobDetailsAsync(job.Id)).Job;
                Console.WriteLine("Job '" + job.Name + "': " + job.Status);
            }
            // Outputs are asked for only after polling ends, and their bytes are printed as UTF-8
            // text.
            foreach (WorkflowOutputModel output in Next<GetOutputsCompletedEventArgs>(() => RegistryService.GetOutputsAsync(job.Id)).Outputs)
                Console.WriteLine("Output " + output.Name + " (" + output.Type + "):" + Environment.NewLine + Encoding.UTF8.GetString(output.Contents));
        }

        /// <summary>
        /// One handler serves every completed event; it only queues the arguments for Next.
        /// </summary>
        private static void Done(object sender, EventArgs e)
        {
            completed.Add(e);
        }

        /// <summary>
        /// Makes the call and returns the arguments of the completed event it raises; an error
        /// that the event carries is thrown.
        /// </summary>
        private static T Next<T>(Action call) where T : EventArgs
        {
            // The call comes before the wait, but an answer that arrives first is kept in the
            // collection, so it is not lost.
            call();
            EventArgs e;
            if (!completed.TryTake(out e, TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The service did not answer.");
            // Events come in two argument families, and both carry Error. Arguments of neither
            // family would make this cast throw.
            Exception error = e is CompletedEventArgs ? ((CompletedEventArgs)e).Error : ((AsyncCompletedEventArgs)e).Error;
            if (error != null)
                throw error;
            // The cast throws if the event taken is not the type the caller expects.
            return (T)e;
        }
    }
}
