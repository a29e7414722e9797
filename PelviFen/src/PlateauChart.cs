/*
 * Draws each data series as a row of boxes, side by side, stacked, or staggered in depth for 3D,
 * over an axis sized by UpdateAxis. UpdateAxis and PlacePlateauItems derive ItemWidth the same
 * way, and the axis depth set in UpdateAxis matches the z step taken per 3D series. PlaceDataItems
 * runs PlacePlateauItems twice: first without a Transitioner to set new items in place at
 * near-zero height, then with one to animate every item to its real size. animateToPlateau either
 * applies values at once or records them in the Transitioner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Drawing;

using VeldaRia;


namespace PelviFen {
    public class PlateauChart:Visualization {
        public PlateauChart(VisFramework vf
            , float leftPercent, float topPercent, float widthPercent, float heightPercent
            , DataTable table, List<int> columnList
            , FloContainer dataItemContainer
            , List<List<VisData>> dataSeriesList
            , Axis previousAxis
            , bool enableXAxisLabels, bool enableYAxisLabels
            , AxisScale axScale
            , ChartType ctype,object arg)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList
            , dataItemContainer, dataSeriesList, previousAxis
            , enableXAxisLabels, enableYAxisLabels, axScale,ctype, null) {
        }


        public PlateauChart(VisFramework vf
            , float leftPercent, float topPercent, float widthPercent, float heightPercent
            , DataTable table, List<int> columnList, ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList
            , null, null, null
            , true, true, AxisScale.Linear,ctype, null) {
        }


        public static List<string> GetSupportedVisualizations() {
            List<string> ret = new List<string>();
            ret.Add("Plateau Chart");
            ret.Add("3D Plateau Chart");
            ret.Add("Stacked Plateau Chart");
            ret.Add("3D Stacked Plateau Chart");
            return ret;
        }

        public static ChartType GetChartType(string visualizationName) {
            switch (visualizationName) {
                case "Plateau Chart":
                    return ChartType.ct2D;
                case "3D Plateau Chart":
                    return ChartType.ct3D;
                case "Stacked Plateau Chart":
                    return ChartType.ct2DStacked;
                case "3D Stacked Plateau Chart":
                    return ChartType.ct3DStacked;
                default:
                    return ChartType.ctNotSupported;
            }
        }

        public override DirectManipulationTypeEnum DirectManipulationType {
            get {
                return DirectManipulationTypeEnum.dmMoveResizeVertical;
            }
        }

        /// <summary>
        /// Converts the pixel margin to world units: 20 pixels at 0.01 units per pixel gives 0.2.
        /// </summary>
        public override float GetXMargin() {
            return MarginPixels * framework.GetUnitsPerPixel();
        }


        /// <summary>
        /// The incoming depth is replaced: 0.1 for 2D, ItemWidth × 1.2 for 3D stacked, ItemWidth ×
        /// (1.2 × series + 0.5) for 3D. Axis width 10, margin 0.5 and 8 rows give ItemWidth 9 / 9 =
        /// 1, so 3 series in 3D give depth 4.1. With rows + 1 slots, n rows fill n/(n+1) of the
        /// width.
        /// </summary>
        public override void UpdateAxis(Transitioner trans, float depth) {
            depth = 0.1f;
            RectangleF r = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float chartsize = r.Width - (margin * 2);
            if (IsTimeLine)
                ItemWidth = chartsize / TimeLineDays;
            else
                ItemWidth = chartsize / (CurDataTable.Rows.Count + 1);
            if (CurChartType == ChartType.ct3D) {
                depth = ItemWidth * 1.2f * CurDataSeriesCount;
                depth += ItemWidth * .5f;
            } else if (CurChartType == ChartType.ct3DStacked)
                depth =  ItemWidth * 1.2f;



            // Turns the X labels a quarter turn (π/2 radians).
            CurAxis.XLabelAngle = (float)Math.PI / 2;
            base.UpdateAxis(trans, depth);
        }

        /// <summary>
        /// The first pass only touches items flagged NewItem, setting them directly at height 0.001
        /// so the animated second pass grows them from the baseline.
        /// </summary>
        public override void PlaceDataItems(Transitioner trans) {
            if (!IsLayoutSuspended) {
                base.PlaceDataItems(trans);

                PlacePlateauItems(null, true);
                PlacePlateauItems(trans, false);
            }
        }


        private void PlacePlateauItems(Transitioner trans, bool setPositionForNewItems) {
            RectangleF r = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float chartsize = r.Width - (margin*2);

            if (IsTimeLine)
                ItemWidth = chartsize / TimeLineDays;
            else
                ItemWidth = chartsize / (CurDataTable.Rows.Count + 1);
            // 2D boxes are nearly flat at depth 0.01; 3D boxes are as deep as they are wide.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = 0.01f;
            else
                ItemDepth = ItemWidth;
            float baseLineHeight = r.Height;

            float itemHeight=1f;
            // Ten pixels in world units, the width given to a box that would run past the right
            // margin.
            float minItemWidth = 10f * framework.GetUnitsPerPixel();
            int i = 0;

            float baseX = (r.X + margin);
            float baseY = (r.Y + itemHeight+.02f);
            float baseZ = ItemDepth * -1;
            float itemX = baseX;
            float itemY = baseY;
            float itemZ = baseZ;
            float itemMarginX = itemX;
            float itemWidth = ItemWidth;
            float itemDeltaWidth = 0f;
            float itemDeltaHeight = 0f;
            float itemNextHeight;
            int itemAlpha = 255;
            // Overlapping 3D series are drawn at alpha 125 of 255 so rear series show through.
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                itemAlpha = 125;



            // In 2D the first series sits at −0.1 × series count and each later one 0.1 further
            // back; in 3D series start at −ItemDepth and step back ItemWidth × 1.2, the spacing
            // UpdateAxis reserved; 3D stacked series share one z.
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked) {
                itemZ = -0.1f * CurDataSeriesList.Count;
            }
            bool isStacked = CurChartType == ChartType.ct2DStacked || CurChartType == ChartType.ct3DStacked;
            for (int seriesIndex = 0; seriesIndex < CurDataSeriesList.Count; seriesIndex++) {

                List<VisData> dataList = CurDataSeriesList[seriesIndex];
                int columnIndex = DataSeriesIndexToColumnIndex(seriesIndex);
                // A series whose column lies past the table's last column is not placed, though z
                // still advances for it.
                if (columnIndex < CurDataTable.Columns.Count) {

                    int rowId = 0;

                    for (i = 0; i < CurDataTable.Rows.Count; i++) {
                        rowId = GetIdFromRow(i);
                        VisData dataItem = dataList[rowId];
                        dataItem.DisplayRow = i;
                        dataItem.Series = seriesIndex;
                        Vector3D curPos = dataItem.Position;

                        object objval = CurDataTable.Rows[i][columnIndex];
                        float stackHeight=0;
                        // A null cell counts as 0; a non-numeric cell throws.
                        float itemValue = (objval is DBNull) ? 0 : (float)Convert.ToDouble(objval);
                        // stackHeight comes back as the height below this item and lifts it when
                        // stacked; the next-row call below overwrites it only after itemY has used
                        // it.
                        itemHeight = ItemHeightFromValue(itemValue, seriesIndex, i, baseLineHeight, ref stackHeight);
                        if (setPositionForNewItems && dataItem.NewItem)
                            itemHeight = .001f;
                        itemY = (r.Y + 0.02f);
                        // In the first pass a new item's TargetHeight is 0.001; the second pass
                        // stores the real height.
                        dataItem.TargetHeight = itemHeight;
                        if (isStacked) itemY += stackHeight;
                         
                        itemNextHeight = itemHeight;
                        itemDeltaWidth = itemDeltaHeight = 0;
                        itemX = itemMarginX + ItemWidth;

                        // For every row but the last, the height change to the next row is found,
                        // plus the change in stacking base for stacked series above the first.
                        // Only whether it is nonzero matters: a zero-height box beside a differing
                        // neighbour is drawn 0.1 tall.
                        if (i < CurDataTable.Rows.Count - 1) {
                            object objnextval = CurDataTable.Rows[i + 1][columnIndex];
                            float itemNextValue = (objnextval is DBNull) ? 0 : (float)Convert.ToDouble(objnextval);
                            itemNextHeight = ItemHeightFromValue(itemNextValue, seriesIndex, i+1, baseLineHeight, ref stackHeight);
                            if (setPositionForNewItems) itemNextHeight = .001f;

                            itemDeltaHeight = itemNextHeight - itemHeight;
                            if (isStacked && seriesIndex > 0) {
                                float lowHeight = GetStackingYAdjustment(seriesIndex, i);
                                float highHeight = GetStackingYAdjustment(seriesIndex, i + 1);
                                itemDeltaHeight += highHeight - lowHeight;
                                itemDeltaWidth += highHeight - lowHeight;
                            }

                            if (IsTimeLine)
                                itemX = baseX + ((r.Width - margin*2) * GetTimeLinePercent(i + 1));
                            
                        }
                        // On a timeline a box spans from its row's date to the next row's, and the
                        // last row gets width 0. Percents 0.2 and 0.3 over a chart width of 10,
                        // with ItemWidth 0.5, give start baseX + 2, width 1 and x = baseX + 2 −
                        // 0.25 + 0.5 = baseX + 2.25.
                        if (IsTimeLine) {
                            itemMarginX = baseX + ((r.Width - margin*2) * GetTimeLinePercent(i));
                            if (i == CurDataTable.Rows.Count - 1)
                                itemX = itemMarginX;
                        }

                        itemWidth = itemX - itemMarginX;

                        if (IsTimeLine) {
                            itemMarginX -= ItemWidth * .5f;
                            itemMarginX += itemWidth * .5f;
                        } else {
                            if (itemMarginX + itemWidth > r.X + r.Width - margin)
                                itemWidth = minItemWidth;
                        }
                        // Without a timeline the x passed on is the box centre, its left edge plus
                        // half its width.
                        float centerAdjust = IsTimeLine ? 0f:itemWidth*.5f;
                        if (!setPositionForNewItems || dataItem.NewItem) {
                            if (itemHeight == 0 && (itemDeltaWidth != 0 || itemDeltaHeight != 0))
                                itemHeight = .1f;
                            animateToPlateau(trans, dataItem, itemMarginX + centerAdjust, itemY
                                , itemZ
                                , itemWidth, itemHeight,
                                ItemDepth, itemAlpha);
                        }

                        // Without a timeline the next box starts one ItemWidth further right; each
                        // series restarts at baseX.
                        itemMarginX += ItemWidth;

                    }
                }
                if (CurChartType == ChartType.ct3D) {
                    itemZ -= ItemWidth * 1.2f;
                } else if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked) {
                    itemZ -= .1f;
                }

                itemMarginX = baseX;
            }




        }

        /// <summary>
        /// Colour comes from the column behind the item's series. Without a Transitioner every
        /// value is applied at once; with one, DeferNewMesh, width (XValue) and height (YValue) go
        /// into Init, while shape, colour, position, alpha and depth are set as transition
        /// properties, with scale reset to 1 and rotation to 0.
        /// </summary>
        public void animateToPlateau(Transitioner trans,VisData item, float x, float y, float z,float width, float height
            , float depth
            ,int inAlpha) {
            System.Windows.Media.Color curColor = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            if (trans == null) {
                item.SetPosition(x, y, z);
                item.Color = curColor;
                item.Alpha = (byte)inAlpha;
                item.SetAspect(1, 1, depth);
                item.XValue = width;
                item.YValue = height;
            } else {
                ItemTransition transItem = trans[item];
                transItem.Init["DeferNewMesh"] = true;
                transItem.Init["XValue"] = width;
                transItem.Init["YValue"] = height;
                transItem["Shape"] = ShapeType.Cube;
                transItem["Color"] = curColor;
                transItem["Scale"] = new Vector3D(1, 1, 1);
                transItem["ZRotation"] = 0;
                transItem["Position"] = new Vector3D(x, y, z);
                transItem["Alpha"] = inAlpha;
                transItem["Aspect"] = new Vector3D(1, 1, depth); 
           }
        }

        /// <summary>
        /// Both placement passes read the axis size, so they are rerun after the base resize
        /// handling.
        /// </summary>
        public override void OnResize() {
            base.OnResize();
            UpdateAxis(0, 0);
            PlaceDataItems(0);
        }
    }
}
