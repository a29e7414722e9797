using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate database store information for WebService storage.
    /// </summary>
    internal class WebServiceStoreInformation : UserControl
    {
        #region Private Fields ...

        private IContainer components;
        private Label lblBucket;
        private ComboBox cmbBucket;
        private ToolTip toolTip1;

        #endregion

        #region Public Event ...

        /// <summary>
        /// Define a event for ConnectionValidate event.
        /// </summary>
        public event EventHandler<ConnectionValidateEventArgs> OnValidation;
        #endregion

        #region Constructor ...

        /// <summary>
        /// Initializes a new instance of the WebServiceStoreInformation class.
        /// </summary>
        public WebServiceStoreInformation()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion 

        #region Public Properties .

        /// <summary>
        /// Returns or sets the bucket name.
        /// </summary>
        public string Bucket
        {
            get
            {
                // Typed text is returned untrimmed. No code in this control fills the list, so the
                // value comes from typing or from this setter.
                return this.cmbBucket.Text;
            }
            set
            {
                this.cmbBucket.Text = value;
            }
        }
        #endregion 
        /// <summary>
        /// Validating event for the Bucket ComboBox
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        private void cmbBucket_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Skipped when nobody listens. The sender is passed through, so IsValid passes
            // cmbBucket itself.
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidBucket();
                ConnectionValidateEventArgs args = new ConnectionValidateEventArgs(
                    result.GetMessage(),
                    result.IsValid,
                    "ComboBox");
                this.OnValidation(sender, args);
            }
        }

        /// <summary>
        /// Returns a flag indicating if all data in this control is valid
        /// </summary>
        /// <returns>Returns true if the data in this control is valid.</returns>
        public ValidationResult IsValid()
        {
            // Only a failure is reported to the parent. A valid bucket raises no event from here.
            ValidationResult result = this.IsValidBucket();
            if (!result.IsValid)
            {
                // The null CancelEventArgs is never read by the handler.
                this.cmbBucket_Validating(this.cmbBucket, null);

            }
            return result;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns only the tool tip. The combo box and label are disposed by
            // base.Dispose.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #region Private methods

        /// <summary>
        /// Returns a flag indicating if Bucket specified is valid.
        /// </summary>
        /// <returns>Return true, if specified Bucket textbox has data, else returns false.</returns>
        private ValidationResult IsValidBucket()
        {
            // Whitespace-only text fails in the same way as empty text.
            ValidationResult result = new ValidationResult(!this.cmbBucket.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Bucket is required");
            }
            return result;
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblBucket = new Label();
            this.cmbBucket = new ComboBox();
            this.toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();

            // lblBucket
            this.lblBucket.AutoSize = true;
            this.lblBucket.ImeMode = ImeMode.NoControl;
            this.lblBucket.Location = new Point(6, 14);
            this.lblBucket.Name = "lblBucket";
            this.lblBucket.Size = new Size(41, 13);
            this.lblBucket.TabIndex = 0;
            this.lblBucket.Text = "Bucket";

            // cmbBucket
            this.cmbBucket.FormattingEnabled = true;
            this.cmbBucket.Location = new Point(122, 11);
            this.cmbBucket.Name = "cmbBucket";
            this.cmbBucket.Size = new Size(181, 21);
            this.cmbBucket.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cmbBucket, "Select the Bucket");
            this.cmbBucket.Validating += new CancelEventHandler(this.cmbBucket_Validating);

            // WebServiceStoreInformation
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblBucket);
            this.Controls.Add(this.cmbBucket);
            this.Name = "WebServiceStoreInformation";
            this.Size = new Size(340, 44);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion 

    }
}
