/*
 * A flat text object that stores tooltip text and shows it on hover through the VisFramework.
 * Every constructor hooks the same enter and exit handlers; the longer ones add the text to a
 * container when one is given and set text and colour, and one also sets scale and position.
 */
using VeldaRia;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows;

namespace PelviFen {
    public class VisText : FlatText {
        private VisFramework visFramework;

        private string _theTooltipText = "";

        /// <summary>
        /// Only this constructor sets PrimaryView to the framework's current view.
        /// </summary>
        public VisText(VisFramework visFramework)
            : base(visFramework.CurrentView) {
            this.visFramework = visFramework;
            PrimaryView = visFramework.CurrentView;
            initialize(null, Colors.White);
        }
        public VisText(VisFramework visFramework, FloContainer container, string inText, Color col, Color backCol)
            : base(visFramework.CurrentView) {
            this.visFramework = visFramework;
            if (container != null)
                container.Add(this);
            this.Text = inText;
            this.Color = col;
            initialize(container, backCol);
        }

        public VisText(VisFramework visFramework, FloContainer container, string inText, float scale, float x, float y, float z, Color col, Color backCol)
            : base(visFramework.CurrentView) {
            this.visFramework = visFramework;
            if (container != null)
                container.Add(this);
            this.Text = inText;
            this.Color = col;
            SetScale(scale);
            SetPosition(x, y, z);
            initialize(container, backCol);
        }

        /// <summary>
        /// Hooks the mouse handlers, so the label's full text shows as its tooltip; both arguments
        /// are unused.
        /// </summary>
        private void initialize(FloContainer container, Color backCol) {
            MouseEnter = new FloMouseHandler(mouseEnterText);
            MouseExit = new FloMouseHandler(mouseExitText);
        }

        public string theTooltipText {
            get { 
                return _theTooltipText;
            }
            set { 
                _theTooltipText = value;
            }
        }

        /// <summary>
        /// Acts only when no mouse button is held. The tooltip shown is the one stored on the first
        /// child of the hovered object's parent, which for a text inside a VisLabel is that label's
        /// own text.
        /// </summary>
        private void mouseEnterText(FloObj mo, MouseButtonFlags mb) {
            if (mb == MouseButtonFlags.None) {

                FloContainer parentContainer = mo.Parent;
                if (parentContainer != null) {

                    VisText vt = parentContainer.Children[0] as VisText;
                    visFramework.SetTooltip(vt.theTooltipText);
                }
            }
        }

        /// <summary>
        /// Also ignored while a button is held; the tooltip is cleared whenever the object has a
        /// parent.
        /// </summary>
        private void mouseExitText(FloObj mo, MouseButtonFlags mb) {
            if (mb == MouseButtonFlags.None) {
                    FloContainer parentContainer = mo.Parent;
                    if (parentContainer != null) {
                        VisText vt =parentContainer.Children[0] as VisText;
                        visFramework.ResetTooltip();
                    }
            }
        }
    }
}
