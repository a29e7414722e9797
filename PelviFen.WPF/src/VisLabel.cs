using VeldaRia;
using System.Windows.Media;

namespace PelviFen.WPF
{
    /// <summary>
    /// This label object keeps track of a series (or row) number, an ordinal value that depends on the axis scale (i.e., 
    /// for standard axes it might refer to an index in a dataTable, whereas with XYScalar axes it might refer to an index in
    /// a values table), a value (WARNING: if the value is an XYDataTable this may cause some problems because you
    /// will need to do a deep copy, because the cells iterator gets rearranged when sortings are done) and an actual text value
    /// that is displayed along with the label mark.  AxisScroller uses this label object to determine what the visible
    /// range of the axis is, if there are labels on the left, right, top or bottom of the chart, etc.  (Allows Chart to animate
    /// label movements when scrolling occurs, rather than just cutting off the visible portion of the chart).
    /// </summary>
    public class VisLabel : VisText
    {
        /// <summary>
        /// Defaults describe an X axis label with unknown scale, ordinal 0 and no value.
        /// </summary>
        private Axis _axis = null;
        private Axis.WhichAxis _which = Axis.WhichAxis.X;
        private Axis.AxisScale _scale = Axis.AxisScale.Unknown;
        private int _ordinal = 0;
        private object _value = null;

        #region dealingWithScale

        /// <summary>
        /// How the axis is scaled.
        /// </summary>
        public Axis.AxisScale AxScale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        #endregion

        #region dealingWithValue

        /// <summary>
        /// Get (or set) the value for this label.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Get (or set) the ordinal value for this label.  Depends on the associated Scale, may be an index or a value
        /// </summary>
        public int Ordinal
        {
            get { return _ordinal; }
            set { _ordinal = value; }
        }
        /// <summary>
        /// Gets and sets a tooltip.
        /// </summary>
        public string Tooltip
        {
            // Shares storage with theTooltipText, so either name sets the text the hover handlers
            // show.
            get { return theTooltipText; }
            set { theTooltipText = value; }
        }
        #endregion


        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="vf">the associated visual framework</param>
        /// <param name="con">the associated container</param>
        /// <param name="axis">the associated axis</param>
        /// <param name="which">which axis this is</param>
        /// <param name="scale">the scaling method of the parent axis</param>
        /// <param name="ordinal">the ordinal value of this label</param>
        public VisLabel(VisFramework vf, FloContainer con, Axis axis, Axis.WhichAxis which, Axis.AxisScale scale, int ordinal)
            : base(vf)
        {
            _axis = axis;
            _which = which;
            _scale = scale;
            _ordinal = ordinal;
            // The label is placed in the axis, not in the con argument, and starts at the axis
            // origin.
            SetContainer(axis);
            SetPosition(0, 0, 0);
        }

        /// <summary>
        /// Sets some label props
        /// </summary>
        /// <param name="text">the text to display</param>
        /// <param name="color">the text color</param>
        /// <param name="backColor">the label background color (probably unused)</param>
        public void SetStuff(string text, Color color, Color backColor)
        {
            // backColor is accepted but not applied here.
            Text = text;
            Color = color;
        }

        /// <summary>
        /// Retrieves the VisibleText container
        /// </summary>
        /// <returns>the visText object</returns>
        private VisText GetLabel()
        {
            // The label is its own text object, so this returns itself.
            return this;
        }
    }
}
