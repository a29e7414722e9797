/*
 * A WinForms control whose two text boxes hold an association's name and its annotation. The
 * AssociationName and Annotation properties read and write those boxes directly, with no
 * validation and no events.
 */
using System.Windows.Forms;

namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// The name the user gives a workflow association and the annotation written with it.
    /// </summary>
    public class AnnotationUserControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationUserControl"/> class
        /// </summary>
        public AnnotationUserControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the association.
        /// </summary>
        public string AssociationName
        {
            get
            {
                return this.txtAssociationName.Text;
            }

            set
            {
                this.txtAssociationName.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the annotation of the association.
        /// </summary>
        public string Annotation
        {
            get
            {
                return this.txtAnnotation.Text;
            }

            set
            {
                this.txtAnnotation.Text = value;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The controls are added in reverse of their visual order because docking places the
        /// last-added control first. As a result, the name label ends up topmost, and the
        /// Fill-docked annotation box takes whatever height remains below the other three.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAssociationName = new System.Windows.Forms.Label();
            this.txtAssociationName = new System.Windows.Forms.TextBox();
            this.lblAnnotation = new System.Windows.Forms.Label();
            this.txtAnnotation = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblAssociationName
            // 
            this.lblAssociationName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAssociationName.Name = "lblAssociationName";
            this.lblAssociationName.Size = new System.Drawing.Size(267, 18);
            this.lblAssociationName.Text = "Association Name";
            // 
            // txtAssociationName
            // 
            this.txtAssociationName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtAssociationName.Name = "txtAssociationName";
            this.txtAssociationName.TabIndex = 0;
            // 
            // lblAnnotation
            // 
            this.lblAnnotation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAnnotation.Name = "lblAnnotation";
            this.lblAnnotation.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblAnnotation.Size = new System.Drawing.Size(267, 24);
            this.lblAnnotation.Text = "Annotation";
            // 
            // txtAnnotation
            // 
            this.txtAnnotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAnnotation.Multiline = true;
            this.txtAnnotation.Name = "txtAnnotation";
            this.txtAnnotation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAnnotation.TabIndex = 1;
            // 
            // AnnotationUserControl
            // 
            this.Controls.Add(this.txtAnnotation);
            this.Controls.Add(this.lblAnnotation);
            this.Controls.Add(this.txtAssociationName);
            this.Controls.Add(this.lblAssociationName);
            this.Name = "AnnotationUserControl";
            this.Size = new System.Drawing.Size(267, 194);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAssociationName;
        private System.Windows.Forms.TextBox txtAssociationName;
        private System.Windows.Forms.Label lblAnnotation;
        private System.Windows.Forms.TextBox txtAnnotation;

        #endregion
    }
}
