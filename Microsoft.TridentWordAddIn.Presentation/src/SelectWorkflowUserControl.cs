using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Lists the completed workflow jobs that the current connection reaches, each with its
    /// workflow, and tells which one the user picks.
    /// </summary>
    public class SelectWorkflowUserControl : BaseUserControl
    {
        #region Private Fields

        /// <summary>
        /// The workflows of the jobs listed, by id, read once for each connection.
        /// </summary>
        private readonly Dictionary<Guid, Workflow> workflows = new Dictionary<Guid, Workflow>();

        #endregion

        #region Events

        /// <summary>
        /// Raised when another job (or none) is selected, with the job and its workflow.
        /// </summary>
        public event EventHandler<SelectedJobChangedEventArgs> OnSelectedJobChanged;

        /// <summary>
        /// Raised when the jobs were listed again, with their count.
        /// </summary>
        public event EventHandler<JobsUpdatedEventArgs> OnJobsUpdated;

        /// <summary>
        /// Raised when the user double-clicks a job.
        /// </summary>
        public event EventHandler OnJobDoubleClicked;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectWorkflowUserControl"/> class
        /// </summary>
        public SelectWorkflowUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        private WorkflowJob SelectedJob
        {
            get { return this.lvJobs.SelectedItems.Count > 0 ? (WorkflowJob)this.lvJobs.SelectedItems[0].Tag : null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the controller and the document, lists the jobs and lists them again whenever
        /// the connections change.
        /// </summary>
        /// <param name="followsSelection">Passed on to the base control.</param>
        public new void Initialize(bool followsSelection)
        {
            base.Initialize(followsSelection);
            this.ControllerInstance.OnConnectionChanged += this.Controller_OnConnectionChanged;
            this.RefreshJobs(false);
        }

        /// <summary>
        /// Lists the jobs of the current connection again.
        /// </summary>
        /// <param name="keepSelection">True to select again the job selected before.</param>
        public void RefreshJobs(bool keepSelection)
        {
            Guid selectedJobId = keepSelection && this.SelectedJob != null ? this.SelectedJob.Id : Guid.Empty;
            this.lvJobs.Items.Clear();
            foreach (WorkflowJob job in this.LoadJobs())
            {
                ListViewItem item = this.lvJobs.Items.Add(job.Name);
                item.SubItems.Add(this.workflows[job.WorkflowId].Name);
                item.SubItems.Add(job.Outputs.Count.ToString());
                item.Tag = job;
            }

            if (this.OnJobsUpdated != null)
            {
                this.OnJobsUpdated(this, new JobsUpdatedEventArgs(this.lvJobs.Items.Count));
            }

            foreach (ListViewItem item in this.lvJobs.Items)
            {
                item.Selected = ((WorkflowJob)item.Tag).Id == selectedJobId;
            }

            // Clearing the list dropped the selection.
            if (this.SelectedJob == null)
            {
                this.lvJobs_SelectedIndexChanged(this.lvJobs, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stops following the connections.
        /// </summary>
        public void UnregisterEventHandlers()
        {
            this.ControllerInstance.OnConnectionChanged -= this.Controller_OnConnectionChanged;
        }

        /// <summary>
        /// Reads the completed jobs, and the workflows not read yet, through the current
        /// connection; none when there is no connection or it fails, which the user is told.
        /// </summary>
        private List<WorkflowJob> LoadJobs()
        {
            TridentConnection connection = this.ControllerInstance.CurrentConnection;
            this.lblConnection.Text = connection == null ? "No connection to a workflow registry" : "Completed jobs on " + connection.Name;
            if (connection == null)
            {
                return new List<WorkflowJob>();
            }

            try
            {
                using (ITridentServer server = this.ControllerInstance.Server)
                {
                    List<WorkflowJob> jobs = server.GetCompletedJobs();
                    foreach (WorkflowJob job in jobs)
                    {
                        if (!this.workflows.ContainsKey(job.WorkflowId))
                        {
                            this.workflows.Add(job.WorkflowId, server.GetWorkflowById(job.WorkflowId));
                        }
                    }

                    return jobs;
                }
            }
            catch (ConnectionFailedException exception)
            {
                MessageBoxHelper.ShowDefault(exception.Message, MessageBoxIcon.Error);
                return new List<WorkflowJob>();
            }
        }

        private void lvJobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            WorkflowJob job = this.SelectedJob;
            if (this.OnSelectedJobChanged != null)
            {
                this.OnSelectedJobChanged(this, new SelectedJobChangedEventArgs(job, job == null ? null : this.workflows[job.WorkflowId]));
            }
        }

        private void lvJobs_DoubleClick(object sender, EventArgs e)
        {
            if (this.OnJobDoubleClicked != null)
            {
                this.OnJobDoubleClicked(this, EventArgs.Empty);
            }
        }

        private void Controller_OnConnectionChanged(object sender, EventArgs e)
        {
            this.workflows.Clear();
            this.RefreshJobs(true);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblConnection = new System.Windows.Forms.Label();
            this.lvJobs = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lblConnection
            // 
            this.lblConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(267, 20);
            // 
            // lvJobs
            // 
            this.lvJobs.Columns.Add("Job", 120);
            this.lvJobs.Columns.Add("Workflow", 95);
            this.lvJobs.Columns.Add("Outputs", 50);
            this.lvJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvJobs.FullRowSelect = true;
            this.lvJobs.HideSelection = false;
            this.lvJobs.MultiSelect = false;
            this.lvJobs.Name = "lvJobs";
            this.lvJobs.TabIndex = 0;
            this.lvJobs.View = System.Windows.Forms.View.Details;
            this.lvJobs.SelectedIndexChanged += new System.EventHandler(this.lvJobs_SelectedIndexChanged);
            this.lvJobs.DoubleClick += new System.EventHandler(this.lvJobs_DoubleClick);
            // 
            // SelectWorkflowUserControl
            // 
            this.Controls.Add(this.lvJobs);
            this.Controls.Add(this.lblConnection);
            this.Name = "SelectWorkflowUserControl";
            this.Size = new System.Drawing.Size(267, 292);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.ListView lvJobs;

        #endregion
    }
}
