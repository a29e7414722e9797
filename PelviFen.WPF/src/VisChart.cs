/*
 * Chart built on the framework that holds one prepared data table and a single visualization of
 * it. Setting data updates an existing visualization and, while no chart type is chosen, picks one
 * from the data. Setting a chart type creates, adds and starts the visualization the first time,
 * and switches it through ChangeVisualization afterwards.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Media.Media3D;

using VeldaRia;

namespace PelviFen.WPF
{
	public class VisChart : VisFramework
	{
		protected string chartType = "";
		protected DataTable dataTable;
		protected Visualization visualization;

		public string ChartType {
			get { return chartType; }
			set { SetChartType (value); }
		}

		public DataTable DataTable {
			get { return dataTable; }
		}

		public VisChart() : base()
		{
		}

		public override void Initialize ()
		{
			base.Initialize ();
		}

		/// <summary>
		/// Builds a two-column table of product names and sales figures and loads it as the chart's
		/// data.
		/// </summary>
		public void UseSampleData() {
			DataTable table = new DataTable();
			table.Columns.Add(new DataColumn("Product", typeof(string)));
			table.Columns.Add(new DataColumn("Sales", typeof(int)));
			
			table.Rows.Add(new object[] { "PelviFen", 290 });
			table.Rows.Add(new object[] { "GroupGlance", 244 });
			table.Rows.Add(new object[] { "TapGlance", 400 });
			table.Rows.Add(new object[] { "LinkUp", 134 });
			table.Rows.Add(new object[] { "BCI", 321 });
			table.Rows.Add(new object[] { "CandidTree", 241 });
			SetDataTable (table);
		}

		public void SetDataTable (DataTable origTable)
		{
			// The prepared table, not the caller's, is what the visualization and AutoVisualize
			// receive.
			dataTable = CopyAndPrepTable (origTable);
			if (visualization != null) {
				visualization.UpdateDataTable (dataTable, 1.0f);
			}
			
			// An empty type means none chosen yet, so the first data load also creates the
			// visualization through SetChartType.
			if (ChartType == "") {
				SetChartType (AutoVisualize (dataTable));
			}
		}

		public void SetChartType(string name) {
			chartType = name;
			// The first call builds the visualization from the current data table, which is still
			// null if the type is set before any data.
			if (visualization == null) {
				Type type;
				Visualization.ChartType styleType = GetChartType (chartType, out type);
					
				visualization = CreateVisualization (type, 0.01f, 0.03f,
				                                     0.96f, 0.94f,
				                                     dataTable, null, null, null, Visualization.AxisScale.Linear, styleType, null);
				AddVisualization(visualization);
				StartVisualization (visualization, null, name);
			} else {
				// Later calls switch the existing visualization to the new type and keep the one
				// returned.
				visualization = ChangeVisualization(0, chartType, null);
			}
		}
	}
}
