using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Drawing;
using Color = System.Windows.Media.Color;

using VeldaRia;

namespace PelviFen.WPF
{

    /// <summary>
    /// A 2D plateaud graph visualization. This is a subclass/specialized
    /// instance of the Visualization class.
    /// </summary>
    public class PlateauChart : Visualization
    {
        /// <summary>
        /// Constructors. 
        /// </summary>
        /// <param name="framework">A CVisFramework object. Only necessary if
        /// previousAxis is not const(ed)</param>
        /// <param name="leftPercent">The left x coordinate of this visualization,
        /// represented as a percentage of width of the total window
        /// </param>
        /// <param name="topPercentage">The top y coordinate of this visualization,
        /// represented as a percentage of height of the total window
        /// </param>
        /// <param name="widthPercent">The width of this visualization,
        /// represented as a percentage of width of the total window</param>
        /// <param name="heightPercent">The height of this visualization,
        /// represented as a percentage of height of the total window</param>
        /// <param name="table">Holds the set of data items</param>
        /// <param name="columnList">Holds the set of data columns in the data table, which gets mapped to a chart axis</param>
        /// <param name="dataItemContainer">A FLoObj Data Item container. If not null the data item objs are not allocated and they are assumed to exist already in the provided FLoObjs container.</param>
        /// <param name="dataSeriesList">A set of arrays of pointers to VisData objs used for semantic zooming</param>
        /// <param name="previousAxis">If this is not null it is considered to be the 
        /// location of the axis of the previous visualization. If this is const'ed then 
        /// this visualization will perform its first drawing transition from 
        /// this axis location to the new one. This allows for smooth transitions between 
        /// visualizations. (The previous axis mechanism is only to aid in ease of programming.)</param>
        /// <param name="enableXAxisLabels">A bool indicating whether the axis should have labels for each bar</param>
        /// <param name="enableYAxisLabels">A bool indicating whether the axis should have numerical (height value) labels for each bar</param>
        /// <param name="axScale">The scaling algorithm that will be used for the data bar graph heights.</param>
        /// <param name="ctype">The string representation of the modifier for
        /// changing between different chartTypes(e.g. 2D, 2D Stacked, 3D,
        /// 3D Stacked</param>
        /// <param name="arg">unused</param>
        public PlateauChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent, DataTable table, List<Int32> columnList, FloContainer dataItemContainer, List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels, bool enableYAxisLabels, AxisScale axScale, ChartType ctype, object arg) : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, dataItemContainer, dataSeriesList, previousAxis, enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
        }

        public PlateauChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent,
                    DataTable table, List<Int32> columnList, ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, null, null, null, true, true, AxisScale.Linear, ctype, null)
            { }

        /// <summary>
        /// Returns the string descriptions of all the supported graph types. 
        /// </summary>
        public static List<String> GetSupportedVisualizations()
        {
            List<String> visList = new List<String>();
            visList.Add("Plateau Chart");
            visList.Add("3D Plateau Chart");
            visList.Add("Stacked Plateau Chart");
            visList.Add("3D Stacked Plateau Chart");
            return visList;
        }

        public static ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Plateau Chart":
                    return ChartType.ct2D;
                case "3D Plateau Chart":
                    return ChartType.ct3D;
                case "Stacked Plateau Chart":
                    return ChartType.ct2DStacked;
                case "3D Stacked Plateau Chart":
                    return ChartType.ct3DStacked;
                default:
                    break;
            }
            return ChartType.ctNotSupported;
        }


        #region Member Properties

        //------------------------------------------------------------------------
        // Don't support any Direct Manipulation of the Width of the plateaus with this chart.
        // We may need to support movement so user's can adjust the layout of the visualizations.
        public override Visualization.DirectManipulationTypeEnum DirectManipulationType { get { return Visualization.DirectManipulationTypeEnum.dmMoveResizeVertical; } }

        #endregion
        #region Private Methods

        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }

        // update the axis...
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            depth = 0.1f;
            // get the rectangle
            System.Drawing.RectangleF rect = CurAxis.GetAxisSize();
            float fAdjustedChartLeft = GetXMargin();
            float fAdjustedChartRight = rect.Width - (fAdjustedChartLeft + fAdjustedChartLeft);
            if (IsTimeLine)
                ItemWidth = fAdjustedChartRight / TimeLineDays;
            else if (CurDataTable != null)
                ItemWidth = fAdjustedChartRight / (CurDataTable.Rows.Count + 1);
            else
                ItemWidth = 0.1f;
            // if 3d calculate depth to account for all data items
            if (CurChartType == ChartType.ct3D)
            {
                depth = ItemWidth * 1.2f * CurDataSeriesCount;
                depth += ItemWidth * 0.5f;
            }
            else if (CurChartType == ChartType.ct3DStacked)
                depth = ItemWidth * 1.2f;
            CurAxis.XLabelAngle = (float)Math.PI / 2.0f; // plateaus are usually labelled vertically
            base.UpdateAxis(trans, depth);
        }

        public override void PlaceDataItems(Transitioner trans)
        {
            if (IsLayoutSuspended)
            {
                return; // for faster drawing
            }
            base.PlaceDataItems(trans);

            PlacePlateauItems(null,true);  // draw flat lines under all plauteus at the base of these visualizations
            PlacePlateauItems(trans, false);
        }

        // draw the plateaus...
        private void PlacePlateauItems(Transitioner trans, bool setPositionForNewItems)
        {
            if (CurDataTable == null)
                return;

            //get the rectangle
            System.Drawing.RectangleF rect = CurAxis.GetAxisSize();
            float fAdjustedChartLeft = GetXMargin();
            float fAdjustedChartRight = rect.Width - (fAdjustedChartLeft + fAdjustedChartLeft);
            if (IsTimeLine)
                ItemWidth = fAdjustedChartRight / TimeLineDays;
            else
                ItemWidth = fAdjustedChartRight / (CurDataTable.Rows.Count + 1);

            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = 0.01f; // 2d charts should be flat
            else
                ItemDepth = ItemWidth; // everything else - usually 3d

            float depth = rect.Height;
            // the ItemDepth is composed,
            // of a small distance offset from the axis
            // plus the ItemWidth, which is the width of a rectangle/plateau

            // this temp variable is used to hold the plateau height
            float height = 1.0f;

            float borderPixels = 10 * framework.GetUnitsPerPixel();

            // coordinates for each plateau...
            int index = 0;
            int series, dataIndex, itemId;

            // hold the x position of a plateau to change with each loop iteration
            // offset each x posn with the item depth and half the spacing...
            float curX = rect.X + fAdjustedChartLeft;
            // The axis label that represents zero is given a little more room, by having it be above the origin a whole point.
            float curY = rect.Y + height + 0.02f;
            float curZ = ItemDepth * (-1);

            float itemX = curX;
            float itemY = curY;
            float itemZ = curZ;

            float nextX = itemX;
            float itemWidth = ItemWidth;
            float itemNextFiller;
            float nextFiller;
            float tempFiller = 0.0f;
            float nextValue;


            // for 3d, first dataseries gets full transparency, 
            // the rest use a slight transparency to see the 
            // first set clearly under them...
            int itemAlpha = 255;
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                itemAlpha = 125;

            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
            {
                itemZ = (-0.1f) * CurDataSeriesList.Count;
            }

            List<VisData> dataSeries;
            Vector3D prevPosition;
            VisData item;
            bool stacked = CurChartType == ChartType.ct2DStacked || CurChartType == ChartType.ct3DStacked;

            for (series = 0; series < CurDataSeriesList.Count; series++)
            {
                dataSeries = CurDataSeriesList[series];
                dataIndex = DataSeriesIndexToColumnIndex(series);
                if (dataIndex < CurDataTable.Columns.Count)
                {
                    for (index = 0; index < CurDataTable.Rows.Count; index++)
                    {
                        itemId = GetIdFromRow(index);
                        item = dataSeries[itemId];

                        item.DisplayRow = index;
                        item.Series = series;

                        prevPosition = item.Position;

                        // Get the height value.
                        Object tableValue = CurDataTable.Rows[index][dataIndex];

                        float filler = 0.0f;
                        float tableFiller = (tableValue is DBNull) ? 0.0f : Convert.ToSingle(tableValue);
                        height = ItemHeightFromValue(tableFiller, series, index, depth, ref filler);
                        if (setPositionForNewItems && item.NewItem)
                            height = 0.001f;

                        itemY = rect.Y + 0.02f;
                        item.TargetHeight = height;
                        if( stacked )
                            itemY += filler;

                        //Init- Set up the default values in case there are no values after this one in the row...
                        nextValue = height;
                        nextFiller = 0;
                        itemNextFiller = 0;
                        nextX = itemX + ItemWidth; // nextX is initially the width of the plauteau...
                        //END INIT



                        // Fetch the next row's height value if there is one...
                        if (index < CurDataTable.Rows.Count - 1)
                        {
                            Object nextTableValue = CurDataTable.Rows[index + 1][dataIndex];
                            float nextTableFiller = (nextTableValue is DBNull) ? 0.0f : Convert.ToSingle(nextTableValue);
                            nextValue = ItemHeightFromValue(nextTableFiller, series, index + 1, depth, ref tempFiller);

                            if (setPositionForNewItems)
                                nextValue = 0.001f;

                            // This is the height adjustment so that this plateau will begin at the vertical height of the previous plateau
                            itemNextFiller = nextValue - height;

                            // get the filler from prev cascade to offset the plateau correctly...
                            if (stacked && series > 0)
                            {
                                float currentYPosn = GetStackingYAdjustment(series, index);
                                float nextYPosn = GetStackingYAdjustment(series, index + 1);
                                itemNextFiller += nextYPosn - currentYPosn;  // We need to extend the top of the box by the previous stacked height diff too.
                                nextFiller += nextYPosn - currentYPosn; // The box extends to the following point by the same amout at the top... no trapezoids.
                            }
                            // using timeline is considerably different, since we want
                            // to determine our xPosn differently...
                            if (IsTimeLine)
                                nextX = curX + ((rect.Width - fAdjustedChartLeft - fAdjustedChartLeft) * GetTimeLinePercent(index + 1));
                        }
                        if (IsTimeLine)
                        {
                            itemX = curX + ((rect.Width - fAdjustedChartLeft - fAdjustedChartLeft) * GetTimeLinePercent(index));
                            if (index == CurDataTable.Rows.Count - 1)
                                nextX = itemX; // This causes width of the final one to be zero, so the label is drawn in the middle of the item width.
                        }
                        itemWidth = nextX - itemX;   //the width...


                        // This is where the plateaus are being differentiated for timeline views.
                        if (IsTimeLine)
                        {
                            itemX -= ItemWidth * 0.5f;
                            itemX += itemWidth * 0.5f;
                        }
                        else if (itemX + itemWidth > rect.X + rect.Width - fAdjustedChartLeft)
                        { // If this is near the right end (when not in timeline display), make the plateau narrower (to the right) than the others before it to not go past the axis.
                            itemWidth = borderPixels;
                        }
                        float xAdjust = IsTimeLine ? 0 : itemWidth * 0.5f;

                        if (!setPositionForNewItems || item.NewItem)
                        {
                            if (height == 0.0f && (nextFiller != 0.0f || itemNextFiller != 0.0f))
                                height = 0.1f; // Never a zero height when there is any additional filler.
                            animateToPlateau(trans, item, itemX + xAdjust, itemY, itemZ, itemWidth, height, ItemDepth, itemAlpha);
                        }
                        itemX += ItemWidth; // change this to the spacing between plateaus; 
                    }
                }
                if (CurChartType == ChartType.ct3D) // 3D multi-series, advancing the depth
                {
                    itemZ -= ItemWidth * 1.2f; // move down the Z Axis
                }
                else if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked) // clustered, advancing the zed just a little
                {
                    itemZ -= 0.1f; // move the z axis
                }

                //set the x posn back to the spacing            
                itemX = curX;
            }
        }



        #endregion

        public void animateToPlateau(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha)
        {
            Color color = GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));
            if (trans == null)
            {
                item.SetPosition(x, y, z);
                item.Color = color;
                item.Alpha = (byte)inAlpha;
                item.SetAspect(1.0, 1.0, depth);
                item.XValue = width;
                item.YValue = height;
            }
            else
            {
                ItemTransition t = trans[item];
                t.Init["DeferNewMesh"] = true;
                t.Init["XValue"] = width;
                t.Init["YValue"] = height;
                t["Shape"] = ShapeType.Box;
                t["Color"] = color;
                t["Scale"] = new Vector3D(1.0, 1.0, 1.0);
                t["ZRotation"] = 0;
                t["Position"] = new Vector3D(x, y, z);
                t["Alpha"] = inAlpha;
                t["Aspect"] = new Vector3D(1.0, 1.0, depth);
            }
        }

        public override void OnResize()
        {
            base.OnResize();
            UpdateAxis(0.0f, 0.0f);
            PlaceDataItems(0.0f);
        }
    }
}
