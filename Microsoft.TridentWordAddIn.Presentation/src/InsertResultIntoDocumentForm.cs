/*
 * Lets the user choose which outputs of one job to insert, then on OK gathers their contents into
 * Outputs. The constructor fixes the job (original or rerun), the output kind and the selected
 * name. btnOK_Click filters the job's output list with them, and FetchOutputs reads each output's
 * contents, from the document's data store for the original job or from the rerun's server
 * otherwise. The dialog closes with OK even when fetching fails, so the caller has to check Failed
 * before using Outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// The dialog where the user chooses to insert the selected output, or all the outputs of its
    /// kind, of the original job or of the rerun, with a comment and the run's parameters or not.
    /// OK fetches the outputs' contents: the original job's from the document, the rerun's from
    /// its server; Failed tells that they could not be had (the user was told why).
    /// </summary>
    public class InsertResultIntoDocumentForm : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Compared with each output's Name when only the selected result is wanted.
        /// </summary>
        private readonly string fileName;

        /// <summary>
        /// Matched against IsDataProduct: DataProduct keeps outputs where it is true, and any other
        /// kind keeps those where it is false.
        /// </summary>
        private readonly OutputType outputType;

        /// <summary>
        /// Selects both the job that is read and where the contents come from: the document for
        /// true, the rerun's server for false.
        /// </summary>
        private readonly bool isOriginal;

        private readonly WorkflowAssociation association;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertResultIntoDocumentForm"/> class
        /// </summary>
        /// <param name="fileName">The name of the output selected.</param>
        /// <param name="outputType">The kind of the output.</param>
        /// <param name="isOriginal">True for the original job's outputs, false for the rerun's.</param>
        /// <param name="association">The association whose job made the output.</param>
        public InsertResultIntoDocumentForm(string fileName, OutputType outputType, bool isOriginal, WorkflowAssociation association)
        {
            this.InitializeComponent();
            this.fileName = fileName;
            this.outputType = outputType;
            this.isOriginal = isOriginal;
            this.association = association;
            string kind = outputType == OutputType.DataProduct ? "data products" : "workflow outputs";
            this.lblTitle.Text = string.Format("Insert {0} of the {1} of '{2}' in the document's appendix.", kind, isOriginal ? "original run" : "rerun", association.Name);
            this.rbtnSelected.Text = "The selected result: " + fileName;
            this.rbtnAll.Text = "All the " + kind;
            // Starts empty so FetchOutputs can append to it, and so a caller reading it after
            // Cancel gets an empty list instead of null.
            this.Outputs = new List<JobOutput>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the outputs could not be fetched.
        /// </summary>
        public bool Failed { get; private set; }

        /// <summary>
        /// Gets the comment text as typed; it may be empty or span several lines.
        /// </summary>
        public string Comment
        {
            get { return this.txtComment.Text; }
        }

        /// <summary>
        /// Gets the outputs chosen, with their contents.
        /// </summary>
        public List<JobOutput> Outputs { get; private set; }

        /// <summary>
        /// Gets whether the run's parameters are to be inserted too.
        /// </summary>
        public bool InsertParameters
        {
            get { return this.chkInsertParameters.Checked; }
        }

        /// <summary>
        /// Gets whether only the selected output is to be inserted.
        /// </summary>
        public bool SingleResult
        {
            get { return this.rbtnSelected.Checked; }
        }

        #endregion

        #region Methods

        private void btnOK_Click(object sender, EventArgs e)
        {
            WorkflowJob job = this.isOriginal ? this.association.Job : this.association.RerunJob.Job;
            // For example, with DataProduct, the selected option and fileName "a.csv", only data
            // products named "a.csv" are kept; choosing all keeps every data product.
            List<ShallowJobOutput> chosen = job.Outputs.Where(output => output.IsDataProduct == (this.outputType == OutputType.DataProduct) && (!this.SingleResult || output.Name == this.fileName)).ToList();
            try
            {
                this.Failed = !this.FetchOutputs(chosen);
            }
            catch (Exception exception)
            {
                this.Failed = true;
                MessageBoxHelper.ShowException(exception, this);
            }

            // Set even after a failure, so OK alone does not mean Outputs is complete.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads the contents of the outputs into Outputs; false when the rerun's server cannot be
        /// reached.
        /// </summary>
        private bool FetchOutputs(List<ShallowJobOutput> chosen)
        {
            Controller controller = (Controller)Controller.Instance(null);
            if (this.isOriginal)
            {
                // The output's Id is the key into the model's modules, whose file Guid names the
                // stored data read from the active document.
                Model model = controller.GetModelByDocumentKey(controller.ActiveDocumentKey);
                this.Outputs.AddRange(chosen.Select(output => new JobOutput { Id = output.Id, Contents = controller.DataStore.GetFileData(controller.ActiveDocumentKey, model.Modules[output.Id].File.Guid) }));
                return true;
            }

            // The using disposes the server after the fetch; a null server means the rerun's
            // connection could not be verified.
            using (ITridentServer server = controller.ServerBroker.GetVerifiedServer(this.association.RerunJob.Connection))
            {
                if (server == null)
                {
                    MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("InvalidRerunConnection"), MessageBoxIcon.Error);
                    return false;
                }

                // AddRange runs the lazy Select at once, so every GetJobOutputById call happens
                // before the server is disposed.
                this.Outputs.AddRange(chosen.Select(output => server.GetJobOutputById(output.Id)));
                return true;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.rbtnSelected = new System.Windows.Forms.RadioButton();
            this.rbtnAll = new System.Windows.Forms.RadioButton();
            this.chkInsertParameters = new System.Windows.Forms.CheckBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(340, 32);
            // 
            // rbtnSelected
            // 
            this.rbtnSelected.Checked = true;
            this.rbtnSelected.Location = new System.Drawing.Point(12, 44);
            this.rbtnSelected.Name = "rbtnSelected";
            this.rbtnSelected.Size = new System.Drawing.Size(340, 22);
            this.rbtnSelected.TabIndex = 0;
            this.rbtnSelected.TabStop = true;
            // 
            // rbtnAll
            // 
            this.rbtnAll.Location = new System.Drawing.Point(12, 68);
            this.rbtnAll.Name = "rbtnAll";
            this.rbtnAll.Size = new System.Drawing.Size(340, 22);
            this.rbtnAll.TabIndex = 1;
            // 
            // chkInsertParameters
            // 
            this.chkInsertParameters.Checked = true;
            this.chkInsertParameters.Location = new System.Drawing.Point(12, 96);
            this.chkInsertParameters.Name = "chkInsertParameters";
            this.chkInsertParameters.Size = new System.Drawing.Size(340, 22);
            this.chkInsertParameters.TabIndex = 2;
            this.chkInsertParameters.Text = "Insert the parameters of the run";
            // 
            // lblComment
            // 
            this.lblComment.Location = new System.Drawing.Point(12, 124);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(340, 18);
            this.lblComment.Text = "Comment";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(12, 144);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComment.Size = new System.Drawing.Size(340, 72);
            this.txtComment.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(196, 226);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "Insert";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(277, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // InsertResultIntoDocumentForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(364, 262);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.rbtnSelected);
            this.Controls.Add(this.rbtnAll);
            this.Controls.Add(this.chkInsertParameters);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertResultIntoDocumentForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert Results into the Document";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.RadioButton rbtnSelected;
        private System.Windows.Forms.RadioButton rbtnAll;
        private System.Windows.Forms.CheckBox chkInsertParameters;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #endregion
    }
}
