using System;
using System.Collections.Generic;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Event data naming the document an event is about.
    /// </summary>
    public class BaseEventArgs : EventArgs
    {
        public BaseEventArgs(string documentKey)
        {
            this.DocumentKey = documentKey;
        }

        public string DocumentKey { get; private set; }
    }

    /// <summary>
    /// Raised when the associations of a document changed: all of them, and the picture changed.
    /// </summary>
    public class AssociationChangedEventArgs : BaseEventArgs
    {
        public AssociationChangedEventArgs(string documentKey, IList<WorkflowAssociation> associations, DocumentPicture picture)
            : base(documentKey)
        {
            this.Associations = associations;
            this.Picture = picture;
        }

        public IList<WorkflowAssociation> Associations { get; private set; }

        public DocumentPicture Picture { get; private set; }
    }

    /// <summary>
    /// Raised when another picture (or none) is selected in a document.
    /// </summary>
    public class PictureSelectionChangedEventArgs : BaseEventArgs
    {
        public PictureSelectionChangedEventArgs(string documentKey, DocumentPicture picture)
            : base(documentKey)
        {
            this.Picture = picture;
        }

        public DocumentPicture Picture { get; private set; }
    }

    /// <summary>
    /// Raised while the add-in works for a document: what it does now.
    /// </summary>
    public class ProgressEventArgs : BaseEventArgs
    {
        public ProgressEventArgs(string documentKey, string statusMessage)
            : base(documentKey)
        {
            this.StatusMessage = statusMessage;
        }

        public string StatusMessage { get; private set; }
    }

    /// <summary>
    /// Raised about an association of a document that is rerun: once its rerun job was submitted
    /// (OnRerunCompleted), or when the user asked to rerun it (OnRerunClicked).
    /// </summary>
    public class RerunCompletedEventArgs : BaseEventArgs
    {
        public RerunCompletedEventArgs(string documentKey, WorkflowAssociation association)
            : base(documentKey)
        {
            this.Association = association;
        }

        public WorkflowAssociation Association { get; private set; }
    }

    /// <summary>
    /// Raised when another job (or none) is selected: the job and its workflow.
    /// </summary>
    public class SelectedJobChangedEventArgs : EventArgs
    {
        public SelectedJobChangedEventArgs(WorkflowJob job, Workflow workflow)
        {
            this.Job = job;
            this.Workflow = workflow;
        }

        public WorkflowJob Job { get; private set; }

        public Workflow Workflow { get; private set; }
    }

    /// <summary>
    /// Raised when a list of jobs was loaded again: how many it lists.
    /// </summary>
    public class JobsUpdatedEventArgs : EventArgs
    {
        public JobsUpdatedEventArgs(int count)
        {
            this.Count = count;
        }

        public int Count { get; private set; }
    }

    /// <summary>
    /// Raised about a job's output the user chose: its name and its kind.
    /// </summary>
    public class SelectedFileEventArgs : EventArgs
    {
        public SelectedFileEventArgs(string fileName, OutputType outPutType)
        {
            this.FileName = fileName;
            this.OutPutType = outPutType;
        }

        public string FileName { get; private set; }

        public OutputType OutPutType { get; private set; }
    }

    /// <summary>
    /// Raised when a connection field is checked: the message to show beside it (empty when it is
    /// valid) and the kind of control it is, "TextBox" or "ComboBox".
    /// </summary>
    public class ConnectionValidateEventArgs : EventArgs
    {
        public ConnectionValidateEventArgs(string message, bool isValid, string controlType)
        {
            this.Message = message;
            this.IsValid = isValid;
            this.ControlType = controlType;
        }

        public string Message { get; private set; }

        public bool IsValid { get; private set; }

        public string ControlType { get; private set; }
    }

    /// <summary>
    /// Raised when the database drop-down opens: the handler fills in the databases to list.
    /// </summary>
    public class DatabaseClickedEventArgs : EventArgs
    {
        public string[] DatabaseList { get; set; }
    }
}
