/*
 * Lays out a table's numeric columns as a line chart in one of three forms: plain 2D, stacked 2D,
 * or a 3D ribbon chart. Each row of each series becomes one polyline item on the base
 * Visualization's axis. The item stores its own height, segment width and the rise to the next
 * row's point, so consecutive items join into a line. UpdateAxis sizes the axis and its depth from
 * the row and series counts. PlaceDataItems then runs PlaceLineItems twice: first to seed new
 * items flat without animation, then to move every item to its target through the transitioner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows;
using System.Diagnostics;
using VeldaRia;
using System.Drawing;

namespace PelviFen.WPF
{
    public class LineChart : Visualization
    {
        /// <summary>
        /// Passes the layout rectangle (given as percentages), source table, chosen columns and any
        /// existing items, series and previous axis on to the base Visualization.
        /// </summary>
        public LineChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent, DataTable table, List<int> columnList, FloContainer dataItemContainer, List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels, bool enableYAxisLabels, AxisScale axScale, ChartType ctype, object arg)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, dataItemContainer, dataSeriesList, previousAxis, enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
        }

        /// <summary>
        /// Convenience form with no existing item container, series or previous axis, both axis
        /// label sets enabled and a linear scale.
        /// </summary>
        public LineChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent, DataTable table, List<int> columnList, ChartType ctype)
            : this(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, null, null, null, true, true, AxisScale.Linear, ctype, null)
        {
        }

        /// <summary>
        /// These names are exactly the ones GetChartType recognises.
        /// </summary>
        static public List<string> GetSupportedVisualizations() { return new List<string>(new string[] {"Line Chart", "3D Ribbon Chart", "Stacked Line Chart"}); }
        /// <summary>
        /// Any name not in GetSupportedVisualizations maps to ctNotSupported.
        /// </summary>
        static public ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Line Chart": return ChartType.ct2D;
                case "3D Ribbon Chart": return ChartType.ct3D;
                case "Stacked Line Chart": return ChartType.ct2DStacked;
            }
            return ChartType.ctNotSupported;
        }

        public override DirectManipulationTypeEnum DirectManipulationType { get { return DirectManipulationTypeEnum.dmNone; } }

        //override super class
        public override float GetXMargin() { return MarginPixels * framework.GetUnitsPerPixel(); }

        //override super class
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            // The incoming depth is discarded; 2D charts use this thin depth and 3D replaces it
            // below.
            depth = 0.1f;
            RectangleF sz = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            // Usable width excludes the margin on both sides, e.g. axis width 10 and margin 0.5
            // give 9, so 18 rows give an ItemWidth of 0.5.
            float w = (sz.Width - margin * 2);
            // A timeline gives each day a slot; otherwise each row gets one; an empty or missing
            // table falls back to 0.1 instead of dividing by zero.
            if (IsTimeLine)
                ItemWidth = w / TimeLineDays;
            else if (CurDataTable != null && CurDataTable.Rows.Count > 0)
                ItemWidth = w / (CurDataTable.Rows.Count);
            else ItemWidth = 0.1f;
            if (CurChartType == ChartType.ct3D)
            {
                // Each series takes a lane 1.2 item widths deep, plus half a width, e.g. ItemWidth
                // 0.5 and 3 series give 1.8 + 0.25 = 2.05, matching the per-series Z step in
                // PlaceLineItems.
                depth = ItemWidth * 1.2f * CurDataSeriesCount;
                depth += ItemWidth * 0.5f;
            }
            // Rotates X labels a quarter turn (π/2 radians).
            CurAxis.XLabelAngle = (float)(Math.PI / 2);

            base.UpdateAxis(trans, depth);
        }

        //override super class
        public override void PlaceDataItems(Transitioner trans)
        {
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);
                // Order matters: the untransitioned pass places only new items at near-zero
                // height, so the animated pass then grows them from the baseline.
                PlaceLineItems(null, true);
                PlaceLineItems(trans, false);
            }
        }

        /// <summary>
        /// Computes each item's segment for every series and row; trans null means set immediately,
        /// and setPositionForNewItems restricts the pass to new items with flattened heights.
        /// </summary>
        void PlaceLineItems(Transitioner trans, bool setPositionForNewItems)
        {
            if (CurDataTable == null) return;
            RectangleF sz = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float w = (sz.Width - margin * 2);
            if (IsTimeLine)
                ItemWidth = w / TimeLineDays;
            else ItemWidth = w / CurDataTable.Rows.Count;
            // 2D lines are nearly flat in depth, while 3D ribbons are as deep as they are wide.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = 0.01f;
            else
                ItemDepth = ItemWidth;

            float maxY = sz.Height;  // the largest y that any item may take on.
            float y = 1;
            // Pixel sizes are turned into axis units so line thickness and clamped length stay
            // constant on screen.
            float thinnestWidth = 3 * framework.GetUnitsPerPixel();
            float thickestWidth = 12 * framework.GetUnitsPerPixel();
            float longestLength = 10 * framework.GetUnitsPerPixel(); // 10 pixels is the longest allowed length of the width of a segment.
            int curRow = 0;

            float clusterX = sz.X + margin;
            float clusterY = sz.Y + 0.02f;
            float clusterZ = ItemDepth * -1;
            float x = clusterX;
            float z = clusterZ;
            float thisItemX;
            float thisLineWidth = ItemWidth;
            int itemAlpha;
            float nextItemYOffset;
            float thisItemYOffset;
            // Overlapping 3D ribbons are drawn with alpha 125, everything else opaque.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1) itemAlpha = 125; else itemAlpha = 255;
            VisData nextItem;

            for (int series = 0; series < CurDataSeriesList.Count; series++)
            {
                List<VisData> dataList = CurDataSeriesList[series];
                int itemCol = DataSeriesIndexToColumnIndex(series);
                for (curRow = 0; curRow < CurDataTable.Rows.Count; curRow++)
                {
                    // Items are looked up by id rather than by row index, so the item list order
                    // can differ from the current display order.
                    int itemId = GetIdFromRow(curRow);
                    Vector3D curPos;
                    VisData item = dataList[itemId];
                    item.DisplayRow = curRow;
                    item.Series = series;
                    //////////Get the value, so we can calculate the line segment length.
                    object val = CurDataTable.Rows[curRow][itemCol];
                    thisItemYOffset = 0;
                    // A DBNull cell is charted as 0.
                    float curValue = (val is DBNull) ? 0 : Convert.ToSingle(val);
                    // Besides the height, ItemHeightFromValue may set thisItemYOffset, which
                    // becomes the segment's vertical base.
                    y = ItemHeightFromValue(curValue, series, curRow, maxY, ref thisItemYOffset);
                    if (setPositionForNewItems) y = 0.001f;
                    // When mirrored, the base is measured down from the top of the axis instead of
                    // up from the bottom.
                    if (Mirror)
                        clusterY = sz.Y + sz.Height - y - thisItemYOffset;
                    else
                        clusterY = sz.Y + thisItemYOffset;
                    item.TargetHeight = y;
                    float thisHeight = y;
                    /////////get the value of the next item and calculate the height of the line.
                    float nextHeight = 0;
                    thisLineWidth = ItemWidth;
                    nextItemYOffset = 0;
                    // By default the segment ends one ItemWidth to the right; the last row keeps
                    // this because it has no next point.
                    thisItemX = x + ItemWidth;
                    if (curRow < CurDataTable.Rows.Count - 1)
                    {
                        object nextval = CurDataTable.Rows[curRow + 1][itemCol];
                        float nextValue = (nextval is DBNull) ? 0 : Convert.ToSingle(nextval);
                        nextHeight = ItemHeightFromValue(nextValue, series, curRow + 1, maxY, ref nextItemYOffset);
                        
                        if (setPositionForNewItems) nextHeight = 0.001f;
                        // The rise is relative to this point, e.g. height 2 and next height 3.5
                        // give 1.5, or -1.5 when mirrored.
                        nextItemYOffset = Mirror ? -(nextHeight - thisHeight) : (nextHeight - thisHeight);
                        // Stacked charts add the change in stack base, e.g. a base going from 1 to
                        // 1.4 adds 0.4, so the segment ends on the next row's stacked top.
                        if (CurChartType == ChartType.ct2DStacked)
                        {
                            float stackBase = GetStackingYAdjustment(series, curRow);
                            float nextStackBase = GetStackingYAdjustment(series, curRow + 1);
                            nextItemYOffset += Mirror ? -(nextStackBase - stackBase) : (nextStackBase - stackBase);
                        }
                        if (IsTimeLine)
                            thisItemX = clusterX + ((sz.Width - margin * 2) * GetTimeLinePercent(curRow + 1));
                    }
                    if (IsTimeLine)
                    {
                        x = clusterX + ((sz.Width - margin * 2) * GetTimeLinePercent(curRow));
                        // On a timeline the last row's segment has zero width.
                        if (curRow == CurDataTable.Rows.Count - 1) thisItemX = x;
                    }

                    thisLineWidth = thisItemX - x;
                    // Non-timeline segments that would cross the right margin are clamped to
                    // longestLength.
                    if ((IsTimeLine) || (x + thisLineWidth <= sz.X + sz.Width - margin))
                    {
                        //we are not drawing past the right margin.
                        if (IsTimeLine)
                        {
                            // Moves x by half the difference between this segment's width and the
                            // per-day width.
                            x -= ItemWidth * 0.5f;
                            x += (thisLineWidth *0.5f);
                        }
                    }
                    else
                    {
                        //we are trying to draw past the right margin.  Shrink it down
                        thisLineWidth = longestLength;
                    }

                    // Outside a timeline the position passed on is the segment's horizontal
                    // midpoint.
                    float thisXOffset = IsTimeLine ? 0 : thisLineWidth * 0.5f;
                    curPos = item.Position;
                    // The seeding pass touches only new items; the animated pass updates every
                    // item.
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        // A zero-height point with a rise to its neighbour is given height 0.1.
                        if (y == 0 && nextItemYOffset != 0) y = 0.1f;
                        // Steep segments, rising more than four times their width, use the thick
                        // pen, e.g. width 0.5 and rise 2.5 give 12 pixels, otherwise 3.
                        float lineThickness = (Math.Abs(nextItemYOffset) > thisLineWidth * 4) ? thickestWidth : thinnestWidth;
                        animateToLine(trans, item, x + thisXOffset, clusterY, clusterZ, thisLineWidth, y, ItemDepth, itemAlpha, nextItemYOffset, lineThickness);
                    }
                    // x steps by one ItemWidth per row; timelines recompute it from
                    // GetTimeLinePercent on the next row.
                    x += ItemWidth;

                }
                // Moves the next series one lane back, matching the depth reserved in UpdateAxis.
                if (CurChartType == ChartType.ct3D)
                {
                    clusterZ -= ItemWidth * 1.2f; //leave some space
                }
                x = clusterX;
                
            }
        }

        /// <summary>
        /// Colours the item by its series column; with no transitioner it writes shape values to
        /// the item directly, otherwise it records them on the item's transition.
        /// </summary>
        private void animateToLine(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha, float yOffset, float lineThickness)
        {
            System.Windows.Media.Color c = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));

            if (trans == null)
            {
                item.SetAspect(1, 1, ItemDepth);
                item.Color = c;
                item.XValue = width;
                item.YValue = height;
                item.LineYOffset = yOffset;
                item.LineThickness = lineThickness;
                item.SetPosition(x, y, z);
                item.Alpha = (byte)inAlpha;
                // Debug output is emitted only for blue items.
                if (item.Color == Colors.Blue) Debug.WriteLine("animateToLine height: " + height);
            }
            else
            {
                ItemTransition t = trans[item];
                t.Init["DeferNewMesh"] = true;
                t.Init["LineThickness"] = lineThickness;
                t.Init["LineYOffset"] = yOffset;
                t.Init["XValue"] = width;
                t.Init["YValue"] = height;
                t["Shape"] = ShapeType.Polyline;
                t["Color"] = c;
                t["Scale"] = new Vector3D(1, 1, 1);
                t["ZRotation"] = 0;
                t["Position"] = new Vector3D(x, y, z);
                t["Alpha"] = inAlpha;
                t["Aspect"] = new Vector3D(1, 1, depth);
            }
        }

        public override void OnResize()
        {
            base.OnResize();
            // Lays out the axis and items again for the new size, passing 0 rather than a
            // Transitioner.
            UpdateAxis(0, 0);
            PlaceDataItems(0);
        }
    }
}
