/*
 * Draws an area chart in which each table row of each series becomes one segment of a filled band,
 * in 2D, 3D or stacked form. GetSupportedVisualizations and GetChartType map the menu names to a
 * ChartType. UpdateAxis sizes the axis depth for the 3D modes. PlaceDataItems runs the base
 * placement and then PlaceAreaItems, which takes each series and row, works out the segment's
 * height and how far its top edge rises or falls toward the next row, and passes the result to
 * animateToArea. ItemWidth is computed the same way in UpdateAxis and in PlaceAreaItems, so
 * placement does not depend on the axis having been updated first. OnResize repeats the axis
 * update and the placement.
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
    public class AreaChart : Visualization
    {
        //*****************************************************************************
        public AreaChart(VisFramework vf,
            float leftPercent, float topPercent, float widthPercent, float heightPercent,   // location of the visualization in the window in percentages
            DataTable table, List<int> columnList,                      // from which to create data items
            FloContainer dataItemContainer, List<List<VisData>> dataSeriesList,             // container in which to make the new data items
                                                                                            //                                   and the actual list of the ones we're adding here
            Axis previousAxis,                                          // axis of previously living visualization, if any
            bool enableXAxisLabels, bool enableYAxisLabels,             // in case we want to override the default of having all axes labels displayed
            AxisScale axScale,                                          // linear or log                                                
            ChartType ctype,                                           // 2d or 3d representation
            object arg)                                               // optional argument, specific to the type of viz
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent,
            table, columnList, dataItemContainer, dataSeriesList, previousAxis,
            enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
        }
        /// <summary>
        /// Short constructor: no item container, series list or previous axis is passed; both axis
        /// label sets are enabled and the scale is linear.
        /// </summary>
        public AreaChart(VisFramework vf,
            float leftPercent, float topPercent, float widthPercent, float heightPercent,   // location of the visualization in the window in percentages
            DataTable table, List<int> columnList,                      // from which to create data items
            ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent,
            table, columnList, null, null, null, true, true,
            AxisScale.Linear, ctype, null)
        {
        }
        /// <summary>
        /// These names must match the cases in GetChartType exactly, since that switch is what
        /// turns a chosen name into a ChartType.
        /// </summary>
        public static new List<string> GetSupportedVisualizations()
        {
            List<string> list = new List<string>();
            list.Add("Area Chart");
            list.Add("3D Area Chart");
            list.Add("Stacked Area Chart");
            list.Add("3D Stacked Area Chart");
            return list;
        }
        /// <summary>
        /// Any name not listed, including different letter case, falls through to ctNotSupported.
        /// </summary>
        public static new ChartType GetChartType(string visualizationName)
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
            }
            return ChartType.ctNotSupported;
        }
        /// <summary>
        /// Area segments cannot be dragged or resized directly.
        /// </summary>
        public override DirectManipulationTypeEnum DirectManipulationType 
        { 
            get
            {
                return DirectManipulationTypeEnum.dmNone;
            }
        }
        /// <summary>
        /// Converts the pixel margin to world units, so the margin stays the same on screen at any
        /// zoom.
        /// </summary>
        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }
        /// <summary>
        /// The incoming depth is discarded; 0.1 is kept for the 2D modes and replaced below for the
        /// 3D ones.
        /// </summary>
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            depth = 0.1f;
            RectangleF b = CurAxis.GetAxisSize();
            float marginx = GetXMargin();
            // Usable width is the axis width minus a margin on each side; for example, a width of
            // 10 with a margin of 0.5 over 6 rows gives an ItemWidth of 1.5.
            float totalWidth = b.Width - marginx * 2.0f;
            if (IsTimeLine)
                ItemWidth = totalWidth / TimeLineDays;
            else
                ItemWidth = totalWidth / CurDataTable.Rows.Count;
            // Each 3D series gets a slot 1.2 item widths deep, plus half a width at the front;
            // with ItemWidth 1.5 and 3 series, depth = 5.4 + 0.75 = 6.15.
            if (CurChartType == ChartType.ct3D)
            {
                int seriesCount = CurDataSeriesList.Count;
                depth = ItemWidth * 1.2f * seriesCount;
                depth += ItemWidth * 0.5f;      // assume that there is going to be a margin on the front edge as well
            }
            else if (CurChartType == ChartType.ct3DStacked)
            {
                // Stacked 3D series share one slab, so the depth is one slot whatever the series
                // count.
                depth = ItemWidth * 1.2f;
            }
            // X labels are turned a quarter turn (π/2) so that one label per row fits.
            CurAxis.XLabelAngle = (float)Math.PI / 2.0f;
            base.UpdateAxis(trans, depth);
        }
        public override void PlaceDataItems(Transitioner trans)
        {
            // While layout is suspended, neither the base placement nor the area placement runs.
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);
                PlaceAreaItems(trans, false);
            }
        }
        private void PlaceAreaItems(Transitioner trans, bool setPositionForNewItems)
        {
            RectangleF b = CurAxis.GetAxisSize();
            float marginx = GetXMargin();
            float totalWidth = b.Width - marginx * 2.0f;
            if (IsTimeLine)
                ItemWidth = totalWidth / TimeLineDays;
            else
                ItemWidth = totalWidth / CurDataTable.Rows.Count;
            // 2D sheets get a near-flat depth of 0.01, while 3D segments are as deep as they are
            // wide.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = 0.01f;
            else
                ItemDepth = ItemWidth;
            float h = b.Height; // full height of the axis

            float itemHeight = 1.0f;
            // Fallback width of 10 pixels in world units, used when a segment would run past the
            // right margin.
            float minItemWidth = 10.0f * framework.GetUnitsPerPixel();
            int i = 0;
            int column;
            float px = b.X + marginx;
            float py = b.Y + itemHeight + .02f;
            float pz = ItemDepth * -1.0f;
            float x = px;
            float y = py;
            float z = pz;
            float xLeft = x;
            float itemWidth = ItemWidth;
            float itemTopHeight = 0;
            float itemBottomHeight = 0;
            int alpha = 255;
            const int MAX_3D_ALPHA = 125;
            // When a 3D chart has more than one series, alpha drops to 125 so that series further
            // back show through.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                alpha = MAX_3D_ALPHA;
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
            {
                // 2D series are spread in z by 0.1 each so the flat sheets don't z-fight, and
                // the first series sits furthest back.
                pz = -0.1f * CurDataSeriesList.Count;
            }
            // Stacked modes raise each segment by the offset returned from ItemHeightFromValue and
            // follow the baseline of the series below.
            bool stacked = CurChartType == ChartType.ct2DStacked || CurChartType == ChartType.ct3DStacked;
            for (int series = 0; series < CurDataSeriesList.Count; series++)
            {
                // Series lists are indexed by item id, not by display row, so the row is turned
                // into an id before the lookup.
                List<VisData> dataSeries = CurDataSeriesList[series];
                // column holds the index of the table column that backs this
                // series.
                column = DataSeriesIndexToColumnIndex(series);
                for (i = 0; i < CurDataTable.Rows.Count; i++)
                {
                    int itemId = GetIdFromRow(i);
                    Vector3D r;
                    VisData item = dataSeries[itemId];
                    // DisplayRow and Series are stored on the item, and animateToArea later reads
                    // Series to pick the colour.
                    item.DisplayRow = i;
                    item.Series = series;
                    r = item.Position;
                    object obj = CurDataTable.Rows[i][column];
                    float itemOffsetHeight = 0.0f;
                    // A DBNull cell is plotted as 0.
                    float val = (obj is DBNull) ? 0 : (float)Convert.ToDouble(obj);
                    // Returns the segment height for this value; through the ref argument it also
                    // gives the stacking offset of this row.
                    itemHeight = ItemHeightFromValue(val, series, i, h, ref itemOffsetHeight);
                    // New items placed with setPositionForNewItems start almost flat, at 0.001.
                    if (setPositionForNewItems && item.NewItem)
                        itemHeight = 0.001f;
                    // The baseline sits 0.02 above the bottom of the axis, and stacked modes add
                    // the offset of the series below.
                    y = b.Y + .02f;
                    item.TargetHeight = itemHeight;
                    if (stacked)
                        y += itemOffsetHeight;
                    float thisHeight = itemHeight;
                    // Top and bottom slopes are reset for each row, so the last row, which has no
                    // next row, keeps a level top.
                    itemBottomHeight = itemTopHeight = 0;
                    // By default the segment's right edge is one ItemWidth to the right of its
                    // left edge.
                    x = xLeft + ItemWidth;

                    // For every row but the last, the top edge slopes to the next row's height; a
                    // height of 2 followed by 3 gives itemTopHeight = 1.
                    if (i < CurDataTable.Rows.Count - 1)
                    {
                        obj = CurDataTable.Rows[i + 1][column];
                        val = (obj is DBNull) ? 0 : (float)Convert.ToDouble(obj);
                        thisHeight = ItemHeightFromValue(val, series, i + 1, h, ref itemOffsetHeight);
                        if (setPositionForNewItems)
                            thisHeight = 0.001f;
                        itemTopHeight = thisHeight - itemHeight;
                        // For stacked series above the first, the change in the baseline beneath
                        // is added to both edges; baselines of 1 and 1.5 raise the top and the
                        // bottom by 0.5.
                        if (stacked && series > 0)
                        {
                            float top0 = GetStackingYAdjustment(series, i);
                            float top1 = GetStackingYAdjustment(series, i + 1);
                            itemTopHeight += top1 - top0;
                            itemBottomHeight += top1 - top0;
                        }
                        // On a timeline the right edge sits at the next row's date fraction rather
                        // than one fixed step along.
                        if (IsTimeLine)
                            x = px + (b.Width - marginx * 2.0f) * GetTimeLinePercent(i + 1);
                    }
                    if (IsTimeLine)
                    {
                        // The left edge comes from this row's date fraction; the last row gets x
                        // equal to xLeft, which makes its width zero.
                        xLeft = px + (b.Width - marginx * 2.0f) * GetTimeLinePercent(i);
                        if (i == CurDataTable.Rows.Count - 1)
                            x = xLeft;
                    }
                    // Width is the distance between the edges; outside a timeline this equals
                    // ItemWidth unless the clamp below applies.
                    itemWidth = x - xLeft;
                    if (IsTimeLine)
                    {
                        // Net shift of half the difference between the real and the nominal width;
                        // with ItemWidth 1 and itemWidth 2, xLeft moves right by 0.5.
                        xLeft -= ItemWidth * .5f;
                        xLeft += itemWidth * .5f;
                    }
                    else if (xLeft + itemWidth > b.X + b.Width - marginx)
                    {
                        itemWidth = minItemWidth;
                    }

                    // Outside a timeline the position passed on is the segment's centre, half its
                    // width to the right of its left edge.
                    float xOffset = IsTimeLine ? 0 : itemWidth * .5f; // timeline is the only vis that needs to have this extra centering adjustment
                    // With setPositionForNewItems set, only new items are moved; in a normal
                    // placement every item is moved.
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        // A zero-height segment with a sloped edge is given height 0.1 so that it
                        // still shows.
                        if (itemHeight == 0 && (itemBottomHeight != 0 || itemTopHeight != 0))
                            itemHeight = .1f;
                        animateToArea(trans, item, xLeft + xOffset, y, pz, itemWidth, itemHeight, ItemDepth, alpha,
                            itemTopHeight, itemBottomHeight);
                    }
                    // Moves to the next row's left edge; on a timeline the next pass recomputes it
                    // from the date fraction.
                    xLeft = xLeft + ItemWidth;
                }
                // After each series, 3D moves the next one 1.2 widths further back, while 2D moves
                // it 0.1 forward, so with pz starting at -0.1 × count the first series ends up
                // furthest back.
                if (CurChartType == ChartType.ct3D)
                {
                    pz = pz - ItemWidth * 1.2f;
                }
                else if ((CurChartType == ChartType.ct2D) || (CurChartType == ChartType.ct2DStacked))
                {
                    pz = pz + 0.1f;
                }
                // Each series starts again at the left margin.
                xLeft = px;
            }
        }
        /// <summary>
        /// With no transitioner, the values are written to the item at once; otherwise they are
        /// queued on the item's transition.
        /// </summary>
        private void animateToArea(Transitioner trans, VisData item, float x, float y, float z, 
            float width, float height, float depth, int inAlpha, float yOffset, float yLowerOffset)
        {
            // Colour comes from the table column behind the item's series, so every segment of a
            // series shares one colour.
            System.Windows.Media.Color color = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            if (trans == null)
            {
                // Only the z aspect is set to the depth; the width and height are carried in
                // XValue and YValue.
                item.SetAspect(1d, 1d, depth);
                item.Color = color;
                item.XValue = width;
                item.YValue = height;
                item.AreaYOffset = yOffset;
                item.AreaYLowerOffset = yLowerOffset;
                item.SetPosition(x, y, z);
                item.Alpha = (byte)inAlpha;
            }
            else
            {
                // Width, height and both slope offsets go into t.Init, apart from the properties
                // set through the transition indexer below.
                ItemTransition t = trans[item];
                t.Init["DeferNewMesh"] = true;
                t.Init["AreaYOffset"] = yOffset;
                t.Init["AreaYLowerOffset"] = yLowerOffset;
                t.Init["XValue"] = width;
                t.Init["YValue"] = height;
                // Shape is set on every placement, so an item coming from another chart type takes
                // the area form.
                t["Shape"] = ShapeType.Area;
                t["Color"] = color;
                t["Scale"] = new Vector3D(1d, 1d, 1d);
                t["ZRotation"] = 0;
                t["Position"] = new Vector3D(x, y, z);
                t["Alpha"] = inAlpha;
                t["Aspect"] = new Vector3D(1d, 1d, depth);
            }
        }
        /// <summary>
        /// After a resize the axis is sized again before the items are placed, because placement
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
