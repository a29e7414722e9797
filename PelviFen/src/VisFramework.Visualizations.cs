using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Diagnostics;
using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
    public partial class VisFramework : ContentControl
    {
        /// <summary>
        /// Count of pending layout suspensions.
        /// </summary>
        byte layoutSuspendCount = 0;
        public void SuspendLayout()
        {
            // Visualizations keep their own suspend state. Ones added while suspended are not
            // suspended here, which is why ChangeVisualization suspends a new visualization
            // explicitly.
            layoutSuspendCount++;
            if (visualizations != null)
            {
                // Suspend visualization layout as well
                foreach (Visualization vis in visualizations)
                    vis.SuspendLayout();
            }
        }

        /// <summary>
        /// Resume visualization layout, and perform if pending.
        /// </summary>
        public void ResumeLayout()
        {
            ResumeLayout(true);
        }

        /// <summary>
        /// Indicates if layout is suspended
        /// </summary>
        protected bool IsLayoutSuspended { get { return (layoutSuspendCount > 0); } }

        /// <summary>
        /// Say whether layout will be performed immediately upon a change in layout state, such as
        /// during a final visualization resize after animation.
        /// </summary>
        /// <param name="performLayout"></param>
        public void ResumeLayout(bool performLayout)
        {
            // Extra resumes never push the count below zero, but they are still passed on to each
            // visualization.
            if (layoutSuspendCount > 0)
                layoutSuspendCount--;

            if (visualizations != null)
            {
                // Resume visualization layout as well
                foreach (Visualization vis in visualizations)
                    vis.ResumeLayout(performLayout);
            }
        }

        /// <summary>
        /// Gets the ith visualization
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Visualization GetVisualization(int index)
        {
            if (index >= 0 && index < visualizations.Count)
                return visualizations[index];
            return null;
        }

        /// <summary>
        /// Sets the current visualization name
        /// </summary>
        /// <param name="visName"></param>
        public void SetVisualizationName(string visName)
        {
            curVisName = visName;
        }

        /// <summary>
        /// Adds a given visualization to the framework
        /// </summary>
        /// <param name="vis"></param>
        public void AddVisualization(Visualization vis)
        {
            // The lock uses the list itself. Other code that walks visualizations, such as resize
            // and layout, does not take this lock.
            lock (visualizations)
            {
                visualizations.Add(vis);
                vis.Framework = this;
                floView.AddToView(vis);
            }
        }

        /// <summary>
        /// Removes a given visualization from the framework
        /// </summary>
        /// <param name="vis"></param>
        public void RemoveVisualization(Visualization vis)
        {
            lock (visualizations)
            {
                visualizations.Remove(vis);
                floView.RemoveFromView(vis);
            }
        }

        /// <summary>
        /// Replace an existing visualization with a new visualization
        /// </summary>
        /// <param name="index"></param>
        void SwitchVisualization(int index, Visualization newVis)
        {
            // An index past the end appends instead of replacing, so the new visualization may
            // land at a different index than the one requested.
            if (index >= visualizations.Count)
            {
                AddVisualization(newVis);
                return;
            }
            Visualization oldVis = visualizations[index];
            visualizations[index] = newVis;
            // The new visualization joins the view before the old one leaves, so the view is never
            // left without one during the switch.
            floView.AddToView(newVis);
            floView.RemoveFromView(oldVis);
        }

        protected Visualization currentVis;
        /// <summary>
        /// Create a new visualization
        /// </summary>
        /// <param name="visType"></param>
        /// <param name="dataItemContainer"></param>
        /// <returns>The new visualization</returns>
        public Visualization CreateVisualization(
            Type visType,
            float leftPercent,                  // for new availableSpace
            float topPercent,
            float widthPercent,
            float heightPercent,
            DataTable table,
            FloContainer dataItemContainer,     // the container on the current parent/visualization on which to create
            List<List<VisData>> dataSeriesList, // the original data on the current parent/visualization
            Axis axis,                          // The current axis parameters
            Visualization.AxisScale axScale,
            Visualization.ChartType ctype,
            
            object arg)
        {
            Stopwatch watchMethod = new Stopwatch();
            watchMethod.Start();

            Visualization vis = null;
            // The order of these fifteen arguments must match a constructor on each Visualization
            // subtype exactly. InvokeMember picks the constructor by these runtime values, and a
            // mismatch leaves vis null.
            object[] args = new object[15];
            args[0] = this;
            args[1] = leftPercent;
            args[2] = topPercent;
            args[3] = widthPercent;
            args[4] = heightPercent;
            args[5] = table;            // data column type info may be edited to match visualization type
            args[6] = null;             // crsTable not required these days
            args[7] = dataItemContainer;  // tile on which items are drawn
            args[8] = dataSeriesList;   // items can only be cloned from models whose data item lists are no longer needed, alway assumed to be true
            args[9] = axis;
            args[10] = true;            // default show axis title
            args[11] = true;            // default show legend
            args[12] = axScale;
            args[13] = ctype;
            args[14] = arg;
            try
            {
                vis = (Visualization)visType.InvokeMember("constructor", BindingFlags.CreateInstance, null, null, args);
            }
            catch (Exception ex) {
                Debug.WriteLine("CreateVisualization failed: " + ex.ToString());
            }
            if (vis != null)
            {
                vis.EnableUserChanges = bEnableUserChanges;
                currentVis = vis;
            }

            return vis;
        }

        /// <summary>
        /// Call this method to create some kind of visualization.
        /// This handles all animation from existing visualization, and cloning of data items.
        /// </summary>
        /// <param name="index">Index of the visualization to change</param>
        /// <param name="visName">Name of the visualization to display</param>
        /// <param name="arg"></param>
        /// <returns>The new visualization</returns>
        public Visualization ChangeVisualization(int index, string visName, object arg)
        {
            Stopwatch watchMethod = new Stopwatch();
            watchMethod.Start();

            Visualization curVis = (index < visualizations.Count) ? visualizations[index] : null;
            Visualization newVis = null;
            Type visType;
            // GetChartType returns the first Visualization subtype that accepts the name, and a
            // null visType when none does.
            Visualization.ChartType ctype = GetChartType(visName, out visType);
            bool transitionCheck = false;

            if (visType == null)
            {
                Debug.WriteLine("ChangeVisualization failed -- Not a valid type: " + visName);
                throw new Exception("Invalid visualization name: " + visName);
            }
            // When the type is unchanged, the same object only changes chart type with its own
            // animation, so StartVisualization is skipped below.
            if (curVis != null && (curVis.GetType() == visType))
            {
                // Visualization not changing, this is quick and simple
                transitionCheck = true;
                curVisName = visName;
                curVis.ChangeChartType(ctype, transitionManager.DefaultDuration);
                newVis = curVis;
            }
            else
            {
                // Visualization is changing,
                // get the new visualization on the tile, and start animation
                try
                {
                    if (curVis != null)
                    {
                        // PreClose runs before the new visualization is built, while the old one
                        // still supplies its table, container, series and axis to it.
                        curVis.PreClose();          //Clean up current visualization, like axis

                        newVis = CreateVisualization(
                            visType,
                            curVis.PlaceLeftPercent, curVis.PlaceTopPercent, curVis.PlaceWidthPercent, curVis.PlaceHeightPercent,   // avail space
                            curVis.CurDataTable, curVis.CurDataItemContainer, curVis.CurDataSeriesList, curVis.CurAxis, curVis.CurAxisScale, ctype, 
                            arg);

                        // Suspend layout so that we can proceed with animation
                        if (newVis != null && IsLayoutSuspended)
                            newVis.SuspendLayout();
                    }
                    else
                    {
                        // With no current visualization, the new one is given fixed fractions of
                        // the space: 1% from the left, 3% from the top, 96% wide and 95% high.
                        newVis = CreateVisualization(visType, 0.01f, 
                            0.03f,  // avail space (origin is upper left)
                            0.96f, 
                            0.95f,
                            null, null, null, null, curAxisScale, ctype, arg);

                        // Suspend layout so that we can proceed with animation
                        if (newVis != null && IsLayoutSuspended)
                            newVis.SuspendLayout();
                    }
                }
                catch(Exception ex)
                {
                    Debug.WriteLine("ChangeVisualization error: " + ex.ToString());
                    // On failure after the new visualization exists, its item container is moved
                    // back into the old one and the static elements are rebuilt with a zero-length
                    // transition. The old visualization is then returned unchanged in its slot.
                    if (newVis != null)
                    {
                        // Copy result container over, item animation was suppressed.
                        curVis.CurDataItemContainer = newVis.CurDataItemContainer;
                        newVis.Remove(newVis.CurDataItemContainer);
                        curVis.Add(newVis.CurDataItemContainer);
                        // Setup new container for the changed (static) visulazation elements - axis etc
                        Transitioner staticTrans = new Transitioner(0f);
                        curVis.CreateDataItems(staticTrans);
                        staticTrans.Run();
                    }
                    // The old visualization may be null here when none existed at this index.
                    return curVis;
                }

                if (newVis != null)
                {
                    SwitchVisualization(index, newVis);
                    // The old visualization is closed only after it has been replaced in the list
                    // and the view.
                    if (curVis != null)
                        curVis.Close();
                }
            }
            // Setup transitions

            if (newVis != null)
            {
                // StartVisualization receives the old name because curVisName is only updated
                // after it returns.
                if (!transitionCheck)
                    StartVisualization(newVis, curVisName, visName);
                currentVis = newVis;
                curVisName = visName;
            }

            return newVis;
        }

        /// <summary>
        /// Setup transitions
        /// </summary>
        /// <param name="newVis"></param>
        /// <param name="oldVisName"></param>
        /// <param name="newVisName"></param>
        public void StartVisualization(Visualization newVis, string oldVisName, string newVisName)
        {
            currentVis = newVis;
            this.Transition.ChangeVisualization(oldVisName, newVisName);           
            curVisName = newVisName;
        }
    }
}
