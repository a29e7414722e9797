/*
 * Lays out one or more data series as bars or boxes inside the chart's axis rectangle, in 2D or
 * 3D, side by side or stacked. UpdateAxis and PlaceBarItems both recompute the shared mItemSpacing
 * from the axis width and row count, and that spacing then sets bar width, depth and x steps. Each
 * series walks every table row, turns the cell value into a height, and hands the box to
 * animateToBox. That method either sets it at once or queues it on a Transitioner. OnResize runs
 * the axis update before placement so the spacing is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Diagnostics;

using VeldaRia;
using System.Data;

namespace PelviFen
{
    public class BarChart : Visualization
    {
        /// <summary>
        /// Horizontal room given to each row; GetTimeLineWidth reads it, so it holds whatever value
        /// the last UpdateAxis or PlaceBarItems call stored.
        /// </summary>
        float mItemSpacing = 0;
        public BarChart(VisFramework vf, float leftPercent, float topPercent, 
            float widthPercent, float heightPercent,
            DataTable table, List<int> columnList, FloContainer dataItemContainer,
            List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels,
            bool enableYAxisLabels, AxisScale axScale, ChartType ctype, object arg) :
            base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            dataItemContainer, dataSeriesList, previousAxis,
            enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
        }

        /// <summary>
        /// Constructor that builds its own data items
        /// </summary>
        /// <param name="vf"></param>
        /// <param name="leftPercent"></param>
        /// <param name="topPercent"></param>
        /// <param name="widthPercent"></param>
        /// <param name="heightPercent"></param>
        /// <param name="table"></param>
        /// <param name="columnList"></param>
        public BarChart(VisFramework vf, float leftPercent, float topPercent,
            float widthPercent, float heightPercent,
            DataTable table, List<int> columnList, ChartType ctype) :
            base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            null, null, null, true, true, AxisScale.Linear, ctype, null)
        {
        }
        public static List<string> GetSupportedVisualizations()
        {
            List<string> supported = new List<string>();

            // These names are the ones GetChartType maps to a chart type.
            supported.Add("Bar Chart");
            supported.Add("3D Bar Chart");
            supported.Add("Stacked Bar Chart");
            supported.Add("3D Stacked Bar Chart");
            return supported;
        }

        public static ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Bar Chart":
                    return ChartType.ct2D;
                case "3D Bar Chart":
                    return ChartType.ct3D;
                case "Stacked Bar Chart":
                    return ChartType.ct2DStacked;
                case "3D Stacked Bar Chart":
                    return ChartType.ct3DStacked;
                // Any name not listed in GetSupportedVisualizations maps to ctNotSupported.
                default:
                    return ChartType.ctNotSupported;
            }
        }

        #region Layout

        public override DirectManipulationTypeEnum DirectManipulationType
        { get { return DirectManipulationTypeEnum.dmMoveResizeVertical; } }

        public override float GetXMargin()
        {
            // Margin is a fixed pixel count turned into scene units, so it stays the same on
            // screen whatever the chart size.
            return MarginPixels * framework.GetUnitsPerPixel();
        }

        public override float GetTimeLineWidth()
        {
            RectangleF axRect = CurAxis.GetAxisSize();
            // Uses the stored spacing, not a freshly computed one, so it depends on an earlier
            // UpdateAxis or placement pass.
            return axRect.Width - GetXMargin() * 2 - mItemSpacing;
        }

        public override void UpdateAxis(Transitioner trans, float depth)
        {
            // The incoming depth is ignored and replaced; 2D types keep this thin value.
            depth = .1f;
            RectangleF axRect = CurAxis.GetAxisSize();
            float leftMargin = GetXMargin();
            float graphWidth = axRect.Width - (leftMargin * 2);
            // Spacing here divides by the row count plus one, as PlaceBarItems does, so the axis
            // depth matches the rows the bars are placed in.
            if (IsTimeLine)
                mItemSpacing = graphWidth / TimeLineDays;
            else if (CurDataTable != null)
                mItemSpacing = graphWidth / (CurDataTable.Rows.Count + 1);
            else
                mItemSpacing = .1f;

            // Depth holds one slot per series in 3D: with spacing 20 and 3 series, 20 * 1.2 * 3 =
            // 72, matching the 1.2 step PlaceBarItems moves back per series.
            if (CurChartType == ChartType.ct3D)
                depth = mItemSpacing * 1.2f * CurDataSeriesCount;
            else if (CurChartType == ChartType.ct3DStacked)
                depth = mItemSpacing * 1.2f;
            // Turns x labels a quarter turn (pi/2 radians).
            CurAxis.XLabelAngle = (float)(Math.PI / 2);

            base.UpdateAxis(trans, depth);
        }
        #endregion

        #region Items
        protected override void InitDataItem(VisData item)
        {
            base.InitDataItem(item);
        }

        public override void PlaceDataItems(Transitioner trans)
        {
            if (IsLayoutSuspended)
                return;
            base.PlaceDataItems(trans);
            // false means every item is animated at its real height, not only new items.
            PlaceBarItems(trans, false);
        }

        void PlaceBarItems(Transitioner trans, bool setPositionForNewItems)
        {
            if (CurDataTable == null)
                return;
            RectangleF axRect = CurAxis.GetAxisSize();
            float leftMargin = GetXMargin();
            float graphWidth = axRect.Width - (leftMargin * 2);
            float timeLineWidth = GetTimeLineWidth();
            if (IsTimeLine)
                mItemSpacing = graphWidth / TimeLineDays;
            else
                mItemSpacing = graphWidth / (CurDataTable.Rows.Count + 1);

            // A bar fills 60% of its row slot, leaving a gap between rows.
            ItemWidth = mItemSpacing * .6f;
            
            // Side by side 2D series share one slot: spacing 20 gives ItemWidth 12, and with 3
            // series each bar is 4 wide.
            if (CurChartType == ChartType.ct2D)
                ItemWidth = ItemWidth / CurDataSeriesCount;
            // 2D bars get a near-flat depth; 3D bars are as deep as they are wide.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = .01f;
            else
                ItemDepth = ItemWidth;
            float yBase = axRect.Height;
            float itemHeight = 1;
            int srcRow = 0;
            int col;
            int s;
            // The first bar starts half a slot in from the margin, so it is centred in its row
            // slot.
            float x = axRect.X + leftMargin + mItemSpacing / 2;
            float y = .1f;
            float z = ItemDepth * -1;
            float curX = x;
            float curY = y;
            float curZ = z;
            float barY;
            int alpha = 255;
            // Several 3D series stand one behind another, so they are drawn half transparent.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                alpha = 125;

            for (s = 0; s < CurDataSeriesList.Count; s++)
            {
                List<VisData> series = CurDataSeriesList[s];
                col = DataSeriesIndexToColumnIndex(s);
                for (srcRow = 0; srcRow < CurDataTable.Rows.Count; srcRow++)
                {
                    int id = GetIdFromRow(srcRow);
                    // Items are looked up by the id mapped from the row, not by the row index.
                    VisData item = series[id];
                    item.DisplayRow = srcRow;
                    item.Series = s;
                    object rawValue = CurDataTable.Rows[srcRow][col];
                    float value;

                    barY = 0;

                    // Empty cells count as zero height.
                    value = (rawValue is DBNull) ? 0 : (float)Convert.ToDouble(rawValue);
                    // ItemHeightFromValue returns the height and sets barY, the bar's starting
                    // offset within the axis.
                    itemHeight = ItemHeightFromValue(value, s, srcRow, yBase, ref barY);

                    // In new-item mode the bar starts almost flat, so it can later grow from the
                    // baseline.
                    if (setPositionForNewItems)
                        itemHeight = 0.001f;

                    // Calculate the ypos.  If Mirror (bar grows downward), then grow down from top
                    if (Mirror)
                        curY = (axRect.Y + axRect.Height) - itemHeight - barY;
                    else
                        curY = (axRect.Y + barY);
                    
                    item.TargetHeight = itemHeight;
                    Vector3D pos = item.Position;

                    // Time lines place each row by its share of the time line width instead of
                    // stepping by the spacing.
                    if (IsTimeLine)
                        curX = x + timeLineWidth * GetTimeLinePercent(srcRow);

                    // In new-item mode only items flagged NewItem are moved; in normal mode every
                    // item is.
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        // Width is kept to at least 3 pixels so narrow bars stay visible.
                        float width = Math.Max(ItemWidth, 3 * framework.GetUnitsPerPixel());
                        animateToBox(trans, item, curX, curY, curZ, width, itemHeight, ItemDepth, alpha);
                    }

                    curX += mItemSpacing;
                }
                // After each series, 3D moves the next series back one slot in z, 2D shifts it
                // right by one bar width so bars sit next to each other, and stacked types keep
                // the same x and z.
                if (CurChartType == ChartType.ct3D)
                {
                    curZ -= mItemSpacing * 1.2f;
                }
                else if (CurChartType == ChartType.ct2D)
                {
                    x += ItemWidth;
                }
                curX = x;
            }
        }
        #endregion

        #region Debug
        public void animateToBox(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha)
        {
            // Colour comes from the item's series column, so every bar in a series shares one
            // colour.
            System.Windows.Media.Color color = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            // With no transitioner the item changes at once; otherwise each property is queued and
            // moves when the transitioner runs.
            if (trans == null)
            {
                item.SetPosition(x, y, z);
                item.Color = color;
                item.Alpha = (byte)inAlpha;
                item.SetAspect(1, 1, depth);
                // Width and height go into XValue and YValue, and depth into the z part of Aspect.
                item.XValue = width;
                item.YValue = height;
            }
            else
            {
                ItemTransition transition = trans[item];
                // Init entries are set at the start of the transition, not animated.
                transition.Init["DeferNewMesh"] = true;
                transition.Init["XValue"] = width;
                transition.Init["YValue"] = height;
                transition["Shape"] = ShapeType.Cube;
                transition["Color"] = color;
                transition["Scale"] = new System.Windows.Media.Media3D.Vector3D(1, 1, 1);
                transition["ZRotation"] = 0;
                transition["Position"] = new Vector3D(x, y, z);
                transition["Alpha"] = inAlpha;
                transition["Aspect"] = new Vector3D(1, 1, depth);
            }
        }
        #endregion
        public override void OnResize()
        {
            base.OnResize();
            // Axis comes first because it recomputes the spacing that placement uses.
            UpdateAxis(0, 0);
            PlaceDataItems(0);
        }
    }
}
