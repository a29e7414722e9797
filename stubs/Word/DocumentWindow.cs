// Stand-in for the word processor's window: the document's pictures, links and paragraphs one
// below the other, a menu, and the task panes docked around them. Not the real program.
using System.Drawing;
using System.Windows.Forms;

namespace Word
{
    /// <summary>
    /// The window of a document.
    /// </summary>
    public class DocumentWindow : Form
    {
        private readonly Document document;
        private readonly Panel paneArea = new Panel();
        private readonly FlowLayoutPanel documentView = new FlowLayoutPanel();

        public DocumentWindow(Document document)
        {
            this.document = document;
            this.Text = document.FullName + " - Word (stand-in)";
            this.Size = new Size(1100, 760);
            this.documentView.Dock = DockStyle.Fill;
            this.documentView.AutoScroll = true;
            this.documentView.FlowDirection = FlowDirection.TopDown;
            this.documentView.WrapContents = false;
            this.documentView.BackColor = Color.White;
            this.paneArea.Dock = DockStyle.Fill;
            this.paneArea.Controls.Add(this.documentView);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            ToolStripMenuItem protect = new ToolStripMenuItem("Protect Document");
            protect.CheckOnClick = true;
            protect.CheckedChanged += delegate { document.Protected = protect.Checked; };
            file.DropDownItems.Add(protect);
            file.DropDownItems.Add("Close", null, delegate { this.Close(); });
            menu.Items.Add(file);
            this.Controls.Add(this.paneArea);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;

            document.SelectionChanged += delegate { this.ShowSelection(); };
            document.ContentChanged += delegate
            {
                this.ShowDocument();
                this.ShowSelection();
            };
            // Closing the window cannot be cancelled here. Word's DocumentBeforeClose passes a
            // Cancel flag that a handler can set to keep the document open.
            this.FormClosing += delegate { document.Close(); };
            this.ShowDocument();
        }

        internal TaskPane AddTaskPane(Control control, string title)
        {
            TaskPane taskPane = new TaskPane(control, title);
            this.paneArea.Controls.Add(taskPane.Frame);
            // The document takes what the docked panes leave.
            this.documentView.BringToFront();
            taskPane.DockPosition = DockPosition.Right;
            return taskPane;
        }

        /// <summary>
        /// Lays out the document's items in their order: each picture is shown at most 480 wide
        /// and selected by a click; each link, then each paragraph (an embedded file as its name
        /// in a frame), after the pictures before its range.
        /// </summary>
        private void ShowDocument()
        {
            this.documentView.Controls.Clear();
            // Links and paragraphs can only sit between pictures, at a picture index. In Word they
            // can stand anywhere in the text.
            for (int position = 0; position <= this.document.Pictures.Count; position++)
            {
                foreach (Hyperlink hyperlink in this.document.Hyperlinks.FindAll(link => link.Range.Start == position))
                {
                    LinkLabel link = new LinkLabel();
                    link.Text = hyperlink.TextToDisplay;
                    link.AutoSize = true;
                    link.Margin = new Padding(20, 4, 20, 4);
                    link.Tag = hyperlink;
                    new ToolTip().SetToolTip(link, hyperlink.Address);
                    this.documentView.Controls.Add(link);
                }

                foreach (Paragraph paragraph in this.document.Paragraphs.FindAll(text => text.Range.Start == position))
                {
                    Label label = new Label();
                    label.Text = paragraph.Text;
                    label.AutoSize = true;
                    label.MaximumSize = new Size(480, 0);
                    label.Margin = new Padding(20, 4, 20, 4);
                    label.BorderStyle = paragraph.EmbeddedFile == null ? BorderStyle.None : BorderStyle.FixedSingle;
                    label.Tag = paragraph;
                    this.documentView.Controls.Add(label);
                }

                if (position == this.document.Pictures.Count)
                {
                    break;
                }

                Picture picture = this.document.Pictures[position];
                PictureBox item = new PictureBox();
                item.Image = picture.Image;
                item.SizeMode = PictureBoxSizeMode.Zoom;
                int width = System.Math.Min(480, picture.Image.Width);
                item.Size = new Size(width + 12, (picture.Image.Height * width / picture.Image.Width) + 12);
                item.Padding = new Padding(6);
                item.Margin = new Padding(20, 10, 20, 10);
                item.Tag = picture;
                item.Click += delegate { this.document.Select(picture); };
                this.documentView.Controls.Add(item);
            }
        }

        /// <summary>
        /// Marks the selected picture and scrolls it into view.
        /// </summary>
        private void ShowSelection()
        {
            foreach (Control item in this.documentView.Controls)
            {
                bool selected = item.Tag == this.document.SelectedPicture;
                item.BackColor = selected ? SystemColors.Highlight : this.documentView.BackColor;
                if (selected)
                {
                    this.documentView.ScrollControlIntoView(item);
                }
            }
        }
    }
}
