using System;
using System.Collections.Generic;
using System.Drawing;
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

    [Serializable]
    public class Workflow
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// True when the document refers to the workflow on its server instead of storing it.
        /// </summary>
        public bool Linked { get; set; }
    }

    [Serializable]
    public class WorkflowJob
    {
        public WorkflowJob()
        {
            this.Outputs = new List<ShallowJobOutput>();
        }

        public List<ShallowJobOutput> Outputs { get; private set; }
    }

    /// <summary>
    /// An output of a job, without its contents.
    /// </summary>
    [Serializable]
    public class ShallowJobOutput
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Links a picture of the document to a workflow job.
    /// </summary>
    [Serializable]
    public class WorkflowAssociation
    {
        public string Name { get; set; }

        public WorkflowJob Job { get; set; }

        public DocumentPicture Picture { get; set; }

        public Guid WorkflowId { get; set; }

        public Image ThumbnailImage { get; set; }
    }

    /// <summary>
    /// A picture of the document, equal to another of the same key.
    /// </summary>
    [Serializable]
    public class DocumentPicture
    {
        public string Key { get; set; }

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
}
