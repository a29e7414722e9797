/*
 * A dialog that creates or edits one connection. The constructor clones the passed connection,
 * picks a data source and loads that source's account and storage controls into two panels. Their
 * validation events are routed to the error provider. OK runs a fixed chain: validate the inputs,
 * copy the UI into the clone and test it against the server, confirm any overwrite, decide whether
 * credentials are saved, then write the result into the controller's user data. Any step that
 * fails sets cancelClosing and parks deleteOnCancel in savedDeleteOnCancel, so the close started
 * by OK is cancelled and shows no deletion prompt. FormClosing then undoes both flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Server;
using Microsoft.TridentWordAddIn.ResourceHelper;

namespace Microsoft.TridentWordAddIn.Presentation
{
    internal partial class ConnectionForm : BaseForm
    {
        #region fields

        /// <summary>
        /// Supplies the list of data sources, the default source, each source's type string and the
        /// account and storage controls for a source.
        /// </summary>
        private ConnectionXmlReader connectionHelper;
        /// <summary>
        /// The account control for the selected source. It is replaced and the old one disposed on
        /// every source change, and it is cast to the concrete type matching the source's type
        /// string.
        /// </summary>
        private UserControl ctrAccountInformation;
        private UserControl ctrStoreInformation;
        private TridentConnection connection;
        /// <summary>
        /// The caller's own object, or null for a new connection. It supplies the original name for
        /// renames and overwrites, and the stored credentials checked by IsCredentialEmpty.
        /// </summary>
        private TridentConnection orginalConnection;
        private bool isConnectionSuccessful;
        /// <summary>
        /// Set by btnOK_Click when it stops early. FormClosing cancels that one close and then
        /// clears the flag.
        /// </summary>
        private bool cancelClosing;
        private bool deleteOnCancel;
        /// <summary>
        /// Holds deleteOnCancel while a failed OK closes the form, so that close shows no deletion
        /// warning. FormClosing restores it afterwards.
        /// </summary>
        private bool savedDeleteOnCancel;
        private IController controller;
        private bool editMode;
        private bool isTempConnection;
        #endregion fields

        #region Constructors

        /// <summary>
        /// A two-argument call is always an edit that does not warn about deletion on cancel.
        /// </summary>
        public ConnectionForm(ref TridentConnection editConnection, bool isTempConnection)
            : this(ref editConnection, true, false, isTempConnection)
        {
        }

        public ConnectionForm(ref TridentConnection editConnection, bool editMode, bool deleteOnCancel, bool isTempConnection)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Mono closes a modal form as soon as a button's DialogResult is set, before its Click
            // handlers run; OK sets it after btnOK_Click instead, as Windows Forms does.
            this.btnOK.DialogResult = DialogResult.None;
            // This handler is subscribed after the designer's btnOK_Click, so it runs second.
            // Setting DialogResult then starts the close, which FormClosing may cancel.
            this.btnOK.Click += delegate { this.DialogResult = DialogResult.OK; };

            connectionHelper = new ConnectionXmlReader();
            string selectedSourceName = null;
            this.deleteOnCancel = deleteOnCancel;
            // Every use in this form goes through this shared controller: reading user data,
            // removing and adding connections, and reporting changes.
            this.controller = Controller.Instance(null);
            this.orginalConnection = editConnection;
            this.editMode = editMode;
            this.isTempConnection = isTempConnection;

            this.SetDefaultConnectionChkBox(editMode);
            
            // The message panel stays only when an existing connection lacks its stored secret.
            // Otherwise the form shrinks by exactly the panel's height, for example from 400 to
            // 340 when the panel is 60 high.
            if(!IsCredentialEmpty())
            {
                int heightSize = this.Height - pnlMessage.Height;
                this.pnlMessage.Visible = false;
                this.Size = new System.Drawing.Size(this.Width, heightSize);
            }
            else
            {
                lblMessage.Text = ResourceFetcher.GetString("CredentialRequired");
            }

            // A new connection takes its source from the helper's default, and the caller's
            // variable, passed by ref, is set to a fresh empty connection. An existing connection
            // keeps its source, and the source box is locked.
            if (editConnection == null)
            {
                selectedSourceName = connectionHelper.GetSelectedSourceName();
                editConnection = new TridentConnection();
            }
            else
            {
                this.cmbSource.Enabled = false;
            }
            // The form edits only this copy, which callers read through Connection. The object
            // passed in is not written here.
            this.connection = editConnection.Clone() as TridentConnection;
            // The helper's default source wins for a new connection. An existing connection uses
            // the source it was saved with.
            selectedSourceName = selectedSourceName ?? connection.SourceName;
            this.InitializeSourceComboBox(selectedSourceName);
        }

        /// <summary>
        /// In edit mode the checkbox is disabled when only one connection exists, or when the
        /// edited connection is already the current one. For a new connection, or an edit given no
        /// connection, it is disabled only when no connection exists yet. For example, editing with
        /// Connections.Count == 1 gives false, and a new connection with Count == 0 gives false.
        /// </summary>
        private void SetDefaultConnectionChkBox(bool editMode)
        {
            int connectionCount = this.controller.UserData.Connections.Count;
            this.chkMakeDefaultConnection.Enabled = (editMode && this.orginalConnection != null) ? ((connectionCount != 1) && !this.orginalConnection.Name.Compare(this.controller.CurrentConnectionName)) : (connectionCount != 0);
        }
        #endregion Constructors

        #region properties
        /// <summary>
        /// For the new/edited connection
        /// </summary>
        public TridentConnection Connection
        {
            // The clone, filled from the UI each time TestConnection runs.
            get { return this.connection; }
        }

        /// <summary>
        /// true if connection is made valid and can be used
        /// </summary>
        public bool IsConnectionSuccessfull
        {
            // Set only by btnOK_Click. It stays false if validation fails, the test fails or the
            // user declines an overwrite.
            get { return this.isConnectionSuccessful; }
        }
        #endregion properties

        #region EventHandlers

        #region DropDown Change
        /// <summary>
        /// Swaps the account and storage controls for the newly selected source. Layout is
        /// suspended so the panels are not laid out between removing the old controls and adding
        /// the new ones.
        /// </summary>
        private void cmbSource_SelectedValueChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            string selectedSource = this.cmbSource.SelectedItem.ToString();
            this.SetDataSourceControls(selectedSource);
            ResumeLayout();
        }
        #endregion DropDown Change

        #region Validation handler
        /// <summary>
        /// Shows or clears the error icon next to the control that raised the event. Control types
        /// other than TextBox and ComboBox are ignored. In Windows Forms an empty message removes
        /// the icon.
        /// </summary>
        private void OnValidation(object sender, ConnectionValidateEventArgs e)
        {
            switch (e.ControlType)
            {
                case "TextBox":
                    this.errorProvider.SetError(sender as TextBox, e.Message);
                    break;
                case "ComboBox":
                    this.errorProvider.SetError(sender as ComboBox, e.Message);
                    break;
            }
        }
        #endregion Validation handler

        #region Button Clicks
        /// <summary>
        /// Checks the inputs and runs the same server test as OK, but only reports the result and
        /// changes no connection data. A failure message is the exception's text, a blank line,
        /// then the inner exception's text when there is one.
        /// </summary>
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            ValidationResult validationResult = this.IsValid();
            if (!validationResult.IsValid)
            {
                string message = validationResult.GetMessage();
                MessageBoxHelper.ShowDefault(message, MessageBoxIcon.Exclamation);
                return;
            }
            ConnectionFailedException connectionFailedException = null;
            if (this.TestConnection(ref connectionFailedException))
            {
                MessageBoxHelper.ShowDefault(ResourceFetcher.GetString("TestConnectionSuccess"));
                return;
            }
            // TestConnection returned false, so the server call is expected to have filled the
            // exception.
            string errorMessage = connectionFailedException.Message + "\n\n";
            if (connectionFailedException.InnerException != null)
            {
                errorMessage += connectionFailedException.InnerException.Message;
            }
            MessageBoxHelper.ShowDefault(errorMessage, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Runs the whole OK chain described above. The delegate added in the constructor sets
        /// DialogResult only after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool isDefaultConnection = false;
            bool isOverwriteConnection = false;

            ValidationResult validationResult = this.IsValid();
            if (!validationResult.IsValid)
            {
                string message = validationResult.GetMessage();
                MessageBoxHelper.ShowDefault(message, MessageBoxIcon.Exclamation);
                // Parks the deletion flag and blocks the close, so the dialog stays open without
                // prompting. FormClosing restores the flag.
                savedDeleteOnCancel = deleteOnCancel;
                deleteOnCancel = false;
                cancelClosing = true;
                return;
            }
            ConnectionFailedException connectionFailedException = null;
            this.isConnectionSuccessful = this.TestConnection(ref connectionFailedException);

            if (!this.isConnectionSuccessful)
            {
                string errorMessage = connectionFailedException.Message + "\n\n";
                if (connectionFailedException.InnerException != null)
                {
                    errorMessage += connectionFailedException.InnerException.Message;
                }
                MessageBoxHelper.ShowDefault(errorMessage, MessageBoxIcon.Error);
                cancelClosing = true;
                savedDeleteOnCancel = deleteOnCancel;
                deleteOnCancel = false;
                return;
            }
            // A temporary connection never becomes the default, whatever the checkbox says.
            isDefaultConnection = this.chkMakeDefaultConnection.Checked && !isTempConnection;

            // Asks before replacing another stored connection of the same name. Saying No aborts
            // exactly like a failed test.
            if (IsConnectionNameExists())
            {
                string message = string.Format(ResourceFetcher.GetString("OverwriteConnectionConfirmation"), connection.Name);
                if (MessageBoxHelper.ShowYesNo(message) == DialogResult.Yes)
                {
                    isOverwriteConnection = true;
                }
                else
                {
                    isConnectionSuccessful = false;
                    cancelClosing = true;
                    savedDeleteOnCancel = deleteOnCancel;
                    deleteOnCancel = false;
                    return;
                }
            }
            // Temporary connections never save credentials. For other connections it depends on
            // the connection type, read from the clone just filled by TestConnection.
            connection.NeedCredentialSave = this.NeedCredentialSave() && !isTempConnection;

            // From this point on, every path reaches the end with deleteOnCancel false, so closing
            // after a successful OK raises no deletion warning.
            if (deleteOnCancel)
            {
                deleteOnCancel = connection.NeedCredentialSave; // If credentials are not saved , then prevent the deletion.
            }

            if (connection.NeedCredentialSave)
            {
                // The user may decline saving. The connection is still applied, with
                // NeedCredentialSave false.
                if (MessageBoxHelper.ShowYesNo(ResourceFetcher.GetString("SaveCredentialConfirmation")) == DialogResult.No)
                {
                    this.connection.NeedCredentialSave = false;
                }
                deleteOnCancel = false;
            }
            if (this.isConnectionSuccessful)
            {
                // Writes the tested connection into the controller's user data and signals the
                // change.
                this.ConnectionSucceeded(isDefaultConnection, isOverwriteConnection);
            }
        }
        #endregion Button Clicks

        #region Sql Store Button Click
        /// <summary>
        /// Fills the database list for the SQL storage control from the server and credentials
        /// typed into the account control. It is subscribed only for the SQL source, so the cast to
        /// SqlAccountInformation matches.
        /// </summary>
        private void ctrSqlStoreInformation_OnDatabaseClicked(object sender, DatabaseClickedEventArgs e)
        {
            SqlAccountInformation ctrSqlAccountInformation = this.ctrAccountInformation as SqlAccountInformation;
            List<string> dbNames = ConnectionHelper.GetSqlDatabaseList(ctrSqlAccountInformation.IsTrusted,
                                                                                ctrSqlAccountInformation.ServerName,
                                                                                ctrSqlAccountInformation.UserName,
                                                                                ctrSqlAccountInformation.Password);

            e.DatabaseList = dbNames.ToArray();
        }
        #endregion Sql Store Button Click

        #region Form Closing and Loadfuctions
        /// <summary>
        /// Copies the clone's saved values into the source controls. The constructor has already
        /// created these controls, and each populate method does nothing when its parameter block
        /// is null.
        /// </summary>
        private void ConnectionForm_Load(object sender, EventArgs e)
        {
            this.txtConnectionName.Text = connection.Name;
            switch (connection.ConnectionType)
            {
                case ConnectionType.AmazonWebService:
                    this.PopulateUIFromTridentConnection((this.ctrAccountInformation as WebServiceAccountInformation), (this.ctrStoreInformation as WebServiceStoreInformation));
                    break;
                case ConnectionType.Sitka:
                    this.PopulateUIFromTridentConnection((this.ctrAccountInformation as CloudDatabaseAccountInformation), (this.ctrStoreInformation as CloudDatabaseStoreInformation));
                    break;
                case ConnectionType.Sql:
                    this.PopulateUIFromTridentConnection((this.ctrAccountInformation as SqlAccountInformation), (this.ctrStoreInformation as SqlStoreInformation));
                    break;
                case ConnectionType.WebService:
                    this.PopulateUIFromTridentConnection((this.ctrAccountInformation as WebServiceConnection));
                    break;
            }
        }

        /// <summary>
        /// Marks an empty name with the error icon. It leaves e.Cancel unset, so focus can still
        /// leave the box.
        /// </summary>
        private void txtConnectionName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidationResult validationResult = this.IsValidConnectionName();
            ConnectionValidateEventArgs connectionValidationEventArgs = new ConnectionValidateEventArgs(validationResult.GetMessage(), validationResult.IsValid, "TextBox");
            this.OnValidation(sender, connectionValidationEventArgs);
        }

        /// <summary>
        /// The order matters. The deletion prompt runs first, and answering No keeps the form open.
        /// Next the parked deletion flag is restored. Last, a close blocked by OK is cancelled.
        /// cancelClosing is cleared every time so only one close is blocked.
        /// </summary>
        private void ConnectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           if (deleteOnCancel)
           {
                DialogResult result = MessageBoxHelper.ShowYesNo(ResourceFetcher.GetString("ConnectionDeletionWarningOnCancel"));
                if (result == DialogResult.No)
                {
                    // User preferred to cancel the operation.
                    e.Cancel = true;
                }
           }
           if (savedDeleteOnCancel)
           {
                deleteOnCancel = true;
                savedDeleteOnCancel = false;
           }

            if(cancelClosing)
            {
                e.Cancel = true;
            }
           cancelClosing = false;
        }
        #endregion Form Closing and Loadfuctions
        #endregion EventHandlers

        #region Private Methods

        #region Initializer Functions

        /// <summary>
        /// The data source is bound before the handler is subscribed, so binding does not build
        /// controls. They are built by the explicit call below, and only when a source name is
        /// known.
        /// </summary>
        private void InitializeSourceComboBox(string selectedDataSource)
        {
            this.cmbSource.DataSource = connectionHelper.GetDataSources();
            this.cmbSource.SelectedValueChanged += new EventHandler(this.cmbSource_SelectedValueChanged);
            if (selectedDataSource != null)
            {
                this.cmbSource.SelectedItem = selectedDataSource;
                this.cmbSource_SelectedValueChanged(this.cmbSource, null);
            }
        }

        /// <summary>
        /// Replaces both panels' contents with new controls from the helper for the chosen source,
        /// then wires their events. The helper is asked for the "AccountType" and "StorageType"
        /// control of the source.
        /// </summary>
        private void SetDataSourceControls(string selectedDataSource)
        {
            // The controls of the source left are disposed, and their handles and handlers with them.
            if (this.ctrAccountInformation != null)
            {
                this.ctrAccountInformation.Dispose();
            }

            if (this.ctrStoreInformation != null)
            {
                this.ctrStoreInformation.Dispose();
            }

            // Clearing the panels detaches anything left in them before the new controls are
            // added.
            this.pnlAcountInformation.Controls.Clear();
            this.ctrAccountInformation = this.connectionHelper.GetControlObject(selectedDataSource, "AccountType");
            this.pnlAcountInformation.Controls.Add(this.ctrAccountInformation);

            this.pnlStorageInformation.Controls.Clear();
            this.ctrStoreInformation = this.connectionHelper.GetControlObject(selectedDataSource, "StorageType");
            this.pnlStorageInformation.Controls.Add(this.ctrStoreInformation);

            this.AccountStoreEventHandlers(selectedDataSource);
        }

        /// <summary>
        /// Subscribes the form to the new controls' events according to the source's type string.
        /// The controls the helper returns must be of the classes cast to here, otherwise the cast
        /// gives null. Type strings not listed get no handlers, and for "WebService" only the
        /// account control is wired.
        /// </summary>
        private void AccountStoreEventHandlers(string selectedDataSource)
        {
            string dataSourceType = this.connectionHelper.GetDataSourceType(selectedDataSource);
            switch (dataSourceType)
            {
                case "AmazonWebService":
                    {
                        WebServiceAccountInformation account = this.ctrAccountInformation as WebServiceAccountInformation;
                        account.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                        WebServiceStoreInformation store = this.ctrStoreInformation as WebServiceStoreInformation;
                        store.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                    }
                    break;
                case "Sitka":
                    {
                        CloudDatabaseAccountInformation account = this.ctrAccountInformation as CloudDatabaseAccountInformation;
                        account.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                        CloudDatabaseStoreInformation store = this.ctrStoreInformation as CloudDatabaseStoreInformation;
                        store.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                    }
                    break;
                case "SQL":
                    {
                        SqlAccountInformation account = this.ctrAccountInformation as SqlAccountInformation;
                        account.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                        SqlStoreInformation store = this.ctrStoreInformation as SqlStoreInformation;
                        store.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                        store.OnDatabaseClicked += new EventHandler<DatabaseClickedEventArgs>(this.ctrSqlStoreInformation_OnDatabaseClicked);
                    }
                    break;

                case "WebService":
                    {
                        WebServiceConnection webService = this.ctrAccountInformation as WebServiceConnection;
                        webService.OnValidation += new EventHandler<ConnectionValidateEventArgs>(this.OnValidation);
                    }
                    break;
            }
        }
        #endregion Initializer Functions

        #region Validation and Populate Methods

        #region Public Methods
        /// <summary>
        /// Copies the current UI into the clone first, so the server test and everything after it
        /// see what is on screen. A wait cursor is shown for the duration of the call.
        /// </summary>
        private bool TestConnection(ref ConnectionFailedException connectionFailedException)
        {
            Cursor.Current = Cursors.WaitCursor;
            bool result = false;

            this.GetTridentConnection(connection);
            
            if(TridentServer.TestConnection(connection, ref connectionFailedException))
            {
                result = true;
            }
            Cursor.Current = Cursors.Default;
            
            return result;
        }
        
        /// <summary>
        /// Starts from the connection-name check and merges the results of the selected source's
        /// controls. An unlisted source type is validated on the name alone.
        /// </summary>
        private ValidationResult IsValid()
        {
            string selectedSource = this.cmbSource.SelectedItem.ToString();
            string dataSourceType = this.connectionHelper.GetDataSourceType(selectedSource);
            ValidationResult validationResult = this.IsValidConnectionName();
            switch (dataSourceType)
            {
                case "AmazonWebService":
                    {
                        WebServiceAccountInformation account = this.ctrAccountInformation as WebServiceAccountInformation;
                        WebServiceStoreInformation store = this.ctrStoreInformation as WebServiceStoreInformation;
                        validationResult.Merge(account.IsValid());
                        validationResult.Merge(store.IsValid());
                    }
                    break;
                case "Sitka":
                    {
                        CloudDatabaseAccountInformation account = this.ctrAccountInformation as CloudDatabaseAccountInformation;
                        CloudDatabaseStoreInformation store = this.ctrStoreInformation as CloudDatabaseStoreInformation;
                        validationResult.Merge(account.IsValid());
                        validationResult.Merge(store.IsValid());
                    }
                    break;
                case "SQL":
                    {
                        SqlAccountInformation account = this.ctrAccountInformation as SqlAccountInformation;
                        SqlStoreInformation store = this.ctrStoreInformation as SqlStoreInformation;
                        validationResult.Merge(account.IsValid());
                        validationResult.Merge(store.IsValid());
                    }
                    break;
                case "WebService":
                    {
                        WebServiceConnection webService = this.ctrAccountInformation as WebServiceConnection;
                        validationResult.Merge(webService.IsValid());
                    }
                    break;
            }
            return validationResult;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Checks wether the new connection name is already exist
        /// OR 
        /// Checks new connection name with the connction to overwrite.
        /// </summary>
        private bool IsConnectionNameExists()
        {
            // True here means the name is already taken.
            bool isValid = false;
            string newConnectionName = this.connection.Name;
            string overwriteConnectionName = this.orginalConnection != null? this.orginalConnection.Name: null ;

            Dictionary<string, TridentConnection>.KeyCollection connectionNames = controller.UserData.Connections.Keys;
            foreach (string connectionName in connectionNames)
            {
                // Names are compared without regard to case, so "Lab" collides with a stored
                // "LAB".
                if (connectionName.CompareIgnoreCase(newConnectionName))
                {
                    isValid = true;
                    break;
                }
            }

            // The edited connection's own original name does not count as a clash. Editing "Lab"
            // and saving it as "lab" gives false. A new connection has no original name, so any
            // match stays true.
            if (isValid 
                && !overwriteConnectionName.IsNullOrEmpty() 
                && newConnectionName.CompareIgnoreCase(overwriteConnectionName))
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Writes the source name, the name box's untrimmed text and the connection type, then
        /// rebuilds the parameter block for that type from the controls. Parameter blocks of other
        /// types are left as they were. Every caller passes this.connection, so the parameter and
        /// the field are the same object.
        /// </summary>
        private TridentConnection GetTridentConnection(TridentConnection tridentConnection)
        {
            string selectedSource = this.cmbSource.SelectedItem.ToString();
            this.connection.SourceName = selectedSource;
            this.connection.Name = this.txtConnectionName.Text;
            string dataSourceType = this.connectionHelper.GetDataSourceType(selectedSource);
            switch (dataSourceType)
            {
                case "AmazonWebService":
                    {
                        tridentConnection.ConnectionType = ConnectionType.AmazonWebService;
                        this.PopulateTridentConnection(this.ctrAccountInformation as WebServiceAccountInformation, this.ctrStoreInformation as WebServiceStoreInformation);
                    }
                    break;
                case "Sitka":
                    {
                        tridentConnection.ConnectionType = ConnectionType.Sitka;
                        this.PopulateTridentConnection(this.ctrAccountInformation as CloudDatabaseAccountInformation, this.ctrStoreInformation as CloudDatabaseStoreInformation);
                    }
                    break;
                case "SQL":
                    {
                        tridentConnection.ConnectionType = ConnectionType.Sql;
                        this.PopulateTridentConnection(this.ctrAccountInformation as SqlAccountInformation, this.ctrStoreInformation as SqlStoreInformation);
                    }
                    break;
                case "WebService":
                    {
                        tridentConnection.ConnectionType = ConnectionType.WebService;
                        this.PopulateTridentConnection(this.ctrAccountInformation as WebServiceConnection);
                    }
                    break;
            }

            return tridentConnection;
        }


        private ValidationResult IsValidConnectionName()
        {
            // Only a name that is empty after trimming fails. The stored name is still the
            // untrimmed text.
            ValidationResult validationResult = new ValidationResult(!(this.txtConnectionName.Text.Trim().IsNullOrEmpty()));
            if (!validationResult.IsValid)
            {
                validationResult.Messages.Add("Connection name is required");
            }
            return validationResult;
        }

        /// <summary>
        /// Credentials need saving for SQL without trusted login, always for Sitka and Amazon, and
        /// for a web service that is not anonymous. An unlisted type gives false.
        /// </summary>
        private bool NeedCredentialSave()
        {
            bool needCredentialSave = false;
            switch (connection.ConnectionType)
            {
                case ConnectionType.Sql:
                    needCredentialSave = !this.connection.SqlParameters.IsTrusted;
                    break;
                case ConnectionType.Sitka:                    
                    needCredentialSave = true;
                    break;
                case ConnectionType.AmazonWebService:
                    needCredentialSave = true;
                    break;
                case ConnectionType.WebService:
                    needCredentialSave = !this.Connection.WebServiceParameters.IsAnonymous;
                    break;
            }
            return needCredentialSave;
        }

        /// <summary>
        /// Applies the accepted connection. On overwrite, the stored entry with the new name is
        /// removed first, and if that entry was current the new one is made default. An edit then
        /// goes to EditConnection. A new default connection is handed to CurrentConnection and
        /// reported as Modify. A new non-default connection is added to Connections and reported as
        /// Add.
        /// </summary>
        private void ConnectionSucceeded(bool isDefaultConnection, bool isOverwriteConnection)
        {
            if (isOverwriteConnection)
            {
                // Example: editing "A" into an existing "B" removes "B" here. EditConnection then
                // removes "A" and adds the new "B", leaving one entry.
                this.controller.RemoveConnection(this.Connection.Name);
                string currentConnectionName = this.controller.UserData.CurrentConnectionName;
                //if the current connection name is the one being removed then it has to be added berfore current connection is set
                if (!string.IsNullOrEmpty(currentConnectionName) && currentConnectionName.Compare(this.Connection.Name))
                {
                    isDefaultConnection = true;
                }
            }
            if (this.editMode)
            {
                // isDefaultConnection may have been forced to true by the overwrite check above.
                this.EditConnection(isDefaultConnection);
            }
            else
            {
                if (isDefaultConnection)
                {
                    //if user chooses overwrite connection - the current added connection shold become the current connection
                    this.controller.CurrentConnection = this.Connection;
                    this.controller.ConnectionChanged(isDefaultConnection, ConnectionOperation.Modify);
                }
                else
                {
                    this.controller.UserData.Connections.Add(this.Connection.Name, this.Connection);
                    this.controller.ConnectionChanged(isDefaultConnection, ConnectionOperation.Add);
                }
            }
        }

        /// <summary>
        /// Temporary connections are not written to the user's list. For the others, the old entry
        /// is removed by its original name before the new one is added. This handles a rename and
        /// avoids a duplicate-key error from Add when the name is unchanged. An edit given no
        /// connection has no original name: the new connection's own name stands for it.
        /// </summary>
        private void EditConnection(bool isDefaultConnection)
        {
            if (!isTempConnection)
            {
                string orginalConnectionName = this.orginalConnection != null ? this.orginalConnection.Name : this.Connection.Name;
                this.controller.RemoveConnection(orginalConnectionName);
                this.controller.UserData.Connections.Add(this.Connection.Name, this.Connection);
                
                // The current name is read after the remove and add. It is compared with the
                // original name, so a renamed current connection stays current under its new name.
                string currentConnectionName = this.controller.UserData.CurrentConnectionName;

                //if the current connection name is the one being edited then the changes has to be applied instantly.
                if ((!string.IsNullOrEmpty(currentConnectionName) && currentConnectionName.Compare(orginalConnectionName))
                    || isDefaultConnection)
                {
                    this.controller.UserData.CurrentConnectionName = this.Connection.Name;
                    this.controller.CurrentConnection = this.Connection;
                    this.controller.ConnectionChanged(isDefaultConnection, ConnectionOperation.Modify);
                }
                else
                {
                    // A non-current, non-default edit only reports the change and leaves the
                    // current connection as it was.
                    this.controller.ConnectionChanged(isDefaultConnection, ConnectionOperation.Edit);
                }
            }
        }
        
        /// <summary>
        /// True only for an existing connection with a missing secret: SQL without trusted login
        /// and an empty password, Sitka with an empty password, or Amazon with an empty secret key.
        /// A new connection or a web service gives false.
        /// </summary>
        private bool IsCredentialEmpty()
        {
            bool result = false;
            if (this.orginalConnection != null)
            {
                switch (this.orginalConnection.ConnectionType)
                {
                    case ConnectionType.Sql:
                        result = !this.orginalConnection.SqlParameters.IsTrusted && this.orginalConnection.SqlParameters.Password.IsNullOrEmpty();
                        break;
                    case ConnectionType.Sitka:
                        result = this.orginalConnection.SitkaParameters.Password.IsNullOrEmpty();
                        break;
                    case ConnectionType.AmazonWebService:
                        result = this.orginalConnection.AmazonParameters.SecretKey.IsNullOrEmpty();
                        break;
                }
            }
            return result;
        }

        #region Tridentconnection Populate Functions

        #region Populate Trident Connection
        /// <summary>
        /// Replaces the SQL parameters with a new block. User name and password are copied only
        /// without trusted login, so a trusted connection drops any previously stored credentials.
        /// </summary>
        private void PopulateTridentConnection(SqlAccountInformation ctrSqlAccountInformation, SqlStoreInformation ctrSqlStoreInformation)
        {
            connection.SqlParameters = new TridentSqlConnectionParameters();
            connection.SqlParameters.ServerName = ctrSqlAccountInformation.ServerName;
            connection.SqlParameters.IsTrusted = ctrSqlAccountInformation.IsTrusted;
            if (!connection.SqlParameters.IsTrusted)
            {
                connection.SqlParameters.UserName = ctrSqlAccountInformation.UserName;
                connection.SqlParameters.Password = ctrSqlAccountInformation.Password;
            }
            connection.SqlParameters.DatabaseName = ctrSqlStoreInformation.DatabaseName;
        }

        /// <summary>
        /// Authority and container come from the storage control, and the user name and password
        /// from the account control.
        /// </summary>
        private void PopulateTridentConnection(CloudDatabaseAccountInformation ctrCloudDatabaseAccountInformation, CloudDatabaseStoreInformation ctrCloudDatabaseStoreInformation)
        {
            connection.SitkaParameters = new TridentSitkaConnectionParameters();
            connection.SitkaParameters.AuthorityId = ctrCloudDatabaseStoreInformation.AuthorityId;
            connection.SitkaParameters.ContainerId = ctrCloudDatabaseStoreInformation.ContainerId;
            connection.SitkaParameters.UserName = ctrCloudDatabaseAccountInformation.UserName;
            connection.SitkaParameters.Password = ctrCloudDatabaseAccountInformation.Password;
        }

        /// <summary>
        /// Access key, secret key and the public-objects flag come from the account control, and
        /// the bucket from the storage control.
        /// </summary>
        private void PopulateTridentConnection(WebServiceAccountInformation ctrWebServiceAccountInformation, WebServiceStoreInformation ctrWebServiceStoreInformation)
        {
            connection.AmazonParameters = new TridentWebServiceConnectionParameters();
            connection.AmazonParameters.AccessKey = ctrWebServiceAccountInformation.AccessKeyId;
            connection.AmazonParameters.SecretKey = ctrWebServiceAccountInformation.SecretAccessKey;
            connection.AmazonParameters.PublicObjects = ctrWebServiceAccountInformation.IsPublicObject;
            connection.AmazonParameters.Bucket = ctrWebServiceStoreInformation.Bucket;
        }

        /// <summary>
        /// User name and password are copied even when the anonymous option is set.
        /// </summary>
        private void PopulateTridentConnection(WebServiceConnection ctrWebService)
        {
            connection.WebServiceParameters = new WebServiceParameters();
            connection.WebServiceParameters.IsAnonymous = ctrWebService.IsAnonymous;
            connection.WebServiceParameters.UserName = ctrWebService.UserName;
            connection.WebServiceParameters.Password = ctrWebService.Password;
            connection.WebServiceParameters.Url = ctrWebService.Url;
        }

        #endregion Populate Tridet Connection

        #region Populate UI from Trident Connection
        
        /// <summary>
        /// Does nothing when the clone has no SQL parameters, as for a new connection. Otherwise it
        /// fills the controls with all stored values, credentials included.
        /// </summary>
        private void PopulateUIFromTridentConnection(SqlAccountInformation ctrSqlAccountInformation, SqlStoreInformation ctrSqlStoreInformation)
        {
            TridentSqlConnectionParameters sqlParams = connection.SqlParameters;
            if (sqlParams != null)
            {
                ctrSqlAccountInformation.ServerName = sqlParams.ServerName;
                ctrSqlAccountInformation.IsTrusted = sqlParams.IsTrusted;
                ctrSqlAccountInformation.UserName = sqlParams.UserName;
                ctrSqlAccountInformation.Password = sqlParams.Password;
                ctrSqlStoreInformation.DatabaseName = sqlParams.DatabaseName;
            }
        }


        /// <summary>
        /// Mirrors the Sitka populate method in reverse. It is skipped when no Sitka parameters are
        /// stored.
        /// </summary>
        private void PopulateUIFromTridentConnection(CloudDatabaseAccountInformation ctrCloudDatabaseAccountInformation, CloudDatabaseStoreInformation ctrCloudDatabaseStoreInformation)
        {
            TridentSitkaConnectionParameters sqlAzureParams = connection.SitkaParameters;
            if (sqlAzureParams != null)
            {
                ctrCloudDatabaseStoreInformation.AuthorityId = sqlAzureParams.AuthorityId;
                ctrCloudDatabaseStoreInformation.ContainerId = sqlAzureParams.ContainerId;
                ctrCloudDatabaseAccountInformation.UserName = sqlAzureParams.UserName;
                ctrCloudDatabaseAccountInformation.Password = sqlAzureParams.Password;
            }
        }

        /// <summary>
        /// Mirrors the Amazon populate method in reverse. It is skipped when no Amazon parameters
        /// are stored.
        /// </summary>
        private void PopulateUIFromTridentConnection(WebServiceAccountInformation ctrWebServiceAccountInformation, WebServiceStoreInformation ctrWebServiceStoreInformation)
        {
            TridentWebServiceConnectionParameters amazonParams = connection.AmazonParameters;
            if (amazonParams != null)
            {
                ctrWebServiceAccountInformation.AccessKeyId = amazonParams.AccessKey;
                ctrWebServiceAccountInformation.SecretAccessKey = amazonParams.SecretKey;
                ctrWebServiceAccountInformation.IsPublicObject = amazonParams.PublicObjects;
                ctrWebServiceStoreInformation.Bucket = amazonParams.Bucket;
            }
        }
        
        /// <summary>
        /// Mirrors the web service populate method in reverse, converting the stored Url to text
        /// for the control.
        /// </summary>
        private void PopulateUIFromTridentConnection(WebServiceConnection ctrWebService)
        {
            WebServiceParameters webServiceParams = connection.WebServiceParameters;
            if (webServiceParams != null)
            {
                ctrWebService.IsAnonymous = webServiceParams.IsAnonymous;
                ctrWebService.UserName = webServiceParams.UserName;
                ctrWebService.Password = webServiceParams.Password;
                ctrWebService.Url = webServiceParams.Url.ToString();
            }
        }

        #endregion Populate UI from TridentConnection

        #endregion Tridentconnection Populate Functions

        #endregion Private Methods
        #endregion Validation and Populate Methods
        #endregion
    }
}
