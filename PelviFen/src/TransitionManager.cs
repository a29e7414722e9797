/*
 * Builds and runs animated transitions for the first visualization of a VisFramework when its
 * data, chart type, sort order or visualization kind changes. Each public method has the
 * visualization record its changes into a Transitioner. It then reshapes that record with the
 * helpers T, S, P, X, Xb and Xf into series or parallel steps with set durations, and calls Run.
 * Changes of visualization kind go through an ordered rule list filled in the constructor, where
 * the first rule whose predicate matches the old and new names decides the shape. defDuration is
 * shared by the shorter overloads and by the rules, which read it when they run.
 */
using System;
using System.Collections.Generic;
using System.Data;

// Selectively converts data appropriately from one visualization to the next.
namespace PelviFen {
    public class TransitionManager {
        protected VisFramework vf;
        protected List<Rule> rules;
        /// <summary>
        /// Read at call time by the overloads without a duration and by the rule delegates, so
        /// setting DefaultDuration affects every later call.
        /// </summary>
        protected float defDuration = 1;

        public TransitionManager(VisFramework vf) {
            this.vf = vf;
            rules = new List<Rule>();
            // Rule order matters, because ChangeVisualization stops at the first rule that
            // matches.
            AddDefaultRules();
        }

        protected void AddDefaultRules() {
            // Comes first so that a null old name never reaches v1.Equals or IsPie(v1). It gives
            // the recorded changes a duration of 0, so they apply at once.
            rules.Add(new Rule(delegate(string v1, string v2) {
                return v1 == null;
            }, delegate(Transitioner t) {
                return T(0, t);
            }));
            rules.Add(new Rule(
                delegate(string v1, string v2) {
                    // The same name on both sides leaves the recorded transition unchanged.
                    return v1.Equals(v2);
                }, delegate(Transitioner t) {
                    return t;
                }));

            rules.Add(
                // Entering pie chart
                new Rule(
                    delegate(string v1, string v2) {
                        // Checked before the leaving-pie rule, so scatter to pie staggers forward.
                        // Pie to scatter falls to the leaving-pie rule instead and never reaches
                        // the scatter rules.
                        return IsPie(v2);
                    }, delegate(Transitioner t) {
                        return Stagger(t);
                    }));

            rules.Add(
                // Leaving pie chart
                new Rule(
                    delegate(string v1, string v2) {
                        return IsPie(v1);
                    }, delegate(Transitioner t) {
                        return StaggerRev(t);
                    }));
            rules.Add(
               // Entering scatter plot
               new Rule(
                   delegate(string v1, string v2) {
                       return IsScatter(v2);
                   }, delegate(Transitioner t) {
                       float duration = defDuration;
                       // Data transitions that fade out are collected into their own group. The
                       // result plays three steps in series: those fade-outs over a quarter of
                       // defDuration, then t, then the data's X changes staggered over the full
                       // duration.
                       Transition fadeOut = X(t, And(IsFadeOut, IsData));
                       Xb(fadeOut, True, "Shape");
                       return S(
                           T(0.25f * duration, fadeOut),
                           t,
                           T(duration, Stagger(Xb(t, IsData, "X")))
                           );
                   }));

            rules.Add(
                // Leaving scatter plot
                new Rule(
                    delegate(string v1, string v2) {
                        return IsScatter(v1);
                    }, delegate(Transitioner t) {
                        float duration = defDuration;
                        // The reverse of entering: the data's X changes play first, staggered in
                        // reverse, and then t; each step gets the full duration.
                        return S(
                            T(duration, StaggerRev(Xf(t, IsData, "X"))),
                            T(duration, t)
                            );
                    }));
        }

        protected Visualization Vis {
            get {
                // Always the visualization at index 0, so every method here acts on it alone
                // except the UpdateData overload that takes a vis.
                return vf.GetVisualization(0);
            }
        }

        #region Switching middle chart types.

        /// <summary>
        /// Updates all the charts.  Should only be called when a conversion between chart types is needed.
        /// </summary>
        public void Update(float duration) {
            // Records the axis and then the item placement into one transitioner built with the
            // given duration, then plays it.
            Transitioner t = new Transitioner(duration);
            EncodeAll(Vis, t);
            t.Run();
        }

        public void Update() {
            Update(defDuration);
        }

        public void Sort(float duration, bool stagger) {
            // With stagger set, the result of EncodeAll must be a CompositeTransition, or Stagger
            // throws.
            Transition t = EncodeAll(Vis, duration);
            (stagger ? Stagger(t) : t).Run();
        }

        public void UpdateData(DataTable table, bool fUpdateExistingTextures) {
            // Passes no column list and 0 for both new bounds, and always takes the staged path.
            UpdateData(table, null, 0, 0, fUpdateExistingTextures, defDuration, true);
        }

        public void UpdateData(DataTable table, List<int> columnList, int newmaxValue, int newminValue, bool fUpdateExistingTextures, float duration, bool stage) {
            UpdateData(Vis, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures, duration, stage);
        }

        public void UpdateData(Visualization vis, DataTable table, List<int> columnList, int newmaxValue, int newminValue, bool fUpdateExistingTextures, float duration, bool stage) {
            Transition trans = null;
            // Unstaged: the data change is recorded into before and given duration 0, so it lands
            // at once, and then the new layout animates over duration.
            if (!stage) {
                // Before
                Transitioner before = new Transitioner();
                vis.UpdateDataTable(before, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                Transitioner zero = new Transitioner();
                EncodeAll(vis, zero);
                trans = S(T(0, before), T(duration, zero));
            } else {
                Transitioner before = null;
                Transitioner after = null;
                // Compares the largest stacked value before and after measuring the new table, to
                // choose whether the scale or the values move first.
                float oldMax = vis.MaxStackedValue;
                vis.ComputeDataRange(table, vis.GetColumnList(table));
                float newMax = vis.MaxStackedValue;
                // The range grows, say from 100 to 200. First, after re-encodes the old items on
                // the wider range, so they shrink to half height. Only then does before move them
                // to their new values. The series is passed 0.75 of duration through T.
                if (newMax > oldMax) {
                    after = new Transitioner();
                    EncodeAll(vis, after);
                    before = new Transitioner();
                    vis.UpdateDataTable(before, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                    before = EncodeAll(vis, before);
                    trans = S(
                        0.75f * duration,
                        after,
                        before
                        );

                } else if (oldMax > newMax) {
                    // The range shrinks, say from 100 to 50. The old table is kept so that the
                    // range can be measured from it again.
                    DataTable oldTable = vis.CurDataTable;
                    before = new Transitioner();
                    vis.UpdateDataTable(before, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);
                    // The new values are encoded on the old, wider range first, so the bars move
                    // while the axis stays put. The range is then set back from the new table, and
                    // after zooms the axis and items to it. The last ComputeDataRange leaves the
                    // visualization's range matching the new table.
                    vis.ComputeDataRange(oldTable, vis.GetColumnList(oldTable));
                    EncodeAll(vis, before);
                    vis.ComputeDataRange(table, vis.GetColumnList(table));
                    after = EncodeAll(vis, new Transitioner());

                    trans = S(
                        0.75f * duration,
                        before,
                        after
                        );
                } else {
                    // The maximum is unchanged: the data lands at once and then the layout
                    // animates. before and after both refer to layout.
                    Transitioner update = new Transitioner();
                    vis.UpdateDataTable(update, table, columnList, newmaxValue, newminValue, fUpdateExistingTextures);

                    Transitioner layout = new Transitioner();
                    EncodeAll(vis, layout);
                    before = after = layout;
                    trans = S(T(0, update), T(duration, layout));
                }
            }
            trans.Run();
        }

        public void ChangeChartType(Visualization.ChartType ct1, Visualization.ChartType ct2) {
            Transitioner t = new Transitioner(defDuration);
            Transition trans = t;
            // The ct2 changes are recorded into t. Stack or Unstack then splits them into phases,
            // and any other pair of types runs t as recorded.
            Vis.ChangeChartType(ct2, t);
            if (IsStack(ct1, ct2))
                trans = Stack(t);
            else if (IsUnstack(ct1, ct2))
                trans = Unstack(t);
            trans.Run();
        }

        protected static Transition Stack(Transitioner t) {
            // With duration 1, t plays for 0.65. Then the data's XZ and XValue, the axis Z and
            // Aspect, and every framework transition play together for 0.35.
            float duration = t.Duration;
            Transition xs = Xb(t, IsData, "XZ", "XValue");
            Transition axis = Xb(t, IsAxis, "Z", "Aspect");
            Transition framework = X(t, IsFramework);
            return S(
                   P(
                        duration * (0.65f),
                        t),
                    P(
                        duration * (0.35f),
                        xs,
                        axis,
                        framework
                        )
                );
        }

        protected static Transition Unstack(Transitioner t) {
            // Mirrors Stack: t plays for 0.35 of the duration, then the data's Y values and Y
            // offsets play together with every axis transition for 0.65.
            float duration = t.Duration;
            Transition y = Xb(t, IsData, "Y", "YValue");
            Transition yoffsets = Xb(t, IsData, "LineYOffset", "AreaYOffset", "AreaYLowerOffset");
            Transition axis = X(t, IsAxis);
            return S(
                T(duration * (0.35f), t),
                    P(
                        duration * (0.65f),
                        y,
                        axis,
                        yoffsets
                        )
                );
        }

        /// <summary>
        /// Is migration from ct1 to ct2 stacking?
        /// </summary>
        protected static bool IsStack(Visualization.ChartType ct1, Visualization.ChartType ct2) {
            // Either plain type moving to either stacked type counts, so 2D to 3D-stacked is also
            // stacking.
            return (ct1 == Visualization.ChartType.ct2D || ct1 == Visualization.ChartType.ct3D)
                && (ct2 == Visualization.ChartType.ct2DStacked || ct2 == Visualization.ChartType.ct3DStacked);
        }

        /// <summary>
        /// Is migration from ct1 to ct2 unstacking?
        /// </summary>
        protected static bool IsUnstack(Visualization.ChartType ct1, Visualization.ChartType ct2) {
            // Unstacking is stacking with the arguments swapped, that is, a stacked type going
            // back to a plain one.
            return IsStack(ct2, ct1);
        }
        #endregion

        #region Dealing with transitions between different visualization types, e.g., pie, scatter.

        /// <summary>
        /// Changes to a different type of visualization.
        /// </summary>
        public void ChangeVisualization(string vis1, string vis2) {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            float duration = defDuration;
            Visualization vis = Vis;
            Transitioner t = new Transitioner(duration);
            Transition trans = t;
            // The visualization records its set-up into t before any rule reshapes it. If no rule
            // matches, t runs as recorded.
            vis.Initialize(t);

            foreach (Rule r in rules) {
                if (r.Predicate(vis1, vis2)) {
                    trans = r.Eval(t);
                    break;
                }
            }
            trans.Run();

        }

        protected static bool IsPie(string name) {
            // Matches only on the name's ending, so any name ending in this text counts; IsScatter
            // works the same way.
            return name.EndsWith("Pie Chart");
        }

        protected static bool IsScatter(string name) {
            return name.EndsWith("Scatter Plot");
        }

        protected Transition Stagger(Transition t, float maxDelay) {
            CompositeTransition ct = t as CompositeTransition;
            // Only composite transitions carry a DelayFunc, so any other kind throws.
            if (ct == null)
                throw new Exception("Can't stagger non-composite transition");
            // Sets the delay function on t in place and returns the same object. The current
            // table's row count and maxDelay are passed to StaggerDelay.
            ct.DelayFunc = new StaggerDelay(maxDelay, 1, Vis.CurDataTable.Rows.Count, false).Delay;
            return ct;
        }

        protected Transition StaggerRev(Transition t, float maxDelay) {
            CompositeTransition ct = t as CompositeTransition;
            if (ct == null)
                throw new Exception("Can't stagger non-composite transition");
            // Identical to Stagger except that the last StaggerDelay argument is true.
            ct.DelayFunc = new StaggerDelay(maxDelay, 1, Vis.CurDataTable.Rows.Count, true).Delay;
            return ct;
        }        

        protected Transition Stagger(Transition t) {
            // The default largest delay is 0.5; StaggerRev uses the same value.
            return Stagger(t, 0.5f);
        }

        protected Transition StaggerRev(Transition t) {
            return StaggerRev(t, 0.5f);
        }
        #endregion 

        #region Repairing transitions to sensible scales

        protected static Transitioner EncodeAll(Visualization vis, Transitioner trans) {
            // The axis goes first and the items second, both into the same transitioner, which is
            // returned so calls can be nested.
            EncodeAxis(vis, trans);
            EncodeItems(vis, trans);
            return trans;
        }

        protected static Transitioner EncodeAxis(Visualization vis, Transitioner trans) {
            vis.UpdateAxis(trans, 0);
            return trans;
        }

        protected static Transitioner EncodeItems(Visualization vis, Transitioner trans) {
            vis.PlaceDataItems(trans);
            return trans;
        }


        protected static Transition EncodeAxis(Visualization vis, float duration) {
            // Each of the duration overloads starts from a fresh transitioner.
            Transitioner t = new Transitioner(duration);
            EncodeAxis(vis, t);
            return t;
        }

        protected static Transition EncodeAll(Visualization vis, float duration) {
            Transitioner t = new Transitioner(duration);
            EncodeAll(vis, t);
            return t;
        }

        protected static Transition EncodeItems(Visualization vis, float duration) {
            Transitioner t = new Transitioner(duration);
            EncodeItems(vis, t);
            return t;
        }


        #endregion

        #region Helpers

        public float DefaultDuration {
            get {
                return defDuration;
            }
            set {
                defDuration = value;
            }
        }

        protected static Transition T(float duration, Transition t) {
            // Applied through Visit, so the duration reaches whatever SetDuration visits inside t.
            // t is changed in place and returned.
            t.Visit(new SetDuration(duration));
            return t;
        }

        protected static Transition D(float delay, Transition t) {
            // Unlike T, this sets the delay on t itself only.
            t.Delay = delay;
            return t;
        }


        protected static Transition S(params Transition[] t) {
            return new SeriesTransition(t);
        }


        protected static Transition S(float duration, params Transition[] t) {
            // The duration is applied after the series is built, through T.
            return T(duration, S(t));
        }

        protected static Transition P(params Transition[] t) {
            return new ParallelTransition(t);
        }

        protected static Transition P(float duration, params Transition[] t) {
            return T(duration, P(t));
        }

        protected static Transition Xb(Transition t, System.Predicate<Transition> p, params string[] props) {
            // Starts from an empty parallel group, which TransitionSplitter fills from the named
            // properties of transitions matching p. Xf differs only in passing false.
            Transition result = P();
            t.Visit(new TransitionSplitter(result, p, true, props));
            return result;
        }

        protected static Transition Xf(Transition t, System.Predicate<Transition> p, params string[] props) {
            Transition result = P();
            t.Visit(new TransitionSplitter(result, p, false, props));
            return result;
        }

        protected static Transition X(Transition t, System.Predicate<Transition> p) {
            Transition result = P();
            // TransitionCollector adds whole matching transitions, not single properties, to the
            // empty group.
            t.Visit(new TransitionCollector(result, p));
            return result;
        }

        public delegate Transition TransitionFunc(Transitioner t);
        public delegate bool VisPredicate(string vis1, string vis2);

        /// <summary>
        /// Pairs a test on the old and new visualization names with the function that reshapes the
        /// recorded transitioner.
        /// </summary>
        public class Rule {
            public VisPredicate Predicate;
            public TransitionFunc Eval;

            public Rule(VisPredicate predicate, TransitionFunc func) {
                Predicate = predicate;
                Eval = func;
            }
        }

        /// <summary>
        /// Shared aliases, so that rule bodies and helpers can name the predicates briefly.
        /// </summary>
        protected static System.Predicate<Transition> True = Predicates.True;
        protected static System.Predicate<Transition> IsData = Predicates.IsData;
        protected static System.Predicate<Transition> IsAxis = Predicates.IsAxis;
        protected static System.Predicate<Transition> IsFramework = Predicates.IsFramework;
        protected static System.Predicate<Transition> IsDispose = Predicates.IsDispose;
        protected static System.Predicate<Transition> IsNew = Predicates.IsNew;
        protected static System.Predicate<Transition> IsFadeOut = Predicates.IsFadeOut;
        protected static System.Predicate<Transition> IsFadeIn = Predicates.IsFadeIn;

        protected static System.Predicate<Transition> Or(params System.Predicate<Transition>[] p) {
            return OrPredicate<Transition>.Or(p);
        }

        protected static System.Predicate<Transition> And(params System.Predicate<Transition>[] p) {
            return AndPredicate<Transition>.And(p);
        }

        #endregion

    }
}
