using System;
using System.IO;
using System.Linq;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
using Microsoft.TridentWordAddIn.Server;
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
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            this.addIn = Start(this.application);
            this.controller = Controller.Instance(null);
            this.controller.CurrentConnection = new TridentConnection { Name = "Lab", SourceName = "SQL Server", SqlParameters = new TridentSqlConnectionParameters { ServerName = "TRIDENTSQL", IsTrusted = true, DatabaseName = "TridentRegistry" } };
            this.documentKey = this.application.ActiveDocument.FullName;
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
