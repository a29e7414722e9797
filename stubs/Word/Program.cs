// Stand-in for the word processor's start: opens the pictures named on the command line as a
// document, loads the add-in the way the word processor's add-in registration names it, and
// builds the add-in's ribbon as a menu. Not the real program.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Word
{
    internal static class Program
    {
        /// <summary>
        /// The add-in registration: the start class that the word processor loads.
        /// </summary>
        private const string AddInTypeName = "Microsoft.TridentWordAddIn.Presentation.ThisAddIn, Microsoft.TridentWordAddIn.Presentation";

        /// <summary>
        /// The add-in's ribbon: each button's label and the start class's callback it calls.
        /// </summary>
        private static readonly string[][] Ribbon =
        {
            new[] { "Dashboard", "ShowDashboard" },
            new[] { "Associate Workflow", "ShowAssociateWorkflow" },
            new[] { "Publish Document", "ShowPublishDocument" },
            new[] { "Rerun Workflow", "ShowRerunWorkflow" },
            new[] { "View Associated Workflows", "ShowViewAssociatedWorkflows" },
            new[] { "New Connection...", "NewConnection" },
            new[] { "Edit Connection...", "EditConnection" },
        };

        [STAThread]
        private static void Main(string[] pictureFiles)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            Application application = new Application(pictureFiles);
            Type addInType = Type.GetType(AddInTypeName, true);
            object addIn = Activator.CreateInstance(addInType);
            addInType.GetMethod("Startup").Invoke(addIn, new object[] { application });

            ToolStripMenuItem ribbonTab = new ToolStripMenuItem("Workflows");
            foreach (string[] button in Ribbon)
            {
                MethodInfo callback = addInType.GetMethod(button[1]);
                ribbonTab.DropDownItems.Add(button[0], null, delegate { callback.Invoke(addIn, null); });
            }

            application.Window.MainMenuStrip.Items.Add(ribbonTab);
            System.Windows.Forms.Application.Run(application.Window);
        }
    }
}
