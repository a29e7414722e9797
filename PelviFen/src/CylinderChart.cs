/*
 * Draws bar-style charts built from cylinders, one per table row of each series: side by side in
 * 2D, one behind another in 3D, or raised by a stacking offset. UpdateAxis and PlaceCylinderItems
 * both set the shared field mItemSpacing, which GetTimeLineWidth also reads, so the spacing is
 * always whatever the last of these calls computed. Slots are laid out with one spare slot in
 * total, giving half a slot of padding at each end, and each cylinder takes 60% of its slot.
 * animateToCylinder applies the result at once or through a transition. The file also defines
 * VisGridLine, a box used as a grid line that does not take part in hit testing and can hold a
 * label.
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
    public class CylinderChart : Visualization
    {
        //*****************************************************************************
        public CylinderChart(VisFramework vf,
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
        public CylinderChart(VisFramework vf,
            float leftPercent, float topPercent, float widthPercent, float heightPercent,   // location of the visualization in the window in percentages
            DataTable table, List<int> columnList,                      // from which to create data items
            ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent,
            table, columnList, null, null, null, true, true,
            AxisScale.Linear, ctype, null)
        {
        }
        /// <summary>
        /// These names must match the cases in GetChartType exactly.
        /// </summary>
        public static new List<string> GetSupportedVisualizations()
        {
            List<string> list = new List<string>();
            list.Add("Cylinder Chart");
            list.Add("3D Cylinder Chart");
            list.Add("Stacked Cylinder Chart");
            list.Add("3D Stacked Cylinder Chart");
            return list;
        }
        public static new ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Cylinder Chart": 
                    return ChartType.ct2D;
                case "3D Cylinder Chart": 
                    return ChartType.ct3D;
                case "Stacked Cylinder Chart": 
                    return ChartType.ct2DStacked;
                case "3D Stacked Cylinder Chart": 
                    return ChartType.ct3DStacked;
            }
            return ChartType.ctNotSupported;
        }
        /// <summary>
        /// Cylinders can be moved and resized vertically by direct manipulation.
        /// </summary>
        public override DirectManipulationTypeEnum DirectManipulationType 
        { 
            get
            {
                return DirectManipulationTypeEnum.dmMoveResizeVertical;
            }
        }
        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }
        /// <summary>
        /// One slot spacing is taken off the usable width, so the item at fraction 1 still fits
        /// inside the margin.
        /// </summary>
        public override float GetTimeLineWidth()
        {
            RectangleF b = CurAxis.GetAxisSize();
            float totalWidth = b.Width - GetXMargin() * 2.0f - mItemSpacing;
            return totalWidth;
        }
        float mItemSpacing = 0.0f;
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            depth = 0.1f;
            RectangleF b = CurAxis.GetAxisSize();
            float marginx = GetXMargin();
            float totalWidth = b.Width - marginx * 2.0f;
            // Dividing by rows + 1 leaves half a slot spare at each end; a usable width of 9 over
            // 6 rows gives a spacing of about 1.29.
            if (IsTimeLine)
                mItemSpacing = totalWidth / TimeLineDays;
            else if (CurDataTable != null)
                mItemSpacing = totalWidth / (CurDataTable.Rows.Count + 1);
            else
                mItemSpacing = .1f; // Currently, this is only so that the web cylinder chart can have a starting size
            if (CurChartType == ChartType.ct3D)
            {
                // 3D depth is 1.2 spacings per series; unlike the area chart, no front margin is
                // added.
                depth = mItemSpacing * 1.2f * CurDataSeriesCount;
            }
            else if (CurChartType == ChartType.ct3DStacked)
            {
                depth = mItemSpacing * 1.2f;
            }
            CurAxis.XLabelAngle = (float)Math.PI / 2.0f;
            base.UpdateAxis(trans, depth);
        }
        protected override void InitDataItem(VisData item)
        {
            base.InitDataItem(item);
        }
        public override void PlaceDataItems(Transitioner trans)
        {
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);
                PlaceCylinderItems(trans, false);
            }
        }
        private void PlaceCylinderItems(Transitioner trans, bool setPositionForNewItems)
        {
            // With no table there is nothing to place.
            if (CurDataTable == null)
                return;
            RectangleF b = CurAxis.GetAxisSize();
            float marginx = GetXMargin();
            float totalWidth = b.Width - marginx * 2.0f;
            // This is read before mItemSpacing is recomputed below, so it uses the spacing from
            // the previous UpdateAxis or placement.
            float timeLineWidth = GetTimeLineWidth();
            if (IsTimeLine)
                mItemSpacing = totalWidth / TimeLineDays;
            else
                mItemSpacing = totalWidth / (CurDataTable.Rows.Count + 1);
            // A cylinder takes 60% of its slot; plain 2D splits that among the series so they
            // stand side by side, e.g. spacing 1.5 with 3 series gives 0.9 / 3 = 0.3.
            ItemWidth = mItemSpacing * .6f;
            if (CurChartType == ChartType.ct2D)
                ItemWidth = ItemWidth / CurDataSeriesCount;
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = 0.01f;
            else
                ItemDepth = ItemWidth;
            float h = b.Height; // full height of the axis
            float itemHeight = 1.0f;
            int i = 0;
            // The first cylinder sits at the left margin plus half a slot, which is the centre of
            // the first slot.
            float px = b.X + marginx + mItemSpacing / 2.0f;
            float py = 0.1f;
            float pz = ItemDepth * -1.0f;
            float x = px;
            float y = py;
            float z = pz;
            int alpha = 255;
            const int MAX_3D_ALPHA = 125;
            // When a 3D chart has more than one series, alpha drops to 125 so that series further
            // back show through.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                alpha = MAX_3D_ALPHA;
            for (int series = 0; series < CurDataSeriesList.Count; series++)
            {
                List<VisData> dataSeries = CurDataSeriesList[series];
                int column = DataSeriesIndexToColumnIndex(series);
                for (i = 0; i < CurDataTable.Rows.Count; i++)
                {
                    int itemId = GetIdFromRow(i);
                    Vector3D r;
                    VisData item = dataSeries[itemId];
                    item.DisplayRow = i;
                    item.Series = series;
                    object obj = CurDataTable.Rows[i][column];
                    float itemOffsetHeight = 0.0f;
                    double val = (obj is DBNull) ? 0 : Convert.ToDouble(obj);
                    itemHeight = ItemHeightFromValue((float)val, series, i, h, ref itemOffsetHeight);
                    // With setPositionForNewItems set, every height here becomes 0.001, not only
                    // the heights of new items.
                    if (setPositionForNewItems)
                        itemHeight = 0.001f;
                    // Mirrored charts hang cylinders down from the top of the axis, less the
                    // stacking offset; otherwise they rise from the axis bottom plus that offset.
                    if (Mirror)
                        y = b.Y + b.Height - itemHeight - itemOffsetHeight; // start at the bottom, don't go above the axis
                    else
                        y = b.Y + itemOffsetHeight;   // start at the axis
                    item.TargetHeight = itemHeight;
                    r = item.Position;
                    // On a timeline the position comes from the row's date fraction measured from
                    // the series start x, not from the fixed step.
                    if (IsTimeLine)
                        px = x + (timeLineWidth * GetTimeLinePercent(i));
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        // Width is never less than 3 pixels in world units, so the thin cylinders
                        // of dense charts stay visible.
                        float width = Math.Max(ItemWidth, 3 * framework.GetUnitsPerPixel());
                        animateToCylinder(trans, item, px, y, pz, width, itemHeight, ItemDepth, alpha);
                    }
                    // Moves to the next slot; on a timeline the next row overwrites this from its
                    // date fraction.
                    px = px + mItemSpacing;
                }
                // After each series, 3D moves the next one 1.2 spacings back, plain 2D moves it
                // one cylinder width right, and the stacked modes keep x and z so the series
                // overlap and are raised only by their offsets.
                if (CurChartType == ChartType.ct3D)
                {
                    pz = pz - mItemSpacing * 1.2f;
                }
                else if (CurChartType == ChartType.ct2D)
                {
                    x = x + ItemWidth;
                }
                // Each series starts again at its own base x.
                px = x;
            }
        }
        /// <summary>
        /// With no transitioner the values are written to the item at once; otherwise width and
        /// height go into t.Init and the rest is queued on the transition.
        /// </summary>
        public void animateToCylinder(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha)
        {
            System.Windows.Media.Color color = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            if (trans == null)
            {
                item.SetPosition(x, y, z);
                item.Color = color;
                item.Alpha = (byte)inAlpha;
                item.SetAspect(1d, 1d, depth);
                item.XValue = width;
                item.YValue = height;
            }
            else
            {
                ItemTransition t = trans[item];
                t.Init["XValue"] = width;
                t.Init["YValue"] = height;
                t["Shape"] = ShapeType.Cylinder;
                t["Color"] = color;
                t["Scale"] = new Vector3D(1d, 1d, 1d);
                t["ZRotation"] = 0;
                t["Position"] = new Vector3D(x, y, z);
                t["Alpha"] = inAlpha;
                t["Aspect"] = new Vector3D(1d, 1d, depth);
            }
        }
        public override void OnResize()
        {
            base.OnResize();
            this.UpdateAxis(0.0f, 0.0f);
            this.PlaceDataItems(0.0f);
        }
    }
    //*****************************************************************************
    class VisGridLine : FloBox
    {
        /// <summary>
        /// Optional label for the line; the class only stores it.
        /// </summary>
        private VisLabel _label;
        private Visualization _vis;
        //*****************************************************************************
        public VisLabel Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }
        //*****************************************************************************
        public VisGridLine(Visualization vis, float ax, float ay, float az, System.Windows.Media.Color color)
            : base(vis.PrimaryView, ax, ay, az, color)
        {
            // The owning visualization is kept; the base constructor receives only its
            // PrimaryView.
            _vis = vis;
            // ax, ay and az go to the base constructor, and the position starts at the origin.
            this.SetPosition(0.0f, 0.0f, 0.0f);
            // Grid lines are kept out of hit testing.
            hitTestEnabled = false;
        }
    }
}
