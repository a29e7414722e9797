using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using VeldaRia;
using System.Windows.Controls;
using System.Data;
using System.Windows.Media.Animation;
using System.Windows.Forms;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    /// <summary>
    /// Composite chart made of three child charts stacked vertically: incoming bars in the top
    /// quarter, mirrored outgoing bars in the next quarter, and a running-balance plateau in the
    /// bottom half.
    /// </summary>
    public class QFlowChart : Visualization
    {
        BarChart inBarChart;
        BarChart outBarChart;
        PlateauChart plateauChart;

        public QFlowChart(VisFramework vf, float leftPercent, float topPercent,
            float widthPercent, float heightPercent,
            DataTable table, List<int> columnList, FloContainer dataItemContainer,
            List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels,
            bool enableYAxisLabels, AxisScale axScale, ChartType ctype, object arg) :
            base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            dataItemContainer, dataSeriesList, previousAxis,
            enableXAxisLabels, enableYAxisLabels, axScale, ctype, null)
        {
            if (!BuildQFlowChart())
                throw new Exception("QFlow error");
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
        public QFlowChart(VisFramework vf, float leftPercent, float topPercent,
            float widthPercent, float heightPercent,
            DataTable table, List<int> columnList, ChartType ctype) :
            base(vf, leftPercent, topPercent, widthPercent, heightPercent, table, columnList,
            null, null, null, true, true, AxisScale.Linear, ctype, null)
        {
            if (!BuildQFlowChart())
                throw new Exception("QFlow error");
        }

        /// <summary>
        /// Needs at least two data series, the first as inflow and the second as outflow.
        /// </summary>
        public override bool PreConstructor()
        {
            int inCol = DataSeriesIndexToColumnIndex(0);
            int outCol = DataSeriesIndexToColumnIndex(1);
            if (inCol < 0 || outCol < 0)
            {
                ReportError("QFlow Chart requires two data series.");
                throw new Exception("QFlow error");
            }
            return true;
        }

        /// <summary>
        /// Before closing, the helper column is removed and both series are handed back to this
        /// chart's own list and container, so the next visualization receives the original data.
        /// The outflow items get series 1 back after being reset to 0 during the build.
        /// </summary>
        public override void PreClose()
        {
            base.PreClose();
            // Removing the column changes column ordinals, so it is done before any other chart
            // reads the table.
            DataColumn qFlowCol = CurDataTable.Columns["QFlowData"];
            if (qFlowCol != null)
                CurDataTable.Columns.Remove(qFlowCol);
            List<VisData> inDataList = inBarChart.CurDataSeriesList[0];
            CurDataSeriesList.Add(inDataList);
            foreach (VisData item in inDataList)
            {
                CurDataItemContainer.Add(item);
            }
            List<VisData> outDataList = outBarChart.CurDataSeriesList[0];
            CurDataSeriesList.Add(outDataList);
            foreach (VisData item in outDataList)
            {
                item.Series = 1;
                CurDataItemContainer.Add(item);
            }

            // If we have any labels, this will bring them back
            CurAxis.Fade(255, .25f);
        }

        public override void Close()
        {
            base.Close();
            inBarChart.Close();
            outBarChart.Close();
            plateauChart.Close();
        }

        public override void Initialize(Transitioner trans)
        {
        }

        public override DirectManipulationTypeEnum DirectManipulationType
        { get { return DirectManipulationTypeEnum.dmMove; } }

        public override void HideInternalColumns(DataGridView dgView)
        {
            base.HideInternalColumns(dgView);
            DataGridViewColumn col = dgView.Columns["QFlowData"];
            if (col != null)
                col.Visible = false;
        }

        DataColumn EnsureQFlowDataColumn()
        {
            DataColumn qFlowCol = CurDataTable.Columns["QFlowData"];
            if (qFlowCol == null)
            {
                qFlowCol = new DataColumn("QFlowData", Type.GetType("System.Double"));
                CurDataTable.Columns.Add(qFlowCol);
            }
            return qFlowCol;
        }

        /// <summary>
        /// Writes the cumulative balance into QFlowData. For example, in/out rows of 5/2 and 1/6
        /// give 3 and then -2, which the later shift turns into 5 and 0. MaxValue ends up as the
        /// largest of any inflow, outflow or shifted balance.
        /// </summary>
        DataColumn UpdateQFlowData()
        {
            // Starts from int.MinValue so that the first row always sets the maximum.
            MaxValue = int.MinValue;
            int inCol = DataSeriesIndexToColumnIndex(0);
            int outCol = DataSeriesIndexToColumnIndex(1);
            if (inCol < 0 || outCol < 0)
            {
                ReportError("QFlow Chart requires two data series.");
                return null;
            }
            DataColumn qFlowCol = EnsureQFlowDataColumn();
            double minFlow = double.MaxValue;
            double flow = 0;
            for (int i = 0; i < CurDataTable.Rows.Count; i++)
            {
                double inFlow = (CurDataTable.Rows[i][inCol] is DBNull) ? 0 : Convert.ToDouble(CurDataTable.Rows[i][inCol]);
                double outFlow = (CurDataTable.Rows[i][outCol] is DBNull) ? 0 : Convert.ToDouble(CurDataTable.Rows[i][outCol]);
                flow += inFlow - outFlow;
                CurDataTable.Rows[i][qFlowCol] = flow;
                if (flow < minFlow)
                    minFlow = flow;
                // Set a default max
                if (inFlow > MaxValue)
                    MaxValue = (float)inFlow;
                if (outFlow > MaxValue)
                    MaxValue = (float)outFlow;
                if (flow > MaxValue)
                    MaxValue = (float)flow;
            }
            // Negative values are not currently supported in the QFlow, so we
            // simply offset everything so that the minimum is zero
            if (minFlow < 0)
            {
                // Shifting every balance by -minFlow makes the lowest balance exactly zero.
                for (int i = 0; i < CurDataTable.Rows.Count; i++)
                {
                    flow = Convert.ToDouble(CurDataTable.Rows[i][qFlowCol]) - minFlow;
                    CurDataTable.Rows[i][qFlowCol] = flow;
                    if (flow > MaxValue)
                        MaxValue = (float)flow;
                }
            }
            return qFlowCol;
        }

        bool BuildQFlowChart()
        {
            int inCol = DataSeriesIndexToColumnIndex(0);
            int outCol = DataSeriesIndexToColumnIndex(1);
            if (inCol < 0 || outCol < 0)
            {
                ReportError("QFlow Chart requires two data series.");
                return false;
            }

            // We only support 2 data sources - 
            // every additional value series will just uses the previous value series
            DataColumn qFlowCol = UpdateQFlowData();

            // Build the input barchart - the incoming quantity on top of the cylinder
            List<List<VisData>> inList = new List<List<VisData>>();
            // The inflow series items are moved into a container owned by the inflow child chart.
            inList.Add(CurDataSeriesList[0]);
            FloContainer container = new FloContainer(PrimaryView);
            Add(container);
            foreach (VisData item in inList[0])
            {
                container.Add(item);
            }
            List<int> inColumnList = new List<int>();
            inColumnList.Add(inCol);
            inBarChart = new BarChart(Framework, PlaceLeftPercent, PlaceTopPercent,
                PlaceWidthPercent, PlaceHeightPercent * .25f, CurDataTable, inColumnList,
                container, inList, null, false, true, CurAxisScale, CurChartType, null);
            Add(inBarChart);

            // Build the output barchart - the outgoing quantity under the cylinder
            List<List<VisData>> outList = new List<List<VisData>>();
            outList.Add(CurDataSeriesList[1]);
            FloContainer outContainer = new FloContainer(PrimaryView);
            Add(outContainer);
            foreach (VisData item in outList[0])
            {
                // The child chart has only one series, so items must have index 0 to match its
                // column list.
                item.Series = 0; // Reset the series back to 0 for this new dataseries
                outContainer.Add(item);
            }
            List<int> outColumnList = new List<int>();
            outColumnList.Add(outCol);
            outBarChart = new BarChart(Framework, PlaceLeftPercent, 
                PlaceTopPercent + PlaceHeightPercent * .25f,
                PlaceWidthPercent, PlaceHeightPercent * .25f, 
                CurDataTable, outColumnList, outContainer,
                outList, null, false, true, CurAxisScale, CurChartType, null);
            Add(outBarChart);
            // Mirror makes the outflow bars hang down from the top of their band.
            outBarChart.Mirror = true;

            // Now build the edge PlateauChart
            List<int> edgeColumnList = new List<int>();
            edgeColumnList.Add(qFlowCol.Ordinal);
            plateauChart = new PlateauChart(Framework, 
                PlaceLeftPercent, PlaceTopPercent + PlaceHeightPercent * .5f,
                PlaceWidthPercent, PlaceHeightPercent * .5f, 
                CurDataTable, edgeColumnList, null, null, null, 
                true, true, CurAxisScale, CurChartType, null);

            // Turn off the axis so that multiple sets of x and y are not shown on the sides
            CurAxis.Fade(0, 0);

            Add(plateauChart);
            plateauChart.EnableUserChanges = false;

            // Now set them all to be the same max
            MaxValue = Math.Max(Math.Max(inBarChart.MaxValue, outBarChart.MaxValue),
                plateauChart.MaxValue);
            inBarChart.MaxValue = MaxValue;
            outBarChart.MaxValue = MaxValue;
            plateauChart.MaxValue = MaxValue;

            // Every child is queued on one transitioner so that they all animate together when Run
            // is called.
            Transitioner t = new Transitioner(1);
            inBarChart.UpdateAxis(t, 0);
            inBarChart.PlaceDataItems(t);
            outBarChart.UpdateAxis(t, 0);
            outBarChart.PlaceDataItems(t);
            // The plateau chart was constructed without items, so it must create them before
            // placement.
            plateauChart.CreateDataItems(t);
            plateauChart.UpdateAxis(t, 0);
            plateauChart.PlaceDataItems(t);
            t.Run();
            return true;
        }

        public override void UpdateDataTable(DataTable table, List<int> columnList, 
            int newmaxValue, int newminValue, bool fUpdateTextures, float duration)
        {
            base.UpdateDataTable(table, columnList, newmaxValue, newminValue, fUpdateTextures, duration);
            // A null result means the two series are missing, so the children are left unchanged.
            if (UpdateQFlowData() != null)
            {
                // Now set them all to the max just computed from the new data
                inBarChart.UpdateDataTable(table, inBarChart.CurColumnList, (int)MaxValue, 0, fUpdateTextures, duration);
                outBarChart.UpdateDataTable(table, outBarChart.CurColumnList, (int)MaxValue, 0, fUpdateTextures, duration);
                plateauChart.UpdateDataTable(table, plateauChart.CurColumnList, (int)MaxValue, 0, fUpdateTextures, duration);
            }
        }

        public static List<string> GetSupportedVisualizations()
        {
            List<string> supported = new List<string>();
            supported.Add("Quantity Flow Chart");
            supported.Add("3D Quantity Flow Chart");
            return supported;
        }

        public static ChartType GetChartType(string visualizationName)
        {
            switch (visualizationName)
            {
                case "Quantity Flow Chart":
                    return ChartType.ct2D;
                case "3D Quantity Flow Chart":
                    return ChartType.ct3D;
                default:
                    return ChartType.ctNotSupported;
            }
        }

        #region Layout

        public override float GetXMargin()
        {
            return MarginPixels * framework.GetUnitsPerPixel();
        }

        /// <summary>
        /// Empty on purpose: the child charts manage their own axes, and this chart's axis stays
        /// faded out.
        /// </summary>
        public override void UpdateAxis(float duration, float depth)
        {
        }

        public override void UpdateAxis(Transitioner trans, float depth)
        {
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
        }
        #endregion

        public override void OnResize()
        {
            base.OnResize();
            PlaceDataItems(0);
        }
    }
}
