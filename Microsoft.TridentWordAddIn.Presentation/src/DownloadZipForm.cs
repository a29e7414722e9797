using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Shows the progress while a workflow's package is written to a zip file: taken from the
    /// document's store, or downloaded from the server for a workflow the document refers to
    /// there. Closes itself when done; ExceptionMessage tells why it failed.
    /// </summary>
    public class DownloadZipForm : BaseForm
    {
        #region Private Fields

        private string documentKey;

        private string fileName;

        private Guid workflowId;

        private ITridentServer server;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadZipForm"/> class
        /// </summary>
        public DownloadZipForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the message of the failure; null when the zip was written.
        /// </summary>
        public string ExceptionMessage { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the work the form does once shown.
        /// </summary>
        /// <param name="documentKey">The document holding the workflow.</param>
        /// <param name="fileName">The zip file to write.</param>
        /// <param name="workflowId">The workflow's id.</param>
        /// <param name="server">The server to download the workflow from; null to take it from the
        /// document.</param>
        public void SetWork(string documentKey, string fileName, Guid workflowId, ITridentServer server)
        {
            this.documentKey = documentKey;
            this.fileName = fileName;
            this.workflowId = workflowId;
            this.server = server;
            this.lblProgress.Text = "Exporting the workflow to " + Path.GetFileName(fileName) + "...";
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.worker.RunWorkerAsync(Controller.Instance(null));
        }

        /// <summary>
        /// Writes the zip, on the worker thread: one entry, the workflow's package named after the
        /// workflow.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            IController controller = (IController)e.Argument;
            byte[] package = this.server == null ? controller.DataStore.GetFileData(this.documentKey, this.workflowId) : this.server.DownloadWorkflow(this.workflowId);
            using (ZipArchive zip = new ZipArchive(File.Create(this.fileName), ZipArchiveMode.Create))
            using (Stream entry = zip.CreateEntry(controller.WorkflowById(this.documentKey, this.workflowId).Name.Replace(':', '_') + ".xml").Open())
            {
                entry.Write(package, 0, package.Length);
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ExceptionMessage = e.Error == null ? null : e.Error.Message;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblProgress = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(12, 12);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(316, 20);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 38);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(316, 18);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // worker
            // 
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // DownloadZipForm
            // 
            this.ClientSize = new System.Drawing.Size(340, 70);
            this.ControlBox = false;
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DownloadZipForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Workflow";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker worker;

        #endregion
    }
}
