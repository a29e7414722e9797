using System;
using System.Collections.Generic;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Server
{
    /// <summary>
    /// The workflow registry as the add-in reaches it through one connection.
    /// </summary>
    public interface ITridentServer : IDisposable
    {
        /// <summary>
        /// Gets or sets the connection the server is reached with.
        /// </summary>
        TridentConnection CurrentTridentConnection { get; set; }

        /// <summary>
        /// Returns the completed jobs of the registry, with their outputs.
        /// </summary>
        List<WorkflowJob> GetCompletedJobs();

        /// <summary>
        /// Returns the workflow of this id with its activities and their parameters; null when the
        /// registry has none.
        /// </summary>
        Workflow GetWorkflowById(Guid workflowId);

        /// <summary>
        /// Returns the workflow's package, to be kept in a document.
        /// </summary>
        byte[] DownloadWorkflow(Guid workflowId);

        /// <summary>
        /// Returns the output of this id with its contents.
        /// </summary>
        JobOutput GetJobOutputById(Guid outputId);
    }
}
