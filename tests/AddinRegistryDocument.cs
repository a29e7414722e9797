using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Microsoft.TridentWordAddIn.Server;
using Xunit;
using static Tests.AddinDashboardTests;

namespace Tests
{
    /// <summary>
    /// A new user's document of two pictures in the word processor stand-in, the add-in started,
    /// with a connection to the registry stand-in's SQL server as the current one.
    /// </summary>
    public abstract class AddinRegistryDocument
    {
        protected readonly Word.Application application = OpenDocument("a.png", "b.png");

        protected readonly ThisAddIn addIn;

        protected readonly IController controller;

        protected readonly string documentKey;

        protected AddinRegistryDocument()
        {
            this.addIn = StartAsNewUser(this.application);
            this.controller = Controller.Instance(null);
            this.controller.CurrentConnection = new TridentConnection { Name = "Lab", SourceName = "SQL Server", SqlParameters = new TridentSqlConnectionParameters { ServerName = "TRIDENTSQL", IsTrusted = true, DatabaseName = "TridentRegistry" } };
            this.documentKey = this.application.ActiveDocument.FullName;
        }

        /// <summary>
        /// Pumps the message loop, for the panes' workers and timers, until done or the seconds
        /// have passed; done must then hold.
        /// </summary>
        protected static void PumpUntil(Func<bool> done, int seconds = 20)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert.True(done());
        }

        /// <summary>
        /// Shows the task pane of this key, in the word processor's window.
        /// </summary>
        protected Control OpenPane(TaskPaneKey key)
        {
            Control pane = this.addIn.ShowTaskPane(key).Control;
            this.application.Window.Show();
            return pane;
        }

        /// <summary>
        /// Links the completed job of this name to the document (to the picture of this key, if
        /// one is given), as the Associate pane does.
        /// </summary>
        protected WorkflowAssociation Associate(string jobName, string pictureKey = null)
        {
            using (ITridentServer server = new TridentServer { CurrentTridentConnection = this.controller.CurrentConnection })
            {
                WorkflowJob job = server.GetCompletedJobs().Single(candidate => candidate.Name == jobName);
                WorkflowAssociation association = new WorkflowAssociation { Name = jobName, Job = job, Picture = pictureKey == null ? null : new DocumentPicture { Key = pictureKey } };
                this.controller.AssociateWorkflow(this.documentKey, server.GetWorkflowById(job.WorkflowId), association, server);
                return association;
            }
        }
    }
}
