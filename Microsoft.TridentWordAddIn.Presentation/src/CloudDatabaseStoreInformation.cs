using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the account information for cloud database store.
    /// </summary>
    internal class CloudDatabaseStoreInformation : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private Label lblContainerID;
        private TextBox txtContainerID;
        private TextBox txtAuthorityID;
        private Label lblAuthorityID;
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
        /// Initializes a new instance of the CloudDatabaseStoreInformation class.
        /// </summary>
        public CloudDatabaseStoreInformation()
            : base()
        {
            // There is no inner control to forward from. Both events come from the text box
            // Validating handlers.
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets the AuthorityID.
        /// </summary>
        public string AuthorityId
        {
            get
            {
                // Returned untrimmed, so " abc " passes validation and reaches the caller with its
                // spaces.
                return this.txtAuthorityID.Text;
            }
            set
            {
                this.txtAuthorityID.Text = value;
            }
        }

        /// <summary>
        /// Returns or sets the ContainerID.
        /// </summary>
        public string ContainerId
        {
            get
            {
                return this.txtContainerID.Text;
            }
            set
            {
                this.txtContainerID.Text = value;
            }
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Validating event for the AuthorityID TextBox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        private void txtAuthorityID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is computed without subscribers. The sender is passed through, so IsValid
            // must hand in the text box itself.
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidAuthorityID();
                ConnectionValidateEventArgs args = new ConnectionValidateEventArgs(
                    result.GetMessage(),
                    result.IsValid,
                    "TextBox");
                this.OnValidation(sender, args);
            }
        }

        /// <summary>
        /// Validating event for the ContainerID TextBox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        private void txtContainerID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidContainerID();
                ConnectionValidateEventArgs args = new ConnectionValidateEventArgs(
                    result.GetMessage(),
                    result.IsValid,
                    "TextBox");
                this.OnValidation(sender, args);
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
            // Both fields are checked even if the first fails, so the parent hears about each
            // empty box at once. Example: Authority ID "  " and Container ID "" give an invalid
            // result carrying both required messages.
            ValidationResult result = this.IsValidAuthorityID();
            if (!result.IsValid)
            {
                // Passing null is accepted because the handler never reads e.
                txtAuthorityID_Validating(this.txtAuthorityID, null);
            }

            ValidationResult containerIdResult = this.IsValidContainerID();
            if (!containerIdResult.IsValid)
            {
                txtContainerID_Validating(this.txtContainerID, null);
            }

            // Merged into the authority result, so the returned object covers both checks.
            result.Merge(containerIdResult);

            return result;
        }

        /// <summary>
        /// Returns a flag indicating if AuthorityID specified is valid.
        /// </summary>
        /// <returns>Return true, if specified AuthorityID textbox has data, else returns false.</returns>
        private ValidationResult IsValidAuthorityID()
        {
            // Whitespace-only text counts as empty.
            ValidationResult result = new ValidationResult(!this.txtAuthorityID.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Authority ID is required");
            }

            return result;
        }

        /// <summary>
        /// Returns a flag indicating if ContainerID specified is valid.
        /// </summary>
        /// <returns>Return true, if specified ContainerID textbox has data, else returns false.</returns>
        private ValidationResult IsValidContainerID()
        {
            ValidationResult result = new ValidationResult(!this.txtContainerID.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Container ID is required");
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

        #region Designer Methods...

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblContainerID = new Label();
            this.txtContainerID = new TextBox();
            this.txtAuthorityID = new TextBox();
            this.lblAuthorityID = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();

            // lblContainerID
            this.lblContainerID.AutoSize = true;
            this.lblContainerID.ImeMode = ImeMode.NoControl;
            this.lblContainerID.Location = new Point(4, 39);
            this.lblContainerID.Name = "lblContainerID";
            this.lblContainerID.Size = new Size(66, 13);
            this.lblContainerID.TabIndex = 132;
            this.lblContainerID.Text = "Container ID";

            // txtContainerID
            this.txtContainerID.Location = new Point(91, 36);
            this.txtContainerID.Name = "txtContainerID";
            this.txtContainerID.Size = new Size(172, 20);
            this.txtContainerID.TabIndex = 131;
            this.toolTip1.SetToolTip(this.txtContainerID, "Enter Container ID");
            this.txtContainerID.Validating += new CancelEventHandler(this.txtContainerID_Validating);

            // txtAuthorityID
            this.txtAuthorityID.Location = new Point(91, 6);
            this.txtAuthorityID.Name = "txtAuthorityID";
            this.txtAuthorityID.Size = new Size(172, 20);
            this.txtAuthorityID.TabIndex = 130;
            this.toolTip1.SetToolTip(this.txtAuthorityID, "Enter Authority ID");
            this.txtAuthorityID.Validating += new CancelEventHandler(this.txtAuthorityID_Validating);

            // lblAuthorityID
            this.lblAuthorityID.AutoSize = true;
            this.lblAuthorityID.ImeMode = ImeMode.NoControl;
            this.lblAuthorityID.Location = new Point(5, 9);
            this.lblAuthorityID.Name = "lblAuthorityID";
            this.lblAuthorityID.Size = new Size(62, 13);
            this.lblAuthorityID.TabIndex = 129;
            this.lblAuthorityID.Text = "Authority ID";

            // CloudDatabaseStoreInformation
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblContainerID);
            this.Controls.Add(this.txtContainerID);
            this.Controls.Add(this.txtAuthorityID);
            this.Controls.Add(this.lblAuthorityID);
            this.Name = "CloudDatabaseStoreInformation";
            this.Size = new Size(297, 62);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
