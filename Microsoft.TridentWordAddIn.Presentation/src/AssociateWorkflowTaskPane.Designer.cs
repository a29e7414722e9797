namespace Microsoft.TridentWordAddIn.Presentation
{
    partial class AssociateWorkflowTaskPane
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private CustomTabControl tabctrWorkflowAndParamaters;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.SplitContainer splitContainerComplete;
        private System.Windows.Forms.SplitContainer splitContainerBottom;
        private SelectWorkflowUserControl ctrSelectWorkflow;
        private AnnotationUserControl ctrAnnotation;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel pnlStoreWorkflow;
        private System.Windows.Forms.RadioButton rbnStoreInDocument;
        private System.Windows.Forms.RadioButton rbnReferToServer;
        private System.Windows.Forms.ImageList imageList1;
        private WorkflowActivitiesUserControl ctrWorkflowActivities;
        private CustomTabControl customTabControl1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Timer timerProgress;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStriplblStatus;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssociateWorkflowTaskPane));
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainerComplete = new System.Windows.Forms.SplitContainer();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabctrWorkflowAndParamaters = new CustomTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ctrSelectWorkflow = new SelectWorkflowUserControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ctrWorkflowActivities = new WorkflowActivitiesUserControl();
            this.customTabControl1 = new CustomTabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ctrAnnotation = new AnnotationUserControl();
            this.splitContainerBottom = new System.Windows.Forms.SplitContainer();
            this.pnlStoreWorkflow = new System.Windows.Forms.Panel();
            this.rbnReferToServer = new System.Windows.Forms.RadioButton();
            this.rbnStoreInDocument = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStriplblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.splitContainerComplete.Panel1.SuspendLayout();
            this.splitContainerComplete.Panel2.SuspendLayout();
            this.splitContainerComplete.SuspendLayout();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabctrWorkflowAndParamaters.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.customTabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.splitContainerBottom.Panel1.SuspendLayout();
            this.splitContainerBottom.Panel2.SuspendLayout();
            this.splitContainerBottom.SuspendLayout();
            this.pnlStoreWorkflow.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.splitContainerComplete);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 10);
            this.panel1.Size = new System.Drawing.Size(291, 677);
            this.panel1.TabIndex = 0;
            // 
            // splitContainerComplete
            // 
            this.splitContainerComplete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerComplete.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerComplete.IsSplitterFixed = true;
            this.splitContainerComplete.Location = new System.Drawing.Point(5, 0);
            this.splitContainerComplete.Name = "splitContainerComplete";
            this.splitContainerComplete.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerComplete.Panel1.Controls.Add(this.splitContainerTop);
            this.splitContainerComplete.Panel1MinSize = 0;
            this.splitContainerComplete.Panel2.Controls.Add(this.splitContainerBottom);
            this.splitContainerComplete.Panel2MinSize = 0;
            this.splitContainerComplete.Size = new System.Drawing.Size(281, 667);
            this.splitContainerComplete.SplitterDistance = 568;
            this.splitContainerComplete.TabIndex = 4;
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.IsSplitterFixed = true;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTop.Name = "splitContainerTop";
            this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerTop.Panel1.Controls.Add(this.panel3);
            this.splitContainerTop.Panel1MinSize = 0;
            this.splitContainerTop.Panel2.Controls.Add(this.customTabControl1);
            this.splitContainerTop.Panel2MinSize = 0;
            this.splitContainerTop.Size = new System.Drawing.Size(281, 568);
            this.splitContainerTop.SplitterDistance = 331;
            this.splitContainerTop.TabIndex = 0;
            this.splitContainerTop.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tabctrWorkflowAndParamaters);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(281, 331);
            this.panel3.TabIndex = 2;
            // 
            // tabctrWorkflowAndParamaters
            // 
            this.tabctrWorkflowAndParamaters.Controls.Add(this.tabPage1);
            this.tabctrWorkflowAndParamaters.Controls.Add(this.tabPage2);
            this.tabctrWorkflowAndParamaters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabctrWorkflowAndParamaters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabctrWorkflowAndParamaters.ItemSize = new System.Drawing.Size(134, 25);
            this.tabctrWorkflowAndParamaters.Location = new System.Drawing.Point(0, 0);
            this.tabctrWorkflowAndParamaters.Name = "tabctrWorkflowAndParamaters";
            this.tabctrWorkflowAndParamaters.SelectedIndex = 0;
            this.tabctrWorkflowAndParamaters.Size = new System.Drawing.Size(281, 331);
            this.tabctrWorkflowAndParamaters.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabctrWorkflowAndParamaters.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.ctrSelectWorkflow);
            this.tabPage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPage1.Location = new System.Drawing.Point(4, 29);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(273, 298);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Workflow Jobs";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ctrSelectWorkflow
            // 
            this.ctrSelectWorkflow.BackColor = System.Drawing.Color.Transparent;
            this.ctrSelectWorkflow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrSelectWorkflow.Location = new System.Drawing.Point(3, 3);
            this.ctrSelectWorkflow.Name = "ctrSelectWorkflow";
            this.ctrSelectWorkflow.Padding = new System.Windows.Forms.Padding(3);
            this.ctrSelectWorkflow.Size = new System.Drawing.Size(267, 292);
            this.ctrSelectWorkflow.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.ctrWorkflowActivities);
            this.tabPage2.Location = new System.Drawing.Point(4, 29);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(273, 298);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Workflow Activities";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ctrWorkflowActivities
            // 
            this.ctrWorkflowActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrWorkflowActivities.Location = new System.Drawing.Point(0, 0);
            this.ctrWorkflowActivities.Name = "ctrWorkflowActivities";
            this.ctrWorkflowActivities.Padding = new System.Windows.Forms.Padding(3);
            this.ctrWorkflowActivities.Size = new System.Drawing.Size(273, 298);
            this.ctrWorkflowActivities.TabIndex = 0;
            // 
            // customTabControl1
            // 
            this.customTabControl1.Controls.Add(this.tabPage3);
            this.customTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customTabControl1.ItemSize = new System.Drawing.Size(134, 25);
            this.customTabControl1.Location = new System.Drawing.Point(0, 0);
            this.customTabControl1.Name = "customTabControl1";
            this.customTabControl1.SelectedIndex = 0;
            this.customTabControl1.Size = new System.Drawing.Size(281, 233);
            this.customTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.customTabControl1.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ctrAnnotation);
            this.tabPage3.Location = new System.Drawing.Point(4, 29);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(273, 200);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Annotation";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // ctrAnnotation
            // 
            this.ctrAnnotation.Annotation = "";
            this.ctrAnnotation.AssociationName = "";
            this.ctrAnnotation.BackColor = System.Drawing.Color.Transparent;
            this.ctrAnnotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrAnnotation.Location = new System.Drawing.Point(3, 3);
            this.ctrAnnotation.Name = "ctrAnnotation";
            this.ctrAnnotation.Size = new System.Drawing.Size(267, 194);
            this.ctrAnnotation.TabIndex = 0;
            // 
            // splitContainerBottom
            // 
            this.splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBottom.IsSplitterFixed = true;
            this.splitContainerBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBottom.Name = "splitContainerBottom";
            this.splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerBottom.Panel1.Controls.Add(this.pnlStoreWorkflow);
            this.splitContainerBottom.Panel1.Controls.Add(this.btnCancel);
            this.splitContainerBottom.Panel1.Controls.Add(this.btnSave);
            this.splitContainerBottom.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Panel1MinSize = 0;
            this.splitContainerBottom.Panel2.Controls.Add(this.statusStrip);
            this.splitContainerBottom.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Panel2MinSize = 0;
            this.splitContainerBottom.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Size = new System.Drawing.Size(281, 95);
            this.splitContainerBottom.SplitterDistance = 70;
            this.splitContainerBottom.TabIndex = 0;
            this.splitContainerBottom.TabStop = false;
            // 
            // pnlStoreWorkflow
            // 
            this.pnlStoreWorkflow.Controls.Add(this.rbnReferToServer);
            this.pnlStoreWorkflow.Controls.Add(this.rbnStoreInDocument);
            this.pnlStoreWorkflow.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlStoreWorkflow.Location = new System.Drawing.Point(0, 0);
            this.pnlStoreWorkflow.Name = "pnlStoreWorkflow";
            this.pnlStoreWorkflow.Size = new System.Drawing.Size(281, 43);
            this.pnlStoreWorkflow.TabIndex = 2;
            // 
            // rbnReferToServer
            // 
            this.rbnReferToServer.AutoSize = true;
            this.rbnReferToServer.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbnReferToServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbnReferToServer.Location = new System.Drawing.Point(4, 20);
            this.rbnReferToServer.Name = "rbnReferToServer";
            this.rbnReferToServer.Size = new System.Drawing.Size(196, 17);
            this.rbnReferToServer.TabIndex = 9;
            this.rbnReferToServer.Text = "Refer to Workflow on Trident Server";
            this.toolTip.SetToolTip(this.rbnReferToServer, "Only store the location of this workflow and download its components later, when needed (smaller document)");
            this.rbnReferToServer.UseVisualStyleBackColor = true;
            // 
            // rbnStoreInDocument
            // 
            this.rbnStoreInDocument.AutoSize = true;
            this.rbnStoreInDocument.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbnStoreInDocument.Checked = true;
            this.rbnStoreInDocument.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbnStoreInDocument.Location = new System.Drawing.Point(4, 0);
            this.rbnStoreInDocument.Name = "rbnStoreInDocument";
            this.rbnStoreInDocument.Size = new System.Drawing.Size(161, 17);
            this.rbnStoreInDocument.TabIndex = 8;
            this.rbnStoreInDocument.TabStop = true;
            this.rbnStoreInDocument.Text = "Store Workflow in Document";
            this.toolTip.SetToolTip(this.rbnStoreInDocument, "Download all required components for this workfow from the server and store them in the document (larger document size)");
            this.rbnStoreInDocument.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Enabled = false;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.ImageKey = "cancel";
            this.btnCancel.ImageList = this.imageList1;
            this.btnCancel.Location = new System.Drawing.Point(90, 43);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.toolTip.SetToolTip(this.btnCancel, "Cancel the currently running workflow association");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ActivitesIcon.png");
            this.imageList1.Images.SetKeyName(1, "workflowIcon.png");
            this.imageList1.Images.SetKeyName(2, "cancel");
            this.imageList1.Images.SetKeyName(3, "save");
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.ImageKey = "save";
            this.btnSave.ImageList = this.imageList1;
            this.btnSave.Location = new System.Drawing.Point(8, 43);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(72, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.toolTip.SetToolTip(this.btnSave, "Save currently selected workflow");
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStriplblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, -1);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.Size = new System.Drawing.Size(281, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStriplblStatus
            // 
            this.toolStriplblStatus.Name = "toolStriplblStatus";
            this.toolStriplblStatus.Size = new System.Drawing.Size(38, 17);
            this.toolStriplblStatus.Text = "Ready";
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 1000;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // AssociateWorkflowTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "AssociateWorkflowTaskPane";
            this.Size = new System.Drawing.Size(291, 677);
            this.panel1.ResumeLayout(false);
            this.splitContainerComplete.Panel1.ResumeLayout(false);
            this.splitContainerComplete.Panel2.ResumeLayout(false);
            this.splitContainerComplete.ResumeLayout(false);
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            this.splitContainerTop.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabctrWorkflowAndParamaters.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.customTabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.splitContainerBottom.Panel1.ResumeLayout(false);
            this.splitContainerBottom.Panel2.ResumeLayout(false);
            this.splitContainerBottom.Panel2.PerformLayout();
            this.splitContainerBottom.ResumeLayout(false);
            this.pnlStoreWorkflow.ResumeLayout(false);
            this.pnlStoreWorkflow.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
