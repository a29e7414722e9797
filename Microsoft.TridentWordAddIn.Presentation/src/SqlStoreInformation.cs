using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate database store information for Sql storage.
    /// </summary>
    internal class SqlStoreInformation : UserControl
    {
        #region Private Fields...

        private IContainer components;
        private Label lblDBName;
        private ComboBox cmbDatabaseName;
        private ToolTip toolTip;

        #endregion

        #region Public Event...

        /// <summary>
        /// Define a event for ConnectionValidate event.
        /// </summary>
        public event EventHandler<ConnectionValidateEventArgs> OnValidation;

        /// <summary>
        /// Define a event for dropdown button clicked.
        /// </summary>
        public event EventHandler<DatabaseClickedEventArgs> OnDatabaseClicked;

        #endregion
   

        #region Constructor...

        /// <summary>
        /// Initializes a new instance of the SqlStoreInformation class.
        /// </summary>
        public SqlStoreInformation()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets the datbase name.
        /// </summary>
        public string DatabaseName
        {
            get
            {
                // Returns whatever is typed, so a name that is not in the drop-down list is
                // accepted. Only blank text fails IsValid.
                return this.cmbDatabaseName.Text;
            }
            set
            {
                this.cmbDatabaseName.Text = value;
            }
        }

        #endregion
        /// <summary>
        /// DropDown event for the cmbDatabaseName ComboBox.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void cmbDatabaseName_DropDown(object sender, EventArgs e)
        {
            try
            {
                // The list is supplied by the OnDatabaseClicked subscriber through
                // args.DatabaseList. The wait cursor covers however long that takes.
                this.Cursor = Cursors.WaitCursor;
                DatabaseClickedEventArgs args = new DatabaseClickedEventArgs();
                this.OnDatabaseClicked(this, args);

                // Cleared only after the subscriber returns, so if it throws, the previous items
                // stay. The list is rebuilt on every drop-down.
                cmbDatabaseName.Items.Clear();
                this.cmbDatabaseName.Items.AddRange(args.DatabaseList);
            }
            catch (Exception)
            {
                 // Display a error message.
                 MessageBoxHelper.ShowDefault(
                     ResourceFetcher.GetString("DBListFailed"),
                     MessageBoxIcon.Error);
            }
            finally
            {
                // Restored in finally so the cursor does not stay busy after an error or behind
                // the message box.
                this.Cursor = Cursors.Default;
            }
        }
        #region Private Methods...

        /// <summary>
        /// Returns a flag indicating if Database name specified is valid.
        /// </summary>
        /// <returns>Return true, if specified Database name textbox has data, else returns false.</returns>
        private ValidationResult IsValidDataBaseName()
        {
            // Trimmed, so a name made only of spaces counts as missing.
            ValidationResult result = new ValidationResult(!this.cmbDatabaseName.Text.Trim().IsNullOrEmpty());
            if (!result.IsValid)
            {
                result.Messages.Add("Database name is required");
            }
            return result;
        }

        /// <summary>
        /// Validating event for the cmbDatabaseName ComboBox
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
        private void cmbDatabaseName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The sender argument is ignored, and cmbDatabaseName is always reported. This makes
            // calls from IsValid match a real Validating event.
            if (this.OnValidation != null)
            {
                ValidationResult result = this.IsValidDataBaseName();
                ConnectionValidateEventArgs args = new ConnectionValidateEventArgs(
                    result.GetMessage(),
                    result.IsValid,
                    "ComboBox");
                this.OnValidation(this.cmbDatabaseName, args);
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblDBName = new Label();
            this.cmbDatabaseName = new ComboBox();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();

            // lblDBName
            this.lblDBName.AutoSize = true;
            this.lblDBName.ImeMode = ImeMode.NoControl;
            this.lblDBName.Location = new Point(6, 14);
            this.lblDBName.Name = "lblDBName";
            this.lblDBName.Size = new Size(84, 13);
            this.lblDBName.TabIndex = 115;
            this.lblDBName.Text = "Database Name";

            // cmbDatabaseName
            this.cmbDatabaseName.FormattingEnabled = true;
            this.cmbDatabaseName.Location = new Point(122, 11);
            this.cmbDatabaseName.Name = "cmbDatabaseName";
            this.cmbDatabaseName.Size = new Size(181, 21);
            this.cmbDatabaseName.TabIndex = 114;
            this.toolTip.SetToolTip(this.cmbDatabaseName, "Select the database name");
            this.cmbDatabaseName.Validating += new CancelEventHandler(this.cmbDatabaseName_Validating);
            this.cmbDatabaseName.DropDown += new EventHandler(this.cmbDatabaseName_DropDown);

            // SqlStoreInformation
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblDBName);
            this.Controls.Add(this.cmbDatabaseName);
            this.Name = "SqlStoreInformation";
            this.Size = new Size(334, 44);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion 
        #region Public Methods...

        /// <summary>
        /// Returns a flag indicating if all data in this control is valid
        /// </summary>
        /// <returns>Returns true if the data in this control is valid.</returns>
        public ValidationResult IsValid()
        {
            // The event is raised only when the name is missing. A valid name reaches the parent
            // only through a real Validating event.
            ValidationResult result = this.IsValidDataBaseName();
            if (!result.IsValid)
            {
                // e is never read by the handler, so null is accepted.
                cmbDatabaseName_Validating(cmbDatabaseName, null);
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
    }
}
