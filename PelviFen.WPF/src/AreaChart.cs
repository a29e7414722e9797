/*
 * Lays out flat and 3D area charts, plain or stacked, on top of the shared Visualization layout.
 * UpdateAxis sizes one slot per row from the axis width minus fixed side margins, and picks an
 * axis depth: a small fixed one for flat charts, or one that grows with the series count for 3D.
 * PlaceDataItems runs the base placement and then PlaceAreaItems. That walks every series and row,
 * works out each item's height, stacking base and slope toward the next row, and passes the result
 * to animateToArea. animateToArea writes the values straight onto the item when no Transitioner is
 * given, and records them in the transition otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Windows.Media;
using System.Windows.Media.Media3D;

using VeldaRia;

namespace PelviFen.WPF
{
    /// <summary>
    /// 2D area and stacked area charts (part of PelviFenWpf library)
    /// </summary>
    public class AreaChart : Visualization
    {
        #region Constructors
        /// <summary>
        /// Create and initialize area chart visualization
        /// </summary>
        public AreaChart(VisFramework vf,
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
        /// Create and initialize basic area chart visualization
        /// </summary>
        /// <param name="leftPercent">Layout coordinates as percentage of view width/height</param>
        public AreaChart(VisFramework vf,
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
        /// Get supported names of area chart visualizations
        /// </summary>
        static public List<string> GetSupportedVisualizations()
        {
            // These strings must match the cases in GetChartType exactly, since that method
            // switches on them.
            return new List<string> { "Area Chart",
                                      "3D Area Chart",
                                      "Stacked Area Chart",
                                      "3D Stacked Area Chart" } ;
        }
        /// <summary>
        /// Any name not listed, including a different casing, falls to ctNotSupported, and so does
        /// a null string.
        /// </summary>
        static public ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Area Chart":
                    return ChartType.ct2D;
                case "3D Area Chart":
                    return ChartType.ct3D;
                case "Stacked Area Chart":
                    return ChartType.ct2DStacked;
                case "3D Stacked Area Chart":
                    return ChartType.ct3DStacked;
                default:
                    return ChartType.ctNotSupported;
            }
        }
        #endregion Static methods
        #region Properties
        public override DirectManipulationTypeEnum DirectManipulationType
        {
            // Area items cannot be dragged in any of the four chart types.
            get { return DirectManipulationTypeEnum.dmNone; }
        }
        #endregion Properties
        #region Methods

        /// <summary>
        /// Get current size of fixed left and right border margins in framework units
        /// </summary>
        public override float GetXMargin()
        {
            // Converts the fixed pixel margin to framework units, so the border keeps its
            // on-screen size when units per pixel change.
            return MarginPixels * framework.GetUnitsPerPixel();
        }
        /// <summary>
        /// Setup layout space, items, axes, and labels
        /// </summary>
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            // The incoming depth is discarded: flat types keep 0.1, and the 3D types overwrite it
            // below.
            depth = .1f;
            System.Drawing.RectangleF r = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float width = r.Width - (margin * 2.0f);
            if (IsTimeLine)
            {
                // Timeline charts divide the width by the day count, so slots follow dates rather
                // than row positions.
                ItemWidth = width / TimeLineDays;
            }
            else if (CurDataTable != null && CurDataTable.Rows.Count > 0)
            {
                // For example, a usable width of 10 units over 20 rows gives an ItemWidth of 0.5.
                ItemWidth = width / CurDataTable.Rows.Count;
            }
            else
            {
                // With no table or no rows this fallback keeps ItemWidth finite instead of
                // dividing by zero.
                ItemWidth = .1f;
            }
            if (CurChartType == ChartType.ct3D)
            {
                int dataSeriesCount = CurDataSeriesList.Count;
                // Each series gets a slab 1.2 item widths deep, plus half a width spare; ItemWidth
                // 0.5 with 3 series gives 1.8 + 0.25 = 2.05. PlaceAreaItems steps z back by the
                // same 1.2 widths per series.
                depth = ItemWidth * 1.2f * dataSeriesCount;
                depth += ItemWidth * 0.5f;
            }
            else if (CurChartType == ChartType.ct3DStacked)
            {
                // Stacked 3D series share a single slab, so the depth does not scale with the
                // series count.
                depth = ItemWidth * 1.2f;
            }
            // X labels are turned a quarter turn, π/2 radians.
            CurAxis.XLabelAngle = (float)Math.PI / 2f;
             

            base.UpdateAxis(trans, depth);
        }
        public override void PlaceDataItems(Transitioner trans)
        {
            // While layout is suspended, neither base nor area placement runs.
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);
                // Passing false places every item, new or existing, at its real computed height.
                PlaceAreaItems(trans, false);
            }
        }

        /// <summary>
        /// When setPositionForNewItems is true, new items start at a height of 0.001, every slope
        /// target is 0.001, and only new items are placed.
        /// </summary>
        private void PlaceAreaItems(Transitioner trans, bool setPositionForNewItems)
        {
            if (CurDataTable == null)
                return;
            var axisSize = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float width = axisSize.Width - (margin * 2.0f);
            if (IsTimeLine)
            {
                ItemWidth = width / TimeLineDays;
            }
            else
            {
                // Recomputes ItemWidth the same way UpdateAxis does, so placement matches the
                // current axis size.
                ItemWidth = width / CurDataTable.Rows.Count;
            }
            // Flat charts get an almost zero item depth; 3D items are as deep as they are wide.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = .01f;
            else
                ItemDepth = ItemWidth;
            float maxHeight = axisSize.Height;
            float itemHeight = 1f;
            // Ten pixels in framework units, used as the width of a slice that would cross the
            // right margin.
            float marginValue = 10f * framework.GetUnitsPerPixel();
            int id;
            int row = 0;
            float x = axisSize.X + margin;
            float y = axisSize.Y + itemHeight + .02f;
            float z = -ItemDepth;
            float rowX = x;
            float currentX = rowX;
            float currentWidth = ItemWidth;
            float yOff = 0f;
            float yLowOff = 0f;
            float nextY;
            int alpha = 255;

            // Overlapping 3D series are drawn half transparent so the series behind stay visible.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                alpha = 125;
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
            {
                // Flat series start 0.1 back per series and come 0.1 forward each, so later series
                // draw in front of earlier ones without z-fighting.
                z = -0.1f * CurDataSeriesList.Count;
            }
            bool fStacked = CurChartType == ChartType.ct2DStacked || CurChartType == ChartType.ct3DStacked;
            for (int ds = 0; ds < CurDataSeriesList.Count; ds++)
            {
                List<VisData> seriesList = CurDataSeriesList[ds];
                // Each series index maps to one table column, which supplies the cell values and
                // the colour.
                int columnIndex = DataSeriesIndexToColumnIndex(ds);
                for (row = 0; row < CurDataTable.Rows.Count; row++)
                {

                    // Rows map to ids, so a reordered table changes DisplayRow while each VisData
                    // stays bound to its id.
                    id = GetIdFromRow(row);
                    VisData item = seriesList[id];
                    item.DisplayRow = row;
                    item.Series = ds;
                    Vector3D pos = item.Position;

                    object cell = CurDataTable.Rows[row][columnIndex];
                    float stackVal = 0f;
                    // DBNull counts as 0; any other cell goes through Convert.ToSingle.
                    float cellValue = (cell is DBNull) ? 0f : Convert.ToSingle(cell);
                    // stackVal comes back by ref as the height of the series beneath this one at
                    // this row. It must be added at 218 before the next-row call at 227 overwrites
                    // it.
                    float newHeight = ItemHeightFromValue(cellValue, ds, row, maxHeight, ref stackVal);
                    if (setPositionForNewItems && item.NewItem)
                    {
                        newHeight = 0.001f;
                    }
                    y = axisSize.Y + 0.02f;
                    item.TargetHeight = newHeight;
                    if (fStacked)
                    {
                        y += stackVal ;
                    }
                    // nextY defaults to the item's own height, so the last row keeps a flat top
                    // with yOff 0.
                    nextY = newHeight;
                    yOff = yLowOff = 0;
                    float newX = currentX + ItemWidth;
                    if (row < CurDataTable.Rows.Count - 1)
                    {
                        object nextCell = CurDataTable.Rows[row + 1][columnIndex];
                        float nextCellValue = (nextCell is DBNull) ? 0f : Convert.ToSingle(nextCell);
                        nextY = ItemHeightFromValue(nextCellValue, ds, row + 1, maxHeight, ref stackVal);
                        if (setPositionForNewItems)
                        {
                            nextY = 0.001f;
                        }
                        // yOff is the rise of the top edge across the slot: heights 2 then 3 give
                        // yOff = 1.
                        yOff = nextY - newHeight;

                        if (fStacked && ds > 0)
                        {
                            // In stacked charts the base under a series also changes between rows.
                            // If the base goes from 1 to 1.5, both the top and bottom offsets grow
                            // by 0.5.
                            float prevStackVal = GetStackingYAdjustment(ds, row);
                            float nextStackVal = GetStackingYAdjustment(ds, row + 1);
                            yOff += nextStackVal - prevStackVal;
                            yLowOff += nextStackVal - prevStackVal;
                        }
                        if (IsTimeLine)
                            newX = x + (axisSize.Width - (margin * 2.0f)) * GetTimeLinePercent(row + 1);
                    }

                    if (IsTimeLine)
                    {
                        // The slot start comes from this row's position along the timeline.
                        currentX = x + (axisSize.Width - (margin * 2.0f)) * GetTimeLinePercent(row);
                        // The last timeline row gets zero width because it has no following date
                        // to reach.
                        if (row == CurDataTable.Rows.Count - 1)
                            newX = currentX;
                    }
                    currentWidth = newX - currentX; // setup so that subsequent row piece will meet with this column's piece
                    if (IsTimeLine)
                    {
                        // center items at their dates, but allow the last item to fit entirely
                        currentX -= ItemWidth * 0.5f;
                        currentX += currentWidth * 0.5f;
                    }
                    else if ((currentX + currentWidth) > axisSize.X + axisSize.Width - margin)
                    {
                        // In row order, a slice that would pass the right margin shrinks to the
                        // ten-pixel width.
                        currentWidth = marginValue;
                    }

                    // Outside timelines the position passed on is the centre of the slot.
                    float offset = IsTimeLine ? 0 : currentWidth * 0.5f;
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        // A zero-height item whose edges slope is raised to 0.1, so the sloped
                        // piece still has height.
                        if (newHeight == 0 && (yLowOff != 0 || yOff != 0))
                            newHeight = .1f;
                        animateToArea(trans, item, currentX + offset, y, z, currentWidth, newHeight, ItemDepth, alpha, yOff, yLowOff);
                    }
                    // Advances by ItemWidth, not currentWidth, so the shrunken last slice does not
                    // shift later slots.
                    currentX += ItemWidth;
                }
                if (CurChartType == ChartType.ct3D)
                {
                    // Each further 3D series is moved one 1.2-width slab back, matching the depth
                    // set in UpdateAxis.
                    z -= (ItemWidth * 1.2f);
                }
                else if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                {
                    z += 0.1f;
                }

                // The next series starts again at the left margin.
                currentX = x;
            }
        }

        private void animateToArea(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha, float yOffset, float yLowerOffset)
        {
            // The colour comes from the item's column, so every row of a series shares one colour.
            Color col = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            if (trans == null)
            {
                // Without a transition the values are written straight onto the item.
                item.SetAspect(1f, 1f, depth);
                item.Color = col;
                item.XValue = width;
                item.YValue = height;
                item.AreaYOffset = yOffset;
                item.AreaYLowerOffset = yLowerOffset;
                item.SetPosition(x, y, z);
                item.Alpha = (byte)inAlpha;
            }
            else
            {
                // Width, height and the two offsets go into Init, while shape, colour, position,
                // alpha and aspect are set as transition properties.
                ItemTransition ti = trans[item];
                ti.Init["DeferNewMesh"] = true;
                ti.Init["AreaYOffset"] = yOffset;
                ti.Init["AreaYLowerOffset"] = yLowerOffset;
                ti.Init["XValue"] = width;
                ti.Init["YValue"] = height;
                ti["Shape"] = ShapeType.Area;
                ti["Color"] = col;
                ti["Scale"] = new Vector3D(1f, 1f, 1f);
                ti["ZRotation"] = 0;
                ti["Position"] = new Vector3D(x, y, z);
                ti["Alpha"] = inAlpha;
                ti["Aspect"] = new Vector3D(1f, 1f, depth);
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
            // The axis is updated before the items, because item placement reads the axis size.
            PlaceDataItems(0f);
        }
        #endregion Methods
    }
}
