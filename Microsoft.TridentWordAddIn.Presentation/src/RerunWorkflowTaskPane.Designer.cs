namespace Microsoft.TridentWordAddIn.Presentation
{
    partial class RerunWorkflowTaskPane
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            Disposing(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RerunWorkflowTaskPane));
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainerComplete = new System.Windows.Forms.SplitContainer();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.ctrSelectRerunWorkflow = new Microsoft.TridentWordAddIn.Presentation.SelectWorkflowToRerunUserControl();
            this.splitContainerMiddle = new System.Windows.Forms.SplitContainer();
            this.tabctrActivity = new Microsoft.TridentWordAddIn.Presentation.CustomTabControl();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.ctrEditParameters = new Microsoft.TridentWordAddIn.Presentation.EditParametersUserControl();
            this.tabPageActivities = new System.Windows.Forms.TabPage();
            this.ctrWorkflowActivities = new Microsoft.TridentWordAddIn.Presentation.WorkflowActivitiesUserControl();
            this.customTabControlServerSettings = new Microsoft.TridentWordAddIn.Presentation.CustomTabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.ctrServerSettings = new Microsoft.TridentWordAddIn.Presentation.ServeSettingUserControl();
            this.splitContainerBottom = new System.Windows.Forms.SplitContainer();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnRerun = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStriplblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.splitContainerComplete.Panel1.SuspendLayout();
            this.splitContainerComplete.Panel2.SuspendLayout();
            this.splitContainerComplete.SuspendLayout();
            this.panel3.SuspendLayout();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.splitContainerMiddle.Panel1.SuspendLayout();
            this.splitContainerMiddle.Panel2.SuspendLayout();
            this.splitContainerMiddle.SuspendLayout();
            this.tabctrActivity.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            this.tabPageActivities.SuspendLayout();
            this.customTabControlServerSettings.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.splitContainerBottom.Panel1.SuspendLayout();
            this.splitContainerBottom.Panel2.SuspendLayout();
            this.splitContainerBottom.SuspendLayout();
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
            this.panel1.Size = new System.Drawing.Size(304, 807);
            this.panel1.TabIndex = 1;
            // 
            // splitContainerComplete
            // 
            this.splitContainerComplete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerComplete.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerComplete.IsSplitterFixed = true;
            this.splitContainerComplete.Location = new System.Drawing.Point(5, 0);
            this.splitContainerComplete.Name = "splitContainerComplete";
            this.splitContainerComplete.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerComplete.Panel1
            // 
            this.splitContainerComplete.Panel1.Controls.Add(this.panel3);
            this.splitContainerComplete.Panel1MinSize = 0;
            // 
            // splitContainerComplete.Panel2
            // 
            this.splitContainerComplete.Panel2.AutoScroll = true;
            this.splitContainerComplete.Panel2.Controls.Add(this.splitContainerBottom);
            this.splitContainerComplete.Panel2MinSize = 0;
            this.splitContainerComplete.Size = new System.Drawing.Size(294, 797);
            this.splitContainerComplete.SplitterDistance = 735;
            this.splitContainerComplete.TabIndex = 4;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.splitContainerTop);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(294, 735);
            this.panel3.TabIndex = 2;
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.IsSplitterFixed = true;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTop.Name = "splitContainerTop";
            this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.ctrSelectRerunWorkflow);
            this.splitContainerTop.Panel1MinSize = 0;
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.splitContainerMiddle);
            this.splitContainerTop.Panel2MinSize = 0;
            this.splitContainerTop.Size = new System.Drawing.Size(294, 735);
            this.splitContainerTop.SplitterDistance = 187;
            this.splitContainerTop.TabIndex = 0;
            this.splitContainerTop.TabStop = false;
            // 
            // ctrSelectRerunWorkflow
            // 
            this.ctrSelectRerunWorkflow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrSelectRerunWorkflow.Location = new System.Drawing.Point(0, 0);
            this.ctrSelectRerunWorkflow.Name = "ctrSelectRerunWorkflow";
            this.ctrSelectRerunWorkflow.Padding = new System.Windows.Forms.Padding(3);
            this.ctrSelectRerunWorkflow.Size = new System.Drawing.Size(294, 187);
            this.ctrSelectRerunWorkflow.TabIndex = 1;
            // 
            // splitContainerMiddle
            // 
            this.splitContainerMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMiddle.IsSplitterFixed = true;
            this.splitContainerMiddle.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMiddle.Name = "splitContainerMiddle";
            this.splitContainerMiddle.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMiddle.Panel1
            // 
            this.splitContainerMiddle.Panel1.Controls.Add(this.tabctrActivity);
            this.splitContainerMiddle.Panel1MinSize = 0;
            // 
            // splitContainerMiddle.Panel2
            // 
            this.splitContainerMiddle.Panel2.Controls.Add(this.customTabControlServerSettings);
            this.splitContainerMiddle.Panel2MinSize = 0;
            this.splitContainerMiddle.Size = new System.Drawing.Size(294, 544);
            this.splitContainerMiddle.SplitterDistance = 393;
            this.splitContainerMiddle.TabIndex = 0;
            this.splitContainerMiddle.TabStop = false;
            // 
            // tabctrActivity
            // 
            this.tabctrActivity.Controls.Add(this.tabPageParameters);
            this.tabctrActivity.Controls.Add(this.tabPageActivities);
            this.tabctrActivity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabctrActivity.ItemSize = new System.Drawing.Size(134, 25);
            this.tabctrActivity.Location = new System.Drawing.Point(0, 0);
            this.tabctrActivity.Name = "tabctrActivity";
            this.tabctrActivity.SelectedIndex = 0;
            this.tabctrActivity.Size = new System.Drawing.Size(294, 393);
            this.tabctrActivity.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabctrActivity.TabIndex = 0;
            // 
            // tabPageParameters
            // 
            this.tabPageParameters.BackColor = System.Drawing.Color.Transparent;
            this.tabPageParameters.Controls.Add(this.ctrEditParameters);
            this.tabPageParameters.Location = new System.Drawing.Point(4, 29);
            this.tabPageParameters.Name = "tabPageParameters";
            this.tabPageParameters.Size = new System.Drawing.Size(286, 360);
            this.tabPageParameters.TabIndex = 0;
            this.tabPageParameters.Text = "Workflow Parameters";
            this.tabPageParameters.UseVisualStyleBackColor = true;
            // 
            // ctrEditParameters
            // 
            this.ctrEditParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrEditParameters.IsJobPresent = false;
            this.ctrEditParameters.Location = new System.Drawing.Point(0, 0);
            this.ctrEditParameters.Name = "ctrEditParameters";
            this.ctrEditParameters.Padding = new System.Windows.Forms.Padding(3);
            this.ctrEditParameters.Size = new System.Drawing.Size(286, 360);
            this.ctrEditParameters.TabIndex = 0;
            // 
            // tabPageActivities
            // 
            this.tabPageActivities.Controls.Add(this.ctrWorkflowActivities);
            this.tabPageActivities.Location = new System.Drawing.Point(4, 29);
            this.tabPageActivities.Name = "tabPageActivities";
            this.tabPageActivities.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageActivities.Size = new System.Drawing.Size(286, 360);
            this.tabPageActivities.TabIndex = 1;
            this.tabPageActivities.Text = "Activities";
            this.tabPageActivities.UseVisualStyleBackColor = true;
            // 
            // ctrWorkflowActivities
            // 
            this.ctrWorkflowActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrWorkflowActivities.Location = new System.Drawing.Point(3, 3);
            this.ctrWorkflowActivities.Name = "ctrWorkflowActivities";
            this.ctrWorkflowActivities.Size = new System.Drawing.Size(280, 354);
            this.ctrWorkflowActivities.TabIndex = 0;
            // 
            // customTabControlServerSettings
            // 
            this.customTabControlServerSettings.Controls.Add(this.tabPage5);
            this.customTabControlServerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customTabControlServerSettings.ItemSize = new System.Drawing.Size(134, 25);
            this.customTabControlServerSettings.Location = new System.Drawing.Point(0, 0);
            this.customTabControlServerSettings.Name = "customTabControlServerSettings";
            this.customTabControlServerSettings.SelectedIndex = 0;
            this.customTabControlServerSettings.Size = new System.Drawing.Size(294, 147);
            this.customTabControlServerSettings.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.customTabControlServerSettings.TabIndex = 1;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.Transparent;
            this.tabPage5.Controls.Add(this.ctrServerSettings);
            this.tabPage5.Location = new System.Drawing.Point(4, 29);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(286, 114);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "Job Configuration";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // ctrServerSettings
            // 
            this.ctrServerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrServerSettings.Location = new System.Drawing.Point(3, 3);
            this.ctrServerSettings.Name = "ctrServerSettings";
            this.ctrServerSettings.Padding = new System.Windows.Forms.Padding(3);
            this.ctrServerSettings.Size = new System.Drawing.Size(280, 108);
            this.ctrServerSettings.TabIndex = 0;
            // 
            // splitContainerBottom
            // 
            this.splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitContainerBottom.IsSplitterFixed = true;
            this.splitContainerBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBottom.Name = "splitContainerBottom";
            this.splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBottom.Panel1
            // 
            this.splitContainerBottom.Panel1.Controls.Add(this.btnCancel);
            this.splitContainerBottom.Panel1.Controls.Add(this.btnRerun);
            this.splitContainerBottom.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Panel1MinSize = 0;
            // 
            // splitContainerBottom.Panel2
            // 
            this.splitContainerBottom.Panel2.Controls.Add(this.statusStrip);
            this.splitContainerBottom.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Panel2MinSize = 0;
            this.splitContainerBottom.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainerBottom.Size = new System.Drawing.Size(294, 58);
            this.splitContainerBottom.SplitterDistance = 26;
            this.splitContainerBottom.TabIndex = 0;
            this.splitContainerBottom.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnCancel.Enabled = false;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.ImageKey = "cancel";
            this.btnCancel.ImageList = this.imageList1;
            this.btnCancel.Location = new System.Drawing.Point(82, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Terminate";
            this.toolTip1.SetToolTip(this.btnCancel, "Cancel the currently running workflow association");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ActivitesIcon.png");
            this.imageList1.Images.SetKeyName(1, "workflowIcon.png");
            this.imageList1.Images.SetKeyName(2, "rerun");
            this.imageList1.Images.SetKeyName(3, "cancel");
            // 
            // btnRerun
            // 
            this.btnRerun.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRerun.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRerun.ImageKey = "rerun";
            this.btnRerun.ImageList = this.imageList1;
            this.btnRerun.Location = new System.Drawing.Point(3, 3);
            this.btnRerun.Name = "btnRerun";
            this.btnRerun.Size = new System.Drawing.Size(72, 24);
            this.btnRerun.TabIndex = 3;
            this.btnRerun.Text = "&Rerun";
            this.toolTip1.SetToolTip(this.btnRerun, "Rerun selected workflow association");
            this.btnRerun.UseVisualStyleBackColor = true;
            this.btnRerun.Click += new System.EventHandler(this.btnRerun_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStriplblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 6);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(294, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStriplblStatus
            // 
            this.toolStriplblStatus.AutoToolTip = true;
            this.toolStriplblStatus.Name = "toolStriplblStatus";
            this.toolStriplblStatus.Size = new System.Drawing.Size(279, 17);
            this.toolStriplblStatus.Spring = true;
            this.toolStriplblStatus.Text = "Ready";
            this.toolStriplblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressTimer
            // 
            this.progressTimer.Interval = 1000;
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // RerunWorkflowTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "RerunWorkflowTaskPane";
            this.Size = new System.Drawing.Size(304, 807);
            this.panel1.ResumeLayout(false);
            this.splitContainerComplete.Panel1.ResumeLayout(false);
            this.splitContainerComplete.Panel2.ResumeLayout(false);
            this.splitContainerComplete.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            this.splitContainerTop.ResumeLayout(false);
            this.splitContainerMiddle.Panel1.ResumeLayout(false);
            this.splitContainerMiddle.Panel2.ResumeLayout(false);
            this.splitContainerMiddle.ResumeLayout(false);
            this.tabctrActivity.ResumeLayout(false);
            this.tabPageParameters.ResumeLayout(false);
            this.tabPageActivities.ResumeLayout(false);
            this.customTabControlServerSettings.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.splitContainerBottom.Panel1.ResumeLayout(false);
            this.splitContainerBottom.Panel2.ResumeLayout(false);
            this.splitContainerBottom.Panel2.PerformLayout();
            this.splitContainerBottom.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainerComplete;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.SplitContainer splitContainerMiddle;
        private System.Windows.Forms.SplitContainer splitContainerBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRerun;
        private System.Windows.Forms.ToolTip toolTip1;
        private CustomTabControl tabctrActivity;
        private System.Windows.Forms.TabPage tabPageParameters;
        private CustomTabControl customTabControlServerSettings;
        private System.Windows.Forms.TabPage tabPage5;
        private ServeSettingUserControl ctrServerSettings;
        private System.Windows.Forms.TabPage tabPageActivities;
        private SelectWorkflowToRerunUserControl ctrSelectRerunWorkflow;
        private System.Windows.Forms.ImageList imageList1;
        private WorkflowActivitiesUserControl ctrWorkflowActivities;
        private EditParametersUserControl ctrEditParameters;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStriplblStatus;
        private System.Windows.Forms.Timer progressTimer;

    }
}
