using System;
using System.Collections.Generic;
using System.Data;
using VeldaRia;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows;

namespace PelviFen.WPF
{
    /// <summary>
    /// Pie chart and 3D pie chart visualizations
    /// </summary>
    public class PieChart : Visualization
    {
        #region Constructors 
        /// <summary>
        /// Initialize basic pie chart visualization 
        /// </summary>
        /// <param name="vf">Geometry framework</param>
        /// <param name="table">Data</param>
        /// <param name="columnList">Columns of interest</param>
        /// <param name="enableXAxisLabels">Flag for whether to show X axis labels</param>
        /// <param name="ctype">Default view for visualization (2D pie, 3D pie)</param>
        public PieChart(VisFramework vf,
            float leftPercent,
            float topPercent,
            float widthPercent,
            float heightPercent,
            DataTable table,
            List<int> columnList,
            FloContainer dataItemContainer,
            List<List<VisData>> dataSeriesList,
            Axis previousAxis,
            bool enableXAxisLabels,
            bool enableYAxisLabels,
            AxisScale axScale,
            ChartType ctype,
            object arg)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent,
                  table, columnList, dataItemContainer, dataSeriesList, previousAxis,
                  enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
            ;
        }
        /// <summary>
        /// Initialize trimmed down pie chart visualization
        /// </summary>
        /// <param name="vf">Geometry framework</param>
        /// <param name="topPercent">Layout coordinates as percentage of view width/height</param>
        /// <param name="table">Data</param>
        /// <param name="columnList">Columns of interest</param>
        /// <param name="ctype">2D pie (stretched) or 3D oblique pie chart view</param>
        public PieChart(VisFramework vf,
            float leftPercent,
            float topPercent,
            float widthPercent,
            float heightPercent,
            DataTable table,
            List<int> columnList,
            ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent,
                   table, columnList, null, null, null, true, true, AxisScale.Linear, ctype, null)
        {
            ;
        }
        #endregion Constructors

        #region Static methods
        /// <summary>
        /// Get supported names of pie chart visualizations
        /// </summary>
        static public List<string> GetSupportedVisualizations()
        {
            return new List<string> { "Pie Chart", "3D Pie Chart" };
        }
        /// <summary>
        /// Decode visualization name into pie chart type
        /// </summary>
        static public ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Pie Chart":
                    return ChartType.ct2D;
                case "3D Pie Chart":
                    return ChartType.ct3D;
                default:
                    return ChartType.ctNotSupported;
            }
        }
        #endregion Static methods

        #region Properties
        public override DirectManipulationTypeEnum DirectManipulationType
        {
            get { return DirectManipulationTypeEnum.dmMove; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Comparison of data items is always no sort since chart always sorted to rotate around Y axis
        /// </summary>
        /// <returns>Always false</returns>
        public override bool IsSortDataStaggered()
        {
            // Pie slices are always ordered around the circle, so sorting is never staggered.
            return false;
        }

        /// <summary>
        /// Override of base layout
        /// </summary>
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            float width, height;
            GetVisUnits(out width, out height);

            // The radius is 90% of half the smaller view dimension, the same ratio PlacePieSlices
            // uses for its diameter.
            float radius = Math.Min(width, height) * 0.9f * 0.5f;

            CurAxis.SetLabelsR(trans, radius, CurDataTable, LabelsIndex);
        }

        /// <summary>
        /// Get the angle (0-360 deg) around the chart center that the mouse position maps to
        /// </summary>
        public float GetAngleFromMouseXY(int mx, int my)
        {
            if (PrimaryView == null)
                return 0.0f;
            float width = PrimaryView.Width;
            float height = PrimaryView.Height;
            // The y difference is flipped so up is positive, as in math coordinates.
            float relX = mx - (int)(width * 0.5f);
            float relY = (int)(height * 0.5f) - my;
            // Atan alone only covers half the circle; the quadrant is fixed up below. For example
            // (relX 0, relY 10) gives 90 + 90 = 180, while (relX 10, relY 0) gives 0 + 90 = 90.
            float angle = relX != 0 ? (float)Math.Atan(relY / relX) : (float)Math.PI / 2f; // if relX is zero then point straight up
            angle = angle * 180f / (float)Math.PI;
            angle += 90;  // adjust arctan frame of reference from right at Y=0 to up at X=0
            // Points left of center, or straight below it, lie in the other half, so 180 is added.
            // The result is in the range 0 to 360.
            if (relX < 0 || (relX == 0 && relY < 0))
                angle += 180;

            return angle;
        }

        public override void SetPositionDuringMove(VisData item, float x, float y, float z, float dx, float dy)
        {
            // Offset the slice and rotate the pie chart
            // to follow the mouse's angle of approach to the center
            item.PieYOffset = -30f / item.PieScale;
            Point p = framework.MouseCurPos;
            item.ZRotation = GetAngleFromMouseXY((int)p.X, (int)p.Y);
            float upp = framework.GetUnitsPerPixel();
            float oneThirdVisDiameter = upp * -10f;
            // The dragged slice is moved toward the viewer (z grows by 10 pixels in units) so it
            // draws over the others.
            item.SetPosition(x, y, z - oneThirdVisDiameter);
        }
        /// <summary>
        /// Find the data item corresponding to the mouse position in pie chart rotation framework
        /// </summary>
        public override int GetRowFromMouseXY(int mx, int my)
        {
            float angle = GetAngleFromMouseXY(mx, my);

            foreach (VisData item in CurDataSeriesList[0])
            {
                // A slice that wraps past 360 is tested in two pieces: from its start up to 360,
                // and from 0 to its wrapped end.
                float end = item.DisplayAngle + item.PieAngle;
                if (end > 360.0f)
                {
                    end -= 360.0f;
                    if ((angle > item.DisplayAngle && angle > 180f)
                        || (angle <= 180f && angle < end))
                        return item.DisplayRow;
                }
                else if (angle > item.DisplayAngle && angle < end)
                {
                    return item.DisplayRow;
                }
            }

            // If the angle hits no slice, row 0 is returned.
            return 0;
        }
        public override void PlaceDataItems(Transitioner trans)
        {
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);
                PlacePieSlices(trans);
            }
        }

        private void PlacePieSlices(Transitioner trans)
        {
            if (CurDataTable == null)
                return;
            float width, height;
            GetVisUnits(out width, out height);

            float diameter = Math.Min(width, height) * 0.9f;
            float depth = (CurChartType == ChartType.ct3D) ? 40f : 1f;

            int curRow = 0;

            int columnIndex;
            int id;
            int dsi;
            int rows;

            int colRotIndex = DataSeriesIndexToColumnIndex(0);
            for (dsi = 0; dsi < CurDataSeriesList.Count; dsi++)
            {
                List<VisData> seriesList = CurDataSeriesList[dsi];
                columnIndex = DataSeriesIndexToColumnIndex(dsi);
                float total = 0;
                for (curRow = 0; curRow < CurDataTable.Rows.Count; curRow++)
                    total += (CurDataTable.Rows[curRow][colRotIndex] is DBNull) ? 0f : Convert.ToSingle(CurDataTable.Rows[curRow][colRotIndex]);

                // Slices start at 180 degrees and follow each other around the circle.
                float curAngle = 180f;
                if (dsi > 0)
                {
                    // only the first data series is drawn as a pie
                    foreach (VisData hiddenItem in seriesList)
                        trans[hiddenItem]["Alpha"] = 0;
                }
                else
                {
                    rows = CurDataTable.Rows.Count;
                    for (curRow = 0; curRow < rows; curRow++)
                    {
                        id = GetIdFromRow(curRow);
                        VisData item = seriesList[id];
                        item.DisplayRow = curRow;
                        item.Series = dsi;
                        object cell = CurDataTable.Rows[curRow][columnIndex];
                        float cellValue = (cell is DBNull) ? 0f : Convert.ToSingle(cell);
                        float portion = (total != 0f) ? cellValue / total : 0f;
                        float value = 360f * portion;
                        item.DisplayAngle = curAngle;
                        // Each slice is turned to its midpoint, half its sweep past its start.
                        // Starting at 180 with a 90 degree slice, rotation is 225 and the next
                        // slice begins at 270.
                        curAngle += value * 0.5f;
                        // z steps back slightly by id so overlapping slice edges keep a fixed draw
                        // order.
                        animateToPieSlice(trans, item, 0f, 0f, -0.01f * id, depth, diameter, value, curAngle, 0f, framework.GetColor(id));
                        curAngle += value * 0.5f;
                        if (curAngle > 360f) curAngle -= 360f;
                    }
                }
            }
        }

        private void animateToPieSlice(Transitioner trans, VisData item, float x, float y, float z, float depth, float diameter, float angle, float rotAngle, float yOffset, Color col)
        {
            ItemTransition ti = trans[item];
            bool fPieExists = item.ShapeType == ShapeType.Pie;
            ti.Init["PieScale"] = diameter;
            if (!fPieExists || item.Aspect.Z != depth)
                ti.Init["PieAngle"] = angle;

            // The rotation is kept in the range -180 to 180 so the animation takes the short way
            // round.
            if (rotAngle > 180f)
                rotAngle -= 360f;

            Vector3D a = item.Aspect;
            // A new pie, or a change in depth between 2D and 3D, sets the sweep up front and fades
            // in at full alpha.
            if (!fPieExists || a.Z != depth)
            {
                ti["Shape"] = ShapeType.Pie;
                ti["Color"] = col;
                ti["Position"] = new Vector3D(x, y, z);
                ti["Alpha"] = 255;
                ti["Aspect"] = new Vector3D(1f, 1f, depth);
                ti["ZRotation"] = rotAngle;
            }
            else
            {
                ti["Shape"] = ShapeType.Pie;
                ti["Color"] = col;
                ti["Position"] = new Vector3D(x, y, z);
                ti["Aspect"] = new Vector3D(1f, 1f, depth);
                // Any pull-out left from a drag is reset to zero.
                ti["PieYOffset"] = 0;
                ti["ZRotation"] = rotAngle;
                ti["PieAngle"] = angle;
                // An existing slice dips to alpha 200 while its sweep animates, then returns to
                // full alpha afterwards.
                ti.Init["Alpha"] = 200;
                ti.Post["Alpha"] = 255;
            }
        }
        /// <summary>
        /// Re-place axis and data items after the view is resized
        /// </summary>
        public override void OnResize()
        {
            base.OnResize();
            //place relative to new window size
            UpdateAxis(0f, 0f);
            PlaceDataItems(0f);
        }
        #endregion Methods
    }
}
