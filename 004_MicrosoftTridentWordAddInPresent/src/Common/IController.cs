using System;
using System.Collections.Generic;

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
        /// Gets the files stored in the documents.
        /// </summary>
        DataStore DataStore { get; }

        ICollection<WorkflowAssociation> GetAllWorkflowAssociations(string documentKey);

        Model GetModelByDocumentKey(string documentKey);

        /// <summary>
        /// Selects the picture of this key in the document and scrolls the document to it.
        /// </summary>
        void SelectPictureByDocument(string documentKey, string pictureKey);

        /// <summary>
        /// Tells every pane that the associations of the document changed, at this picture.
        /// </summary>
        void AssociationChanged(string documentKey, DocumentPicture picture);

        /// <summary>
        /// Remembers the model as it is, for a rollback.
        /// </summary>
        void BeginModelTransaction(string documentKey);

        /// <summary>
        /// Keeps the changes: writes the model to the document's store.
        /// </summary>
        void CommitModelTransaction(string documentKey);

        /// <summary>
        /// Drops the changes: the model is again as it was at the beginning of the transaction.
        /// </summary>
        void RollbackModelTransaction(string documentKey);
    }
}
