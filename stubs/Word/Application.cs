// Stand-in for the word processor that hosts the add-in: a plain object model
// of the running program, its document, the document's pictures, links and paragraphs and the
// add-in's data parts.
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
    /// A document: its pictures in order, the selected one, the links and paragraphs between them,
    /// a protection flag and a store of named data parts that are saved with the document, where
    /// an add-in keeps its data.
    /// </summary>
    public class Document
    {
        public Document(string fullName, IEnumerable<string> pictureFiles)
        {
            this.FullName = fullName;
            this.Pictures = new List<Picture>();
            this.Store = new Dictionary<string, byte[]>();
            this.Hyperlinks = new List<Hyperlink>();
            this.Paragraphs = new List<Paragraph>();
            foreach (string file in pictureFiles)
            {
                this.Pictures.Add(new Picture(Path.GetFileName(file), Image.FromFile(file)));
            }
        }

        public event EventHandler SelectionChanged;

        public event EventHandler BeforeClose;

        /// <summary>
        /// Raised when a link, a paragraph or a picture was inserted.
        /// </summary>
        public event EventHandler ContentChanged;

        public string FullName { get; private set; }

        public List<Picture> Pictures { get; private set; }

        public Picture SelectedPicture { get; private set; }

        public bool Protected { get; set; }

        public Dictionary<string, byte[]> Store { get; private set; }

        public List<Hyperlink> Hyperlinks { get; private set; }

        public List<Paragraph> Paragraphs { get; private set; }

        /// <summary>
        /// Gets the place of the selection: after the selected picture, or at the end of the
        /// document when none is selected.
        /// </summary>
        public Range SelectionRange
        {
            get { return new Range(this.SelectedPicture == null ? this.Pictures.Count : this.Pictures.IndexOf(this.SelectedPicture) + 1); }
        }

        /// <summary>
        /// Inserts a link showing this text at the range.
        /// </summary>
        public Hyperlink AddHyperlink(Range range, string address, string textToDisplay)
        {
            Hyperlink hyperlink = new Hyperlink(range, address, textToDisplay);
            this.Hyperlinks.Add(hyperlink);
            this.OnContentChanged();
            return hyperlink;
        }

        /// <summary>
        /// Adds a paragraph of text at the end of the document.
        /// </summary>
        public Paragraph AddParagraph(string text)
        {
            return this.Add(new Paragraph(new Range(this.Pictures.Count), text, null));
        }

        /// <summary>
        /// Embeds the file at the end of the document, in a paragraph of its own.
        /// </summary>
        public Paragraph AddEmbeddedFile(string fileName)
        {
            return this.Add(new Paragraph(new Range(this.Pictures.Count), Path.GetFileName(fileName), File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Adds the picture file at the end of the document.
        /// </summary>
        public Picture AddPicture(string fileName)
        {
            Picture picture = new Picture(Path.GetFileName(fileName), Image.FromFile(fileName));
            this.Pictures.Add(picture);
            this.OnContentChanged();
            return picture;
        }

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

        private Paragraph Add(Paragraph paragraph)
        {
            this.Paragraphs.Add(paragraph);
            this.OnContentChanged();
            return paragraph;
        }

        private void OnContentChanged()
        {
            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, EventArgs.Empty);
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

        /// <summary>
        /// Gets or sets whether the picture stands in the document's appendix, where an add-in
        /// inserts results.
        /// </summary>
        public bool Appendix { get; set; }
    }

    /// <summary>
    /// A place in a document: Start counts the pictures before it.
    /// </summary>
    public class Range
    {
        public Range(int start)
        {
            this.Start = start;
        }

        public int Start { get; private set; }
    }

    /// <summary>
    /// A link of the document: its text, the address it leads to and its place.
    /// </summary>
    public class Hyperlink
    {
        public Hyperlink(Range range, string address, string textToDisplay)
        {
            this.Range = range;
            this.Address = address;
            this.TextToDisplay = textToDisplay;
        }

        public Range Range { get; private set; }

        public string Address { get; private set; }

        public string TextToDisplay { get; private set; }
    }

    /// <summary>
    /// A paragraph of the document: its text, or the name of the file embedded in it with the
    /// file's contents; and its place.
    /// </summary>
    public class Paragraph
    {
        public Paragraph(Range range, string text, byte[] embeddedFile)
        {
            this.Range = range;
            this.Text = text;
            this.EmbeddedFile = embeddedFile;
        }

        public Range Range { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Gets the contents of the embedded file; null for a paragraph of text.
        /// </summary>
        public byte[] EmbeddedFile { get; private set; }
    }
}
