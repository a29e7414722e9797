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

        /// <summary>
        /// Returns the names of the machines jobs run on.
        /// </summary>
        List<string> GetMachineNames();

        /// <summary>
        /// Returns whether the workflow was deleted on the server; false when it holds no such
        /// workflow.
        /// </summary>
        bool IsWorkflowDeleted(Guid workflowId);

        /// <summary>
        /// Returns whether the workflow holds an activity that needs an interactive machine.
        /// </summary>
        bool IsWorkflowIntractive(Guid workflowId);

        /// <summary>
        /// Returns whether the machine of this name is interactive.
        /// </summary>
        bool IsMachineIntractive(string machineName);

        /// <summary>
        /// Starts a job of the workflow with the information's name, machine and input values and
        /// returns its id; Guid.Empty when the server refuses it, the workflow having been deleted
        /// there. Throws NoRecordFoundException when the server holds no such workflow and
        /// DatabaseException when the registry does not take the job.
        /// </summary>
        Guid SubmitJob(RerunWorkflowInformation information);

        /// <summary>
        /// Returns the state of the job (such as Running or Completed); finished tells whether
        /// it has ended.
        /// </summary>
        string JobState(Guid jobId, out bool finished);

        /// <summary>
        /// Stops the running job.
        /// </summary>
        void TerminateJob(Guid jobId);

        /// <summary>
        /// Returns the job of this id with its input values and outputs.
        /// </summary>
        WorkflowJob GetJobById(Guid jobId);
    }
}
