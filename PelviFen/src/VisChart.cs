/*
 * Gives host code a single chart: one table and one visualization on top of VisFramework.
 * SetDataTable stores a prepared copy of the table, passes it to a visualization that already
 * exists, and chooses a chart type through AutoVisualize when none has been set. SetChartType
 * creates, adds and starts the visualization on the first call; later calls replace the one at
 * index 0 with ChangeVisualization. The ChartType property setter goes through SetChartType, so
 * assigning it rebuilds the chart.
 */
using System;
using System.Windows;
using VeldaRia;
using System.Windows.Media.Media3D;
using System.Diagnostics;
using System.Data;


namespace PelviFen
{
    //*****************************************************************************
    // Exposed interface to the visualization framework for building
    // visualization extensions
    public class VisChart : VisFramework
    {
        //*****************************************************************************
        // Construction
        //*****************************************************************************
        // If using the exported VisChart members, you must match these with the
        // protected variable declarations below
        public string ChartType
        {
            get { return chartType; }
            // Assignment builds or swaps the visualization, not just the stored name.
            set { SetChartType(value); }
        }
        public DataTable DataTable
        {
            get { return dataTable; }
        }

        /// <summary>
        /// An empty name means no chart type has been chosen yet; SetDataTable checks for this to
        /// start auto-selection.
        /// </summary>
        protected string chartType = "";
        protected DataTable dataTable;

        protected Visualization visualization;

        public VisChart()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        //*****************************************************************************
        public void UseSampleData()
        {
            // Demo table with one text column for labels and one integer column of values.
            DataTable sampleTable = new DataTable();
            sampleTable.Columns.Add(new DataColumn("Product", typeof(string)));
            sampleTable.Columns.Add(new DataColumn("Sales", typeof(int)));

            sampleTable.Rows.Add("PelviFen", 290);
            sampleTable.Rows.Add("GroupGlance", 244);
            sampleTable.Rows.Add("TapGlance", 400);
            sampleTable.Rows.Add("LinkUp", 134);
            sampleTable.Rows.Add("BCI", 321);
            sampleTable.Rows.Add("CandidTree", 241);
            SetDataTable(sampleTable);
        }
        //*****************************************************************************
        
        public void SetDataTable(DataTable origTable)
        {
            // The stored table is the copy returned by CopyAndPrepTable, not the caller's table.
            dataTable = VisFramework.CopyAndPrepTable(origTable);
            if (visualization != null)
            {
                visualization.UpdateDataTable(dataTable, 1.0f);
            }
            // Only the first table, loaded while no type is set, triggers the automatic choice;
            // later tables keep the current type.
            if (ChartType == "")
            {
                SetChartType(AutoVisualize(dataTable));
            }
        }
        public void SetChartType(string name)
        {
            Stopwatch s = new Stopwatch();
            s.Start();
            chartType = name;
            // First call: the visualization fills the window from 1% to 97% across and from 3% to
            // 97% down, with no column list.
            if (visualization == null)
            {
                Type visType;
                Visualization.ChartType ctype = GetChartType(chartType, out visType);
                visualization = CreateVisualization(visType,
                    .01f, .03f, .96f, .94f, dataTable, null, null, null, Visualization.AxisScale.Linear,
                    ctype, null);
                AddVisualization(visualization);
                StartVisualization(visualization, null, name);
            }
            else
            {
                // Later calls swap the visualization in slot 0 for the new type.
                visualization = ChangeVisualization(0, chartType, null);
            }
            // Writes the elapsed time of the switch to the debug output.
            Debug.WriteLine("SetChartType: elapsed=" + s.Elapsed + "\r\n");
        }
    }
}
