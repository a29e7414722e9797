/*
 * Loads an association into the embedded annotation control, then on OK checks the trimmed name
 * and closes only if it passes. Initialize has to run before OK is pressed, since the clash check
 * reads the document key, controller and association it stores. The caller reads AssociationName
 * and Annotation once the dialog returns OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Common;
using Microsoft.TridentWordAddIn.ResourceHelper;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// The dialog where the user changes an association's name and annotation; OK refuses a blank
    /// name or one another association of the document has.
    /// </summary>
    public class EditAssociation : BaseForm
    {
        #region Private Fields

        private string documentKey;

        private IController controller;

        /// <summary>
        /// Its LocalId is skipped in the clash check, so saving the association under its current
        /// name is not reported as a duplicate.
        /// </summary>
        private WorkflowAssociation association;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditAssociation"/> class
        /// </summary>
        public EditAssociation()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name the user gave.
        /// </summary>
        public string AssociationName
        {
            // Trimmed, so a name of only spaces counts as blank and "  Run1 " is compared as
            // "Run1".
            get { return this.ctrAnnotation.AssociationName.Trim(); }
        }

        /// <summary>
        /// Gets the annotation the user gave.
        /// </summary>
        public string Annotation
        {
            get { return this.ctrAnnotation.Annotation; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the association's name and annotation for editing.
        /// </summary>
        /// <param name="documentKey">The document of the association.</param>
        /// <param name="controller">The add-in's controller.</param>
        /// <param name="association">The association edited.</param>
        public void Initialize(string documentKey, IController controller, WorkflowAssociation association)
        {
            this.documentKey = documentKey;
            this.controller = controller;
            this.association = association;
            this.ctrAnnotation.AssociationName = association.Name;
            this.ctrAnnotation.Annotation = association.Annotation;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string errorMessage = null;
            if (this.AssociationName.IsNullOrEmpty())
            {
                errorMessage = ResourceFetcher.GetString("AssociationNameBlank");
            }
            else if (this.controller.GetAllWorkflowAssociations(this.documentKey).Any(other => other.LocalId != this.association.LocalId && other.Name == this.AssociationName))
            {
                // Formatted with the trimmed name as its one argument.
                errorMessage = string.Format(ResourceFetcher.GetString("AssociationByNameAlreadyExists"), this.AssociationName);
            }

            // On an error DialogResult is left unset, so the dialog stays open for the user to
            // correct the name.
            if (errorMessage != null)
            {
                MessageBoxHelper.ShowDefault(errorMessage, MessageBoxIcon.Warning);
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// OK has no DialogResult of its own, so Enter and clicks both go through btnOK_Click;
        /// Cancel and Esc close with Cancel and skip the checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrAnnotation = new Microsoft.TridentWordAddIn.Presentation.AnnotationUserControl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctrAnnotation
            // 
            this.ctrAnnotation.Location = new System.Drawing.Point(12, 9);
            this.ctrAnnotation.Name = "ctrAnnotation";
            this.ctrAnnotation.Size = new System.Drawing.Size(300, 206);
            this.ctrAnnotation.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(156, 224);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // EditAssociation
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 260);
            this.Controls.Add(this.ctrAnnotation);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditAssociation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Workflow Association";
            this.ResumeLayout(false);
        }

        private AnnotationUserControl ctrAnnotation;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #endregion
    }
}
