// Stand-in for the word processor that hosts the add-in: a plain object model
// of the running program, its document, the document's pictures and the add-in's data parts.
// It is not the real program; it holds only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Word
{
    /// <summary>
    /// The running word processor: its open document and the window that shows it.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Opens a document made of the given picture files and its window.
        /// </summary>
        public Application(params string[] pictureFiles)
        {
            this.Documents = new List<Document> { new Document("Document1", pictureFiles) };
            this.Window = new DocumentWindow(this.ActiveDocument);
        }

        public List<Document> Documents { get; private set; }

        public Document ActiveDocument
        {
            get { return this.Documents[0]; }
        }

        public DocumentWindow Window { get; private set; }

        /// <summary>
        /// Adds an add-in's task pane to the window, docked on the right.
        /// </summary>
        public TaskPane AddTaskPane(Control control, string title)
        {
            return this.Window.AddTaskPane(control, title);
        }
    }

    /// <summary>
    /// A document: its pictures in order, the selected one, a protection flag and a store of
    /// named data parts that are saved with the document, where an add-in keeps its data.
    /// </summary>
    public class Document
    {
        public Document(string fullName, IEnumerable<string> pictureFiles)
        {
            this.FullName = fullName;
            this.Pictures = new List<Picture>();
            this.Store = new Dictionary<string, byte[]>();
            foreach (string file in pictureFiles)
            {
                this.Pictures.Add(new Picture(Path.GetFileName(file), Image.FromFile(file)));
            }
        }

        public event EventHandler SelectionChanged;

        public event EventHandler BeforeClose;

        public string FullName { get; private set; }

        public List<Picture> Pictures { get; private set; }

        public Picture SelectedPicture { get; private set; }

        public bool Protected { get; set; }

        public Dictionary<string, byte[]> Store { get; private set; }

        /// <summary>
        /// Selects a picture (null for none) and scrolls the window to it.
        /// </summary>
        public void Select(Picture picture)
        {
            this.SelectedPicture = picture;
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tells the add-ins that the document closes.
        /// </summary>
        public void Close()
        {
            if (this.BeforeClose != null)
            {
                this.BeforeClose(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A picture of the document, known by its key (its file name).
    /// </summary>
    public class Picture
    {
        public Picture(string key, Image image)
        {
            this.Key = key;
            this.Image = image;
        }

        public string Key { get; private set; }

        public Image Image { get; private set; }
    }
}
