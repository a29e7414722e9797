/*
 * Builds Predicate<Transition> filters that classify transitions by the object an ItemTransition
 * animates and by its Alpha target, plus generic helpers that join several predicates with
 * short-circuit or/and. The static delegate fields wrap the matching methods, so callers can pass
 * them straight to TransitionCollector or TransitionSplitter or combine them through Or and And.
 * Every classifier returns false for transitions that are not ItemTransitions, except True and
 * IsFramework, which accept them.
 */
using System;
using VeldaRia;
using System.Windows.Media.Media3D;

namespace PelviFen
{
    /// <summary>
    /// class for multi-parameter predicates which implement "or"/"and" type method.
    /// All parameters in predicates are assumed to be the same.
    /// </summary>
    public class OrPredicate<T>
    {
        /// <summary>
        /// Kept as passed; a caller that hands in an existing array shares it, so later changes to
        /// that array change what eval returns.
        /// </summary>
        Predicate<T>[] predicates;

        public OrPredicate(params Predicate<T>[] p)
        {
            predicates = p;
        }

        /// <summary>
        /// Stops at the first predicate that holds; with no predicates the result is false.
        /// </summary>
        public bool eval(T x)
        {
            foreach (Predicate<T> p in predicates)
            {
                if (p(x))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the bound eval method of a fresh OrPredicate, so the result is a plain delegate
        /// usable wherever a Predicate&lt;T&gt; is expected.
        /// </summary>
        public static Predicate<T> Or(params Predicate<T>[] p)
        {
            return new Predicate<T>(new OrPredicate<T>(p).eval);
        }
    }

    public class AndPredicate<T>
    {
        Predicate<T>[] predicates;

        public AndPredicate(params Predicate<T>[] p)
        {
            predicates = p;
        }

        /// <summary>
        /// Stops at the first predicate that fails; with no predicates the result is true, so And()
        /// with no arguments accepts everything.
        /// </summary>
        public bool eval(T x)
        {
            foreach (Predicate<T> p in predicates)
            {
                if (!p(x))
                    return false;
            }
            return true;
        }

        public static Predicate<T> And(params Predicate<T>[] p)
        {
            return new Predicate<T>(new AndPredicate<T>(p).eval);
        }
    }

    public class Predicates
    {
        public static Predicate<Transition> True = new Predicate<Transition>(isTrue);
        public static Predicate<Transition> IsDispose = new Predicate<Transition>(isDispose);
        public static Predicate<Transition> IsNew = new Predicate<Transition>(isNew);
        public static Predicate<Transition> IsData = new Predicate<Transition>(isData);
        public static Predicate<Transition> IsAxis = new Predicate<Transition>(isAxis);
        public static Predicate<Transition> IsFramework = new Predicate<Transition>(isFramework);
        public static Predicate<Transition> IsFadeOut = new Predicate<Transition>(isFadeOut);
        public static Predicate<Transition> IsFadeIn = new Predicate<Transition>(isFadeIn);

        public static bool isTrue(Transition t)
        {
            return true;
        }

        /// <summary>
        /// Needs Dispose set, which also sets the Alpha target to 0; a VisLabel then counts only on
        /// an ordinal axis scale, a VisGridLine never counts, and any other object does.
        /// </summary>
        public static bool isDispose(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            if (it == null || !it.Dispose)
                return false;
            if (it.Object is VisLabel)
            {
                VisLabel vl = it.Object as VisLabel;
                return vl.AxScale == Axis.AxisScale.Ordinal;
            }
            else
                return !(it.Object is VisGridLine);
        }

        /// <summary>
        /// Predicate that determines whether an Item is new by checking various conditions.
        /// </summary>
        /// <param name="t">The transition, must be an ItemTransition (returns false otherwise).</param>
        public static bool isNew(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            if (it == null)
                return false;

            // Create is true only for a VisData still flagged NewItem, which InitializeItem clears
            // when the transition runs, so this branch stops matching after the first run.
            if (it.Create)
                return true;

            if (it.Object is FloContainer)
            {
                VisLabel vl = it.Object as VisLabel;
                return (vl != null && vl.AxScale == Axis.AxisScale.Ordinal && it.Object.Alpha == 0);
            }
            return false;
        }

        public static bool isData(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            return (it != null) && (it.Object is VisData);
        }

        public static bool isAxis(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            return (it != null) && (it.Object is VisGridLine || it.Object is VisLabel);
        }

        public static bool isFramework(Transition t)
        {
            // Anything that is neither data nor axis counts, including composite transitions and
            // any other non-item transitions.
            return !isData(t) && !isAxis(t);
        }

        public static bool isFadeOut(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            // Equals(0) compares against a boxed int, so it matches the int 0 stored by the
            // Dispose setter but not a target stored as the float 0f.
            return (it != null) && (it["Alpha"] != null)
                && (it["Alpha"].Equals(0));
        }

        public static bool isFadeIn(Transition t)
        {
            ItemTransition it = t as ItemTransition;
            // A fade in is a non-zero Alpha target on an object whose Alpha is currently 0.
            return (it != null) && (it["Alpha"] != null)
                && (it.Object.Alpha == 0) && !it["Alpha"].Equals(0);
        }
    }
}
