using System;
using System.Collections.Generic;
using System.Data;

using VeldaRia;
using System.Windows.Media.Media3D;

namespace PelviFen.WPF
{
    /// <summary>
    /// Manages the encoding of visualization models into scene transitions.
    /// </summary>
    public class TransitionManager
    {
        #region Class data members
        protected VisFramework vf;

        public float DefaultDuration
        {
            get { return defDuration; }
            set { defDuration = value; }
    }

        protected float defDuration = 1.0F;
        protected List<Rule> rules;
        #endregion Class data members

        /// <summary>
        /// Takes the old and new visualization names. The old name is null on first display.
        /// </summary>
        public delegate bool VisPredicate(String vis1, String vis2);

        public delegate Transition TransitionFunc(Transitioner t);
        #region Rule class
        // A rule represents a named visualization transition function
        public class Rule
        {
            public VisPredicate Predicate;
            public TransitionFunc Eval;

            public Rule(VisPredicate predicate, TransitionFunc func)
            {
                Predicate = predicate;
                Eval = func;
            }
        }
        #endregion Rule class

        #region Constructors
        /// <summary>
        /// Create a new TransitionManager.
        /// </summary>
        /// <param name="vf">the visualization framework to parameterize transitions for</param>
        public TransitionManager(VisFramework vf)
        {
            this.vf = vf;
            this.rules = new List<Rule>();
            AddDefaultRules();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Rules are checked in order and the first match wins, so the null check must stay first;
        /// later predicates call methods on v1.
        /// </summary>
        protected void AddDefaultRules()
        {
            // null = first visualization, use default render fade-in
            rules.Add(new Rule(
                (v1, v2) => v1 == null,
                (t) => T(0, t)
            ));

            // Identical -- all data exists, do layout morph
            rules.Add(new Rule(
                (v1, v2) => v1.Equals(v2),
                (t) => t
            ));

            // To a pie, morph same-id value arcs
            rules.Add(new Rule(
                (v1, v2) => IsPie(v2),
                (t) => Stagger(t)
            ));

            // From a pie, morph same-id value arcs, reverse stagger timing
            rules.Add(new Rule(
                (v1, v2) => IsPie(v1),
                (t) => StaggerRev(t)
            ));

            // To a scatter, first make a sequential x-morph and then a dual x-axis y-z morph
            rules.Add(new Rule(
                (v1, v2) => IsScatter(v2),
                (t) =>
                {
                    float d = defDuration;
                    // Data items that fade out are pulled into their own transition, and their
                    // shape changes are split off.
                    Transition fis = X(t, And(IsFadeOut, IsData));
                    Xb(fis, True, "Shape");
                    // The scatter change runs in order: a quick fade at a quarter of the duration,
                    // then the main morph, then a staggered x move.
                    return S(
                        T(0.25f * d, fis),
                        t,
                        T(d, Stagger(Xb(t, IsData, "X")))
                    );
                }
            ));

            // From a scatter reverse the above
            rules.Add(new Rule(
                (v1, v2) => IsScatter(v1),
                (t) =>
                {
                    float d = defDuration;
                    // The x move is filtered out first and runs staggered in reverse, then the
                    // rest plays over the full duration.
                    return S(
                        T(d, StaggerRev(Xf(t, IsData, "X"))),
                        T(d, t)
                    );
                }
            ));
        }
        /// <summary>
        /// Only the first visualization in the framework is ever driven by this manager.
        /// </summary>
        protected Visualization Vis
        {
            get { return vf.GetVisualization(0); }
        }
        /// <summary>
        /// Transition to a new visualization state (self-transition).
        /// </summary>
        public void Update(float duration)
        {
            Transitioner t = new Transitioner(duration);
            EncodeAll(Vis, t);
            t.Run();
        }
        /// <summary>
        /// Transition to a new visualization state (self-transition), with default animation time
        /// </summary>
        public void Update()
        {
            Update(defDuration);
        }
        /// <summary>
        /// Transition to a sorted ordering of the visualization.
        /// </summary>
        public void Sort(float duration, bool stagger)
        {
            // Sorting is expressed as re-encoding the current layout; the sort order itself is set
            // before this is called.
            Transition t = EncodeAll(Vis, duration);
            (stagger ? Stagger(t) : t).Run();
        }
        /// <summary>
        /// Do a transition to replace the visualization's underlying data table
        /// Uses current column list.
        /// </summary>
        public void UpdateData(DataTable table, bool fUpdateExistingTextures)
        {
            UpdateData(table, null, 0, 0, fUpdateExistingTextures, defDuration, true);
        }
        /// <summary>
        /// Do a transition to replace the current visualization's underlying data table
        /// </summary>
        public void UpdateData(DataTable table, List<int> columnList, int newmaxValue, int newminValue, bool fUpdateExistingTextures, float duration, bool stage)
        {
            UpdateData(Vis, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures, duration, stage);
        }
        /// <summary>
        /// Do a transition to replace the visualization's underlying data table
        /// </summary>
        /// <param name="columnList">List of columns to include (null or empty means all columns)</param>
        /// <param name="newmaxValue">To set new fixed max value pass non-zero parameter (if minvalue not zero too)</param>
        /// <param name="newminValue">To set new fixed min value pass non-zer parameter (if maxvalue not zero too)</param>
        /// <param name="stage">Staging applies to chart types and max/min values that depend on column selection. 
        /// True means the axis range change and the data change are run one after the other.  
        /// False means data update and layout change are transitioned together.</param>
        public void UpdateData(Visualization vis, DataTable table, List<int> columnList /* List of columns to include */, int newmaxValue, int newminValue, bool fUpdateExistingTextures, float duration, bool stage)
        {
            Transition comp = null;
            if (!stage) // transition together data update and layout change add, remove, morph, alpha of data items
            {
                Transitioner d = new Transitioner();
                vis.UpdateDataTable(d, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                Transitioner t1 = new Transitioner();
                EncodeAll(vis, t1);
                // Data is swapped at once (duration 0), then the layout animates over the full
                // duration.
                comp = S(T(0f, d), T(duration, t1));
            }
            else // do staging
            {
                Transitioner t1 = null;
                Transitioner t2 = null;
                float origStackedMax = vis.MaxStackedValue;
                // The range is computed on the new data before anything moves, so the order can be
                // chosen by whether the stacked max grows or shrinks.
                vis.ComputeDataRange(table, vis.GetColumnList(table));
                float largestStackedMax = vis.MaxStackedValue;
                if (largestStackedMax > origStackedMax)  // large stacked max from new data or column selection
                {
                    t2 = new Transitioner();
                    // When the max grows, the axis rescale for the larger range is encoded before
                    // the data change and played first, so items shrink to fit before new values
                    // grow.
                    EncodeAll(vis, t2); 

                    t1 = new Transitioner();
                    vis.UpdateDataTable(t1, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                    t1 = EncodeAll(vis, t1);
                    // Both stages share three quarters of the given duration.
                    comp = S(.75f * duration, t2, t1);
                }
                else if (origStackedMax > largestStackedMax) // small stacked max from new data
                {
                    DataTable oldTable = vis.CurDataTable;
                    t1 = new Transitioner();
                    vis.UpdateDataTable(t1, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);

                    // set chart max value back to what it was
                    vis.ComputeDataRange(oldTable, vis.GetColumnList(oldTable));
                    EncodeAll(vis, t1);

                    // restore maximum to reflect final data distribution
                    vis.ComputeDataRange(table, vis.GetColumnList(table));
                    t2 = EncodeAll(vis, new Transitioner());
                    comp = S(.75f * duration, t1, t2);
                }
                else
                {
                    Transitioner d = new Transitioner();
                    vis.UpdateDataTable(d, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                    Transitioner t3 = new Transitioner();
                    EncodeAll(vis, t3);
                    // Default behavior: same stacked maximum,
                    // just transition from old to new state
                    t1 = t2 = t3;
                    // Same max: the data swap is instant and the layout animates over the full
                    // duration.
                    comp = S(T(0f, d), T(duration, t3));
                }
            }

            comp.Run();
        }
        /// <summary>
        /// Update the visualization state by switching chart type
        /// </summary>
        public void ChangeChartType(Visualization.ChartType ct1, Visualization.ChartType ct2)
        {
            Transitioner t = new Transitioner(defDuration);
            Transition comp = t;
            // The new chart type is encoded into t first; Stack and Unstack then split that
            // encoding into phases.
            Vis.ChangeChartType(ct2, t);

            // Deal with transitioning between stacked & unstacked charts
            if (IsStack(ct1, ct2)) // stack
                comp = Stack(t);
            else if (IsUnstack(ct1, ct2)) // unstack
                comp = Unstack(t);
            
            comp.Run();
        }
        /// <summary>
        /// From a chart whose data items are overlapping (only x scale deviation),
        /// transition data items to become stacked (y scale deviation).
        /// </summary>
        /// <param name="t">the Transitioner to modify</param>
        protected static Transition Stack(Transitioner t)
        {
            float d = t.Duration;
            Transition d1, d2, d3;

            // transitions for data items (column types only)
            d1 = Xb(t, IsData, "XZ", "XValue");
            // transitions for axis items
            d2 = Xb(t, IsAxis, "Z", "Aspect");
            // transitions for framework items
            d3 = X(t, IsFramework);

            // return sequence of transitions where items relay onto new axis positions
            return S(
                // first morph type encoding
                P(d * 0.65f, t),
                // then morph data member values and axis aspects
                P(d * 0.35f, d1, d2, d3)
            );
        }
        /// <summary>
        /// From a chart whose data items are stacked (y scale deviation),
        /// transition data items to become over (x scale deviation).
        /// </summary>
        /// <param name="t">the Transitioner to modify</param>
        protected static Transition Unstack(Transitioner t)
        {
            float d = t.Duration;
            Transition d1, d2, d3;

            // Vertical offsets are split off so columns drop out of their stacks after the shape
            // change.
            d1 = Xb(t, IsData, "Y", "YValue");
            d3 = Xb(t, IsData, "LineYOffset", "AreaYOffset", "AreaYLowerOffset");
            d2 = X(t, IsAxis);

            return S(
                // first morph type encoding
                // then morph data member values and axis aspects
                T(d * 0.35f, t),
                P(d * 0.65f, d1, d2, d3)
            );
        }
        protected static bool IsStack(Visualization.ChartType ct1, Visualization.ChartType ct2)
        {
            return (ct1 == Visualization.ChartType.ct2D || ct1 == Visualization.ChartType.ct3D) && (ct2 == Visualization.ChartType.ct2DStacked || ct2 == Visualization.ChartType.ct3DStacked);
        }

        protected static bool IsUnstack(Visualization.ChartType ct1, Visualization.ChartType ct2)
        {
            // Unstacking is the stack test with the two types swapped.
            return IsStack(ct2, ct1);
        }
        /// <summary>
        /// Update the visualization state by switching visualization type
        /// </summary>
        public void ChangeVisualization(String vis1, String vis2)
        {
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            float duration = defDuration;
            Visualization vis = Vis;
            
            Transitioner t = new Transitioner(duration);
            Transition comp = t;
            
            vis.Initialize(t); // initialize current visualization state

            // When no rule matches, the plain transition t runs unchanged.
            foreach (Rule r in rules)
            {
                if (r.Predicate(vis1, vis2))
                {
                    comp = r.Eval(t);
                    break;
                }
            }
            comp.Run();
        }
        protected static bool IsPie(String name)
        {
            // Matches names by suffix, so "3D Pie Chart" also counts. A null name throws here.
            return name.EndsWith("Pie Chart");
        }
        protected static bool IsScatter(String name)
        {
            return name.EndsWith("Scatter Plot");
        }
        #endregion Methods

        #region Transition builder functions/methods
        // --- Transition Builder Methods ---

        // set the total duration of a given transition (total includes delay)
        protected static Transition T(float duration, Transition t) { t.Visit(new SetDuration(duration)); return t; }

        // set the delay for this transition only (not accumulated), if composite, delays all parts
        protected static Transition D(float delay, Transition t) { t.Delay = delay; return t; }

        // make a sequential transition from the set of transitions
        protected static Transition S(params Transition[] t) { return new SeriesTransition(t); }

        // make sequential with duration
        protected static Transition S(float duration, params Transition[] t) { return T(duration, S(t)); }

        // make a parallel transition from the set of transitions
        protected static Transition P(params Transition[] t) { return new ParallelTransition(t); }

        // make parallel with duration
        protected static Transition P(float d, params Transition[] t) { return T(d, P(t)); }

        // split off a specified set of properties from a given set of transitions into a new parallel transition
        protected static Transition Xb(Transition t, System.Predicate<Transition> p, params String[] props)
        {
            Transition comp = P();
            t.Visit(new TransitionSplitter(comp, p, true, props));
            return comp;
        }

        // filter out a specified set of properties from a given set of transitions into a new parallel transition
        protected static Transition Xf(Transition t, System.Predicate<Transition> p, params String[] props)
        {
            Transition comp = P();
            t.Visit(new TransitionSplitter(comp, p, false, props));
            return comp;
        }

        // Extract all transition that match a predicate, return in a new parallel transition
        protected static Transition X(Transition t, System.Predicate<Transition> p)
        {
            Transition comp = P();
            t.Visit(new TransitionCollector(comp, p));
            return comp;
        }

        // return a staggered (have a range of start times) variant of a transition
        protected Transition Stagger(Transition t, float maxDelay)
        {
            CompositeTransition ct = t as CompositeTransition;
            // Only composite transitions carry a delay function; a single item transition cannot
            // be staggered.
            if (ct == null) throw new Exception("Can't stagger non-composite transition");
            // stagger with maxDelay as the largest staggered delay
            ct.DelayFunc = new DelayFunction(new StaggerDelay(
                    maxDelay,
                    1.0f,
                    Vis.CurDataTable.Rows.Count,
                    false
                ).Delay);
            return t;
        }

        // return a staggered (have a range of start times) variant of a transition, but traverse items in reverse order (last item first)
        protected Transition StaggerRev(Transition t, float maxDelay)
        {
            CompositeTransition ct = t as CompositeTransition;
            if (ct == null) throw new Exception("Can't stagger non-composite transition");
            ct.DelayFunc = new DelayFunction(new StaggerDelay(
                    maxDelay,
                    1.0f,
                    Vis.CurDataTable.Rows.Count,
                    true
                ).Delay);
            return t;
        }

        protected Transition Stagger(Transition t) { return Stagger(t, 0.5f); }    // stagger with default max staggered delay of 0.5

        protected Transition StaggerRev(Transition t) { return StaggerRev(t, 0.5f); }   // stagger in reverse order with default max staggered delay of 0.5

        // transition to the encoding of a visualization and return the result in a new Transition object
        protected static Transitioner EncodeAll(Visualization vis, Transitioner trans)
        {
            // Axis before items: item placement depends on the axis layout.
            EncodeAxis(vis, trans);
            EncodeItems(vis, trans);
            return trans;
        }

        protected static Transitioner EncodeAxis(Visualization vis, Transitioner trans)
        {
            vis.UpdateAxis(trans, 0f);
            return trans;
        }

        protected static Transitioner EncodeItems(Visualization vis, Transitioner trans)
        {
            vis.PlaceDataItems(trans);
            return trans;
        }

        // encoding of visualization axis, written into a Transition, with specified time duration
        protected static Transition EncodeAxis(Visualization vis, float duration)
        {
            Transitioner trans = new Transitioner(duration);
            EncodeAxis(vis, trans);
            return trans;
        }

        // encoding of visualization, including axis, written into a Transition, with specified time duration
        protected static Transition EncodeAll(Visualization vis, float duration)
        {
            Transitioner trans = new Transitioner(duration);
            EncodeAll(vis, trans);
            return trans;
        }

        // encoding of visualization items only, written into a Transition, with specified time duration
        protected static Transition EncodeItems(Visualization vis, float duration)
        {
            Transitioner trans = new Transitioner(duration);
            EncodeItems(vis, trans);
            return trans;
        }

        // utility methods for constructing composite predicates

        // return "or" predicate
        protected static System.Predicate<Transition> Or(params System.Predicate<Transition>[] p)
        {
            return OrPredicate<Transition>.Or(p);
        }

        // return "and" predicate
        protected static System.Predicate<Transition> And(params System.Predicate<Transition>[] p)
        {
            return AndPredicate<Transition>.And(p);
        }

        // common predicates
        protected static System.Predicate<Transition> True = Predicates.True;
        protected static System.Predicate<Transition> IsData = Predicates.IsData;
        protected static System.Predicate<Transition> IsAxis = Predicates.IsAxis;
        protected static System.Predicate<Transition> IsFramework = Predicates.IsFramework;

        protected static System.Predicate<Transition> IsDispose = Predicates.IsDispose;
        protected static System.Predicate<Transition> IsNew = Predicates.IsNew;
        protected static System.Predicate<Transition> IsFadeOut = Predicates.IsFadeOut;
        protected static System.Predicate<Transition> IsFadeIn = Predicates.IsFadeIn;

        #endregion Transition builder functions/methods
    }
}
