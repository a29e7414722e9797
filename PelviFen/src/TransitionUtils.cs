/*
 * Provides TransitionVisitor implementations that walk a transition tree through
 * CompositeTransition.Visit: one sets a common duration, one moves matching children into another
 * transition, and one splits matching item transitions in two so that some properties animate in a
 * separate ItemTransition. Visit passes each child together with its parent composite and descends
 * into nested composites while visit returns true. Each visitor here returns true, so the whole
 * tree is walked unless a call throws.
 */
using System;
using System.Collections.Generic;
using VeldaRia;
using System.Windows.Media.Media3D;

namespace PelviFen
{
    public class SetDuration : TransitionVisitor
    {
        float duration;
        public SetDuration(float dur)
        {
            duration = dur;
        }

        /// <summary>
        /// Only ItemTransitions get the value; a negative duration makes the Duration setter throw
        /// at the first one reached.
        /// </summary>
        public bool visit(Transition t, Transition p)
        {
            ItemTransition it = t as ItemTransition;
            if (it != null)
                it.Duration = duration;
            return true;
        }
    }

    public class TransitionCollector : TransitionVisitor
    {
        Transition coll;
        Predicate<Transition> predicate;
        bool remove = true;

        public TransitionCollector(Transition c, Predicate<Transition> predicate)
        {
            coll = c;
            this.predicate = predicate;
        }

        public bool Remove
        {
            get { return remove; }
            set { remove = value; }
        }

        /// <summary>
        /// Removing t from p while p is being visited works because Visit walks its list from the
        /// end, so the removal does not shift children not yet visited. If coll is a composite, it
        /// is subscribed to t's finish event from this point.
        /// </summary>
        public bool visit(Transition t, Transition p)
        {
            if (predicate(t))
            {
                // With Remove set to false the child stays in p and is also placed in coll, so it
                // belongs to both.
                if (remove)
                    p.RemoveTransition(t);
                coll.AddTransition(t);
            }
            return true;
        }
    }

    public class TransitionSplitter : TransitionVisitor
    {
        Transition coll;
        Predicate<Transition> predicate;
        bool back = true;
        List<String> props;

        public TransitionSplitter(Transition c, Predicate<Transition> predicate, bool back,
            params String[] props)
            : this(c, predicate, back, new List<string>(props))
        {
        }

        public TransitionSplitter(Transition c, Predicate<Transition> predicate, bool back,
            List<String> props)
        {
            coll = c;
            this.predicate = predicate;
            this.back = back;
            this.props = props;
        }

        public bool visit(Transition t, Transition p)
        {
            ItemTransition it = t as ItemTransition;
            if (it == null || !predicate(it))
                // skip over this visitation 
                return true;

            // The new transition copies only the item and duration, so its Delay starts at 0 and
            // its InterpType is Linear.
            ItemTransition st = new ItemTransition(it.Object, it.Duration);

            foreach (String prop in props)
            {
                // With back set, st takes the full target and it keeps the current X while moving
                // the other axes; without it, st moves X alone and it is left unchanged. Example:
                // current (1,2,3), target (4,5,6): back gives it (1,5,6) and st (4,5,6); otherwise
                // st gets (4,2,3).
                if (prop.Equals("X"))
                {
                    if (it["Position"] == null)
                        continue;
                    Vector3D a = it.Object.Position, b;
                    b = (Vector3D)it["Position"];
                    if (back)
                    {
                        st["Position"] = b;
                        it["Position"] = new Vector3D(a.X, b.Y, b.Z);
                    }
                    else
                    {
                        st["Position"] = new Vector3D(b.X, a.Y, a.Z);
                    }
                }
                else if (prop.Equals("Y"))
                {
                    if (it["Position"] == null)
                        continue;
                    Vector3D a = it.Object.Position, b;
                    b = (Vector3D)it["Position"];
                    if (back)
                    {
                        st["Position"] = b;
                        it["Position"] = new Vector3D(b.X, a.Y, b.Z);
                    }
                    else
                    {
                        st["Position"] = new Vector3D(a.X, b.Y, a.Z);
                    }
                }
                else if (prop.Equals("Z"))
                {
                    if (it["Position"] == null)
                        continue;
                    Vector3D a = it.Object.Position, b;
                    b = (Vector3D)it["Position"];
                    if (back)
                    {
                        st["Position"] = b;
                        it["Position"] = new Vector3D(b.X, b.Y, a.Z);
                    }
                    else
                    {
                        st["Position"] = new Vector3D(a.X, a.Y, b.Z);
                    }
                }
                else if (prop.Equals("XZ"))
                {
                    if (it["Position"] == null)
                        continue;
                    // The combined case keeps X and Z together: with back, it moves only Y and st
                    // carries the full target; without back, st moves X and Z and keeps the
                    // current Y.
                    Vector3D a = it.Object.Position, b;
                    b = (Vector3D)it["Position"];
                    if (back)
                    {
                        st["Position"] = b;
                        it["Position"] = new Vector3D(a.X, b.Y, a.Z);
                    }
                    else
                    {
                        st["Position"] = new Vector3D(b.X, a.Y, b.Z);
                    }
                }
                else
                {
                    // Any other property, together with its Init entry, moves from it to st, so
                    // only st animates or initializes it afterwards.
                    if (it[prop] != null)
                    {
                        st[prop] = it[prop];
                        it.Remove(prop);
                    }
                    if (it.Init.ContainsKey(prop))
                    {
                        st.Init[prop] = it.Init[prop];
                        it.Init.Remove(prop);
                    }
                }
            }
            // st is added even when no listed property was present, in which case coll receives a
            // transition with no targets.
            coll.AddTransition(st);
            return true;
        }
    }
}
