using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// Lists the workflow associations of the document and tells which one the user picks to
    /// rerun, with its job and workflow.
    /// </summary>
    public class SelectWorkflowToRerunUserControl : BaseUserControl
    {
        #region Private Fields

        /// <summary>
        /// The local id of the association selected; Guid.Empty when none is.
        /// </summary>
        private Guid selectedLocalId;

        #endregion

        #region Events

        /// <summary>
        /// Raised when another association (or none) is selected, with its job and workflow.
        /// </summary>
        public event EventHandler<SelectedJobChangedEventArgs> OnSelectedAssociationChanged;

        /// <summary>
        /// Raised when the associations were listed again, with their count.
        /// </summary>
        public event EventHandler<JobsUpdatedEventArgs> OnAssociationListUpdated;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectWorkflowToRerunUserControl"/> class
        /// </summary>
        public SelectWorkflowToRerunUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the selected association as the document's model holds it now; null when none is
        /// selected. Read from a worker thread too, so it touches no control.
        /// </summary>
        public WorkflowAssociation SelectedAssociation
        {
            get { return this.ControllerInstance.GetAllWorkflowAssociations(this.DocumentKey).FirstOrDefault(association => association.LocalId == this.selectedLocalId); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the controller and the document, lists the associations, lists them again
        /// whenever they change, and selects the one the user asks to rerun.
        /// </summary>
        /// <param name="followsSelection">Passed on to the base control.</param>
        public new void Initialize(bool followsSelection)
        {
            base.Initialize(followsSelection);
            this.ControllerInstance.OnAssociationChanged += this.Controller_OnAssociationChanged;
            this.ControllerInstance.OnRerunClicked += this.Controller_OnRerunClicked;
            this.RefreshAssociations();
        }

        /// <summary>
        /// Lists the document's associations again, the one selected before staying selected
        /// without being announced again, so the pane keeps the user's edits.
        /// </summary>
        private void RefreshAssociations()
        {
            Guid selectedId = this.selectedLocalId;
            this.lvAssociations.SelectedIndexChanged -= this.lvAssociations_SelectedIndexChanged;
            this.lvAssociations.Items.Clear();
            foreach (WorkflowAssociation association in this.ControllerInstance.GetAllWorkflowAssociations(this.DocumentKey))
            {
                ListViewItem item = this.lvAssociations.Items.Add(association.Name);
                item.SubItems.Add(association.Job.Name);
                item.Tag = association;
                item.Selected = association.LocalId == selectedId;
            }

            this.lvAssociations.SelectedIndexChanged += this.lvAssociations_SelectedIndexChanged;

            if (this.OnAssociationListUpdated != null)
            {
                this.OnAssociationListUpdated(this, new JobsUpdatedEventArgs(this.lvAssociations.Items.Count));
            }

            // The association selected before is gone.
            if (this.lvAssociations.SelectedItems.Count == 0 && selectedId != Guid.Empty)
            {
                this.lvAssociations_SelectedIndexChanged(this.lvAssociations, EventArgs.Empty);
            }
        }

        private void lvAssociations_SelectedIndexChanged(object sender, EventArgs e)
        {
            WorkflowAssociation association = this.lvAssociations.SelectedItems.Count > 0 ? (WorkflowAssociation)this.lvAssociations.SelectedItems[0].Tag : null;
            this.selectedLocalId = association == null ? Guid.Empty : association.LocalId;
            if (this.OnSelectedAssociationChanged != null)
            {
                Workflow workflow = association == null ? null : this.ControllerInstance.WorkflowById(this.DocumentKey, association.WorkflowId);
                this.OnSelectedAssociationChanged(this, new SelectedJobChangedEventArgs(association == null ? null : association.Job, workflow));
            }
        }

        private void Controller_OnAssociationChanged(object sender, AssociationChangedEventArgs e)
        {
            if (e.DocumentKey == this.DocumentKey)
            {
                this.RefreshAssociations();
            }
        }

        /// <summary>
        /// Selects the association the user asked to rerun.
        /// </summary>
        private void Controller_OnRerunClicked(object sender, RerunCompletedEventArgs e)
        {
            if (e.DocumentKey == this.DocumentKey)
            {
                // The list selects one item at a time: selecting this one deselects the others.
                foreach (ListViewItem item in this.lvAssociations.Items)
                {
                    if (((WorkflowAssociation)item.Tag).LocalId == e.Association.LocalId)
                    {
                        item.Selected = true;
                    }
                }
            }
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblAssociations = new System.Windows.Forms.Label();
            this.lvAssociations = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lblAssociations
            // 
            this.lblAssociations.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAssociations.Name = "lblAssociations";
            this.lblAssociations.Size = new System.Drawing.Size(267, 20);
            this.lblAssociations.Text = "Workflow associations of the document";
            // 
            // lvAssociations
            // 
            this.lvAssociations.Columns.Add("Association", 130);
            this.lvAssociations.Columns.Add("Job", 130);
            this.lvAssociations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAssociations.FullRowSelect = true;
            this.lvAssociations.HideSelection = false;
            this.lvAssociations.MultiSelect = false;
            this.lvAssociations.Name = "lvAssociations";
            this.lvAssociations.TabIndex = 0;
            this.lvAssociations.View = System.Windows.Forms.View.Details;
            this.lvAssociations.SelectedIndexChanged += new System.EventHandler(this.lvAssociations_SelectedIndexChanged);
            // 
            // SelectWorkflowToRerunUserControl
            // 
            this.Controls.Add(this.lvAssociations);
            this.Controls.Add(this.lblAssociations);
            this.Name = "SelectWorkflowToRerunUserControl";
            this.Size = new System.Drawing.Size(267, 180);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblAssociations;
        private System.Windows.Forms.ListView lvAssociations;

        #endregion
    }
}
