/*
 * Shows a modal choice between two download sources and returns the button pressed, keeping the
 * chosen source in a static property that later calls can read. ShowMessage creates, shows and
 * disposes a fresh form each time, so the answer lives on only in that static value.
 */
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Asks, before a workflow the document refers to on a server is exported, whether to download
    /// it from that server or through the current connection.
    /// </summary>
    public class ExportLinkedWorkflow : BaseForm
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportLinkedWorkflow"/> class
        /// </summary>
        public ExportLinkedWorkflow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the user chose, last time they were asked, the server the workflow is
        /// referred to on rather than the current connection.
        /// </summary>
        public static bool DownloadFromAssociatedServer { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Asks the user; Yes to export, No to cancel.
        /// </summary>
        public static DialogResult ShowMessage()
        {
            using (ExportLinkedWorkflow form = new ExportLinkedWorkflow())
            {
                DialogResult result = form.ShowDialog();
                // Recorded whatever the result, including Cancel; it stays true unless the user
                // picks the current connection, as the associated-server button starts checked.
                DownloadFromAssociatedServer = form.rbtnAssociatedServer.Checked;
                return result;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Export and Cancel close the dialog with Yes and No through their DialogResult; Esc gives
        /// No, and closing the window gives Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.rbtnAssociatedServer = new System.Windows.Forms.RadioButton();
            this.rbtnCurrentConnection = new System.Windows.Forms.RadioButton();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(340, 34);
            this.lblMessage.Text = "The workflow is not stored in the document: it is referred to on a server. Download it from";
            // 
            // rbtnAssociatedServer
            // 
            this.rbtnAssociatedServer.Checked = true;
            this.rbtnAssociatedServer.Location = new System.Drawing.Point(12, 46);
            this.rbtnAssociatedServer.Name = "rbtnAssociatedServer";
            this.rbtnAssociatedServer.Size = new System.Drawing.Size(340, 22);
            this.rbtnAssociatedServer.TabIndex = 0;
            this.rbtnAssociatedServer.TabStop = true;
            this.rbtnAssociatedServer.Text = "the server the workflow is referred to on";
            // 
            // rbtnCurrentConnection
            // 
            this.rbtnCurrentConnection.Location = new System.Drawing.Point(12, 70);
            this.rbtnCurrentConnection.Name = "rbtnCurrentConnection";
            this.rbtnCurrentConnection.Size = new System.Drawing.Size(340, 22);
            this.rbtnCurrentConnection.TabIndex = 1;
            this.rbtnCurrentConnection.Text = "the server of the current connection";
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(196, 104);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 24);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Export";
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(277, 104);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 24);
            this.btnNo.TabIndex = 3;
            this.btnNo.Text = "Cancel";
            // 
            // ExportLinkedWorkflow
            // 
            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(364, 140);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.rbtnAssociatedServer);
            this.Controls.Add(this.rbtnCurrentConnection);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportLinkedWorkflow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Workflow";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.RadioButton rbtnAssociatedServer;
        private System.Windows.Forms.RadioButton rbtnCurrentConnection;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;

        #endregion
    }
}
