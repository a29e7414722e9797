using System.Windows.Forms;
using Microsoft.TridentWordAddIn.ResourceHelper;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// partial class to intialze component and related controls/components
    /// </summary>
    partial class ConnectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Controls

        private System.Windows.Forms.Panel formPanel;
        private System.Windows.Forms.Panel pnlConnection;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.CheckBox chkMakeDefaultConnection;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpStorageInformation;
        private System.Windows.Forms.Panel pnlStorageInformation;
        private System.Windows.Forms.TextBox txtConnectionName;
        private System.Windows.Forms.Label lblConnectionName;
        private System.Windows.Forms.GroupBox grpAccountInformation;
        private System.Windows.Forms.Panel pnlAcountInformation;
        private System.Windows.Forms.ComboBox cmbSource;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Panel pnlMessage;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private Label lblMessage;

        #endregion Controls

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionForm));
            this.formPanel = new System.Windows.Forms.Panel();
            this.pnlConnection = new System.Windows.Forms.Panel();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.chkMakeDefaultConnection = new System.Windows.Forms.CheckBox();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpStorageInformation = new System.Windows.Forms.GroupBox();
            this.pnlStorageInformation = new System.Windows.Forms.Panel();
            this.txtConnectionName = new System.Windows.Forms.TextBox();
            this.lblConnectionName = new System.Windows.Forms.Label();
            this.grpAccountInformation = new System.Windows.Forms.GroupBox();
            this.pnlAcountInformation = new System.Windows.Forms.Panel();
            this.cmbSource = new System.Windows.Forms.ComboBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.formPanel.SuspendLayout();
            this.pnlConnection.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.grpStorageInformation.SuspendLayout();
            this.grpAccountInformation.SuspendLayout();
            this.pnlMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // formPanel
            // 
            this.formPanel.BackColor = System.Drawing.Color.Transparent;
            this.formPanel.Controls.Add(this.pnlConnection);
            this.formPanel.Controls.Add(this.pnlMessage);
            resources.ApplyResources(this.formPanel, "formPanel");
            this.formPanel.Name = "formPanel";
            // 
            // pnlConnection
            // 
            this.pnlConnection.Controls.Add(this.buttonsPanel);
            this.pnlConnection.Controls.Add(this.grpStorageInformation);
            this.pnlConnection.Controls.Add(this.txtConnectionName);
            this.pnlConnection.Controls.Add(this.lblConnectionName);
            this.pnlConnection.Controls.Add(this.grpAccountInformation);
            this.pnlConnection.Controls.Add(this.cmbSource);
            this.pnlConnection.Controls.Add(this.lblSource);
            resources.ApplyResources(this.pnlConnection, "pnlConnection");
            this.pnlConnection.Name = "pnlConnection";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonsPanel.Controls.Add(this.chkMakeDefaultConnection);
            this.buttonsPanel.Controls.Add(this.btnTestConnection);
            this.buttonsPanel.Controls.Add(this.btnOK);
            this.buttonsPanel.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // chkMakeDefaultConnection
            // 
            resources.ApplyResources(this.chkMakeDefaultConnection, "chkMakeDefaultConnection");
            this.chkMakeDefaultConnection.Checked = true;
            this.chkMakeDefaultConnection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMakeDefaultConnection.Name = "chkMakeDefaultConnection";
            this.chkMakeDefaultConnection.UseVisualStyleBackColor = true;
            // 
            // btnTestConnection
            // 
            resources.ApplyResources(this.btnTestConnection, "btnTestConnection");
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpStorageInformation
            // 
            this.grpStorageInformation.Controls.Add(this.pnlStorageInformation);
            resources.ApplyResources(this.grpStorageInformation, "grpStorageInformation");
            this.grpStorageInformation.Name = "grpStorageInformation";
            this.grpStorageInformation.TabStop = false;
            // 
            // pnlStorageInformation
            // 
            resources.ApplyResources(this.pnlStorageInformation, "pnlStorageInformation");
            this.pnlStorageInformation.Name = "pnlStorageInformation";
            // 
            // txtConnectionName
            // 
            resources.ApplyResources(this.txtConnectionName, "txtConnectionName");
            this.txtConnectionName.Name = "txtConnectionName";
            this.txtConnectionName.Validating += new System.ComponentModel.CancelEventHandler(this.txtConnectionName_Validating);
            // 
            // lblConnectionName
            // 
            resources.ApplyResources(this.lblConnectionName, "lblConnectionName");
            this.lblConnectionName.Name = "lblConnectionName";
            // 
            // grpAccountInformation
            // 
            this.grpAccountInformation.Controls.Add(this.pnlAcountInformation);
            resources.ApplyResources(this.grpAccountInformation, "grpAccountInformation");
            this.grpAccountInformation.Name = "grpAccountInformation";
            this.grpAccountInformation.TabStop = false;
            // 
            // pnlAcountInformation
            // 
            resources.ApplyResources(this.pnlAcountInformation, "pnlAcountInformation");
            this.pnlAcountInformation.Name = "pnlAcountInformation";
            // 
            // cmbSource
            // 
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSource.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSource, "cmbSource");
            this.cmbSource.Name = "cmbSource";
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // pnlMessage
            // 
            this.pnlMessage.Controls.Add(this.lblMessage);
            resources.ApplyResources(this.pnlMessage, "pnlMessage");
            this.pnlMessage.Name = "pnlMessage";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Name = "lblMessage";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ConnectionForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formPanel);
            this.Name = "ConnectionForm";
            this.Load += new System.EventHandler(this.ConnectionForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnectionForm_FormClosing);
            this.formPanel.ResumeLayout(false);
            this.pnlConnection.ResumeLayout(false);
            this.pnlConnection.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.grpStorageInformation.ResumeLayout(false);
            this.grpAccountInformation.ResumeLayout(false);
            this.pnlMessage.ResumeLayout(false);
            this.pnlMessage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
