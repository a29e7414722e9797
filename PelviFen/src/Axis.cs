using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Data;
using System.Windows.Media;
using VeldaRia;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using RectangleF = System.Drawing.RectangleF;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    public class Axis : FloContainer
    {
        private const float labelZOffset = -0.5f;  // to put labels in front of other stuff

        private ChartOptions options;
        protected List<VisLabel> mXLabels;
        protected List<VisLabel> mYLabels;
        protected List<VisLabel> mPieLabels;

        // previously set ranges
        // - ranges only if scale==log, linear, etc.
        protected float yPrevLo = float.NaN;
        protected float yPrevHi = float.NaN;
        protected DateTime ytPrevLo = DateTime.MinValue;
        protected DateTime ytPrevHi = DateTime.MinValue;
        protected AxisScale yPrevScale = AxisScale.Unknown;
        protected float xPrevLo = float.NaN;
        protected float xPrevHi = float.NaN;
        protected DateTime xtPrevLo = DateTime.MinValue;
        protected DateTime xtPrevHi = DateTime.MinValue;
        protected AxisScale xPrevScale = AxisScale.Unknown;
        protected bool wasPie = false;

        //other charactistics
        public Visualization CurrentVisualization { get { return mVisualization; } set { mVisualization = value; } }
        private Visualization mVisualization = null;
        private int mMaxLabelLength = 20;   // truncate label fields that are too long

        private FloContainer curAxisGrid = null;
        private FloContainer curAxisGridLeft = null;
        private FloContainer curAxisGridBottom = null;
        private FloTile curAxisGridTile = null;
        private FloBox curAxisGridLeftBox = null;
        private FloBox curAxisGridBottomBox = null;
        private List<FloBox> mHBackGridLines = null;
        private List<FloBox> mHLeftGridLines = null;
        private List<FloBox> mVBackGridLines = null;
        private List<FloBox> mVBottomGridLines = null;
        private bool bShowHGridLines = false;  // since we will not always show both gridline sets
        private bool bShowVGridLines = false;  // depending on whether this axis is selected, this is necessary

        private float mGridX = 0;  // the grid box is passed up by all its parents here.
        private float mGridY = 0;
        private float mGridZ = -0.01f;
        private float mGridWidth = 1;
        private float mGridHeight = 1;

        private FloTile mXAxis = null;  // set these only for first axis (MDS)
        private FloTile mYAxis = null;

        //the AXES (labels on ticks) 
        private VisText mXLabel = null;
        private VisText mYLabel = null;
        private float mLabelPixelHeight = 10;  // pixel height of the X and Y axis labels; set in SetAxisLabel
        private FloContainer mXLabelContainer = null;
        private FloContainer mYLabelContainer = null;
        private FloTile mXLabelBackground = null;
        private FloTile mYLabelBackground = null;
        private List<FloContainer> mXLabelContainerList = null;
        private List<FloContainer> mYLabelContainerList = null;
        private float xLabelsHeight = 0;
        private float yLabelsWidth = 0;
        private float unitsPerPixel = 1;      // for x and y
        private float xUnitsPerPixel = 1;
        private float labelHeight = 10;     // pixel height of grid labels (tick labels)
        public float XLabelAngle { get { return xLabelAngle; } set { xLabelAngle = value; } }
        public float YLabelAngle { get { return yLabelAngle; } set { yLabelAngle = value; } }
        private float xLabelAngle = (float)Math.PI / 2;
        private float yLabelAngle = 0;


        //manages changes to axis display
        protected AxisType axisType = AxisType.axis2D;
        public AxisType CurAxisType { get { return axisType; } }

        public enum AxisType { axis2D, axis3D };
        public enum WhichAxis { X, Y, Z };
        public enum AxisScale { Linear, Log, Ordinal, Temporal, Unknown };

        //these two are intended for SetLabelOrOrdinal
        public enum LabelAction { setLabel, measureLabel };


        // public API methods for Visualization class

        // Axis.
        // Constructor. Only one axis object is created, and then labels are
        // swapped in and out as needed. This try-to-maintain-state approach
        // makes animated transitions more attractive and easier to author.
        public Axis(Visualization vis, ChartOptions options,
            bool showXAxis, bool showYAxis, bool showZAxis)
            :base(vis.PrimaryView)
        {
            if (vis==null)
            {
                Debug.Assert(false, "Should never get here");
                throw new Exception("Axis() must be passed a non-null vis object");
            }
            mVisualization = vis;

            // The axis draws nothing itself. All visuals are child containers.
            DrawSelf = false;   // axis spawns its own containers as needed
            this.options = options;
            VisFramework vf = vis.Framework;
            // Without a framework the constructor stops here, and the grid, list and axis fields
            // stay null.
            if (vf == null)
                return;
            vf.PropertyChanged += new PropertyChangedEventHandler(vf_PropertyChanged);

            // add to vis
            vis.Add(this);

            // vis sizes
            float visWidth, visHeight;
            // Initial sizes are provisional. AdjustPosition at the end fits everything to the real
            // label space.
            vis.GetVisUnits(out visWidth, out visHeight);

            // create graph back, grid, front
            curAxisGrid = vf.CreateContainer(this, 0, 0, 0);
            curAxisGrid.Name = "curAxisGrid";
            curAxisGrid.HitTestEnabled = false;
            curAxisGridTile = vf.CreateTile(curAxisGrid, 0, 0, -1,
                visWidth, visHeight, 1, options.gridColor);
            curAxisGridTile.Name = "curAxisGridTile";
            SetGridTexture();

            // create grid left, bottom
            curAxisGridLeft = vf.CreateContainer(this, 0, 0, 0);
            curAxisGridLeft.Name = "curAxisGridLeft";
            curAxisGridLeft.HitTestEnabled = false;
            curAxisGridLeftBox = vf.CreateBox(curAxisGridLeft, -0.1f, 0, 0, .01f,
                visHeight, 5.0f, options.gridLeftColor);
            curAxisGridLeftBox.Name = "curAxisGridLeftBox";
            SetGridLeftTexture();

            curAxisGridBottom = vf.CreateContainer(this, 0, 0, 0);
            curAxisGridBottom.Name = "curAxisGridBottom";
            curAxisGridBottom.HitTestEnabled = false;
            curAxisGridBottomBox = vf.CreateBox(curAxisGridBottom, 0, -0.1f, 0,
                visWidth, .01f, 5.0f, options.gridShadowColor);
            curAxisGridBottomBox.Name = "curAxisGridBottomBox";
            SetGridShadowTexture();

            // create label lists
            mXLabels = new List<VisLabel>();
            mYLabels = new List<VisLabel>();
            mPieLabels = new List<VisLabel>();

            // gridline lists
            mHBackGridLines = new List<FloBox>();
            mHLeftGridLines = new List<FloBox>();
            mVBackGridLines = new List<FloBox>();
            mVBottomGridLines = new List<FloBox>();

            // axes
            if (showXAxis)
            {
                // Axis lines exist only when requested. Later code checks for null before using
                // them.
                mXAxis = vf.CreateTile(this, 0, -visHeight * 0.5f, -0.5f,
                    visWidth, 0.1f, 1f, options.axisColor);
            }
            if (showYAxis)
            {
                mYAxis = vf.CreateTile(this, -0.5f, 0, -0.5f,
                    0.1f, visHeight, 1f, options.axisColor);
            }
            // pelvifen.mXLabel gets set next, and then we ballance
            AdjustPosition();
        }

        private void SetGridTexture()
        {
            curAxisGridTile.ApplyTexture(options.GridBrush, false);
        }

        private void SetGridLeftTexture()
        {
            curAxisGridLeftBox.ApplyTexture(options.GridLeftBrush, false);
        }

        private void SetGridShadowTexture()
        {
            curAxisGridBottomBox.ApplyTexture(options.GridShadowBrush, false);
        }


        /// <summary>
        /// Re-applies option changes to the parts they affect. Label containers are assumed to hold
        /// only VisText children, since each child is cast.
        /// </summary>
        private void vf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string name = e.PropertyName;
            if (name == "GridBrush") SetGridTexture();
            else if (name == "GridLeftBrush") SetGridLeftTexture();
            else if (name == "GridShadowBrush") SetGridShadowTexture();
            else if (name == "AxisColor")
            {
                if (mXAxis != null) mXAxis.Color = options.axisColor;
                if (mYAxis != null) mYAxis.Color = options.axisColor;
            }
            else if (name == "GridColor") curAxisGridTile.Color = options.gridColor;
            else if (name == "GridLeftColor") curAxisGridLeftBox.Color = options.gridLeftColor;
            else if (name == "GridShadowColor") curAxisGridBottomBox.Color = options.gridShadowColor;
            else if (name == "GridLineColor")
            {
                UpdateGridLines(mVBackGridLines);
                UpdateGridLines(mHBackGridLines);
                UpdateGridLines(mVBottomGridLines);
                UpdateGridLines(mHLeftGridLines);
            }
            else if (name == "XLabelColor" || name == "XLabelFont")
            {
                UpdateXLabelProps(mXLabel);
                if (mXLabelContainerList != null)
                {
                    foreach (FloContainer fc in mXLabelContainerList)
                    {
                        foreach (IFlo thing in fc.Children)
                        {
                            VisText vt = (VisText)thing;
                            UpdateXLabelProps(vt);
                        }
                    }
                }
            }
            else if (name == "YLabelColor" || name == "YLabelFont")
            {
                UpdateYLabelProps(mYLabel);
                if (mYLabelContainerList != null)
                {
                    foreach (FloContainer fc in mYLabelContainerList)
                    {
                        foreach (IFlo thing in fc.Children)
                        {
                            VisText vt = (VisText)thing;
                            UpdateYLabelProps(vt);
                        }
                    }
                }
            }
        }

        private void UpdateXLabelProps(VisText visText)
        {
            if (visText != null)
            {
                visText.Color = options.xLabelColor;
                visText.Font = options.xLabelFont;
            }
        }

        private void UpdateYLabelProps(VisText visText)
        {
            if (visText != null)
            {
                visText.Color = options.yLabelColor;
                visText.Font = options.yLabelFont;
            }
        }

        private void UpdateGridLines(List<FloBox> lines)
        {
            foreach (FloBox fb in lines)
            {
                fb.Color = options.gridLineColor;
            }
        }

        // this function gets the size of the axis tile
        // We use this to check if a ChartItem is inside the axis tile or not
        public RectangleF GetAxisSize()
        {
            float itemleft = mGridX - mGridWidth * 0.5f;
            float itemtop = mGridY - mGridHeight * 0.5f;

            return new RectangleF(itemleft, itemtop, mGridWidth, mGridHeight);
        }

        // public API methods for XYZvis class

        /// <summary>
        /// Create and activate the label on an axis. 
        /// It is up to the XYZvis client to keep state.
        /// </summary>
        /// <param name="axis">axis for this label</param>
        /// <param name="label">the string to display on this axis</param>
        /// <param name="labelPixelHeight">font height</param>
        /// <param name="textColor">font color</param>
        /// <param name="backColor">if showback is true, we display a background as well</param>
        /// <param name="showBackground">whether to show the background tile</param>
        public void SetAxisLabel(WhichAxis axis, string label,
            int labelPixelHeight, Color textColor, Color backColor, bool showBackground)
        {
            // Scenegraph work
            VisFramework vf = mVisualization.Framework;
            if (vf == null) // maintenance dlg leaves a dangling call in the queue
                return;
            mLabelPixelHeight = labelPixelHeight;

            // set up xLabel to be a subgraph of text and background
            float visWidth, visHeight;
            mVisualization.GetVisUnits(out visWidth, out visHeight);
            GetUnitsPerPixel(); // sets unitsPerPixel and xUnitsPerPixel

            switch (axis)
            {
                case WhichAxis.X:
                    // create the label container if it doesn't exist yet
                    if (mXLabelContainer == null)
                    {
                        mXLabelContainer = vf.CreateContainer(this, 0, -visHeight * 0.5f, -0.5f);
                    }

                    // find the label; if it doesn't exist yet, create; if it does, reset with new text
                    if (mXLabel == null)
                        mXLabel = vf.CreateText(mXLabelContainer, label, textColor);
                    else
                        mXLabel.Text = label;
                    mXLabel.FixedHeight = labelPixelHeight;

                    if (mXLabelBackground != null)
                        mXLabelContainer.Remove(mXLabelBackground);
                    if (showBackground)
                    {
                        // remeasure background; it may depend on how large the text measures
                        RectangleF rect = mXLabel.GetTextRect();
                        mXLabelBackground = vf.CreateTile(mXLabelContainer, 0, 0, 0.01f, rect.Width, rect.Height, 1f, backColor);
                        mXLabelBackground.Alpha = 128;
                    }
                    // Measure how much screen realestate the label takes away
                    xLabelsHeight = unitsPerPixel * labelPixelHeight;
                    break;
                case WhichAxis.Y:
                    // create the label container if it doesn't exist yet
                    if (mYLabelContainer == null)
                    {
                        mYLabelContainer = vf.CreateContainer(this, -visWidth * 0.5f, 0, -0.5f);
                    }

                    // find the label; if it doesn't exist yet, create; if it does, reset with new text
                    if (mYLabel == null)
                        mYLabel = vf.CreateText(mYLabelContainer, label, textColor);
                    else
                        mYLabel.Text = label;
                    mYLabel.FixedHeight = labelPixelHeight;

                    if (mYLabelBackground != null)
                        mYLabelContainer.Remove(mYLabelBackground);
                    if (showBackground)
                    {
                        // remeasure background; it may depend on how large the text measures
                        RectangleF rect = mYLabel.GetTextRect();
                        mYLabelBackground = vf.CreateTile(mYLabelContainer, 0, 0, 0.01f, rect.Width, rect.Height, 1f, backColor);
                        mYLabelBackground.Alpha = 128;  // translucent so you can see the gridlines
                    }
                    // Measure how much screen realestate the label takes away
                    mYLabelContainer.ZRotation = 90;
                    yLabelsWidth = unitsPerPixel * labelPixelHeight;
                    break;
                case WhichAxis.Z:
                    break;
            }

            AdjustPosition();
        }

        /* Here are SetLabels and the SetLabelXXX methods
         * 
         * SetLabels places ordinal labels, either from a table column or from a list
         * of strings (optionally laid out along a timeline)
         * 
         * SetLabelsO, with 'O' for ordinal, can handle string data only
         * 
         * SetLabelsQ, with 'Q' for "quantitative" handles linear and log scales
         * 
         * SetLabelsT provides a temporal scale for plotting temporal data
         * 
         * SetLabelsR is used for pie charts (radial axis)
         * 
         * These methods can serve both setLabel and measureLabel
         * 
         * All has the option of setting gridlines for grid lines coordinated with axis labels
         */

        /// <summary>
        /// Sets a linear quantitative range on an axis, without animation.
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="action"></param>
        /// <param name="showGrid"></param>
        /// <param name="margin"></param>
        /// <param name="rangeLow"></param>
        /// <param name="rangeHigh"></param>
        public void SetRange(WhichAxis axis, LabelAction action, bool showGrid,
           float margin, float rangeLow, float rangeHigh)
        {
            // A fresh transitioner that is run at once gives an immediate update.
            Transitioner trans = new Transitioner(1.0f);  // non animated, so glperiod is irrelevant
            SetLabelsQ(trans, axis, AxisScale.Linear, action, showGrid,
                margin, rangeLow, rangeHigh);
            trans.Run();
        }

        /// <summary>
        /// Copies one table column into strings, each cell as its text, and forwards to the list
        /// overload.
        /// </summary>
        public void SetLabelsOld(WhichAxis axis, LabelAction action, bool showGrid,
            float margin, DataTable table, int column, Color textColor,
            int labelPixelHeight, Boolean bTimeLine, DateTime startTime, DateTime endTime, float angle, float duration)
        {
            // create a list containing constants from the table
            List<string> texts = new List<string>();
            for (int i = 0; i < table.Rows.Count; i++)
                texts.Add(Convert.ToString(table.Rows[i][column]));
            SetLabels(axis, action, showGrid, margin, texts, textColor, labelPixelHeight, angle,bTimeLine, startTime, endTime, duration);
        }

        // entry point for MDS Grid
        public void SetLabels(WhichAxis axis, LabelAction action, bool showGrid,
            float margin, DataTable table, int column, Color textColor,
            int labelPixelHeight, Boolean bTimeLine, DateTime startTime, DateTime endTime, float angle, float duration)
        {
            // Without a timeline this goes through the reusing ordinal path. With one, existing
            // labels are cleared and rebuilt from strings.
            if (!bTimeLine)
            {
                Transitioner trans = new Transitioner(1.0f);  // non animated, so glperiod is irrelevant
                SetLabelsO(trans, axis, action, showGrid,
                    margin, table, column);
                trans.Run();
            }
            else
            {
                // reset the axis
                ClearLabels(axis, 0);
                SetLabelsOld(axis, action, showGrid, margin, table, column, textColor, labelPixelHeight, bTimeLine, startTime, endTime, angle, duration);
            }
        }

        public void ShowLabels(WhichAxis axis, bool fShow)
        {
            List<FloContainer> LabelList = (axis == WhichAxis.X) ? mXLabelContainerList : mYLabelContainerList;
            if (LabelList == null)
                return;
            for (int i = LabelList.Count - 1; i >= 0; i--)
            {
                FloContainer label = LabelList[i];
                label.Visible = fShow;
            }
        }

        /// <summary>
        /// Removes labels at startingIndex and above from both the container list and the VisLabel
        /// list. The loops run from the end so that removal does not shift the indexes still
        /// pending.
        /// </summary>
        public void ClearLabels(WhichAxis axis, int startingIndex)
        {
            List<FloContainer> LabelList = (axis == WhichAxis.X) ? mXLabelContainerList : mYLabelContainerList;
            if (LabelList == null)
                return;
            for (int i = LabelList.Count - 1; i >= startingIndex; i--)
            {
                FloContainer label = LabelList[i];
                Remove(label);
                LabelList.Remove(label);
            }
            List<VisLabel> labels = (axis == WhichAxis.X) ? mXLabels : mYLabels;
            for (int i = labels.Count; --i >= startingIndex; )
            {
                Remove(labels[i]);
                labels.RemoveAt(i);
            }
        }

        public void ClearAxisLabel(WhichAxis axis)
        {
            switch (axis)
            {
                case WhichAxis.X:
                    if (mXLabel != null)
                    {
                        mXLabelContainer.Remove(mXLabel);
                        Remove(mXLabelContainer);
                        mXLabel = null;
                        mXLabelContainer = null;
                    }
                    break;
                case WhichAxis.Y:
                    if (mYLabel != null)
                    {
                        mYLabelContainer.Remove(mYLabel);
                        Remove(mYLabelContainer);
                        mYLabel = null;
                        mYLabelContainer = null;
                    }
                    break;
            }
        }


        // This measures the space for a set of labels, but does not make any labels
        // usefule if you need the space upfront, but want the actual labels to animate into play
        public void MeasureLabels(WhichAxis axis, float maxLabelLength)
        {
            GetUnitsPerPixel();
            switch (axis)
            {
                case WhichAxis.X:
                    // axis label height
                    xLabelsHeight = 0;
                    if (mXLabel != null)
                        xLabelsHeight = xUnitsPerPixel * mLabelPixelHeight;
                    // add gridlabel height; it depends on angle
                    xLabelsHeight += (xLabelAngle == 0) ? labelHeight * unitsPerPixel : maxLabelLength; 
                    break;
                case WhichAxis.Y:
                    yLabelsWidth = 0;
                    // axis label width
                    if (mYLabel != null)
                        yLabelsWidth = unitsPerPixel * mLabelPixelHeight;
                    // also add gridlabel width
                    yLabelsWidth += maxLabelLength;
                    break;
                case WhichAxis.Z:
                    break;
            }
        }


        /// <summary>
        /// Places ordinal labels from a list of strings, either evenly spaced or at their dates on
        /// a timeline. Containers are reused by index, and extra containers beyond the list length
        /// are cleared first.
        /// </summary>
        public void SetLabels(WhichAxis axis, LabelAction action, bool showGrid,
            float margin, List<string>labelTextList, Color textColor,
            int labelPixelHeight, float angle,Boolean bTimeLine, DateTime startTime, DateTime endTime,float duration)
        {
            // Scenegraph work
            VisFramework vf = mVisualization.Framework;
            if (vf == null) // maintenance dlg leaves a dangling call in the queue
                return;

            RectangleF rect;
            float maxLabelLength = 0;  // track max label length for use below


            //get current list in use
            List<FloContainer> labelList =  mXLabelContainerList;
            VisText visText;

            float unitsPerPixel = vf.GetUnitsPerPixel();

            float left, top, z = labelZOffset;

            //all of the calculations stem from mGridX,mGridY and mGridWidth (all in world units).
            left = mGridX - mGridWidth * 0.5f;
            top = mGridY - mGridHeight * 0.5f;

            // set up delta values to advance our position
            float deltaX = 0;       // label spacing
            float deltaY = 0;
            float deltaZ = 0;

            float xrange = mGridWidth, yrange = mGridHeight;

            // timeline layout
            float timeLineWidth = mVisualization.GetTimeLineWidth();
            TimeSpan diff = endTime.Subtract(startTime);
            int nDays = Math.Max(diff.Days, 1);

            switch(axis)
            {
                case WhichAxis.X:
                    labelList = mXLabelContainerList;
                    xrange -= 2 * margin;
                    // X labels are spaced by Count, leaving a trailing gap. Y uses Count - 1 so
                    // the first and last labels touch both margins.
                    deltaX = xrange / labelTextList.Count;
                    left += margin;
                    left += labelPixelHeight * unitsPerPixel;
                    top -= 5 * unitsPerPixel;
                    bShowVGridLines = showGrid;
                    break;
                case WhichAxis.Y:
                    labelList = mYLabelContainerList;
                    yrange -= 2 * margin;
                    deltaY = yrange / (labelTextList.Count - 1);
                    top += margin;
                    // When mirrored, Y labels run top-down from the upper margin.
                    if (mVisualization.Mirror)
                    {
                        deltaY = -deltaY;
                        top = mGridY + mGridHeight * 0.5f - margin;
                    }
                    left -= 5 * unitsPerPixel;
                    bShowHGridLines = showGrid;
                    break;
                case WhichAxis.Z:
                    break;
            }

            // labels
            float xnew = left;
            float ynew = top;
            float znew = z;
            float lastX = float.MinValue; // position of the last label shown
            float lastY = float.MinValue;
            float lastZ = float.MinValue;
            if (mVisualization.Mirror)
                lastY = float.MaxValue;
            if (labelList == null)
                labelList = new List<FloContainer>();
            if (labelList.Count > labelTextList.Count)
                ClearLabels(axis, labelTextList.Count);
            // create all of the gridlines, since if we are auto-scaling on one axis we don't
            // need to create very many...
            int oLines = (axis == WhichAxis.X) ? labelTextList.Count : labelTextList.Count-2;
            CreateGridLines(axis, oLines, showGrid);

            // count the labels as we create or move them
            int ordinal = 0;

            /////////////////////////////////////////////////////////////////////////////
            //  Now use the axis information to place labels and grid lines            //
            /////////////////////////////////////////////////////////////////////////////
            foreach (string val in labelTextList)
            {
                string labelText = val.Trim();  // format for MDS ticks on a grid
                if (bTimeLine)  // format for timeline control
                {
                    DateTime labelTime;
                    // Text that fails to parse keeps the evenly advanced position instead of a
                    // timeline one.
                    if (DateTime.TryParse(labelText, out labelTime))
                    {
                        // userentered grid line val in linear coord space
                        diff = labelTime.Subtract(startTime);
                        float fracFromStart = (float)diff.Days / (float)nDays;
                        if (axis == WhichAxis.X)
                            xnew = left + timeLineWidth * fracFromStart;
                        else
                            if (axis == WhichAxis.Y)
                                ynew = top + timeLineWidth * fracFromStart;
                    }
                   
                }
                // Quaternion takes degrees while angle is in radians.
                Quaternion rotTilt = new Quaternion(new Vector3D(0, 0, 1), (180.0 / System.Math.PI) * angle);

                /////////////////////////////////////////////////////////////////////////////
                //  Instantiate a new label container if we don't already have one         //   
                /////////////////////////////////////////////////////////////////////////////
                
                if (labelList.Count <= ordinal)
                {
                    //create text and add to list
                    FloContainer label = vf.CreateContainer(this, xnew ,ynew, znew);
                    label.SetOrientation(rotTilt);
                    visText = new VisText(vf, label, labelText, textColor, Colors.White);
                    labelList.Add(label);
                }

                // get containers we plan to use
                FloContainer vlc = labelList[ordinal];
                // Each container's first child is the VisText created with it.
                visText = vlc.Children[0] as VisText;
                visText.FixedHeight = labelPixelHeight;
                visText.DrawXAlign = HorizontalAlignment.Right;
                visText.Color = textColor;
                visText.theTooltipText = labelText;

                // This path cuts to the same total length but with a space: with the limit of 20,
                // that is 16 characters plus " ...".
                if (labelText.Length > mMaxLabelLength)
                    visText.Text = labelText.Substring(0, mMaxLabelLength - 4) + " ...";
                else
                    visText.Text = labelText;
                
                // now get the textrect, and ether measure it for space or set it
                rect = visText.GetTextRect();
                
                //only measureLabel when all labels are brand new

                if (action == LabelAction.measureLabel)
                {
                    if (rect.Width > maxLabelLength)
                        maxLabelLength = rect.Width; // for measuring only
                }
                else
                {
                    // setLabel moves the label in and resets the last position
                    if ( ((axis == WhichAxis.X)   && (xnew > lastX + labelPixelHeight)) ||
                         ((axis == WhichAxis.Y) && !mVisualization.Mirror && (ynew > lastY + labelPixelHeight)) ||
                         ((axis == WhichAxis.Y) && mVisualization.Mirror && (ynew < lastY - labelPixelHeight))
                        )
                    
                    {
                        // ok to space this label, and its pos is new, so update pos and activate it
                        vlc.Visible = true;

                        // display label in new position, animate a move to position from offscreen
                        // to make sure it pops into view in the right place
                        float ytilt = ynew;
                        if (axis == WhichAxis.X)
                        {
                            visText.DrawXAlign = HorizontalAlignment.Center;
                            // X labels are dropped by half their text width so that rotated text
                            // hangs below the axis.
                            ytilt = ynew - rect.Width/2.0f;  // moving down
                        }
                        if (duration == 0f)
                        {
                            vlc.SetPosition(xnew, ytilt, znew);
                            vlc.SetOrientation(rotTilt);
                        }
                        else
                        {
                            FloAnim fa = new FloAnim(vlc);
                            fa.AddKeyframe("Position", new Vector3D(xnew, ytilt, znew), duration);
                            fa.AddKeyframe("Orientation", rotTilt, duration);
                            fa.AddKeyframe("Alpha", 255, duration);
                            fa.StartAnimation();
                        }

                        lastX = xnew;
                        lastY = ynew;
                        lastZ = znew;
                    }
                    // otherwise, turn it off because there is no room
                    else vlc.Visible = false;
                }

                // set gridlines? we automatically do this
                if ((action == LabelAction.setLabel) && showGrid)
                {
                    if (axis == WhichAxis.Y)
                    {
                        // Y gridline i belongs to label i + 1, matching the two fewer lines
                        // created above.
                        if (ordinal > 0 && ordinal < labelTextList.Count - 1)
                            PlaceGridLine(axis, ordinal - 1, xnew, ynew, znew - 0.1f);
                        // moves the gridlines into position; we could animate this?
                    }
                    else if (axis == WhichAxis.X)
                        PlaceGridLine(axis, ordinal, xnew, ynew, znew - 0.1f);
                }
                xnew += deltaX;
                ynew += deltaY;
                znew += deltaZ;
                ordinal++;
            }

            // store list, or if we measured, set width of longest
            if (axis == WhichAxis.X)
                mXLabelContainerList = labelList;
            else if (axis == WhichAxis.Y)
                mYLabelContainerList = labelList;
            // A measure pass ends by reserving space for the widest label.
            if (action == LabelAction.measureLabel)
                MeasureLabels(axis, maxLabelLength);  // was height/length of longest label
        }

        /// <summary>
        /// Create or eliminate grid lines on the axis, as needed
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="nLines"></param>
        /// <param name="showGrid"></param>
        private void CreateGridLines(WhichAxis axis, int nLines, bool showGrid)
        {
            if (!showGrid)
                nLines = 0;

            int excess;  // use a lot in this function

            switch (axis)
            {
                case WhichAxis.X:
                    excess = mVBackGridLines.Count - nLines;
                    if (excess > 0)  // remove excess gridlines
                    {
                        RemoveGridLines(curAxisGrid, ref mVBackGridLines, excess);
                        RemoveGridLines(curAxisGridBottom, ref mVBottomGridLines, excess);
                    }
                    // add if needed
                    int needed = nLines - mVBackGridLines.Count;
                    if (needed > 0)
                    {
                        AddGridLines(curAxisGrid, ref mVBackGridLines, needed, 0.1f, mGridHeight, 1f);
                        AddGridLines(curAxisGridBottom, ref mVBottomGridLines, needed, 0.1f, 0.1f, 5f);
                    }
                    break;
                case WhichAxis.Y:
                    excess = mHBackGridLines.Count - nLines;
                    if (excess > 0)  // remove excess gridlines
                    {
                        RemoveGridLines(curAxisGrid, ref mHBackGridLines, excess);
                        RemoveGridLines(curAxisGridLeft, ref mHLeftGridLines, excess);
                    }
                    // add if needed
                    needed = nLines - mHBackGridLines.Count;
                    if (needed > 0)
                    {
                        AddGridLines(curAxisGrid, ref mHBackGridLines, needed, mGridWidth, 0.1f, 1f);
                        AddGridLines(curAxisGridLeft, ref mHLeftGridLines, needed, 0.1f, 0.1f, 5f);
                    }
            break;
            }
        }

        private void RemoveGridLines(FloContainer container, ref List<FloBox> gridLines, int excessLines)
        {
            FloBox fb;
            // kill off unused lines
            int minLine = gridLines.Count - excessLines;
            // Trims from the end, so the lines that remain keep their indexes.
            for (int delline = gridLines.Count - 1; delline >= minLine; delline--)
            {
                fb = gridLines[delline];
                container.Remove(fb);
                gridLines.Remove(fb);
            }
        }

        private void AddGridLines(FloContainer container, ref List<FloBox> gridLines, int neededLines,
            float width, float height, float depth)
        {
            FloBox fb;
            VisFramework vf = mVisualization.Framework;
            if (vf == null) // maintenance dlg leaves a dangling call in the queue
                return;
            for (int mklines = 0; mklines < neededLines; mklines++)
            {
                fb = vf.CreateBox(container, 0, 0, 0, width, height, depth, options.gridLineColor);
                fb.HitTestEnabled = false;
                gridLines.Add(fb);
            }
        }
        /// <summary>
        /// lineNum must be below the list counts that CreateGridLines set.
        /// </summary>
        private void PlaceGridLine(WhichAxis axis, int lineNum, float x, float y, float z)
        {
            FloBox fb;
            // unitsPerPixel here is the field set by GetUnitsPerPixel, so the thickness tracks the
            // last measurement.
            float gridThick = 1.5f * unitsPerPixel;  // 1.5 pixels
            if (axis == WhichAxis.X)
            {
                fb = mVBackGridLines[lineNum];
                fb.SetAspect(gridThick, mGridHeight, 0);
                fb.SetPosition(x, mGridY, mGridZ);

                fb = mVBottomGridLines[lineNum];
                fb.SetAspect(gridThick, 0.1f, mGridZ);
                fb.SetPosition(x - mGridX, 0, 0);
            }
            else if (axis == WhichAxis.Y)
            {
                fb = mHBackGridLines[lineNum];
                fb.SetAspect(mGridWidth + 2, gridThick, 0.1f);
                fb.SetPosition(-2, y - mGridY, 0);

                fb = mHLeftGridLines[lineNum];
                fb.SetAspect(0.1f, gridThick, mGridZ);
                fb.SetPosition(0, y - mGridY, 0);
            }
        }

        /// <summary>
        /// Switches between flat and deep grids. This changes the duration of the caller's
        /// transitioner, so it affects everything else run with it.
        /// </summary>
        public void ChangeAxisType(AxisType newAxisType, float depth, Transitioner t)
        {
            axisType = newAxisType;
            if (newAxisType == AxisType.axis2D)
            {
                mGridZ = -0.1f; // both back and side on one plane
                t.Duration *= 1.3f;     // 2D takes a little longer to transition
            }
            else
            {
                // In 3D the grid moves back by depth, so the side and bottom boxes get that depth
                // as their thickness.
                mGridZ = -depth;  // move back for 3D, so they don't stick out so far on right side
                t.Duration *= 0.7f;     // 3D grids might be better if they animated fast (knee jerk reaction)
            }

            // adjust gridlines
            AdjustGridLinePlacement(t);

            // The bottom edge is the upper edge when the chart is mirrored.
            float gridBottom = mVisualization.Mirror ? mGridY + mGridHeight * 0.5f + 0.1f : mGridY - mGridHeight * 0.5f - 0.1f;

            t[curAxisGrid]["Position"] = new Vector3D(mGridX, mGridY, mGridZ - 0.1f);
            foreach (FloBox fb in mVBackGridLines)
            {
                ItemTransition ti = t[fb];
                // A position already queued in this transition is kept, and only Z changes. This
                // keeps label-driven X and Y moves intact.
                Vector3D pos = ti.HasProperty("Position") ? (Vector3D)ti["Position"] : fb.Position;
                ti["Position"] = new Vector3D(pos.X, pos.Y, mGridZ - 0.6f);
            }
            foreach (FloBox fb in mHBackGridLines)
            {
                ItemTransition ti = t[fb];
                Vector3D pos = ti.HasProperty("Position") ? (Vector3D)ti["Position"] : fb.Position;
                ti["Position"] = new Vector3D(pos.X, pos.Y, mGridZ - 0.6f);
            }

            t[curAxisGridLeft]["Position"] = new Vector3D(mGridX - mGridWidth * 0.5f - 0.1f, mGridY, mGridZ * 0.5f);
            t[curAxisGridLeftBox]["Position"] = new Vector3D(-0.1f, 0, 0);
            t[curAxisGridLeftBox]["Aspect"] = new Vector3D(.01f, mGridHeight, mGridZ);

            t[curAxisGridBottom]["Position"] =
                new Vector3D(mGridX, gridBottom, mGridZ * 0.5f);
            t[curAxisGridBottomBox]["Position"] = new Vector3D(0, -0.1f, 0);
            t[curAxisGridBottomBox]["Aspect"] = new Vector3D(mGridWidth, 0.01f, mGridZ);
        }

        /// <summary>
        /// Only the side lines of an axis currently showing a grid are reshaped to the new depth.
        /// </summary>
        private void AdjustGridLinePlacement(Transitioner t)
        {
            float gridThick = 1.5f * unitsPerPixel;  // 1.5 pixels
            Vector3D pos;
            //bShow*GridLines controls whether we show the grid lines or not
            if (bShowHGridLines)  // Y axis selected, LeftGridLines displayed
            {
                foreach (FloBox fb in mHLeftGridLines)
                {
                    ItemTransition ti = t[fb];
                    pos = ti.HasProperty("Position") ? (Vector3D)ti["Position"] : fb.Position;
                    // Side lines sit halfway into the depth, so their box spans from the back
                    // plane to the front.
                    pos.Z = mGridZ / 2;
                    ti["Position"] = pos;
                    ti["Aspect"] = new Vector3D(0.1f, gridThick, mGridZ);
                }
            }
            if (bShowVGridLines)  // X axis selected, BottomGridLines displayed
            {
                foreach (FloBox fb in mVBottomGridLines)
                {
                    ItemTransition ti = t[fb];
                    pos = ti.HasProperty("Position") ? (Vector3D)ti["Position"] : fb.Position;
                    pos.Z = mGridZ / 2;
                    ti["Position"] = pos;
                    ti["Aspect"] = new Vector3D(gridThick, 0.1f, mGridZ);
                }
            }
        }

        public void SetLabelsO(Transitioner trans, WhichAxis axis, LabelAction action, bool showGrid,
    float margin, DataTable table, int labelIndex)
        {
            // handle switch back from pie
            if (wasPie)
            {
                PieFade(trans, 255);
                wasPie = false;
            }

            int idIndex = mVisualization.IdIndex;
            Dictionary<int, int> idMap = new Dictionary<int, int>();
            for (int i = 0; i < table.Rows.Count; i++)
                idMap[(int)table.Rows[i][idIndex]] = i;
            int count = table.Rows.Count;  // num Ordinal labels, one per row
            float xTextWidth = 0;

            float unitsPerPixel = mVisualization.Framework.GetUnitsPerPixel();
            float left = mGridX - mGridWidth * 0.5f;
            float top = mGridY - mGridHeight * 0.5f;
            float z = labelZOffset;
            float interval;
            float lblStart = 0;
            float lblRange = 0;

            List<VisLabel> labelList = null;
            List<FloBox> gridList = null;
            List<FloBox> sGridList = null;
            switch (axis)
            {
                case WhichAxis.X:
                    labelList = mXLabels;
                    gridList = mVBackGridLines;
                    sGridList = mVBottomGridLines;
                    // Dividing by count + 1 leaves half an interval of padding at each end. For
                    // example, a width of 10 with 4 rows gives an interval of 2.
                    interval = mGridWidth / (count + 1);
                    // On X the start also shifts by half a text height, so that rotated text
                    // centres on its tick.
                    lblStart = left + margin + 0.5f * (interval) + 0.5f * (labelHeight * unitsPerPixel);
                    lblRange = mGridWidth - 2 * margin - interval;
                    // Rotated X labels need only 5 pixels of drop, while horizontal ones need 10.
                    top -= ((xLabelAngle == 0) ? 10 : 5) * unitsPerPixel;
                    bShowVGridLines = showGrid;  // X axis selected, BottomGridLines displayed
                    break;
                case WhichAxis.Y:
                    labelList = mYLabels;
                    gridList = mHBackGridLines;
                    sGridList = mHLeftGridLines;
                    interval = mGridHeight / (count + 1);
                    lblStart = top + margin + 0.5f * (interval);
                    lblRange = mGridHeight - 2 * margin - interval;
                    left -= 5 * unitsPerPixel;
                    bShowHGridLines = showGrid;  // Y axis selected, LeftGridLines displayed
                    break;
                case WhichAxis.Z:
                    break;
            }

            //next, create any labels that we need
            bool[] useLabel = new bool[labelList.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                int id = (int)table.Rows[i][idIndex];
                int labelI;
                if ((labelI = FindLabel(id, labelList)) == -1)
                {
                    // create label
                    string labelText = table.Rows[i][labelIndex].ToString();
                    VisLabel label = CreateLabel(axis, AxisScale.Ordinal, labelText, id, i);
                    label.Position = coordO(axis, i, count, lblStart, lblRange, left, top, z);
                    label.Alpha = 0;
                    labelList.Add(label);

                    // create gridlines for these labels, if we are showing the grid
                    if (showGrid)
                    {
                        VisGridLine xline = CreateLine(axis, label, false);
                        PlaceLine(null, xline, axis, label.Position, 0, false);
                        xline.Alpha = 0;
                        gridList.Add(xline);
                        VisGridLine zline = CreateLine(axis, label, true);
                        PlaceLine(null, zline, axis, label.Position, 0, true);
                        zline.Alpha = 0;
                        sGridList.Add(zline);
                    }
                }
                else
                {
                    // Reused labels take the row's new ordinal, so a reorder moves them instead of
                    // recreating them.
                    labelList[labelI].Ordinal = i;
                    useLabel[labelI] = true;  // if not found, will be disposed at the end
                    // leave the grid label alone also
                }
            }

            // mark unused labels and gridlines disposable
            MarkDisposed(trans, showGrid, useLabel, labelList, gridList, sGridList);

            // just creat targets for setLabels; measure for labels
            if (action == LabelAction.setLabel)
            {
                foreach (VisLabel label in labelList)
                {
                    // Only labels whose id is still in the table get a new target. Labels being
                    // disposed just fade out in place.
                    if (label.Value is int && idMap.ContainsKey((int)label.Value))
                    {
                        Vector3D finalVal = coordO(axis, idMap[(int)label.Value], count, lblStart, lblRange, left, top, z);
                        trans[label]["Position"] = finalVal;
                        // Rotation is reapplied so that a changed label angle takes effect on
                        // reused labels.
                        trans[label]["ZRotation"] = LabelRotationDegrees(axis);
                    }
                    // Labels marked for disposal fade to 0 before they are removed. All others
                    // become fully opaque.
                    trans[label]["Alpha"] = (trans[label].Dispose) ? 0 : 255;
                }

                //update gridlines to point at new position
                foreach (FloBox gridline in gridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    if (ol.Value is int && idMap.ContainsKey((int)ol.Value))
                    {
                        Vector3D labelPos = (Vector3D)trans[vgl.Label]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, false);
                    }
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                foreach (FloBox gridline in sGridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    if (ol.Value is int && idMap.ContainsKey((int)ol.Value))
                    {
                        Vector3D labelPos = (Vector3D)trans[vgl.Label]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, true);
                    }
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                //finally, remove all disposable labels and gridlines
                DisposeItems(trans, labelList, gridList, sGridList);
                SetPreviousRange(axis, AxisScale.Ordinal, float.NaN, float.NaN);
            }
            else if (action == LabelAction.measureLabel)
            {
                //first find out max text length
                foreach (VisLabel label in labelList)
                {
                    RectangleF textRect = label.GetTextRect();  // positions too early!!
                    if (!trans[label].Dispose && textRect.Width > xTextWidth)
                        xTextWidth = textRect.Width;
                }
                MeasureLabels(axis, xTextWidth);  // was height/length of longest label
                // Recomputes the grid rectangle from the measured label space without moving
                // anything, so the later setLabel pass can animate into it.
                MeasurePosition();  // essential so can animate the position, which is not done in earlier labels (no digging changes to SetLabelsO)
            }
        }

        // axis - axis being modified
        // scale - either Linear or Log
        // lo, hi - range to be displayed on axis
        public void SetLabelsQ(Transitioner trans, WhichAxis axis, AxisScale scale,
            LabelAction action, bool showGrid, float margin, float lo, float hi)
        {
            // handle switch back from pie
            if (wasPie)
            {
                PieFade(trans, 255);
                wasPie = false;
            }

            // second tier arguments
            float range = hi - lo;
            // An empty or inverted range exits before anything is touched. This also guarantees
            // GetMarkerCoeff a positive range.
            if (range <= 0) // no crash for the case where no data has been loaded before calling SetLabels
                return;  // just exits if there is bad data

            // set up previous range; we will use these to work out what range
            // to animate from.
            AxisScale prevScale;
            float prevLo;
            float prevHi;
            GetPreviousRange(axis, out prevScale, out prevLo, out prevHi);

            // default values if we get nulls back from get previous range for lo, hi
            prevLo = (float.IsNaN(prevLo) ? lo : prevLo);
            prevHi = (float.IsNaN(prevHi) ? hi : prevHi);

            // set scale type from previous if it is a valid scale
            prevScale = (!IsQ(prevScale) ? scale : prevScale);    // for first time through, prev is unknown

            // set up variables for positions along the dimension of the axis
            float xTextWidth = 0;
            float unitsPerPixel = mVisualization.Framework.GetUnitsPerPixel();
            float left = mGridX - mGridWidth * 0.5f;
            float top = mGridY - mGridHeight * 0.5f;
            // A z of -0.5 places labels in front of the grid, which sits near mGridZ.
            float z = labelZOffset;  // Front() override moves them in front of everything

            // left, top is the adjusted top left of the graph (labels take space)
            
            float interval = 0;
            float lblStart = 0;
            List<VisLabel> labelList = null;
            List<FloBox> gridList = null;
            List<FloBox> sGridList = null;
            switch (axis)
            {
                case WhichAxis.X:
                    labelList = mXLabels;
                    gridList = mVBackGridLines;
                    sGridList = mVBottomGridLines;
                    lblStart = left + margin;
                    interval = mGridWidth - 2 * margin;
                    top -= ((xLabelAngle == 0) ? 10 : 5) * unitsPerPixel;
                    bShowVGridLines = showGrid;  // X axis selected, BottomGridLines displayed
                    break;
                case WhichAxis.Y:
                    labelList = mYLabels;
                    gridList = mHBackGridLines;
                    sGridList = mHLeftGridLines;
                    lblStart = top + margin;
                    interval = mGridHeight - 2 * margin;
                    left -= 5 * unitsPerPixel;
                    bShowHGridLines = showGrid;  // Y axis selected, LeftGridLines displayed
                    break;
                case WhichAxis.Z:
                    break;
            }

            // lo,hi will be converted into linear space before getting here, regardless of the scale
            bool [] useLabel = new bool[labelList.Count];
            foreach (float gridVal in GridValues(scale, lo, hi))
            {
                // search for existing label for this value
                int labelI;
                // Existing labels with this exact value are kept, so their text and gridlines
                // animate rather than being rebuilt.
                if ((labelI = FindLabel(gridVal,labelList))==-1)
                {
                    // create label, starting at its position in the previous range
                    VisLabel label = CreateLabel(axis, scale, gridVal.ToString(), gridVal, 0);
                    // New labels start where their value would have sat on the previous range and
                    // scale. This lets them slide in together with the old labels as the range
                    // changes.
                    label.Position = coordQ(axis, prevScale, gridVal, prevLo, prevHi, lblStart, interval, left, top, z);
                    label.Alpha = 0;
                    labelList.Add(label);

                    // create gridlines for these labels, if we are showing the grid
                    if (showGrid)
                    {
                        VisGridLine xline = CreateLine(axis, label, false);
                        PlaceLine(null,xline, axis, label.Position, lblStart, false);
                        xline.Alpha = 0;
                        gridList.Add(xline);
                        VisGridLine zline = CreateLine(axis, label, true);
                        PlaceLine(null,zline, axis, label.Position, lblStart, true);
                        zline.Alpha = 0;
                        sGridList.Add(zline);
                    }
                }
                else
                {
                    // reuse
                    useLabel[labelI] = true;  // if not found, will be disposed at the end
                    // leave the grid label alone also
                }
            }
            // mark unused labels and gridlines disposable
            MarkDisposed(trans, showGrid, useLabel, labelList, gridList, sGridList);

            // -------------------------------------------- Animation step
            // set the target position of each remaining label
            if (action == LabelAction.setLabel)
            {
                foreach (VisLabel label in labelList)
                {
                    // get position
                    if (label.Value is float)
                    {
                        Vector3D finalVal = coordQ(axis, scale, (float)label.Value, lo, hi, lblStart, interval, left, top, z);
                        trans[label]["Position"] = finalVal;
                    }
                    trans[label]["Alpha"] = (trans[label].Dispose) ? 0 : 255;
                }

                //update gridlines to point at new position
                foreach (FloBox gridline in gridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    // Gridlines follow the label's target position. That position must already be
                    // set in trans by the loop above, which is why labels are processed first.
                    if (showGrid && ol.Value is float)
                    {
                        Vector3D labelPos = (Vector3D)trans[ol]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, false);
                    }
                    // only enable if we are showing the grids
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                foreach (FloBox gridline in sGridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    if (showGrid && ol.Value is float)
                    {
                        Vector3D labelPos = (Vector3D)trans[ol]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, true);
                    }
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                //finally, remove all disposable labels
                DisposeItems(trans, labelList, gridList, sGridList);
                // The range is recorded only when labels are actually set, so a measure pass
                // leaves the animation start point unchanged.
                SetPreviousRange(axis, scale, lo, hi);
            }
            else if (action == LabelAction.measureLabel)
            {
                //first find out max text length
                foreach (VisLabel label in labelList)
                {
                    RectangleF textRect = label.GetTextRect();  // positions too early!!
                    // measure width of the label's bounding box
                    if (!trans[label].Dispose && textRect.Width > xTextWidth)
                        xTextWidth = textRect.Width;
                }
                MeasureLabels(axis, xTextWidth);
                // Measuring changes xLabelsHeight or yLabelsWidth. The grid rectangle must be
                // recomputed so the following setLabel pass uses the new space.
                MeasurePosition();  // essential so can animate the position, which is not done in earlier labels (no digging changes to SetLabelsO)
            }
        }

        /// <summary>
        /// Lays out pie slice labels around a circle of the given radius. It reuses mXLabels and
        /// the X gridline lists, and hides the axis grid through PieFade. The wasPie flag makes the
        /// next SetLabelsO, SetLabelsQ or SetLabelsT fade the axes back in.
        /// </summary>
        public void SetLabelsR(Transitioner trans, float radius, DataTable table, int labelIndex)
        {
            PieFade(trans, 0);
            wasPie = true;  // remember for subsequent SetLabel calls

            int idIndex = mVisualization.IdIndex;
            Dictionary<int, int> idMap = new Dictionary<int, int>();
            // Maps each row id to its row index. If two rows share an id, the later row wins.
            for (int i = 0; i < table.Rows.Count; i++)
                idMap[(int)table.Rows[i][idIndex]] = i;

            float unitsPerPixel = mVisualization.Framework.GetUnitsPerPixel();
            float left = 0, top = 0, z = labelZOffset;
            WhichAxis axis = WhichAxis.X;
            List<VisLabel> labelList = mXLabels;
            List<FloBox> gridList = mVBackGridLines;
            List<FloBox> sGridList = mVBottomGridLines;

            //first, create or mark labels
            bool[] useLabel = new bool[labelList.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                int id = (int)table.Rows[i][idIndex];
                int labelI;
                if ((labelI = FindLabel(id, labelList)) == -1)
                {
                    // create label
                    string labelText = table.Rows[i][labelIndex].ToString();
                    VisLabel label = CreateLabel(axis, AxisScale.Ordinal, labelText, id, i);
                    // put the label out of sight
                    label.Alpha = 0;
                    labelList.Add(label);
                }
                else
                {
                    labelList[labelI].Ordinal = i;
                    useLabel[labelI] = true;  // if not found, will be disposed in markdisposed
                    // leave the grid label alone also
                }
            }
            // mark unused labels and gridlines disposable
            MarkDisposed(trans, false, useLabel, labelList, gridList, sGridList);

            //move labels to their slice edges and make the real text visible
            // Find angles for each slice in the pie
            float[] angles = new float[table.Rows.Count];  // angles needed, from orig
            float[] vals = new float[table.Rows.Count]; // actual values from list per angle
            // Slice sizes are always read from column 1 of the table. A null cell counts as 0;
            // any other cell must convert to double.
            int column = 1;
            float xRangeT = 0; // total of all count values
            // Angles start at 180, so the first slice begins half a turn from where coordR puts
            // angle 0.
            float angleTotal = 180;
            // accumulate a total from the range of greyscale weights
            for (int i = 0; i < table.Rows.Count; i++)
                xRangeT += (table.Rows[i][column] is DBNull) ? 0 : (float)Convert.ToDouble(table.Rows[i][column]);
            // get the angle of each (id cell) slice as a fraction of the whole
            for (int i = 0; i < table.Rows.Count; i++)
            {
                int id = mVisualization.GetIdFromRow(i);  // id column is zero
                object cell = table.Rows[i][column];
                float xValue = (cell is DBNull) ? 0 : (float)Convert.ToDouble(cell);
                vals[i] = xValue;
                float fFrac = xValue / xRangeT;
                float sliceAngle = 360 * fFrac;  // angle for this slice
                // Each label angle is the centre of its slice: the running total plus half the
                // slice width. For values 1, 1, 2 (total 4) the slices are 90, 90 and 180 degrees.
                // The centres are 225, 315 and 450. The total wraps to 180 only after the last
                // centre is stored.
                angleTotal += sliceAngle / 2;
                angles[i] = angleTotal;    // correct for 180 degree rotation
                angleTotal += sliceAngle / 2;
                // The wrap is applied after the centre is stored, so a centre can exceed 360 (as
                // 450 above). The makeTilt test below accounts for that.
                if (angleTotal > 360)
                    angleTotal = angleTotal - 360;  // start back at zero just short of 360
            }

            // place labels
            Vector3D prevP = new Vector3D(1000, 10000, 1000);
            bool placeLabel = true;  // assume we will place it
            bool makeTilt = false; // should we end up above 180, we call for a tilt
            // animate these along a path, so they swim over to their new positions
            foreach (VisLabel label in labelList)
            {
                if (label.Value is int && idMap.ContainsKey((int)label.Value))
                {
                    int slicePos = idMap[(int)label.Value];
                    Vector3D pos = coordR(radius, angles[slicePos], left, top, z);
                    Vector3D prev = label.Position;

                    // add padding between the long (right-side) labels and the graph
                    makeTilt = angles[slicePos] > 360 || (angles[slicePos] > 0 && angles[slicePos] < 180);
                    if (makeTilt)
                    {
                        RectangleF rect = label.GetTextRect();
                        pos.X += rect.Width + 20;
                    }

                    // if this label is too close to the last one placed, don't use it
                    placeLabel = !(pos.Y < prevP.Y + 10 && pos.Y > prevP.Y - 10) || prevP.X < 0 && pos.X > 0;

                    // if this label's frac is 0, don't use it
                    if (vals[slicePos] == 0)
                        placeLabel = false;
                    if (placeLabel)
                        prevP = pos;

                    if (placeLabel)
                    {
                        // A label still at X 0 is taken as never placed. It jumps straight to its
                        // spot instead of sweeping in from the centre.
                        if (prev.X == 0)
                            label.Position = pos;

                        trans[label]["Position"] = pos;
                        // I don't think linear interpolation is the right kind, but unfortunately,
                        // it looks pretty cool, so use it
                        trans[label].InterpType = InterpolatorType.Linear;

                        trans[label]["ZRotation"] = 0;
                    }
                }
                // Labels whose ids are not in the table keep the placeLabel value left by the
                // previous label. Their Alpha follows that value unless they are being disposed.
                trans[label]["Alpha"] = (placeLabel && !trans[label].Dispose) ? 255 : 0;
            }

            //Clean up grid, though we never use it
            DisposeItems(trans, labelList, gridList, sGridList);
            SetPreviousRange(axis, AxisScale.Ordinal, float.NaN, float.NaN);
        }

        public void SetLabelsT(Transitioner trans, WhichAxis axis, LabelAction action,
            bool showGrid, float margin,
            DateTime lo, DateTime hi, DataTable table, int labelIndex)
        {
            // The first transition after a pie view fades the axes back in and hides the pie
            // labels.
            if (wasPie)
            {   // switch view modes: recover from pies by redisplaying labels
                PieFade(trans, 255);
                wasPie = false;
            }

            /*
            * lo, & hi are the DATES of the limiting scale value. What is passed
            * in some cases are the correct absolute dates; this is good when showing
            * a subset of the date range. In other iterations, though, you may be
            * calling SetLabelsT to show a superset of the current date range on
            * one of the axes. In this case, you need to pass the absolute date
            * and track which values are already displayed to decide which new
            * grid line objects to create to get the transitions right.
            */
            // set up previous range
            AxisScale prevScale;
            DateTime prevLo;
            DateTime prevHi;
            GetPreviousRange(axis, out prevScale, out prevLo, out prevHi);

            // default values if we get nulls back from get previous range for lo, hi
            prevLo = (prevLo == DateTime.MinValue ? lo : prevLo);
            prevHi = (prevHi == DateTime.MinValue ? hi : prevHi);

            // set scale type from previous if it is a valid scale
            AxisScale scale = AxisScale.Temporal;
            prevScale = (!IsT(prevScale) ? scale : prevScale);    // for first time through, prev is unknown

            // make loTime 'zero'
            float timeLineWidth = mVisualization.GetTimeLineWidth();

            // number of days in the range, without caring about a particular scale 
            TimeSpan span = hi.Subtract(lo);
            // number of days in the date range view
            int nDays = Math.Max(span.Days, 1); // number of days in the range (at least one), regardless of scale type

            float xTextWidth=0;
            float unitsPerPixel = mVisualization.Framework.GetUnitsPerPixel();

            float left = mGridX - mGridWidth * 0.5f;
            float top = mGridY - mGridHeight * 0.5f;
            float z = labelZOffset;

            float lblStart = 0; 
            float padding = 0;

            List<VisLabel> labelList = null;
            List<FloBox> gridList = null;
            List<FloBox> sGridList = null;
            switch (axis)
            {
                case WhichAxis.X:
                    labelList = mXLabels;
                    gridList = mVBackGridLines;
                    sGridList = mVBottomGridLines;
                    // The start is offset by half a text height so that rotated X labels centre on
                    // their dates.
                    lblStart = left + margin + 0.5f * (labelHeight * unitsPerPixel);
                    padding = mGridWidth - 2 * margin;
                    top -= ((xLabelAngle == 0) ? 10 : 5) * unitsPerPixel;
                    bShowVGridLines = showGrid;  // X axis selected, BottomGridLines displayed
                    break;
                case WhichAxis.Y:
                    labelList = mYLabels;
                    gridList = mHBackGridLines;
                    sGridList = mHLeftGridLines;
                    lblStart = top + margin;
                    padding = mGridHeight - 2 * margin;
                    left -= 5 * unitsPerPixel;
                    bShowHGridLines = showGrid;  // Y axis selected, LeftGridLines displayed
                    break;
                case WhichAxis.Z:
                    break;
            }

            //next, create any labels that we need
            bool[] useLabel = new bool[labelList.Count];

            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Values may be DateTime or anything whose string form parses as a date. Anything
                // else, including null, throws.
                object val = table.Rows[i][labelIndex];
                DateTime lblTime;
                if (val is DateTime)
                {
                    lblTime = (DateTime)val;
                }
                else if (val == null || !DateTime.TryParse(val.ToString(), out lblTime))
                {
                    throw new Exception("Not a valid DateTime value: " + val);
                }
                int labelI;
                if ((labelI = FindLabel(lblTime, labelList)) == -1)
                {
                    // create label
                    string text = val.ToString().Trim();
                    VisLabel label = CreateLabel(axis, AxisScale.Temporal, text, lblTime, i);
                    // The position spans timeLineWidth from lblStart, rather than the padded grid
                    // span computed above.
                    label.Position = coordT(axis, lblTime, lo, nDays, lblStart,
                        timeLineWidth, left, top, z);
                    label.Alpha = 0;
                    labelList.Add(label);

                    // create gridlines for these labels, if we are showing the grid
                    if (showGrid)
                    {
                        VisGridLine vgl = CreateLine(axis, label, false);
                        PlaceLine(null, vgl, axis, label.Position, 0, false);
                        vgl.Alpha = 0;
                        gridList.Add(vgl);
                        VisGridLine vgr = CreateLine(axis, label, true);
                        PlaceLine(null, vgr, axis, label.Position, 0, true);
                        vgr.Alpha = 0;
                        sGridList.Add(vgr);
                    }
                }
                else
                {
                    labelList[labelI].Ordinal = i;
                    useLabel[labelI] = true;  // if not found, will be disposed in MarkDisposed
                    // leave the grid label alone also
                }
            }

            // mark unused labels and gridlines disposable
            MarkDisposed(trans, showGrid, useLabel, labelList, gridList, sGridList);

            // predict where the labels will go, animated or not
            if (action == LabelAction.setLabel)
            {
                //interpolate and set the coordinates for each remaining label
                foreach (VisLabel label in labelList)
                {
                    // get position
                    if (label.Value is DateTime)
                    {
                        Vector3D finalVal = coordT(axis, (DateTime)label.Value, lo, nDays,
                            lblStart, timeLineWidth, left, top, z);
                        trans[label]["Position"] = finalVal;
                    }
                    trans[label]["Alpha"] = (trans[label].Dispose) ? 0 : 255;
                }

                //update gridlines to point at new position
                foreach (FloBox gridline in gridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    if (ol.Value is DateTime)
                    {
                        Vector3D labelPos = (Vector3D)trans[vgl.Label]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, false);
                    }
                    // only enable if we are showing the grids
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                foreach (FloBox gridline in sGridList)
                {
                    VisGridLine vgl = (VisGridLine)gridline;
                    VisLabel ol = vgl.Label;
                    if (ol.Value is DateTime)
                    {
                        Vector3D labelPos = (Vector3D)trans[vgl.Label]["Position"];
                        PlaceLine(trans, vgl, axis, labelPos, lblStart, true);
                    }
                    trans[vgl]["Alpha"] = (!trans[vgl].Dispose && showGrid) ? 255 : 0;
                }
                //finally, remove all disposable labels
                DisposeItems(trans, labelList, gridList, sGridList);
                SetPreviousRange(axis, scale, lo, hi);
            }
            else if (action == LabelAction.measureLabel)
            {
                //first find out max text length
                foreach (VisLabel label in labelList)
                {
                    RectangleF textRect = label.GetTextRect();

                    // measure width of the label's bounding box
                    if (!trans[label].Dispose && textRect.Width > xTextWidth)
                        xTextWidth = textRect.Width;
                }

                MeasureLabels(axis, xTextWidth); 
                MeasurePosition();  // essential so can animate the position, which is not done in earlier labels (no digging changes to SetLabelsO)

            }
        }

        public void Fade(int alpha, float duration)
        {
            Transitioner trans = new Transitioner(duration);
            Fade(trans, alpha);
            trans.Run();
        }

        /// <summary>
        /// Fades the grid, axis lines, axis titles, tick labels and back gridlines. The side
        /// gridlines are not included.
        /// </summary>
        public void Fade(Transitioner trans, int alpha)
        {
            trans[curAxisGrid]["Alpha"] = alpha;
            trans[curAxisGridLeft]["Alpha"] = alpha;
            trans[curAxisGridBottom]["Alpha"] = alpha;

            if (mXAxis != null)
                trans[mXAxis]["Alpha"] = alpha;
            if (mYAxis != null)
                trans[mYAxis]["Alpha"] = alpha;

            if (mXLabelContainer != null)
                trans[mXLabelContainer]["Alpha"] = alpha;
            if (mYLabelContainer != null)
                trans[mYLabelContainer]["Alpha"] = alpha;
            foreach (VisLabel label in mYLabels)
            {
                trans[label]["Alpha"] = alpha;
            }
            foreach (FloBox fb in mHBackGridLines)
                trans[fb]["Alpha"] = alpha;
            foreach (VisLabel label in mXLabels)
            {
                trans[label]["Alpha"] = alpha;
            }
            foreach (FloBox fb in mVBackGridLines)
                trans[fb]["Alpha"] = alpha;
        }

        /// <summary>
        /// Axes go to alpha while pie labels go to the opposite, 255 - alpha. PieFade(trans, 0)
        /// hides the axes and shows the pie labels, and PieFade(trans, 255) does the reverse.
        /// </summary>
        public void PieFade(Transitioner trans, int alpha)
        {
            Fade(trans, alpha);
            foreach (FloObj label in mPieLabels)
                trans[label]["Alpha"] = 255-alpha;
        }

        //structures to help us to keep track of where to put the labels
        private int FindLabel(object val, List<VisLabel> labels)
        {
            for (int i = 0; i < labels.Count; i++)
            {
                VisLabel label = labels[i];
                if (label != null && (val.Equals(label.Value)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates a tick label that carries its data value, used by FindLabel to reuse it across
        /// updates. The full text goes into the tooltip, while the shown text is abbreviated.
        /// </summary>
        private VisLabel CreateLabel(WhichAxis axis, AxisScale scale, string text, object value, int ord)
        {
            VisFramework vf = mVisualization.Framework;
#if PELVIFEN_WPF
            VisLabel vc = new VisLabel(vf, this, this, axis, scale, ord);
#else
            VisLabel vc = new VisLabel(vf.CurrentView, this, axis, scale, ord);
#endif
            vc.ZRotation = LabelRotationDegrees(axis);
            vc.Value = value;
            // get the text color
            string toolText = text;
            string labelText = abbreviate(text);
#if PELVIFEN_WPF
            // PelviFen.WPF's label is itself the text.
            VisText visText = vc;
            vc.SetStuff(labelText, LabelColor(axis), Colors.White);
#else
            VisText visText = new VisText(vf, vc, labelText, LabelColor(axis), Colors.White);
#endif
            visText.FixedHeight = labelHeight;
            visText.TextAlignment = System.Windows.TextAlignment.Right;
            visText.theTooltipText = toolText;
            visText.DrawXAlign = HorizontalAlignment.Right;
            visText.DrawYAlign = VerticalAlignment.Center;
            if (axis == WhichAxis.X)
            {
                visText.DrawYAlign = VerticalAlignment.Bottom;  // hips not lined up
            }
            // we may make the alignment a variable at some point
            return vc;
        }

        /// <summary>
        /// Create one of the gridlines.
        /// </summary>
        /// <param name="axis">Which axis this goes with</param>
        /// <param name="label">Label it starts for</param>
        /// <param name="isZ">Which side of the box it is on</param>
        private VisGridLine CreateLine(WhichAxis axis, VisLabel label, bool isZ)
        {
            VisGridLine vgl = null;

            Color color = options.gridLineColor;
            switch (axis)
            {
                case WhichAxis.X:
                    if (isZ)
                    {
                        vgl = new VisGridLine(mVisualization, 0.1f, mGridHeight, 1, color);
                    }
                    else
                    {
                        vgl = new VisGridLine(mVisualization, 0.1f, 0.1f, mGridZ, color);
                    }
                    break;
                case WhichAxis.Y:
                    // gridline stuff
                    if (isZ)
                    {
                        vgl = new VisGridLine(mVisualization, mGridWidth, 0.1f, 1, color);
                    }
                    else
                    {
                        vgl = new VisGridLine(mVisualization, 0.1f, 0.1f, mGridZ, color);
                    }
                    break;
            }
            Add(vgl);
            vgl.Label = label;
            return vgl;
        }

        // translate a gridline (or take a label and derive the positions)
        private void PlaceLine(Transitioner trans, FloBox gline, WhichAxis axis,
            Vector3D p, float adj, bool isZ)
        {
            // Animated lines are 1 pixel thick, thinner than the 1.5 used in PlaceGridLine.
            float gridThick = 1.0f * unitsPerPixel;

            if (axis == WhichAxis.X && !isZ)
            {
                if (trans == null)
                {
                    gline.SetAspect(gridThick, mGridHeight, 0);
                    gline.SetPosition(p.X, mGridY, mGridZ);
                }
                else
                {
                    trans[gline]["Aspect"] = new Vector3D(gridThick, mGridHeight, 0);
                    trans[gline]["Position"] = new Vector3D(p.X, mGridY, mGridZ);
                }
            }
            else if (axis == WhichAxis.X && isZ)
            {
                if (trans == null)
                {
                    gline.SetAspect(gridThick, 0.1f, mGridZ);
                    gline.SetPosition(p.X, mGridY - mGridHeight / 2, 0);
                }
                else
                {
                    trans[gline]["Aspect"] = new Vector3D(gridThick, 0.1f, mGridZ);
                    trans[gline]["Position"] = new Vector3D(p.X, mGridY - mGridHeight / 2, 0);
                }
            }
            else if (axis == WhichAxis.Y && !isZ)
            {
                if (trans == null)
                {
                    gline.SetAspect(mGridWidth, gridThick, 0);
                    gline.SetPosition(mGridX, p.Y, mGridZ);
                }
                else
                {
                    trans[gline]["Aspect"] = new Vector3D(mGridWidth, gridThick, 0);
                    trans[gline]["Position"] = new Vector3D(mGridX, p.Y, mGridZ);
                }
            }
            else if (axis == WhichAxis.Y && isZ)
            {
                if (trans == null)
                {
                    gline.SetAspect(0.1f, gridThick, mGridZ);
                    gline.SetPosition(mGridX - mGridWidth / 2, p.Y, mGridZ / 2);
                }
                else
                {
                    trans[gline]["Aspect"] = new Vector3D(0.1f, gridThick, mGridZ);
                    trans[gline]["Position"] =  new Vector3D(mGridX - mGridWidth / 2, p.Y, mGridZ / 2);
                }
            }
        }

        /// <summary>
        /// Flags labels for disposal when their slot in use is false. use is sized before new
        /// labels are appended, so labels created in this pass are never flagged. A gridline is
        /// disposed exactly when its own label is.
        /// </summary>
        private void MarkDisposed(Transitioner trans, bool showGrid, bool[] use,
            List<VisLabel> labelList,
            List<FloBox> gridList,
            List<FloBox> sGridList)
        {
            int i;
            for (i = 0; i < use.Length; i++)
            {
                if (!use[i])
                {
                    trans[labelList[i]].Dispose = true;
                }
            }
            VisGridLine vgl;
            if (gridList != null)
            {
                foreach (FloBox fb in gridList)
                {
                    vgl = (VisGridLine)fb;
                    if (trans[vgl.Label].Dispose)
                    {
                        trans[vgl].Dispose = true;
                    }
                }
            }
            if (sGridList != null)
            {
                foreach (FloBox fb in sGridList)
                {
                    vgl = (VisGridLine)fb;
                    if (trans[vgl.Label].Dispose)
                    {
                        trans[vgl].Dispose = true;
                    }
                }
            }
        }

        /// <summary>
        /// Drops disposed items from the tracking lists only. Removal from the scene is left to the
        /// transitioner's Dispose flag. The loops run backwards so that RemoveAt does not shift the
        /// entries still to be checked.
        /// </summary>
        private void DisposeItems(Transitioner trans, List<VisLabel> labelList,
            List<FloBox> gridList, List<FloBox> sGridList)
        {
            // removes VisLabels for labels AND gridlines
            int i;
            for (i = labelList.Count; --i >= 0; )
            {
                if (trans[labelList[i]].Dispose)
                {
                    labelList.RemoveAt(i);  // does not remove child, because we are in the old middle level
                }
            }
            if (gridList != null)
            {
                for (i = gridList.Count; --i >= 0; )
                {
                    if (trans[gridList[i]].Dispose) gridList.RemoveAt(i);
                }
            }
            if (sGridList != null)
            {
                for (i = sGridList.Count; --i >= 0; )
                {
                    if (trans[sGridList[i]].Dispose) sGridList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Calculate the position of a quantitative label.
        /// </summary>
        private Vector3D coordQ(WhichAxis axis, AxisScale scale, float val,
            float lo, float hi, float vlo, float vspan, float x, float y, float z)
        {
            float fracFromStart;
            if (scale == AxisScale.Log)
                fracFromStart = LogInterp(val, lo, hi);
            else
                fracFromStart = LinearInterp(val, lo, hi);

            switch (axis)  // move on a linear path, or return a dot on the path
            {
                case WhichAxis.X:
                    x =  vlo + fracFromStart * vspan;
                    break;
                case WhichAxis.Y:
                    // When mirrored, Y runs the other way, so lo maps to vlo + vspan and hi maps
                    // to vlo.
                    if (mVisualization.Mirror)
                        y = vlo + vspan - fracFromStart * vspan;
                    else
                        y = vlo + fracFromStart * vspan;
                    break;
            }
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// The timeline fraction uses whole days, so times within the same day share a position.
        /// nDays must be nonzero.
        /// </summary>
        private Vector3D coordT(WhichAxis axis, DateTime dt, DateTime lo, int nDays,
            float vlo, float timeLineWidth, float x, float y, float z)
        {
            TimeSpan diff = dt.Subtract(lo);
            float fracFromStart = (float)diff.Days / (float)nDays;

            switch (axis)
            {
                case WhichAxis.X:
                    x = vlo + fracFromStart * timeLineWidth;
                    break;
                case WhichAxis.Y:
                    y = vlo + fracFromStart * timeLineWidth;
                    break;
            }
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Position of the order-th of nlines items. For example, order 2 of 4 sits halfway along
        /// vspan.
        /// </summary>
        private Vector3D coordO(WhichAxis axis, int order, int nlines, float vlo, float vspan,
            float x, float y, float z)
        {
            float fracFromStart = (float)order / (float)nlines;
            switch (axis)
            {
                case WhichAxis.X:
                    x = vlo + fracFromStart * vspan;
                    break;
                case WhichAxis.Y:
                    y = vlo + fracFromStart * vspan;
                    break;
            }
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Converts a pie angle in degrees to a point on the circle. Subtracting 90 degrees puts
        /// angle 0 at -Y, and angle 180 at (x, y + r).
        /// </summary>
        private Vector3D coordR(float r, float angle, float x, float y, float z)
        {
            float rangle = (float)(angle * Math.PI / 180 - Math.PI / 2);
            x = x + r * (float)Math.Cos(rangle);
            y = y + r * (float)Math.Sin(rangle);
            return new Vector3D(x, y, z);
        }

        /// <summary>
        /// Maps a value onto a log-like scale that stays finite at zero and for negative values. A
        /// negative input is mirrored: the log of its magnitude is taken, then the result is
        /// negated.
        /// </summary>
        protected static float SafeLog10(float x)
        {
            bool negate = x < 0; if (negate) x = -x; // if neg, treat as postitive and flip back once log is done
            // Below 10 the input is pulled toward 10 by a tenth of the gap, so the curve never
            // reaches log(0). For example, 0 becomes 1 (log 0), 5 becomes 5.5 (about 0.74), and 10
            // is unchanged (log 1), so the curve joins plain Log10 without a jump at 10.
            if (x < 10) x += (10 - x) / 10; // slows slope near zero

            x = (float)Math.Log10(x);

            return negate ? -x : x;
        }
        /// <summary>
        /// Returns where val falls between min and max on the SafeLog10 scale: 0 at min and 1 at
        /// max. Values outside the range give results outside 0..1.
        /// </summary>
        protected static float LogInterp(float val, float min, float max)
        {
            float minL = SafeLog10(min);
            float dist = SafeLog10(max) - minL;

            // When min and max map to the same log value, this returns 0, so every label lands at
            // the start and no division by zero occurs.
            if (dist == 0) return 0; // no range 

            return (SafeLog10(val) - minL) / dist;
        }
        /// <summary>
        /// The linear counterpart of LogInterp. The caller must ensure max differs from min;
        /// SetLabelsQ returns early when hi - lo is 0 or less.
        /// </summary>
        protected static float LinearInterp(float val, float min, float max)
        {
            return (val - min) / (max - min);
        }

        /// <summary>
        /// Scales range by powers of ten into the band 1..10, then rounds up. For example, 250
        /// gives 2.5 and then 3, and 0.04 gives 4. The result is between 1 and 10 for any positive
        /// range. A range of zero or below never leaves the first loop, so callers must pass a
        /// positive range.
        /// </summary>
        protected static int GetMarkerCoeff(float range)
        {
            float coeff = range;
            while (coeff < 1) coeff *= 10;
            while (coeff > 10) coeff /= 10;
            return (int)Math.Ceiling(coeff);
        }

        // label values for a quantitative axis
        private List<float> GridValues(AxisScale scale, float lo, float hi)
        {
            // Builds the tick values for a quantitative axis. Only Linear and Log produce values;
            // any other scale returns an empty list.
            List<float> gridValues = new List<float>();

            int nLines;

            switch (scale)
            {
                case AxisScale.Linear:
                    nLines = GetMarkerCoeff(hi - lo);
                    // Few major ticks are doubled so the axis is not sparse. For example, a
                    // coefficient of 3 gives 7 marks, while a coefficient of 8 gives 9 marks. With
                    // lo 0, hi 250 the coefficient is 3, giving 7 marks and a step of about 41.67.
                    int marks2 = (nLines > 5) ? (nLines + 1) : (2 * nLines + 1);
                    float rangeStep = (hi - lo) / (marks2 - 1);
                    // The step accumulates in float. The top value is emitted only while the
                    // running sum has not drifted past hi.
                    for (float gridL = lo; gridL <= hi; gridL += rangeStep)
                    {
                        gridValues.Add(gridL);
                    }
                    break;
                case AxisScale.Log:
                    float start = lo;
                    float log10hi = SafeLog10(hi);
                    // The first step size comes from the decade of SafeLog10(hi), not from lo. For
                    // example, hi 1000 gives SafeLog10 of 3, log10(3) of 0.48, and decade 0: steps
                    // of 1 up to 10, then 10 up to 100, then 100 up to 1000.
                    int decade = (int)Math.Floor(Math.Log10(log10hi));
                    float decadeStep = (float)Math.Pow(10, decade);
                    float nextStep = (float)Math.Pow(10, ++decade);
                    while (start <= hi)
                    {
                        gridValues.Add(start);  // start with the lowest value on scale
                        // Once a tick reaches the next power of ten, the step grows tenfold. This
                        // gives the usual 1, 2, ... 9, 10, 20, ... layout.
                        if (start >= nextStep)
                        {
                            decadeStep = nextStep;
                            nextStep = (float)Math.Pow(10, ++decade);
                        }
                        start += decadeStep;
                    }
                    break;
                default:
                    break;
                    
            }
            return gridValues;
        }

        private void GetPreviousRange(WhichAxis axis, out AxisScale scale, out float lo, out float hi)
        {
            if (axis == WhichAxis.Y)
            {
                scale = yPrevScale;
                lo = yPrevLo;
                hi = yPrevHi;
            }
            else
            {
                scale = xPrevScale;
                lo = xPrevLo;
                hi = xPrevHi;
            }
        }

        private void GetPreviousRange(WhichAxis axis, out AxisScale scale, out DateTime lo, out DateTime hi)
        {
            if (axis == WhichAxis.Y)
            {
                scale = yPrevScale;
                lo = ytPrevLo;
                hi = ytPrevHi;
            }
            else
            {
                scale = xPrevScale;
                lo = xtPrevLo;
                hi = xtPrevHi;
            }
        }

        private void SetPreviousRange(WhichAxis axis, AxisScale scale, float lo, float hi)
        {
            if (axis == WhichAxis.Y)
            {
                yPrevScale = scale;
                yPrevLo = lo;
                yPrevHi = hi;
            }
            else
            {
                xPrevScale = scale;
                xPrevLo = lo;
                xPrevHi = hi;
            }
        }

        private void SetPreviousRange(WhichAxis axis, AxisScale scale, DateTime lo, DateTime hi)
        {
            if (axis == WhichAxis.Y)
            {
                yPrevScale = scale;
                ytPrevLo = lo;
                ytPrevHi = hi;
            }
            else
            {
                xPrevScale = scale;
                xtPrevLo = lo;
                xtPrevHi = hi;
            }
        }
        /// <summary>
        /// Quick quantitative tests
        /// </summary>
        /// <param name="scale">Scale to apply</param>
        /// <returns>true if quantitative scale</returns>
        private static bool IsQ(AxisScale scale) { return scale == AxisScale.Linear || scale == AxisScale.Log; }
        private static bool IsT(AxisScale scale) { return scale == AxisScale.Temporal; }

        private Color LabelColor(WhichAxis axis)
        {
            return(axis==WhichAxis.Y)? options.yLabelColor: options.xLabelColor;
        }

        private double LabelRotationDegrees(WhichAxis axis)
        {
            double angle = (axis == WhichAxis.Y) ? yLabelAngle : xLabelAngle;
            angle = FloUtils.ToDegrees(angle);
            return angle;
        }

        /// <summary>
        /// Long text is cut to mMaxLabelLength characters overall. With the limit of 20, that is 17
        /// characters plus "...".
        /// </summary>
        private string abbreviate(string text)
        {
            if (text.Length > mMaxLabelLength)
                text = text.Substring(0, mMaxLabelLength - 3) + "...";
            return text;
        }

        /// <summary>
        /// Sets the world size of one screen pixel. With an orthographic camera both values stay 1.
        /// </summary>
        private void GetUnitsPerPixel()
        {
            unitsPerPixel = 1;
            xUnitsPerPixel = unitsPerPixel;
            if (PrimaryView != null)
            {
                // for the camera, reverse the formula; calculate distance from camera, apply trig
                if (!PrimaryView.UsingOrthtoCamera)
                {
                    // The screen origin maps to the world corner at depth 0. Doubling its offset
                    // gives the visible world width and height, and dividing by the view's pixel
                    // size gives units per pixel.
                    Point3D p = PrimaryView.ScreenToWorld(new Point3D(0, 0, 0));
                    double w = Math.Abs(p.X) * 2;
                    double h = Math.Abs(p.Y) * 2;
                    unitsPerPixel = (float)(h / PrimaryView.Height);
                    xUnitsPerPixel = (float)(w / PrimaryView.Width);
                }
            }
        }

        /// <summary>
        /// Computes the same rectangle as AdjustPosition but moves nothing, so a later transition
        /// can animate to it.
        /// </summary>
        private void MeasurePosition()
        {
            GetUnitsPerPixel();

            Debug.Assert(PrimaryView != null);
            if (PrimaryView != null)
            {
                // axis width and height the visualization sets
                float visWidth = PrimaryView.Width;
                float visHeight = PrimaryView.Height;
                if (mVisualization != null)
                    mVisualization.GetVisUnits(out visWidth, out visHeight);

                // padding in world units
                float yPad = 2 * unitsPerPixel; // equal to +/- 1 pixel
                float xPad = 2 * xUnitsPerPixel; // equal to +/- 1 pixel

                mGridWidth = visWidth - yLabelsWidth;
                mGridHeight = visHeight - xLabelsHeight;
                mGridX = (yLabelsWidth + 5 * unitsPerPixel) * 0.5f;
                mGridY = (xLabelsHeight + 5 * unitsPerPixel) * 0.5f;
            }
        }

        /// <summary>
        /// Recomputes the grid rectangle and snaps every grid piece to it. The grid is the visible
        /// area minus the label space, shifted so the labels fit to the left and below. For
        /// example, a 10 x 8 view with yLabelsWidth 1, xLabelsHeight 0.5 and unitsPerPixel 0.01
        /// gives a 9 x 7.5 grid centred at (0.525, 0.275).
        /// </summary>
        private void AdjustPosition()
        {
            Debug.Assert(PrimaryView != null);
            if (PrimaryView != null)
            {
                GetUnitsPerPixel();

                // axis width and height the visualization sets
                float visWidth = PrimaryView.Width;
                float visHeight = PrimaryView.Height;
                if (mVisualization != null)
                    mVisualization.GetVisUnits(out visWidth, out visHeight);

                // padding in world units
                float yPad = 2 * unitsPerPixel; // equal to +/- 1 pixel
                float xPad = 2 * xUnitsPerPixel; // equal to +/- 1 pixel

                mGridWidth = visWidth - yLabelsWidth;
                mGridHeight = visHeight - xLabelsHeight;
                mGridX = (yLabelsWidth + 5 * unitsPerPixel) * 0.5f;
                mGridY = (xLabelsHeight + 5 * unitsPerPixel) * 0.5f;
                
                curAxisGridTile.SetAspect(mGridWidth, mGridHeight, 1);
                curAxisGrid.SetPosition(mGridX, mGridY, mGridZ - 0.1f);

                curAxisGridLeftBox.SetAspect(0.01f, mGridHeight, mGridZ);
                curAxisGridLeft.SetPosition(mGridX - mGridWidth * 0.5f - 0.1f,
                    mGridY, mGridZ * 0.5f);

                curAxisGridBottomBox.SetAspect(mGridWidth, 0.01f, mGridZ);
                if (mVisualization.Mirror)
                    curAxisGridBottom.SetPosition(mGridX, mGridY + mGridHeight * 0.5f + 0.1f, mGridZ * 0.5f);
                else
                    curAxisGridBottom.SetPosition(mGridX, mGridY - mGridHeight * 0.5f - 0.1f, mGridZ * 0.5f);

                if (mXAxis != null)
                {
                    mXAxis.SetAspect(mGridWidth, yPad, 1);
                    if (mVisualization.Mirror)
                        mXAxis.SetPosition(mGridX, mGridY + mGridHeight * 0.5f, -0.5);
                    else
                        mXAxis.SetPosition(mGridX, mGridY - mGridHeight * 0.5f, -0.5);
                }
                if (mYAxis != null)
                {
                    mYAxis.SetAspect(xPad, mGridHeight, 1);
                    mYAxis.SetPosition(mGridX - mGridWidth * 0.5f, mGridY, -0.5);
                }
                if (mXLabelContainer != null)
                {
                    float x = mGridX;
                    float y = -(visHeight * 0.5f) + mLabelPixelHeight * unitsPerPixel * 0.5f;
                    mXLabelContainer.SetPosition(x, y, -0.5);
                }
                if (mYLabelContainer != null)
                {
                    float x = -(visWidth * 0.5f) + mLabelPixelHeight * unitsPerPixel * 0.5f;
                    float y = mGridY;
                    mYLabelContainer.SetPosition(x, y, -0.5);
                }
            }
        }
        public void AdjustPosition(float duration)
        {
            Transitioner t = new Transitioner(duration);
            AdjustPosition(t);
            t.Run();
        }
        /// <summary>
        /// Same layout as the immediate version, but every move is queued on t.
        /// </summary>
        public void AdjustPosition(Transitioner t)
        {
            Debug.Assert(PrimaryView != null);
            if (PrimaryView != null)
            {
                GetUnitsPerPixel();

                // axis width and height the visualization sets
                float visWidth = PrimaryView.Width;
                float visHeight = PrimaryView.Height;
                if (mVisualization != null)
                    mVisualization.GetVisUnits(out visWidth, out visHeight);

                // padding in world units
                float yPad = 2 * unitsPerPixel; // equal to +/- 1 pixel
                float xPad = 2 * xUnitsPerPixel; // equal to +/- 1 pixel

                mGridWidth = visWidth - yLabelsWidth;
                mGridHeight = visHeight - xLabelsHeight;
                mGridX = (yLabelsWidth + 5 * unitsPerPixel) * 0.5f;
                mGridY = (xLabelsHeight + 5 * unitsPerPixel) * 0.5f;

                t[curAxisGridTile]["Aspect"] = new Vector3D(mGridWidth, mGridHeight, 1);
                t[curAxisGrid]["Position"] = new Vector3D(mGridX, mGridY, mGridZ - 0.1f);

                t[curAxisGridLeftBox]["Aspect"] = new Vector3D(0.01f, mGridHeight, mGridZ);
                t[curAxisGridLeft]["Position"] = new Vector3D(mGridX - mGridWidth * 0.5f - 0.1f,
                    mGridY, mGridZ * 0.5f);

                t[curAxisGridBottomBox]["Aspect"] = new Vector3D(mGridWidth, 0.01f, mGridZ);
                if (mVisualization.Mirror)
                    t[curAxisGridBottom]["Position"] = new Vector3D(mGridX, mGridY + mGridHeight * 0.5f + 0.1f, mGridZ * 0.5f);
                else
                    t[curAxisGridBottom]["Position"] = new Vector3D(mGridX, mGridY - mGridHeight * 0.5f - 0.1f, mGridZ * 0.5f);

                if (mXAxis != null)
                {
                    t[mXAxis]["Aspect"] = new Vector3D(mGridWidth, yPad, 1);
                    if (mVisualization.Mirror)
                        t[mXAxis]["Position"] = new Vector3D(mGridX, mGridY + mGridHeight * 0.5f, -0.5);
                    else
                        t[mXAxis]["Position"] = new Vector3D(mGridX, mGridY - mGridHeight * 0.5f, -0.5);
                }
                if (mYAxis != null)
                {
                    t[mYAxis]["Aspect"] = new Vector3D(xPad, mGridHeight, 1);
                    t[mYAxis]["Position"] = new Vector3D(mGridX - mGridWidth * 0.5f, mGridY, -0.5);
                }
                if (mXLabelContainer != null)
                {
                    float x = mGridX;
                    float y = -(visHeight * 0.5f) + mLabelPixelHeight * unitsPerPixel * 0.5f;
                    t[mXLabelContainer]["Position"] = new Vector3D(x, y, -0.5);
                }
                if (mYLabelContainer != null)
                {
                    float x = -(visWidth * 0.5f) + mLabelPixelHeight * unitsPerPixel * 0.5f;
                    float y = mGridY;
                    t[mYLabelContainer]["Position"] = new Vector3D(x, y, -0.5);
                }
            }
        }
        /// <summary>
        /// A resize changes the world size of a pixel, so the layout is redone.
        /// </summary>
        public override void OnResize()
        {
            base.OnResize();
            AdjustPosition();
        }
    }
}
