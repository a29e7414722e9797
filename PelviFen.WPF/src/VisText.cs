using System;
using System.Windows.Media;
using VeldaRia;
using SColor = System.Drawing.Color;

namespace PelviFen.WPF
{
    // this class is just a description of a text object - the text is stored in the view description
    public class VisText : FlatText
    {
        #region initializers_etc_focused_on_text

        /// <summary>
        /// Needed after construction to reach the framework's tooltip methods.
        /// </summary>
        private VisFramework visFramework;

        public VisText(VisFramework visFramework) : base(visFramework.CurrentView)
        {
            this.visFramework = visFramework;
            // The first constructor adds the text to no container.
            PrimaryView = visFramework.CurrentView;
            initialize(null, Colors.White);
        }

        public VisText(VisFramework visFramework, FloContainer container, String inText, Color col, Color backCol)
            : base(visFramework.CurrentView)
        {
            this.visFramework = visFramework;
            // Joins the container before the text and colour are set; a null container leaves the
            // text unparented.
            if (container != null)
                container.Add(this);
            Text = inText;
            Color = col;
            initialize(container, backCol);
        }

        public VisText(VisFramework visFramework, FloContainer container, String inText, float scale, float x, float y, float z, Color col, Color backCol)
            : base(visFramework.CurrentView)
        {
            this.visFramework = visFramework;
            if (container != null)
                container.Add(this);
            Text = inText;
            Color = col;
            // Scale is applied before position.
            SetScale(scale);
            SetPosition(x, y, z);
            initialize(container, backCol);
        }

        private void initialize(FloContainer container, Color backCol)
        {
            MouseEnter = new FloMouseHandler(mouseEnterText);
            MouseExit = new FloMouseHandler(mouseExitText);
        }
        #endregion

        #region messagebehavior
        /// <summary>
        /// The text that's displayed in a tooltip
        /// </summary>
        private string _theTooltipText = "";

        /// <summary>
        /// Gets and sets tooltip text.
        /// </summary>
        public string theTooltipText
        {
            get { return _theTooltipText; }
            set { _theTooltipText = value; }
        }

        private void mouseEnterText(FloObj mo, MouseButtonFlags mb)
        {
            // Only reacts when no mouse button is held, so dragging across text does not change
            // the tooltip.
            if (mb == MouseButtonFlags.None)
            {
                FloContainer par = mo.Parent;
                if (par != null)
                {
                    // The tooltip is taken from the first child of the parent, not from the
                    // hovered object, so a group of parts shares one tooltip; a VisLabel is itself
                    // the text, its parent the axis, and a text whose parent starts with no text
                    // gives its own.
                    VisText tob = (mo is VisLabel) ? (VisText)mo : (par.Children[0] as VisText ?? this);
                    visFramework.SetTooltip(tob.theTooltipText);
                }
            }
        }

        private void mouseExitText(FloObj mo, MouseButtonFlags mb)
        {
            // Resets the tooltip only when no button is held, mirroring the enter handler.
            if (mb == MouseButtonFlags.None)
            {
                FloContainer par = mo.Parent;
                if (par != null)
                {
                    VisText tob = par.Children[0] as VisText;
                    visFramework.ResetTooltip();
                }
            }
        }
        #endregion
    }
}
