using System;
using System.Text;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;
using Microsoft.TridentWordAddIn.Server;
using System.Windows.Forms;
using System.Threading;
using Message = Microsoft.TridentWordAddIn.ResourceHelper.ResourceFetcher;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Task pane to enable user to rerun previously completed or failed workflow association
    /// </summary>
    public partial class RerunWorkflowTaskPane : BaseUserControl, ITaskPaneControl, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RerunWorkflowTaskPane"/> class.
        /// </summary>
        public RerunWorkflowTaskPane()
        {
            // The base-class setup runs before the designer controls are created, so it must not
            // touch any of them.
            Initialize(false);
            InitializeComponent();

            //set flag for edit param control
            ctrEditParameters.IsJobPresent = true;
            // This must come after InitializeComponent, because the designer code sets
            // IsJobPresent to false.
            InitializeUserControls();
        }

        /// <summary>
        /// Initializes the user controls of the application pane.
        /// </summary>
        private void InitializeUserControls()
        {
            //hook up model closing event
            ControllerInstance.OnDocumentClosing += new EventHandler<BaseEventArgs>(Controller_OnDocumentClosing);

            //hook up selected job changed event
            ctrSelectRerunWorkflow.OnSelectedAssociationChanged += new EventHandler<SelectedJobChangedEventArgs>(ctrSelectRerunWorkflow_OnSelectedWorkflowAssociationChanged);
            // Both handlers are registered before the selector control is initialized, so the
            // events it raises while loading are not missed.
            ctrSelectRerunWorkflow.OnAssociationListUpdated += new EventHandler<JobsUpdatedEventArgs>(ctrSelectRerunWorkflow_OnAssociationListUpdated);

            //initialize user controls
            ctrSelectRerunWorkflow.Initialize(true);
            ctrServerSettings.Initialize(true);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Status of rerun job
        /// </summary>
        private bool isCanceled;

        /// <summary>
        /// Whether rerun job has error or not
        /// </summary>
        private bool isError;

        /// <summary>
        /// Thread for rerunning a workflow
        /// </summary>
        private Thread asyncRerunJob;

        /// <summary>
        /// Workflow to be rerun
        /// </summary>
        private Workflow workflow;

        /// <summary>
        /// Job from which rerun is launched
        /// </summary>
        private WorkflowJob job;

        /// <summary>
        /// Error message thrown
        /// </summary>
        private string exceptionMessage;

        /// <summary>
        /// Whether rerun job is launched on trident server
        /// </summary>
        private bool isRerunLaunched;

        /// <summary>
        /// Id of rerun workflow job
        /// </summary>
        private Guid jobId;

        /// <summary>
        /// Name of rerun workflow to be displayed in status bar
        /// </summary>
        private string jobName;
        #endregion

        #region Private functions

        /// <summary>
        /// Validates checks before resubmitting a job
        /// </summary>
        /// <returns>true, if all checks are passed false otherwise</returns>
        private bool ValidateBeforeRerun()
        {
            if (workflow == null)
            {
                // Every check below this point needs a selected workflow.
                MessageBoxHelper.ShowDefault(Message.GetString("NoAssociationSelected"));
                return false;
            }

            // The checks below query the server through this connection, so it must exist before
            // they run.
            if (ControllerInstance.Server == null || ControllerInstance.Server.CurrentTridentConnection == null)
            {
                MessageBoxHelper.ShowDefault(Message.GetString("NoConnection"));
                return false;
            }

            //validate server setting control
            if (!ctrServerSettings.ValidateSelection())
            {
                return false;
            }

            //check if workflow is deleted
            if (ControllerInstance.Server.IsWorkflowDeleted(workflow.Id))
            {
                MessageBoxHelper.ShowDefault(Message.GetString("WorkflowDeleted"));
                return false;
            }

            //check if workflow is interactive and MachineName is a headless station
            else if (ControllerInstance.Server.IsWorkflowIntractive(workflow.Id))
            {
                // This only warns the user. Validation goes on, and a rerun can still be submitted
                // to a machine that is not interactive.
                if (!ControllerInstance.Server.IsMachineIntractive(ctrServerSettings.MachineName))
                {
                    MessageBoxHelper.ShowDefault(Message.GetString("WorkflowIntractiveMachineNot"));
                }
            }

            //check if transaction is active
            if (ControllerInstance.IsTransactionActive(DocumentKey))
            {
                // A new model transaction is started for the rerun, so a second rerun cannot begin
                // while one is still open for this document.
                MessageBoxHelper.ShowDefault(Message.GetString("JobExecutionInProgress"), MessageBoxIcon.Exclamation);
                return false;
            }

            //validate parameters
            if (!ctrEditParameters.ValidateParameters(workflow))
            {
                //select parameter tab
                tabctrActivity.SelectedIndex = 0;
                MessageBoxHelper.ShowDefault(Message.GetString("IncorrectInput"), MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Submits rerun job
        /// </summary>
        /// <param name="rerunParam">RerunWorkflowInformation</param>
        private void SubmitRerunJob(object rerunParam)
        {
            try
            {
                //submit job
                jobId = ControllerInstance.SumbitJob(Server, rerunParam as RerunWorkflowInformation);
                // An empty id means the server did not accept the job. The error flag is set
                // without a message, so the status bar alone reports the failure.
                if (jobId != Guid.Empty)
                {
                    //tie rerun job information to workflow association
                    WorkflowAssociation association = ctrSelectRerunWorkflow.SelectedAssociation;
                    // The rerun job is attached to the association while the model transaction is
                    // open. Whether it is kept depends on the later commit or rollback.
                    association.RerunJob = new RerunJob();
                    association.RerunJob.Job.Id = jobId;
                    association.RerunJob.Connection = Server.CurrentTridentConnection;
                }
                else
                {
                    isError = true;
                }
            }
            catch (DatabaseException ex)
            {
                isError = true;
                exceptionMessage = ex.Message;
            }
            catch (NoRecordFoundException)
            {
                isError = true;
                exceptionMessage = string.Format(Message.GetString("NoWorkflowFound"), workflow.Id);
            }
            catch (ThreadAbortException)
            {
                // Cancelling the submit thread with CancelThread ends up here. The handler sets
                // both the canceled flag and the error flag, and AfterRerunBegin checks the
                // canceled flag first.
                isError = true;
            }
            catch (Exception ex)
            {
                isError = true;
                // This failure is recorded as an error without showing a dialog.
                if (ex.Message.CompareIgnoreCase("Unknown web service failure"))
                {
                    //WSUS listening on different port
                }
                else
                {
                    // This code runs on the submit thread, so the message box is marshalled to the
                    // UI thread.
                    BeginInvoke(new ShowMessageDelegate(MessageBoxHelper.ShowException), new object[] { ex, this });
                }
            }
        }

        /// <summary>
        /// Actions at begining of rerun process
        /// </summary>
        private void BeforeRerunBegin()
        {
            // The flags are reset here on the UI thread before the submit thread starts. Only that
            // thread sets them again until AfterRerunBegin reads them.
            exceptionMessage = string.Empty;
            isCanceled = false;
            isError = false;

            btnRerun.Enabled = false;
            btnCancel.Enabled = true;
            // The selection and settings panels stay locked while a rerun is in progress, so the
            // values already captured cannot change.
            splitContainerTop.Enabled = false;
            
            //begin transaction on rerun click
            ControllerInstance.BeginModelTransaction(DocumentKey);

            // The job name is copied here because the settings control can be reset when the
            // selected association changes.
            jobName = ctrServerSettings.JobName;
            toolStriplblStatus.Text = "Rerun started...";
        }

        /// <summary>
        /// Actions at ending of rerun process
        /// </summary>
        private void AfterRerunBegin()
        {
            btnRerun.Enabled = true;
            btnCancel.Enabled = false;
            splitContainerTop.Enabled = true;

            //User cancel rerun
            if (isCanceled)
            {
                // A cancel is checked before an error. A thread aborted by the user sets both
                // flags, and it should report as cancelled.
                ControllerInstance.RollbackModelTransaction(DocumentKey);
                toolStriplblStatus.Text = "Rerun workflow cancelled by user";
                return;
            }

            if (isError)
            {
                //rollback if not confirmed because of error
                ControllerInstance.RollbackModelTransaction(DocumentKey);
                toolStriplblStatus.Text = "Rerun workflow failed!";
                // The message is empty when the failure came from an empty job id or a thread
                // abort.
                if (exceptionMessage.Length != 0)
                {
                    MessageBoxHelper.ShowDefault(exceptionMessage, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                //if no error from this step get the launched job status
                AfterRerunLanuched();
            }
        }

        /// <summary>
        /// Actions after rerun is launched
        /// </summary>
        private void AfterRerunLanuched()
        {
            // The flags are cleared again so the polling phase starts from a clean state.
            exceptionMessage = string.Empty;
            isCanceled = false;
            isError = false;

            btnRerun.Enabled = false;
            btnCancel.Enabled = true;
            splitContainerTop.Enabled = false;

            // Setting this switches progressTimer_Tick from watching the submit thread to polling
            // the job state.
            isRerunLaunched = true;
            
            //commit any changes on rerun step
            ControllerInstance.CommitModelTransaction(DocumentKey);

            //begin new transaction when rerun is lanuched
            ControllerInstance.BeginModelTransaction(DocumentKey);
            // This transaction is started after the submit step has been committed. It holds only
            // the changes made while the job runs, and AfterRerunEnd commits or rolls it back.
            ControllerInstance.RerunCompleted(DocumentKey, ctrSelectRerunWorkflow.SelectedAssociation);

            //start timer to get the job status
            progressTimer.Start();
        }

        /// <summary>
        /// Actions at ending of rerun process
        /// </summary>
        private void AfterRerunEnd()
        {
            btnRerun.Enabled = true;
            btnCancel.Enabled = false;
            splitContainerTop.Enabled = true;

            // Setting this back to false sends the next timer tick down the submit-thread path.
            isRerunLaunched = false;

            //reset rerun job id
            jobId = Guid.Empty;

            // The model changes are kept only when the job finished without an error and was not
            // cancelled.
            if (!isError && !isCanceled)
            {
                //if not cancelled or having error
                ControllerInstance.CommitModelTransaction(DocumentKey);
            }
            else
            {
                //rollback
                ControllerInstance.RollbackModelTransaction(DocumentKey);
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Event raised when available rerun associations are updated
        /// </summary>
        /// <param name="sender">SelectWorkflowToRerunUserControl</param>
        /// <param name="e">JobsUpdatedEventArgs</param>
        private void ctrSelectRerunWorkflow_OnAssociationListUpdated(object sender, JobsUpdatedEventArgs e)
        {
            // Rerun is possible only while at least one association is listed.
            btnRerun.Enabled = e.Count > 0;

            if (e.Count == 0)
            {
                // With no associations listed there is nothing to select, so the dependent views
                // are cleared.
                ctrWorkflowActivities.Refresh(null);
                ctrEditParameters.Refresh(null, null);
            }
        }

        /// <summary>
        /// Event raised when rerun workflow association is changed
        /// </summary>
        /// <param name="sender">SelectWorkflowUserControl</param>
        /// <param name="e">SelectedWorkflowChangedEventArgs</param>
        private void ctrSelectRerunWorkflow_OnSelectedWorkflowAssociationChanged(object sender, SelectedJobChangedEventArgs e)
        {
            workflow = e.Workflow;
            job = e.Job;

            //reset serversetting controls
            ctrServerSettings.Reset();
            ctrWorkflowActivities.Refresh(workflow);
            ctrEditParameters.Refresh(workflow, job);
        }

        /// <summary>
        /// Rerun selected workflow association on a trident server
        /// </summary>
        /// <param name="sender">btnRerun</param>
        /// <param name="e">EventArgs</param>
        private void btnRerun_Click(object sender, EventArgs e)
        {
            if (ValidateBeforeRerun())
            {
                //store the current state of user controls
                string machineName = ctrServerSettings.MachineName;
                // These values are read before BeforeRerunBegin disables the panel that contains
                // the settings control.
                string jobName = ctrServerSettings.JobName;

                //get serve instance
                Server = ControllerInstance.ServerBroker.GetVerifiedServer(ctrServerSettings.SelectedConnection);

                // When no verified server is returned, nothing is submitted and no transaction is
                // started.
                if (Server != null)
                {
                    RerunWorkflowInformation info = new RerunWorkflowInformation(jobName, machineName, workflow, ctrEditParameters.Parameters);

                    BeforeRerunBegin();

                    //Submit job in another thread to prevent UI lock
                    asyncRerunJob = new Thread(SubmitRerunJob);
                    asyncRerunJob.Name = "Submit Job";
                    // The submit thread is a single-threaded apartment, because the job submission
                    // may use COM.
                    asyncRerunJob.SetApartmentState(ApartmentState.STA);
                    asyncRerunJob.Start(info);

                    //start timer to get the async job status
                    progressTimer.Start();
                }
            }
        }

        /// <summary>
        /// Tick event of progress timer.
        /// </summary>
        /// <param name="sender">progressTimer</param>
        /// <param name="e">EventArgs</param>
        private void progressTimer_Tick(object sender, EventArgs e)
        {
            // The timer has two phases. Before launch it waits for the submit thread to end. After
            // launch it polls the job state about once a second, since the designer interval is
            // 1000 ms.
            if (!isRerunLaunched)
            {
                //if async job (SubmitJob) is done
                if (!asyncRerunJob.IsAlive)
                {
                    //stop timer
                    progressTimer.Stop();
                    AfterRerunBegin();
                }
            }
            else
            {
                // If the query is skipped or throws an exception, the job is treated as not
                // finished and the state as empty.
                bool isJobFinished = false;
                string state = string.Empty;

                //get the job state
                if (jobId != Guid.Empty && !isCanceled && !isError)
                {
                    try
                    {
                        state = Server.JobState(jobId, out isJobFinished);
                    }
                    catch (ConnectionFailedException)
                    {
                        isError = true;
                        //stop timer
                        progressTimer.Stop();
                        MessageBoxHelper.ShowDefault(Message.GetString("NoConnection"), MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        isError = true;
                        //stop timer
                        progressTimer.Stop();
                        MessageBoxHelper.ShowException(ex);
                    }
                }

                // Any one of these conditions ends polling, and AfterRerunEnd then commits or
                // rolls back the transaction.
                if (isJobFinished || isError || isCanceled)
                {
                    //stop timer
                    progressTimer.Stop();
                    AfterRerunEnd();
                    if (isError)
                    {
                        // On an error the state reported by the server is replaced with a fixed
                        // failure text.
                        state = "failed!";
                    }

                    string status = jobName + " " + state + "!";
                    toolStriplblStatus.Text = status;
                    toolStriplblStatus.ToolTipText = status;
                }
                else
                {
                    // For example, jobName "Run1" with state "Running" gives "Run1 Running...".
                    string msg = jobName + " " + state + "...";
                    toolStriplblStatus.Text = msg;
                    toolStriplblStatus.ToolTipText = msg;
                }
            }
        }

        /// <summary>
        /// Cancel rerun workflow
        /// </summary>
        /// <param name="sender">btnCancel</param>
        /// <param name="e">EventArgs</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The cancel flag is set before the thread is stopped, so the submit step reports a
            // cancel and not an error.
            if (asyncRerunJob != null)
            {
                //cancel job submit thread
                isCanceled = true;

                toolStriplblStatus.Text = "Cancelling rerun workflow...";

                asyncRerunJob.CancelThread();
            }
            // Once a job id exists, the job is terminated on the server. The cancel flag is
            // cleared so that the end of the job is detected by polling and not by the cancel
            // path.
            if (jobId != Guid.Empty)
            {
                //user cancellation decision is considered not otherwise
                isCanceled = false;

                Server.TerminateJob(jobId);
                // The button stays disabled until AfterRerunEnd enables it again after the job
                // ends.
                btnCancel.Enabled = false;
            }
        }

        /// <summary>
        /// Event raised on model closing.
        /// </summary>
        /// <param name="sender">ApplicationController</param>
        /// <param name="e">BaseEventArgs</param>
        private void Controller_OnDocumentClosing(object sender, BaseEventArgs e)
        {
            // Only the document this pane belongs to triggers a cancel.
            if (e.DocumentKey == DocumentKey)
            {
                //user cancellation decision is considered not otherwise
                isCanceled = true;

                //cancel job submit thread
                asyncRerunJob.CancelThread();
            }
        }
        #endregion

        #region ITaskPaneControl Members

        /// <summary>
        /// Sets the task pane dock position.
        /// </summary>
        /// <param name="dockPosition">Task pane dock position.</param>
        public void SetDockPosition(TaskPaneDockPositions dockPosition)
        {
            try
            {
                //if the control dock left or right.
                if ((dockPosition & (TaskPaneDockPositions.Left | TaskPaneDockPositions.Right)) != 0)
                {
                    SetVertical(true);
                }
                else
                {
                    SetVertical(false);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// If the control dock to left or right of the window frame then the 
        /// split is done in horizontal direction otherwise in vertical.
        /// </summary>
        /// <param name="controlIsVertical">Whether the control is dock left or right
        /// of the window frame or else.</param>
        private void SetVertical(bool controlIsVertical)
        {
            this.SuspendLayout();

            //if the control dock to left or right of the window frame then the 
            // split is done in horizontal direction otherwise in vertical
            int minimumDistance = controlIsVertical ? splitContainerTop.MinimumSize.Height : splitContainerTop.MinimumSize.Width;

            // The splitter distances are reset to the minimum size before the orientation changes.
            // This keeps the current distances valid for the new axis.
            splitContainerBottom.SplitterDistance = minimumDistance;
            splitContainerMiddle.SplitterDistance = minimumDistance;
            splitContainerTop.SplitterDistance = minimumDistance;

            //if the control dock to left or right of the window frame then direction
            //of the split is horizontal otherwise vertical
            Orientation orientation = controlIsVertical ? Orientation.Horizontal : Orientation.Vertical;

            splitContainerTop.Orientation = orientation;
            splitContainerMiddle.Orientation = orientation;
            splitContainerBottom.Orientation = orientation;

            //set the splitter distance as per the control size.
            if (controlIsVertical)
            {
                //set the splitter distance to cover the scrolling region
                splitContainerComplete.SplitterDistance = (int)(Height * 0.88);

                //set the distance of the top spliter distance,so that rerun api wizard appears completely.
                splitContainerTop.SplitterDistance = (int)(this.Height * 0.25);

                //set the distance of middle spliter distance, so that Jobs configuration tab appears completely.
                splitContainerMiddle.SplitterDistance = (int)(this.Height * 0.44);

                //set the distance of bottom spliter distance,so that transfer and done buttons appears completely.
                splitContainerBottom.SplitterDistance = splitContainerBottom.Height - statusStrip.Height - splitContainerBottom.SplitterWidth;
            }
            else
            {
                //the splitter is fix in the middle so need to remove this fix.
                splitContainerComplete.FixedPanel = FixedPanel.None;
                // With the designer width of 304, this gives 101.
                int widthSplitter = Width / 3;

                //set the splitter distance to cover the scrolling region
                splitContainerComplete.SplitterDistance = (int)(Height * 0.85);
                splitContainerTop.SplitterDistance = widthSplitter;
                splitContainerMiddle.SplitterDistance = widthSplitter;
                splitContainerBottom.SplitterDistance = (int)(Width * 0.27);
            }

            // Layout was suspended so that all the splitter and orientation changes are applied in
            // a single pass.
            this.ResumeLayout();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the resources held by the task pane.
        /// </summary>
        void IDisposable.Dispose()
        {
            Disposing(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks the event handlers of the task pane.
        /// </summary>
        /// <param name="disposing">Whether managed resources are to be released.</param>
        private void Disposing(bool disposing)
        {
            // The flag makes sure the handlers are removed only once, even when Dispose is called
            // more than once.
            if (!disposed)
            {
                if (disposing)
                {
                    // Each removal creates a new delegate for the same method, and this matches
                    // the registration made in InitializeUserControls.
                    ctrSelectRerunWorkflow.OnAssociationListUpdated -= new EventHandler<JobsUpdatedEventArgs>(ctrSelectRerunWorkflow_OnAssociationListUpdated);
                    ctrSelectRerunWorkflow.OnSelectedAssociationChanged -= new EventHandler<SelectedJobChangedEventArgs>(ctrSelectRerunWorkflow_OnSelectedWorkflowAssociationChanged);
                    ControllerInstance.OnDocumentClosing -= new EventHandler<BaseEventArgs>(Controller_OnDocumentClosing);
                    ctrServerSettings.UnregisterEventHandlers();
                    base.Disposing();
                }
            }

            disposed = true;
        }
        #endregion
    }
}
