using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Stubs.Registry;
using Xunit;
using static Tests.AddinDashboardTests;

namespace Tests
{
    /// <summary>
    /// The Associate pane in both its modes, over a new user's connection to the registry
    /// stand-in's SQL server, used as a user would: pick a job, name it, Save.
    /// </summary>
    [Collection("Word")]
    public class AddinAssociateTests : AddinRegistryDocument
    {
        /// <summary>
        /// The workflow that the "Salinity at Pier 3" job runs, as the first test's WorkflowId
        /// assertion shows. The fourth test also uses it as the workflow of the job it adds.
        /// </summary>
        private static readonly Guid SalinityReport = new Guid("5c1f1e0a-8d4b-4b7e-9f5a-1a2b3c4d5e01");

        [Fact]
        public void SaveKeepsTheJobWithThePictureAndTheDashboardListsIt()
        {
            // The dashboard is opened before Save. Its two lists, checked at the end, must then
            // reflect the association that Save makes.
            Control dashboard = this.addIn.ShowTaskPane(TaskPaneKey.Dashboard).Control;
            Control pane = this.OpenPane(TaskPaneKey.AssociateWorkflow);
            // The second picture is selected, so the association's picture key is expected to be
            // "b.png".
            this.application.ActiveDocument.Select(this.application.ActiveDocument.Pictures[1]);
            SelectJob(pane, "Salinity at Pier 3");
            Find<TextBox>(pane, "txtAssociationName").Text = "Pier salinity";
            Find<TextBox>(pane, "txtAnnotation").Text = "Figure 2";

            this.Save(pane);

            WorkflowAssociation association = this.controller.GetAllWorkflowAssociations(this.documentKey).Single();
            // Packing the five values into one array reports them all in a single assertion.
            // Linked is false because the Associate pane saves without a server link.
            Assert.Equal(new object[] { "Pier salinity", "Figure 2", "b.png", SalinityReport, false }, new object[] { association.Name, association.Annotation, association.Picture.Key, association.WorkflowId, this.controller.GetModelByDocumentKey(this.documentKey).Workflows[SalinityReport].Linked });
            Assert.NotNull(association.ThumbnailImage);
            Guid report = association.Job.Outputs.Single().Id;
            // The report's text comes back from the document's data store under the id of the
            // job's only output.
            Assert.Equal("Salinity at Pier 3, 120 m: 34.7 PSU (12 samples)", Encoding.UTF8.GetString(this.controller.DataStore.GetFileData(this.documentKey, report)));
            Assert.Equal("Workflow associated", Find<StatusStrip>(pane, "statusStrip").Items[0].Text);
            Assert.Equal(new[] { "Pier salinity" }, Find<ListView>(dashboard, "lvWorkflowAssociations").Items.Cast<ListViewItem>().Select(item => item.Text));
            Assert.Equal(new[] { "Salinity report", "Report" }, Find<ListView>(dashboard, "lvContents").Items.Cast<ListViewItem>().Select(item => item.Text));
            this.application.Window.Close();
        }

        [Fact]
        public void PublishingInsertsALinkAtTheSelectionAndKeepsOnlyTheOutputsOfALinkedWorkflow()
        {
            // No picture is selected in this test, so the link goes where SelectionRange puts it:
            // at the picture count.
            Control pane = this.OpenPane(TaskPaneKey.PublishDocument);
            SelectJob(pane, "Bases of GATTACAGATTACA");
            Find<TextBox>(pane, "txtAssociationName").Text = "Base counts";
            // Choosing "refer to server" links the workflow to the connection named "Lab". The
            // model's modules are then expected to hold exactly the job's outputs.
            Find<RadioButton>(pane, "rbnReferToServer").Checked = true;

            this.Save(pane);

            Word.Hyperlink link = this.application.ActiveDocument.Hyperlinks.Single();
            Assert.Equal(new object[] { "Base counts", 2 }, new object[] { link.TextToDisplay, link.Range.Start });
            WorkflowAssociation association = this.controller.GetAllWorkflowAssociations(this.documentKey).Single();
            Model model = this.controller.GetModelByDocumentKey(this.documentKey);
            Assert.Null(association.Picture);
            Assert.Equal("Lab", model.Workflows[association.WorkflowId].LinkedConnection.Name);
            Assert.Equal(association.Job.Outputs.Select(output => output.Id), model.Modules.Keys);
            this.application.Window.Close();
        }

        [Fact]
        public void SaveRefusesWhatCannotBeAssociatedAndSaysWhy()
        {
            Control pane = this.OpenPane(TaskPaneKey.AssociateWorkflow);
            Word.Document document = this.application.ActiveDocument;
            TextBox name = Find<TextBox>(pane, "txtAssociationName");
            // The name "Taken" is added directly to the association list, so the duplicate-name
            // check has something to match. The first picture is marked as appendix so that it
            // trips the inserted-result check.
            this.controller.GetAllWorkflowAssociations(this.documentKey).Add(new WorkflowAssociation { Name = "Taken" });
            document.Pictures[0].Appendix = true;
            // Each action fixes the previous refusal and exposes the next one, and the messages
            // below follow the same order. The empty action presses Save with nothing chosen.
            // Selecting the appendix picture is refused, then the second picture passes the check
            // but the name is still empty. The last action starts a transaction so that Save meets
            // a job in progress.
            Action[] refusals =
            {
                () => { },
                () => SelectJob(pane, "Tide table for 2 days"),
                () => document.Select(document.Pictures[0]),
                () => document.Select(document.Pictures[1]),
                () => name.Text = "Taken",
                () =>
                {
                    name.Text = "Tides";
                    document.Protected = true;
                },
                () =>
                {
                    document.Protected = false;
                    this.controller.BeginModelTransaction(this.documentKey);
                },
            };
            // One OK press is queued for each refusal, because each refused Save is expected to
            // show exactly one message box.
            using (ModalForms modal = new ModalForms(Enumerable.Repeat(ModalForms.Press("OK"), refusals.Length).ToArray()))
            {
                foreach (Action refusal in refusals)
                {
                    refusal();
                    Find<Button>(pane, "btnSave").PerformClick();
                    Application.DoEvents();
                }

                Assert.Equal(
                    new[]
                    {
                        "Please select a workflow association.",
                        "Please select a picture in the document first.",
                        "The selected picture is a result inserted from a workflow and cannot be associated with a workflow.",
                        "Please enter a name for the association.",
                        "An association named 'Taken' already exists in this document. Please choose another name.",
                        "The document is protected. Unprotect it to change its workflow associations.",
                        "A workflow job is in progress for this document. Please wait until it finishes.",
                    },
                    modal.Messages);
            }

            // Only the association added by hand remains, which shows that no refused Save stored
            // anything.
            Assert.Equal(new[] { "Taken" }, this.controller.GetAllWorkflowAssociations(this.documentKey).Select(association => association.Name));
            this.application.Window.Close();
        }

        [Fact]
        public void AnAssociationThatFailsLeavesTheModelAsItWas()
        {
            // Adding the job to the shared registry puts it in the pane's job list. The finally
            // block removes it again so that no other test sees it.
            Job job = new Job { Id = Guid.NewGuid(), WorkflowId = SalinityReport, Name = "Salinity lost", Status = "Completed" };
            job.Outputs.Add(new Stubs.Registry.JobOutput { Id = Guid.NewGuid(), Name = "Report", Text = "gone" });
            WorkflowRegistry.Shared.Jobs.Add(job);
            try
            {
                Control pane = this.OpenPane(TaskPaneKey.AssociateWorkflow);
                this.application.ActiveDocument.Select(this.application.ActiveDocument.Pictures[0]);
                SelectJob(pane, "Salinity lost");
                Find<TextBox>(pane, "txtAssociationName").Text = "Lost";
                // The outputs are cleared after the job is selected but before Save. The
                // association therefore fails partway, and the assertions check that the model,
                // the data store and the status bar show nothing kept.
                job.Outputs.Clear();
                using (ModalForms modal = new ModalForms(ModalForms.Press("OK")))
                {
                    this.Save(pane);
                    Assert.Single(modal.Messages);
                }

                Model model = this.controller.GetModelByDocumentKey(this.documentKey);
                Assert.Empty(model.WorkflowAssociations);
                Assert.Empty(model.Workflows);
                Assert.Empty(model.Modules);
                Assert.DoesNotContain(SalinityReport.ToString(), this.application.ActiveDocument.Store.Keys);
                Assert.Equal("Workflow association failed", Find<StatusStrip>(pane, "statusStrip").Items[0].Text);
            }
            finally
            {
                WorkflowRegistry.Shared.Jobs.Remove(job);
                this.application.Window.Close();
            }
        }

        [Fact]
        public void ADisposedPaneIsNoLongerCalledByTheController()
        {
            Control pane = this.OpenPane(TaskPaneKey.AssociateWorkflow);

            // Disposing the pane must unregister it, so the controller no longer holds it as a
            // listener.
            pane.Dispose();

            Assert.DoesNotContain(pane, Listeners(this.controller));
            this.application.Window.Close();
        }

        private static void SelectJob(Control pane, string jobName)
        {
            // Single throws when the named job is missing from the list or appears more than once.
            Find<ListView>(pane, "lvJobs").Items.Cast<ListViewItem>().Single(item => item.Text == jobName).Selected = true;
        }

        /// <summary>
        /// Presses Save and pumps the message loop until the association's worker and the pane's
        /// timer have ended its transaction.
        /// </summary>
        private void Save(Control pane)
        {
            Find<Button>(pane, "btnSave").PerformClick();
            PumpUntil(() => !this.controller.IsTransactionActive(this.documentKey));
        }
    }
}
