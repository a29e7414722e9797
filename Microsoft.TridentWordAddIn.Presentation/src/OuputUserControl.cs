using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Lists the outputs of one kind of a job, for the user to save one to disk, open one
    /// (double-click) or insert them in the document; shows Message when there are none, and a
    /// busy note instead while the rerun shown is running.
    /// </summary>
    public class OuputUserControl : UserControl
    {
        #region Private Fields

        private bool isBusy;

        private bool isRerunSelected;

        private string message;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OuputUserControl"/> class
        /// </summary>
        public OuputUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when Save is pressed, with the selected output's name (null when none is).
        /// </summary>
        public event EventHandler<SelectedFileEventArgs> OnSaveResultClicked;

        /// <summary>
        /// Raised when an output is double-clicked, with its name.
        /// </summary>
        public event EventHandler<SelectedFileEventArgs> OnResultDoubleClicked;

        /// <summary>
        /// Raised when Insert is pressed, with the selected output's name (null when none is).
        /// </summary>
        public event EventHandler<SelectedFileEventArgs> OnInsertResultClicked;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the kind of the outputs listed.
        /// </summary>
        public OutputType OutPutType { get; set; }

        /// <summary>
        /// Gets or sets whether the rerun whose outputs are to be listed is running.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                this.isBusy = value;
                this.ShowState();
            }
        }

        /// <summary>
        /// Gets or sets whether the rerun's outputs are listed rather than the original job's.
        /// </summary>
        public bool IsRerunSelected
        {
            get
            {
                return this.isRerunSelected;
            }

            set
            {
                this.isRerunSelected = value;
                this.ShowState();
            }
        }

        /// <summary>
        /// Gets or sets what is shown when there are no outputs.
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                this.message = value;
                this.ShowState();
            }
        }

        private string SelectedFileName
        {
            get { return this.lvResults.SelectedItems.Count > 0 ? this.lvResults.SelectedItems[0].Text : null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists these outputs, each by its name and extension.
        /// </summary>
        /// <param name="results">The outputs.</param>
        public void UpdateResult(List<ShallowJobOutput> results)
        {
            this.lvResults.Items.Clear();
            foreach (ShallowJobOutput result in results)
            {
                this.lvResults.Items.Add(result.Name).SubItems.Add(result.Extension);
            }

            this.ShowState();
        }

        /// <summary>
        /// Lists no outputs.
        /// </summary>
        public void ClearResult()
        {
            this.lvResults.Items.Clear();
            this.ShowState();
        }

        /// <summary>
        /// Shows the busy note while the rerun shown runs, else the list, or Message when it is empty.
        /// </summary>
        private void ShowState()
        {
            bool busy = this.isBusy && this.isRerunSelected;
            bool listed = !busy && this.lvResults.Items.Count > 0;
            this.lblMessage.Text = busy ? "The rerun is running. Its outputs are listed once it has finished." : this.message;
            this.lblMessage.Visible = !listed;
            this.lvResults.Visible = listed;
            this.btnSave.Enabled = listed;
            this.btnInsert.Enabled = listed;
        }

        private void Raise(EventHandler<SelectedFileEventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, new SelectedFileEventArgs(this.SelectedFileName, this.OutPutType));
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            this.Raise(this.OnSaveResultClicked);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            this.Raise(this.OnInsertResultClicked);
        }

        private void lvResults_DoubleClick(object sender, EventArgs e)
        {
            this.Raise(this.OnResultDoubleClicked);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lvResults = new System.Windows.Forms.ListView();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvResults
            // 
            this.lvResults.Columns.Add("Name", 150);
            this.lvResults.Columns.Add("Type", 60);
            this.lvResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvResults.FullRowSelect = true;
            this.lvResults.HideSelection = false;
            this.lvResults.MultiSelect = false;
            this.lvResults.Name = "lvResults";
            this.lvResults.TabIndex = 0;
            this.lvResults.View = System.Windows.Forms.View.Details;
            this.lvResults.DoubleClick += new System.EventHandler(this.lvResults_DoubleClick);
            // 
            // lblMessage
            // 
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new System.Windows.Forms.Padding(6);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnInsert);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(267, 30);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(113, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnInsert.Location = new System.Drawing.Point(191, 3);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(72, 24);
            this.btnInsert.TabIndex = 2;
            this.btnInsert.Text = "&Insert...";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // OuputUserControl
            // 
            this.Controls.Add(this.lvResults);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pnlButtons);
            this.Name = "OuputUserControl";
            this.Size = new System.Drawing.Size(267, 180);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvResults;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnInsert;

        #endregion
    }
}
