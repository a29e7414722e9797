using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Server;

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

        private readonly Dictionary<string, Dictionary<string, byte[]>> storeSnapshots = new Dictionary<string, Dictionary<string, byte[]>>();

        private UserData userData;

        private Controller(Word.Application application)
        {
            this.application = application;
            this.DataStore = new DataStore(this);
            this.ServerBroker = new ServerBroker();
            foreach (Word.Document document in application.Documents)
            {
                document.SelectionChanged += new EventHandler(this.Document_SelectionChanged);
                document.BeforeClose += new EventHandler(this.Document_BeforeClose);
            }
        }

        public event EventHandler<AssociationChangedEventArgs> OnAssociationChanged;

        public event EventHandler<PictureSelectionChangedEventArgs> OnPictureSelectionChanged;

        public event EventHandler<BaseEventArgs> OnDocumentClosing;

        public event EventHandler<ProgressEventArgs> AssociationProgress;

        public event EventHandler OnConnectionChanged;

        public event EventHandler<RerunCompletedEventArgs> OnRerunCompleted;

        public event EventHandler<RerunCompletedEventArgs> OnRerunClicked;

        public DataStore DataStore { get; private set; }

        public ServerBroker ServerBroker { get; private set; }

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
        /// Gets a server reached through the current connection (its connection null when there is
        /// none).
        /// </summary>
        public ITridentServer Server
        {
            get { return new TridentServer { CurrentTridentConnection = this.CurrentConnection }; }
        }

        /// <summary>
        /// Gets the place of the selection in the document the user works on.
        /// </summary>
        public PictureRange Range
        {
            get { return new PictureRange(this.application.ActiveDocument.SelectionRange); }
        }

        /// <summary>
        /// Gets the picture selected in the document the user works on; null when there is none.
        /// </summary>
        public DocumentPicture SelectedPicture
        {
            get { return ToDocumentPicture(this.application.ActiveDocument.SelectedPicture); }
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

        /// <summary>
        /// Returns the associations of the picture; none for no picture.
        /// </summary>
        public ICollection<WorkflowAssociation> GetAllWorkflowAssociations(string documentKey, DocumentPicture picture)
        {
            return this.GetModelByDocumentKey(documentKey).WorkflowAssociations.FindAll(association => picture != null && picture.Equals(association.Picture));
        }

        public Workflow WorkflowById(string documentKey, Guid workflowId)
        {
            return this.GetModelByDocumentKey(documentKey).Workflows[workflowId];
        }

        /// <summary>
        /// Removes the association, and from the document the workflow and outputs that no other
        /// association needs, and tells every pane.
        /// </summary>
        public void DeleteWorkflowAssociation(string documentKey, Guid localId)
        {
            Word.Document document = this.GetDocument(documentKey);
            Model model = this.GetModelByDocumentKey(documentKey);
            WorkflowAssociation association = model.WorkflowAssociations.Find(candidate => candidate.LocalId == localId);
            model.WorkflowAssociations.Remove(association);
            if (!model.WorkflowAssociations.Exists(other => other.WorkflowId == association.WorkflowId))
            {
                model.Workflows.Remove(association.WorkflowId);
                RemoveFile(document, model, association.WorkflowId);
            }

            foreach (ShallowJobOutput output in association.Job.Outputs)
            {
                if (!model.WorkflowAssociations.Exists(other => other.Job.Outputs.Exists(kept => kept.Id == output.Id)))
                {
                    RemoveFile(document, model, output.Id);
                }
            }

            this.AssociationChanged(documentKey, association.Picture);
        }

        /// <summary>
        /// Inserts results of a job at the end of the document the user works on, as an appendix
        /// entry: a paragraph naming the association, the run, who scheduled it, the comment and
        /// the parameters, then the results: a picture (marked as an appendix picture) for an
        /// image, else each file embedded.
        /// </summary>
        public void AddAppendixEntry(AppendixResult appendixResult)
        {
            Word.Document document = this.application.ActiveDocument;
            StringBuilder text = new StringBuilder("Appendix: " + appendixResult.AssociationName);
            text.AppendFormat(
                "{0}{1} of the {2}, scheduled by {3}",
                Environment.NewLine,
                appendixResult.OutputType == OutputType.DataProduct ? "Data products" : "Workflow outputs",
                appendixResult.IsOriginal ? "original run" : "rerun",
                appendixResult.ScheduledBy);
            if (!appendixResult.Comment.IsNullOrEmpty())
            {
                text.Append(Environment.NewLine + appendixResult.Comment);
            }

            AppendParameters(text, "Input parameters", appendixResult.RequiredInputParameters);
            AppendParameters(text, "Output parameters", appendixResult.RequiredOutputParameters);
            document.AddParagraph(text.ToString());
            foreach (string path in appendixResult.ResultFilePaths)
            {
                if (appendixResult.IsImage)
                {
                    document.AddPicture(path).Appendix = true;
                }
                else
                {
                    document.AddEmbeddedFile(path);
                }
            }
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

        /// <summary>
        /// Raises OnAssociationChanged; a change made outside a model transaction is written to
        /// the document's store at once.
        /// </summary>
        public void AssociationChanged(string documentKey, DocumentPicture picture)
        {
            if (!this.IsTransactionActive(documentKey))
            {
                this.SaveModel(documentKey);
            }

            if (this.OnAssociationChanged != null)
            {
                IList<WorkflowAssociation> associations = new List<WorkflowAssociation>(this.GetAllWorkflowAssociations(documentKey));
                this.OnAssociationChanged(this, new AssociationChangedEventArgs(documentKey, associations, picture));
            }
        }

        /// <summary>
        /// Links the association's job to the document: keeps in the document's store the workflow's
        /// package taken from the server (for a workflow referred to on the server, the connection
        /// to it instead) and the contents of the job's outputs, which the panes read from there in
        /// either case, and adds the association, with the picture's thumbnail, to the model. Runs
        /// on a worker thread, in a model transaction.
        /// </summary>
        public void AssociateWorkflow(string documentKey, Workflow workflow, WorkflowAssociation association, ITridentServer server)
        {
            Word.Document document = this.GetDocument(documentKey);
            Model model = this.GetModelByDocumentKey(documentKey);
            if (workflow.Linked)
            {
                workflow.LinkedConnection = (TridentConnection)server.CurrentTridentConnection.Clone();
            }
            else
            {
                this.ReportProgress(documentKey, "Downloading workflow " + workflow.Name + "...");
                StoreFile(document, model, workflow.Id, server.DownloadWorkflow(workflow.Id));
            }

            model.Workflows[workflow.Id] = workflow;
            foreach (ShallowJobOutput output in association.Job.Outputs)
            {
                this.ReportProgress(documentKey, "Downloading output " + output.Name + "...");
                StoreFile(document, model, output.Id, server.GetJobOutputById(output.Id).Contents);
            }

            association.WorkflowId = workflow.Id;
            association.LocalId = Guid.NewGuid();
            association.RerunJob = new RerunJob();
            if (association.Picture != null)
            {
                association.ThumbnailImage = new Bitmap(document.Pictures.Find(picture => picture.Key == association.Picture.Key).Image, 64, 64);
            }

            model.WorkflowAssociations.Add(association);
            this.ReportProgress(documentKey, "Workflow associated");
        }

        /// <summary>
        /// Returns whether the document is protected, telling the user so when it is.
        /// </summary>
        public bool CheckDocumentProtection(string documentKey)
        {
            bool isProtected = this.GetDocument(documentKey).Protected;
            if (isProtected)
            {
                MessageBoxHelper.ShowDefault("The document is protected. Unprotect it to change its workflow associations.", MessageBoxIcon.Warning);
            }

            return isProtected;
        }

        /// <summary>
        /// Inserts at the range a link, named after the association, to its workflow and job.
        /// </summary>
        public void InsertTridentLink(string documentKey, PictureRange range, WorkflowAssociation association)
        {
            string address = string.Format("trident:workflow/{0}/job/{1}", association.WorkflowId, association.Job.Id);
            this.GetDocument(documentKey).AddHyperlink(range.Range, address, association.Name);
        }

        public bool IsTransactionActive(string documentKey)
        {
            return this.transactionSnapshots.ContainsKey(documentKey);
        }

        public void BeginModelTransaction(string documentKey)
        {
            this.transactionSnapshots[documentKey] = Serialize(this.GetModelByDocumentKey(documentKey));
            this.storeSnapshots[documentKey] = new Dictionary<string, byte[]>(this.GetDocument(documentKey).Store);
        }

        public void CommitModelTransaction(string documentKey)
        {
            this.transactionSnapshots.Remove(documentKey);
            this.storeSnapshots.Remove(documentKey);
            this.SaveModel(documentKey);
        }

        public void RollbackModelTransaction(string documentKey)
        {
            this.models[documentKey] = Deserialize(this.transactionSnapshots[documentKey]);
            this.transactionSnapshots.Remove(documentKey);
            Dictionary<string, byte[]> store = this.GetDocument(documentKey).Store;
            store.Clear();
            foreach (KeyValuePair<string, byte[]> file in this.storeSnapshots[documentKey])
            {
                store.Add(file.Key, file.Value);
            }

            this.storeSnapshots.Remove(documentKey);
        }

        /// <summary>
        /// Submits a rerun of a workflow to the server and returns the job's id; Guid.Empty when
        /// the server refuses it.
        /// </summary>
        public Guid SumbitJob(ITridentServer server, RerunWorkflowInformation information)
        {
            return server.SubmitJob(information);
        }

        public void RerunCompleted(string documentKey, WorkflowAssociation association)
        {
            if (this.OnRerunCompleted != null)
            {
                this.OnRerunCompleted(this, new RerunCompletedEventArgs(documentKey, association));
            }
        }

        public void RerunClicked(string documentKey, WorkflowAssociation association)
        {
            if (this.OnRerunClicked != null)
            {
                this.OnRerunClicked(this, new RerunCompletedEventArgs(documentKey, association));
            }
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
            if (this.OnConnectionChanged != null)
            {
                this.OnConnectionChanged(this, EventArgs.Empty);
            }
        }

        internal Word.Document GetDocument(string documentKey)
        {
            return this.application.Documents.Find(document => document.FullName == documentKey);
        }

        /// <summary>
        /// Keeps the contents in the document's store as the module of this id.
        /// </summary>
        private static void StoreFile(Word.Document document, Model model, Guid id, byte[] contents)
        {
            document.Store[id.ToString()] = contents;
            model.Modules[id] = new Module { File = new StoredFile { Guid = id, Length = contents.Length } };
        }

        /// <summary>
        /// Removes the module of this id and its file from the document's store.
        /// </summary>
        private static void RemoveFile(Word.Document document, Model model, Guid id)
        {
            model.Modules.Remove(id);
            document.Store.Remove(id.ToString());
        }

        /// <summary>
        /// Appends the parameters under their heading, one a line, when there are any.
        /// </summary>
        private static void AppendParameters(StringBuilder text, string heading, IList<AppendixParameter> parameters)
        {
            if (parameters.Count > 0)
            {
                text.Append(Environment.NewLine + heading + ":");
                foreach (AppendixParameter parameter in parameters)
                {
                    text.Append(Environment.NewLine + "    " + parameter.Name + (parameter.Value == null ? string.Empty : " = " + parameter.Value));
                }
            }
        }

        private static DocumentPicture ToDocumentPicture(Word.Picture picture)
        {
            return picture == null ? null : new DocumentPicture { Key = picture.Key, AppendixPicture = picture.Appendix };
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

        /// <summary>
        /// Writes the document's model to its store.
        /// </summary>
        private void SaveModel(string documentKey)
        {
            this.GetDocument(documentKey).Store[ModelPartName] = Serialize(this.GetModelByDocumentKey(documentKey));
        }

        private void Document_SelectionChanged(object sender, EventArgs e)
        {
            Word.Document document = (Word.Document)sender;
            if (this.OnPictureSelectionChanged != null)
            {
                this.OnPictureSelectionChanged(this, new PictureSelectionChangedEventArgs(document.FullName, ToDocumentPicture(document.SelectedPicture)));
            }
        }

        private void ReportProgress(string documentKey, string statusMessage)
        {
            if (this.AssociationProgress != null)
            {
                this.AssociationProgress(this, new ProgressEventArgs(documentKey, statusMessage));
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
