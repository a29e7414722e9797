/*
 * Hosts a chart as a COM-visible Windows Forms control built on VisFramework. The class is
 * registered under a ProgId and Guid, exposes only its implemented interfaces to COM, and sources
 * events through IPropertyNotifySink and IPelviFenEvents. At construction it initializes the
 * framework and loads a six-row sample table, and then assigning ChartType creates the first
 * Visualization from the stored table. Callers may replace the data with CreateTable and SetTable,
 * and switch the chart with ChartType. Each switch detaches this control's handlers from the
 * current visualization and reattaches them to whatever results, so events raised by the
 * visualization keep being forwarded unchanged to the control's COM subscribers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;

namespace PelviFen
{
    // PelviFenControl.AxPelviFen
    [ProgId("PelviFenControl.AxPelviFen")]
    [Guid("27EE1FDC-B36A-44bb-A7AF-53CAFDF7C9A0")]
    [ComSourceInterfaces(typeof(IPropertyNotifySink), typeof(IPelviFenEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    public class AxPelviFen : VisFramework, IPelviFen, IObjectSafety
    {
        #region dispIds for properties
        /// <summary>
        /// Dispatch id passed to OnChanged subscribers whenever ChartType is set, so
        /// property-notify sinks can tell which property changed.
        /// </summary>
        public const int ChartTypeDispId = 1;
        #endregion

        #region private const
        /// <summary>
        /// Bit flags combined in GetInterfaceSafetyOptions; 0x1 | 0x2 gives 3 for both out values.
        /// </summary>
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        /// <summary>
        /// HRESULT returned by both IObjectSafety methods in every case.
        /// </summary>
        private const int S_OK = 0;
        #endregion

        #region private member variables
        /// <summary>
        /// Name last passed to SetChartType; it is null until the first assignment, which already
        /// happens during construction via SampleDataFill.
        /// </summary>
        private string chartType;
        /// <summary>
        /// Backing delegates for the custom events below; each stays null until a subscriber is
        /// added, which is why every raise site checks for null first.
        /// </summary>
        private PropertyNotifySinkHandler changedHandler;
        private PropertyNotifySinkHandler requestEditHandler;
        private GreetedHandler greetedHandler;
        private SelectionChangedHandlerCom selectionChangedHandler;
        private MoveRowRequestedHandlerCom moveRowRequestedHandler;
        private MoveDataRequestedHandlerCom moveDataRequestedHandler;
        private MoveDateRequestedHandlerCom moveDateRequestedHandler;
        private ChangeDataRequestedHandlerCom changeDataRequestedHandler;
        private ChangeData2DRequestedHandlerCom changeData2DRequestedHandler;
        /// <summary>
        /// Table returned by CopyAndPrepTable in SetDataTable; a newly created visualization is
        /// built over this table.
        /// </summary>
        private DataTable _dataTable = null;
        /// <summary>
        /// Current visualization; null until the first SetChartType, and set back to null if
        /// ChangeVisualization returns null, which makes the next SetChartType create one again.
        /// </summary>
        private Visualization _visualization = null;
        #endregion
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern bool PeekMessage(out Message msg,
           IntPtr hWnd, uint messageFilterMin, uint messageFilterMax,
           uint flags);

        #region events
        /// <summary>
        /// Each event uses explicit accessors marked Synchronized, so add and remove lock on this
        /// instance and concurrent subscriptions cannot lose a delegate during the combine or
        /// remove.
        /// </summary>
        public event PropertyNotifySinkHandler OnChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                changedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                changedHandler -= value;
            }
        }

        public event PropertyNotifySinkHandler OnRequestEdit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                requestEditHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                requestEditHandler -= value;
            }
        }

        /// <summary>
        /// Raised by OnGreeted, after HelloWorld's message box has been closed.
        /// </summary>
        public event GreetedHandler Greeted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                greetedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                greetedHandler -= value;
            }
        }

        /// <summary>
        /// Raised when the current visualization reports a selection change; the argument is that
        /// visualization.
        /// </summary>
        public event SelectionChangedHandlerCom SelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                selectionChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                selectionChangedHandler -= value;
            }
        }

        public event MoveRowRequestedHandlerCom MoveRowRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                moveRowRequestedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                moveRowRequestedHandler -= value;
            }
        }

        public event MoveDataRequestedHandlerCom MoveDataRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                moveDataRequestedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                moveDataRequestedHandler -= value;
            }
        }

        public event MoveDateRequestedHandlerCom MoveDateRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                moveDateRequestedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                moveDateRequestedHandler -= value;
            }
        }

        public event ChangeDataRequestedHandlerCom ChangeDataRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                changeDataRequestedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                changeDataRequestedHandler -= value;
            }
        }

        public event ChangeData2DRequestedHandlerCom ChangeData2DRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                changeData2DRequestedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                changeData2DRequestedHandler -= value;
            }
        }
        #endregion

        // demonstration
        public AxPelviFen()
        {
            // Runs during construction, so a new control already holds sample data and a chart
            // before any caller sets anything.
            InitFramework();
        }

        private void InitFramework()
        {
            // Framework setup must come before SampleDataFill, because filling assigns ChartType,
            // which creates and adds a visualization through the framework.
            Initialize();

            SampleDataFill();
        }
        
        #region events of framework
        /// <summary>
        /// Forwarders attached to the current visualization by SetChartType; each passes its
        /// arguments through unchanged and does nothing when no COM subscriber is attached.
        /// </summary>
        void _visualization_MoveDateRequested(Visualization vis, int series, DateTime dtFrom, DateTime dtTo)
        {
            if (moveDateRequestedHandler != null)
                moveDateRequestedHandler(vis, series, dtFrom, dtTo);
        }

        void _visualization_MoveDataRequested(Visualization vis, int series, int fromRowIndex, int toRowIndex, int fromDisplayRowIndex, int toDisplayRowIndex)
        {
            if (moveDataRequestedHandler != null)
                moveDataRequestedHandler(vis, series, fromRowIndex, toRowIndex, fromDisplayRowIndex, toDisplayRowIndex);
        }


        void _visualization_MoveRowRequested(Visualization vis, int fromRowIndex, int toRowIndex)
        {
            if (moveRowRequestedHandler != null)
                moveRowRequestedHandler(vis, fromRowIndex, toRowIndex);
        }

        void _visualization_ChangeDataRequested(Visualization vis, int series, int row, double newValue)
        {
            if (changeDataRequestedHandler != null)
                changeDataRequestedHandler(vis, series, row, newValue);
        }

        private void _visualization_ChangeData2DRequested(Visualization vis, int xseries, int yseries, int row, float newXValue, float newYValue)
        {
            if (changeData2DRequestedHandler != null)
                changeData2DRequestedHandler(vis, xseries, yseries, row, newXValue, newYValue);
        }

        void _visualization_SelectionChanged(Visualization vis)
        {
            if (selectionChangedHandler != null)
                selectionChangedHandler(vis);
        }
        #endregion

        private void SetChartType(string name)
        {
            // The name is stored and announced before the visualization is rebuilt, so OnChanged
            // subscribers are notified even if ChangeVisualization later returns null.
            chartType = name;
            OnPropChanged(ChartTypeDispId);

            // Handlers are detached first so a replaced visualization stops forwarding, and so
            // that if ChangeVisualization returns the same object, reattaching below does not
            // subscribe each handler twice.
            if (_visualization != null)
            {
                _visualization.SelectionChanged -= _visualization_SelectionChanged;
                _visualization.MoveRowRequested -= _visualization_MoveRowRequested;
                _visualization.MoveDataRequested -= _visualization_MoveDataRequested;
                _visualization.MoveDateRequested -= _visualization_MoveDateRequested;
                _visualization.ChangeDataRequested -= _visualization_ChangeDataRequested;
                _visualization.ChangeData2DRequested -= _visualization_ChangeData2DRequested;
            }
            // On the first call, GetChartType maps the name to a chart type and to the
            // Visualization subtype to create. That subtype is built over the current _dataTable
            // with fixed numeric and axis arguments, then added and started.
            if (_visualization == null)
            {
                Type visType;
                // 最初は
                Visualization.ChartType ct = GetChartType(chartType, out visType);

                // コンストラクタでわたす
                _visualization = CreateVisualization(visType, 0.01f, 0.03f, 0.96f, 0.94f,
                    _dataTable, null, null, null, Visualization.AxisScale.Linear, ct, null);
                AddVisualization(_visualization);
                StartVisualization(_visualization, null, chartType);
            }
            else
            {
                // On later calls, the framework is asked to change the visualization, passing 0
                // and the new name, and whatever it returns becomes current.
                _visualization = ChangeVisualization(0, chartType, null);
            }

            // Skipped when ChangeVisualization returned null; no events are forwarded until a
            // later SetChartType creates a visualization again.
            if (_visualization != null)
            {
                _visualization.SelectionChanged += _visualization_SelectionChanged;
                _visualization.MoveRowRequested += _visualization_MoveRowRequested;
                _visualization.MoveDataRequested += _visualization_MoveDataRequested;
                _visualization.MoveDateRequested += _visualization_MoveDateRequested;
                _visualization.ChangeDataRequested += _visualization_ChangeDataRequested;
                _visualization.ChangeData2DRequested += _visualization_ChangeData2DRequested;
            }
        }

        /// <summary>
        /// Returns a new empty table wrapped for COM callers; the control keeps no reference to it,
        /// so it has no effect until it is passed to SetTable.
        /// </summary>
        public IDataTableWrap CreateTable()
        {
            DataTable table = new DataTable();
            return new DataTableWrap(table);
        }

        private void SampleDataFill()
        {
            // Sample table with two columns, a string label and an int value, and six rows.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Product", typeof(string)));
            dt.Columns.Add(new DataColumn("Sales", typeof(int)));
            dt.Rows.Add(new object[] { "PelviFen", 290 });
            dt.Rows.Add(new object[] { "GroupGlance", 244 });
            dt.Rows.Add(new object[] { "TapGlance", 412 });
            dt.Rows.Add(new object[] { "LinkUp", 134 });
            dt.Rows.Add(new object[] { "BCI", 321 });
            dt.Rows.Add(new object[] { "CandidTree", 241 });

            // PelviFen control interface
            SetDataTable(dt);

            // Assigned after the table is set so the visualization created by the ChartType setter
            // is built over the sample table; the name comes from AutoVisualize applied to that
            // table.
            ChartType = AutoVisualize(_dataTable);
        }

        /// <summary>
        /// コピーして，アプリ側のデータをセットする
        /// </summary>
        /// <param name="table"></param>
        public void SetTable(IDataTableWrap table)
        {
            // A null wrapper throws here; otherwise the unwrapped table goes through SetDataTable
            // just like the sample data.
            SetDataTable(table.GetDataTable());
        }

        private void SetDataTable(DataTable origTable)
        {
            // Before the first chart type is set, the prepared table is only stored and reaches
            // the visualization when SetChartType creates it; afterwards it is also pushed to the
            // current one through UpdateDataTable.
            DataTable table = CopyAndPrepTable(origTable);
            _dataTable = table;

            if (_visualization != null)
                _visualization.UpdateDataTable(table, 1.0f);
        }

        //
        // test api for stable communication
        //
        public void Test(params int[] vals)
        {
            // Sums the arguments and shows the total; with no arguments the box shows total=0.
            int total = 0;
            foreach (int v in vals)
                total += v;
            MessageBox.Show("total=" + total);
        }

        //
        // controller interface support
        //
        public void HelloWorld()
        {
            // MessageBox.Show blocks until the user closes the box, so Greeted fires only after
            // that.
            MessageBox.Show("Hello World", "AxPelviFen");
            OnGreeted();
        }

        private void OnGreeted()
        {
            if (greetedHandler != null)
                greetedHandler();
        }
        // 
        // Property Pages support
        //
        public string ChartType
        {
            get { return chartType; }
            // Every assignment goes through SetChartType and rebuilds, even when the value equals
            // the current name.
            set { SetChartType(value); }
        }


        #region OnChanged / OnRequestEdit methods
        /// <summary>
        /// Notifies property-sink subscribers with the dispatch id; ChartTypeDispId is the only id
        /// raised in this class.
        /// </summary>
        private void OnPropChanged(int dispId)
        {
            if (changedHandler != null)
                changedHandler(dispId);
        }

        private void OnEditRequested(int dispId)
        {
            if (requestEditHandler != null)
                requestEditHandler(dispId);
        }
        #endregion

        #region IObjectSafety implementation
        /// <summary>
        /// Reports both flags as supported and enabled for whatever interface id riid holds, and
        /// always returns S_OK.
        /// </summary>
        int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions =
                INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions =
                INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                INTERFACESAFE_FOR_UNTRUSTED_DATA;
            return S_OK;
        }

        int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int
            dwOptionSetMask, int dwEnabledOptions)
        {
            // Accepts any requested mask without storing it, so GetInterfaceSafetyOptions keeps
            // reporting the same values afterwards.
            return S_OK;
        }
        #endregion
    }
}
