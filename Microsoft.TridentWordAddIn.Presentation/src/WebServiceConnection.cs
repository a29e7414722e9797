using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the connection information for the workflow web service: its
    /// address, and an anonymous login or a user name and password.
    /// </summary>
    internal class WebServiceConnection : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private Label lblUrl;
        private TextBox txtUrl;
        private CheckBox cbxAnonymous;
        private UserNamePassword ctrUserNamePassword;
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
        /// Initializes a new instance of the WebServiceConnection class.
        /// </summary>
        public WebServiceConnection()
            : base()
        {
            this.InitializeComponent();
            ctrUserNamePassword.OnValidation += new EventHandler<ConnectionValidateEventArgs>(ctrUserNamePassword_OnValidation);
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets whether the service is used without a login.
        /// </summary>
        public bool IsAnonymous
        {
            get
            {
                return this.cbxAnonymous.Checked;
            }
            set
            {
                this.cbxAnonymous.Checked = value;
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

        /// <summary>
        /// Returns or sets the address of the service
        /// </summary>
        public string Url
        {
            get
            {
                return this.txtUrl.Text;
            }
            set
            {
                this.txtUrl.Text = value;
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
            ValidationResult result = this.IsValidUrl();
            if (!result.IsValid)
            {
                txtUrl_Validating(this.txtUrl, null);
            }

            // The user name and password count only without anonymous access.
            if (!this.cbxAnonymous.Checked)
            {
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
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Validate the address entered by the user
        /// </summary>
        private ValidationResult IsValidUrl()
        {
            ValidationResult result = new ValidationResult(!this.txtUrl.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Service URL is required");
            }

            return result;
        }

        /// <summary>
        /// The user name and password are asked for only without anonymous access.
        /// </summary>
        private void cbxAnonymous_CheckedChanged(object sender, EventArgs e)
        {
            this.ctrUserNamePassword.Enabled = !this.cbxAnonymous.Checked;
            if (this.cbxAnonymous.Checked)
            {
                this.ctrUserNamePassword.ClearErrorProviders();
            }
        }

        /// <summary>
        /// Validating event for the address TextBox
        /// </summary>
        private void txtUrl_Validating(object sender, CancelEventArgs e)
        {
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidUrl();
                this.OnValidation(this.txtUrl, new ConnectionValidateEventArgs(result.GetMessage(), result.IsValid, "TextBox"));
            }
        }

        /// <summary>
        /// Passes the checks of the user name and password on to the parent.
        /// </summary>
        private void ctrUserNamePassword_OnValidation(object sender, ConnectionValidateEventArgs e)
        {
            if (this.OnValidation != null)
            {
                this.OnValidation(sender, e);
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblUrl = new Label();
            this.txtUrl = new TextBox();
            this.cbxAnonymous = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.ctrUserNamePassword = new UserNamePassword();
            this.SuspendLayout();

            // lblUrl
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new Point(7, 9);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new Size(66, 13);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = "Service URL";

            // txtUrl
            this.txtUrl.Location = new Point(80, 6);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new Size(225, 20);
            this.txtUrl.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtUrl, "Enter the address of the workflow web service");
            this.txtUrl.Validating += new CancelEventHandler(this.txtUrl_Validating);

            // cbxAnonymous
            this.cbxAnonymous.AutoSize = true;
            this.cbxAnonymous.Checked = true;
            this.cbxAnonymous.Location = new Point(7, 34);
            this.cbxAnonymous.Name = "cbxAnonymous";
            this.cbxAnonymous.Size = new Size(112, 17);
            this.cbxAnonymous.TabIndex = 2;
            this.cbxAnonymous.Text = "Anonymous access";
            this.cbxAnonymous.UseVisualStyleBackColor = true;
            this.cbxAnonymous.CheckedChanged += new EventHandler(this.cbxAnonymous_CheckedChanged);

            // ctrUserNamePassword
            this.ctrUserNamePassword.Enabled = false;
            this.ctrUserNamePassword.Location = new Point(28, 56);
            this.ctrUserNamePassword.Name = "ctrUserNamePassword";
            this.ctrUserNamePassword.Size = new Size(276, 64);
            this.ctrUserNamePassword.TabIndex = 3;

            // WebServiceConnection
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ctrUserNamePassword);
            this.Controls.Add(this.cbxAnonymous);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.lblUrl);
            this.Name = "WebServiceConnection";
            this.Size = new Size(333, 125);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
