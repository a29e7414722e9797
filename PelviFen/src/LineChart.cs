using System;
using System.Collections.Generic;

using System.Data;
using System.Drawing;
using System.Windows.Media.Media3D;
using System.Diagnostics;

using VeldaRia;

namespace PelviFen
{
    public class LineChart:Visualization
    {
        #region constructors
        public LineChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent,
            DataTable table, List<int> columnList,
            FloContainer dataItemContainer, List<List<VisData>> dataSeriesList,
            Axis previousAxis,
            bool enableXAxisLabels, bool enableYAxisLabels,
            AxisScale axScale,
            ChartType ctype,
            object arg)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            dataItemContainer, dataSeriesList, previousAxis, enableXAxisLabels, enableYAxisLabels,
            axScale, ctype, null)
        { }

        public LineChart(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent,
            DataTable table, List<int> columnList,
            ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            null, null, null,
            true, true, AxisScale.Linear, ctype, null)
        { }
        #endregion

        #region utility methods
        public static List<string> GetSupportedVisualizations()
        {
            List<string> list = new List<string>();
            list.Add("Line Chart");
            list.Add("3D Ribbon Chart");
            list.Add("Stacked Line Chart");
            return list;
        }

        public static ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Line Chart":
                    return ChartType.ct2D;

                case "3D Ribbon Chart":
                    return ChartType.ct3D;

                case "Stacked Line Chart":
                    return ChartType.ct2DStacked;

                default:
                    break;
            }
            return ChartType.ctNotSupported;
        }
        #endregion

        #region overrides
        public override DirectManipulationTypeEnum DirectManipulationType
        {
            get { return DirectManipulationTypeEnum.dmNone; }
        }

        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }

        public override void UpdateAxis(Transitioner trans, float depth)
        {
            //axis
            depth = .1f;
            RectangleF axisSize = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float horzSize = axisSize.Width - (margin * 2);
            if (IsTimeLine)
                ItemWidth = horzSize / TimeLineDays;
            else
                ItemWidth = horzSize / CurDataTable.Rows.Count;

            if (CurChartType == ChartType.ct3D)
            {
                depth = ItemWidth * 1.2f * CurDataSeriesCount;
                depth += ItemWidth * .5f;
            }
            CurAxis.XLabelAngle = (float)Math.PI / 2.0f;

            base.UpdateAxis(trans, depth);
        }

        public override void PlaceDataItems(Transitioner trans)
        {
            if (!IsLayoutSuspended)
            {
                base.PlaceDataItems(trans);

                //new items
                PlaceLineItems(null, true);

                //data items
                PlaceLineItems(trans, false);
            }
        }

        private void PlaceLineItems(Transitioner trans, bool setPositionForNewItems)
        {
            RectangleF axisSize = CurAxis.GetAxisSize();
            float margin = GetXMargin();
            float horzSize = axisSize.Width - (margin * 2);
            if (IsTimeLine)
                ItemWidth = horzSize / TimeLineDays;
            else
                ItemWidth = horzSize / CurDataTable.Rows.Count;
            if (CurChartType == ChartType.ct2D || CurChartType == ChartType.ct2DStacked)
                ItemDepth = .01f;
            else
                ItemDepth = ItemWidth;

            float vertSize = axisSize.Height;

            float itemHeight = 1.0f;
            float lineThickness = 3.0f * framework.GetUnitsPerPixel();
            float xHeight = 12.0f * framework.GetUnitsPerPixel();
            float minTextWidth = 10.0f * framework.GetUnitsPerPixel();

            int j, i;

            float x = axisSize.X + margin;
            float y = axisSize.Y + .02f;
            float z = ItemDepth * -1.0f;
            float lastX = x;
            float lastY = y;
            float lastZ = z;
            float textWidth = ItemWidth;
            float valueOffset, valueOffset2;
            int inAlpha = 255;

            if (CurChartType == ChartType.ct3D && CurDataSeriesList.Count > 1)
                inAlpha = 125;  //so we can see the ribbon plane through the front

            for (i = 0; i < CurDataSeriesList.Count; i++)
            {
                List<VisData> dataList = CurDataSeriesList[i];
                int colIndex = DataSeriesIndexToColumnIndex(i);

                //iterate the row array
                for (j = 0; j < CurDataTable.Rows.Count; j++)
                {
                    int rowId = GetIdFromRow(j);

                    VisData vizItem = dataList[rowId];
                    vizItem.DisplayRow = j;     //where on screen the data should be
                    vizItem.Series = i;

                    object o = CurDataTable.Rows[j][colIndex];

                    valueOffset = 0;
                    float value = (o is DBNull) ? 0 : (float)Convert.ToDouble(o);
                    itemHeight = ItemHeightFromValue(value, i, j, vertSize, ref valueOffset);
                    if (setPositionForNewItems)
                        itemHeight = 0.001f;

                    if (Mirror)
                        lastY = axisSize.Y + axisSize.Height - itemHeight - valueOffset;
                    else
                        lastY = axisSize.Y + valueOffset;
                    vizItem.TargetHeight = itemHeight;
                    float nextItemHeight = itemHeight;
                    float yDelta = 0;

                    float nextX = lastX + ItemWidth;
                    if (j < CurDataTable.Rows.Count - 1)
                    {
                        o = CurDataTable.Rows[j + 1][colIndex];
                        float nextValue = (o is DBNull) ? 0 : (float)Convert.ToDouble(o);

                        nextItemHeight = ItemHeightFromValue(nextValue, i, j + 1, vertSize, ref valueOffset);
                        if (setPositionForNewItems)
                            nextItemHeight = 0.001f;

                        yDelta = Mirror ? -(nextItemHeight - itemHeight) : (nextItemHeight - itemHeight);

                        if (CurChartType == ChartType.ct2DStacked)
                        {
                            valueOffset = GetStackingYAdjustment(i, j);
                            valueOffset2 = GetStackingYAdjustment(i, j + 1);
                            yDelta += Mirror ? -(valueOffset2 - valueOffset) : (valueOffset2 - valueOffset);
                        }
                        if (IsTimeLine)
                            nextX = x + (axisSize.Width - margin * 2) * GetTimeLinePercent(j + 1);
                    }
                    if (IsTimeLine)
                    {
                            lastX = x + (axisSize.Width - margin * 2) *GetTimeLinePercent(j);
                        if (j == CurDataTable.Rows.Count-1)
                            nextX = lastX;  //make sure the last element has zero width in timelines
                    }

                    textWidth = nextX - lastX;
                    if (IsTimeLine)
                    {
                        lastX -= ItemWidth * .5f;
                        lastX += textWidth * .5f;
                    }
                    else if (lastX + textWidth > axisSize.X + axisSize.Width - margin)
                    {
                        textWidth = minTextWidth;
                    }

                    //if text is to the left of the item center, simulate that behavior with an offset
                    float text3DOffset = IsTimeLine ? 0 : textWidth * 0.5f;
                    Vector3D position = vizItem.Position;
                    if (!setPositionForNewItems || vizItem.NewItem)
                    {
                        if (itemHeight == 0 && yDelta != 0)
                            itemHeight = .1f;
                        float thickness = Math.Abs(yDelta) > textWidth * 4.0f ? xHeight : lineThickness;
                        animateToLine(trans, vizItem, lastX + text3DOffset, lastY, lastZ,
                            textWidth, itemHeight, ItemDepth, inAlpha, yDelta, thickness);
                    }
                    lastX += ItemWidth;
                }//end for(j=0; j<CurDataTable.Rows.Count; j++)

                //Z, moves back for each series
                lastZ -= CurChartType == ChartType.ct3D ? ItemWidth * 1.2f : 0;

                lastX = x;

            }//end for(i=0; i<CurDataSeriesList.Count; i++)
        }

        private void animateToLine(Transitioner trans, VisData item,
            float x, float y, float z, float width, float height, float depth, int inAlpha,
            float yOffset, float lineThickness)
        {
            System.Windows.Media.Color newColor = this.GetColumnColor(DataSeriesIndexToColumnIndex(item.Series));

            if (trans == null)
            {
                item.SetAspect(1, 1, ItemDepth);
                item.Color = newColor;
                item.XValue = width;
                item.YValue = height;

                item.LineYOffset = yOffset;
                item.LineThickness = lineThickness;
                item.SetPosition(x, y, z);
                item.Alpha = (byte)inAlpha;

#if DEBUG
                if (item.Color == System.Windows.Media.Colors.Blue)
                    System.Diagnostics.Debug.WriteLine("animateToLine height: " + height);
#endif
            }
            else
            {
                ItemTransition tr = trans[item];
                tr.Init["DeferNewMesh"] = true;
                tr.Init["LineThickness"] = lineThickness;
                tr.Init["LineYOffset"] = yOffset;
                tr.Init["XValue"] = width;
                tr.Init["YValue"] = height;
                tr["Shape"] = ShapeType.Polyline;
                tr["Color"] = newColor;
                tr["Scale"] = new Vector3D(1, 1, 1);
                tr["ZRotation"] = 0;
                tr["Position"] = new Vector3D(x, y, z);
                tr["Alpha"] = inAlpha;
                tr["Aspect"] = new Vector3D(1, 1, depth);
            }
        }

        public override void OnResize()
        {
            base.OnResize();
            UpdateAxis(0, 0);
            PlaceDataItems(0);
        }
        #endregion
    }
}
