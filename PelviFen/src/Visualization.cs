using System;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    /// <summary>
    /// FloScene visualization class.
    /// </summary>
    /// 
    public class Visualization : FloContainer, IVisualization
    {
        private const float mMarginPixels = 10.0f;
        private static System.Windows.Forms.Timer aClickTimer = null;
        private static Visualization clickVis = null;
        private static VisData clickItem = null;

        // Various delegate implementations
        public delegate void SelectionChangeHandler(Visualization vis);
        public delegate void MoveRowHandler(Visualization vis, int fromRowIndex, int toRowIndex);
        public delegate void MoveDataHandler(Visualization vis, int series, int fromRowIndex, int toRowIndex,
                                             int fromDisplayRowIndex, int toDisplayRowIndex);
        public delegate void MoveDateHandler(Visualization vis, int series, DateTime fromDate, DateTime toDate);
        public delegate void DataClickedHandler(Visualization vis, int series, int rowIndex);
        public delegate void DataDoubleClickedHandler(Visualization vis, int series, int rowIndex);
        public delegate void ChangeDataHandler(Visualization vis, int series, int rowIndex, double newValue);
        public delegate void ChangeData2DHandler(Visualization vis, int xseries, int yseries, int rowIndex, 
            float newXValue, float newYValue);
         
        // Various event
        public event SelectionChangeHandler SelectionChanged;
        public event MoveRowHandler MoveRowRequested;
        public event MoveDataHandler MoveDataRequested;
        public event MoveDateHandler MoveDateRequested;
        public event DataClickedHandler DataClicked;
        public event DataDoubleClickedHandler DataDoubleClicked;
        public event ChangeDataHandler ChangeDataRequested;
        public event ChangeData2DHandler ChangeData2DRequested;

        /// <summary>
        /// Framework accessor method.
        /// </summary>
        public VisFramework Framework 
        {
            get { return framework; }
            set { framework = value; }
        }

        public int IdIndex 
        {
            get { return mIdIndex; }
        }

        public Axis CurAxis 
        {
            get { return curAxis; }
            set { curAxis = value; }
        }

        public AxisScale CurAxisScale 
        {
            get { return curAxisScale; }
            set 
            { 
                SetCurAxisScale(value);
            }
        }

        public FloView CurrentView 
        {
            get { return PrimaryView; }
        }

        public ChartType CurChartType 
        {
            get { return curChartType; }
            set 
            {
                ChangeChartType(value, 0.0f);
            }
        }
        public DataTable CurDataTable 
        {
            get { return curDataTable; }
            set
            {
                UpdateDataTable(value, 0.0f);
            }
        }

        public FloContainer CurDataItemContainer 
        {
            get { return curDataItemContainer; }
            set { curDataItemContainer = value;  }
        }

        public List<List<VisData>> CurDataSeriesList 
        {
            get { return curDataSeriesList; }
        }

        public List<int> CurColumnList
        {
            get { return curColumnList; }
        }

        public int CurDataSeriesCount
        {
            get { return (curDataSeriesList == null ? 0 : curDataSeriesList.Count); }
        }

        public float PlaceLeftPercent
        {
            get { return placeLeftPercent; }
            set { placeLeftPercent = value;  }
        }
        public float PlaceTopPercent
        {
            get { return placeTopPercent;  }
            set { placeTopPercent = value;  }
        }
        public float PlaceWidthPercent
        {
            get { return placeWidthPercent;  }
            set { placeWidthPercent = value;  }
        }
        public float PlaceHeightPercent
        {
            get { return placeHeightPercent;  }
            set { placeHeightPercent = value;  }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
        public float MaxStackedValue
        {
            get { return maxStackedValue; }
            set { maxStackedValue = value; }
        }
        public float MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public float MarginPixels
        {
            get { return mMarginPixels; }
        }

        public bool IsTimeLine
        {
            get { return bTimeLine; }
        }

        public int TimeLineDays
        {
            get { return mTimeLineDays; }
        }

        public DateTime TimeStart
        {
            get { return mTimeStart; }
        }
        public DateTime TimeEnd
        {
            get { return mTimeEnd; }
        }


        public float ItemWidth
        {
            get { return mItemWidth; }
            set { mItemWidth = value; }
        }

        public float ItemDepth
        {
            get { return mItemDepth; }
            set { mItemDepth = value; }
        }

        public bool EnableXAxisLabels
        {
            get { return bEnableXAxisLabels; }
            set
            {
                if (bEnableXAxisLabels != value)
                {
                    bEnableXAxisLabels = value;
                    UpdateAxis(0.0f, 0.0f);
                }
           }
        }

        public bool EnableYAxisLabels
        {
            get { return bEnableYAxisLabels; }
            set
            {
                if (bEnableYAxisLabels != value)
                {
                    bEnableYAxisLabels = value;
                    UpdateAxis(0.0f, 0.0f);
                }
            }
        }

        public bool Mirror
        {
            get { return bMirror; }
            set { SetMirror(value);  }
        }

        public bool EnableUserChanges
        {
            get { return bEnableUserChanges; }
            set { bEnableUserChanges = value;  }
        }

        public int SeriesStart
        {
            get { return mSeriesIndexStart; }
        }


        public float SeriesMax(int idx)
        {
            return seriesMax[idx];
        }
        public float SeriesMin(int idx)
        {
            return seriesMin[idx];
        }

        // Derived classes are expected to override these methods as needed
        public virtual DirectManipulationTypeEnum DirectManipulationType
        {
            get { return DirectManipulationTypeEnum.dmNone; }
        }

        // For derivative visualizations (such as Scatterplot), these specify which
        // series in the data table should be used for the X and Y values.
        public int XSeries
        {
            get { return xSeries;  }
            set { xSeries = value;  }
        }
        public int YSeries
        {
            get { return ySeries;  }
            set { ySeries = value;  }
        }

        public int LabelsIndex
        {
            get { return mLabelsIndex; }
        }


        public enum ChartType
        {
            ct2D,
            ct3D,
            ct2DStacked,
            ct3DStacked,
            ctNotSupported
        };

        public enum AxisScale
        {
            Linear,
            Log
        };

        public enum AlignType
        {
            Top,
            Bottom
        };

        public enum DirectManipulationTypeEnum
        {
            dmNone,
            dmMove,
            dmMoveResizeVertical,
            dmMoveResizeHorizontal,
            dmMove2D
        };

        protected int xSeries = 1;
        protected int ySeries = 0;

        private DataTable curDataTable = null;
        private List<int> curColumnList = null;
        private int mSeriesIndexStart = 1;

        private float mItemWidth = 1.0f;
        private float mItemDepth = 0.01f;

        private AxisScale curAxisScale = AxisScale.Linear;
        private ChartType curChartType = ChartType.ct2D;
        List<List<VisData>> curDataSeriesList;
        FloContainer curDataItemContainer;
        Axis curAxis;

        protected VisFramework framework;

        private float placeLeftPercent = 0.0f;
        private float placeTopPercent = 0.0f;
        private float placeWidthPercent = 1.0f;
        private float placeHeightPercent = 1.0f;

        private string XLabel = "";
        private string YLabel = "";

        private int mIdIndex = -1;
        private int mLabelsIndex = -1;
        private bool bTimeLine = false;
        private int mTimeLineDays = 0;
        DateTime mTimeStart;
        DateTime mTimeEnd;

        float minValue = float.MaxValue;
        float maxValue = float.MinValue;
        float maxStackedValue = float.MinValue;
        List<float> seriesMax = new List<float>();
        List<float> seriesMin = new List<float>();

        bool bMirror = false;
        bool bEnableUserChanges = true;
        private bool bEnableXAxisLabels = true;
        private bool bEnableYAxisLabels = true;

        VisData mMovedItem = null;
        private Vector3D mMovedItemOriginalPos;
        VisData mLastMovedItem = null;
        private Vector3D mLastMovedItemOriginalPos;
        private VisText mMoveTooltip;
        private byte layoutSuspendCount;
        VisData mResizeItem = null;
        double mResizeYMin = 0.0;
        double mResizeYMax = 0.0;
        double mResizeXMin = 0.0;
        double mResizeXMax = 0.0;
        double mResizeXData = 0.0;
        double mResizeYData = 0.0;
        private Vector3D mResizeItemOriginalPos;
        Vector3D mResizeItemOriginalScale;
        bool bMovingData = true;
        bool bClickOccurred = false;
        bool bResizePossible = false;

        public Visualization(VisFramework vf, float leftPercent, float topPercent, float widthPercent, float heightPercent, 
                                DataTable table, List<int> columnList, FloContainer dataItemContainer, 
                                List<List<VisData>> dataSeriesList, Axis previousAxis, bool enableXAxisLabels, bool enableYAxisLabels, AxisScale axScale, 
                                ChartType ctype, object arg)
            :
                base(vf.CurrentView)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            this.PrimaryView = vf.CurrentView;
            InitDataSeries(table, columnList);
            if (!PreConstructor())
                // Framework is in the process of shutting down.
                return;

            framework = vf;

            // Listen for framework attribute (like color) changes
            vf.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(vf_PropertyChanged);

            this.curChartType = ctype;
            this.curAxisScale = axScale;
            this.bEnableXAxisLabels = enableXAxisLabels;
            this.bEnableYAxisLabels = enableYAxisLabels;

            DrawSelf = false; // allow children to draw, not parent

            // Determine screen units and then Place the container.
            // Set a zero duration because we're bootstrapping and the
            // view's BackContainer isn't built yet at this point.
            Place(leftPercent, topPercent, widthPercent, heightPercent, 0.0f);

            // Keep the data series in a locally managed list

            this.curDataSeriesList = dataSeriesList;
            if (curDataSeriesList == null)
                curDataSeriesList = new List<List<VisData>>();

            mMoveTooltip = framework.CreateText(this, "Move text", System.Windows.Media.Colors.Black);
            mMoveTooltip.DrawXAlign = HorizontalAlignment.Right;
            mMoveTooltip.HitTestEnabled = false;
            mMoveTooltip.Visible = false;

            // Wait until we're done parsing the DataSeriesList before we
            // create the data items

            // Create the axis
            if (previousAxis == null)
                curAxis = new Axis(this, vf.Options, true, true, false);
            else
            {
                curAxis = previousAxis;
                this.Add(curAxis); // This is adjusting position
                curAxis.CurrentVisualization = this;
            }

            // if no initial dataItem container provided then create 
            // one that we keep and use for the lifetime of this visualization object.
            // It will hold our graphic elements.


            if (dataItemContainer == null)
                InitDataItemContainer();
            else
            {
                // Remove the item container from an existing vis container
                // since we've decided to use it for this new vis object

                Visualization vis = dataItemContainer.Parent as Visualization;
                if (vis != null)
                {
                    vis.Remove(dataItemContainer);
                    dataItemContainer.SetPosition(0, 0, 0);
                }

                this.Add(dataItemContainer);
                this.curDataItemContainer = dataItemContainer;
            }
            bool is3d = (framework.CurrentViewDim == VisFramework.ViewDim.view3D);
            if (!is3d && this.Is3D())
                framework.CurrentViewDim = VisFramework.ViewDim.view3D;
            else if (is3d && !this.Is3D())
                framework.CurrentViewDim = VisFramework.ViewDim.view2D;

        }
        public virtual bool PreConstructor()
        {
            return true;
        }

        public virtual void Initialize(Transitioner trans)
        {
            CreateDataItems(trans);
            if (!IsLayoutSuspended)
            {
                // Update Axis (trans, depth)
                UpdateAxis(trans, 0.0f);

                PlaceDataItems(trans);
            }
        }

        public void WriteSVGFile()
        {
            PelviFen.VisPrinting.WriteSVGFile(this);
        }
        public void Print()
        {
            PelviFen.VisPrinting.PrintVis(this);
        }
        public void ExportToFile()
        {
            PelviFen.VisPrinting.ExportToFile(this);
        }



        // Handle any events for attributes we need when they change (on framework 
        // property page juyst to be convenient)
        private void vf_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BarColor":
                case "BarColors":
                    UpdateBarColor();
                    break;
                case "BarBrush":
                    UpdateBarTexture();
                    break;
                case "SelectedBrush":
                    UpdateSelectedBrush();
                    break;
            }
        }

        private void UpdateBarColor()
        {
            // Update first series (obviously not for multi-series viz types that have their own)
            foreach (List<VisData> series in CurDataSeriesList)
            {
                foreach (VisData item in series)
                {
                    item.Color = framework.BarColor;
                }
                break;
            }
        }

        private void UpdateBarTexture()
        {
            // Update first series
            foreach (List<VisData> series in CurDataSeriesList)
            {
                foreach (VisData item in series)
                {
                    item.UpdateBarTexture(framework);
                }
                break;
            }
        }

        private void UpdateSelectedBrush()
        {
            foreach (List<VisData> series in CurDataSeriesList)
            {
                foreach (VisData item in series)
                {
                    item.SelectedBrush = framework.SelectedBrush;
                }
            }
        }


        public Visualization(FloView view)
            : base(view)
        {
            DrawSelf = false; // allow children to draw, not parent
        }

        public virtual void PreClose()
        {
            foreach (IFlo flo in Children)
            {
                Visualization vis = flo as Visualization;

            }
            foreach (List<VisData> seriesList in CurDataSeriesList)
            {
                foreach (VisData item in seriesList)
                {
                    UnhookItemEvents(item);
                }
            }
        }

        public virtual void Close()
        {
            framework.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(vf_PropertyChanged);
        }

        public void ReportError(string errmsg)
        {
            System.Windows.MessageBox.Show(errmsg, "PelviFen",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);

        }

        public virtual void HideInternalColumns(System.Windows.Forms.DataGridView dgView)
        {
            // The primary visualization (the root) doesn't allow column hiding. Only
            // derivative visualizations do.
            System.Windows.Forms.DataGridViewColumn col = dgView.Columns["PelviFenId"];
            if (col != null)
                col.Visible = false;
        }

        public void OnSelectionChanged(Visualization vis)
        {
            Visualization parent;

            if ((parent = Parent as Visualization) != null)
                parent.OnSelectionChanged(vis);

            // This object is the root visualization

            if (SelectionChanged != null)
            {
                SelectionChanged(vis);
            }
        }

        public void ClearSelection()
        {
            foreach (IFlo item in curDataItemContainer.Children)
            {
                VisData visItem = (VisData)item;
                visItem.Selected = false;
            }
            foreach (IFlo flo in Children)
            {
                Visualization vis = flo as Visualization;
                if (vis != null)
                    vis.ClearSelection();
            }

        }

        public void SelectRow(int rowIndex)
        {
            List<VisData> series;
            int id = Convert.ToInt32(curDataTable.Rows[rowIndex][this.mIdIndex]);
            for (int i = 0; i < curDataSeriesList.Count; i++)
            {
                series = curDataSeriesList[i];
                if (id < series.Count)
                    series[id].Selected = true;
            }

            foreach (IFlo flo in Children)
            {
                Visualization vis = flo as Visualization;
                if (vis != null)
                    vis.SelectRow(rowIndex);
            }
        }

        public void SelectCell(int columnIndex, int rowIndex)
        {
            columnIndex -= this.mSeriesIndexStart;
            if (columnIndex < this.curDataSeriesList.Count)
            {
                List<VisData> series = this.curDataSeriesList[columnIndex];
                if (rowIndex < series.Count)
                    series[rowIndex].Selected = true;
            }

        }

        public List<int> GetSelectedRows()
        {
            List<int> rowlist = new List<int>();
            List<VisData> series;
            VisData data;
            for (int i = 0; i < curDataSeriesList.Count; i++)
            {
                series = curDataSeriesList[i];
                for (int j = 0; j < series.Count; j++)
                {
                    data = series[j];
                    if (data.Selected)
                    {
                        int row = GetRowFromId(data.Id);
                        if (!rowlist.Contains(row))
                            rowlist.Add(row);
                    }
                }

            }
            return rowlist;
        }

        protected void InitDataSeries(DataTable table, List<int> columnList)
        {
            curDataTable = table;
            curColumnList = columnList;

            if (table == null)
                return;

            // This requires a "PelviFenId" column; without it keys[0] is null and Ordinal throws.
            // Making it the primary key is what lets GetRowFromId use Rows.Find.
            DataColumn[] keys = new DataColumn[1];
            keys[0] = table.Columns["PelviFenId"];
            this.mIdIndex = keys[0].Ordinal; // Remember index for primary key
            table.PrimaryKey = keys;

            // Initial range in absence of data table
            minValue = int.MaxValue;
            maxValue = -int.MaxValue;
            maxStackedValue = -int.MaxValue;
            XLabel = "";
            YLabel = "";

            mSeriesIndexStart = 0;
            mLabelsIndex = -1;

            // Pre-walk the user's data table
            if (table == null)
                return;

            int nCol = table.Columns.Count;
            int nRow = table.Rows.Count;
            bTimeLine = false;

            if (table != null && nCol > 1 && nRow > 0)
            {
                XLabel = table.Columns[mSeriesIndexStart].Caption;

                // Column 0 is checked using the runtime type of the first row's value. A string
                // there makes column 0 the label column, and all series shift one column to the
                // right.
                Type t = table.Rows[0][mSeriesIndexStart].GetType();
                if (t.Name == "String")
                {
                    // First column of table will hold "labels"
                    if (nCol == 3)
                        YLabel = table.Columns[mSeriesIndexStart + 1].Caption;

                    mLabelsIndex = mSeriesIndexStart;

                    // Since first column is labels, all data series start one over.
                    mSeriesIndexStart++;

                    // see if first label is a date and secondly see if all labels are dates
                    DateTime date;
                    // A timeline is chosen only if the first label parses as a date. Later labels
                    // that fail to parse are skipped instead of cancelling the timeline.
                    if (DateTime.TryParse(table.Rows[0][mLabelsIndex] as string, out date))
                    {
                        bTimeLine = true;
                        mTimeStart = mTimeEnd = date;
                        for (int row = 0; row < nRow; row++)
                        {
                            if (DateTime.TryParse(table.Rows[row][mLabelsIndex] as string, out date))
                            {
                                if (date < mTimeStart)
                                    mTimeStart = date;
                                if (date > mTimeEnd)
                                    mTimeEnd = date;
                            }
                        }
                        // Days truncates partial days. A span under one day counts as one day, so
                        // GetTimeLinePercent and the item widths never divide by zero.
                        TimeSpan timeSpan = mTimeEnd.Subtract(mTimeStart);
                        mTimeLineDays = Math.Max(timeSpan.Days, 1);
                    }
                }

                // A caller-supplied column list is only logged when it holds bad indices, not
                // corrected. ComputeDataRange then filters those indices out.
                if (curColumnList != null)
                {
                    foreach (int c in curColumnList)
                        if (c < 0 || c >= table.Columns.Count)
                            Debug.WriteLine("GetColumnList: Bad column " + c);
                }
                else
                    curColumnList = GetColumnList(table);

                // Find min/max in the data
                ComputeDataRange(table, curColumnList);
            }
        }

        public List<int> GetColumnList(DataTable table)
        {
            List<int> list = new List<int>();
            // Only non-string columns from the series start onward, excluding the id column,
            // become series.
            for (int i = mSeriesIndexStart; i < table.Columns.Count; i++)
            {
                if (i != mIdIndex && table.Columns[i].DataType != typeof(System.String))
                    list.Add(i);
            }
            return list;
        }

        public void ComputeDataRange(DataTable table, List<int> columnList)
        {
            float val, stackedVal;
            // An empty column list is rejected here. Otherwise the ranges would stay at
            // float.MinValue and MaxValue and scaling would divide by garbage.
            if (columnList.Count == 0)
            {
                throw new System.Exception("DataTable has no columns defined");
            }
            minValue = float.MaxValue;
            maxValue = float.MinValue;
            maxStackedValue = float.MinValue;

            // Create empty data series (will correspond to columns in table)
            seriesMax.Clear();
            seriesMin.Clear();
            int i;
            int seriesIdx;
            int idx = 0;
            int col;
            for (idx = 0; idx < columnList.Count; idx++)
            {
                col = columnList[idx];
                if (col >= 0 && col < table.Columns.Count && col != mIdIndex)
                {
                    seriesMax.Add(float.MinValue);
                    seriesMin.Add(float.MaxValue);
                }
            }
            // One pass per row. stackedVal sums every listed column in that row, and the largest
            // such sum becomes maxStackedValue. DBNull counts as 0.
            for (i = 0; i < table.Rows.Count; i++)
            {
                stackedVal = 0.0f;
                seriesIdx = 0;
                // seriesIdx counts only the columns that pass the filter, so seriesMax and
                // seriesMin line up with valid entries of columnList, not with table column
                // ordinals.
                for (idx = 0; idx < columnList.Count; idx++)
                {
                    col = columnList[idx];
                    if (col >= 0 && col < table.Columns.Count && col != mIdIndex)
                    {
                        object varobj = table.Rows[i][col];
                        if (varobj is System.DBNull)
                        {
                            val = 0.0f;
                        }
                        else
                        {
                            val = (float)Convert.ToDouble(varobj);
                        }
                        if (val > seriesMax[seriesIdx])
                            seriesMax[seriesIdx] = val;
                        if (val < seriesMin[seriesIdx])
                            seriesMin[seriesIdx] = val;
                        if (val > maxValue)
                            maxValue = val;
                        if (val < minValue)
                            minValue = val;
                        stackedVal += val;
                        seriesIdx++;
                    }
                }
                if (stackedVal > maxStackedValue)
                    maxStackedValue = stackedVal;
            }

            // We always want to start 3D taller data sets from the ground
            if (minValue > 0.0f)
                minValue = 0.0f;
            // Only seriesMax is rounded. seriesMin, minValue and the seriesMax values used by
            // dmMove2D tooltips stay at their raw data extremes.
            for (idx = 0; idx < seriesMax.Count; idx++)
            {
                if (idx != (mIdIndex - mSeriesIndexStart))      // Non numeric content columns
                    seriesMax[idx] = RoundMaxValue(seriesMax[idx]);
            }
            this.maxValue = RoundMaxValue(this.maxValue);
            this.maxStackedValue = RoundMaxValue(this.maxStackedValue);
        }


        /// <summary>
        /// Rounds a maximum up to a whole leading digit times a power of ten, using 10 as the
        /// base. Example: 3.2 becomes 4, 47 becomes 5 scaled to 50, and 0.032 becomes
        /// 0.04.
        /// </summary>
        private float RoundMaxValue(float value)
        {
            float roundedValue = value;
            float powerOfTen = 0;

            // Round up to the nearest power of ten
            while (roundedValue > 0 && roundedValue < 1)
            {
                roundedValue *= 10;
                powerOfTen--;
            }

            // Values above 10 are scaled down into (1, 10], so Ceiling then rounds only the
            // leading digit.
            while (roundedValue > 10)
            {
                roundedValue /= 10;
                powerOfTen++;
            }

            float intVal = (float)Math.Ceiling(roundedValue);
            float newValue = (float)(intVal * Math.Pow(10, powerOfTen));

            // Make sure that adding 10 isn't too much
            if (value / newValue > 0.95f)
                newValue = (float)((intVal+1) * Math.Pow(10, powerOfTen));

            return newValue;
        }

        protected float GetTimeLinePercent(int row)
        {
            float percent = 0;
            DateTime date;
            // This reads column 0 directly instead of mLabelsIndex. Percent is the number of whole
            // days since mTimeStart divided by the span, e.g. 5 of 20 days gives 0.25.
            if (bTimeLine && DateTime.TryParse(curDataTable.Rows[row][0] as string, out date))
            {
                percent = (date.Subtract(mTimeStart).Days) / (float)mTimeLineDays;
            }
            return percent;
        }

        protected void InitDataItemContainer()
        {
            curDataItemContainer = new FloContainer(PrimaryView);
            curDataItemContainer.IntersectChildren = true;
            curDataItemContainer.DrawSelf = false;
            this.Add(curDataItemContainer);
        }

        public void SortData(string sortString, float duration)
        {
            DataView dview = new DataView(curDataTable);
            SortData(dview, sortString, duration);
        }

        /// <summary>
        /// The sorted view replaces curDataTable as a new table. InitDataSeries must run again so
        /// the primary key, ranges and labels match the new row order before the sort transition.
        /// </summary>
        public void SortData(DataView dview, string sortString, float duration)
        {
            dview.Sort = sortString;
            curDataTable = dview.ToTable();
            InitDataSeries(CurDataTable, null);
            framework.Transition.Sort(duration, IsSortDataStaggered());
        }

        /// <summary>
        /// Maps val into 0..1 over [min, max]. With max equal to min the linear branch divides by
        /// zero.
        /// </summary>
        protected virtual float AdjustValue(float val, float min, float max)
        {
            if (curAxisScale == AxisScale.Linear)
                return (val - min) / (max - min);
            else
                return PelviFen.Util.LogInterp(val, min, max);
        }

        /// <summary>
        /// Returns the item height in scene units, and for stacked charts also yadj, the sum of the
        /// lower series' target heights.
        /// </summary>
        protected float ItemHeightFromValue(float value, int series, int row, float maxItemHeight, ref float yadj)
        {
            float height;
            if (CurChartType == ChartType.ct2DStacked || CurChartType == ChartType.ct3DStacked)
            {
                yadj = GetStackingYAdjustment(series, row);
                if (this.CurAxisScale == AxisScale.Linear)
                    height = AdjustValue(value, 0, MaxStackedValue);
                else
                {
                    // If series isn't draw, we just offset by the stacked value
                    // This usually results in stacking data series on top of each other.
                    float topHeight = GetStackingDataSum(series, row) + value;
                    height = AdjustValue(topHeight, 0, MaxStackedValue);
                    // yadj is in scene units, so it is divided by maxItemHeight to get back to the
                    // 0..1 fraction before the final scaling.
                    height -= yadj / maxItemHeight;

                }
            }
            else
                height = AdjustValue(value, 0, MaxValue);

            return height * maxItemHeight;
        }

        /// <summary>
        /// This relies on each series list being indexed by id, so GetIdFromRow translates the
        /// table row into that index. Lower series must already have TargetHeight set, so series
        /// are placed in ascending order.
        /// </summary>
        protected float GetStackingYAdjustment(int series, int row)
        {
            float val = 0.0f;
            VisData curValue;
            int id = GetIdFromRow(row);
            for (int i = 0; i < series; i++)
            {
                curValue = CurDataSeriesList[i][id];
                val += curValue.TargetHeight;
            }
            return val;
        }

        /// <summary>
        /// This sums the raw table values of the lower series. It assumes those columns directly
        /// follow mSeriesIndexStart; a DBNull value counts as 0.
        /// </summary>
        protected float GetStackingDataSum(int series, int row)
        {
            float val = 0.0f;
            Object varobj;

            for (int i = this.mSeriesIndexStart; i < series + mSeriesIndexStart; i++)
            {
                varobj = CurDataTable.Rows[row][i];
                val += (varobj is System.DBNull) ? 0 : (float)Convert.ToDouble(varobj);
            }
            return val;
        }


        public virtual bool IsSortDataStaggered()
        {
            return true;
        }

        public virtual void UpdateDataTable(DataTable table, float duration)
        {
            UpdateDataTable(table, null, 0, 0, false, duration);
        }

        public virtual void UpdateDataTable(DataTable table, bool fUpdateExistingTextures, float duration)
        {
            UpdateDataTable(table, null, 0, 0, fUpdateExistingTextures, duration);
        }


        public virtual void UpdateDataTable(DataTable table, List<int> columnList, int newmaxValue, int newminValue, bool fUpdateExistingTextures, float duration)
        {
            framework.Transition.UpdateData(this, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures, duration, true);
        }

        public virtual void UpdateDataTable(Transitioner trans, DataTable table, bool fUpdateExistingTextures)
        {
            UpdateDataTable(trans, table, null, 0, 0, fUpdateExistingTextures);
        }

        /// <summary>
        /// A zero newmaxValue or newminValue means "keep the computed range"; an explicit 0 can't
        /// be forced this way.
        /// </summary>
        public virtual void UpdateDataTable(Transitioner trans, DataTable table, List<int> columnList, int newmaxValue, int newminValue, bool fUpdateExistingTextures)
        {
            InitDataSeries(table, columnList);

            if (newmaxValue != 0)
                this.maxValue = newmaxValue;

            if (newminValue != 0)
                this.minValue = newminValue;

            CreateDataItems(trans, fUpdateExistingTextures);

            framework.UpdateView();
            SetCursor(Cursors.AppStarting);
        }

        private void SetCurAxisScale(AxisScale axScale)
        {
            framework.FrameworkAxisScale = axScale;

            // This uses a fixed one-second transition. Nested child visualizations are updated
            // inside the same transitioner so they animate together.
            Transitioner trans = new Transitioner(1.0f);
            SetCurAxisScale(trans, axScale);
            trans.Run();
        }

        private void SetCurAxisScale(Transitioner trans, AxisScale axScale)
        {
            curAxisScale = axScale;

            UpdateAxis(trans, 0);
            PlaceDataItems(trans);

            foreach (FloObj flo in base.children)
            {
                Visualization vis = flo as Visualization;
                if (vis != null)
                    vis.SetCurAxisScale(trans, axScale);
            }
        }
        public virtual void UpdateAxis(Transitioner t, float depth)
        {
            // Forces the axis fully opaque; it may have been faded out by an earlier transition.
            t[curAxis]["Alpha"] = 255;

            // Set 2D or 3D for Axis
            if (depth == 0)
                depth = 0.01f;

            int font_height = 10;
            if (framework.Options.xLabelFont != null)
                font_height = framework.Options.xLabelFont.Height;

            if (bEnableXAxisLabels && mLabelsIndex < 0)
                curAxis.SetAxisLabel(Axis.WhichAxis.X, XLabel, font_height, 
                            System.Windows.Media.Colors.Black, System.Windows.Media.Colors.LightGray, false);
            else
                curAxis.ClearAxisLabel(Axis.WhichAxis.X);

            float maxDataValue = maxValue;
            if (IsStacked())
                maxDataValue = maxStackedValue;

            // Y Axis
            Axis.AxisScale axScale = Axis.AxisScale.Linear;
            if (CurAxisScale == AxisScale.Log)
                axScale = Axis.AxisScale.Log;

            // Labels are measured on both axes before any are set. This lets each axis reserve
            // room for the other's labels; setting them before measuring would misplace them.
            curAxis.SetLabelsQ(t, Axis.WhichAxis.Y, axScale, Axis.LabelAction.measureLabel, true,
                                GetYMargin(), minValue, maxDataValue);
            // With Y labels disabled, the measurement is redone at zero size so no space is kept
            // for them.
            if (!bEnableYAxisLabels)
            {
                curAxis.ClearLabels(Axis.WhichAxis.Y, 0);
                curAxis.MeasureLabels(Axis.WhichAxis.Y, 0);
            }

            // X Axis is the one with all the ID's and labels for dates or whatever
            if (bEnableXAxisLabels && mLabelsIndex >= 0)
                if (bTimeLine)
                    curAxis.SetLabelsT(t, Axis.WhichAxis.X, Axis.LabelAction.measureLabel,
                                        false, GetXMargin(), mTimeStart, mTimeEnd, curDataTable, mLabelsIndex);
                else
                    curAxis.SetLabelsO(t, Axis.WhichAxis.X, Axis.LabelAction.measureLabel,
                                        false, GetXMargin(), curDataTable, mLabelsIndex);
            else
                curAxis.MeasureLabels(Axis.WhichAxis.X, 0);

            if (bEnableYAxisLabels)
                curAxis.SetLabelsQ(t, Axis.WhichAxis.Y, axScale, Axis.LabelAction.setLabel, true,
                                    GetYMargin(), minValue, maxDataValue);
            curAxis.ShowLabels(Axis.WhichAxis.Y, bEnableYAxisLabels);

            if (bEnableXAxisLabels && mLabelsIndex >= 0)
                if (bTimeLine)
                    curAxis.SetLabelsT(t, Axis.WhichAxis.X, Axis.LabelAction.setLabel,
                                        false, GetXMargin(), mTimeStart, mTimeEnd, curDataTable, mLabelsIndex);
                else
                    curAxis.SetLabelsO(t, Axis.WhichAxis.X, Axis.LabelAction.setLabel,
                                        false, GetXMargin(), curDataTable, mLabelsIndex);
            else
                curAxis.ClearLabels(Axis.WhichAxis.X, 0);

            curAxis.AdjustPosition(t);

            // A 3D chart switches the axis to the 3D form; a 2D chart uses the flat form.
            Axis.AxisType type = (Is3D() ? Axis.AxisType.axis3D : Axis.AxisType.axis2D);
            curAxis.ChangeAxisType(type, depth, t);
        }

        public virtual void UpdateAxis(float duration, float depth)
        {

            Transitioner trans = new Transitioner(duration);
            UpdateAxis(trans, depth);
            trans.Run();
        }

        public virtual bool Is3D()
        {
            return (curChartType == ChartType.ct3D || curChartType == ChartType.ct3DStacked);
        }

        public virtual bool IsStacked(ChartType chartType)
        {
            return (chartType == ChartType.ct2DStacked || 
                    chartType == ChartType.ct3DStacked);
        }
        public bool IsStacked()
        {
            return IsStacked(curChartType);
        }

        /// <summary>
        /// duration is not used here. The change is handed to the framework transition, which calls
        /// back into the Transitioner overload.
        /// </summary>
        public void ChangeChartType(ChartType newChartType, float duration)
        {
            framework.Transition.ChangeChartType(curChartType, newChartType);
        }

        // Change chart style from 2D to 3D, stacked to non-stacked, etc.
        public void ChangeChartType(ChartType newChartType, Transitioner trans)
        {
            // curChartType must be updated before Is3D is called, because Is3D reads it.
            ChartType oldChartType = curChartType;
            curChartType = newChartType;

            bool is3d = (framework.CurrentViewDim == VisFramework.ViewDim.view3D);
            if (newChartType != oldChartType)
            {
                if (!is3d && this.Is3D())
                    framework.CurrentViewDim = VisFramework.ViewDim.view3D;
                else if (is3d && !this.Is3D())
                    framework.CurrentViewDim = VisFramework.ViewDim.view2D;
            }


            UpdateAxis(trans, 0);
            PlaceDataItems(trans);
        }


        private void SetMirror(bool mirrored)
        {
            bMirror = mirrored;
        }

        /// <summary>
        /// Suspend visualization layout until ResumeLayout is called.
        /// </summary>
        public void SuspendLayout()
        {
            // Suspend calls nest. Only the matching final ResumeLayout triggers a layout. The byte
            // counter wraps after 255 nested suspends.
            layoutSuspendCount++;
        }

        /// <summary>
        /// Resume visualization layout after previously calling SuspendLayout, and
        /// optionally perform the layout immediately.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            // An extra ResumeLayout with no matching suspend is ignored instead of underflowing.
            if (layoutSuspendCount > 0)
            {
                layoutSuspendCount--;
                if (layoutSuspendCount == 0)
                    OnLayoutResuming(performLayout);
            }
        }

        protected bool IsLayoutSuspended
        {
            get { return layoutSuspendCount > 0; }
        }

        protected virtual void OnLayoutResuming(bool performLayout)
        {
            if (performLayout)
            {
                UpdateAxis(0.0f, 0.0f);
                PlaceDataItems(0.0f);
            }
        }

        protected void RemoveSeries(Transitioner trans, int startIndex, int nSeries)
        {
            List<VisData> itemList;
            // startIndex stays fixed because each Remove shifts the next series down into that
            // slot.
            for (int i = 0; i < nSeries; i++)
            {
                itemList = curDataSeriesList[startIndex];
                RemoveDataItems(trans, ref itemList, 0, itemList.Count);
                curDataSeriesList.Remove(itemList);
            }
        }

        protected void RemoveDataItems(Transitioner trans, ref List<VisData> itemList, int startIndex, int nItems)
        {
            VisData item;
            // The loop variable only counts iterations. The item always comes from startIndex,
            // which the previous removal has refilled.
            for (int i = startIndex; i < startIndex + nItems; i++)
            {
                item = itemList[startIndex];
                itemList.Remove(item);
                // Removed items fade to transparent and are disposed when the transition ends, not
                // right away.
                trans[item]["Alpha"] = 0;
                trans[item].Dispose = true;
                UnhookItemEvents(item);
            }

        }
        public void CreateDataItems(Transitioner trans)
        {
            CreateDataItems(trans, false);
        }

        public void CreateDataItems(Transitioner trans, bool fUpdateExistingTextures)
        {
            if (curDataTable == null)
            {
                // Create an empty list
                RemoveSeries(trans, 0, curDataSeriesList.Count);
                return;
            }

            int nColumns = curDataTable.Columns.Count;
            int nRows = curDataTable.Rows.Count;

            VisData visData;
            int seriesIdx, id, curItemCount, itemCountDiff;
            // Without a column list, the count excludes the label offset and one id column. This
            // assumes the id column lies within the series range.
            int nSeriesColumns = this.curColumnList == null ? (nColumns - mSeriesIndexStart - 1) : this.curColumnList.Count;
            List<VisData> curSeriesList;

            // Extra series beyond the current column count are faded out first, so the lists match
            // the data before items are reused.
            if (this.curDataSeriesList.Count > nSeriesColumns)
            {
                itemCountDiff = this.curDataSeriesList.Count - nSeriesColumns;
                RemoveSeries(trans, nSeriesColumns, itemCountDiff);
            }

            for (seriesIdx = 0; seriesIdx < nSeriesColumns; seriesIdx++)
            {
                // Series lists are created only when missing. Existing VisData objects are reused
                // so they can animate from their old positions.
                if (this.curDataSeriesList.Count <= (seriesIdx))
                {
                    // Add a new series list
                    curSeriesList = new List<VisData>(nSeriesColumns);
                    curDataSeriesList.Insert(seriesIdx, curSeriesList);
                }
                curSeriesList = curDataSeriesList[seriesIdx];


                // Mark existing items as not new
                foreach (VisData item in curSeriesList)
                {
                    visData = item;
                    visData.NewItem = false;
                    if (fUpdateExistingTextures)
                        visData.UpdateBarTexture(framework);
                }

                curItemCount = curSeriesList.Count;
                if (curItemCount < nRows)
                {
                    int diff = nRows - curItemCount;
                    // New items take their ids from the rows following the current item count.
                    // Items are appended in row order, so a list index equals the item's id only
                    // when ids are assigned 0..n-1 in that order.
                    for (int i = 0; i < diff; i++)
                    {
                        // Initial allocation of data
                        id = Convert.ToInt32(curDataTable.Rows[i + curItemCount][mIdIndex]);
                        visData = framework.CreateVisData(curDataItemContainer, 0, 0, 0, 1, 1, 1, seriesIdx, id);
                        visData.NewItem = true;
                        curSeriesList.Add(visData);
                    }
                }
                else if (curItemCount > nRows)
                {
                    int diff = curItemCount - nRows;
                    RemoveDataItems(trans, ref curSeriesList, nRows, diff);
                }

                foreach (VisData item in curSeriesList)
                {
                    visData = item;
                    // Hooks are attached only when the item belongs to another visualization or
                    // none. This keeps the handlers, which assign with '=', from being reset on
                    // every refresh.
                    if (visData.Visualization != this)
                    {
                        HookItemEvents(visData);
                    }
                    visData.SetValue(this, seriesIdx);
                    InitDataItem(visData);
                }

                // Names are 1-based and reassigned after adds and removes, so they stay
                // contiguous.
                for (int i = 1; i <= curSeriesList.Count; i++)
                {
                    curSeriesList[i - 1].Name = "item" + i;
                }

            }   // Next series column
        }

        public int DataSeriesIndexToColumnIndex(int series)
        {
            int colIdx;
            if (this.curColumnList != null)
            {
                if (series >= 0 && series < this.curColumnList.Count)
                    colIdx = curColumnList[series];
                else
                    colIdx = -1;
            }
            else
            {
                // Without a column list, series map to consecutive columns after the labels,
                // skipping the id column. Example: start 1, id at 2, series 1 maps to column 3.
                colIdx = mSeriesIndexStart + series;
                if (colIdx >= this.mIdIndex)
                    colIdx++;
            }
            return colIdx;
        }

        protected virtual void InitDataItem(VisData item)
        {
        }

        private void HookItemEvents(VisData item)
        {
            // These are plain assignments, not '+='. Hooking replaces any handler already on the
            // item.
            item.MouseEnter = new FloMouseHandler(mouseEnterItem);
            item.MouseExit = new FloMouseHandler(mouseExitItem);
            item.SingleClick = new FloMouseHandler(singleClickItem);
            item.DoubleClick = new FloMouseHandler(doubleClickItem);
            item.MouseDown = new FloMouseHandler(mouseDownItem);
            item.MouseMove = new FloMouseHandler(mouseMoveItem);
            item.MouseUp = new FloMouseHandler(mouseUpItem);
        }

        private void UnhookItemEvents(VisData item)
        {
            item.MouseEnter -= new FloMouseHandler(mouseEnterItem);
            item.MouseExit -= new FloMouseHandler(mouseExitItem);
            item.SingleClick -= new FloMouseHandler(singleClickItem);
            item.DoubleClick -= new FloMouseHandler(doubleClickItem);
            item.MouseDown -= new FloMouseHandler(mouseDownItem);
            item.MouseMove -= new FloMouseHandler(mouseMoveItem);
            item.MouseUp -= new FloMouseHandler(mouseUpItem);
        }

        public void PlaceDataItems(float duration)
        {
            Transitioner trans = new Transitioner(duration);
            PlaceDataItems(trans);
            Debug.WriteLine("PlaceDataItems: trans.Run() called");
            trans.Run();
        }

        public virtual void PlaceDataItems(Transitioner trans)
        {
        }

        /// <summary>
        /// Static handlers because the owning visualization is resolved from the item. Hover only
        /// reacts while no button is pressed, so a drag does not re-highlight items.
        /// </summary>
        private static void mouseEnterItem(FloObj mo, MouseButtonFlags mf)
        {
            if (mf == MouseButtonFlags.None)
            {
                VisData item = mo as VisData;
                if (item != null)
                {
                    Visualization vis = item.GetVisualization();
                    if (vis != null)
                        vis.vismouseEnterItem(mo, mf);
                    if (item.Framework != null)
                        item.Framework.SetTooltip(item.GetTooltipText());
                    item.Highlighted = true;
                    item.MouseEnterHandler();
                }
            }
        }
        private static void mouseExitItem(FloObj mo, MouseButtonFlags mf)
        {
            VisData item = mo as VisData;

            if (mf == MouseButtonFlags.None)
            {
                if (item != null)
                {
                    item.Highlighted = false;
                    item.MouseExitHandler();
                }
            }
            // The tooltip is reset even during a drag; this dereferences item without the null
            // check above.
            if (item.Framework != null)
                item.Framework.ResetTooltip();
        }

        private void singleClickItem(FloObj mo, MouseButtonFlags mf)
        {
            Debug.WriteLine("Click");
            if (mf == MouseButtonFlags.Left)
            {
                // Marking the click lets mouseUpItem skip the move or resize path for a simple
                // click.
                bClickOccurred = true;
                VisData item = mo as VisData;
                if (item != null)
                {
                    // Since this is a single click, we need to wait to see if there
                    // is another click coming from the user.
                    // Use a timer to signal us when time is up.
                    if (aClickTimer == null)
                    {
                        aClickTimer = new System.Windows.Forms.Timer();
                        aClickTimer.Tick += new EventHandler(OnDelayedSingleClickItem);
                        aClickTimer.Interval = 200;
                    }
                    // The target is stored statically because the timer callback receives no item.
                    // A second click elsewhere within 200 ms replaces it.
                    clickVis = this;
                    clickItem = item;
                    aClickTimer.Start();
                }
            }
        }

        private static void OnDelayedSingleClickItem(Object sender, EventArgs e)
        {
            Debug.WriteLine("Delayed Click");
            // Stopped first so the delayed click fires exactly once.
            aClickTimer.Stop();
            bool wasSelected = clickItem.Selected;
            // Ctrl-click toggles the item into the existing selection. Without Ctrl the selection
            // is cleared first.
            bool hasMod = Keyboard.Modifiers == ModifierKeys.Control;
            if (clickVis != null && !hasMod)
                clickVis.ClearSelection();
            clickItem.Selected = !wasSelected;
            if (clickVis != null)
                clickVis.OnSelectionChanged(clickVis);

            if (clickVis.DataClicked != null)
            {
                clickVis.DataClicked(clickVis, clickItem.Series, clickItem.DisplayRow);
            }
        }

        private void doubleClickItem(FloObj mo, MouseButtonFlags mb)
        {
            Debug.WriteLine("Double Click");
            // Cancels the pending single click so the double click doesn't also toggle selection
            // twice. No timer exists before the first left single click.
            if (aClickTimer != null)
                aClickTimer.Stop(); // Stop the single click timer from firing

            if (mb == MouseButtonFlags.Left)
            {
                bClickOccurred = true;
                VisData item = mo as VisData;
                if (item != null)
                {
                    Visualization vis = item.GetVisualization();
                    bool wasSelected = item.Selected;
                    bool hasMod = Keyboard.Modifiers == ModifierKeys.Control;
                    if (vis != null && !hasMod)
                        vis.ClearSelection();
                    item.Selected = !wasSelected;
                    if (vis != null)
                        vis.OnSelectionChanged(vis);

                    if (DataDoubleClicked != null)
                    {
                        DataDoubleClicked(vis, item.Series, item.DisplayRow);
                    }
                }
            }
        }

        private void vismouseEnterItem(FloObj mo, MouseButtonFlags mb)
        {
            // Entering a new item cancels any pending resize until the cursor is checked against
            // the new item's edge.
            bResizePossible = false;
        }
        private void mouseDownItem(FloObj mo, MouseButtonFlags mf)
        {
            Debug.WriteLine("Down");
            bClickOccurred = false;
            if (mf == MouseButtonFlags.Left)
            {
                VisData item = mo as VisData;
                if (item != null)
                {
                    if (item.GetVisualization().EnableUserChanges)
                    {
                        // bResizePossible is set by the hover edge test in mouseMoveItem. Pressing
                        // there starts a resize instead of a move.
                        if (bResizePossible)
                        {
                            mResizeItem = item;
                            mResizeItemOriginalPos = item.Position;
                            mResizeItemOriginalScale = item.Scale;
                        }
                        else
                        {
                            mMovedItem = item;
                            this.mMovedItemOriginalPos = item.Position;
                            item.Highlighted = true;
                            // Determine whether the SHIFT key is down
                            // which means move the row. Otherwise if
                            // the MouseDown occurs after MouseUp, the ClickOccurred
                            // variable will be true and nothing will get moved.
                            bool hasMod = Keyboard.Modifiers == ModifierKeys.Shift;
                            bMovingData = !hasMod;
                            if (bMovingData)
                                SetCursor(Cursors.Cross);
                            else
                                SetCursor(Cursors.Hand);
                        }
                    }
                }
            }
        }

        private void SetCursor(Cursor cursor)
        {

            System.Windows.Input.Mouse.SetCursor(cursor);
        }

        private void MoveItem(Visualization vis, VisData item)
        {
            // Determine YCoord of last mouse event
            Point pos = item.Framework.MouseCurPos;
            Point posDown = item.Framework.MouseDownPos;
            // The offset is measured from the press point and applied to the original position,
            // not added each step, so errors don't accumulate.
            int dx = (int)(pos.X - posDown.X);
            int dy = (int)(pos.Y - posDown.Y);
            float x = (float)mMovedItemOriginalPos.X;
            float y = (float)mMovedItemOriginalPos.Y;
            float z = (float)mMovedItemOriginalPos.Z;

            vis.SetPositionDuringMove(item, x, y, z, dx, dy);
            bool hasMod = Keyboard.Modifiers == ModifierKeys.Shift;
            if (bMovingData != !hasMod)
            {
                bMovingData = !hasMod;
                if (bMovingData)
                    SetCursor(Cursors.Cross);
                else
                    SetCursor(Cursors.Hand);
            }
            else if (bMovingData)
            {
                SetCursor(Cursors.Cross);
            }

            // Add a tooltip saying what row the item is moving to
            
            string msg;
            if (vis.bTimeLine)
            {
                msg = vis.GetDateFromMouseXY((int)pos.X, (int)pos.Y).ToString("d");
            }
            else if (vis.DirectManipulationType == DirectManipulationTypeEnum.dmMove2D)
            {
                Vector3D itempos = item.Position;
                System.Drawing.RectangleF axisBounds = vis.curAxis.GetAxisSize();
                // The item's position is converted to a 0..1 fraction of the axis bounds,
                // negatives are clamped to 0, then mapped from MinValue to each series' rounded
                // maximum, as the points are placed. The result is kept for CompleteMoveItem2D.
                double xpos = PelviFen.Util.LinearInterp(itempos.X, axisBounds.Left, axisBounds.Right);
                double ypos = PelviFen.Util.LinearInterp(itempos.Y, axisBounds.Top, axisBounds.Bottom);
                xpos = Math.Max(xpos, 0);
                ypos = Math.Max(ypos, 0);
                mResizeXData = vis.MinValue + (vis.SeriesMax(vis.XSeries) - vis.MinValue) * xpos;
                mResizeYData = vis.MinValue + (vis.SeriesMax(vis.YSeries) - vis.MinValue) * ypos;

                msg = mResizeXData.ToString("f2") + ", " +
                            mResizeYData.ToString("f2");
            }
            else
            {
                int row = vis.GetRowFromMouseXY((int)pos.X, (int)pos.Y);
                msg = vis.GetRowName(row);
                // Rows without labels fall back to "Row n".
                if (msg.Length == 0)
                    msg = "Row " + row.ToString();
            }
            vis.SetMoveTooltip(msg, (int)pos.X, (int)pos.Y);
        }

        private Rect GetScreenBounds(VisData item)
        {
            if (PrimaryView == null)
                return new Rect();

            Vector3D topRight = new Vector3D();
            Vector3D bottomLeft = new Vector3D();
            item.GetBoundingVolumn(ref bottomLeft, ref topRight);
            // Rotate YMax and YMin from Axis coordinate system to screen (world)
            // These are never equal
            double YMax = topRight.Y;
            topRight.Y = bottomLeft.Y;
            bottomLeft.Y = YMax;

            System.Windows.Media.Media3D.Point3D posTR = new System.Windows.Media.Media3D.Point3D(topRight.X, topRight.Y, topRight.Z);
            posTR = PrimaryView.WorldToScreen(posTR);
            Point pointTopRight = new Point(posTR.X, posTR.Y);

            System.Windows.Media.Media3D.Point3D posBL = new System.Windows.Media.Media3D.Point3D(bottomLeft.X, bottomLeft.Y, bottomLeft.Z);
            posBL = PrimaryView.WorldToScreen(posBL);
            Point pointBottomLeft = new Point(posBL.X, posBL.Y);

            Rect screenRect = new Rect(pointTopRight, pointBottomLeft);

            return screenRect;
        }
        private void ResizeItemVertical(Visualization vis, VisData item, MouseButtonFlags mb)
        {
            Point pos = item.Framework.MouseCurPos;
            Rect screenRect = GetScreenBounds(item);

            double viewHeight = CurrentView.Height;

            // Translate to bottom-left as 0,0
            double top = viewHeight - screenRect.Top;
            double bottom = viewHeight - screenRect.Bottom;
            double mouseY = viewHeight - pos.Y;

            // See if dragging top lower edge
            if (mb == MouseButtonFlags.Left && item == mResizeItem)
            {
                double newYScale = 0;
                double curScale = mResizeYMax - mResizeYMin;
                // newYScale is the mouse height as a fraction of the original bar span, measured
                // from its top. Example: span 100, top 300, mouse 250 gives 0.5. At or below the
                // bar bottom it stays 0.
                if (mouseY > bottom)
                    newYScale = 1 - (mResizeYMax - mouseY) / curScale;
    
                // Ignore XZ scale
                Vector3D scale = item.Scale;
                item.SetScale(scale.X, newYScale, scale.Z);

                // Show value of new rectangle size in a tooltip
                int rowIndex = vis.GetRowFromId(item.Id);
                object varobj = vis.GetData(rowIndex, item.Series);
                double val = ((varobj is System.DBNull) ? 0 : Convert.ToSingle(varobj)) * newYScale;
                string tooltip = val.ToString("f2");
                vis.SetMoveTooltip(tooltip, (int)pos.X, (int)pos.Y);
            }
            else
            {
                // Is cursor over top lower edge?
                if (bEnableUserChanges && mouseY > top - 8)
                {
                    SetCursor(Cursors.SizeNS);
                    bResizePossible = true;
                    mResizeYMax = top;
                    mResizeYMin = bottom;
                }
                else
                {
                    SetCursor(Cursors.Arrow);
                    bResizePossible = false;
                }
            }
        }

        private void ResizeItemHorizontal(Visualization vis, VisData item, MouseButtonFlags mb)
        {
            Point pos = item.Framework.MouseCurPos;
            Rect screenRect = GetScreenBounds(item);

            double maxRight = screenRect.Right;
            double minLeft = screenRect.Left;
            double mouseX = pos.X;

            // See if dragging top lower edge
            if (mb == MouseButtonFlags.Left && item == mResizeItem)
            {
                double newXScale = 0;
                double curScale = mResizeXMax - mResizeXMin;
                // Mirrors the vertical case along X, with the right edge as the handle and scale
                // measured from it.
                if (mouseX > minLeft)
                    newXScale = 1 - (mResizeXMax - mouseX) / curScale;

                // Ignore XZ scale
                Vector3D scale = item.Scale;
                item.SetScale(newXScale, scale.Y, scale.Z);

                // Show value of new rectangle size in a tooltip
                int rowIndex = vis.GetRowFromId(item.Id);
                object varobj = vis.GetData(rowIndex, item.Series);
                double val = ((varobj is System.DBNull) ? 0 : Convert.ToSingle(varobj)) * newXScale;
                string tooltip = val.ToString("f2");
                vis.SetMoveTooltip(tooltip, (int)pos.X, (int)pos.Y);
            }
            else
            {
                // Is cursor over top lower edge?
                if (bEnableUserChanges && mouseX > maxRight - 8)
                {
                    SetCursor(Cursors.SizeWE);
                    bResizePossible = true;
                    mResizeXMax = maxRight;
                    mResizeXMin = minLeft;
                }
                else
                {
                    SetCursor(Cursors.Arrow);
                    bResizePossible = false;
                }
            }
        }

        private void mouseMoveItem(FloObj mo, MouseButtonFlags mb)
        {

            if (CurrentView != null)
            {
                VisData item = mo as VisData;
                if (item == null)
                    return;
                Visualization vis = item.GetVisualization();
                // dmNone visualizations and locked data ignore pointer motion entirely.
                if (vis == null || vis.DirectManipulationType == Visualization.DirectManipulationTypeEnum.dmNone 
                    || !vis.EnableUserChanges)
                    // dmNone types (such as Treemaps) don't support resize/move so just return.
                    return;


                // Dragging takes priority only for the item that got the press; other motion is
                // treated as hover for resize detection.
                if (mb == MouseButtonFlags.Left && (item == mMovedItem))
                    // Dragging operation
                    MoveItem(vis, item);
                else if (vis.DirectManipulationType == DirectManipulationTypeEnum.dmMoveResizeVertical)
                    ResizeItemVertical(vis, item, mb);
                else if (vis.DirectManipulationType == DirectManipulationTypeEnum.dmMoveResizeHorizontal)
                    ResizeItemHorizontal(vis, item, mb);
            }
        }

        private void SetMoveTooltip(string text, int mx, int my)
        {
            mMoveTooltip.Text = text.Trim();
            mMoveTooltip.Visible = true;
            Vector3D viewPos = this.Position;

            float scrUnitWidth = PrimaryView.Width;
            float scrUnitHeight = PrimaryView.Height;
            // Converts mouse pixels (origin top-left) into scene units centred on the view, with Y
            // flipped. The container position is then adjusted for. z = -10 keeps the tooltip in
            // front of the bars.
            float x = (float)(mx - scrUnitWidth * 0.5f + viewPos.X);
            float y = (float)(-(my - scrUnitHeight * 0.5f) - viewPos.Y);
            mMoveTooltip.SetPosition(x, y, -10.0);
        }

        private void clearMovedItem()
        {
            if (mMovedItem != null)
            {
                mMovedItem.Highlighted = false;
                // The last moved item and its start are kept so a host can snap it back later with
                // RepositionMovedItem.
                mLastMovedItem = mMovedItem;
                this.mLastMovedItemOriginalPos = this.mMovedItemOriginalPos;
            }
            mMovedItem = null;
        }

        public void RepositionMovedItem()
        {
            if (mLastMovedItem != null)
                mLastMovedItem.Position = this.mLastMovedItemOriginalPos;
        }
        private void CompleteResizeItem(Visualization vis, VisData item)
        {

            vis.mMoveTooltip.Visible = false;

            int rowIndex = vis.GetRowFromId(item.Id);

            object varobj = vis.GetData(rowIndex, item.Series);
            // The new value is the original value times the drag scale. The scale is restored
            // right away; the bar only changes if the host accepts the data change.
            double newValue = (varobj is System.DBNull) ? 0 : Convert.ToSingle(varobj);
            if (vis.DirectManipulationType == DirectManipulationTypeEnum.dmMoveResizeVertical)
                newValue *= item.Scale.Y;
            else
                newValue *= item.Scale.X;

            item.Scale = this.mResizeItemOriginalScale;

            if (vis.ChangeDataRequested != null)
            {
                SetCursor(Cursors.Wait);
                // The series is converted to a table column offset for the host.
                vis.OnChangeDataRequested(item.Series + vis.mSeriesIndexStart, rowIndex, newValue);
            }
            else
                vis.RequestRejected();
            mResizeItem = null;
        }

        private void CompleteMoveItem2D(Visualization vis, VisData item)
        {
            if (vis.ChangeData2DRequested != null)
            {
                SetCursor(Cursors.Wait);
                int rowIndex = vis.GetRowFromId(item.Id);
                vis.OnChangeData2DRequested(vis.XSeries + vis.mSeriesIndexStart, 
                    vis.YSeries + vis.mSeriesIndexStart, rowIndex,(float)mResizeXData, (float)mResizeYData);
            }
            else
                vis.RequestRejected();
        }
        private void CompleteMoveItem(Visualization vis, VisData item)
        {
            Vector3D pos = item.Position;
            System.Windows.Point mousePos = item.Framework.MouseCurPos;
 
            bool moveDataRequestMade = false;

            if (vis.bTimeLine && vis.IsMoveDateRequestedHandled())
            {
                // Calc new date based on X position
                SetCursor(Cursors.Wait);
                DateTime itemDate = DateTime.Now;
                // The item's row comes from GetRowFromId; a timeline's labels are in column 0.
                if (DateTime.TryParse(vis.curDataTable.Rows[vis.GetRowFromId(item.Id)][0] as string, out itemDate))
                {
                    DateTime newDate = vis.GetDateFromMouseXY((int)mousePos.X, (int)mousePos.Y);
                    if (itemDate != newDate)
                    {
                        int dataSeries = vis.DataSeriesIndexToColumnIndex(item.Series);
                        vis.OnMoveDateRequested(dataSeries, itemDate, newDate);
                        moveDataRequestMade = true;
                    }
                }
            }
            else if (pos.X != mMovedItemOriginalPos.X || item.ShapeType == ShapeType.Cone)
            {
                // A Cone is a label item so it will not have a changed X coord.
                int fromDisplayRow = vis.GetRowFromMouseXY((int)mousePos.X, (int)mousePos.Y);
                if (fromDisplayRow < 0)
                    throw new System.Exception("Invalid row index");

                bool hasMod = Keyboard.Modifiers == ModifierKeys.Shift;
                if (!hasMod)
                {
                    // Move the data at the selected series and row.
                    int id = item.Id;
                    int toId = vis.GetIdFromDisplayRow(fromDisplayRow);
                    int fromRow = vis.GetRowFromId(item.Id);
                    
                    // A drop onto its own row is not sent to the host, and it falls through to
                    // RequestRejected so the item slides back.
                    if (vis.MoveDataRequested != null && fromRow != fromDisplayRow)
                    {
                        SetCursor(Cursors.Wait);
                        vis.OnMoveDataRequested(item.Series + vis.mSeriesIndexStart, 
                            id, toId, fromRow, fromDisplayRow);
                        moveDataRequestMade = true;
                    }
                }

                // Move the row by rearranging rows of all series together
                // Note: time-line data doesn't support this since the order is dictated by the time-line.
                else if (!vis.bTimeLine)
                {
                    // Move the entire row from old index to new
                    int fromIndex = vis.GetRowFromId(item.Id);
                    if (vis.MoveRowRequested != null && fromIndex != fromDisplayRow)
                    {
                        SetCursor(Cursors.Wait);
                        vis.OnMoveRowRequested(fromIndex, fromDisplayRow);
                        moveDataRequestMade = true;
                    }
                }
            }

            // Every path that sends no request animates the items back, so a drop never leaves an
            // item out of place.
            if (!moveDataRequestMade)
                vis.RequestRejected();
        }

        private void mouseUpItem(FloObj mo, MouseButtonFlags mb)
        {
            Debug.WriteLine("Visualization.mouseUpItem: " + mo.ToString());
            VisData item = mo as VisData;
            if (item != null && mb == MouseButtonFlags.Left)
            {
                Visualization vis = item.GetVisualization();
                if (vis == null || vis.DirectManipulationType == Visualization.DirectManipulationTypeEnum.dmNone)
                    // dmNone types (such as Treemaps) don't support resize/move so just return.
                    return;

                if (mResizeItem == item)
                {
                    CompleteResizeItem(vis, item);
                }
                else
                {
                    clearMovedItem();

                    // Ignore single clicks since that's handled after a delay
                    if (bClickOccurred)
                        return;

                    // Check to see if there was really motion. Rapid mouse ups and
                    // downs don't necessarily mean any motion occurred, and this
                    // might not be a SetPosition API call. Some consumers of this
                    // API may rely on it always being a set call to modify some
                    // external data.
                    vis.mMoveTooltip.Visible = false;
                    if (!vis.EnableUserChanges)
                    {
                        vis.RequestRejected();
                    }
                    else if (vis.DirectManipulationType == DirectManipulationTypeEnum.dmMove2D)
                        CompleteMoveItem2D(vis, item);
                    else
                        CompleteMoveItem(vis, item);
                }
            }
        }


        /// <summary>
        /// These requests bubble up to the nearest ancestor that handles them. If none does, they
        /// are dropped without a rollback.
        /// </summary>
        public void OnChangeDataRequested(int series, int rowIndex, double newValue)
        {
            if (ChangeDataRequested != null)
            {
                ChangeDataRequested(this, series, rowIndex, newValue);
            }
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    parent.OnChangeDataRequested(series, rowIndex, newValue);
            }
        }

        public void OnChangeData2DRequested(int xseries, int yseries, int rowIndex, float newXValue, float newYValue)
        {
            if (ChangeData2DRequested != null)
            {
                ChangeData2DRequested(this, xseries, yseries, rowIndex, newXValue, newYValue);
            }
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    parent.OnChangeData2DRequested(xseries, yseries, rowIndex, newXValue, newYValue);
            }
        }


        public void OnMoveRowRequested(int fromRowIndex, int toRowIndex)
        {
            if (MoveRowRequested != null)
            {
                MoveRowRequested(this, fromRowIndex, toRowIndex);
            }
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    parent.OnMoveRowRequested(fromRowIndex, toRowIndex);
            }
        }

        public void OnMoveDataRequested(int series, int fromRowIndex, int toRowIndex,
                                        int fromDisplayRowIndex, int toDisplayRowIndex)
        {
            if (MoveDataRequested != null)
            {
                MoveDataRequested(this, series, fromRowIndex, toRowIndex, 
                                    fromDisplayRowIndex, toDisplayRowIndex);
            }
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    parent.OnMoveDataRequested(series, fromRowIndex, toRowIndex, 
                                                fromDisplayRowIndex, toDisplayRowIndex);
            }
        }
        public bool IsMoveDataRequestedHandled()
        {
            if (MoveDataRequested != null)
                return true;
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    return parent.IsMoveDataRequestedHandled();
                else
                    return false;
            }
        }

        public void OnMoveDateRequested(int series, DateTime fromDate, DateTime toDate)
        {
            if (MoveDateRequested != null)
            {
                MoveDateRequested(this, series, fromDate, toDate);
            }
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    parent.OnMoveDateRequested(series, fromDate, toDate);
            }
        }
        public bool IsMoveDateRequestedHandled()
        {
            if (MoveDateRequested != null)
                return true;
            else
            {
                Visualization parent = Parent as Visualization;
                if (parent != null)
                    return parent.IsMoveDateRequestedHandled();
                else
                    return false;
            }
        }

        // rejection for both MoveData and MoveRow handling. When a caller
        // doesn't perform MoveData or MoveRow (perhaps because the underlying
        // data source is read-only), then the visualization needs to slide the
        // moved item back to its original position.
        public void RequestRejected()
        {
            // Animate the items back to their original position
            PlaceDataItems(0.25f);
            SetCursor(Cursors.AppStarting);
        }

        private Vector3D TransformViewProj(Vector3D v)
        {
            v = CurrentView.GetCameraView().Transform(v);
            v = CurrentView.GetCameraProjection().Transform(v);
            return v;
        }

        public virtual int GetRowFromMouseXY(int mx, int my)
        {
            int idx = -1;

            // Determine left- and right-most extents of data for the given 
            // scene view resolution (uses framework view extents).
            float unitsPerPixel = framework.GetUnitsPerPixel();
            float scrUnitWidth = PrimaryView.Width;

            // Find pixel offsets of axis
            System.Drawing.RectangleF axisRect = curAxis.GetAxisSize();
            Vector3D axisMinXY = new Vector3D(axisRect.X + mMarginPixels, axisRect.Y, 0);
            Vector3D axisMaxXY = new Vector3D(axisRect.X + axisRect.Width - mMarginPixels, axisRect.Y, 0);
            axisMinXY = TransformViewProj(axisMinXY);
            axisMaxXY = TransformViewProj(axisMaxXY);
            // The axis ends, inset by the margin, are projected to normalized device X (-1..1) and
            // then mapped to pixels using half the view width.
            float startX = (float)(axisMinXY.X * (scrUnitWidth * 0.5f)) + scrUnitWidth * 0.5f;
            float endX = (float)(axisMaxXY.X * (scrUnitWidth * 0.5f)) + scrUnitWidth * 0.5f;

            float width = endX - startX;
            // The axis is split into rows + 1 slots. Example: 400 px and 3 rows gives 100 px each,
            // with the last slot clamped to the final row.
            float itemWidth = width / (curDataTable.Rows.Count + 1);

            idx = (int)((mx - startX) / itemWidth);
            if (idx >= curDataTable.Rows.Count)
                idx = curDataTable.Rows.Count - 1;
            if (idx < 0)
                idx = 0;
            return idx; // Note that this index is the DISPLAY row for time-line data
        }

        /// <summary>
        /// Get the date offset from the mouse X,Y location
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="my"></param>
        /// <returns></returns>
        protected DateTime GetDateFromMouseXY(int mx, int my)
        {
            // Determine left- and right-most extents of data for the given 
            // scene view resolution (uses framework view extents).
            float unitsPerPixel = framework.GetUnitsPerPixel();
            float scrUnitWidth = PrimaryView.Width;

            // Find pixel offsets of axis
            System.Drawing.RectangleF axisRect = curAxis.GetAxisSize();
            Vector3D axisMinXY = new Vector3D(axisRect.X + mMarginPixels, axisRect.Y, 0);
            Vector3D axisMaxXY = new Vector3D(axisRect.X + axisRect.Width - mMarginPixels, axisRect.Y, 0);
            axisMinXY = TransformViewProj(axisMinXY);
            axisMaxXY = TransformViewProj(axisMaxXY);
            float startX = (float)(axisMinXY.X * (scrUnitWidth * 0.5f)) + scrUnitWidth * 0.5f;
            float endX = (float)(axisMaxXY.X * (scrUnitWidth * 0.5f)) + scrUnitWidth * 0.5f;

            float percent = (mx - startX) / (endX - startX);


            TimeSpan timeSpan = mTimeEnd.Subtract(mTimeStart);
            // The fraction of the axis is applied to the whole day span and rounded to a day.
            // Example: 0.5 of 20 days gives start + 10.
            int dayOffset = (int)Math.Round(timeSpan.Days * percent);
            DateTime newDate = mTimeStart.AddDays(dayOffset);

            return newDate; 
        }

        // Can be overridden by a derived visualization to constrain how the item
        // can be moved
        public virtual void SetPositionDuringMove(VisData item, float x, float y, float z, float dx, float dy)
        {
            float unitsPerPixel = framework.GetUnitsPerPixel();
            x += dx * unitsPerPixel;

            // Calculate "10" screen pixels in new Z position so that
            // item selection is reserved for when the item isn't moving
            // and the item being moved doesn't intersect with other items.
            float screenPixels = unitsPerPixel * -10.0f;
            z -= screenPixels;

            item.SetPosition(x, y, z);
            Debug.WriteLine("SetPositionDuringMove: x=" + x + ", y=" + y + ", z=" + z);
        }

        public void GetVisUnits(out float width, out float height)
        {
            framework.GetScreenUnits(out width, out height);
            width = width * placeWidthPercent;
            height = height * placeHeightPercent;
        }

        public virtual float GetXMargin()
        {
            return 0.0f;
        }
        public virtual float GetYMargin()
        {
            return 0.0f;
        }
        public virtual float GetTimeLineWidth()
        {
            return curAxis.GetAxisSize().Width -
                        GetXMargin() * 2 - mItemWidth;
        }

        public System.Windows.Media.Color GetColumnColor(int column)
        {
            System.Windows.Media.Color color = SystemColors.ControlColor;
            if (column < this.mSeriesIndexStart)
                return color;
            else
            {
                color = framework.GetColor(column - mSeriesIndexStart);
                return color;
            }
        }

        public int GetRowFromId(int id)
        {
            DataRow row = curDataTable.Rows.Find(id);
            // An id not found in the table is returned as is, as if it were the row.
            if (row != null)
                return curDataTable.Rows.IndexOf(row);
            else
                return id;
        }

        public int GetIdFromRow(int row)
        {
            return Convert.ToInt32(curDataTable.Rows[row][mIdIndex]);
        }
        public int GetIdFromDisplayRow(int row)
        {
            int i;

            List<VisData> series = curDataSeriesList[0];

            // Display rows are searched in series 0 only. Every id is assumed to have an item
            // there; an unmatched row throws.
            for (i = 0; i < curDataTable.Rows.Count; i++)
            {
                VisData item = series[i];
                if (item.DisplayRow == row)
                    return item.Id;
            }
            throw new System.Exception("No valid display row");
        }

        public Object GetData(int row, int series)
        {
            int colIdx = DataSeriesIndexToColumnIndex(series);
            if (colIdx >= 0 && colIdx < curDataTable.Columns.Count)
                return curDataTable.Rows[row][colIdx];
            else
                return null;
        }

        public string GetSeriesName(int series)
        {
            int colIdx = DataSeriesIndexToColumnIndex(series);
            if (colIdx >= 0 && colIdx < curDataTable.Columns.Count)
                return curDataTable.Columns[colIdx].Caption;
            else
                return series.ToString();
        }

        public string GetRowName(int row)
        {
            if (mLabelsIndex < 0 || CurDataTable == null || row < 0 || row >= CurDataTable.Rows.Count)
                return "";
            else
                return curDataTable.Rows[row][mLabelsIndex].ToString();
        }

        public void Align(FloObj flo, AlignType align, float yBase, float inDuration)
        {
            Vector3D pos = flo.Position;
            Vector3D aspect = flo.Aspect;
            double x = pos.X;
            double y = pos.Y;
            double z = pos.Z;
            switch (align)
            {
                case AlignType.Top:
                    y = yBase - aspect.Y / 2;
                    break;
                case AlignType.Bottom:
                    y = yBase + aspect.Y / 2;
                    break;
            }
            if (inDuration == 0)
                flo.SetPosition(x, y, z);
            else
                flo.AnimateTo(x, y, z, inDuration);
        }

        public void AlignAll(AlignType align, float yBase, float inDuration)
        {
            FloObj flo;
            foreach (IFlo child in this.Children)
            {
                flo = (FloObj)child;
                Axis axis = flo as Axis;
                if (axis == null)
                {
                    Align(flo, align, yBase, inDuration);
                }
            }

        }
        public void AlignAll(AlignType align, float yBase)
        {
            AlignAll(align, yBase, 0.0f);
        }


        #region GUI Layout


        public void Place(float leftPercent, float topPercent, float widthPercent, float heightPercent, float inDuration)
        {
            // All four fractions must lie in 0..1. Their sums are not checked, so a box can extend
            // past the view.
            if (leftPercent < 0 || leftPercent > 1 ||
                topPercent < 0 || topPercent > 1 ||
                widthPercent < 0 || widthPercent > 1 ||
                heightPercent < 0 || heightPercent > 1)
                throw new System.Exception("Place percentages are invalid: ");

            placeLeftPercent = leftPercent;
            placeTopPercent = topPercent;
            placeWidthPercent = widthPercent;
            placeHeightPercent = heightPercent;


            // Calculate the size and location of this visualization container
            // based on the size of the viewing frustrum.
            // We've to compute the size of the visible screen based on its distance 
            // from the viewer (which is what we want this to be in Z) computed
            // by looking at angle to the center of the screen.
            float viewWidth, viewHeight;
            framework.GetScreenUnits(out viewWidth, out viewHeight);


            // Converts the fractional box to the container centre in scene units with the view
            // centred at 0. Example: left 0.25 and width 0.5 gives x = 0.
            float x = viewWidth * (leftPercent - 0.5f) + (viewWidth*widthPercent*0.5f);
            float y = viewHeight * (0.5f - topPercent) - (viewHeight*heightPercent*0.5f);
            // Since this is a child of the backcontainer, do not
            // set our depth (z) value as it will place things at the camera's clip.
            // Let VeldaRia take care of z depth placement.
            if (inDuration > 0)
            {
                this.AnimateTo(x, y, 0, inDuration);
            }
            else
            {
                this.SetPosition(x, y, 0);
            }
        }

        public override void OnResize()
        {
            Place(this.placeLeftPercent, this.placeTopPercent, this.placeWidthPercent, this.placeHeightPercent, 0.0f);
            // The stored percentages are reapplied after a resize so the layout tracks the new
            // view size.
            foreach (IFlo flo in Children)
                flo.OnResize();
        }

        #endregion

        // This method will not be in the interface, only needed for writing extensions.
        public int GetSelectedRowCount()
        {
            List<int> rows = this.GetSelectedRows();
            return rows.Count;
        }

        // again, not in the interface
        public int GetSelectedRow(int index)
        {
            List<int> rows = this.GetSelectedRows();
            return rows[index];
        }

        public IDataTableWrap GetDataTable()
        {
            return new DataTableWrap(curDataTable);
        }

        public void SetDataTable(IDataTableWrap tableWrap, float duration)
        {
            DataTable dtbl = tableWrap.GetDataTable();
            DataTable usrtable = VisFramework.CopyAndPrepTable(dtbl);
            UpdateDataTable(usrtable, duration);
        }

    }
}
