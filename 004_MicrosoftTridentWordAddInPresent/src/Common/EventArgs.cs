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
}
