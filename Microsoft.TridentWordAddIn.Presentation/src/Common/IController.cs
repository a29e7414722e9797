using System;
using System.Collections.Generic;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// What the task panes ask of the add-in: the model of each document, keyed by the document's
    /// full name, and the events of the word processor.
    /// </summary>
    public interface IController
    {
        event EventHandler<AssociationChangedEventArgs> OnAssociationChanged;

        event EventHandler<PictureSelectionChangedEventArgs> OnPictureSelectionChanged;

        event EventHandler<BaseEventArgs> OnDocumentClosing;

        /// <summary>
        /// Raised, on the worker thread, at each step of AssociateWorkflow.
        /// </summary>
        event EventHandler<ProgressEventArgs> AssociationProgress;

        /// <summary>
        /// Raised when a connection was added, edited or made the current one.
        /// </summary>
        event EventHandler OnConnectionChanged;

        /// <summary>
        /// Raised once a rerun of an association was submitted, its RerunJob holding the job.
        /// </summary>
        event EventHandler<RerunCompletedEventArgs> OnRerunCompleted;

        /// <summary>
        /// Raised when the user asks to rerun an association: the Rerun pane selects it.
        /// </summary>
        event EventHandler<RerunCompletedEventArgs> OnRerunClicked;

        /// <summary>
        /// Gets the files stored in the documents.
        /// </summary>
        DataStore DataStore { get; }

        /// <summary>
        /// Gets the user's connections and the name of the current one, kept between starts.
        /// </summary>
        UserData UserData { get; }

        /// <summary>
        /// Gets or sets the connection the add-in works with; setting one keeps it among the
        /// user's connections and makes it the current one.
        /// </summary>
        TridentConnection CurrentConnection { get; set; }

        string CurrentConnectionName { get; }

        /// <summary>
        /// Gets a server reached through the current connection (its connection null when there is
        /// none).
        /// </summary>
        ITridentServer Server { get; }

        /// <summary>
        /// Gets what hands out servers whose connection was tested.
        /// </summary>
        ServerBroker ServerBroker { get; }

        /// <summary>
        /// Gets the place of the selection in the document the user works on.
        /// </summary>
        PictureRange Range { get; }

        /// <summary>
        /// Gets the picture selected in the document the user works on; null when there is none.
        /// </summary>
        DocumentPicture SelectedPicture { get; }

        ICollection<WorkflowAssociation> GetAllWorkflowAssociations(string documentKey);

        /// <summary>
        /// Returns the associations of the picture; none for no picture.
        /// </summary>
        ICollection<WorkflowAssociation> GetAllWorkflowAssociations(string documentKey, DocumentPicture picture);

        /// <summary>
        /// Returns the document's workflow of this id; null when the document has none.
        /// </summary>
        Workflow WorkflowById(string documentKey, Guid workflowId);

        /// <summary>
        /// Removes the association of this local id, with the workflow and outputs no other
        /// association needs, and tells every pane.
        /// </summary>
        void DeleteWorkflowAssociation(string documentKey, Guid localId);

        /// <summary>
        /// Inserts results of a job at the end of the document the user works on, as an appendix
        /// entry.
        /// </summary>
        void AddAppendixEntry(AppendixResult appendixResult);

        Model GetModelByDocumentKey(string documentKey);

        /// <summary>
        /// Selects the picture of this key in the document and scrolls the document to it.
        /// </summary>
        void SelectPictureByDocument(string documentKey, string pictureKey);

        /// <summary>
        /// Tells every pane that the associations of the document changed, at this picture; a
        /// change made outside a model transaction is written to the document's store.
        /// </summary>
        void AssociationChanged(string documentKey, DocumentPicture picture);

        /// <summary>
        /// Links the association's job to the document: keeps the workflow (unless it is referred to
        /// on the server) and the job's outputs in the document and adds the association.
        /// </summary>
        void AssociateWorkflow(string documentKey, Workflow workflow, WorkflowAssociation association, ITridentServer server);

        /// <summary>
        /// Returns whether the document is protected, telling the user so when it is.
        /// </summary>
        bool CheckDocumentProtection(string documentKey);

        /// <summary>
        /// Inserts at the range a link to the association's workflow and job.
        /// </summary>
        void InsertTridentLink(string documentKey, PictureRange range, WorkflowAssociation association);

        /// <summary>
        /// Returns whether a model transaction is open for the document.
        /// </summary>
        bool IsTransactionActive(string documentKey);

        /// <summary>
        /// Remembers the model and the files of the document's store as they are, for a rollback.
        /// </summary>
        void BeginModelTransaction(string documentKey);

        /// <summary>
        /// Keeps the changes: writes the model to the document's store.
        /// </summary>
        void CommitModelTransaction(string documentKey);

        /// <summary>
        /// Drops the changes: the model and the document's store are again as they were at the
        /// beginning of the transaction.
        /// </summary>
        void RollbackModelTransaction(string documentKey);

        /// <summary>
        /// Submits a rerun of a workflow to the server and returns the job's id; Guid.Empty when
        /// the server refuses it. Throws NoRecordFoundException when the server holds no such
        /// workflow and DatabaseException when the registry fails to keep the job.
        /// </summary>
        Guid SumbitJob(ITridentServer server, RerunWorkflowInformation information);

        /// <summary>
        /// Tells every pane that a rerun of the association was submitted.
        /// </summary>
        void RerunCompleted(string documentKey, WorkflowAssociation association);

        /// <summary>
        /// Tells the Rerun pane that the user asked to rerun the association.
        /// </summary>
        void RerunClicked(string documentKey, WorkflowAssociation association);

        /// <summary>
        /// Removes the user's connection of this name; the current connection's name is left as it is.
        /// </summary>
        void RemoveConnection(string connectionName);

        /// <summary>
        /// Tells that a connection was added, edited or made the current one (isDefault).
        /// </summary>
        void ConnectionChanged(bool isDefault, ConnectionOperation operation);
    }
}
