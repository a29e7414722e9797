// Stand-in for the workflow web service's host: serves TridentService over the registry stand-in
// at http://localhost:PORT/trident/TridentService.svc until the process is stopped.
using System;
using System.ServiceModel;
using System.Threading;
using Stubs.Registry;

namespace Stubs.Service
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: TridentService.exe PORT");
                return;
            }
            ServiceHost host = TridentService.Start(int.Parse(args[0]), WorkflowRegistry.Load());
            Console.WriteLine("Serving " + host.Description.Endpoints[0].Address + " until stopped.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
