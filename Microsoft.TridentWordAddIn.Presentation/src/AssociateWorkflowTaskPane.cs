using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class will hold controls which will be docekd in a wrapper control representing
    /// Associate workflow tab in word word task pane
    /// </summary>

    public partial class AssociateWorkflowTaskPane : BaseUserControl, ITaskPaneControl, IDisposable
    {
        #region Class fields

        /// <summary>
        /// This is set on the UI thread by Cancel and read by AfterAssociationEnd only after the
        /// worker has ended.
        /// </summary>
        bool isAssociationCanceled;
        bool isError;
        WorkflowJob selectedJob;
        Workflow selectedWorkflow;
        WorkflowAssociation workflowAssociation;
        Thread asyncAssociation;
        PictureRange range;

        /// <summary>
        /// This is used to post status text from the worker thread to the UI thread.
        /// </summary>
        private delegate void UICallerDelegate(string message);

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AssociateWorkflowTaskPane()
        {
            base.Initialize(false);
            InitializeComponent();
            InitializeUserControls();
            // These handlers are removed again in Disposing.
            ControllerInstance.OnAssociationChanged += Controller_OnAssociationChanged;
            ControllerInstance.OnDocumentClosing += Controller_OnDocumentClosing;
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// This property specifies if this control is operating in association
        ///  mode or publish mode
        /// </summary>
        public TaskPaneKey AssociationMode
        {
            // PublishDocument inserts a link at the current range. Every other mode needs a
            // selected picture in the document.
            get;
            set;
        }

        #endregion

        #region Methods

        void InitializeUserControls()
        {
            ctrSelectWorkflow.OnSelectedJobChanged += ctrSelectWorkflow_OnSelectedJobChanged;
            ctrSelectWorkflow.OnJobsUpdated += ctrSelectWorkflow_OnJobListUpdate;
            ctrSelectWorkflow.OnJobDoubleClicked += ctrSelectWorkflow_OnJobDoubleClicked;
            ctrSelectWorkflow.Initialize(true);
        }

        /// <summary>
        /// This method provides abstraction on the messages to be shown 
        /// on the status bar
        /// </summary>
        /// <param name="message">Message to be updated on status bar</param>
        void StatusMessage(string message)
        {
            toolStriplblStatus.Text = message;
        }

        /// <summary>
        /// Starts workflow association by calling controller associate workflow api.
        /// </summary>
        void StartWorkflowAssociation()
        {
            isError = false;
            ITridentServer server = new TridentServer();

            try
            {
                server.CurrentTridentConnection = ControllerInstance.CurrentConnection;
                // A clone is passed so the worker never shares the Workflow instance that the UI
                // can still change.
                ControllerInstance.AssociateWorkflow(
                    DocumentKey, selectedWorkflow.Clone() as Workflow, workflowAssociation, server);
            }
            catch (ThreadAbortException)
            {
                // As it was user initiated cancellation
                isError = true;
            }
            catch (ConnectionFailedException exception)
            {
                isError = true;
                MessageBoxHelper.ShowDefault(exception.Message, MessageBoxIcon.Error);
            }
            catch (Exception exception)
            {
                isError = true;
                // The exception dialog is posted to the UI thread, and the worker carries on into
                // finally without waiting for it.
                this.BeginInvoke(new ShowMessageDelegate(MessageBoxHelper.ShowException), exception, this);
            }
            finally
            {
                // The server is disposed on every exit, including a user abort.
                server.Dispose();
            }
        }

        /// <summary>
        /// Actions to be performed before starting association
        /// </summary>
        void BeforeAssociationBegin()
        {
            // The progress handler is attached and the model transaction opened before the worker
            // starts. Every path through AfterAssociationEnd then either rolls back or commits
            // that transaction.
            ControllerInstance.AssociationProgress += Controller_AssociationProgress;
            ControllerInstance.BeginModelTransaction(DocumentKey);

            btnSave.Enabled = false;
            btnCancel.Enabled = true;
            splitContainerTop.Enabled = false;
            pnlStoreWorkflow.Enabled = false;
            isAssociationCanceled = false;
        }

        /// <summary>
        /// Actions to be performed at end of association
        /// </summary>
        void AfterAssociationEnd()
        {
            ControllerInstance.AssociationProgress -= Controller_AssociationProgress;

            btnSave.Enabled = true;
            btnCancel.Enabled = false;
            splitContainerTop.Enabled = true;
            pnlStoreWorkflow.Enabled = true;

            // This is checked before isError because a user abort sets both flags, and the cancel
            // message should win.
            if (isAssociationCanceled)
            {
                this.StatusMessage("Workflow association cancelled by user");
                ControllerInstance.RollbackModelTransaction(DocumentKey);
                return;
            }

            if (this.isError)
            {
                StatusMessage("Workflow association failed");
                ControllerInstance.RollbackModelTransaction(DocumentKey);
                return;
            }

            if (this.AssociationMode == TaskPaneKey.PublishDocument)
            {
                // In publish mode the link is inserted at the stored range before the commit, so
                // it is part of the same transaction.
                ControllerInstance.InsertTridentLink(DocumentKey, range, this.workflowAssociation);
            }

            ControllerInstance.CommitModelTransaction(DocumentKey);
            // This is raised only after a successful commit. Controller_OnAssociationChanged
            // reacts to it by refreshing the job list.
            ControllerInstance.AssociationChanged(DocumentKey, this.workflowAssociation.Picture);
        }

        /// <summary>
        /// Creates workflow association
        /// </summary>
        /// <returns>Created workflow association</returns>
        WorkflowAssociation CreateWorkflowAssociation()
        {
            // Linked is taken from the radio buttons before validation. WorkflowExists may flip it
            // back to match an existing copy in the document.
            this.selectedWorkflow.Linked = rbnReferToServer.Checked;

            var association = new WorkflowAssociation()
            {
                Name = ctrAnnotation.AssociationName,
                Annotation = ctrAnnotation.Annotation,
                Job = this.selectedJob
            };

            return association;
        }

        bool ValidationForAssociation(DocumentPicture picture)
        {
            // A protected document stops validation without showing a warning from this method.
            if (ControllerInstance.CheckDocumentProtection(DocumentKey))
            {
                return false;
            }

            string errorMessage = string.Empty;

            string associationName = ctrAnnotation.AssociationName;
            // Trimming makes a name made only of spaces count as blank. The duplicate check below
            // still uses the untrimmed name and an exact, case-sensitive comparison.
            if (associationName != null)
                associationName = associationName.Trim();

            // A null picture is accepted only in publish mode. The next branch is reached in other
            // modes only when a picture is present, so it is not dereferenced while null.
            if (picture == null && AssociationMode != TaskPaneKey.PublishDocument)
            {
                errorMessage = ResourceFetcher.GetString("ImageNotSelected");
            }
            else if (AssociationMode != TaskPaneKey.PublishDocument && picture.AppendixPicture)
            {
                errorMessage = ResourceFetcher.GetString("AssociationWithRerunResult");
            }
            else if (associationName.IsNullOrEmpty())
            {
                errorMessage = ResourceFetcher.GetString("AssociationNameBlank");
            }
            else if (this.AssociationExistsByName(ctrAnnotation.AssociationName))
            {
                errorMessage = string.Format(ResourceFetcher.GetString("AssociationByNameAlreadyExists")
                                        , ctrAnnotation.AssociationName);
            }
            else if(ControllerInstance.IsTransactionActive(DocumentKey))
            {
                errorMessage = ResourceFetcher.GetString("JobExecutionInProgress");
            }

            // Error
            if (errorMessage.Length > 0)
            {
                MessageBoxHelper.ShowDefault(errorMessage, MessageBoxIcon.Warning);
                return false;
            }

            // No error... Check if workflow already exists
            this.WorkflowExists();

            return true;
        }

        /// <summary>
        /// This function will check if currentAssociation exists in current word doc.
        /// </summary>
        /// <returns>true if it exists, false if it does not</returns>
        bool AssociationExistsByName(string associationName)
        {
            var associations = ControllerInstance.GetAllWorkflowAssociations(DocumentKey);
            var associationCollection = from assoc in associations
                                        where associationName == assoc.Name
                                        select assoc;

            if (associationCollection.ToList().Count > 0) //association already exists by this name
            {
                return true;
            }

            else
            {
                return false;
            }
        }

        /// <summary>
        /// This function will check for duplicate workflow.
        /// </summary>
        /// If the workflow already exists in the document, ask the user if they would like to overwrite the store
        /// setting for the existing workflows  with the setting for the current workflow.
        void WorkflowExists()
        {
            Model model = ControllerInstance.GetModelByDocumentKey(DocumentKey);

            // A prompt appears only when the same workflow Id is already in the document with the
            // opposite store setting. Answering No adopts the existing setting, and Yes keeps the
            // new one.
            if (model.Workflows.ContainsKey(this.selectedWorkflow.Id))
            {
                Workflow existingWorkflow = model.Workflows[this.selectedWorkflow.Id];

                if (existingWorkflow.Linked && !this.selectedWorkflow.Linked)
                {
                    DialogResult result = MessageBoxHelper.ShowYesNo(
                        string.Format(ResourceFetcher.GetString("LinkedWorkflowExists"), selectedWorkflow.Id));

                    if (DialogResult.No == result)
                    {
                        rbnReferToServer.Checked = true;
                        this.selectedWorkflow.Linked = true;
                    }
                }
                else if (!existingWorkflow.Linked && this.selectedWorkflow.Linked)
                {
                    DialogResult result = MessageBoxHelper.ShowYesNo(
                        string.Format(ResourceFetcher.GetString("StoredWorkflowExists"), selectedWorkflow.Id));

                    if (DialogResult.No == result)
                    {
                        rbnStoreInDocument.Checked = true;
                        this.selectedWorkflow.Linked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets picture on which the association is to be performed.
        /// </summary>
        /// <param name="association">Workflow association which holds information about picture affected</param>
        void GetPictureInformation(WorkflowAssociation association)
        {
            // In publish mode only the range is recorded and Picture stays unset. Other modes take
            // the currently selected picture.
            if (this.AssociationMode == TaskPaneKey.PublishDocument)
            {
                this.range = ControllerInstance.Range;
                return;
            }

            association.Picture = ControllerInstance.SelectedPicture;
        }

        /// <summary>
        /// Event when selected job changes in select workflow user control
        /// </summary>
        void ctrSelectWorkflow_OnSelectedJobChanged(object sender, SelectedJobChangedEventArgs e)
        {
            this.selectedJob = e.Job;
            // A copy is kept so changes to Linked never touch the workflow held by the selection
            // control.
            this.selectedWorkflow = e.Workflow == null ? null : e.Workflow.Clone() as Workflow;
            ctrWorkflowActivities.Refresh(e.Workflow);
        }

        /// <summary>
        /// Event when job list gets updated in select workflow user control
        /// </summary>
        void ctrSelectWorkflow_OnJobListUpdate(object sender, JobsUpdatedEventArgs e)
        {
            // Save stays disabled while the job list is empty.
            this.btnSave.Enabled = (e.Count != 0);
            ctrWorkflowActivities.Refresh(null);
        }

        void ctrSelectWorkflow_OnJobDoubleClicked(object sender, EventArgs e)
        {
            if (this.selectedJob != null)
            {
                // Index 1 is the Workflow Activities tab.
                tabctrWorkflowAndParamaters.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Event to handle association being changed.
        /// </summary>
        void Controller_OnAssociationChanged(object sender, AssociationChangedEventArgs e)
        {
            if (this.DocumentKey == e.DocumentKey)
                ctrSelectWorkflow.RefreshJobs(true);
        }

        /// <summary>
        /// Save button click event
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            if (this.selectedJob == null)
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("NoAssociationSelected"));
                return;
            }

            this.workflowAssociation = this.CreateWorkflowAssociation();
            GetPictureInformation(this.workflowAssociation);

            if (!ValidationForAssociation(this.workflowAssociation.Picture))
            {
                return;
            }

            this.BeforeAssociationBegin();

            // SetApartmentState only takes effect before Start, so the STA apartment is set first.
            // The worker runs the controller's AssociateWorkflow while the UI thread stays
            // responsive.
            this.asyncAssociation = new Thread(this.StartWorkflowAssociation);
            this.asyncAssociation.Name = "Associate Workflow";
            this.asyncAssociation.SetApartmentState(ApartmentState.STA);
            this.asyncAssociation.Start();

            //Start progress update
            this.timerProgress.Start();
        }

        /// <summary>
        /// Cancel button click event
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            if (this.asyncAssociation != null)
            {
                isAssociationCanceled = true;
                this.StatusMessage("Cancelling workflow association...");
                // Abort raises ThreadAbortException inside StartWorkflowAssociation, which sets
                // isError. The cancel flag is set before the abort so AfterAssociationEnd reports
                // a cancel rather than a failure.
                this.asyncAssociation.Abort();
            }
        }

        /// <summary>
        /// Event fired by controller when association progress is updated.
        /// </summary>
        void Controller_AssociationProgress(object sender, ProgressEventArgs e)
        {
            if (e.DocumentKey == this.DocumentKey)
            {
                // This event is raised from the worker thread, so the status update is posted to
                // the UI thread. The controller serves several documents, so only events for this
                // DocumentKey are shown.
                this.BeginInvoke(new UICallerDelegate(this.StatusMessage), e.StatusMessage);
            }
        }

        /// <summary>
        /// Keeps track of asynchronous association progress
        /// </summary>
        void timerProgress_Tick(object sender, EventArgs e)
        {
            // The timer ticks every 1000 ms on the UI thread. Once the worker has ended, commit or
            // rollback and re-enabling the controls happen on the UI thread, never on the worker.
            if (!this.asyncAssociation.IsAlive)
            {
                this.timerProgress.Stop();
                this.AfterAssociationEnd();
            }
        }

        /// <summary>
        /// Event fired by controller on document closing
        /// </summary>
        public void Controller_OnDocumentClosing(object sender, BaseEventArgs e)
        {
            if (e.DocumentKey == this.DocumentKey)
            {
                this.asyncAssociation.CancelThread();
            }
        }

        /// <summary>
        /// Sets docked position of the control
        /// </summary>
        /// <param name="dockPosition">Docked Horizontal or Vertical</param>
        public void SetDockPosition(TaskPaneDockPositions dockPosition)
        {
            // The dock value is a flag set, so either left or right docking gives the vertical
            // layout.
            if ((dockPosition & (TaskPaneDockPositions.Right | TaskPaneDockPositions.Left)) != 0)
            {
                this.SetVertical(true);
            }
            else
            {
                this.SetVertical(false);
            }
        }

        void SetVertical(bool controlIsVertical)
        {
            this.SuspendLayout();

            // Both splitters are reset to the minimum size first. That way a distance that fitted
            // the old orientation is not carried into the new one before the orientation changes.
            int minimumDimension = (controlIsVertical ? this.splitContainerTop.MinimumSize.Height : this.splitContainerTop.MinimumSize.Width);
            splitContainerBottom.SplitterDistance = minimumDimension;
            splitContainerTop.SplitterDistance = minimumDimension;

            var newOrientation = controlIsVertical ? Orientation.Horizontal : Orientation.Vertical;
            splitContainerTop.Orientation = newOrientation;
            splitContainerBottom.Orientation = newOrientation;

            if (controlIsVertical)
            {
                pnlStoreWorkflow.Dock = DockStyle.Top;
                // For example, with a Height of 677 this gives 561, then 338 for the top splitter
                // and 67 for the bottom splitter.
                splitContainerComplete.SplitterDistance = (int)(this.Height * 0.83); //Set the usable size of the top to be 83% of the entire Height
                splitContainerTop.SplitterDistance = (int)(this.Height * 0.5); //Set the usable size of the top Workflow Panel to 50% of the entire height
                splitContainerBottom.SplitterDistance = (int)(this.Height * 0.1); //Set the usable size of the Bottom to 10% of the entire height
            }
            else
            {
                //FixedPanel property must be set to none so that when the user modified the split container, all split containers change proportionally
                splitContainerComplete.FixedPanel = FixedPanel.None; 
                pnlStoreWorkflow.Dock = DockStyle.Left;
                // For example, with a Width of 291 both inner splitters are set to 145.
                int splitterDistance = this.Width / 2;
                splitContainerComplete.SplitterDistance = (int)(this.Height * 0.8); //Set the usable size of the top to be 80% of the entire Height
                splitContainerTop.SplitterDistance = splitterDistance;
                splitContainerBottom.SplitterDistance = splitterDistance;
            }

            this.ResumeLayout();
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            this.Disposing(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Disposing(bool disposing)
        {
            // The disposed flag keeps the unsubscribe steps from running twice.
            if (!disposed)
            {
                if (disposing)
                {
                    // Detaching from the controller stops it from calling back into this pane
                    // after disposal.
                    ControllerInstance.OnAssociationChanged -= Controller_OnAssociationChanged;
                    this.ctrSelectWorkflow.OnSelectedJobChanged -= this.ctrSelectWorkflow_OnSelectedJobChanged;
                    this.ctrSelectWorkflow.OnJobsUpdated -= ctrSelectWorkflow_OnJobListUpdate;
                    this.ctrSelectWorkflow.OnJobDoubleClicked -= this.ctrSelectWorkflow_OnJobDoubleClicked;
                    ControllerInstance.OnDocumentClosing -= Controller_OnDocumentClosing;
                    ctrSelectWorkflow.UnregisterEventHandlers();
                    base.Disposing();
                }
            }

            disposed = true;
            base.Dispose(disposing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposing unhooks the handlers (once) and then disposes the base control.
            this.Disposing(disposing);
        }

        #endregion
    }
}
