/*
 * Shows what the document stores as rows of a details list view, with four columns: name, type,
 * size and the associations each item belongs to. Setting ContentItems rebuilds every row from the
 * array, and the getter returns the array last set.
 */
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Lists what the document stores: workflows and outputs, with their size and the
    /// associations they belong to.
    /// </summary>
    public class DocumentContentsUserControl : UserControl
    {
        /// <summary>
        /// Starts empty, so the getter gives an empty array, not null, before any set.
        /// </summary>
        private ContentItem[] contentItems = new ContentItem[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentContentsUserControl"/> class
        /// </summary>
        public DocumentContentsUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the items listed.
        /// </summary>
        public ContentItem[] ContentItems
        {
            get
            {
                return this.contentItems;
            }

            set
            {
                this.contentItems = value;
                // Clearing first makes a set replace the rows, not add to them.
                this.lvContents.Items.Clear();
                foreach (ContentItem contentItem in value)
                {
                    // The sub-items are added in the order of the columns made in
                    // InitializeComponent.
                    ListViewItem item = this.lvContents.Items.Add(contentItem.Name);
                    item.SubItems.Add(contentItem.Type.ToString());
                    // Bytes over 1024.0 with one decimal: 1536 bytes shows 1.5 KB.
                    item.SubItems.Add(string.Format("{0:0.0} KB", contentItem.Size / 1024.0));
                    // Names joined by commas, so A and B give "A, B"; no names leave the cell
                    // empty.
                    item.SubItems.Add(string.Join(", ", contentItem.BelongsTo.ToArray()));
                }
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblContents = new System.Windows.Forms.Label();
            this.lvContents = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lblContents
            // 
            this.lblContents.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblContents.Name = "lblContents";
            this.lblContents.Size = new System.Drawing.Size(246, 20);
            this.lblContents.Text = "Document contents";
            // 
            // lvContents
            // 
            this.lvContents.Columns.Add("Name", 75);
            this.lvContents.Columns.Add("Type", 65);
            this.lvContents.Columns.Add("Size", 55);
            this.lvContents.Columns.Add("Belongs to", 80);
            this.lvContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvContents.FullRowSelect = true;
            this.lvContents.Name = "lvContents";
            this.lvContents.TabIndex = 0;
            this.lvContents.View = System.Windows.Forms.View.Details;
            // 
            // DocumentContentsUserControl
            // 
            this.Controls.Add(this.lvContents);
            this.Controls.Add(this.lblContents);
            this.Name = "DocumentContentsUserControl";
            this.Size = new System.Drawing.Size(246, 271);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblContents;
        private System.Windows.Forms.ListView lvContents;

        #endregion
    }
}
