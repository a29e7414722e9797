/*
 * Shows, for the pane's document key, a list of workflow associations with thumbnails above a list
 * of the contents embedded for them. The constructor loads the associations from the controller
 * and subscribes to its association-changed event. Each change for the same document is marshalled
 * to the UI thread and rebuilds both lists through RefreshAssociationsList. That method fills the
 * list view through AddAssociation and the contents through GetContentItem, which merges items by
 * id in idToContentItem. Selecting a row enables the scroll button, and the button or a
 * double-click asks the controller to select that association's picture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Task pane listing the workflow associations and the contents embedded in the document
    /// </summary>
    public class DashboardTaskPane : BaseUserControl, ITaskPaneControl, IDisposable
    {
        /// <summary>
        /// Maps a workflow or output id to its single content item. It is rebuilt on every
        /// GetContentItem call, so an id reached through several associations gives one item whose
        /// BelongsTo collects every association name. Workflow and output ids share this one
        /// dictionary.
        /// </summary>
        private Dictionary<Guid, ContentItem> idToContentItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardTaskPane"/> class
        /// </summary>
        public DashboardTaskPane()
            :base()
        {
            Initialize(false);
            
            //Initialize
            this.InitializeComponent();
            // Subscribed only after InitializeComponent, because the handler rebuilds controls
            // that must already exist.
            this.ControllerInstance.OnAssociationChanged += new EventHandler<AssociationChangedEventArgs>(Controller_OnAssociationChanged);

            ///load theList
            this.RefreshAssociationsList(this.ControllerInstance.GetAllWorkflowAssociations(this.DocumentKey));
        }

        private void Controller_OnAssociationChanged(object sender, AssociationChangedEventArgs e)
        {
            // Events for other documents are ignored.
            if (e.DocumentKey == this.DocumentKey)
            {
                // Controls may only be touched from their creating thread, so an event raised
                // elsewhere queues the refresh asynchronously with BeginInvoke.
                if (this.InvokeRequired == true)
                {
                    this.BeginInvoke(new UIControllerDelegate(RefreshAssociationsList), new object[] { e.Associations });
                }
                else
                {
                    this.RefreshAssociationsList(e.Associations);
                }
            }
        }

        /// <summary>
        /// Matches RefreshAssociationsList so it can be passed to BeginInvoke.
        /// </summary>
        private delegate void UIControllerDelegate(ICollection<WorkflowAssociation> workflowAssociations);

        private void RefreshAssociationsList(ICollection<WorkflowAssociation> associationList)
        {
            System.Diagnostics.Trace.WriteLine("Dashboard - Updating Workflow Associations List");
            // Rows and thumbnails are cleared together because each row's ImageKey is an index
            // string into imlThumbNail. Restarting both keeps the keys aligned from "0".
            this.lvWorkflowAssociations.Items.Clear();
            this.imlThumbNail.Images.Clear();
            // Clearing the rows drops any selection, so the button is disabled until a row is
            // selected again.
            this.btnScrollToImage.Enabled = false;
            foreach (WorkflowAssociation associationItem in associationList)
            {
                this.AddAssociation(associationItem);
            }
            // Built from the full list, including associations that AddAssociation leaves out for
            // lack of a thumbnail.
            ctrDocumentContents.ContentItems = this.GetContentItem(associationList);
            System.Diagnostics.Trace.WriteLine("Dashboard - Workflow Associations List Updated Successfully");
        }

        /// <summary>
        /// Returns each distinct content item once, in first-seen order. For example, associations
        /// A (workflow W, output O1) and B (workflow W, output O2) give [W, O1, O2], with
        /// W.BelongsTo = [A, B]. Sizes come from the length of each module's file in the document
        /// model.
        /// </summary>
        private ContentItem[] GetContentItem(ICollection<WorkflowAssociation> associationList)
        {
            Model docInvenModel = this.ControllerInstance.GetModelByDocumentKey(this.DocumentKey);
            List<ContentItem> retVal = new List<ContentItem>();
            
            //create root nodes
            idToContentItem = new Dictionary<Guid, ContentItem>();

            //iterate thru all of the workflow associations
            foreach (WorkflowAssociation association in associationList)
            {
                //find the related document
                Microsoft.TridentWordAddIn.Common.Workflow workflow = docInvenModel.Workflows[association.WorkflowId];
                bool created;
                // Linked workflows get no item, but their job outputs are still listed.
                if (workflow != null && workflow.Linked == false)
                {
                    // Reset before each call, because the helpers only ever set it to true.
                    created = false;
                    ContentItem nodeItem = this.GetWorkflowContentItem(association.Name, workflow, ref created);
                    // The size is assigned on every visit, including when the item already
                    // existed.
                    nodeItem.Size = docInvenModel.Modules[workflow.Id].File.Length;
                    if (created)
                    {
                        retVal.Add(nodeItem);
                    }
                }
                foreach (ShallowJobOutput output in association.Job.Outputs)
                {
                    created = false;
                    ContentItem outputNodeItem = this.GetOuputContentItem(association.Name, output, ref created);
                    outputNodeItem.Size = docInvenModel.Modules[output.Id].File.Length;
                    if (created)
                    {
                        retVal.Add(outputNodeItem);
                    }
                }
            }
            return retVal.ToArray();
        }

        /// <summary>
        /// Looks up the item by workflow id or creates it with size 0. It sets created only when it
        /// creates one, so the caller adds each item to its result once. The association name is
        /// recorded at most once per item.
        /// </summary>
        private ContentItem GetWorkflowContentItem(string associationName, Workflow workflow, ref bool created)
        {
            ContentItem retVal = null;
            this.idToContentItem.TryGetValue(workflow.Id, out retVal);
            if (retVal == null)
            {
                retVal = new ContentItem(workflow.Name, 0, ContentItemType.Workflow);
                this.idToContentItem.Add(workflow.Id, retVal);
                created = true;
            }
            if (retVal.BelongsTo.Contains(associationName) == false)
            {
                retVal.BelongsTo.Add(associationName);
            }
            
            return retVal;
        }

        /// <summary>
        /// Works like GetWorkflowContentItem, keyed by output id and typed Intermediate.
        /// </summary>
        private ContentItem GetOuputContentItem(string associationName, ShallowJobOutput output, ref bool created)
        {
            ContentItem retVal = null;
            this.idToContentItem.TryGetValue(output.Id, out retVal);
            if (retVal == null)
            {
                created = true;
                retVal = new ContentItem(output.Name, 0, ContentItemType.Intermediate);
                this.idToContentItem.Add(output.Id, retVal);
            }
            if (retVal.BelongsTo.Contains(associationName) == false)
            {
                retVal.BelongsTo.Add(associationName);
            }
            
            return retVal;
        }

        /// <summary>
        /// Adds the workflow association.
        /// </summary>
        private void AddAssociation(WorkflowAssociation association)
        {
            System.Diagnostics.Trace.WriteLine("Dashboard - Adding Association");

           // An association whose Picture equals that of an existing row is folded into that row.
           // For example, "A" becomes "A, B", and no new row or thumbnail is added.
           foreach (ListViewItem itm in this.lvWorkflowAssociations.Items)
           {
                WorkflowAssociation referenceAssociation = itm.Tag as WorkflowAssociation;
                if (referenceAssociation.Picture.Equals(association.Picture) == true)
                {
                    itm.Text += ", " + association.Name;
                    itm.ToolTipText = itm.Text;
                    return;
                }
            }
            
            // If the image is null then no picture was found to link back, hence no link can be found
            if (association.ThumbnailImage == null)
            {
                return;
            }
            else
            {
                // The image is keyed by the count before adding it, so the first thumbnail is "0".
                // The row's key Count - 1 therefore names the same image.
                this.imlThumbNail.Images.Add(this.imlThumbNail.Images.Count.ToString(), association.ThumbnailImage);

                ListViewItem item = this.lvWorkflowAssociations.Items.Add(association.Name);
                item.ImageKey = (this.imlThumbNail.Images.Count - 1).ToString();
                item.Tag = association;
                item.ToolTipText = item.Text;
            }
        }

        /// <summary>
        /// Scrolls to picture.
        /// </summary>
        private void ScrollToPicture()
        {
            // Only the first selected row is used.
            if (this.lvWorkflowAssociations.SelectedItems.Count > 0)
            {
                WorkflowAssociation association = this.lvWorkflowAssociations.SelectedItems[0].Tag as WorkflowAssociation;
                if ((association != null) && (association.Picture != null))
                {
                    // The controller is given the picture's key to bring that picture into view.
                    ControllerInstance.SelectPictureByDocument(DocumentKey, association.Picture.Key);
                }
            }
        }

        /// <summary>
        /// Handles SelectedIndexChanged event of the lvWorkflowAssociations control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lvWorkflowAssociations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button is usable only while a row is selected.
            this.btnScrollToImage.Enabled = this.lvWorkflowAssociations.SelectedItems.Count != 0;
        }

        /// <summary>
        /// Handles Click event of the btnScrollToImage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnScrollToImage_Click(object sender, EventArgs e)
        {
            this.ScrollToPicture();
        }

        /// <summary>
        /// Handles DoubleClick event of the lvWorkflowAssociations control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lvWorkflowAssociations_DoubleClick(object sender, EventArgs e)
        {
            this.ScrollToPicture();
        }

        /// <summary>
        /// Adapts the layout to the dock position of the task pane.
        /// </summary>
        /// <param name="dockPosition">The dock position of the task pane.</param>
        public void SetDockPosition(TaskPaneDockPositions dockPosition)
        {
            // For vertical dock positions
            if (((dockPosition & TaskPaneDockPositions.Left) == TaskPaneDockPositions.Left) ||
                ((dockPosition & TaskPaneDockPositions.Right) == TaskPaneDockPositions.Right))
            {
                SetVertical(true);
            }
            // For horizontal dock positions
            else
            {
                SetVertical(false);
            }
        }

        /// <summary>
        /// A vertical pane stacks the two panels with the splitter at half the height, for example
        /// 310 for a height of 621. A horizontal pane places them side by side at half the width.
        /// Layout is suspended so both changes apply in one pass.
        /// </summary>
        private void SetVertical(bool controlIsVertical)
        {
            // The displacement to appear in the middle.
            this.SuspendLayout();
            int splitterDistance;
            if (controlIsVertical)
            {
                splitterDistance = this.Height / 2;
            }
            else
            {
                splitterDistance = this.Width / 2;
            }

            // Set the layout and distance for SplitContainer.
            splitContainer1.Orientation = controlIsVertical ? Orientation.Horizontal : Orientation.Vertical;
            splitContainer1.SplitterDistance = splitterDistance;
            this.ResumeLayout();
        }

        #region IDisposable Members

        /// <summary>
        /// Explicit IDisposable path. It shares the once-only Disposing guard with the designer
        /// override.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Disposing(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches from the controller so it no longer calls into a disposed pane, and calls the
        /// base cleanup only once. The disposed flag is set even when disposing is false, so a
        /// later call does nothing.
        /// </summary>
        private void Disposing(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Removal succeeds with a new delegate because delegates compare by target and
                    // method.
                    this.ControllerInstance.OnAssociationChanged -= new EventHandler<AssociationChangedEventArgs>(Controller_OnAssociationChanged);
                    base.Disposing();
                }
            }
            this.disposed = true;
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the image lists and tooltip, then runs the
            // once-only cleanup, then the base dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            this.Disposing(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DashboardTaskPane));
            this.lvWorkflowAssociations = new System.Windows.Forms.ListView();
            this.imlThumbNail = new System.Windows.Forms.ImageList(this.components);
            this.btnScrollToImage = new System.Windows.Forms.Button();
            this.imlButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlScrollButton = new System.Windows.Forms.Panel();
            this.ctrDocumentContents = new Microsoft.TridentWordAddIn.Presentation.DocumentContentsUserControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlScrollButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvWorkflowAssociations
            // 
            this.lvWorkflowAssociations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvWorkflowAssociations.FullRowSelect = true;
            this.lvWorkflowAssociations.HideSelection = false;
            this.lvWorkflowAssociations.Location = new System.Drawing.Point(10, 10);
            this.lvWorkflowAssociations.Name = "lvWorkflowAssociations";
            this.lvWorkflowAssociations.ShowItemToolTips = true;
            this.lvWorkflowAssociations.Size = new System.Drawing.Size(246, 301);
            this.lvWorkflowAssociations.SmallImageList = this.imlThumbNail;
            this.lvWorkflowAssociations.TabIndex = 0;
            this.toolTip.SetToolTip(this.lvWorkflowAssociations, "workflow associations embedded in the current document");
            this.lvWorkflowAssociations.UseCompatibleStateImageBehavior = false;
            this.lvWorkflowAssociations.View = System.Windows.Forms.View.List;
            this.lvWorkflowAssociations.SelectedIndexChanged += new System.EventHandler(this.lvWorkflowAssociations_SelectedIndexChanged);
            this.lvWorkflowAssociations.DoubleClick += new System.EventHandler(this.lvWorkflowAssociations_DoubleClick);
            // 
            // imlThumbNail
            // 
            this.imlThumbNail.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imlThumbNail.ImageSize = new System.Drawing.Size(64, 64);
            this.imlThumbNail.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnScrollToImage
            // 
            this.btnScrollToImage.Enabled = false;
            this.btnScrollToImage.ImageKey = "icon16_ScrollintoView.png";
            this.btnScrollToImage.ImageList = this.imlButtonImages;
            this.btnScrollToImage.Location = new System.Drawing.Point(3, 3);
            this.btnScrollToImage.Name = "btnScrollToImage";
            this.btnScrollToImage.Size = new System.Drawing.Size(114, 28);
            this.btnScrollToImage.TabIndex = 1;
            this.btnScrollToImage.Text = "Scroll to Picture";
            this.btnScrollToImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnScrollToImage, "Scroll the document until the image from the currently selected association is sho" +
        "wn");
            this.btnScrollToImage.UseVisualStyleBackColor = true;
            this.btnScrollToImage.Click += new System.EventHandler(this.btnScrollToImage_Click);
            // 
            // imlButtonImages
            // 
            this.imlButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButtonImages.ImageStream")));
            this.imlButtonImages.TransparentColor = System.Drawing.Color.Transparent;
            this.imlButtonImages.Images.SetKeyName(0, "icon16_ScrollintoView.png");
            this.imlButtonImages.Images.SetKeyName(1, "icon16_Delete.png");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvWorkflowAssociations);
            this.splitContainer1.Panel1.Controls.Add(this.pnlScrollButton);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.splitContainer1.Panel2.Controls.Add(this.ctrDocumentContents);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.splitContainer1.Size = new System.Drawing.Size(266, 621);
            this.splitContainer1.SplitterDistance = 346;
            this.splitContainer1.TabIndex = 2;
            // 
            // pnlScrollButton
            // 
            this.pnlScrollButton.Controls.Add(this.btnScrollToImage);
            this.pnlScrollButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlScrollButton.Location = new System.Drawing.Point(10, 311);
            this.pnlScrollButton.Name = "pnlScrollButton";
            this.pnlScrollButton.Size = new System.Drawing.Size(246, 35);
            this.pnlScrollButton.TabIndex = 0;
            // 
            // ctrDocumentContents
            // 
            this.ctrDocumentContents.ContentItems = new ContentItem[0];
            this.ctrDocumentContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrDocumentContents.Location = new System.Drawing.Point(10, 0);
            this.ctrDocumentContents.Name = "ctrDocumentContents";
            this.ctrDocumentContents.Size = new System.Drawing.Size(246, 271);
            this.ctrDocumentContents.TabIndex = 0;
            // 
            // DashboardTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DashboardTaskPane";
            this.Size = new System.Drawing.Size(266, 621);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.pnlScrollButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Owns the two image lists and the tooltip, so they are disposed along with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lvWorkflowAssociations;
        private System.Windows.Forms.Button btnScrollToImage;
        private System.Windows.Forms.ImageList imlButtonImages;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlScrollButton;
        private DocumentContentsUserControl ctrDocumentContents;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Holds the 64x64 association thumbnails, keyed by their index as a string.
        /// </summary>
        private System.Windows.Forms.ImageList imlThumbNail;

        #endregion
    }
}
