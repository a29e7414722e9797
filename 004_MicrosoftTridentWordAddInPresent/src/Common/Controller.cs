using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// The add-in's controller over the word processor: one per process, made at start-up for the
    /// host application. Each document's model lives in the document's store under ModelPartName.
    /// </summary>
    public class Controller : IController
    {
        private const string ModelPartName = "WorkflowAssociationModel";

        private static Controller instance;

        private readonly Word.Application application;

        private readonly Dictionary<string, Model> models = new Dictionary<string, Model>();

        private readonly Dictionary<string, byte[]> transactionSnapshots = new Dictionary<string, byte[]>();

        private UserData userData;

        private Controller(Word.Application application)
        {
            this.application = application;
            this.DataStore = new DataStore(this);
            foreach (Word.Document document in application.Documents)
            {
                document.SelectionChanged += new EventHandler(this.Document_SelectionChanged);
                document.BeforeClose += new EventHandler(this.Document_BeforeClose);
            }
        }

        public event EventHandler<AssociationChangedEventArgs> OnAssociationChanged;

        public event EventHandler<PictureSelectionChangedEventArgs> OnPictureSelectionChanged;

        public event EventHandler<BaseEventArgs> OnDocumentClosing;

        public DataStore DataStore { get; private set; }

        /// <summary>
        /// Gets what is kept for the user between starts, read on first use.
        /// </summary>
        public UserData UserData
        {
            get { return this.userData ?? (this.userData = UserData.Load()); }
        }

        /// <summary>
        /// Gets or sets the connection the add-in works with; a connection set is kept among the
        /// user's connections under its name, which becomes the current one.
        /// </summary>
        public TridentConnection CurrentConnection
        {
            get
            {
                TridentConnection connection;
                return this.CurrentConnectionName != null && this.UserData.Connections.TryGetValue(this.CurrentConnectionName, out connection) ? connection : null;
            }

            set
            {
                this.UserData.Connections[value.Name] = value;
                this.UserData.CurrentConnectionName = value.Name;
            }
        }

        public string CurrentConnectionName
        {
            get { return this.UserData.CurrentConnectionName; }
        }

        /// <summary>
        /// Gets the key of the document the user works on.
        /// </summary>
        internal string ActiveDocumentKey
        {
            get { return this.application.ActiveDocument.FullName; }
        }

        /// <summary>
        /// Returns the controller of the host application, made on the first call (or for another
        /// application); null returns the one that exists.
        /// </summary>
        public static IController Instance(Word.Application application)
        {
            if (application != null && (instance == null || instance.application != application))
            {
                instance = new Controller(application);
            }

            return instance;
        }

        public ICollection<WorkflowAssociation> GetAllWorkflowAssociations(string documentKey)
        {
            return this.GetModelByDocumentKey(documentKey).WorkflowAssociations;
        }

        public Model GetModelByDocumentKey(string documentKey)
        {
            Model model;
            if (!this.models.TryGetValue(documentKey, out model))
            {
                byte[] modelPart;
                model = this.GetDocument(documentKey).Store.TryGetValue(ModelPartName, out modelPart) ? Deserialize(modelPart) : new Model();
                this.models.Add(documentKey, model);
            }

            return model;
        }

        public void SelectPictureByDocument(string documentKey, string pictureKey)
        {
            Word.Document document = this.GetDocument(documentKey);
            document.Select(document.Pictures.Find(picture => picture.Key == pictureKey));
        }

        public void AssociationChanged(string documentKey, DocumentPicture picture)
        {
            if (this.OnAssociationChanged != null)
            {
                IList<WorkflowAssociation> associations = new List<WorkflowAssociation>(this.GetAllWorkflowAssociations(documentKey));
                this.OnAssociationChanged(this, new AssociationChangedEventArgs(documentKey, associations, picture));
            }
        }

        public void BeginModelTransaction(string documentKey)
        {
            this.transactionSnapshots[documentKey] = Serialize(this.GetModelByDocumentKey(documentKey));
        }

        public void CommitModelTransaction(string documentKey)
        {
            this.transactionSnapshots.Remove(documentKey);
            this.GetDocument(documentKey).Store[ModelPartName] = Serialize(this.GetModelByDocumentKey(documentKey));
        }

        public void RollbackModelTransaction(string documentKey)
        {
            this.models[documentKey] = Deserialize(this.transactionSnapshots[documentKey]);
            this.transactionSnapshots.Remove(documentKey);
        }

        public void RemoveConnection(string connectionName)
        {
            this.UserData.Connections.Remove(connectionName);
        }

        /// <summary>
        /// Keeps the user's connections for the next start, once one was added or edited or the
        /// current one changed.
        /// </summary>
        public void ConnectionChanged(bool isDefault, ConnectionOperation operation)
        {
            this.UserData.Save();
        }

        internal Word.Document GetDocument(string documentKey)
        {
            return this.application.Documents.Find(document => document.FullName == documentKey);
        }

        private static byte[] Serialize(Model model)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, model);
                return stream.ToArray();
            }
        }

        private static Model Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (Model)new BinaryFormatter().Deserialize(stream);
            }
        }

        private void Document_SelectionChanged(object sender, EventArgs e)
        {
            Word.Document document = (Word.Document)sender;
            if (this.OnPictureSelectionChanged != null)
            {
                DocumentPicture picture = document.SelectedPicture == null ? null : new DocumentPicture { Key = document.SelectedPicture.Key };
                this.OnPictureSelectionChanged(this, new PictureSelectionChangedEventArgs(document.FullName, picture));
            }
        }

        private void Document_BeforeClose(object sender, EventArgs e)
        {
            if (this.OnDocumentClosing != null)
            {
                this.OnDocumentClosing(this, new BaseEventArgs(((Word.Document)sender).FullName));
            }
        }
    }
}
