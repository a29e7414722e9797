using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the user name and password of an account.
    /// </summary>
    internal class UserNamePassword : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblPassword;
        private TextBox txtPassword;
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
        /// Initializes a new instance of the UserNamePassword class.
        /// </summary>
        public UserNamePassword()
            : this("User Name", "Password")
        {
        }

        /// <summary>
        /// Initializes a control of two such fields under other names, such as a key and its secret.
        /// </summary>
        /// <param name="userNameLabel">The name of the first field.</param>
        /// <param name="passwordLabel">The name of the second, hidden field.</param>
        protected UserNamePassword(string userNameLabel, string passwordLabel)
            : base()
        {
            this.InitializeComponent();
            this.lblUserName.Text = userNameLabel;
            this.lblPassword.Text = passwordLabel;
            this.toolTip1.SetToolTip(this.txtUserName, "Enter the " + userNameLabel);
            this.toolTip1.SetToolTip(this.txtPassword, "Enter the " + passwordLabel);
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets the User Name
        /// </summary>
        public string UserName
        {
            get
            {
                return this.txtUserName.Text;
            }
            set
            {
                this.txtUserName.Text = value;
            }
        }

        /// <summary>
        /// Returns or sets the Password
        /// </summary>
        public string Password
        {
            get
            {
                return this.txtPassword.Text;
            }
            set
            {
                this.txtPassword.Text = value;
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
            // Both fields are checked, and each empty one is reported to the parent.
            ValidationResult result = this.IsValidUserName();
            if (!result.IsValid)
            {
                this.txtUserName_Validating(this.txtUserName, null);
            }

            ValidationResult passwordResult = this.IsValidPassword();
            if (!passwordResult.IsValid)
            {
                this.txtPassword_Validating(this.txtPassword, null);
            }

            result.Merge(passwordResult);
            return result;
        }

        /// <summary>
        /// Clears the error marks of both fields: an empty message clears the parent's mark.
        /// </summary>
        public void ClearErrorProviders()
        {
            if (this.OnValidation != null)
            {
                this.OnValidation(this.txtUserName, new ConnectionValidateEventArgs(string.Empty, true, "TextBox"));
                this.OnValidation(this.txtPassword, new ConnectionValidateEventArgs(string.Empty, true, "TextBox"));
            }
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
        /// Returns a flag indicating if the user name is given.
        /// </summary>
        private ValidationResult IsValidUserName()
        {
            ValidationResult result = new ValidationResult(!this.txtUserName.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add(this.lblUserName.Text + " is required");
            }

            return result;
        }

        /// <summary>
        /// Returns a flag indicating if the password is given.
        /// </summary>
        private ValidationResult IsValidPassword()
        {
            ValidationResult result = new ValidationResult(!this.txtPassword.Text.IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add(this.lblPassword.Text + " is required");
            }

            return result;
        }

        /// <summary>
        /// Validating event for the user name TextBox
        /// </summary>
        private void txtUserName_Validating(object sender, CancelEventArgs e)
        {
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidUserName();
                this.OnValidation(this.txtUserName, new ConnectionValidateEventArgs(result.GetMessage(), result.IsValid, "TextBox"));
            }
        }

        /// <summary>
        /// Validating event for the password TextBox
        /// </summary>
        private void txtPassword_Validating(object sender, CancelEventArgs e)
        {
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidPassword();
                this.OnValidation(this.txtPassword, new ConnectionValidateEventArgs(result.GetMessage(), result.IsValid, "TextBox"));
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblUserName = new Label();
            this.txtUserName = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();

            // lblUserName
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(3, 9);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(60, 13);
            this.lblUserName.TabIndex = 0;

            // txtUserName
            this.txtUserName.Location = new Point(105, 6);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(165, 20);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Validating += new CancelEventHandler(this.txtUserName_Validating);

            // lblPassword
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(3, 38);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(53, 13);
            this.lblPassword.TabIndex = 2;

            // txtPassword
            this.txtPassword.Location = new Point(105, 35);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(165, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.Validating += new CancelEventHandler(this.txtPassword_Validating);

            // UserNamePassword
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Name = "UserNamePassword";
            this.Size = new Size(276, 64);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
