using System;
using System.IO;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.Presentation;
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
    }
}
