/*
 * Lays out the first data series as pie slices and maps mouse positions back to slices.
 * PlaceDataItems runs the base placement, then PlacePieSlices walks the table rows, stores each
 * item's start angle and row, and hands sweep, mid-angle, size and colour to animateToPieSlice,
 * which records them in the Transitioner. GetRowFromMouseXY and SetPositionDuringMove both go
 * through GetAngleFromMouseXY, and the row lookup reads the DisplayAngle and PieAngle values that
 * placement left on the first series' items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Drawing;

using VeldaRia;


namespace PelviFen {
    public class PieChart:Visualization {

        public PieChart(VisFramework vf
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


        public PieChart(VisFramework vf
            , float leftPercent, float topPercent, float widthPercent, float heightPercent
            , DataTable table, List<int> columnList, ChartType ctype)
            : base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList
            , null, null, null
            , true, true, AxisScale.Linear,ctype, null) {
        }


        /// <summary>
        /// These are the exact strings GetChartType matches, so the two lists must change together.
        /// </summary>
        public static List<string> GetSupportedVisualizations() {
            List<string> ret = new List<string>();
            ret.Add("Pie Chart");
            ret.Add("3D Pie Chart");
            return ret;
        }

        /// <summary>
        /// Matching is exact and case-sensitive; any other name yields ctNotSupported.
        /// </summary>
        public static ChartType GetChartType(string visualizationName) {
            switch (visualizationName) {
                case "Pie Chart":
                    return ChartType.ct2D;
                case "3D Pie Chart":
                    return ChartType.ct3D;
                default:
                    return ChartType.ctNotSupported;
            }
        }

        public override DirectManipulationTypeEnum DirectManipulationType {
            get {
                return DirectManipulationTypeEnum.dmMove;
            }
        }
        public override bool IsSortDataStaggered() {
            return false;
        }

        /// <summary>
        /// The depth argument is not used. Labels go on a ring of radius min(width, height) × 0.9 ×
        /// 0.5; for a 10 × 8 area that is 8 × 0.9 × 0.5 = 3.6 units.
        /// </summary>
        public override void UpdateAxis(Transitioner trans, float depth) {
            float visUnitsWidth, visUnitsHeight;
            GetVisUnits(out visUnitsWidth, out visUnitsHeight);
            float thisFactor = Math.Min(visUnitsWidth, visUnitsHeight)  * .9f; // use 90% of available space for label placement
            float minSizeFactor = .5f;
            float axisRadius = thisFactor*minSizeFactor;

            CurAxis.SetLabelsR(trans, axisRadius, CurDataTable, LabelsIndex);

        }

        /// <summary>
        /// Returns degrees about the view centre, with screen Y flipped so up is positive. Traced:
        /// right of centre gives 90, straight above 180, left 270 and straight below 360, so values
        /// grow counter-clockwise within 0..360; the exact centre gives 180. Returns 0 without a
        /// primary view.
        /// </summary>
        public float GetAngleFromMouseXY(int mx,int my) {
            if (PrimaryView == null)
                return 0;

            float viewWidth = PrimaryView.Width;
            float viewHeight = PrimaryView.Height;

            float mouseX = mx - (int)(viewWidth * .5f);
            float mouseY = (int)(viewHeight * .5f) - my;

            // Atan covers only −90..90, and a vertical line is taken apart because mouseY / mouseX
            // has no finite value there; the left half-plane is folded in below by adding 180.
            float sliceAngle = mouseX == 0f ? (float)Math.PI / 2 : (float)Math.Atan(mouseY / mouseX);
            sliceAngle = sliceAngle * 180 / (float)Math.PI; // convert to degrees
            sliceAngle += 90f; // put Zero at 12 o clock instead of 3 o'clock
            if (mouseX <0 || (mouseX==0 && mouseY<0))
                sliceAngle += 180f;
            return sliceAngle;
        }

        /// <summary>
        /// While dragging, the slice turns to the pointer's angle, drops by 30 divided by its
        /// PieScale, and has z raised by ten pixels' worth of units: at 0.01 units per pixel, z
        /// becomes z + 0.1.
        /// </summary>
        public override void SetPositionDuringMove(VisData item, float x, float y, float z, float dx, float dy) {
            // shift item down and focus away from camera if possible
            item.PieYOffset =  -30f/item.PieScale;
            System.Windows.Point mousePos = framework.MouseCurPos;
            item.ZRotation = GetAngleFromMouseXY((int)mousePos.X, (int)mousePos.Y);


            float minDistFromCenter = framework.GetUnitsPerPixel()*-10;
            item.SetPosition(x, y, z - minDistFromCenter);
        }
        /// <summary>
        /// Hit-tests the pointer against the first series only, between each slice's start
        /// (DisplayAngle) and end (DisplayAngle + PieAngle), both bounds exclusive. Returns 0 when
        /// nothing matches, which is also a valid row.
        /// </summary>
        public override int GetRowFromMouseXY(int mx, int my) {
            int ret = 0;
            float mouseAngle = GetAngleFromMouseXY(mx, my);
            float thisAngle;

            List<VisData> list = CurDataSeriesList[0];
            foreach (VisData vd in list) {
                thisAngle = vd.DisplayAngle + vd.PieAngle;
                // A slice crossing 360 wraps: start 300 with sweep 90 ends at 30, so both 350
                // (above 300 and 180) and 20 (at most 180 and below 30) hit it.
                if (thisAngle > 360) {
                    thisAngle -= 360;
                    if ((mouseAngle > vd.DisplayAngle && mouseAngle > 180)
                    ||(mouseAngle <=180 && mouseAngle < thisAngle))
                        return vd.DisplayRow;
                } else {
                    if (mouseAngle > vd.DisplayAngle && mouseAngle < thisAngle)
                        return vd.DisplayRow;
                }
            }
            return ret;
        }

        public override void PlaceDataItems(Transitioner trans) {
            if (!IsLayoutSuspended) {
                base.PlaceDataItems(trans);

                PlacePieSlices(trans);
            }
        }

        /// <summary>
        /// Only series 0 becomes a pie; the other series are faded to alpha 0. Slice size is 90% of
        /// the smaller visible dimension, and depth is 40 in 3D and 1 otherwise.
        /// </summary>
        private void PlacePieSlices(Transitioner trans) {
            float visUnitsWidth, visUnitsHeight;
            GetVisUnits(out visUnitsWidth, out visUnitsHeight);
            float thisFactor = Math.Min(visUnitsWidth, visUnitsHeight)  * .9f; // use 90% of available space for label placement
            float scaleFactor = (CurChartType == ChartType.ct3D) ? 40 : 1;


            int i = 0;
            int rowId;
            int columnIndex;
            int firstColumnIndex = DataSeriesIndexToColumnIndex(0);
            for (int seriesIndex = 0; seriesIndex < CurDataSeriesList.Count; seriesIndex++) {
                float fraction, sliceAngle, rotAngle;
                List<VisData> dataList = CurDataSeriesList[seriesIndex];
                columnIndex = DataSeriesIndexToColumnIndex(seriesIndex);
                float totalValueForColumn = 0;
                for (i = 0; i < CurDataTable.Rows.Count; i++) {
                    // Totals always come from the first series column; a zero total gives every
                    // slice a zero angle.
                    object cell = CurDataTable.Rows[i][firstColumnIndex];
                    totalValueForColumn += (cell is DBNull) ? 0 : (float)Convert.ToDouble(cell);
                }
                // Slices start at 180, the angle GetAngleFromMouseXY reports straight above the
                // centre.
                rotAngle = 180;



                if (seriesIndex > 0) {
                    foreach (VisData dataItem in dataList) {
                        trans[dataItem]["Alpha"] = 0;
                    }
                } else {

                    // Each slice stores its start angle, then rotAngle moves to the slice middle,
                    // which becomes the item's rotation, and on to its end. Values 1 and 3 (total
                    // 4) give sweeps 90 and 270: row 0 starts at 180, middle 225, end 270; row 1
                    // starts at 270, middle 405, end 540, wrapped to 180.
                    for (i = 0; i < CurDataTable.Rows.Count; i++) {
                        rowId = GetIdFromRow(i);
                        // Items are found by row id rather than row position, so every id from
                        // GetIdFromRow must index this list; the id also sets a z step of −0.01
                        // per id and the palette colour.
                        VisData dataItem = dataList[rowId];
                        dataItem.DisplayRow = i;
                        dataItem.Series = seriesIndex;
                        object objval = CurDataTable.Rows[i][columnIndex];
                        float valOriginal = (objval is DBNull) ? 0 : (float)Convert.ToDouble(objval);
                        fraction = (totalValueForColumn != 0) ? ((float)(valOriginal * 1.0 / totalValueForColumn)) : 0;
                        sliceAngle = fraction * 360;
                        dataItem.DisplayAngle = rotAngle;
                        rotAngle += sliceAngle * .5f;
                        animateToPieSlice(trans, dataItem, 0, 0, -.01f*rowId
                            ,
                            scaleFactor, thisFactor, sliceAngle, rotAngle, 0, framework.GetColor(rowId));
                        rotAngle += sliceAngle * .5f;
                        if (rotAngle > 360)
                            rotAngle -= 360;
                    }
                }

            }
        }


        /// <summary>
        /// Aspect.Z holds the depth, so switching between 2D (depth 1) and 3D (depth 40) counts as
        /// a new slice, not a smooth update. Angles above 180 are shifted down by 360 once: 405
        /// becomes 45, 225 becomes −135.
        /// </summary>
        private void animateToPieSlice(Transitioner trans, VisData item, float x, float y, float z,float depth,float diameter
            , float angle, float rotAngle, float yOffset,System.Windows.Media.Color col) {
            // Slices that are already pie slices of the same depth get a smoother update: PieAngle
            // is animated and alpha dips to 200 then returns to 255. Others get their sweep up front.
            ItemTransition transItem = trans[item];
            bool isPie = item.ShapeType == ShapeType.Pie;
            transItem.Init["PieScale"] = diameter;
            if (!isPie || item.Aspect.Z != depth)
                transItem.Init["PieAngle"] = angle;
            if (rotAngle > 180)
                rotAngle -= 360;
            Vector3D curAspect = item.Aspect;
            if (!isPie || curAspect.Z != depth) {
                transItem["Shape"] = ShapeType.Pie;
                transItem["Color"] = col;
                transItem["Position"] = new Vector3D(x, y, z);
                transItem["Alpha"] = 255;
                transItem["Aspect"] = new Vector3D(1, 1, depth);
                transItem["ZRotation"] = rotAngle;
            } else {
                transItem["Shape"] = ShapeType.Pie;
                transItem["Color"] = col;
                transItem["Position"] = new Vector3D(x, y, z);
                transItem["Aspect"] = new Vector3D(1, 1, depth);
                // Undoes the drop applied by SetPositionDuringMove, so a dragged slice settles
                // back.
                transItem["PieYOffset"] = 0;
                transItem["ZRotation"] = rotAngle;
                transItem["PieAngle"] = angle;
                transItem.Init["Alpha"] = 200;
                transItem.Post["Alpha"] = 255;

            }
        }

        /// <summary>
        /// UpdateAxis and PlacePieSlices both size from GetVisUnits, so both are rerun after the
        /// base resize handling.
        /// </summary>
        public override void OnResize() {
            base.OnResize();
            UpdateAxis(0, 0);
            PlaceDataItems(0);
        }
    }
}
