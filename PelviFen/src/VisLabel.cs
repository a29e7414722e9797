/*
 * Wraps one axis label as a container attached to an Axis, keeping a scale, ordinal and value
 * beside a VisText held as its first child. Text, Tooltip and GetTextRect all read or write
 * through that child.
 */
using VeldaRia;
using System.Drawing;
using System.Windows.Media.Media3D;

namespace PelviFen {
    public class VisLabel:FloContainer {
        private Axis _axis = null;

        private Axis.WhichAxis _which = Axis.WhichAxis.X;

        private Axis.AxisScale _scale = Axis.AxisScale.Unknown;

        private int _ordinal=0;

        private object _value = null;



        public Axis.AxisScale AxScale {
            get {
                return _scale;
            }
            set {
                _scale = value;
            }
        }

        public object Value {
            get {
                return _value;
            }
            set {
                _value = value;
            }
        }

        public VisText Label {
            get {
                return GetLabel();
            }
        }

        public int Ordinal {
            get {
                return _ordinal;
            }
            set {
                _ordinal = value;
            }
        }

        public string Text {
            get {
                return Label.Text;
            }
            set {
                Label.Text = value;
            }
        }

        public string Tooltip {
            get {
                return Label.theTooltipText;
            }
            set {
                Label.theTooltipText = value;
            }
        }


        /// <summary>
        /// The label is put into the axis at its origin with DrawSelf off.
        /// </summary>
        public VisLabel(FloView view,Axis axis, Axis.WhichAxis which, Axis.AxisScale scale, int ordinal)
            : base(view) {
            _axis = axis;
            _which = which;
            _scale = scale;
            _ordinal = ordinal;

            SetContainer(axis);
            SetPosition(0, 0, 0);
            this.DrawSelf = false;
        }

        /// <summary>
        /// Returns null when there are no children or the first is not a VisText, so Text, Tooltip
        /// and GetTextRect need such a child added first.
        /// </summary>
        private VisText GetLabel() {
            VisText ret = null;
            if (Children.Count > 0)
                ret = Children[0] as VisText;
            return ret;
        }

        public RectangleF GetTextRect() {
            return Label.GetTextRect();
        }


    }

}
