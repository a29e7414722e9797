// Stand-in for the workflow registry: in the real product a SQL Server database behind the
// workflow system's own data layer, which cannot be had here. An in-memory store of users,
// machines, workflow categories with their workflows (activities holding parameters, outputs
// among them that are data products) and jobs with who scheduled them,
// loaded from Registry.xml beside this assembly, and the data servers a connection of the add-in
// reaches (a SQL server with its databases, a cloud database, a storage bucket, the web service).
// A submitted job runs as a plain stand-in: it is Running, and Completed after a few polls, with
// outputs made from its parameter values. The add-in reaches one registry a process (Shared).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Stubs.Registry
{
    [XmlRoot("Registry")]
    public class WorkflowRegistry
    {
        /// <summary>
        /// How many polls a submitted job answers Running before it completes.
        /// </summary>
        public const int PollsWhileRunning = 2;

        [XmlElement("User")]
        public List<User> Users { get; set; } = new List<User>();
        [XmlElement("Machine")]
        public List<Machine> Machines { get; set; } = new List<Machine>();
        [XmlElement("Category")]
        public List<Category> Categories { get; set; } = new List<Category>();
        [XmlElement("DataServer")]
        public List<DataServer> DataServers { get; set; } = new List<DataServer>();
        [XmlElement("Job")]
        public List<Job> Jobs { get; set; } = new List<Job>();
        [XmlIgnore]
        public IEnumerable<Workflow> Workflows
        {
            get { return Categories.SelectMany(category => category.Workflows); }
        }

        private static readonly Lazy<WorkflowRegistry> shared = new Lazy<WorkflowRegistry>(Load);

        /// <summary>
        /// The registry of this process, loaded once: every connection of the add-in reaches it.
        /// </summary>
        public static WorkflowRegistry Shared
        {
            get { return shared.Value; }
        }

        /// <summary>
        /// Loads Registry.xml from the program's folder.
        /// </summary>
        public static WorkflowRegistry Load()
        {
            return Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Registry.xml"));
        }
        public static WorkflowRegistry Load(string path)
        {
            using (Stream stream = File.OpenRead(path))
                return (WorkflowRegistry)new XmlSerializer(typeof(WorkflowRegistry)).Deserialize(stream);
        }

        public User FindUser(string name)
        {
            return Users.Find(user => user.Name == name);
        }
        public Workflow FindWorkflow(Guid id)
        {
            return Workflows.FirstOrDefault(workflow => workflow.Id == id);
        }
        public Job FindJob(Guid id)
        {
            return Jobs.Find(job => job.Id == id);
        }

        /// <summary>
        /// Connects to the data server of this source type and name (names compare ignoring case):
        /// it must hold the database when one is named, and let in open access (a trusted SQL
        /// login, an anonymous web service) or a login it knows. Returns the server; throws
        /// ArgumentException when it refuses.
        /// </summary>
        public DataServer Connect(string source, string name, string database, bool openAccess, string userName, string password)
        {
            DataServer server = DataServers.Find(candidate => candidate.Source == source && string.Equals(candidate.Name, name, StringComparison.OrdinalIgnoreCase));
            if (server == null)
                throw new ArgumentException("There is no server " + name + ".");
            if (openAccess ? !server.OpenAccess : !server.Logins.Exists(login => login.UserName == userName && login.Password == password))
                throw new ArgumentException("The server " + name + " refused the login.");
            if (database != null && !server.Databases.Contains(database, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentException("The server " + name + " holds no database " + database + ".");
            return server;
        }

        /// <summary>
        /// Starts a job of the workflow on the machine; both must exist.
        /// </summary>
        public Job Submit(Guid workflowId, string machineName, string name, List<JobParameter> parameters)
        {
            if (FindWorkflow(workflowId) == null)
                throw new ArgumentException("There is no workflow " + workflowId + ".");
            if (!Machines.Exists(machine => machine.Name == machineName))
                throw new ArgumentException("There is no machine " + machineName + ".");
            Job job = new Job { Id = Guid.NewGuid(), WorkflowId = workflowId, MachineName = machineName, Name = name, Parameters = parameters, Status = "Running" };
            Jobs.Add(job);
            return job;
        }

        /// <summary>
        /// Returns the job (null if there is none), first counting this poll: a running job
        /// completes once polled more than PollsWhileRunning times.
        /// </summary>
        public Job Poll(Guid jobId)
        {
            Job job = FindJob(jobId);
            if (job != null && job.Status == "Running" && ++job.Polls > PollsWhileRunning)
                Complete(job);
            return job;
        }

        /// <summary>
        /// Stops a running job: it stays Terminated and makes no outputs.
        /// </summary>
        public void Terminate(Guid jobId)
        {
            Job job = FindJob(jobId);
            if (job == null)
                throw new ArgumentException("There is no job " + jobId + ".");
            if (job.Status == "Running")
                job.Status = "Terminated";
        }

        /// <summary>
        /// Makes one output for each output parameter of the job's workflow, holding the job's
        /// parameter values as text.
        /// </summary>
        private void Complete(Job job)
        {
            string values = string.Join(Environment.NewLine,
                job.Parameters.Select(value => value.ActivityName + "." + value.Name + " = " + value.Value));
            foreach (Activity activity in FindWorkflow(job.WorkflowId).Activities)
                foreach (Parameter output in activity.Parameters.Where(parameter => !parameter.IsInput))
                    job.Outputs.Add(new JobOutput
                    {
                        Id = Guid.NewGuid(),
                        Name = output.Name,
                        Type = output.Type,
                        DataProduct = output.DataProduct,
                        Contents = Encoding.UTF8.GetBytes(activity.Name + "." + output.Name + " of job " + job.Name
                            + " on " + job.MachineName + Environment.NewLine + values)
                    });
            job.Status = "Completed";
        }
    }

    public class User
    {
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// Guest, User or Admin.
        /// </summary>
        [XmlAttribute]
        public string Role { get; set; }
    }

    /// <summary>
    /// A store a connection reaches. Source is the connection type: Sql, Sitka (a cloud database:
    /// Name is its authority, Databases its containers), AmazonWebService (a bucket; a login is an
    /// access key and its secret) or WebService (Name is its address).
    /// </summary>
    public class DataServer
    {
        [XmlAttribute]
        public string Source { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public bool OpenAccess { get; set; }
        [XmlElement("Database")]
        public List<string> Databases { get; set; } = new List<string>();
        [XmlElement("Login")]
        public List<Login> Logins { get; set; } = new List<Login>();
    }

    public class Login
    {
        [XmlAttribute]
        public string UserName { get; set; }
        [XmlAttribute]
        public string Password { get; set; }
    }

    public class Machine
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public bool Interactive { get; set; }
    }

    public class Category
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlElement("Workflow")]
        public List<Workflow> Workflows { get; set; } = new List<Workflow>();
    }

    public class Workflow
    {
        [XmlAttribute]
        public Guid Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Owner { get; set; }
        /// <summary>
        /// Shared workflows are seen by every user, the others by their owner alone.
        /// </summary>
        [XmlAttribute]
        public bool Shared { get; set; }
        /// <summary>
        /// True when the workflow holds an activity that needs an interactive machine.
        /// </summary>
        [XmlAttribute]
        public bool Interactive { get; set; }
        /// <summary>
        /// True once the workflow was deleted: its jobs stay, but it is listed and rerun no more.
        /// </summary>
        [XmlAttribute]
        public bool Deleted { get; set; }
        [XmlElement("Activity")]
        public List<Activity> Activities { get; set; } = new List<Activity>();
    }

    public class Activity
    {
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// The name shown to the user.
        /// </summary>
        [XmlAttribute]
        public string Label { get; set; }
        [XmlElement("Parameter")]
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }

    public class Parameter
    {
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// The value's type; for an output, the extension of the file it makes.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public bool IsInput { get; set; }
        [XmlAttribute]
        public string DefaultValue { get; set; }
        /// <summary>
        /// True for an output that is a data product an activity makes, not an output of the
        /// workflow.
        /// </summary>
        [XmlAttribute]
        public bool DataProduct { get; set; }
    }

    public class Job
    {
        [XmlAttribute]
        public Guid Id { get; set; }
        [XmlAttribute]
        public Guid WorkflowId { get; set; }
        [XmlAttribute]
        public string MachineName { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// The user who scheduled the job.
        /// </summary>
        [XmlAttribute]
        public string ScheduledBy { get; set; }
        [XmlElement("Parameter")]
        public List<JobParameter> Parameters { get; set; } = new List<JobParameter>();
        /// <summary>
        /// Running, Completed or Terminated.
        /// </summary>
        [XmlAttribute]
        public string Status { get; set; }
        [XmlElement("Output")]
        public List<JobOutput> Outputs { get; set; } = new List<JobOutput>();
        internal int Polls { get; set; }
    }

    /// <summary>
    /// The value a job gives to one parameter of one of its workflow's activities.
    /// </summary>
    public class JobParameter
    {
        [XmlAttribute]
        public string ActivityName { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }

    public class JobOutput
    {
        [XmlAttribute]
        public Guid Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// The file extension of the output.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public bool DataProduct { get; set; }
        [XmlIgnore]
        public byte[] Contents { get; set; }
        /// <summary>
        /// The contents as text, as Registry.xml holds them.
        /// </summary>
        [XmlText]
        public string Text
        {
            get { return Encoding.UTF8.GetString(Contents); }
            set { Contents = Encoding.UTF8.GetBytes(value); }
        }
    }
}
