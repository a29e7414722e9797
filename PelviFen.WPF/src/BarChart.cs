using System;
using System.Windows.Media;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Drawing;
using Color = System.Windows.Media.Color;

using VeldaRia;

namespace PelviFen.WPF
{
    /// <summary>
    /// A 2D bar graph visualization. This is a subclass/specialized
    /// instance of the Visualization class.
    /// </summary>
    public class BarChart : Visualization
    {
        // the spacing between each bar...
        private float mItemSpacing = 0.0f;

        /// <summary>
        /// Constructors
        /// </summary>
        /// <param name="framework">A CVisFramework object. Required if 
        /// previousAxis is not const'ed</param>
        /// <param name="leftPercent">The left x coordinate of this visualization,
        /// represented as a percentage of width of the total window
        /// </param>
        /// <param name="topPercent">The top y coordinate of this visualization,
        /// represented as a percentage of height of the total window
        /// </param>
        /// <param name="widthPercent">The width of this visualization,
        /// represented as a percentage of width of the total window</param>
        /// <param name="heightPercent">The height of this visualization,
        /// represented as a percentage of height of the total window</param>
        /// <param name="table">Holds the set of data items</param>
        /// <param name="columnList">Holds the set of data columns in the data table, which gets mapped to a chart axis</param>
        /// <param name="dataItemContainer">An FloObj to hold the data item FloObjs to create a 3D view.</param>
        /// <param name="dataSeriesList">A set of arrays of pointers to CVisData objs used for semantic zooming</param>
        /// <param name="previousAxis">If this is not null it is considered to be the 
        /// location of the axis of the previous visualization. If this is const'ed then 
        /// this visualization will perform its first drawing transition from 
        /// this axis location to the new one. This allows for smooth transitions between 
        /// visualizations. (The previous axis mechanism is only to aid in ease of programming.</param>
        /// <param name="enableXAxisLabels">A bool indicating whether the axis should have labels for each bar</param>
        /// <param name="enableYAxisLabels">A bool indicating whether the axis should have numerical (height value) labels for each bar</param>
        /// <param name="axScale">The scaling algorithm that will be used for the data bar graph heights.</param>
        /// <param name="ctype">The string representation of the modifier for
        /// changing between different chartTypes(e.g. 2D, 2D Stacked, 3D,
        /// 3D Stacked</param>
        /// <param name="arg">unused</param>

        public BarChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent, DataTable table, List<Int32> columnList, FloContainer dataItemContainer, List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels, bool enableYAxisLabels, AxisScale axScale, ChartType ctype, object arg) : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, dataItemContainer, dataSeriesList, previousAxis, enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
        }

        public BarChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent,
              DataTable table, List<Int32> columnList, ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList, null, null, null, true, true, AxisScale.Linear, ctype, null)
        {

        }


        /// <summary>
        /// Returns the string descriptions of all the supported graph types. 
        /// </summary>
        public static List<String> GetSupportedVisualizations()
        {
            List<String> visList = new List<String>();
            visList.Add("Bar Chart");
            visList.Add("3D Bar Chart");
            visList.Add("Stacked Bar Chart");
            visList.Add("3D Stacked Bar Chart");
            return visList;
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
                default:
                    break;
            }
            return ChartType.ctNotSupported;
        }

        #region Member Properties

        //------------------------------------------------------------------------
        // Don't support any Direct Manipulation of the Width of the bars with this chart.
        // We may need to support movement so user's can adjust the layout of the visualizations.
        public override Visualization.DirectManipulationTypeEnum DirectManipulationType { get { return Visualization.DirectManipulationTypeEnum.dmMoveResizeVertical; } }
        
        #endregion

        #region Private Methods
        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }

        /// <summary>
        /// Returns the width of time line visualization for the provided data table number.
        /// </summary>
        /// <returns>The time line width</returns>
        public override float GetTimeLineWidth()
        {
            RectangleF rect = CurAxis.GetAxisSize();
            return rect.Width - GetXMargin() * 2f - mItemSpacing;
        }

        // update the axis...
        public override void UpdateAxis(Transitioner trans, float depth)
        {
            depth = 0.1f;

            RectangleF rect = CurAxis.GetAxisSize();
            float fAdjustedChartLeft = GetXMargin();
            float fAdjustedChartRight = rect.Width - (fAdjustedChartLeft + fAdjustedChartLeft);
            if( IsTimeLine )
                mItemSpacing = fAdjustedChartRight / TimeLineDays;
            else if( CurDataTable != null )
                mItemSpacing = fAdjustedChartRight / (CurDataTable.Rows.Count + 1);
            else
                mItemSpacing = 0.1f;
            // if 3d calculate depth to account for all data items
            if( CurChartType == ChartType.ct3D )
                depth = mItemSpacing * 1.2f * CurDataSeriesCount;
            else if( CurChartType == ChartType.ct3DStacked )
                depth = mItemSpacing * 1.2f;
            CurAxis.XLabelAngle = (float) Math.PI / 2.0f; //Bars are usually labelled vertically, so don't display them at an angle: > 0 && < 90
            base.UpdateAxis(trans, depth);
        }

        // set the color and other customized parameters of the data item...
        protected override void InitDataItem(VisData item)
        {
            base.InitDataItem(item);
        }

        // draw the bars...
        public override void PlaceDataItems(Transitioner trans)
        {
            if (IsLayoutSuspended)
            {
                return; // for faster drawing
            }
            base.PlaceDataItems(trans);
            PlaceBarItems(trans, false);
        }

        private void PlaceBarItems(Transitioner trans, bool setPositionForNewItems)
        {
            if (CurDataTable == null)
                return;

            //get the rectangle
            System.Drawing.RectangleF rect = CurAxis.GetAxisSize();
            float fAdjustedChartLeft = GetXMargin();
            float fAdjustedChartRight = rect.Width - ( fAdjustedChartLeft + fAdjustedChartLeft );
            float fTimeLineWidth = GetTimeLineWidth();
            if( IsTimeLine )
                mItemSpacing = fAdjustedChartRight / TimeLineDays;
            else
                mItemSpacing = fAdjustedChartRight / (CurDataTable.Rows.Count + 1);
            ItemWidth = mItemSpacing * 0.6f;
            if ( CurChartType == ChartType.ct2D ) 
                ItemWidth /= CurDataSeriesCount; // these hacky shrinking effects are here to make a otherwise 2d graph look better when connected to a 3d barview.

            if ( CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked ) 
                ItemDepth = 0.01f; // 2d charts should be flat
            else 
                ItemDepth = ItemWidth; // everything else - usually 3d

            float depth = rect.Height;

            // the ItemDepth is composed,
            // of a small distance offset from the axis
            // plus the ItemWidth, which is the width of a bar graph

            // this temp variable is used to hold the bar height
            float height = 1.0f;

            // coordinates for each bar...
            int index = 0;
            int series, dataIndex;

            // hold the x position of the bar to change with each loop iteration
            // offset each x posn with the item depth and half the spacing...
            float curX = rect.X + fAdjustedChartLeft + (mItemSpacing / 2);
            float curY = 0.1f; 
            float curZ = ItemDepth * (-1);

            float xPosn = curX;
            float yPosn = curY;
            float zPosn = curZ;

            // for 3d, first dataseries gets full transparency, 
            // the rest use a slight transparency to see the 
            // first set clearly under them...
            float alpha;
            int itemAlpha = 255;
            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                itemAlpha = 125;

            // draw multiple sets of bars if data columns specified...
            for( series = 0; series < CurDataSeriesList.Count; series++ )
            {
                List< VisData > dataSeries = CurDataSeriesList[ series ];
                // determine the column index for this series of data items..
                dataIndex = DataSeriesIndexToColumnIndex(series);
                for( index = 0; index < CurDataTable.Rows.Count; index++ )
                {
                    Int32 itemId = GetIdFromRow(index);
                    Vector3D prevPosition;
                    VisData item = dataSeries[itemId];

                    item.DisplayRow = index;
                    item.Series = series;

                    // get the value of the data
                    Object tableValue = CurDataTable.Rows[index][dataIndex];
                    alpha = 0.0f;
                    float value = (tableValue is DBNull) ? 0.0f : (float)Convert.ToDouble(tableValue);
                    height = ItemHeightFromValue(value, series, index, depth, ref alpha);
                    if (setPositionForNewItems)
                        height = 0.001f;
                    if (Mirror)
                        yPosn = rect.Y + rect.Height - height - alpha;
                    else
                        yPosn = rect.Y + alpha;
                    item.TargetHeight = height;

                    prevPosition = item.Position;

                    //if this is a timeline, determine the xPosn along the line, 
                    // which is different than a standard xPosn
                    if (IsTimeLine)
                        curX = xPosn + (fTimeLineWidth * GetTimeLinePercent(index));
                    if (!setPositionForNewItems || item.NewItem)
                    {
                        //Width must be at least three pixels
                        float width = Math.Max(ItemWidth, 3 * framework.GetUnitsPerPixel());
                        animateToBox(trans, item, curX, yPosn, curZ, width, height, ItemDepth, itemAlpha);
                    }
                    curX += mItemSpacing; // change this to the spacing between bars
                }
                // it's the series for z and x...
                if (CurChartType == ChartType.ct3D) // 3D multi-series
                {
                    curZ -= mItemSpacing * 1.2f; // move down the Z Axis
                } 
                else if (CurChartType == ChartType.ct2D) // clustered
                {
                    xPosn += ItemWidth; // increment it by the depth, since it's outside the interior of the box
                }

                //set the x posn back to the spacing            
                curX = xPosn;
            }
        }

        /// <summary>
        /// Determines the animation for transitioning cubes, or bars by another name..
        /// </summary>
        public void animateToBox(Transitioner trans, VisData item, float x, float y, float z, float width, float height, float depth, int inAlpha)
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


        #endregion

    }
}
