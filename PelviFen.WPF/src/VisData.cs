using System;
using System.Windows.Forms;
using System.Windows.Media;
using VeldaRia;
using System.Windows;

namespace PelviFen.WPF
{
    /// <summary>
    /// Meant to be extended by other classes (such as bars and objects) that represent some data value 
    /// that is found in a chart.  Associates itself with a Visualization
    /// </summary>
    public class VisData : FloShape
    {
        /// <summary>
        /// Animation state defaults to zero; a new data object starts flagged as NewItem and with
        /// no visualization until SetValue is called.
        /// </summary>
        private float _targetHeight = 0;
        private int _series = 0;
        private int _id = 0;
        private int _displayRow = 0;
        private float _displayAngle = 0;
        private bool _newItem = true;
        private Visualization _visualization = null;

        /// <summary>
        /// How to initialize data objects
        /// </summary>
        /// <param name="view"></param>
        public VisData(FloView view)
            : base(view, 1, 1, 1, Colors.Red)
        {
        }

        /// <summary>
        /// How to initialize data objects with colors
        /// </summary>
        /// <param name="view"></param>
        /// <param name="ax"></param>
        /// <param name="ay"></param>
        /// <param name="az"></param>
        /// <param name="col"></param>
        public VisData(FloView view, float ax, float ay, float az, Color col)
            : base(view, ax, ay, az, col)
        {
        }

        #region properties
        /// <summary>
        /// The target height, used by animations
        /// </summary>
        public float TargetHeight
        {
            get { return _targetHeight; }
            set { _targetHeight = value; }
        }

        /// <summary>
        /// The grouped series (column) that this bar belongs to
        /// </summary>
        public int Series
        {
            get { return _series; }
            set { _series = value; }
        }

        /// <summary>
        /// An identification number
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }


        /// <summary>
        /// The row in the display set (combining graphics from the selected cell in one or more data sets), used for sorting
        /// </summary>
        public int DisplayRow
        {
            get { return _displayRow; }
            set { _displayRow = value; }
        }

        /// <summary>
        /// An angle associated with a set of display values.
        /// </summary>
        public float DisplayAngle
        {
            get { return _displayAngle; }
            set { _displayAngle = value; }
        }


        /// <summary>
        /// Indicates a new data value (in relation to the prior cell)
        /// </summary>
        public bool NewItem
        {
            get { return _newItem; }
            set { _newItem = value; }
        }

        /// <summary>
        /// The visualization that this data point belongs to
        /// </summary>
        public Visualization Visualization
        {
            get { return _visualization; }
        }

        /// <summary>
        /// Gets the framework that this data belongs to
        /// </summary>
        public VisFramework Framework
        {
            get
            {
                // Walks the parent chain rather than using _visualization, so this works before
                // SetValue has been called as long as the object sits inside a Visualization.
                Visualization vis = GetVisualization();
                if (vis != null)
                    return vis.Framework;
                else
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// Call after this data object has been added to a graphic object
        /// </summary>
        /// <param name="vis"></param>
        /// <param name="series"></param>
        public void SetValue(Visualization vis, int series)
        {
            // Must run after the object is placed under the visualization; until then
            // GetTooltipText returns an empty string because _visualization is null.
            _visualization = vis;
            _series = series;
        }

        /// <summary>
        /// Used from time to time to update bar texture in response to changing theme
        /// </summary>
        /// <param name="framework"></param>
        public void UpdateBarTexture(VisFramework framework)
        {
            // The second argument is true only for pie shapes, so pie slices and bars get the same
            // brush applied differently.
            ApplyTexture(framework.BarBrush, shapeType == ShapeType.Pie);
        }

        /// <summary>
        /// Get the enclosing visualization object
        /// </summary>
        /// <returns></returns>
        public Visualization GetVisualization()
        {
            // Returns the nearest Visualization ancestor, or null when the object has no parent or
            // none of its ancestors is a Visualization.
            FloContainer curParent = Parent;
            while (curParent != null)
            {
                if (curParent is Visualization)
                    return (Visualization) curParent;
                curParent = curParent.Parent;
            }
            return null;
        }

        #region mouse events
        /// <summary>
        /// Handler called when the mouse enters this object
        /// </summary>
        public virtual void MouseEnterHandler()
        {
            // The offset is divided by pieScale so the slice lifts by 10 units whatever the pie
            // scale; only set when not already lifted, so repeated enter events don't stack.
            if ((shapeType == ShapeType.Pie) && (pieYOffset == 0))
                PieYOffset = -10f/pieScale;
        }

        /// <summary>
        /// Handler called when the mouse exits this object
        /// </summary>
        public virtual void MouseExitHandler()
        {
            // Clears the lift only when one is present, avoiding a redundant property set on every
            // exit.
            if ((shapeType == ShapeType.Pie) && (pieYOffset != 0))
                PieYOffset = 0;
        }
        #endregion

        /// <summary>
        /// Called to create tooltip text for this object.
        /// </summary>
        /// <returns></returns>
        public string GetTooltipText()
        {
            // No tooltip until a visualization with a current data table is attached.
            if ((_visualization == null) || (_visualization.CurDataTable == null))
                return "";

            // get the row and series and then call the associated visualization
            int row = _visualization.GetRowFromId(_id);
            // Row comes from the id lookup and may be negative; both row and series are checked
            // against the table bounds so the data lookups below never go out of range.
            if ((row < 0) || (row >= _visualization.CurDataTable.Rows.Count) ||
                (_series < 0) || (_series >= _visualization.CurDataTable.Columns.Count))
                return "";

            string seriesName = _visualization.GetSeriesName(_series);
            string rowName = _visualization.GetRowName(row);
            object rowData = _visualization.GetData(row, _series);
            // Empty names fall back to the index, e.g. series 2, row 5, value 17 with no names
            // gives "Series 2", "Point 5", "Value: 17"; a null cell shows "??".
            return "Series " + (seriesName.Length > 0 ? "\"" + seriesName.Trim() + "\"" : _series.ToString()) + "\r\nPoint " + (rowName.Length > 0 ? "\"" + rowName.Trim() + "\"" : row.ToString()) + "\r\nValue: " + (rowData == null ? "??" : rowData.ToString());
        }
 
    }
}
