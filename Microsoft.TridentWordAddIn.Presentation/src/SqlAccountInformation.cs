using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the account information for sql data storage.
    /// </summary>
    internal class SqlAccountInformation : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private TextBox txtServerName;
        private Label lblServerName;
        private RadioButton rbtnAuthRequired;
        private RadioButton rbtnTrusted;
        private UserNamePassword ctrUserNamePassword;
        private CheckBox cbxEncryptPassword;
        private ToolTip toolTip1;

        #endregion

        #region Public Event...

        /// <summary>
        /// Define a event for ConnectionValidate event.
        /// </summary>
        public event EventHandler<ConnectionValidateEventArgs> OnValidation;

        #endregion
        #region Constructor...

        /// <summary>
        /// Initializes a new instance of the SqlAccountInformation class.
        /// </summary>
        public SqlAccountInformation()
            : base()
        {
            this.InitializeComponent();
            // Subscribed only after InitializeComponent, which creates ctrUserNamePassword. Errors
            // from the inner control then reach this control's own OnValidation subscribers.
            ctrUserNamePassword.OnValidation += new EventHandler<ConnectionValidateEventArgs>(ctrUserNamePassword_OnValidation);
        }
        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets the connection type
        /// </summary>
        /// <remarks>Returns True if the trusted type</remarks>
        public bool IsTrusted
        {
            get
            {
                return this.rbtnTrusted.Checked;
            }
            // Setting both buttons keeps exactly one of them checked. A change to rbtnTrusted
            // raises CheckedChanged, which enables or disables the user name and password fields.
            // Assigning the current value raises nothing.
            set
            {
                this.rbtnTrusted.Checked = value;
                this.rbtnAuthRequired.Checked = !value;
            }
        }

        /// <summary>
        /// Returns or sets the server name
        /// </summary>
        public string ServerName
        {
            get
            {
                // An empty box is returned as "-1" rather than as an empty string. Only a length
                // of zero counts here, so whitespace-only text is returned as typed, even though
                // IsServerNameValid rejects it.
                return this.txtServerName.Text.Length == 0 ? "-1" : this.txtServerName.Text;
            }
            set
            {
                this.txtServerName.Text = value;
            }
        }

        /// <summary>
        /// Returns or sets the User Name
        /// </summary>
        public string UserName
        {
            get
            {
                return ctrUserNamePassword.UserName;
            }
            set
            {
                ctrUserNamePassword.UserName = value;
            }
        }

        /// <summary>
        /// Returns or sets the Password
        /// </summary>
        public string Password
        {
            get
            {
                return ctrUserNamePassword.Password;
            }
            set
            {
                ctrUserNamePassword.Password = value;
            }
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Returns a flag indicating if all data in this control is valid
        /// </summary>
        /// <returns>Returns true if the data in this control is valid.</returns>
        public ValidationResult IsValid()
        {
            // Validate server name information
            ValidationResult result = this.IsServerNameValid();
            if (!result.IsValid)
            {
                // Re-raised only on failure so the parent can show the error. The null
                // CancelEventArgs is never read. A valid server name raises no event from here.
                txtServerName_Validating(this.txtServerName, null);
            }

            // If use non trusted connection, validate username and password
            if (!this.rbtnTrusted.Checked)
            {
                // Reached only for a user name and password login. With a trusted connection those
                // fields are skipped, so values left in them never fail validation.
                result.Merge(this.ctrUserNamePassword.IsValid());
            }

            return result;
        }

        #endregion

        #region Protected Methods...

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns only the tool tip. Child controls are disposed by base.Dispose
            // through the Controls collection.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Validate the server name entered by the user
        /// </summary>
        /// <returns>Returns True if all contained controls are valid</returns>
        private ValidationResult IsServerNameValid()
        {
            // Trimmed first, so text of only spaces fails just like empty text.
            ValidationResult result = new ValidationResult(!this.txtServerName.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Server name is required");
            }

            return result;
        }

        /// <summary>
        /// Get the state of RadoButton that for choosing authority type, like trusted connecttion or
        /// using username and password.
        ///</summary>
        /// <param name="sender">Paramater</param>
        /// <param name="e">Paramater</param>
        void rbtnTrusted_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck, so the enabled state always follows the trusted
            // choice.
            this.ctrUserNamePassword.Enabled = !this.rbtnTrusted.Checked;

            // If we change to use trusted connection then clear the error providers in the
            // username/password custom controls
            if (this.rbtnTrusted.Checked)
            {
                // The fields are now disabled and no longer validated, so error marks from earlier
                // input would otherwise stay visible.
                this.ctrUserNamePassword.ClearErrorProviders();
            }
        }

        /// <summary>
        /// Validating event for the server name TextBox
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        private void txtServerName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is computed when no one listens. The sender is always txtServerName,
            // whatever is passed in, so calls from IsValid look the same as a real Validating
            // event.
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsServerNameValid();
                ConnectionValidateEventArgs args = new ConnectionValidateEventArgs(
                    result.GetMessage(),
                    result.IsValid,
                    "TextBox");
                this.OnValidation(this.txtServerName, args);
            }
        }

        /// <summary>
        /// When the username and password are not valid then send the validate event to the parent
        /// control. This will permit the showing of the saving button
        /// </summary>
        /// <param name="sender">Source object that raised the event</param>
        /// <param name="e">Event Arguments</param>
        private void ctrUserNamePassword_OnValidation(object sender, ConnectionValidateEventArgs e)
        {
            if (this.OnValidation != null)
            {
                // Forwarded with the inner control as sender, so the parent can tell which field
                // failed.
                this.OnValidation(sender, e);
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtServerName = new TextBox();
            this.lblServerName = new Label();
            this.rbtnAuthRequired = new RadioButton();
            this.rbtnTrusted = new RadioButton();
            this.cbxEncryptPassword = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.ctrUserNamePassword = new UserNamePassword();
            this.SuspendLayout();

            // txtServerName
            this.txtServerName.Location = new Point(80, 6);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new Size(225, 20);
            this.txtServerName.TabIndex = 124;
            this.toolTip1.SetToolTip(this.txtServerName, "Enter the Sql Server name to which you want to connect");
            this.txtServerName.Validating += new CancelEventHandler(this.txtServerName_Validating);

            // lblServerName
            this.lblServerName.AutoSize = true;
            this.lblServerName.ImeMode = ImeMode.NoControl;
            this.lblServerName.Location = new Point(7, 9);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new Size(69, 13);
            this.lblServerName.TabIndex = 123;
            this.lblServerName.Text = "Server Name";

            // rbtnAuthRequired
            this.rbtnAuthRequired.AutoSize = true;
            this.rbtnAuthRequired.ImeMode = ImeMode.NoControl;
            this.rbtnAuthRequired.Location = new Point(7, 55);
            this.rbtnAuthRequired.Name = "rbtnAuthRequired";
            this.rbtnAuthRequired.Size = new Size(124, 17);
            this.rbtnAuthRequired.TabIndex = 126;
            this.rbtnAuthRequired.Text = "Username/Password";
            this.rbtnAuthRequired.UseVisualStyleBackColor = true;

            // rbtnTrusted
            this.rbtnTrusted.AutoSize = true;
            this.rbtnTrusted.Checked = true;
            this.rbtnTrusted.ImeMode = ImeMode.NoControl;
            this.rbtnTrusted.Location = new Point(7, 34);
            this.rbtnTrusted.Name = "rbtnTrusted";
            this.rbtnTrusted.Size = new Size(118, 17);
            this.rbtnTrusted.TabIndex = 125;
            this.rbtnTrusted.TabStop = true;
            this.rbtnTrusted.Text = "Trusted Connection";
            this.rbtnTrusted.UseVisualStyleBackColor = true;
            this.rbtnTrusted.CheckedChanged += new EventHandler(this.rbtnTrusted_CheckedChanged);

            // cbxEncryptPassword
            this.cbxEncryptPassword.AutoSize = true;
            this.cbxEncryptPassword.Enabled = false;
            this.cbxEncryptPassword.Location = new Point(7, 140);
            this.cbxEncryptPassword.Name = "cbxEncryptPassword";
            this.cbxEncryptPassword.Size = new Size(231, 17);
            this.cbxEncryptPassword.TabIndex = 128;
            this.cbxEncryptPassword.Text = "Encrypt my password using DPAPI services";
            this.cbxEncryptPassword.UseVisualStyleBackColor = true;

            // ctrUserNamePassword
            this.ctrUserNamePassword.Enabled = false;
            this.ctrUserNamePassword.Location = new Point(28, 74);
            this.ctrUserNamePassword.Name = "ctrUserNamePassword";
            this.ctrUserNamePassword.Password = "";
            this.ctrUserNamePassword.Size = new Size(276, 64);
            this.ctrUserNamePassword.TabIndex = 127;
            this.ctrUserNamePassword.UserName = "";

            // SqlAccountInformation
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cbxEncryptPassword);
            this.Controls.Add(this.ctrUserNamePassword);
            this.Controls.Add(this.rbtnAuthRequired);
            this.Controls.Add(this.rbtnTrusted);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.lblServerName);
            this.Name = "SqlAccountInformation";
            this.Size = new Size(333, 163);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
