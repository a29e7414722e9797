using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// What the add-in keeps in a document: its workflow associations, the workflows stored in it
    /// and the stored files (workflows and outputs) by id.
    /// </summary>
    [Serializable]
    public class Model
    {
        public Model()
        {
            this.WorkflowAssociations = new List<WorkflowAssociation>();
            this.Workflows = new WorkflowDictionary();
            this.Modules = new Dictionary<Guid, Module>();
        }

        public List<WorkflowAssociation> WorkflowAssociations { get; private set; }

        public WorkflowDictionary Workflows { get; private set; }

        public Dictionary<Guid, Module> Modules { get; private set; }
    }

    /// <summary>
    /// The workflows of a document by id; the indexer gives null for an id the document lacks.
    /// </summary>
    [Serializable]
    public class WorkflowDictionary : Dictionary<Guid, Workflow>
    {
        public WorkflowDictionary()
        {
        }

        protected WorkflowDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public new Workflow this[Guid id]
        {
            get
            {
                Workflow workflow;
                this.TryGetValue(id, out workflow);
                return workflow;
            }

            set
            {
                base[id] = value;
            }
        }
    }

    /// <summary>
    /// A piece stored in the document (a workflow or an output) and its file.
    /// </summary>
    [Serializable]
    public class Module
    {
        public StoredFile File { get; set; }
    }

    /// <summary>
    /// A file in the document's data store, read back by <see cref="DataStore.GetFileData"/>.
    /// </summary>
    [Serializable]
    public class StoredFile
    {
        public Guid Guid { get; set; }

        public long Length { get; set; }
    }

    /// <summary>
    /// A workflow of the registry: its activities and their parameters.
    /// </summary>
    [Serializable]
    public class Workflow : ICloneable
    {
        public Workflow()
        {
            this.Activities = new List<WorkflowActivity>();
            this.Parameters = new List<WorkflowParameter>();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// True when the document refers to the workflow on its server instead of storing it.
        /// </summary>
        public bool Linked { get; set; }

        /// <summary>
        /// Gets or sets the connection to the server that holds a linked workflow.
        /// </summary>
        public TridentConnection LinkedConnection { get; set; }

        public List<WorkflowActivity> Activities { get; private set; }

        /// <summary>
        /// Gets the parameters of all the activities.
        /// </summary>
        public List<WorkflowParameter> Parameters { get; private set; }

        /// <summary>
        /// Returns the parameters of the activity of this name.
        /// </summary>
        public List<WorkflowParameter> GetActivityParameters(string activityName)
        {
            return this.Parameters.Where(parameter => parameter.BelongsToActivity == activityName).ToList();
        }

        /// <summary>
        /// Returns a copy whose own settings (such as Linked) change apart from this one's.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// A step of a workflow.
    /// </summary>
    [Serializable]
    public class WorkflowActivity
    {
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name shown to the user.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the activity's parameters, where a pane lists them by activity.
        /// </summary>
        public List<WorkflowParameter> Parameters { get; set; }
    }

    /// <summary>
    /// An input or output of an activity of a workflow.
    /// </summary>
    [Serializable]
    public class WorkflowParameter
    {
        public string Name { get; set; }

        public string BelongsToActivity { get; set; }

        public bool IsInput { get; set; }

        /// <summary>
        /// Gets or sets the type of the value (such as int or string).
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the value an input takes when a job gives it none.
        /// </summary>
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// The value a job gives to an input of one of its workflow's activities.
    /// </summary>
    [Serializable]
    public class JobParameter
    {
        public string ActivityName { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A run of a workflow and its outputs.
    /// </summary>
    [Serializable]
    public class WorkflowJob
    {
        public WorkflowJob()
        {
            this.Outputs = new List<ShallowJobOutput>();
            this.Parameters = new List<JobParameter>();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid WorkflowId { get; set; }

        /// <summary>
        /// Gets or sets the state of the job as the registry last gave it.
        /// </summary>
        public WorkflowJobStatus Status { get; set; }

        /// <summary>
        /// Gets the id shown to the user.
        /// </summary>
        public string DisplayId
        {
            get { return this.Id.ToString(); }
        }

        /// <summary>
        /// Gets or sets the name of the user who scheduled the job.
        /// </summary>
        public string ScheduledBy { get; set; }

        public List<ShallowJobOutput> Outputs { get; private set; }

        /// <summary>
        /// Gets the values the job gave to its workflow's inputs.
        /// </summary>
        public List<JobParameter> Parameters { get; private set; }

        /// <summary>
        /// Returns the value the job gave to this input of this activity; null when it gave none.
        /// </summary>
        public JobParameter GetParameter(string activityName, string name)
        {
            return this.Parameters.Find(parameter => parameter.ActivityName == activityName && parameter.Name == name);
        }

        /// <summary>
        /// Returns the file name of the job's output of this id: its name and extension.
        /// </summary>
        public string GetWorkflowOutputFileName(Guid outputId)
        {
            ShallowJobOutput output = this.Outputs.Find(candidate => candidate.Id == outputId);
            return output.Name + output.Extension;
        }
    }

    /// <summary>
    /// The state of a job.
    /// </summary>
    public enum WorkflowJobStatus
    {
        Running,
        Completed,
        PartiallyCompleted,
        Failed
    }

    /// <summary>
    /// The kind of a job's output: an output of the workflow, or a data product an activity made.
    /// </summary>
    public enum OutputType
    {
        WorkflowOutput,
        DataProduct
    }

    /// <summary>
    /// An output of a job, without its contents.
    /// </summary>
    [Serializable]
    public class ShallowJobOutput
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the extension of the output's file, with its dot (such as ".txt").
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Gets or sets whether the output is a data product an activity made rather than an
        /// output of the workflow.
        /// </summary>
        public bool IsDataProduct { get; set; }
    }

    /// <summary>
    /// An output of a job with its contents.
    /// </summary>
    public class JobOutput
    {
        public Guid Id { get; set; }

        public byte[] Contents { get; set; }
    }

    /// <summary>
    /// A later run of an association's workflow; it has no job until one is submitted.
    /// </summary>
    [Serializable]
    public class RerunJob
    {
        public RerunJob()
        {
            this.Job = new WorkflowJob();
            this.PromptForReconnect = true;
        }

        public WorkflowJob Job { get; set; }

        /// <summary>
        /// Gets the id of the job; Guid.Empty until one is submitted.
        /// </summary>
        public Guid JobId
        {
            get { return this.Job.Id; }
        }

        /// <summary>
        /// Gets the state of the job as the registry last gave it.
        /// </summary>
        public WorkflowJobStatus JobStatus
        {
            get { return this.Job.Status; }
        }

        /// <summary>
        /// Gets or sets the connection to the server the job was submitted to.
        /// </summary>
        public TridentConnection Connection { get; set; }

        /// <summary>
        /// Gets or sets whether the server of the job is to be reached again; cleared once it
        /// could not be.
        /// </summary>
        public bool PromptForReconnect { get; set; }

        /// <summary>
        /// Gets or sets whether the finished job was found to have outputs.
        /// </summary>
        public bool IsOutputPresent { get; set; }

        /// <summary>
        /// Gets or sets whether outputs of the job were inserted in the document.
        /// </summary>
        public bool ResultInserted { get; set; }

        /// <summary>
        /// Returns the file name of the job's output of this id: its name and extension.
        /// </summary>
        public string GetJobOutputFileName(Guid outputId)
        {
            return this.Job.GetWorkflowOutputFileName(outputId);
        }
    }

    /// <summary>
    /// Links a picture of the document to a workflow job.
    /// </summary>
    [Serializable]
    public class WorkflowAssociation
    {
        public string Name { get; set; }

        public string Annotation { get; set; }

        /// <summary>
        /// Gets or sets the id that tells the association from the others of its document.
        /// </summary>
        public Guid LocalId { get; set; }

        public WorkflowJob Job { get; set; }

        public DocumentPicture Picture { get; set; }

        public Guid WorkflowId { get; set; }

        public Image ThumbnailImage { get; set; }

        public RerunJob RerunJob { get; set; }
    }

    /// <summary>
    /// A picture of the document, equal to another of the same key.
    /// </summary>
    [Serializable]
    public class DocumentPicture
    {
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets whether the picture is a job's result that the add-in inserted in the
        /// document's appendix.
        /// </summary>
        public bool AppendixPicture { get; set; }

        public override bool Equals(object obj)
        {
            DocumentPicture other = obj as DocumentPicture;
            return other != null && other.Key == this.Key;
        }

        public override int GetHashCode()
        {
            return (this.Key ?? string.Empty).GetHashCode();
        }
    }

    /// <summary>
    /// A row of the document's contents: a stored workflow or output, its size and the
    /// associations it belongs to.
    /// </summary>
    public class ContentItem
    {
        public ContentItem(string name, long size, ContentItemType type)
        {
            this.Name = name;
            this.Size = size;
            this.Type = type;
            this.BelongsTo = new List<string>();
        }

        public string Name { get; private set; }

        public long Size { get; set; }

        public ContentItemType Type { get; private set; }

        public List<string> BelongsTo { get; private set; }
    }

    public enum ContentItemType
    {
        Workflow,
        Intermediate
    }

    /// <summary>
    /// A place in a document, where the add-in inserts a link.
    /// </summary>
    public class PictureRange
    {
        internal PictureRange(Word.Range range)
        {
            this.Range = range;
        }

        internal Word.Range Range { get; private set; }
    }
}
