/*
 * Shows the workflow associations of the document's selected picture in a list, and for the
 * selected row its activities, annotation, outputs, data products and parameters, taken either
 * from the original job or from a rerun job. Controller events for picture selection, association
 * changes and finished reruns rebuild or update the list, and selecting a row drives
 * UpdateWorkflowDetails. The flags doNotUpdateUI and handlingRerun are shared between the
 * handlers, so that radio buttons and rows changed by code, and ticks of the polling timer, do not
 * start a second detail refresh. A running rerun is polled every two seconds through a server
 * fetched for that call and then disposed. Output files are read from the rerun server or from the
 * document's data store, and can be saved, opened or inserted into the document's appendix.
 */
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;
using Microsoft.TridentWordAddIn.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Presentation
{
    public class ViewAssociatedWorkflowsTaskPane : BaseUserControl, ITaskPaneControl, IDisposable
    {
        /// <summary>
        /// Set for the length of a RerunTimer_Tick; while set, later ticks return at once and
        /// UpdateWorkflowDetails leaves redrawing the rerun result to the tick.
        /// </summary>
        private bool handlingRerun;
        /// <summary>
        /// Set while rows or radio buttons are changed by code;
        /// lvWorkflowAssociations_SelectedIndexChanged and UpdateWorkflowDetails return early while
        /// it is set, so they do not refresh from half-updated state.
        /// </summary>
        private bool doNotUpdateUI;
        /// <summary>
        /// True when the selected association has a rerun job id other than Guid.Empty; it controls
        /// whether the original/rerun switch is shown, and UpdateRerunJob clears it when no server
        /// can be reached.
        /// </summary>
        private bool isRerunPresent;
        /// <summary>
        /// Associations for the current picture; a new list replaces this one on every controller
        /// event, and UpdateAssociatedWorkflows reads it.
        /// </summary>
        private ICollection<WorkflowAssociation> workflowAssociationList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.ListView lvWorkflowAssociations;
        private System.Windows.Forms.ColumnHeader jobColumnHeader;
        private System.Windows.Forms.ColumnHeader nameColumnHeader;
        private System.Windows.Forms.Button btnEditWorkflowAssociation;
        private System.Windows.Forms.Button btnDeleteWorkflowAssociation;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel1;
        private CustomTabControl tabctrWorkflowDetails;
        private System.Windows.Forms.TabPage tabpageAnnotation;
        private System.Windows.Forms.TabPage tabpageWorkflowActivities;
        private System.Windows.Forms.Button btnRerun;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SaveFileDialog saveDescriptionFileDialog;
        /// <summary>
        /// Starts enabled with a 2000 ms interval; RerunTimer_Tick and UpdateWorkflowDetails turn
        /// it back on only while the rerun job reports Running.
        /// </summary>
        private System.Windows.Forms.Timer rerunTimer;
        private System.Windows.Forms.Panel pnlBottomMain;
        private System.Windows.Forms.Panel pnlOriginalToRerunSwitch;
        private System.Windows.Forms.Panel pnlBottomTabControl;
        private System.Windows.Forms.RadioButton rbtnRerun;
        /// <summary>
        /// Both radio buttons sit in pnlOriginalToRerunSwitch, so they exclude each other; only
        /// this one has a CheckedChanged handler, and it therefore fires for a change in either
        /// direction.
        /// </summary>
        private System.Windows.Forms.RadioButton rbtnOriginal;
        private System.Windows.Forms.ToolTip toolTip;
        private CustomTabControl tabctrResults;
        private System.Windows.Forms.TabPage dataProductTabPage;
        private WorkflowActivitiesUserControl ctrWorkflowActivities;
        private System.Windows.Forms.TextBox txtAnnotation;
        private System.Windows.Forms.ImageList imlResult;
        private System.Windows.Forms.ColumnHeader JobIdColumnHeader;
        private System.Windows.Forms.TabPage ParametertabPage;
        private System.Windows.Forms.TabPage outputtabPage;
        /// <summary>
        /// Both output controls are of one type; their OutPutType and the OutPutType in the event
        /// args tell workflow outputs from data products.
        /// </summary>
        private OuputUserControl ctrWorkflowOutput;
        private OuputUserControl ctrDataProductOutput;
        private System.Windows.Forms.Label label1;
        private WorkflowParametersUserControl ctrParameters;
        /// <summary>
        /// Mirrors !rbtnRerun.Checked and is updated in rbtnOriginal_CheckedChanged;
        /// OnInsertResultClicked reads it to decide which job a result comes from.
        /// </summary>
        private bool isOrginal = true;

        public ViewAssociatedWorkflowsTaskPane()
        {
            Initialize(true);
            InitializeComponent();

            // The list must be loaded before UpdateAssociatedWorkflows, which reads it.
            workflowAssociationList = ControllerInstance.GetAllWorkflowAssociations(DocumentKey, ControllerInstance.SelectedPicture);

            // The list is filled before SelectedIndexChanged is attached at the handler lines
            // below.
            UpdateAssociatedWorkflows();

            // The designer gives both output controls WorkflowOutput; this line switches the data
            // product control.
            this.ctrDataProductOutput.OutPutType = OutputType.DataProduct;
            this.ctrWorkflowOutput.OutPutType = OutputType.WorkflowOutput;
            this.lvWorkflowAssociations.SelectedIndexChanged += new System.EventHandler(lvWorkflowAssociations_SelectedIndexChanged);
            // Both output controls share the same three handlers for save, double-click and
            // insert.
            this.ctrWorkflowOutput.OnSaveResultClicked += new System.EventHandler<SelectedFileEventArgs>(OnSaveResultClicked);
            this.ctrWorkflowOutput.OnResultDoubleClicked += new System.EventHandler<SelectedFileEventArgs>(OnResultDoubleClicked);
            this.ctrWorkflowOutput.OnInsertResultClicked += new System.EventHandler<SelectedFileEventArgs>(OnInsertResultClicked);
            this.ctrDataProductOutput.OnSaveResultClicked += new System.EventHandler<SelectedFileEventArgs>(OnSaveResultClicked);
            this.ctrDataProductOutput.OnResultDoubleClicked += new System.EventHandler<SelectedFileEventArgs>(OnResultDoubleClicked);
            this.ctrDataProductOutput.OnInsertResultClicked += new System.EventHandler<SelectedFileEventArgs>(OnInsertResultClicked);

            // These subscriptions are removed again in Disposing.
            ControllerInstance.OnPictureSelectionChanged += Controller_OnPictureSelectionChanged;
            ControllerInstance.OnAssociationChanged += Controller_OnAssociationChanged;
            ControllerInstance.OnRerunCompleted += Controller_OnRerunCompleted;
        }

        /// <summary>
        /// Returns the Tag of the first selected row; MultiSelect is off, so there is at most one.
        /// The placeholder row has no Tag and yields null.
        /// </summary>
        private WorkflowAssociation SelectedAssociation
        {
            get
            {
                return (this.lvWorkflowAssociations.SelectedItems.Count > 0) ?
                    this.lvWorkflowAssociations.SelectedItems[0].Tag as WorkflowAssociation : null;
            }
        }

        /// <summary>
        /// Returns null with userCancelled false for an unlinked workflow. For a linked one, after
        /// a Yes the connection is either a clone of the workflow's linked connection or the
        /// controller's current one. The server is returned only when the broker verifies it and it
        /// has a current connection, otherwise it is disposed and null is returned. A returned
        /// server belongs to the caller, and btnExport_Click disposes it.
        /// </summary>
        private ITridentServer GetTridentServerForLinkedWorkflow(Workflow workflow, out bool userCancelled)
        {
            userCancelled = false;
            if (workflow.Linked)
            {
                DialogResult result = ExportLinkedWorkflow.ShowMessage();
                if (DialogResult.Yes == result)
                {
                    TridentConnection connection = ExportLinkedWorkflow.DownloadFromAssociatedServer ?
                             workflow.LinkedConnection.Clone() as TridentConnection : ControllerInstance.CurrentConnection;
                    ITridentServer linkedServer = ControllerInstance.ServerBroker.GetVerifiedServer(connection);
                    if (linkedServer != null && linkedServer.CurrentTridentConnection != null)
                    {
                        return linkedServer;
                    }

                    if (linkedServer != null)
                    {
                        linkedServer.Dispose();
                    }
                }
                else
                {
                    userCancelled = true;
                }
            }

            return null;
        }

        /// <summary>
        /// tridentServer is null for an unlinked workflow, as btnExport_Click passes it.
        /// </summary>
        private void ExportWorkflow(Guid workflowId, string name, ITridentServer tridentServer)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Zip Files (*.zip)|*.zip|All files (*.*)|*.*";
                // A colon cannot appear in a Windows file name, so "Run: A" becomes "Run_ A.zip".
                dialog.FileName = name.Replace(':', '_') + ".zip";

                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK && dialog.FileName != null)
                {
                    using (DownloadZipForm zipForm = new DownloadZipForm())
                    {
                        // DownloadZipForm does the download while it is shown modally; any error
                        // comes back in ExceptionMessage and is shown after the form closes.
                        zipForm.SetWork(DocumentKey, dialog.FileName, workflowId, tridentServer);
                        zipForm.ShowDialog();
                        if (!zipForm.ExceptionMessage.IsNullOrEmpty())
                        {
                            MessageBoxHelper.ShowDefault(zipForm.ExceptionMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the activities, both output lists and the parameters; the annotation text box is
        /// cleared separately by UpdateWorkflowDetails.
        /// </summary>
        private void ClearWorkflowDetails()
        {
            this.ctrWorkflowActivities.Refresh(null);
            this.ctrWorkflowOutput.ClearResult();
            this.ctrDataProductOutput.ClearResult();
            this.ctrParameters.ClearParameters();
        }

        private void UpdateAssociatedWorkflows()
        {
            // Captured before Items.Clear, which removes the selection, so that the same
            // association can be reselected by name afterwards.
            WorkflowAssociation previouslySelectedAssociation = SelectedAssociation;

            lvWorkflowAssociations.Items.Clear();

            if (workflowAssociationList.Count == 0)
            {
                // A placeholder row with no Tag; SelectedAssociation returns null for it.
                lvWorkflowAssociations.Items.Add("No workflow associations present");
                SetButtonStatus(false);
            }
            else
            {
                Model model = ControllerInstance.GetModelByDocumentKey(DocumentKey);

                Workflow workflow = null;
                foreach (WorkflowAssociation association in workflowAssociationList)
                {
                    // An association whose workflow is missing from the document model gets no
                    // row, but the buttons are still enabled below.
                    if (model.Workflows.ContainsKey(association.WorkflowId))
                    {
                        workflow = model.Workflows[association.WorkflowId];

                        ListViewItem item = this.lvWorkflowAssociations.Items.Add(association.Name);
                        // These keys name images that the designer registers in imageList1.
                        item.ImageKey = workflow.Linked ? "LinkedAssociation" : "Association";
                        item.SubItems.Add(association.Job.Name);
                        item.SubItems.Add(association.Job.DisplayId);

                        item.Tag = association;
                    }
                }

                SetButtonStatus(true);
            }

            OnUpdatedSelecteAssociation(previouslySelectedAssociation);
        }

        /// <summary>
        /// Reselects the association that has the given name, or the first row when the name is
        /// null or empty; Compare picks the first match among duplicate names, so with rows A, B
        /// and C and a previous B, index 1 is selected. Setting Selected raises
        /// SelectedIndexChanged, which refreshes the details.
        /// </summary>
        private void OnUpdatedSelecteAssociation(WorkflowAssociation association)
        {
            int index = 0;
            bool selectedFound = false;
            string associationName = (association == null) ? string.Empty : association.Name;

            // The associations are read from the rows, so that one with no row (its workflow
            // missing from the model) does not shift the index.
            foreach (WorkflowAssociation workflowAssociation in lvWorkflowAssociations.Items.Cast<ListViewItem>().Select(item => item.Tag).OfType<WorkflowAssociation>())
            {
                if (workflowAssociation.Name.Compare(associationName) || associationName.IsNullOrEmpty())
                {
                    lvWorkflowAssociations.Items[index].Selected = true;
                    selectedFound = true;
                    break;
                }

                index++;
            }

            // When the previous name is gone, for example after a delete, the first row is
            // selected. On an empty list that row is the "No workflow associations present" entry,
            // whose Tag is null, so SelectedAssociation stays null. With no row at all (every
            // association's workflow missing) the details are cleared below.
            if (!selectedFound && lvWorkflowAssociations.Items.Count > 0)
            {
                lvWorkflowAssociations.Items[0].Selected = true;
                selectedFound = true;
            }

            if (!selectedFound)
            {
                ClearWorkflowDetails();
            }
        }

        /// <summary>
        /// The rerun button sits in another panel but is switched together with the list buttons.
        /// </summary>
        private void SetButtonStatus(bool isEnable)
        {
            this.btnDeleteWorkflowAssociation.Enabled = isEnable;
            this.btnExport.Enabled = isEnable;
            this.btnEditWorkflowAssociation.Enabled = isEnable;
            this.btnRerun.Enabled = isEnable;
        }

        /// <summary>
        /// associationChanged is true for a new row and false for a radio toggle, which keeps the
        /// activities tree and the annotation and refreshes only the results and parameters.
        /// </summary>
        private void UpdateWorkflowDetails(WorkflowAssociation workflowAssociation, bool associationChanged)
        {
            if (doNotUpdateUI)
            {
                return;
            }

            if (workflowAssociation != null)
            {
                Workflow workflow = ControllerInstance.WorkflowById(DocumentKey, workflowAssociation.WorkflowId);

                // Set before UpdateRerunJob, which can clear isRerunPresent; SetResultControlState
                // sets it again from the new value.
                pnlOriginalToRerunSwitch.Visible = isRerunPresent;

                if (associationChanged)
                {
                    ctrWorkflowActivities.Refresh(workflow);
                    txtAnnotation.Text = workflowAssociation.Annotation;
                }

                // Completed is the default, so without a rerun, or with a completed one, the timer
                // is left as it is.
                WorkflowJobStatus jobStatus = WorkflowJobStatus.Completed;
                if (isRerunPresent && workflowAssociation.RerunJob.JobStatus != WorkflowJobStatus.Completed)
                {
                    // UpdateRerunJob may replace the rerun job, clear isRerunPresent and check
                    // rbtnOriginal, which runs rbtnOriginal_CheckedChanged again; the checks below
                    // then read the updated state.
                    jobStatus = UpdateRerunJob(workflowAssociation);
                    rerunTimer.Enabled = (jobStatus == WorkflowJobStatus.Running);
                }

                if (isRerunPresent && rbtnRerun.Checked)
                {
                    if (!handlingRerun)
                    {
                        ShowRerunResult(workflowAssociation.RerunJob);
                    }
                }
                else
                {
                    ShowOriginalJobResult(workflowAssociation.Job);
                }

                // ShowParameters reads SelectedAssociation rather than workflowAssociation, so it
                // relies on the two being the same row.
                ShowParameters(isRerunPresent && rbtnRerun.Checked);
            }
            else
            {
                ClearWorkflowDetails();
                txtAnnotation.Clear();
            }
        }

        /// <summary>
        /// Collects only activities that have at least one parameter, and passes the rerun job or
        /// the original job that supplies the values.
        /// </summary>
        private void ShowParameters(bool isRerun)
        {
            var selectedAssociation = this.SelectedAssociation;
            var workflow = ControllerInstance.WorkflowById(DocumentKey, selectedAssociation.WorkflowId);
            var activities = new List<WorkflowActivity>();
            foreach (var activity in workflow.Activities)
            {
                var activityParameters = workflow.GetActivityParameters(activity.Name);
                if (activityParameters.Count > 0)
                {
                    var wfActivity = new WorkflowActivity();
                    wfActivity.Name = activity.Name;
                    wfActivity.Label = activity.Label;
                    wfActivity.Parameters = activityParameters;
                    activities.Add(wfActivity);
                }
            }
            this.ctrParameters.UpdateParameters(activities, isRerun ? selectedAssociation.RerunJob.Job : selectedAssociation.Job);
        }

        /// <summary>
        /// Fetches the rerun job's current state and returns its status. With no server it shows an
        /// error, replaces the rerun job with a new RerunJob, falls back to the original view and
        /// returns Failed, so the callers stop the timer.
        /// </summary>
        private WorkflowJobStatus UpdateRerunJob(WorkflowAssociation association)
        {
            ITridentServer server = GetRerunServer(association);

            if (server == null)
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("InvalidRerunConnection"), MessageBoxIcon.Error);
                association.RerunJob = new RerunJob();
                isRerunPresent = false;
                // Checking this raises rbtnOriginal_CheckedChanged, which refreshes the details
                // for the original job.
                rbtnOriginal.Checked = true;

                return WorkflowJobStatus.Failed;
            }

            try
            {
                association.RerunJob.Job = server.GetJobById(association.RerunJob.JobId);
            }
            finally
            {
                // A new server is obtained on every call and is disposed here, also when the call
                // fails. The job data stays cached on the association.
                server.Dispose();
            }

            return association.RerunJob.JobStatus;
        }

        /// <summary>
        /// Running marks both output lists busy; Completed and PartiallyCompleted clear busy and
        /// show the outputs. Any other status, such as Failed, leaves the controls as they are.
        /// </summary>
        private void ShowRerunResult(RerunJob rerunJob)
        {
            switch (rerunJob.JobStatus)
            {
                case WorkflowJobStatus.Running:
                    {
                        ctrWorkflowOutput.IsBusy = true;
                        ctrDataProductOutput.IsBusy = true;
                    }
                    break;

                case WorkflowJobStatus.Completed:
                case WorkflowJobStatus.PartiallyCompleted:
                    {
                        ctrWorkflowOutput.IsBusy = false;
                        ctrDataProductOutput.IsBusy = false;
                        SetResultControlState(true);
                        // Recorded on the rerun job so that later code can tell whether it
                        // produced any output.
                        rerunJob.IsOutputPresent = rerunJob.Job.Outputs.Count > 0;
                        UpdateJobOuptut(rerunJob.Job.Outputs);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each output goes to exactly one control: with three outputs, one of them a data product,
        /// the workflow control gets two and the data product control one.
        /// </summary>
        private void UpdateJobOuptut(List<ShallowJobOutput> results)
        {
            IEnumerable<ShallowJobOutput> dataProducts = results.Where(output => output.IsDataProduct);
            IEnumerable<ShallowJobOutput> workflowOutputs = results.Where(output => !output.IsDataProduct);
            ctrWorkflowOutput.UpdateResult(workflowOutputs.ToList());
            ctrDataProductOutput.UpdateResult(dataProducts.ToList());
        }

        /// <summary>
        /// The original job's outputs are shown without any busy handling, because this job is not
        /// polled.
        /// </summary>
        private void ShowOriginalJobResult(WorkflowJob job)
        {
            this.UpdateJobOuptut(job.Outputs);
            SetResultControlState(false);
        }

        /// <summary>
        /// Refreshes the switch's visibility from isRerunPresent, which may have changed during
        /// UpdateRerunJob.
        /// </summary>
        private void SetResultControlState(bool isVisible)
        {
            pnlOriginalToRerunSwitch.Visible = isRerunPresent;
        }

        /// <summary>
        /// Null data, as when no output matches or no server is reachable, does nothing. Otherwise
        /// the file is written into a new temporary directory under its own name with its
        /// extension, and that extension lets the shell choose an application.
        /// </summary>
        private void OpenOutputWithDefaultApplication(byte[] data, string fileName)
        {
            if (data != null)
            {
                string path = Path.Combine(DirectoryHelper.CreateTemporaryDirectory(), fileName);

                StreamHelper.WriteToFile(path, data);

                StartProcess(path);
            }

            data = null;
        }

        /// <summary>
        /// UseShellExecute opens the file with the application registered for its type; ErrorDialog
        /// shows the system error dialog, owned by this pane, when the file cannot be opened.
        /// </summary>
        private void StartProcess(string path)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo(path);
            processStartInfo.UseShellExecute = true;
            processStartInfo.ErrorDialog = true;
            processStartInfo.ErrorDialogParentHandle = this.Handle;

            // Disposing the Process object only frees the handle; the application it started keeps
            // running.
            using (Process proc = new Process())
            {
                proc.StartInfo = processStartInfo;
                proc.Start();
            }

            Trace.WriteLine(("Started process for file " + path), TraceLevel.Info.ToString());
        }

        /// <summary>
        /// fileName comes in as the output name and, on a match, leaves with the output's Extension
        /// appended as is, so callers save or open it under the full name. Rerun outputs are
        /// downloaded from the rerun server by output id; original outputs are read from the
        /// document data store through the model's module for that id. Returns null when nothing is
        /// selected, no name matches or no server is available.
        /// </summary>
        private byte[] GetJobResultContent(ref string fileName)
        {
            byte[] fileData = null;
            WorkflowAssociation workflowAssociation = SelectedAssociation;
            if (workflowAssociation != null)
            {
                if (rbtnRerun.Checked)
                {
                    ITridentServer server = GetRerunServer(workflowAssociation);
                    if (server != null)
                    {
                        // The server is disposed also when the fetch fails.
                        using (server)
                        {
                            foreach (ShallowJobOutput output in workflowAssociation.RerunJob.Job.Outputs)
                            {
                                if (output.Name.Compare(fileName))
                                {
                                    fileName = fileName + output.Extension;
                                    JobOutput jobOuput = server.GetJobOutputById(output.Id);
                                    fileData = jobOuput.Contents;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("InvalidRerunConnection"), MessageBoxIcon.Error);
                        // Set again so that the next request goes back to the broker, since
                        // GetRerunServer cleared it after the failed attempt.
                        workflowAssociation.RerunJob.PromptForReconnect = true;
                    }
                }
                else
                {
                    foreach (ShallowJobOutput output in workflowAssociation.Job.Outputs)
                    {
                        if (output.Name.Compare(fileName))
                        {
                            fileName = fileName + output.Extension;

                            Model model = ControllerInstance.GetModelByDocumentKey(DocumentKey);
                            Guid moduleFileId = model.Modules[output.Id].File.Guid;
                            fileData = ControllerInstance.DataStore.GetFileData(DocumentKey, moduleFileId);
                            break;
                        }
                    }
                }
            }

            return fileData;
        }

        /// <summary>
        /// Contacts the broker only when PromptForReconnect is set, and returns null at once
        /// otherwise. A failed verification clears the flag, so the next call returns null without
        /// a new attempt. A returned server is owned and disposed by the caller.
        /// </summary>
        private ITridentServer GetRerunServer(WorkflowAssociation association)
        {
            ITridentServer server = null;
            if (association.RerunJob.PromptForReconnect)
            {
                server = ControllerInstance.ServerBroker.GetVerifiedServer(association.RerunJob.Connection);
                if (server == null)
                {
                    association.RerunJob.PromptForReconnect = false;
                }
            }

            return server;
        }

        private void btnEditWorkflowAssociation_Click(object sender, EventArgs e)
        {
            WorkflowAssociation association = SelectedAssociation;

            if (association != null)
            {
                // When CheckDocumentProtection returns true, nothing is edited.
                if (ControllerInstance.CheckDocumentProtection(DocumentKey))
                {
                    return;
                }

                using (EditAssociation formAssociation = new EditAssociation())
                {
                    formAssociation.Initialize(DocumentKey, ControllerInstance, association);
                    if (DialogResult.OK == formAssociation.ShowDialog(this))
                    {
                        // The changes are written onto the shared association object, and the
                        // controller is then told of them for the selected picture.
                        association.Name = formAssociation.AssociationName;
                        association.Annotation = formAssociation.Annotation;
                        ControllerInstance.AssociationChanged(DocumentKey, ControllerInstance.SelectedPicture);
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoAssociationSelected"));
            }
        }

        /// <summary>
        /// Each call makes a new temporary directory and writes each output under the file name the
        /// rerun job gives for its id. The paths are returned in the order of the outputs, and an
        /// empty list gives an empty result.
        /// </summary>
        private static IList<string> SaveJobOutputsToFile(List<JobOutput> jobOutputs, RerunJob job)
        {
            IList<string> filePaths = new List<string>();

            string applicationDataStoreFolder = DirectoryHelper.CreateTemporaryDirectory();
            string path;
            foreach (JobOutput output in jobOutputs)
            {
                path = Path.Combine(applicationDataStoreFolder, job.GetJobOutputFileName(output.Id));

                StreamHelper.WriteToFile(path, output.Contents);

                filePaths.Add(path);
            }

            return filePaths;
        }

        /// <summary>
        /// Works like the rerun overload, but the file names come from the original job's
        /// GetWorkflowOutputFileName.
        /// </summary>
        private static IList<string> SaveJobOutputsToFile(List<JobOutput> jobOutputs, WorkflowJob job)
        {
            IList<string> filePaths = new List<string>();

            string applicationDataStoreFolder = DirectoryHelper.CreateTemporaryDirectory();
            string path;
            foreach (JobOutput output in jobOutputs)
            {
                path = Path.Combine(applicationDataStoreFolder, job.GetWorkflowOutputFileName(output.Id));

                StreamHelper.WriteToFile(path, output.Contents);

                filePaths.Add(path);
            }

            return filePaths;
        }

        /// <summary>
        /// Builds "Activity.Name" and value pairs for the workflow's input or output parameters,
        /// such as "Reader.Path", with values from the original or the rerun job. Distinct then
        /// drops repeated entries by AppendixParameter's equality.
        /// </summary>
        private IList<AppendixParameter> GetRequiredParameters(WorkflowAssociation association, bool isInput, bool isOrginal)
        {
            IList<AppendixParameter> parameters = new List<AppendixParameter>();
            Workflow workflow = ControllerInstance.WorkflowById(DocumentKey, association.WorkflowId);
            WorkflowJob job = isOrginal ? association.Job : association.RerunJob.Job;
            string paramValue = string.Empty;
            JobParameter param;
            foreach (WorkflowParameter workflowParam in workflow.Parameters)
            {
                if (workflowParam.IsInput == isInput)
                {
                    param = job.GetParameter(workflowParam.BelongsToActivity, workflowParam.Name);
                    paramValue = ParameterHelper.GetValue(workflowParam, param);

                    parameters.Add(new AppendixParameter(workflowParam.BelongsToActivity + "." + workflowParam.Name, paramValue));
                }
            }

            return parameters.Distinct().ToList();
        }

        /// <summary>
        /// Runs on every row change. Changing the radio buttons here raises
        /// rbtnOriginal_CheckedChanged, which still updates isOrginal and the output controls, but
        /// its detail refresh returns early under doNotUpdateUI. A single full refresh with
        /// associationChanged true follows.
        /// </summary>
        private void lvWorkflowAssociations_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (doNotUpdateUI)
            {
                return;
            }

            WorkflowAssociation association = SelectedAssociation;

            doNotUpdateUI = true;
            // A rerun counts as present when its job id is not Guid.Empty; with no association the
            // original view is used.
            isRerunPresent = association == null ? false : association.RerunJob.JobId != Guid.Empty;

            if (isRerunPresent)
            {
                rbtnRerun.Checked = true;
            }
            else
            {
                rbtnOriginal.Checked = true;
            }

            doNotUpdateUI = false;

            UpdateWorkflowDetails(association, true);
        }

        /// <summary>
        /// isOrginal and the controls' IsRerunSelected are set before the refresh, so the output
        /// controls already know which job they show.
        /// </summary>
        private void rbtnOriginal_CheckedChanged(object sender, EventArgs e)
        {
            isOrginal = !rbtnRerun.Checked;
            this.ctrWorkflowOutput.IsRerunSelected = rbtnRerun.Checked;
            this.ctrDataProductOutput.IsRerunSelected = rbtnRerun.Checked;

            UpdateWorkflowDetails(SelectedAssociation, false);
        }

        /// <summary>
        /// The timer is turned off for the length of the tick and back on only while the rerun is
        /// still Running; after a failure or an exception it stays off until UpdateWorkflowDetails
        /// enables it again. Any association with a rerun id is polled, whatever its last status.
        /// </summary>
        private void RerunTimer_Tick(object sender, EventArgs e)
        {
            if (handlingRerun)
            {
                return;
            }

            try
            {
                // Set first, so that UpdateWorkflowDetails, if reached through a radio change
                // inside UpdateRerunJob, does not draw the rerun result a second time.
                handlingRerun = true;
                rerunTimer.Enabled = false;

                WorkflowAssociation association = SelectedAssociation;
                if (association != null && association.RerunJob.JobId != Guid.Empty)
                {
                    WorkflowJobStatus status = this.UpdateRerunJob(association);
                    if (rbtnRerun.Checked)
                    {
                        ShowRerunResult(association.RerunJob);
                    }

                    if (status == WorkflowJobStatus.Running)
                    {
                        rerunTimer.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowException(ex, this);
            }
            finally
            {
                handlingRerun = false;
            }
        }

        /// <summary>
        /// Ignores events for other documents and reloads the associations for the newly selected
        /// picture.
        /// </summary>
        private void Controller_OnPictureSelectionChanged(object sender, PictureSelectionChangedEventArgs e)
        {
            if (e.DocumentKey == DocumentKey)
            {
                this.workflowAssociationList = new List<WorkflowAssociation>();
                this.workflowAssociationList = ControllerInstance.GetAllWorkflowAssociations(DocumentKey, e.Picture);
                UpdateAssociatedWorkflows();
            }
        }

        /// <summary>
        /// Used to marshal UpdateAssociatedWorkflows onto the UI thread.
        /// </summary>
        private delegate void UIControllerDelegate();

        /// <summary>
        /// The list is built from the event's associations that belong to e.Picture; with no
        /// picture it stays empty and the placeholder row is shown.
        /// </summary>
        private void Controller_OnAssociationChanged(object sender, AssociationChangedEventArgs e)
        {
            if (e.DocumentKey == DocumentKey)
            {
                this.workflowAssociationList = new List<WorkflowAssociation>();

                if (e.Picture != null)
                {
                    for (int i = 0; i < e.Associations.Count; i++)
                    {
                        if (e.Picture.Equals(e.Associations[i].Picture))
                        {
                            this.workflowAssociationList.Add(e.Associations[i]);
                        }
                    }

                    ControllerInstance.SelectPictureByDocument(DocumentKey, e.Picture.Key);
                }

                // When the event arrives on another thread, the refresh is queued to the UI thread
                // and runs later; the new list is already in place by then.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new UIControllerDelegate(UpdateAssociatedWorkflows));
                    return;
                }
                UpdateAssociatedWorkflows();
            }
        }

        /// <summary>
        /// Finds the row with the same LocalId; when none is shown, nothing happens.
        /// </summary>
        private void Controller_OnRerunCompleted(object sender, RerunCompletedEventArgs e)
        {
            if (e.DocumentKey == DocumentKey)
            {
                WorkflowAssociation association = null;
                foreach (ListViewItem item in lvWorkflowAssociations.Items)
                {
                    association = item.Tag as WorkflowAssociation;
                    if (association != null && association.LocalId == e.Association.LocalId)
                    {
                        // The row is selected under doNotUpdateUI, so the selection handler does
                        // not decide isRerunPresent from the old rerun job before it has been
                        // replaced.
                        doNotUpdateUI = true;

                        isRerunPresent = true;
                        item.Selected = true;

                        doNotUpdateUI = false;

                        association.RerunJob = e.Association.RerunJob;

                        if (rbtnRerun.Checked)
                        {
                            UpdateWorkflowDetails(association, true);
                        }
                        else
                        {
                            // Checking rbtnRerun unchecks rbtnOriginal and raises its
                            // CheckedChanged, which performs the refresh.
                            rbtnRerun.Checked = true;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Exports an unlinked workflow with a null server. A linked one is exported only when a
        /// server was obtained; otherwise NoConnection is shown unless the user declined. The
        /// finally block disposes any server obtained.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            ITridentServer linkedServer = null;

            try
            {
                WorkflowAssociation association = SelectedAssociation;
                if (association != null)
                {
                    bool userCancelled;
                    Workflow workflow = ControllerInstance.WorkflowById(DocumentKey, association.WorkflowId);
                    linkedServer = GetTridentServerForLinkedWorkflow(workflow, out userCancelled);
                    if (linkedServer != null || !workflow.Linked)
                    {
                        ExportWorkflow(workflow.Id, workflow.Name, linkedServer);
                    }
                    else if (!userCancelled)
                    {
                        MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoConnection"), MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoAssociationSelected"));
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowException(ex, this);
            }
            finally
            {
                if (linkedServer != null)
                {
                    linkedServer.Dispose();
                }
            }
        }

        /// <summary>
        /// No confirmation is asked here; the controller removes the association by its LocalId.
        /// </summary>
        private void btnDeleteWorkflowAssociation_Click(object sender, EventArgs e)
        {
            WorkflowAssociation association = SelectedAssociation;
            if (association != null)
            {
                this.ControllerInstance.DeleteWorkflowAssociation(DocumentKey, association.LocalId);
            }
            else
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoAssociationSelected"));
            }
        }

        /// <summary>
        /// The suggested save name already carries the extension that GetJobResultContent appended.
        /// When the data is null it returns silently, because GetJobResultContent shows any error
        /// itself.
        /// </summary>
        private void OnSaveResultClicked(object sender, SelectedFileEventArgs e)
        {
            string fileName = e.FileName;
            if (!fileName.IsNullOrEmpty())
            {
                byte[] fileData = GetJobResultContent(ref fileName);

                if (fileData == null)
                {
                    return;
                }

                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.FileName = fileName;
                    if (saveDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        StreamHelper.WriteToFile(saveDialog.FileName, fileData);
                    }
                }

                fileData = null;
            }
            else
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoResultSelected"));
            }
        }

        /// <summary>
        /// An empty name is ignored silently here, unlike save and insert, which show
        /// NoResultSelected.
        /// </summary>
        private void OnResultDoubleClicked(object sender, SelectedFileEventArgs e)
        {
            if (!e.FileName.IsNullOrEmpty())
            {
                string fileName = e.FileName;
                byte[] fileData = GetJobResultContent(ref fileName);

                OpenOutputWithDefaultApplication(fileData, fileName);

                fileData = null;
            }
        }

        private void OnInsertResultClicked(object sender, SelectedFileEventArgs e)
        {
            if (!e.FileName.IsNullOrEmpty())
            {
                string fileName = e.FileName;
                OutputType outPutType = e.OutPutType;
                // The mode and the selection are taken before the modal form opens, so every later
                // step uses the same job.
                bool isOrginal = this.isOrginal;
                WorkflowAssociation selectedAssociation = this.SelectedAssociation;
                using (InsertResultIntoDocumentForm formInsertResult = new InsertResultIntoDocumentForm(fileName, outPutType, isOrginal, selectedAssociation))
                {
                    if (formInsertResult.ShowDialog(this) == DialogResult.OK)
                    {
                        if (formInsertResult.Failed == false)
                        {
                            AppendixResult appendixResult = new AppendixResult(selectedAssociation.Name, formInsertResult.Comment, outPutType, isOrginal);

                            if (!isOrginal)
                            {
                                appendixResult.ScheduledBy = selectedAssociation.RerunJob.Job.ScheduledBy;
                                appendixResult.ResultFilePaths = SaveJobOutputsToFile(formInsertResult.Outputs, selectedAssociation.RerunJob);
                            }
                            else
                            {
                                appendixResult.ScheduledBy = selectedAssociation.Job.ScheduledBy;
                                appendixResult.ResultFilePaths = SaveJobOutputsToFile(formInsertResult.Outputs, selectedAssociation.Job);
                            }

                            if (formInsertResult.InsertParameters)
                            {
                                appendixResult.RequiredInputParameters = GetRequiredParameters(selectedAssociation, true, isOrginal);
                                appendixResult.RequiredOutputParameters = GetRequiredParameters(selectedAssociation, false, isOrginal);
                            }

                            // Only with a single result is the first file's extension checked to
                            // mark the entry as an image.
                            if (formInsertResult.SingleResult)
                            {
                                FileInfo resultFile = new FileInfo(appendixResult.ResultFilePaths[0]);
                                appendixResult.IsImage = FileHelper.IsImageFile(resultFile.Extension);
                            }

                            ControllerInstance.AddAppendixEntry(appendixResult);
                            if (!isOrginal)
                            {
                                // Only a rerun job records that one of its results was inserted.
                                selectedAssociation.RerunJob.ResultInserted = true;
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoResultSelected"));
            }
        }

        /// <summary>
        /// Runs the rerun command and then tells the controller which association to rerun.
        /// </summary>
        private void btnRerun_Click(object sender, EventArgs e)
        {
            WorkflowAssociation association = SelectedAssociation;

            if (association != null)
            {
                RerunWorkflowCommand command = new RerunWorkflowCommand(this.ControllerInstance);
                command.Invoke(true);
                ControllerInstance.RerunClicked(DocumentKey, association);
            }
            else
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoAssociationSelected"));
            }
        }

        /// <summary>
        /// The position is a flag set; Left or Right gives the stacked layout, and any other value
        /// gives the side-by-side one.
        /// </summary>
        public void SetDockPosition(TaskPaneDockPositions dockPosition)
        {
            if ((dockPosition & (TaskPaneDockPositions.Left | TaskPaneDockPositions.Right)) != 0)
            {
                SetVertical(true);
            }
            else
            {
                SetVertical(false);
            }
        }

        /// <summary>
        /// Orientation.Horizontal stacks the panels one above the other. Both splitters are first
        /// moved to the minimum size along the current dimension, so the distance is small when the
        /// orientation flips. Then both get a third of the pane's height or width, such as 200 for
        /// a 600-pixel high pane.
        /// </summary>
        private void SetVertical(bool controlIsVertical)
        {
            SuspendLayout();
            int horizontalSplitPosition = 0;
            if (controlIsVertical)
            {
                splitContainer1.SplitterDistance = splitContainer1.MinimumSize.Height;
                splitContainer2.SplitterDistance = splitContainer2.MinimumSize.Height;

                horizontalSplitPosition = this.Height / 3;
            }
            else
            {
                splitContainer1.SplitterDistance = splitContainer1.MinimumSize.Width;
                splitContainer2.SplitterDistance = splitContainer2.MinimumSize.Width;

                horizontalSplitPosition = this.Width / 3;
            }

            splitContainer1.Orientation = controlIsVertical ? Orientation.Horizontal : Orientation.Vertical;
            splitContainer2.Orientation = controlIsVertical ? Orientation.Horizontal : Orientation.Vertical;

            splitContainer1.SplitterDistance = horizontalSplitPosition;
            splitContainer2.SplitterDistance = horizontalSplitPosition;
            ResumeLayout();
        }

        /// <summary>
        /// A call through an IDisposable reference reaches this method, which detaches the
        /// controller events and calls base.Disposing. The Dispose(bool) override is the path that
        /// also disposes the designer components.
        /// </summary>
        void IDisposable.Dispose()
        {
            Disposing(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag limits detaching to one run; with disposing false only the flag is
        /// set.
        /// </summary>
        private void Disposing(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    ControllerInstance.OnPictureSelectionChanged -= Controller_OnPictureSelectionChanged;
                    ControllerInstance.OnAssociationChanged -= Controller_OnAssociationChanged;
                    ControllerInstance.OnRerunCompleted -= Controller_OnRerunCompleted;
                    base.Disposing();
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Disposing components also disposes the image lists, the tooltip and rerunTimer, so the
        /// timer stops ticking before the events are detached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            Disposing(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: rbtnOriginal starts checked, rerunTimer starts enabled at
        /// 2000 ms, and imageList1 registers the Association and LinkedAssociation keys used for
        /// the list rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAssociatedWorkflowsTaskPane));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvWorkflowAssociations = new System.Windows.Forms.ListView();
            this.nameColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.jobColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.JobIdColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnDeleteWorkflowAssociation = new System.Windows.Forms.Button();
            this.btnEditWorkflowAssociation = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabctrWorkflowDetails = new Microsoft.TridentWordAddIn.Presentation.CustomTabControl();
            this.tabpageWorkflowActivities = new System.Windows.Forms.TabPage();
            this.ctrWorkflowActivities = new Microsoft.TridentWordAddIn.Presentation.WorkflowActivitiesUserControl();
            this.tabpageAnnotation = new System.Windows.Forms.TabPage();
            this.txtAnnotation = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRerun = new System.Windows.Forms.Button();
            this.pnlBottomMain = new System.Windows.Forms.Panel();
            this.pnlBottomTabControl = new System.Windows.Forms.Panel();
            this.tabctrResults = new Microsoft.TridentWordAddIn.Presentation.CustomTabControl();
            this.outputtabPage = new System.Windows.Forms.TabPage();
            this.ctrWorkflowOutput = new Microsoft.TridentWordAddIn.Presentation.OuputUserControl();
            this.dataProductTabPage = new System.Windows.Forms.TabPage();
            this.ctrDataProductOutput = new Microsoft.TridentWordAddIn.Presentation.OuputUserControl();
            this.ParametertabPage = new System.Windows.Forms.TabPage();
            this.ctrParameters = new Microsoft.TridentWordAddIn.Presentation.WorkflowParametersUserControl();
            this.pnlOriginalToRerunSwitch = new System.Windows.Forms.Panel();
            this.rbtnRerun = new System.Windows.Forms.RadioButton();
            this.rbtnOriginal = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.imlResult = new System.Windows.Forms.ImageList(this.components);
            this.saveDescriptionFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.rerunTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabctrWorkflowDetails.SuspendLayout();
            this.tabpageWorkflowActivities.SuspendLayout();
            this.tabpageAnnotation.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlBottomMain.SuspendLayout();
            this.pnlBottomTabControl.SuspendLayout();
            this.tabctrResults.SuspendLayout();
            this.outputtabPage.SuspendLayout();
            this.dataProductTabPage.SuspendLayout();
            this.ParametertabPage.SuspendLayout();
            this.pnlOriginalToRerunSwitch.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvWorkflowAssociations);
            this.splitContainer1.Panel1.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // lvWorkflowAssociations
            // 
            this.lvWorkflowAssociations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.jobColumnHeader,
            this.JobIdColumnHeader});
            resources.ApplyResources(this.lvWorkflowAssociations, "lvWorkflowAssociations");
            this.lvWorkflowAssociations.FullRowSelect = true;
            this.lvWorkflowAssociations.HideSelection = false;
            this.lvWorkflowAssociations.MultiSelect = false;
            this.lvWorkflowAssociations.Name = "lvWorkflowAssociations";
            this.lvWorkflowAssociations.ShowItemToolTips = true;
            this.lvWorkflowAssociations.SmallImageList = this.imageList1;
            this.toolTip.SetToolTip(this.lvWorkflowAssociations, resources.GetString("lvWorkflowAssociations.ToolTip"));
            this.lvWorkflowAssociations.UseCompatibleStateImageBehavior = false;
            this.lvWorkflowAssociations.View = System.Windows.Forms.View.Details;
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // jobColumnHeader
            // 
            resources.ApplyResources(this.jobColumnHeader, "jobColumnHeader");
            // 
            // JobIdColumnHeader
            // 
            resources.ApplyResources(this.JobIdColumnHeader, "JobIdColumnHeader");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "data");
            this.imageList1.Images.SetKeyName(1, "delete");
            this.imageList1.Images.SetKeyName(2, "edit");
            this.imageList1.Images.SetKeyName(3, "insertResults");
            this.imageList1.Images.SetKeyName(4, "export");
            this.imageList1.Images.SetKeyName(5, "workflow");
            this.imageList1.Images.SetKeyName(6, "ActivitesIcon.png");
            this.imageList1.Images.SetKeyName(7, "saveToDisk");
            this.imageList1.Images.SetKeyName(8, "runToStop");
            this.imageList1.Images.SetKeyName(9, "Association");
            this.imageList1.Images.SetKeyName(10, "LinkedAssociation");
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnExport);
            this.panelButtons.Controls.Add(this.btnDeleteWorkflowAssociation);
            this.panelButtons.Controls.Add(this.btnEditWorkflowAssociation);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.ImageList = this.imageList1;
            this.btnExport.Name = "btnExport";
            this.toolTip.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.UseCompatibleTextRendering = true;
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnDeleteWorkflowAssociation
            // 
            resources.ApplyResources(this.btnDeleteWorkflowAssociation, "btnDeleteWorkflowAssociation");
            this.btnDeleteWorkflowAssociation.ImageList = this.imageList1;
            this.btnDeleteWorkflowAssociation.Name = "btnDeleteWorkflowAssociation";
            this.toolTip.SetToolTip(this.btnDeleteWorkflowAssociation, resources.GetString("btnDeleteWorkflowAssociation.ToolTip"));
            this.btnDeleteWorkflowAssociation.UseVisualStyleBackColor = true;
            this.btnDeleteWorkflowAssociation.Click += new System.EventHandler(this.btnDeleteWorkflowAssociation_Click);
            // 
            // btnEditWorkflowAssociation
            // 
            resources.ApplyResources(this.btnEditWorkflowAssociation, "btnEditWorkflowAssociation");
            this.btnEditWorkflowAssociation.ImageList = this.imageList1;
            this.btnEditWorkflowAssociation.Name = "btnEditWorkflowAssociation";
            this.toolTip.SetToolTip(this.btnEditWorkflowAssociation, resources.GetString("btnEditWorkflowAssociation.ToolTip"));
            this.btnEditWorkflowAssociation.UseVisualStyleBackColor = true;
            this.btnEditWorkflowAssociation.Click += new System.EventHandler(this.btnEditWorkflowAssociation_Click);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tabctrWorkflowDetails);
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.pnlBottomMain);
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            // 
            // tabctrWorkflowDetails
            // 
            this.tabctrWorkflowDetails.Controls.Add(this.tabpageWorkflowActivities);
            this.tabctrWorkflowDetails.Controls.Add(this.tabpageAnnotation);
            resources.ApplyResources(this.tabctrWorkflowDetails, "tabctrWorkflowDetails");
            this.tabctrWorkflowDetails.ImageList = this.imageList1;
            this.tabctrWorkflowDetails.Name = "tabctrWorkflowDetails";
            this.tabctrWorkflowDetails.SelectedIndex = 0;
            this.tabctrWorkflowDetails.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // tabpageWorkflowActivities
            // 
            this.tabpageWorkflowActivities.BackColor = System.Drawing.Color.Transparent;
            this.tabpageWorkflowActivities.Controls.Add(this.ctrWorkflowActivities);
            resources.ApplyResources(this.tabpageWorkflowActivities, "tabpageWorkflowActivities");
            this.tabpageWorkflowActivities.Name = "tabpageWorkflowActivities";
            this.tabpageWorkflowActivities.UseVisualStyleBackColor = true;
            // 
            // ctrWorkflowActivities
            // 
            resources.ApplyResources(this.ctrWorkflowActivities, "ctrWorkflowActivities");
            this.ctrWorkflowActivities.Name = "ctrWorkflowActivities";
            // 
            // tabpageAnnotation
            // 
            this.tabpageAnnotation.BackColor = System.Drawing.Color.Transparent;
            this.tabpageAnnotation.Controls.Add(this.txtAnnotation);
            resources.ApplyResources(this.tabpageAnnotation, "tabpageAnnotation");
            this.tabpageAnnotation.Name = "tabpageAnnotation";
            this.tabpageAnnotation.UseVisualStyleBackColor = true;
            // 
            // txtAnnotation
            // 
            this.txtAnnotation.BackColor = System.Drawing.SystemColors.Window;
            this.txtAnnotation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtAnnotation, "txtAnnotation");
            this.txtAnnotation.Name = "txtAnnotation";
            this.txtAnnotation.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.btnRerun);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnRerun
            // 
            resources.ApplyResources(this.btnRerun, "btnRerun");
            this.btnRerun.ImageList = this.imageList1;
            this.btnRerun.Name = "btnRerun";
            this.toolTip.SetToolTip(this.btnRerun, resources.GetString("btnRerun.ToolTip"));
            this.btnRerun.UseVisualStyleBackColor = false;
            this.btnRerun.Click += new System.EventHandler(this.btnRerun_Click);
            // 
            // pnlBottomMain
            // 
            this.pnlBottomMain.Controls.Add(this.pnlBottomTabControl);
            this.pnlBottomMain.Controls.Add(this.pnlOriginalToRerunSwitch);
            resources.ApplyResources(this.pnlBottomMain, "pnlBottomMain");
            this.pnlBottomMain.Name = "pnlBottomMain";
            // 
            // pnlBottomTabControl
            // 
            this.pnlBottomTabControl.Controls.Add(this.tabctrResults);
            resources.ApplyResources(this.pnlBottomTabControl, "pnlBottomTabControl");
            this.pnlBottomTabControl.Name = "pnlBottomTabControl";
            // 
            // tabctrResults
            // 
            this.tabctrResults.Controls.Add(this.outputtabPage);
            this.tabctrResults.Controls.Add(this.dataProductTabPage);
            this.tabctrResults.Controls.Add(this.ParametertabPage);
            resources.ApplyResources(this.tabctrResults, "tabctrResults");
            this.tabctrResults.ImageList = this.imageList1;
            this.tabctrResults.Name = "tabctrResults";
            this.tabctrResults.SelectedIndex = 0;
            this.tabctrResults.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // outputtabPage
            // 
            this.outputtabPage.Controls.Add(this.ctrWorkflowOutput);
            resources.ApplyResources(this.outputtabPage, "outputtabPage");
            this.outputtabPage.Name = "outputtabPage";
            this.outputtabPage.UseVisualStyleBackColor = true;
            // 
            // ctrWorkflowOutput
            // 
            resources.ApplyResources(this.ctrWorkflowOutput, "ctrWorkflowOutput");
            this.ctrWorkflowOutput.IsBusy = false;
            this.ctrWorkflowOutput.IsRerunSelected = false;
            this.ctrWorkflowOutput.Message = "No workflow ouputs present for selected association.";
            this.ctrWorkflowOutput.Name = "ctrWorkflowOutput";
            this.ctrWorkflowOutput.OutPutType = Microsoft.TridentWordAddIn.Common.OutputType.WorkflowOutput;
            // 
            // dataProductTabPage
            // 
            this.dataProductTabPage.BackColor = System.Drawing.Color.Transparent;
            this.dataProductTabPage.Controls.Add(this.ctrDataProductOutput);
            resources.ApplyResources(this.dataProductTabPage, "dataProductTabPage");
            this.dataProductTabPage.Name = "dataProductTabPage";
            this.dataProductTabPage.UseVisualStyleBackColor = true;
            // 
            // ctrDataProductOutput
            // 
            resources.ApplyResources(this.ctrDataProductOutput, "ctrDataProductOutput");
            this.ctrDataProductOutput.IsBusy = false;
            this.ctrDataProductOutput.IsRerunSelected = false;
            this.ctrDataProductOutput.Message = "No Data Products present for selected association.";
            this.ctrDataProductOutput.Name = "ctrDataProductOutput";
            this.ctrDataProductOutput.OutPutType = Microsoft.TridentWordAddIn.Common.OutputType.WorkflowOutput;
            // 
            // ParametertabPage
            // 
            this.ParametertabPage.Controls.Add(this.ctrParameters);
            resources.ApplyResources(this.ParametertabPage, "ParametertabPage");
            this.ParametertabPage.Name = "ParametertabPage";
            this.ParametertabPage.UseVisualStyleBackColor = true;
            // 
            // ctrParameters
            // 
            resources.ApplyResources(this.ctrParameters, "ctrParameters");
            this.ctrParameters.Name = "ctrParameters";
            // 
            // pnlOriginalToRerunSwitch
            // 
            this.pnlOriginalToRerunSwitch.Controls.Add(this.rbtnRerun);
            this.pnlOriginalToRerunSwitch.Controls.Add(this.rbtnOriginal);
            this.pnlOriginalToRerunSwitch.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlOriginalToRerunSwitch, "pnlOriginalToRerunSwitch");
            this.pnlOriginalToRerunSwitch.Name = "pnlOriginalToRerunSwitch";
            // 
            // rbtnRerun
            // 
            resources.ApplyResources(this.rbtnRerun, "rbtnRerun");
            this.rbtnRerun.Name = "rbtnRerun";
            this.rbtnRerun.TabStop = true;
            this.toolTip.SetToolTip(this.rbtnRerun, resources.GetString("rbtnRerun.ToolTip"));
            this.rbtnRerun.UseVisualStyleBackColor = true;
            // 
            // rbtnOriginal
            // 
            resources.ApplyResources(this.rbtnOriginal, "rbtnOriginal");
            this.rbtnOriginal.Checked = true;
            this.rbtnOriginal.Name = "rbtnOriginal";
            this.rbtnOriginal.TabStop = true;
            this.toolTip.SetToolTip(this.rbtnOriginal, resources.GetString("rbtnOriginal.ToolTip"));
            this.rbtnOriginal.UseVisualStyleBackColor = true;
            this.rbtnOriginal.CheckedChanged += new System.EventHandler(this.rbtnOriginal_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // imlResult
            // 
            this.imlResult.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imlResult, "imlResult");
            this.imlResult.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // saveDescriptionFileDialog
            // 
            this.saveDescriptionFileDialog.RestoreDirectory = true;
            resources.ApplyResources(this.saveDescriptionFileDialog, "saveDescriptionFileDialog");
            // 
            // rerunTimer
            // 
            this.rerunTimer.Enabled = true;
            this.rerunTimer.Interval = 2000;
            this.rerunTimer.Tick += new System.EventHandler(this.RerunTimer_Tick);
            // 
            // ViewAssociatedWorkflowsTaskPane
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ViewAssociatedWorkflowsTaskPane";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.tabctrWorkflowDetails.ResumeLayout(false);
            this.tabpageWorkflowActivities.ResumeLayout(false);
            this.tabpageAnnotation.ResumeLayout(false);
            this.tabpageAnnotation.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.pnlBottomMain.ResumeLayout(false);
            this.pnlBottomTabControl.ResumeLayout(false);
            this.tabctrResults.ResumeLayout(false);
            this.outputtabPage.ResumeLayout(false);
            this.dataProductTabPage.ResumeLayout(false);
            this.ParametertabPage.ResumeLayout(false);
            this.pnlOriginalToRerunSwitch.ResumeLayout(false);
            this.pnlOriginalToRerunSwitch.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
