using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using System.Drawing;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the account information for WebService storage.
    /// </summary>
    internal class WebServiceAccountInformation : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private AccessKey ctrAccessKey;
        private CheckBox cbxEncryptPassword;
        private CheckBox cbxAnonymous;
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
        /// Initializes a new instance of the WebServiceAccountInformation class.
        /// </summary>
        public WebServiceAccountInformation()
            : base()
        {
            this.InitializeComponent();
            // Subscribed only after InitializeComponent creates ctrAccessKey. Inner validation
            // results are then passed on through this control's own event.
            ctrAccessKey.OnValidation += new EventHandler<ConnectionValidateEventArgs>(ctrAccessKey_OnValidation);
        }
        #endregion

        #region Public Properties...
               

        /// <summary>
        /// Returns or sets AccessKeyID value.
        /// </summary>
        /// <remarks>
        /// <para>
        ///  Required to auth Web service requests. 
        /// </para>
        /// </remarks>
        public string AccessKeyId
        {
            get
            {
                return ctrAccessKey.AccessKeyID;
            }
            set
            {
                ctrAccessKey.AccessKeyID = value;
            }
        }

        /// <summary>
        /// Returns or sets SecretAccessKey value.
        /// </summary>
        /// <remarks>
        /// <para>
        ///  Required to auth Webservice requests.
        /// </para>
        /// </remarks>
        public string SecretAccessKey
        {
            get
            {
                return ctrAccessKey.SecretAccessKey;
            }
            set
            {
                ctrAccessKey.SecretAccessKey = value;
            }
        }

        /// <summary>
        /// Reflects the anonymous-access check box. That box is disabled at design time, so the
        /// value changes only through this setter, never through the user.
        /// </summary>
        public bool IsPublicObject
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
        #endregion

        #region Public Methods...

        /// <summary>
        /// Fired when access key OnValidation event raised.
        /// </summary>
        /// <param name="sender">
        ///     Object that raised the event
        /// </param>
        /// <param name="e">
        ///     Event that got refired
        /// </param>
        void ctrAccessKey_OnValidation(object sender, ConnectionValidateEventArgs e)
        {
            if (this.OnValidation != null)
            {
                // Forwarded unchanged, with the access key control as sender, so the parent sees
                // which field raised it.
                this.OnValidation(sender, e);
            }  
        }
        /// <summary>
        /// Returns a flag indicating if all data in this control is valid
        /// </summary>
        /// <returns>Returns true if the data in this control is valid.</returns>
        public ValidationResult IsValid()
        {
            // All checks come from the access key control. The check boxes here never affect the
            // result, and this method raises no event of its own.
            return this.ctrAccessKey.IsValid();
        }
        #endregion

        #region Protected Methods...

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns only the tool tip. Child controls are disposed by base.Dispose.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.cbxEncryptPassword = new CheckBox();
            this.cbxAnonymous = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.ctrAccessKey = new AccessKey();
            this.SuspendLayout();

            // cbxEncryptPassword
            this.cbxEncryptPassword.AutoSize = true;
            this.cbxEncryptPassword.Enabled = false;
            this.cbxEncryptPassword.Location = new Point(12, 104);
            this.cbxEncryptPassword.Name = "cbxEncryptPassword";
            this.cbxEncryptPassword.Size = new Size(231, 17);
            this.cbxEncryptPassword.TabIndex = 1;
            this.cbxEncryptPassword.Text = "Encrypt my password using DPAPI services";
            this.toolTip1.SetToolTip(this.cbxEncryptPassword, "Select this if you want to encrypt your password");
            this.cbxEncryptPassword.UseVisualStyleBackColor = true;

            // cbxAnonymous
            this.cbxAnonymous.AutoSize = true;
            this.cbxAnonymous.Enabled = false;
            this.cbxAnonymous.Location = new Point(12, 131);
            this.cbxAnonymous.Name = "cbxAnonymous";
            this.cbxAnonymous.Size = new Size(262, 17);
            this.cbxAnonymous.TabIndex = 2;
            this.cbxAnonymous.Text = "Create Public Object (anonymous access allowed)";
            this.toolTip1.SetToolTip(this.cbxAnonymous, "Select this if you want to create Public object");
            this.cbxAnonymous.UseVisualStyleBackColor = true;

            // ctrAccessKey
            this.ctrAccessKey.Location = new Point(3, 3);
            this.ctrAccessKey.Name = "ctrAccessKey";
            this.ctrAccessKey.Size = new Size(320, 85);
            this.ctrAccessKey.TabIndex = 2;

            // WebServiceAccountInformation
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cbxAnonymous);
            this.Controls.Add(this.cbxEncryptPassword);
            this.Controls.Add(this.ctrAccessKey);
            this.Name = "WebServiceAccountInformation";
            this.Size = new Size(330, 158);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
