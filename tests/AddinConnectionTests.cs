/*
 * Drives the connection dialog as a user would: through the add-in's NewConnection and
 * EditConnection commands, and once by creating the form by reflection, filling its named
 * controls. Each test first starts the add-in with a fresh application-data folder via
 * StartAsNewUser, so there are no stored connections to begin with. ModalForms is given one step
 * per dialog or message box the test expects, in order, and its Messages are compared with the
 * exact texts shown. Results are read back from Controller.Instance(null), and two tests start the
 * add-in a second time to see what was kept.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Xunit;
using static Tests.AddinDashboardTests;

namespace Tests
{
    /// <summary>
    /// The connection dialog, opened by the ribbon's commands and filled as a user would, against
    /// the registry stand-in's SQL server TRIDENTSQL (databases TridentRegistry and TridentArchive,
    /// login trident / registry).
    /// </summary>
    [Collection("Word")]
    public class AddinConnectionTests
    {
        [Fact]
        public void OkStoresANewSqlConnectionAsTheCurrentOneForTheNextStart()
        {
            ThisAddIn addIn = StartAsNewUser(OpenDocument("a.png"));
            string[] databases = null;
            using (ModalForms modal = new ModalForms(form =>
            {
                // A null user name keeps the trusted login, and a null database leaves the combo
                // box's text unset.
                Fill(form, "Lab", "TRIDENTSQL", null, null, null);
                ComboBox database = Find<ComboBox>(form, "cmbDatabaseName");
                // The items are read while the list is dropped down, as the user would see them.
                database.DroppedDown = true;
                databases = database.Items.Cast<string>().ToArray();
                database.DroppedDown = false;
                // Index 1 is TridentArchive, the second of the two names asserted below, so the
                // stored database is not simply the first one listed.
                database.SelectedIndex = 1;
                Find<Button>(form, "btnOK").PerformClick();
            }))
            {
                addIn.NewConnection();
                // Success shows no message box at all.
                Assert.Empty(modal.Messages);
            }

            Assert.Equal(new[] { "TridentRegistry", "TridentArchive" }, databases);
            // The second start leaves XDG_CONFIG_HOME as it is, so it reads the same user data,
            // and the current connection can only be there if OK saved it.
            Start(OpenDocument("a.png"));
            TridentConnection current = Controller.Instance(null).CurrentConnection;
            // The values are, in order: name, source, server, trusted flag, and the database
            // picked at index 1.
            Assert.Equal(new object[] { "Lab", "SQL Server", "TRIDENTSQL", true, "TridentArchive" }, new object[] { current.Name, current.SourceName, current.SqlParameters.ServerName, current.SqlParameters.IsTrusted, current.SqlParameters.DatabaseName });
        }

        [Fact]
        public void EmptyFieldsAreNamedAndMarkedAndTheFormStaysOpen()
        {
            ThisAddIn addIn = StartAsNewUser(OpenDocument("a.png"));
            string passwordError = null;
            using (ModalForms modal = new ModalForms(
                form =>
                {
                    // Switching to required authentication makes the user name and password
                    // required as well, so five errors are expected while every text box stays
                    // empty.
                    Find<RadioButton>(form, "rbtnAuthRequired").Checked = true;
                    Find<Button>(form, "btnOK").PerformClick();
                },
                ModalForms.Press("OK"),
                form =>
                {
                    // The ErrorProvider is a private field reached by reflection; if the field is
                    // renamed, GetField returns null and this line throws.
                    ErrorProvider errors = (ErrorProvider)form.GetType().GetField("errorProvider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    passwordError = errors.GetError(Find<TextBox>(form, "txtPassword"));
                    Find<Button>(form, "btnCancel").PerformClick();
                }))
            {
                addIn.NewConnection();
                // All five errors arrive in one message box, joined with Environment.NewLine in
                // the order of the fields.
                Assert.Equal(new[] { string.Join(Environment.NewLine, "Connection name is required", "Server name is required", "User Name is required", "Password is required", "Database name is required") }, modal.Messages);
            }

            Assert.Equal("Password is required", passwordError);
            // Cancelling after the refused OK stores nothing.
            Assert.Empty(Controller.Instance(null).UserData.Connections);
        }

        [Fact]
        public void ALoginTheRegistryRefusesKeepsTheFormOpenWithTheError()
        {
            ThisAddIn addIn = StartAsNewUser(OpenDocument("a.png"));
            bool stillOpen = false;
            using (ModalForms modal = new ModalForms(
                form =>
                {
                    // The server and database are right, but the password differs from the one the
                    // other tests use.
                    Fill(form, "Lab", "TRIDENTSQL", "trident", "wrong", "TridentRegistry");
                    Find<Button>(form, "btnOK").PerformClick();
                },
                ModalForms.Press("OK"),
                form =>
                {
                    // The test reaches this third step only if the dialog reopens after its
                    // message box is closed.
                    stillOpen = true;
                    Find<Button>(form, "btnCancel").PerformClick();
                }))
            {
                addIn.NewConnection();
                // This message uses \n, not Environment.NewLine as the joined validation errors
                // do.
                Assert.Equal(new[] { "The connection 'Lab' does not reach the workflow registry.\n\nThe server TRIDENTSQL refused the login." }, modal.Messages);
            }

            Assert.True(stillOpen);
            Assert.Empty(Controller.Instance(null).UserData.Connections);
        }

        [Fact]
        public void SavingOverAnExistingNameAsksFirst()
        {
            ThisAddIn addIn = StartAsNewUser(OpenDocument("a.png"));
            IController controller = Controller.Instance(null);
            // An existing Lab with a different server is made current, so the name typed in the
            // dialog collides with it.
            controller.CurrentConnection = new TridentConnection { Name = "Lab", SourceName = "SQL Server", SqlParameters = new TridentSqlConnectionParameters { ServerName = "OLDSQL", IsTrusted = true, DatabaseName = "Old" } };
            using (ModalForms modal = new ModalForms(
                form =>
                {
                    // The name differs only in case, so the check for an existing name must ignore
                    // case to ask the question.
                    Fill(form, "lab", "TRIDENTSQL", null, null, "TridentRegistry");
                    Find<Button>(form, "btnOK").PerformClick();
                },
                ModalForms.Press("No"),
                form => Find<Button>(form, "btnOK").PerformClick(),
                ModalForms.Press("Yes")))
            {
                addIn.NewConnection();
                string question = "A connection named 'lab' already exists. Do you want to overwrite it?";
                // The question is asked twice. No returns to the dialog, the next step presses OK
                // again, and Yes overwrites.
                Assert.Equal(new[] { question, question }, modal.Messages);
            }

            // Single shows that lab replaced Lab rather than being added beside it, and the server
            // is the new one.
            Assert.Equal("TRIDENTSQL", controller.UserData.Connections.Values.Single().SqlParameters.ServerName);
            // The new spelling of the name becomes the current connection's name.
            Assert.Equal("lab", controller.CurrentConnectionName);
        }

        [Fact]
        public void ACredentialNotSavedIsAskedForWhenEditingAfterARestart()
        {
            ThisAddIn addIn = StartAsNewUser(OpenDocument("a.png"));
            using (ModalForms modal = new ModalForms(
                form =>
                {
                    // Filling a user name and password makes OK ask whether to save the
                    // credentials.
                    Fill(form, "Lab", "TRIDENTSQL", "trident", "registry", "TridentRegistry");
                    Find<Button>(form, "btnOK").PerformClick();
                },
                ModalForms.Press("No")))
            {
                addIn.NewConnection();
                Assert.Equal(new[] { "Do you want to save the credentials with this connection?" }, modal.Messages);
            }

            // Answering No still leaves the password on the current connection for this session.
            Assert.Equal("registry", Controller.Instance(null).CurrentConnection.SqlParameters.Password);
            // A restart reads the stored connection again, and this time it has no password.
            addIn = Start(OpenDocument("a.png"));
            string[] shown = null;
            using (new ModalForms(form =>
            {
                // The user name is kept, the password box is empty, and the label says why.
                shown = new[] { Find<TextBox>(form, "txtUserName").Text, Find<TextBox>(form, "txtPassword").Text, Find<Label>(form, "lblMessage").Text };
                Find<Button>(form, "btnCancel").PerformClick();
            }))
            {
                addIn.EditConnection();
            }

            Assert.Equal(new[] { "trident", string.Empty, "Credentials are required for this connection." }, shown);
        }

        [Fact]
        public void TheEditDialogGivenNoConnectionOpensOnANewOneAndOkStoresIt()
        {
            StartAsNewUser(OpenDocument("a.png"));
            // Activator picks the constructor that accepts a null and a bool.
            object[] arguments = { null, false };
            using (new ModalForms(form =>
            {
                Fill(form, "Lab", "TRIDENTSQL", null, null, "TridentRegistry");
                Find<Button>(form, "btnOK").PerformClick();
            }))
            using (Form form = (Form)Activator.CreateInstance(typeof(ThisAddIn).Assembly.GetType("Microsoft.TridentWordAddIn.Presentation.ConnectionForm"), arguments))
            {
                // ShowDialog blocks, so the ModalForms step above is what fills the form and
                // closes it.
                form.ShowDialog();
            }

            // OK stores the connection under its name in the user's connections.
            Assert.Equal("TRIDENTSQL", Controller.Instance(null).UserData.Connections["Lab"].SqlParameters.ServerName);
        }

        /// <summary>
        /// Fills the SQL source's fields; a null user name keeps the trusted connection.
        /// </summary>
        private static void Fill(Form form, string name, string serverName, string userName, string password, string database)
        {
            Find<TextBox>(form, "txtConnectionName").Text = name;
            Find<TextBox>(form, "txtServerName").Text = serverName;
            // With a null user name, the trusted radio button is left as it is and the password
            // argument is ignored.
            if (userName != null)
            {
                Find<RadioButton>(form, "rbtnAuthRequired").Checked = true;
                Find<TextBox>(form, "txtUserName").Text = userName;
                Find<TextBox>(form, "txtPassword").Text = password;
            }

            // Setting Text rather than SelectedIndex lets a name be typed whether or not the list
            // holds it.
            Find<ComboBox>(form, "cmbDatabaseName").Text = database;
        }
    }
}
