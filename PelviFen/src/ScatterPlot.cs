/*
 * Draws a scatter plot with one point per table row, using the columns at positions xSeries and
 * ySeries of the column list for the two coordinates. PreConstructor refuses a column list with
 * fewer than two entries. PlaceDataItems runs the base placement and then PlaceScatterPoints,
 * which places the items of the first series only and fades out the items of every other series.
 * UpdateAxis works out the spacing and then BaseUpdateAxis labels both axes, with the X range
 * taken from series 1 and the Y range from series 0. Points can be dragged freely in 2D, and
 * SetPositionDuringMove turns the mouse movement into a position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Drawing;
using VeldaRia;
using System.Windows.Media.Media3D;
using System.Data;

namespace PelviFen
{
    //*****************************************************************************
    public class ScatterPlot : Visualization
    {
        //*****************************************************************************
        public ScatterPlot(VisFramework vf,
            float leftPercent, float topPercent, float widthPercent, float heightPercent,   // location of the visualization in the window in percentages
            DataTable table, List<int> columnList,                      // from which to create data items
            FloContainer dataItemContainer, List<List<VisData>> dataSeriesList,             // container in which to make the new data items
                                                                                            //                                   and the actual list of the ones we're adding here
            Axis previousAxis,                                          // axis of previously living visualization, if any
            bool enableXAxisLabels, bool enableYAxisLabels,             // in case we want to override the default of having all axes labels displayed
            AxisScale axScale,                                          // linear or log                                                
            ChartType ctype,                                           // 2d or 3d representation
            object shape)                                               // optional argument, specific to the type of viz
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, dataItemContainer,
            dataSeriesList, previousAxis, enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
            // The optional argument is used only when it is a ShapeType; otherwise points keep the
            // default Cube shape.
            if (shape != null && shape is ShapeType)
            {
                defaultShapeType = (ShapeType)shape;
            }
        }
        public ScatterPlot(VisFramework vf,
            float leftPercent, float topPercent, float widthPercent, float heightPercent,   // location of the visualization in the window in percentages
            DataTable table, List<int> columnList,
            ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, null, null, null,
            true, true, AxisScale.Linear, ctype, null)
        {
        }
        /// <summary>
        /// Fewer than two columns leaves no pair to plot, so the error is reported and construction
        /// is stopped with an exception.
        /// </summary>
        public override bool PreConstructor()
        {
            if (CurColumnList.Count < 2)
            {
                ReportError("Scatter plots require at least 2 data series!");
                throw new Exception("ScatterPlot error");
            }
            return true;
        }
        public static new List<string> GetSupportedVisualizations()
        {
            List<string> list = new List<string>();
            list.Add("Scatter Plot");
            return list;
        }
        public static new ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Scatter Plot":
                    return ChartType.ct2D;
            }
            return ChartType.ctNotSupported;
        }
        public override DirectManipulationTypeEnum DirectManipulationType
        { 
            get
            {
                return DirectManipulationTypeEnum.dmMove2D;
            }
        }
        /// <summary>
        /// Pixel movement is turned into world units, and y is subtracted because screen y grows
        /// downward; z - h moves the point 10 pixels toward the front while it is dragged.
        /// </summary>
        public override void SetPositionDuringMove(VisData item, float x, float y, float z, float dx, float dy)
        {
            float unitsPerPixel = framework.GetUnitsPerPixel();
            x += dx * unitsPerPixel;
            y -= dy * unitsPerPixel;
            float h = unitsPerPixel * -10;
            item.SetPosition(x, y, z - h);
        }
        public ShapeType DefaultShapeType 
        { 
            get
            {
                return defaultShapeType;
            }
            // Setting the shape starts a transition update, so points already shown take the new
            // shape.
            set
            {
                defaultShapeType = value;
                framework.Transition.Update();
            }
        }
        protected float mItemSpacing = 0.0f;
        protected ShapeType defaultShapeType = ShapeType.Cube;
        public override float GetTimeLineWidth()
        {
            RectangleF b = CurAxis.GetAxisSize();
            float totalWidth = b.Width - GetXMargin() * 2.0f - mItemSpacing;
            return totalWidth;
        }
        public override void PlaceDataItems(Transitioner trans)
        {
            base.PlaceDataItems(trans);
            PlaceScatterPoints(trans);
        }
        public void PlaceScatterPoints(Transitioner trans)
        {
            VisFramework vf = Framework;
            DataTable table = CurDataTable;
            Axis axis = CurAxis; // get the axis size from it
            Visualization.ChartType ctype = CurChartType;
            bool threeD = Is3D();
            if (table == null)
                return;

            RectangleF axisSize = axis.GetAxisSize();   // in 3d space, first 2 coordinates are relative to the first quadrant (we'll add the margin+center offset), the last is absolute (positive and negative)
            float totalX = axisSize.Width;
            float totalY = axisSize.Height;
            float timeLineWidth = GetTimeLineWidth();
            // Spacing here uses the whole axis width without margins, with one slot per row or per
            // timeline day.
            mItemSpacing = totalX / (IsTimeLine ? TimeLineDays : table.Rows.Count);
            ItemWidth = mItemSpacing * .6f;
            if (CurChartType == ChartType.ct2D)
                ItemWidth = ItemWidth / CurDataSeriesCount;
            // 3D points are as deep as they are wide; 2D points get a near-flat depth of 0.01.
            ItemDepth = threeD ? ItemWidth : 0.01f;
            int i = 0;
            int itemId;
            float px = axisSize.X; // starting x position
            // Mirrored plots measure y from the top edge of the axis.
            float py = axisSize.Y + (Mirror ? axisSize.Height : 0); // starting y position
            float pz = -1 * ItemDepth;
            float x = px;
            float y = py;
            float z = pz;
            // Only the first series list holds the points that are shown; each row's item is taken
            // from it by id.
            List<VisData> dataSeries = CurDataSeriesList[0];
            VisData item;
            // xSeries and ySeries are positions in the column list, turned here into table column
            // indexes.
            int xColumn = CurColumnList[xSeries];
            int yColumn = CurColumnList[ySeries];
            for (i = 0; i < table.Rows.Count; i++)
            {
                itemId = GetIdFromRow(i);
                item = dataSeries[itemId];
                item.DisplayRow = i;
                // DBNull cells are plotted as 0.
                float valX = (table.Rows[i][xColumn] is DBNull) ? 0 : (float)Convert.ToDouble(table.Rows[i][xColumn]);
                float valY = (table.Rows[i][yColumn] is DBNull) ? 0 : (float)Convert.ToDouble(table.Rows[i][yColumn]);
                // The position is scaled from MinValue to the series max, as the axes are.
                float xPos = totalX * AdjustValue(valX, MinValue, SeriesMax(xSeries));
                float yPos = totalY * AdjustValue(valY, MinValue, SeriesMax(ySeries));
                if (IsTimeLine)
                    x = (px + (timeLineWidth * GetTimeLinePercent(i)));
                // Points are always placed through the transitioner, at the axis origin plus the
                // scaled offsets.
                PlacePoint(trans[item], px + xPos, py + yPos, z);
                x = x + mItemSpacing;
            }
            // Remove points that aren't being visualized, but keep in case we bring back the system
            // of being able to explore the different points in 3D space
            for (int series = 1; series < CurDataSeriesCount; series++)
            {
                dataSeries = CurDataSeriesList[series];
                foreach (FloObj hiddenItem in dataSeries)
                {
                    // Items of the other series stay in their lists but become fully transparent.
                    trans[hiddenItem]["Alpha"] = 0;
                }
            }
        }
        //*****************************************************************************
        private void PlacePoint(ItemTransition t, float x, float y, float z)
        {
            // Colour comes from the table column behind the item's series.
            System.Windows.Media.Color color = GetColumnColor(DataSeriesIndexToColumnIndex(((VisData) t.Object).Series));
            t["Position"] = new Vector3D(x, y, z);
            t["Shape"] = defaultShapeType;
            t["Color"] = color;
            t["Alpha"] = 255;
            t["ZRotation"] = 0;
        }
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            depth = 0.1f;
            RectangleF b = CurAxis.GetAxisSize();
            float marginx = GetXMargin();
            float totalWidth = b.Width - marginx * 2.0f;
            if (IsTimeLine)
                mItemSpacing = totalWidth / TimeLineDays;
            else if (CurDataTable != null)
                mItemSpacing = totalWidth / CurDataTable.Rows.Count;
            else
                mItemSpacing = .1f;
            if (CurChartType == ChartType.ct3D)
            {
                depth = mItemSpacing * 1.2f * CurDataSeriesCount;
            }
            else if (CurChartType == ChartType.ct3DStacked)
            {
                depth = mItemSpacing * 1.2f;
            }
            // Labels are set by BaseUpdateAxis and the axis is then repositioned through the same
            // transitioner.
            BaseUpdateAxis(trans);
            CurAxis.AdjustPosition(trans);
        }
        public virtual void BaseUpdateAxis(Transitioner trans)
        {
            Axis axis = CurAxis;
            // Scatter labels stay horizontal, unlike the quarter-turned labels of the row-based
            // charts.
            axis.XLabelAngle = 0.0f;
            trans[axis]["Alpha"] = 255;
            // Both axes start at MinValue; X runs to the maximum of series 1 and Y to the maximum
            // of series 0.
            float xMax = SeriesMax(1);
            float yMax = SeriesMax(0);
            float minValue = MinValue;
            Axis.AxisScale axisScale = Axis.AxisScale.Linear;
            if (CurAxisScale == Visualization.AxisScale.Log)
                axisScale = Axis.AxisScale.Log;
            // Both axes are measured first and labelled second, so the label pass can use the
            // sizes from the measure pass.
            axis.SetLabelsQ(trans, Axis.WhichAxis.X, axisScale, Axis.LabelAction.measureLabel, true, GetXMargin(), minValue, xMax);
            axis.SetLabelsQ(trans, Axis.WhichAxis.Y, axisScale, Axis.LabelAction.measureLabel, true, GetYMargin(), minValue, yMax);
            axis.SetLabelsQ(trans, Axis.WhichAxis.X, axisScale, Axis.LabelAction.setLabel, true, GetXMargin(), minValue, xMax);
            axis.SetLabelsQ(trans, Axis.WhichAxis.Y, axisScale, Axis.LabelAction.setLabel, true, GetYMargin(), minValue, yMax);
        }
        /// <summary>
        /// After a resize the axis is sized again before the points are placed, because placement
        /// reads the new axis size.
        /// </summary>
        public override void OnResize()
        {
            base.OnResize();
            this.UpdateAxis(0.0f, 0.0f);
            this.PlaceDataItems(0.0f);
        }
    }
}
