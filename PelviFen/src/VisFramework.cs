using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using System.Windows.Markup;
using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    public partial class VisFramework : ContentControl, INotifyPropertyChanged

    {

        #region View

        public enum ViewDim { view2D, view3D };

        public VisFramework theFramework;
        protected TransitionManager transitionManager;
        protected FloView floView;
        protected System.Drawing.Font Font;
        private List<Visualization> visualizations;
        private ToolTip visToolTip;
        private DispatcherTimer toolTipTimer;
        public System.Windows.Forms.SaveFileDialog saveFileDialogSVC;
        public System.Windows.Forms.PrintDialog printDialog1;
        int mCurMouseX = 0;
        int mCurMouseY = 0;
        int mMouseDownX = 0;
        int mMouseDownY = 0;
        string curVisName = null;
        ViewDim currentViewDim = ViewDim.view2D;
        bool bEnableUserChanges = true;
        Visualization.AxisScale curAxisScale = Visualization.AxisScale.Linear;

        public VisFramework()
        {
            // The constructor runs before Initialize, so the font passed here is still null and
            // ChartOptions must fall back on its own defaults.
            theFramework = this; 
            floView = new FloView(this);
            floView.HookMouseEvents = false;
            floView.PassMouseEventsToKids = true;
            options = new ChartOptions( Font ); // use defaults
            transitionManager = new TransitionManager(this);
            mouseEnabled = true;
        }

        /// <summary>
        /// Initializations that cannot occur in constructor.
        /// Can be overridden by derived constructors.
        /// </summary>
        public virtual void Initialize()
        {
            // Initialize must run before any mouse, size or tooltip event, because those handlers
            // use visToolTip, toolTipTimer and the visualizations list, which are only created
            // here.
            Font = new System.Drawing.Font("Tahoma", 8.25f);
            InitializeComponent();
            visToolTip = new ToolTip();
            visToolTip.StaysOpen = true;
            visToolTip.Placement = PlacementMode.Mouse;
            // The tooltip must be set as this control's ToolTip so that ToolTipService manages it
            // and the timed open in toolTipTimer_Tick can show it.
            this.ToolTip = visToolTip;          // necessary to attach to a control
            toolTipTimer = new DispatcherTimer();
            toolTipTimer.Tick += new EventHandler(toolTipTimer_Tick);
            ToolTipService.SetBetweenShowDelay(this, 500);
            ToolTipService.SetShowDuration(this, 5000);
            // SetTooltip reads this delay back to set the timer interval, so a tooltip opens about
            // one second after the text is set.
            ToolTipService.SetInitialShowDelay(this, 1000);    // milliseconds
            visualizations = new List<Visualization>();
        }

        protected bool mouseEnabled;
        private void SetMouseEnabled(bool value)
        {
            mouseEnabled = value;
        }

        /// <summary>
        /// Return the background color
        /// </summary>
        /// <returns></returns>
        Color GetBackgroundColor()
        {
            Color bkcolor = new Color();
            if (floView != null)
            {
                bkcolor = floView.BackgroundColor;
            }
            return bkcolor;
        }

        /// <summary>
        /// Set the background color
        /// </summary>
        /// <param name="value"></param>
        void SetBackgroundColor(Color value)
        {
            if (floView != null)
            {
                floView.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Close down an existing plot window
        /// </summary>
        public void Close()
        {
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Creates the Windows Forms dialogs and hooks the mouse and size handlers. The
        /// SuspendLayout and ResumeLayout pair leaves the suspend count where it started, since
        /// ResumeLayout(false) undoes the increment.
        /// </summary>
        void InitializeComponent()
        {
            // saveFileDialogSVC
            this.saveFileDialogSVC = new System.Windows.Forms.SaveFileDialog();
            // printDialog1
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.SuspendLayout();
            // VisFramework
            this.Name = "VisFramework";
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(VisFramework_MouseDown);
            this.MouseMove += new System.Windows.Input.MouseEventHandler(VisFramework_MouseMove);
            this.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(VisFramework_MouseDoubleClick);
            this.SizeChanged += new SizeChangedEventHandler(VisFramework_SizeChanged);
            this.MouseUp += new MouseButtonEventHandler(VisFramework_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The object grabbed by a left-button press; while it is set and user changes are enabled,
        /// moves go to it instead of the view. Mouse up, click and double click always clear it.
        /// </summary>
        IFlo mMoveObject = null;

        /// <summary>
        /// This is the framework mouseMove.  It passes the mouse move to the object being dragged,
        /// or to the view otherwise.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisFramework_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseEnabled) {
                // Positions are taken relative to floView, so drag and click offsets are in view
                // pixels, truncated to whole integers.
                Point pos = e.GetPosition(floView);
                mCurMouseX = (int)pos.X;
                mCurMouseY = (int)pos.Y;
                // A drag goes only to the grabbed object. The view then gets no move events until
                // the button is released, so hover handling pauses during the drag.
                if (bEnableUserChanges && mMoveObject != null)
                    mMoveObject.ProcessMouseMove(MouseButtonFlags.Left);
                else 
                    floView.ProcessMouseMove(e);
            }
        }

        /// <summary>
        /// Process mouse down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisFramework_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (mouseEnabled) {
                Point pos = e.GetPosition(floView);
                mCurMouseX = mMouseDownX = (int)pos.X;
                mCurMouseY = mMouseDownY = (int)pos.Y;
                // The view processes the press first so that HitObject holds the object under this
                // press before it is captured below.
                floView.ProcessMouseDown(e);
                if (bEnableUserChanges) {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        // Only a left press starts a drag. HitObject may be null, which leaves
                        // nothing to drag and lets moves go to the view.
                        mMoveObject = floView.HitObject;
                    }
                }
            }
        }

        /// <summary>
        /// Process mouse up, sent to view by framework because only the framework
        /// sees all mouse down as well as mouse move events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisFramework_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mouseEnabled) {
                Point pos = e.GetPosition(floView);
                mCurMouseX = (int)pos.X;
                mCurMouseY = (int)pos.Y;

                floView.ProcessMouseUp(e);
            
                // No dragging is going on, so no object should be "selected"
                mMoveObject = null;

                // Pass through, this is appropriate in job chart views
                this.OnMouseClick(sender, e);
            }
        }

        void OnMouseClick(object sender, MouseButtonEventArgs e)
        {
            if (mouseEnabled) {
                Point pos = e.GetPosition(floView);
                int dx = (int)(mMouseDownX - pos.X);
                int dy = (int)(mMouseDownY - pos.Y);
                // A release counts as a click only within 4 pixels of the press on both axes. For
                // example, a press at (100,100) and release at (103,96) gives dx=-3 and dy=4,
                // which is a click; a release at (105,100) gives dx=-5, which is a drag.
                int offset = 4;  // pixels
                if (dx >= -offset && dx <= offset && dy >= -offset && dy <= offset)
                {
                    floView.OnMouseClick(e);
                }

                // No dragging is going on, so no object should be "selected"
                mMoveObject = null;
            }
        }

        /// <summary>
        /// Detect double clicks on the background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisFramework_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (mouseEnabled) {
                // Let the hit object handle it (that is, the next visualization plot)
                floView.OnMouseDoubleClick(e);

                // No dragging is going on, so no object should be "selected"
                mMoveObject = null;
            }
        }

        /// <summary>
        /// Things have to happen when the size changes in order to resize and reposition objects.
        /// Note that when animating the creation of a new visualization, some of the objects
        /// may have dimensions of zero.  In that case, skip this size change notice.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisFramework_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Zero-size notices are ignored, so visualizations never lay out against a zero width
            // or height during the creation animation.
            if (ActualWidth == 0.0 || ActualHeight == 0.0) return;
             // Need to update things because data item sizes may have changed
            foreach (Visualization vis in visualizations)
            {
                vis.OnResize();
            }
        }

        public ViewDim CurrentViewDim
        {
            get { return currentViewDim; }
            // The setter animates the camera through ChangeView, so reading the value right after
            // setting it returns the new dimension even though the view is still moving.
            set { ChangeView(value); }
        }

        public FloView CurrentView { get { return floView; } }

        /// <summary>
        /// Get the current mouse pos
        /// </summary>
        public Point MouseCurPos { get { return new Point(mCurMouseX, mCurMouseY); } }

        /// <summary>
        /// get current mouse down position
        /// </summary>
        public Point MouseDownPos { get { return new Point(mMouseDownX, mMouseDownY); } }

        public TransitionManager Transition { get { return transitionManager; } }
        /// <summary>
        /// Returns just the "contents" width, not the plot frame.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)this.ActualWidth;
            }
        }

        /// <summary>
        /// Returns just the "contents" height, not the plot frame.
        /// </summary>
        public int Height
        {
            get
            {
                return (int)this.ActualHeight;
            }
        }
        public bool MouseEnabled
        {
            get { return mouseEnabled; }
            set
            {
                SetMouseEnabled(value);
            }
        }

        public bool EnableUserChanges
        {
            get { return bEnableUserChanges; }
            // The value is pushed to existing visualizations as well. New visualizations pick it
            // up in CreateVisualization, so both paths must stay in step.
            set {
                if (visualizations != null)
                {
                    foreach (Visualization vis in visualizations)
                        vis.EnableUserChanges = value;
                }
                bEnableUserChanges = value;
            }
        }
        public Visualization.AxisScale FrameworkAxisScale
        {
            get { return curAxisScale; }
            set { curAxisScale = value; }
        }

        #endregion

        #region VisChartOptions

        public event PropertyChangedEventHandler PropertyChanged;

        protected ChartOptions options;
        public ChartOptions Options { get { return options; } }

        /// <summary>
        /// The background color lives on floView and not in options. It has no change notification
        /// and reads as a default Color if the view is absent.
        /// </summary>
        public Color BackgroundColor { get { return GetBackgroundColor(); } set { SetBackgroundColor(value); } }

        public Color BarColor
        {
            get { return options.barColors[0]; }
            // Replaces only the first entry of the barColors array, in place. The array must hold
            // at least one color.
            set { options.barColors[0] = value; OnProp("BarColor"); }
        }
        public Color[] BarColors
        {
            get { return options.barColors; }
            set { options.barColors = value; OnProp("BarColors"); }
        }
        public Brush BarBrush
        {
            get { return options.BarBrush; }
            set { options.BarBrush = value; OnProp("BarBrush"); }
        }
        public Brush SelectedBrush
        {
            get { return options.SelectedBrush; }
            set { options.SelectedBrush = value; OnProp("SelectedBrush"); }
        }

        public System.Drawing.Font XLabelFont
        {
            get { return options.xLabelFont; }
            set { options.xLabelFont = value; OnProp("XLabelFont"); }
        }
        public System.Drawing.Font YLabelFont
        {
            get { return options.yLabelFont; }
            set { options.yLabelFont = value; OnProp("YLabelFont"); }
        }
        public Color XLabelColor
        {
            get { return options.xLabelColor; }
            set { options.xLabelColor = value; OnProp("XLabelColor"); }
        }
        public Color YLabelColor
        {
            get { return options.yLabelColor; }
            set { options.yLabelColor = value; OnProp("YLabelColor"); }
        }

        public Color AxisColor
        {
            get { return options.axisColor; }
            set { options.axisColor = value; OnProp("AxisColor"); }
        }

        public Color GridColor
        {
            get { return options.gridColor; }
            set { options.gridColor = value; OnProp("GridColor"); }
        }
        public Color GridLeftColor
        {
            get { return options.gridLeftColor; }
            set { options.gridLeftColor = value; OnProp("GridLeftColor"); }
        }
        public Brush GridLeftBrush
        {
            get { return options.GridLeftBrush; }
            set { options.GridLeftBrush = value; OnProp("GridLeftBrush"); }
        }

        public Color GridShadowColor
        {
            get { return options.gridShadowColor; }
            set { options.gridShadowColor = value; OnProp("GridShadowColor"); }
        }
        public Brush GridShadowBrush
        {
            get { return options.GridShadowBrush; }
            set { options.GridShadowBrush = value; OnProp("GridShadowBrush"); }
        }

        public Color GridLineColor
        {
            get { return options.gridLineColor; }
            set { options.gridLineColor = value; OnProp("GridLineColor"); }
        }
        public Brush GridBrush
        {
            get { return options.GridBrush; }
            set { options.GridBrush = value; OnProp("GridBrush"); }
        }


        #endregion

        #region PropertyChangedEventHandler

        /// <summary>
        /// Indicate that a property has been changed
        /// </summary>
        /// <param name="propName"></param>
        public void OnProp(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
