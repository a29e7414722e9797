/*
 * Reruns jobs through the Rerun pane, over the SQL registry connection that AddinRegistryDocument
 * makes current, after associating completed jobs the way the Associate pane does. The tests set
 * the pane's parameter grid, machine and job name, press Rerun, and follow the status bar by
 * pumping the message loop until the controller has no transaction open on the document, which
 * marks the rerun as over. Results are then checked on the registry itself: the job's name, its
 * output contents and its status. Pump and Rerun at the end record each status text as it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
    /// The Rerun pane over a new user's connection to the registry stand-in's SQL server, with
    /// associations made as the Associate pane makes them: pick one, change its inputs, Rerun,
    /// and the job runs on the registry while the pane's timer follows it.
    /// </summary>
    [Collection("Word")]
    public class AddinRerunTests : AddinRegistryDocument
    {
        [Fact]
        public void ARerunWithAChangedInputRunsToItsEndAndItsOutputHoldsTheNewValue()
        {
            WorkflowAssociation association = this.Associate("Salinity at Pier 3");
            RerunCompletedEventArgs rerun = null;
            // The handler keeps the event args, so the association they carry can be compared with
            // the model's.
            this.controller.OnRerunCompleted += (sender, e) => rerun = e;

            // As the View pane's Rerun button does.
            new RerunWorkflowCommand(this.controller).Invoke(true);
            // RerunClicked names the association, and the pane opened next already shows its
            // parameters.
            this.controller.RerunClicked(this.documentKey, association);

            Control pane = this.OpenPane(TaskPaneKey.RerunWorkflow);
            DataGridView parameters = Find<DataGridView>(pane, "dgvParameters");
            // Cells 1 and 2 hold the parameter name and value; these values come from the original
            // job.
            Assert.Equal(new[] { "Station = Pier 3", "Depth = 120" }, parameters.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value + " = " + row.Cells[2].Value));
            // Row 1 is Depth, and its new value of 200 must appear in the output.
            parameters.Rows[1].Cells[2].Value = "200";
            Find<ComboBox>(pane, "cmbMachine").SelectedItem = "labdesk02";
            Find<TextBox>(pane, "txtJobName").Text = "Salinity at 200 m";

            List<string> states = this.Rerun(pane);

            // There are three states: the pane's start text, then the job name with Running, then
            // with Completed.
            Assert.Equal(new[] { "Rerun started...", "Salinity at 200 m Running...", "Salinity at 200 m Completed!" }, states);
            // Same instance: the event hands back the model's association object itself.
            Assert.Same(this.controller.GetAllWorkflowAssociations(this.documentKey).Single(), rerun.Association);
            Assert.Equal("Lab", rerun.Association.RerunJob.Connection.Name);
            using (ITridentServer server = new TridentServer { CurrentTridentConnection = this.controller.CurrentConnection })
            {
                WorkflowJob job = server.GetJobById(rerun.Association.RerunJob.Job.Id);
                // The single output is UTF-8 text. Its first line is skipped, and the remaining
                // lines read Activity.Parameter = value.
                string report = Encoding.UTF8.GetString(server.GetJobOutputById(job.Outputs.Single().Id).Contents);
                Assert.Equal(new[] { "Salinity at 200 m", "ReadSamples.Station = Pier 3", "ReadSamples.Depth = 200" }, new[] { job.Name }.Concat(report.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Skip(1)));
            }

            this.application.Window.Close();
        }

        [Fact]
        public void RerunRefusesWhatCannotRunAndWarnsOfAnInteractiveWorkflowOnAMachineThatIsNot()
        {
            this.Associate("Salinity at Pier 3");
            this.Associate("Plankton at Pier 3");
            this.Associate("Tide table for 2 days");
            Control pane = this.OpenPane(TaskPaneKey.RerunWorkflow);
            // Kept so the third refusal can put back what the second one clears.
            string connectionName = this.controller.CurrentConnectionName;
            Action<string> select = name =>
            {
                Find<ListView>(pane, "lvAssociations").Items.Cast<ListViewItem>().Single(item => item.Text == name).Selected = true;
                Find<TextBox>(pane, "txtJobName").Text = "Again";
            };
            // Four refusals, in order: nothing selected, no current connection, a workflow no
            // longer on the server, and a parameter value that fails validation. Each must raise
            // exactly one message, and the messages are matched below.
            Action[] refusals =
            {
                () => { },
                () =>
                {
                    select("Salinity at Pier 3");
                    // The no-connection check reads the current connection name on the user data,
                    // so clearing it there is enough.
                    this.controller.UserData.CurrentConnectionName = null;
                },
                () =>
                {
                    this.controller.UserData.CurrentConnectionName = connectionName;
                    // Plankton at Pier 3 is the association whose workflow is gone from the
                    // server, as the third expected message shows.
                    select("Plankton at Pier 3");
                },
                () =>
                {
                    select("Salinity at Pier 3");
                    // "deep" in the Depth cell is not a valid value for that parameter.
                    Find<DataGridView>(pane, "dgvParameters").Rows[1].Cells[2].Value = "deep";
                },
            };
            // One OK per refusal, plus one for the interactive-machine warning that the final
            // Rerun raises.
            using (ModalForms modal = new ModalForms(Enumerable.Repeat(ModalForms.Press("OK"), refusals.Length + 1).ToArray()))
            {
                foreach (Action refusal in refusals)
                {
                    refusal();
                    Find<Button>(pane, "btnRerun").PerformClick();
                    // DoEvents lets the message box and the pane's updates run before the next
                    // refusal.
                    Application.DoEvents();
                }

                select("Tide table for 2 days");
                // headnode01 draws the warning for the interactive Tide table workflow, yet the
                // rerun still runs to completion.
                Find<ComboBox>(pane, "cmbMachine").SelectedItem = "headnode01";
                Assert.Equal("Again Completed!", this.Rerun(pane).Last());

                Assert.Equal(
                    new[]
                    {
                        "Please select a workflow association.",
                        "There is no connection to the workflow registry. Please create or choose a connection.",
                        "The workflow has been deleted from the server and cannot be rerun.",
                        "One or more parameter values are not valid. Please correct them.",
                        "The workflow is interactive, but the selected machine is not. Please choose an interactive machine.",
                    },
                    modal.Messages);
            }

            // Only the Tide table association got a job id; the refused reruns left Guid.Empty.
            Assert.Equal(new[] { "Tide table for 2 days" }, this.controller.GetAllWorkflowAssociations(this.documentKey).Where(association => association.RerunJob.Job.Id != Guid.Empty).Select(association => association.Name));
            this.application.Window.Close();
        }

        [Fact]
        public void TerminateStopsARunningRerun()
        {
            this.Associate("Bases of GATTACAGATTACA");
            Control pane = this.OpenPane(TaskPaneKey.RerunWorkflow);
            Find<ListView>(pane, "lvAssociations").Items[0].Selected = true;
            Find<TextBox>(pane, "txtJobName").Text = "Stopped";
            Find<Button>(pane, "btnRerun").PerformClick();
            // Waits until the job shows as running, so that Cancel stops a job that has already
            // started.
            Pump(pane, () => Find<StatusStrip>(pane, "statusStrip").Items[0].Text == "Stopped Running...");

            Find<Button>(pane, "btnCancel").PerformClick();

            // The transaction ends once termination is reported, and the last status shown is
            // Terminated.
            Assert.Equal("Stopped Terminated!", Pump(pane, () => !this.controller.IsTransactionActive(this.documentKey)).Last());
            // The status and outputs are read from the registry's shared job list, not from the
            // pane.
            Job job = WorkflowRegistry.Shared.FindJob(this.controller.GetAllWorkflowAssociations(this.documentKey).Single().RerunJob.Job.Id);
            Assert.Equal("Terminated", job.Status);
            Assert.Empty(job.Outputs);
            this.application.Window.Close();
        }

        /// <summary>
        /// Pumps the message loop, for the pane's worker and 1-second timer, until done; returns
        /// the states the status bar showed.
        /// </summary>
        private static List<string> Pump(Control pane, Func<bool> done)
        {
            // Items[0] is the status label whose text is followed.
            ToolStripItem status = Find<StatusStrip>(pane, "statusStrip").Items[0];
            List<string> states = new List<string> { status.Text };
            PumpUntil(() =>
            {
                // Only changes are added, so a state that lasts across several ticks appears once.
                // A state shown and replaced within one 20 ms pause is missed.
                if (states.Last() != status.Text)
                {
                    states.Add(status.Text);
                }

                return done();
            });
            return states;
        }

        /// <summary>
        /// Presses Rerun and follows the job until the pane has ended its transaction.
        /// </summary>
        private List<string> Rerun(Control pane)
        {
            Find<Button>(pane, "btnRerun").PerformClick();
            // The rerun counts as over once the controller has no transaction open on the
            // document.
            return Pump(pane, () => !this.controller.IsTransactionActive(this.documentKey));
        }
    }
}
