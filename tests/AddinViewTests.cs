/*
 * Exercises the View Associated Workflows pane on a document whose pictures have registry jobs
 * associated with them, as a user moves the picture selection, picks associations and uses the
 * pane's buttons. The tests read the pane's association list, its two output controls (workflow
 * outputs and data products) and its parameters list. They also check the effects outside the
 * pane: the document's stored model, its pictures and paragraphs, and files written to disk.
 * Dialogs are answered through ModalForms with steps such as Edit and SaveAs below. One test adds
 * its own workflow and job to the shared registry and removes them in a finally block, so later
 * tests find the registry unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Microsoft.TridentWordAddIn.Server;
using Stubs.Registry;
using Xunit;
using static Tests.AddinDashboardTests;

namespace Tests
{
    /// <summary>
    /// The View Associated Workflows pane over a new user's document whose pictures have jobs of
    /// the registry stand-in associated with them, used as a user would: select a picture, pick
    /// an association, read its outputs and parameters, edit, delete, save, insert.
    /// </summary>
    [Collection("Word")]
    public class AddinViewTests : AddinRegistryDocument
    {
        [Fact]
        public void ThePaneFollowsThePictureSelectionAndShowsTheAssociationsOutputsInTheirTabs()
        {
            // This job is associated with no picture, and it never appears in either picture's
            // list below.
            this.Associate("Plankton at Pier 3");
            this.Associate("Salinity at Pier 3", "a.png");
            this.Associate("Bases of GATTACAGATTACA", "b.png");
            Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);

            // As the Associate pane does once it has saved an association (here after a published
            // one, which has no picture): the pane shows the picture's associations and the
            // document selects it.
            this.Associate("Tide table for 2 days", "b.png");
            // Naming b.png as changed both refreshes the pane and selects that picture in the
            // document.
            this.controller.AssociationChanged(this.documentKey, new DocumentPicture { Key = "b.png" });

            Assert.Equal("b.png", this.application.ActiveDocument.SelectedPicture.Key);
            // b.png's associations appear in the order they were made.
            Assert.Equal(new[] { "Bases of GATTACAGATTACA", "Tide table for 2 days" }, Texts(pane, "lvWorkflowAssociations"));
            // These are the first row's outputs: Summary is a workflow output and Counts a data
            // product, so each tab lists one.
            Assert.Equal(new[] { "Summary" }, Texts(Find<OuputUserControl>(pane, "ctrWorkflowOutput"), "lvResults"));
            Assert.Equal(new[] { "Counts" }, Texts(Find<OuputUserControl>(pane, "ctrDataProductOutput"), "lvResults"));
            // Each row gives the activity label, the parameter name and the value. Outputs have an
            // empty value, hence the trailing space.
            Assert.Equal(
                new[] { "Count bases Sequence GATTACAGATTACA", "Count bases Counts (output) ", "Count bases Summary (output) " },
                Find<ListView>(pane, "lvParameters").Items.Cast<ListViewItem>().Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text))));

            // Picture 0 is a.png. Selecting it moves the pane to Salinity, whose only output,
            // Report, is not a data product.
            this.Select(0);

            Assert.Equal(new[] { "Salinity at Pier 3" }, Texts(pane, "lvWorkflowAssociations"));
            Assert.Equal(new[] { "Report" }, Texts(Find<OuputUserControl>(pane, "ctrWorkflowOutput"), "lvResults"));
            Assert.Empty(Texts(Find<OuputUserControl>(pane, "ctrDataProductOutput"), "lvResults"));
            this.application.Window.Close();
        }

        [Fact]
        public void EditRefusesATakenNameThenRenamesAndDeleteDropsTheAssociationAndItsFilesFromTheDocument()
        {
            this.Associate("Salinity at Pier 3", "a.png");
            WorkflowAssociation bases = this.Associate("Bases of GATTACAGATTACA", "a.png");
            Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);
            this.Select(0);
            // Row 1 is Bases, the second association on a.png.
            Find<ListView>(pane, "lvWorkflowAssociations").Items[1].Selected = true;
            // The first edit takes a name already in use, OK closes the refusal, and the second
            // edit uses a free name.
            using (ModalForms modal = new ModalForms(Edit("Salinity at Pier 3", "Figure 3"), ModalForms.Press("OK"), Edit("Base counts", "Figure 3")))
            {
                Find<Button>(pane, "btnEditWorkflowAssociation").PerformClick();
                Assert.Equal(new[] { "An association named 'Salinity at Pier 3' already exists in this document. Please choose another name." }, modal.Messages);
            }

            // The edit changed the same object that Associate returned.
            Assert.Equal(new[] { "Base counts", "Figure 3" }, new[] { bases.Name, bases.Annotation });
            // The document's store is written as well, and the order of the associations is kept.
            Assert.Equal(new[] { "Salinity at Pier 3", "Base counts" }, this.StoredModel().WorkflowAssociations.Select(association => association.Name));
            Assert.Equal(new[] { "Salinity at Pier 3", "Base counts" }, Texts(pane, "lvWorkflowAssociations"));
            Assert.Equal("Figure 3", Find<TextBox>(pane, "txtAnnotation").Text);

            // Delete acts on the row still selected, Base counts.
            Find<Button>(pane, "btnDeleteWorkflowAssociation").PerformClick();

            Assert.Equal(new[] { "Salinity at Pier 3" }, this.StoredModel().WorkflowAssociations.Select(association => association.Name));
            Assert.Equal(new[] { "Salinity at Pier 3" }, Texts(pane, "lvWorkflowAssociations"));
            Model model = this.controller.GetModelByDocumentKey(this.documentKey);
            // Only Salinity's workflow is left in the model.
            Assert.Equal(new[] { "Salinity report" }, model.Workflows.Values.Select(workflow => workflow.Name));
            // Neither the deleted job's output ids nor its workflow id remain, either as modules
            // in the model or as entries in the document's store.
            Assert.False(bases.Job.Outputs.Select(output => output.Id).Concat(new[] { bases.WorkflowId }).Any(id => model.Modules.ContainsKey(id) || this.application.ActiveDocument.Store.ContainsKey(id.ToString())));
            this.application.Window.Close();
        }

        [Fact]
        public void SaveWritesTheSelectedOutputsBytesToTheFileTheUserNames()
        {
            this.Associate("Bases of GATTACAGATTACA", "b.png");
            Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);
            // Picture 1 is b.png.
            this.Select(1);
            // Tab 1 holds the data products.
            Find<TabControl>(pane, "tabctrResults").SelectedIndex = 1;
            OuputUserControl dataProducts = Find<OuputUserControl>(pane, "ctrDataProductOutput");
            string path = Path.Combine(DirectoryHelper.CreateTemporaryDirectory(), "base counts.csv");
            // OK answers the refusal to save with nothing selected; SaveAs then swaps the offered
            // Counts.csv for a path in a new folder.
            using (ModalForms modal = new ModalForms(ModalForms.Press("OK"), SaveAs("Counts.csv", path)))
            {
                Find<Button>(dataProducts, "btnSave").PerformClick();
                Find<ListView>(dataProducts, "lvResults").Items[0].Selected = true;
                Find<Button>(dataProducts, "btnSave").PerformClick();
                Assert.Equal(new[] { "Please select a result." }, modal.Messages);
            }

            // The file holds the output's contents with \n line ends, as the registry gave them.
            Assert.Equal("Base,Count\nA,6\nC,2\nG,2\nT,4", File.ReadAllText(path));
            this.application.Window.Close();
        }

        [Fact]
        public void InsertingAnImageResultAddsAnAppendixPictureAndEachParameterOnce()
        {
            // The workflow runs its activity twice, so the registry lists its parameters twice.
            Activity plot = new Activity { Name = "Plot", Label = "Plot profile" };
            plot.Parameters.Add(new Parameter { Name = "Station", Type = "string", IsInput = true });
            plot.Parameters.Add(new Parameter { Name = "Profile", Type = "png", DataProduct = true });
            // The same Activity is listed twice, yet the inserted text must show each parameter
            // only once.
            Stubs.Registry.Workflow workflow = new Stubs.Registry.Workflow { Id = Guid.NewGuid(), Name = "Profile", Activities = { plot, plot } };
            Job job = new Job { Id = Guid.NewGuid(), WorkflowId = workflow.Id, Name = "Profile of Pier 3", ScheduledBy = "alice", Status = "Completed" };
            job.Parameters.Add(new Stubs.Registry.JobParameter { ActivityName = "Plot", Name = "Station", Value = "Pier 3" });
            using (MemoryStream png = new MemoryStream())
            {
                // A 20×10 PNG, so the inserted picture can be recognised by its size.
                new Bitmap(20, 10).Save(png, ImageFormat.Png);
                job.Outputs.Add(new Stubs.Registry.JobOutput { Id = Guid.NewGuid(), Name = "Profile", Type = "png", DataProduct = true, Contents = png.ToArray() });
            }

            // The workflow and job go into the shared registry that the other tests also use,
            // hence the finally block below.
            Category category = WorkflowRegistry.Shared.Categories[0];
            category.Workflows.Add(workflow);
            WorkflowRegistry.Shared.Jobs.Add(job);
            try
            {
                this.Associate("Profile of Pier 3", "a.png");
                Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);
                this.Select(0);
                Find<TabControl>(pane, "tabctrResults").SelectedIndex = 1;
            OuputUserControl dataProducts = Find<OuputUserControl>(pane, "ctrDataProductOutput");
                Find<ListView>(dataProducts, "lvResults").Items[0].Selected = true;
                // The insert dialog takes a comment and is closed with its Insert button.
                using (new ModalForms(form =>
                {
                    Find<TextBox>(form, "txtComment").Text = "Salinity profile";
                    ModalForms.Press("Insert")(form);
                }))
                {
                    Find<Button>(dataProducts, "btnInsert").PerformClick();
                }

                Word.Document document = this.application.ActiveDocument;
                // The new picture is the third one (index 2), after a.png and b.png. It is named
                // from the output's name and type and marked as an appendix.
                Assert.Equal(new object[] { "Profile.png", true, new Size(20, 10) }, new object[] { document.Pictures[2].Key, document.Pictures[2].Appendix, document.Pictures[2].Image.Size });
                // A single paragraph: the title, the origin line, the comment, then the
                // parameters, each listed once despite the duplicated activity.
                Assert.Equal(
                    new[] { "Appendix: Profile of Pier 3", "Data products of the original run, scheduled by alice", "Salinity profile", "Input parameters:", "    Plot.Station = Pier 3", "Output parameters:", "    Plot.Profile" },
                    document.Paragraphs.Single().Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                Assert.Equal(2, document.Paragraphs.Single().Range.Start);
                this.application.Window.Close();
            }
            finally
            {
                // This runs even if an assertion fails, so the shared registry is left as it was
                // for later tests.
                category.Workflows.Remove(workflow);
                WorkflowRegistry.Shared.Jobs.Remove(job);
            }
        }

        [Fact]
        public void TheRerunViewFollowsARunningRerunAndShowsItsOutputsOnceItHasFinished()
        {
            WorkflowAssociation association = this.Associate("Salinity at Pier 3", "a.png");
            Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);
            this.Select(0);
            OuputUserControl outputs = Find<OuputUserControl>(pane, "ctrWorkflowOutput");
            // The original run's single output id, used to show that the rerun's output is a new
            // one.
            Guid original = association.Job.Outputs.Single().Id;

            // As the Rerun pane does: submit, attach the job, commit, tell the panes.
            using (ITridentServer server = this.controller.Server)
            {
                // The workflow as the document's model holds it.
                Microsoft.TridentWordAddIn.Common.Workflow workflow = this.controller.WorkflowById(this.documentKey, association.WorkflowId);
                association.RerunJob = new RerunJob { Connection = this.controller.CurrentConnection };
                // Depth 200 overrides one input; the id returned for the submitted job is set on
                // the rerun job.
                association.RerunJob.Job.Id = this.controller.SumbitJob(server, new RerunWorkflowInformation("Salinity at 200 m", "headnode01", workflow, new[] { new Microsoft.TridentWordAddIn.Common.JobParameter { ActivityName = "ReadSamples", Name = "Depth", Value = "200" } }.ToList()));
            }

            // Tells the panes about the rerun, and the View pane switches to its rerun view.
            this.controller.RerunCompleted(this.documentKey, association);

            Assert.True(Find<RadioButton>(pane, "rbtnRerun").Checked);
            // While the job runs, a message is shown in place of the results.
            Assert.True(Find<Label>(outputs, "lblMessage").Visible);
            // Spins on the registry until the job leaves Running, without pumping any messages.
            while (WorkflowRegistry.Shared.Poll(association.RerunJob.JobId).Status == "Running")
            {
            }

            // Then pumps, for up to 10 seconds, until the pane shows its results list.
            PumpUntil(() => Find<ListView>(outputs, "lvResults").Visible, 10);

            Assert.Equal(new[] { "Report" }, Texts(outputs, "lvResults"));
            Assert.NotEqual(original, association.RerunJob.Job.Outputs.Single().Id);
            // The parameters now show the rerun's value; "Read samples" is the activity's label.
            Assert.Contains("Read samples Depth 200", Find<ListView>(pane, "lvParameters").Items.Cast<ListViewItem>().Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text))));
            this.application.Window.Close();
        }

        [Fact]
        public void AnAssociationWhoseWorkflowIsGoneGetsNoRowAndTheSelectionKeepsToItsRow()
        {
            this.Associate("Salinity at Pier 3", "a.png");
            this.Associate("Bases of GATTACAGATTACA", "a.png");
            List<WorkflowAssociation> associations = this.controller.GetModelByDocumentKey(this.documentKey).WorkflowAssociations;
            // These associations have a WorkflowId that matches no workflow in the model: one is
            // inserted before the real ones on a.png, and one is added on b.png.
            associations.Insert(0, new WorkflowAssociation { Name = "Gone", Job = new WorkflowJob(), Picture = new DocumentPicture { Key = "a.png" }, WorkflowId = Guid.NewGuid() });
            associations.Add(new WorkflowAssociation { Name = "Gone too", Job = new WorkflowJob(), Picture = new DocumentPicture { Key = "b.png" }, WorkflowId = Guid.NewGuid() });
            Control pane = this.OpenPane(TaskPaneKey.ViewAssociatedWorkflows);
            this.Select(0);

            this.controller.AssociationChanged(this.documentKey, new DocumentPicture { Key = "a.png" });

            // After a.png is refreshed, the selected row is still Salinity's, even though the gone
            // association comes before it in the model.
            Assert.Equal(new[] { "Salinity at Pier 3" }, Find<ListView>(pane, "lvWorkflowAssociations").SelectedItems.Cast<ListViewItem>().Select(item => item.Text));
            this.Select(1);
            // b.png has only the gone association, so its list has no rows.
            Assert.Empty(Texts(pane, "lvWorkflowAssociations"));
            this.application.Window.Close();
        }

        private static string[] Texts(Control parent, string listName)
        {
            return Find<ListView>(parent, listName).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// A step that gives the association this name and annotation in the Edit dialog and presses OK.
        /// </summary>
        private static Action<Form> Edit(string name, string annotation)
        {
            return form =>
            {
                Find<TextBox>(form, "txtAssociationName").Text = name;
                Find<TextBox>(form, "txtAnnotation").Text = annotation;
                ModalForms.Press("OK")(form);
            };
        }

        /// <summary>
        /// A step that types the path in Mono's Save dialog, in place of the file name the pane
        /// offers, and presses Save.
        /// </summary>
        private static Action<Form> SaveAs(string offeredName, string path)
        {
            return form =>
            {
                // In Mono's Save dialog the file name is a combo box holding the offered name, so
                // that box is found by its text.
                form.Controls.OfType<ComboBox>().Single(box => box.Text == offeredName).Text = path;
                ModalForms.Press("Save")(form);
            };
        }

        private void Select(int picture)
        {
            // The pane follows the picture selected in the document.
            this.application.ActiveDocument.Select(this.application.ActiveDocument.Pictures[picture]);
        }

        /// <summary>
        /// Returns the model as the document's store holds it.
        /// </summary>
        private Model StoredModel()
        {
            // WorkflowAssociationModel is the store entry holding the model serialized with
            // BinaryFormatter, so deserializing it shows what was written rather than the live
            // model.
            using (MemoryStream stream = new MemoryStream(this.application.ActiveDocument.Store["WorkflowAssociationModel"]))
            {
                return (Model)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
