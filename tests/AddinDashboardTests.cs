/*
 * Starts the add-in on a document built from small PNG files, then checks the Dashboard pane and
 * the controller it shares with the other panes. The tests fill a document's Model directly, then
 * call controller methods such as AssociationChanged or the transaction calls, and check what the
 * pane lists, how it docks and what it unhooks when disposed. The static helpers at the end
 * (OpenDocument, Start, StartAsNewUser, Listeners, Find) are imported with using static by the
 * other test classes, so any change to them affects those tests too.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in started in the word processor stand-in, its Dashboard pane and the controller under it.
    /// </summary>
    [Collection("Word")]
    public class AddinDashboardTests
    {
        [Fact]
        public void DashboardListsOneRowAPictureAndScrollsToIt()
        {
            Word.Application application = OpenDocument("a.png", "b.png");
            ThisAddIn addIn = Start(application);
            Control pane = addIn.ShowTaskPane(TaskPaneKey.Dashboard).Control;
            application.Window.Show();
            // Controller.Instance is called with null after Start, and the model it returns is the
            // one the pane reads.
            IController controller = Controller.Instance(null);
            string documentKey = application.ActiveDocument.FullName;
            Model model = controller.GetModelByDocumentKey(documentKey);
            Workflow workflow = new Workflow { Id = Guid.NewGuid(), Name = "Fit curve" };
            model.Workflows[workflow.Id] = workflow;
            // The length of 2048 appears as 2.0 KB in the contents list (2048 / 1024).
            model.Modules[workflow.Id] = new Module { File = new StoredFile { Guid = workflow.Id, Length = 2048 } };
            // All three associations share one workflow: two on a.png, one on b.png.
            model.WorkflowAssociations.Add(Association("Run A", "a.png", workflow.Id));
            model.WorkflowAssociations.Add(Association("Run B", "a.png", workflow.Id));
            model.WorkflowAssociations.Add(Association("Run C", "b.png", workflow.Id));

            // The pane's lists are checked only after this call, which names b.png as the changed
            // picture.
            controller.AssociationChanged(documentKey, new DocumentPicture { Key = "b.png" });

            ListView associations = Find<ListView>(pane, "lvWorkflowAssociations");
            // There is one row per picture, joining its association names with ", ", so a.png's
            // row reads "Run A, Run B".
            Assert.Equal(new[] { "Run A, Run B", "Run C" }, associations.Items.Cast<ListViewItem>().Select(item => item.Text));
            ListViewItem stored = Find<ListView>(pane, "lvContents").Items.Cast<ListViewItem>().Single();
            // The single workflow gets a single row, and its last column names every association
            // that uses it.
            Assert.Equal(new[] { "Fit curve", "Workflow", "2.0 KB", "Run A, Run B, Run C" }, stored.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(column => column.Text));

            // Row 1 is b.png's row.
            associations.Items[1].Selected = true;
            Find<Button>(pane, "btnScrollToImage").PerformClick();
            // Scroll to image selects that row's picture in the document.
            Assert.Equal("b.png", application.ActiveDocument.SelectedPicture.Key);
            application.Window.Close();
        }

        [Fact]
        public void RollbackRestoresTheModelAsItWasAtBegin()
        {
            Word.Application application = OpenDocument("a.png");
            Start(application);
            IController controller = Controller.Instance(null);
            string documentKey = application.ActiveDocument.FullName;
            // The first transaction is committed, so Kept survives; only the second transaction is
            // rolled back.
            controller.BeginModelTransaction(documentKey);
            controller.GetModelByDocumentKey(documentKey).WorkflowAssociations.Add(Association("Kept", "a.png", Guid.NewGuid()));
            controller.CommitModelTransaction(documentKey);
            controller.BeginModelTransaction(documentKey);
            controller.GetModelByDocumentKey(documentKey).WorkflowAssociations.Add(Association("Dropped", "a.png", Guid.NewGuid()));

            controller.RollbackModelTransaction(documentKey);

            Assert.Equal(new[] { "Kept" }, controller.GetAllWorkflowAssociations(documentKey).Select(association => association.Name));
        }

        [Fact]
        public void DockingAtTheBottomPutsTheDashboardSideBySide()
        {
            Word.Application application = OpenDocument("a.png");
            Word.TaskPane taskPane = Start(application).ShowTaskPane(TaskPaneKey.Dashboard);
            application.Window.Show();
            // splitContainer1 starts horizontal at the default dock position.
            SplitContainer split = Find<SplitContainer>(taskPane.Control, "splitContainer1");
            Assert.Equal(Orientation.Horizontal, split.Orientation);

            // At the bottom the pane is wide, and the split turns vertical so its two halves sit
            // side by side.
            taskPane.DockPosition = Word.DockPosition.Bottom;

            Assert.Equal(Orientation.Vertical, split.Orientation);
            application.Window.Close();
        }

        [Fact]
        public void ADisposedDashboardIsNoLongerCalledByTheController()
        {
            Word.Application application = OpenDocument("a.png");
            Control pane = Start(application).ShowTaskPane(TaskPaneKey.Dashboard).Control;

            pane.Dispose();

            // Disposing the pane must remove it from every controller event; Listeners reads those
            // delegates by reflection.
            Assert.DoesNotContain(pane, Listeners(Controller.Instance(null)));
            application.Window.Close();
        }

        /// <summary>
        /// Opens a document of small pictures saved under these names.
        /// </summary>
        internal static Word.Application OpenDocument(params string[] pictureNames)
        {
            // Each call gets a new temporary folder, so names like a.png never clash between
            // tests.
            string folder = DirectoryHelper.CreateTemporaryDirectory();
            string[] files = pictureNames.Select(name => Path.Combine(folder, name)).ToArray();
            foreach (string file in files)
            {
                // Each picture is a blank 40×30 bitmap saved as PNG.
                using (Bitmap picture = new Bitmap(40, 30))
                {
                    picture.Save(file, ImageFormat.Png);
                }
            }

            // The full paths are passed here, yet the tests later find pictures by file name
            // alone, e.g. "b.png".
            return new Word.Application(files);
        }

        internal static ThisAddIn Start(Word.Application application)
        {
            ThisAddIn addIn = new ThisAddIn();
            // Start does not touch the user-data folder, so a second Start after StartAsNewUser
            // sees the same stored data; the connection tests rely on this.
            addIn.Startup(application);
            return addIn;
        }

        /// <summary>
        /// Starts the add-in for a user with no data yet: the application-data folder
        /// (XDG_CONFIG_HOME under Mono) points at a new temporary folder.
        /// </summary>
        internal static ThisAddIn StartAsNewUser(Word.Application application)
        {
            // The variable stays set for the rest of the process, until the next call replaces it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DirectoryHelper.CreateTemporaryDirectory());
            return Start(application);
        }

        /// <summary>
        /// Returns the objects that the controller's events call back.
        /// </summary>
        internal static object[] Listeners(IController controller)
        {
            // Every non-public instance field that holds a delegate counts, so events backed by
            // fields are found. Each handler's Target is the object it calls, or null for a static
            // handler.
            return controller.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Select(field => field.GetValue(controller)).OfType<Delegate>().SelectMany(handler => handler.GetInvocationList()).Select(handler => handler.Target).ToArray();
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws if no control has the name or more than one
            // does.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static WorkflowAssociation Association(string name, string pictureKey, Guid workflowId)
        {
            // A blank 8×8 thumbnail and an empty job are enough for the pane's rows.
            return new WorkflowAssociation { Name = name, Job = new WorkflowJob(), Picture = new DocumentPicture { Key = pictureKey }, WorkflowId = workflowId, ThumbnailImage = new Bitmap(8, 8) };
        }
    }
}
