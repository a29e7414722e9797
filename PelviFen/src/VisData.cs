/*
 * Holds the state of one data point drawn as a FloShape: its series, id and display placement,
 * whether it is newborn, and the link to the Visualization it belongs to. Transitions read NewItem
 * to place newborns and then clear the flag, and the delay functions read Series and DisplayRow.
 * The tooltip text is built from the Visualization set through SetValue, while Framework searches
 * the parent chain instead.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using VeldaRia;

namespace PelviFen
{
    /// <summary>  
    /// Current states:
    /// newItem - true if this item has just been created (newborn)
    /// 
    /// Position - same as FloObj
    /// 
    /// Aspect - same as FloObj
    /// 
    /// Scale - same as FloObj
    /// 
    /// XValue - x Position of data in the visualization
    /// 
    /// YValue - y Position of data in the visualization
    /// 
    /// PieScale - same as FloShape
    /// 
    /// PieAngle - same as FloShape
    /// 
    /// PieYOffset - same as FloShape
    /// 
    /// AreaYLowerOffset - same as FloShape
    /// 
    /// AreaYOffset - same as FloShape
    /// 
    /// LineYOffset - same as FloShape
    /// 
    /// LineThickness - same as FloShape
    /// </summary>
    public class VisData : FloShape
    {
        private float _targetHeight = 0;
        /// <summary>
        /// Set only through SetValue; used by the tooltip and returned by the Visualization
        /// property, independent of the parent chain.
        /// </summary>
        private Visualization _visualization;
        private int _series = 0;
        private int _id = 0;
        private int _displayRow = 0;
        private float _displayAngle = 0;
        /// <summary>
        /// Starts true, so a freshly built item is treated as newborn by ItemTransition until its
        /// first run.
        /// </summary>
        private bool _newItem = true;

        public VisData(FloView view)
          : base(view, 1, 1, 1, Colors.Red)
        {
        }

        public VisData(FloView view, float ax, float ay, float az, Color col)
          : base(view, ax, ay, az, col)
        {
        }

        public float DisplayAngle
        {
            get { return _displayAngle; }
            set { _displayAngle = value; }
        }

        public int DisplayRow
        {
            get { return _displayRow; }
            set { _displayRow = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool NewItem
        {
            get { return _newItem; }
            set { _newItem = value; }
        }

        public int Series
        {
            get { return _series; }
            set { _series = value; }
        }

        /// <summary>
        /// Sets the owning visualization and the series together; the Series setter changes the
        /// series alone.
        /// </summary>
        public void SetValue(Visualization vis, int series)
        {
            _visualization = vis;
            _series = series;
        }

        public float TargetHeight
        {
            get { return _targetHeight; }
            set { _targetHeight = value; }
        }

        public Visualization Visualization
        {
            get { return _visualization; }
        }

        public VisFramework Framework
        {
            get
            {
                Visualization vis = GetVisualization();
                if (vis != null)
                    return vis.Framework;
                return null;
            }
        }

        public void UpdateBarTexture(VisFramework framework)
        {
            // The second argument is true only for pie shapes.
            ApplyTexture(framework.BarBrush, shapeType == ShapeType.Pie);
        }

        public Visualization GetVisualization()
        {
            // Walks up from the direct parent and returns the nearest Visualization ancestor, or
            // null when there is none.
            FloObj curParent = Parent;
            while (curParent != null)
            {
                Visualization curVis = curParent as Visualization;
                if (curVis != null)
                {
                    return curVis;
                }
                curParent = curParent.Parent;
            }
            return null;
        }

        public virtual void MouseEnterHandler()
        {
            // Raises a pie slice only when it is not already offset, so repeated enter events do
            // not add up; the offset is divided by PieScale, so with PieScale 2 it becomes -5.
            if (shapeType == ShapeType.Pie)
                if (PieYOffset == 0)
                    PieYOffset = -10.0f / PieScale;
        }

        public virtual void MouseExitHandler()
        {
            // Resets the offset to 0, undoing the enter handler.
            if (shapeType == ShapeType.Pie)
                if (PieYOffset != 0)
                    PieYOffset = 0;
        }

        public string GetTooltipText()
        {
            // Returns an empty string when there is no visualization or data table, or when the
            // row found for the id or the series lies outside the table.
            if (_visualization == null || _visualization.CurDataTable == null)
                return "";

            int row = _visualization.GetRowFromId(_id);
            if (row < 0 || row >= _visualization.CurDataTable.Rows.Count || _series < 0 || _series >= _visualization.CurDataTable.Columns.Count)
                return "";

            string seriesName = _visualization.GetSeriesName(_series);
            string rowName = _visualization.GetRowName(row);
            object value = _visualization.GetData(row, _series);
            // Names are trimmed and quoted when not empty, otherwise the numeric index is shown.
            // Example: series 2 with an empty name, row 5 named Q1 with spaces around it and value
            // 42 give the three lines Series 2, Point "Q1" and Value: 42; a null value shows as
            // ??.
            return "Series " + (seriesName.Length > 0 ? "\""+seriesName.Trim() + "\"" : _series.ToString()) +
            "\r\nPoint " + (rowName.Length > 0 ? "\"" + rowName.Trim() + "\"" : row.ToString()) +
            "\r\nValue: " + (value == null ? "??" : value.ToString());
        }
    }

    /// <summary>
    /// Adds nothing to Visualization beyond passing the view to the base constructor.
    /// </summary>
    public class SampleVis : Visualization
    {
        public SampleVis(FloView view)
          : base(view)
        {
        }
    }
}
