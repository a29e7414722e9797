// Stand-in for the word processor's custom task panes: an add-in's control in a frame that the
// user docks on any side of the window. Not the real program.
using System;
using System.Windows.Forms;

namespace Word
{
    /// <summary>
    /// The side of the window a task pane is docked on.
    /// </summary>
    public enum DockPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// An add-in's control shown in a frame with a title bar whose Dock menu moves it to another side.
    /// </summary>
    public class TaskPane
    {
        private DockPosition dockPosition;

        internal TaskPane(Control control, string title)
        {
            this.Control = control;
            this.Frame = new Panel();
            this.Frame.BorderStyle = BorderStyle.FixedSingle;
            ToolStrip titleBar = new ToolStrip();
            titleBar.GripStyle = ToolStripGripStyle.Hidden;
            titleBar.Items.Add(new ToolStripLabel(title));
            ToolStripDropDownButton dockMenu = new ToolStripDropDownButton("Dock");
            dockMenu.Alignment = ToolStripItemAlignment.Right;
            foreach (DockPosition position in Enum.GetValues(typeof(DockPosition)))
            {
                DockPosition side = position;
                dockMenu.DropDownItems.Add(side.ToString(), null, delegate { this.DockPosition = side; });
            }
            titleBar.Items.Add(dockMenu);
            control.Dock = DockStyle.Fill;
            this.Frame.Controls.Add(control);
            this.Frame.Controls.Add(titleBar);
        }

        /// <summary>
        /// Raised after the pane moved to another side and was laid out there.
        /// </summary>
        public event EventHandler DockPositionChanged;

        public Control Control { get; private set; }

        public bool Visible
        {
            get { return this.Frame.Visible; }
            set { this.Frame.Visible = value; }
        }

        public DockPosition DockPosition
        {
            get
            {
                return this.dockPosition;
            }

            set
            {
                this.dockPosition = value;
                this.Frame.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), value.ToString());
                if (value == DockPosition.Left || value == DockPosition.Right)
                {
                    this.Frame.Width = 300;
                }
                else
                {
                    this.Frame.Height = 280;
                }

                if (this.DockPositionChanged != null)
                {
                    this.DockPositionChanged(this, EventArgs.Empty);
                }
            }
        }

        internal Panel Frame { get; private set; }
    }
}
