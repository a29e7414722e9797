using System;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Where and under what name a rerun runs: one of the user's connections, a machine of the
    /// server it reaches, and the job's name.
    /// </summary>
    public class ServeSettingUserControl : BaseUserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ServeSettingUserControl"/> class
        /// </summary>
        public ServeSettingUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the connection chosen; null when there is none.
        /// </summary>
        public TridentConnection SelectedConnection
        {
            get
            {
                TridentConnection connection;
                return this.cmbConnection.SelectedItem != null && this.ControllerInstance.UserData.Connections.TryGetValue((string)this.cmbConnection.SelectedItem, out connection) ? connection : null;
            }
        }

        /// <summary>
        /// Gets the name of the machine chosen; null when there is none.
        /// </summary>
        public string MachineName
        {
            get { return (string)this.cmbMachine.SelectedItem; }
        }

        /// <summary>
        /// Gets the name the user gives the job.
        /// </summary>
        public string JobName
        {
            get { return this.txtJobName.Text.Trim(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the controller and the document, lists the user's connections, the current one
        /// chosen, and lists them again whenever they change.
        /// </summary>
        /// <param name="followsSelection">Passed on to the base control.</param>
        public new void Initialize(bool followsSelection)
        {
            base.Initialize(followsSelection);
            this.ControllerInstance.OnConnectionChanged += this.Controller_OnConnectionChanged;
            this.RefreshConnections();
        }

        /// <summary>
        /// Returns whether a connection, a machine and a job name were given; tells the user what
        /// is missing otherwise.
        /// </summary>
        public bool ValidateSelection()
        {
            string message = this.SelectedConnection == null ? ResourceFetcher.GetString("NoConnection")
                : this.MachineName == null ? "Please choose a machine to run the job on."
                : this.JobName.Length == 0 ? "Please enter a name for the job." : null;
            if (message != null)
            {
                MessageBoxHelper.ShowDefault(message);
            }

            return message == null;
        }

        /// <summary>
        /// Clears the job name, for another association.
        /// </summary>
        public void Reset()
        {
            this.txtJobName.Clear();
        }

        /// <summary>
        /// Stops following the connections.
        /// </summary>
        public void UnregisterEventHandlers()
        {
            this.ControllerInstance.OnConnectionChanged -= this.Controller_OnConnectionChanged;
        }

        /// <summary>
        /// Lists the user's connections, choosing the current one.
        /// </summary>
        private void RefreshConnections()
        {
            this.cmbConnection.Items.Clear();
            foreach (string name in this.ControllerInstance.UserData.Connections.Keys)
            {
                this.cmbConnection.Items.Add(name);
            }

            this.cmbConnection.SelectedItem = this.ControllerInstance.CurrentConnectionName;
        }

        /// <summary>
        /// Lists the machines of the server the chosen connection reaches, choosing the first;
        /// none when it does not reach one, which the user is told.
        /// </summary>
        private void cmbConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmbMachine.Items.Clear();
            TridentConnection connection = this.SelectedConnection;
            if (connection == null)
            {
                return;
            }

            try
            {
                using (ITridentServer server = new TridentServer())
                {
                    server.CurrentTridentConnection = connection;
                    this.cmbMachine.Items.AddRange(server.GetMachineNames().ToArray());
                }
            }
            catch (ConnectionFailedException exception)
            {
                MessageBoxHelper.ShowDefault(exception.Message, MessageBoxIcon.Error);
            }

            if (this.cmbMachine.Items.Count > 0)
            {
                this.cmbMachine.SelectedIndex = 0;
            }
        }

        private void Controller_OnConnectionChanged(object sender, EventArgs e)
        {
            this.RefreshConnections();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblConnection = new System.Windows.Forms.Label();
            this.cmbConnection = new System.Windows.Forms.ComboBox();
            this.lblMachine = new System.Windows.Forms.Label();
            this.cmbMachine = new System.Windows.Forms.ComboBox();
            this.lblJobName = new System.Windows.Forms.Label();
            this.txtJobName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblConnection
            // 
            this.lblConnection.Location = new System.Drawing.Point(3, 6);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(75, 20);
            this.lblConnection.Text = "Connection:";
            // 
            // cmbConnection
            // 
            this.cmbConnection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnection.Location = new System.Drawing.Point(80, 3);
            this.cmbConnection.Name = "cmbConnection";
            this.cmbConnection.Size = new System.Drawing.Size(190, 21);
            this.cmbConnection.TabIndex = 0;
            this.cmbConnection.SelectedIndexChanged += new System.EventHandler(this.cmbConnection_SelectedIndexChanged);
            // 
            // lblMachine
            // 
            this.lblMachine.Location = new System.Drawing.Point(3, 36);
            this.lblMachine.Name = "lblMachine";
            this.lblMachine.Size = new System.Drawing.Size(75, 20);
            this.lblMachine.Text = "Machine:";
            // 
            // cmbMachine
            // 
            this.cmbMachine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbMachine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMachine.Location = new System.Drawing.Point(80, 33);
            this.cmbMachine.Name = "cmbMachine";
            this.cmbMachine.Size = new System.Drawing.Size(190, 21);
            this.cmbMachine.TabIndex = 1;
            // 
            // lblJobName
            // 
            this.lblJobName.Location = new System.Drawing.Point(3, 66);
            this.lblJobName.Name = "lblJobName";
            this.lblJobName.Size = new System.Drawing.Size(75, 20);
            this.lblJobName.Text = "Job name:";
            // 
            // txtJobName
            // 
            this.txtJobName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtJobName.Location = new System.Drawing.Point(80, 63);
            this.txtJobName.Name = "txtJobName";
            this.txtJobName.Size = new System.Drawing.Size(190, 20);
            this.txtJobName.TabIndex = 2;
            // 
            // ServeSettingUserControl
            // 
            this.Controls.Add(this.lblConnection);
            this.Controls.Add(this.cmbConnection);
            this.Controls.Add(this.lblMachine);
            this.Controls.Add(this.cmbMachine);
            this.Controls.Add(this.lblJobName);
            this.Controls.Add(this.txtJobName);
            this.Name = "ServeSettingUserControl";
            this.Size = new System.Drawing.Size(280, 108);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.ComboBox cmbConnection;
        private System.Windows.Forms.Label lblMachine;
        private System.Windows.Forms.ComboBox cmbMachine;
        private System.Windows.Forms.Label lblJobName;
        private System.Windows.Forms.TextBox txtJobName;

        #endregion
    }
}
