/*
 * Defines a tree of animation transitions: leaf ItemTransitions animate one FloObj through a
 * FloAnim, CustomTransitions run code at once, and composites run their children either together
 * or one after another. A composite's Run first pushes delays down through AssignDelays into each
 * child's AccumDelay, and an ItemTransition starts its animation after Delay plus AccumDelay.
 * Completion flows upward: each child added to a composite raises TransitionFinished into the
 * parent's SubTransitionFinished, which counts finished children or starts the next one before
 * raising its own event. Transitioner is a parallel composite that keeps one ItemTransition per
 * item, created on first access.
 */
using System;
using System.Collections.Generic;
using VeldaRia;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace PelviFen
{
    /// <summary>
    /// Base for leaves and composites; the collection members throw here, so only composites
    /// support Count, GetIndex, AddTransition and RemoveTransition.
    /// </summary>
    public class Transition
    {
        /// <summary>
        /// delay is the transition's own wait; accumDelay is written by the parent's AssignDelays
        /// and holds the inherited delays plus any DelayFunc offset.
        /// </summary>
        protected float delay;
        protected float accumDelay = 0;
        public delegate void Listener(Transition trans);
        public event Listener TransitionFinished;

        protected Transition(float delay)
        {
            this.delay = delay;
        }

        protected Transition()
            : this(0)
        {
        }

        public float Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        public float AccumDelay
        {
            get { return accumDelay; }
            set { accumDelay = value; }
        }

        protected virtual void OnTransitionFinished()
        {
            if (TransitionFinished != null)
            {
                TransitionFinished(this);
            }
        }

        /// <summary>
        /// Does nothing and raises no finish event; each subclass decides when TransitionFinished
        /// fires.
        /// </summary>
        public virtual void Run()
        {
        }

        public virtual int Count()
        {
            throw new Exception("Unsupported Operation");
        }

        public virtual int GetIndex(Transition t)
        {
            throw new Exception("Unsupported Operation");
        }

        public virtual void AddTransition(Transition t)
        {
            throw new Exception("Unsupported Operation");
        }

        public virtual void RemoveTransition(Transition t)
        {
            throw new Exception("Unsupported Operation");
        }

        /// <summary>
        /// A leaf has no children, so it accepts any visitor and reports success.
        /// </summary>
        public virtual bool Visit(TransitionVisitor tv)
        {
            return true;
        }
    }

    public abstract class CompositeTransition : Transition
    {

        protected List<Transition> transitions = new List<Transition>();
        /// <summary>
        /// Called with each child and this composite during AssignDelays to add a per-child offset;
        /// null means no extra offset.
        /// </summary>
        public DelayFunction DelayFunc = null;

        protected CompositeTransition(float delay)
            : base(delay)
        {
        }

        protected CompositeTransition()
            : base(0)
        {
        }

        protected CompositeTransition(params Transition[] trans)
            : base(0)
        {
            foreach (Transition t in trans)
            {
                // Empty composites are dropped. The order of the test matters: Count throws on a
                // leaf, so it is called only once t is known to be a composite.
                if (!(t is CompositeTransition) || t.Count() > 0)
                    AddTransition(t);
            }
        }

        public override void AddTransition(Transition t)
        {
            if (t != null)
            {
                transitions.Add(t);
                // Subscribing here is what lets the composite learn that a child finished; a child
                // added twice is stored and subscribed twice.
                t.TransitionFinished += SubTransitionFinished;
            }
        }

        public override void RemoveTransition(Transition t)
        {
            if (t != null)
            {
                // List.Remove drops only the first occurrence, and one handler is unsubscribed to
                // match.
                transitions.Remove(t);
                t.TransitionFinished -= SubTransitionFinished;
            }
        }

        public override bool Visit(TransitionVisitor tv)
        {
            // Walking from the end lets a visitor remove the child it is given from this list
            // without skipping the remaining ones. A child is descended into only after visit
            // accepted it, and false from any level stops the whole walk.
            int i = transitions.Count;
            while (--i >= 0)
            {
                Transition t = transitions[i];
                if (tv.visit(t, this))
                {
                    if (t is CompositeTransition && !t.Visit(tv))
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        protected virtual void SubTransitionFinished(Transition t)
        {
        }

        public override int Count()
        {
            return transitions.Count;
        }

        public override int GetIndex(Transition t)
        {
            return transitions.IndexOf(t);
        }

        /// <summary>
        /// Delays are reassigned on every Run, so changes to Delay, AccumDelay or DelayFunc between
        /// runs take effect.
        /// </summary>
        public override void Run()
        {
            base.Run();
            AssignDelays();
        }

        protected abstract void AssignDelays();
    }

    public class ParallelTransition : CompositeTransition
    {
        private int transRunning;

        public ParallelTransition()
            : this(0)
        {
        }

        public ParallelTransition(float delay)
            : base(delay)
        {
        }

        public ParallelTransition(params Transition[] trans)
            : base(trans)
        {
        }

        public override void Run()
        {
            // An empty parallel transition finishes at once, without preview or delay assignment;
            // returning here also keeps PreviewTransitions from reading transitions[0] of an empty
            // list.
            if (transitions.Count == 0)
            {
                OnTransitionFinished();
                return;
            }

            this.PreviewTransitions();
            base.Run();
            // The counter is set before any child runs, so a child that finishes synchronously,
            // such as a CustomTransition, cannot bring it to 0 before the others have started.
            lock (this)
            {
                transRunning = transitions.Count;
                foreach (Transition t in transitions)
                {
                    t.Run();
                }
            }
        }
        /// <summary>
        /// Shows data about the transition through a form.
        /// </summary>
        void PreviewTransitions()
        {
            // Only the first child decides whether the preview is shown, through the primary view
            // of its item; the two dialogs are shown one after the other before delays are
            // assigned and the children run.
            Transition t = transitions[0];
            if (t is ItemTransition)
            {
                ItemTransition it = (ItemTransition)t;
                FloView fv = it.TheItem.PrimaryView;
                if (fv != null && fv.PreviewTransitions)
                {
                    ShowTransitions st = new ShowTransitions(transitions, true);
                    st.ShowDialog();
                    st = new ShowTransitions(transitions, false);
                    st.ShowDialog();
                }
            }
        }

        protected override void SubTransitionFinished(Transition t)
        {
            bool allFinished = false;
            lock (this)
            {
                // The counter is changed under the same lock that Run holds while starting
                // children; the finish event is raised after the lock is released.
                allFinished = (--transRunning) == 0;
            }
            if (allFinished)
            {
                OnTransitionFinished();
            }
        }

        protected override void AssignDelays()
        {
            foreach (Transition t in transitions)
            {
                // Each child starts after this transition's own delay and everything it inherited,
                // plus its DelayFunc offset. Example: Delay 0.5, AccumDelay 1 and an offset of 0.2
                // give the child AccumDelay 1.7, on top of the child's own Delay.
                t.AccumDelay = Delay + AccumDelay;
                if (DelayFunc != null)
                {
                    t.AccumDelay += DelayFunc(t, this);
                }
            }
        }
    }

    public class SeriesTransition : CompositeTransition
    {
        /// <summary>
        /// Index of the child now running; reset by Run and advanced by each finish event.
        /// </summary>
        private int transIdx;

        public SeriesTransition()
            : base(0)
        {
        }

        public SeriesTransition(float delay)
            : base(delay)
        {
        }

        public SeriesTransition(params Transition[] trans)
            : base(trans)
        {
        }

        public override void Run()
        {
            base.Run();
            transIdx = 0;
            if (transitions.Count > 0)
            {
                transitions[0].Run();
            }
            else
            {
                OnTransitionFinished();
            }
        }

        protected override void SubTransitionFinished(Transition t)
        {
            // The finished child is not checked; each finish event moves on to the next child.
            // With three children, the third finish event raises this transition's own finish
            // event.
            if (++transIdx < transitions.Count)
            {
                transitions[transIdx].Run();
            }
            else
            {
                OnTransitionFinished();
            }
        }

        protected override void AssignDelays()
        {
            foreach (Transition t in transitions)
            {
                // Later children start only when the previous one finishes, so they get just their
                // DelayFunc offset; the inherited delay is added to the first child alone, so the
                // sequence waits for it once.
                t.AccumDelay = 0;
                if (DelayFunc != null)
                {
                    t.AccumDelay += DelayFunc(t, this);
                }
            }
            if (transitions.Count > 0)
                transitions[0].AccumDelay += Delay + AccumDelay;
        }
    }

    public class CustomTransition : Transition
    {
        public CustomTransition()
            : this(0)
        {
        }

        public CustomTransition(float delay)
            : base(delay)
        {
        }

        /// <summary>
        /// Evaluate runs and the finish event fires synchronously inside Run; Delay and AccumDelay
        /// are not used.
        /// </summary>
        public override void Run()
        {
            base.Run();
            Evaluate();
            OnTransitionFinished();
        }

        public virtual void Evaluate()
        {
        }
    }


    public class ItemTransition : Transition
    {
        protected float duration;
        protected FloObj item;
        protected FloAnim anim;
        protected bool dispose = false;
        protected InterpolatorType interpType = InterpolatorType.Linear;

        /// <summary>
        /// init values are applied to the item directly before the animation starts, props are
        /// animation targets, and post values are applied once the animation completes; init and
        /// post are created only on first access through Init and Post.
        /// </summary>
        private Dictionary<String, Object> init = null;
        private Dictionary<String, Object> props = new Dictionary<String, Object>();
        private Dictionary<String, Object> post = null;

        public ItemTransition(FloObj item)
            : this(item, 0, 0)
        {
        }

        public ItemTransition(FloObj item, float duration)
            : this(item, duration, 0)
        {
        }

        public ItemTransition(FloObj item, float duration, float delay)
            : base(delay)
        {
            if (item == null)
            {
                throw new Exception("Transition item must not be null.");
            }
            this.item = item;
            Duration = duration;
        }

        public FloObj TheItem
        {
            get { return item; }
        }

        public FloAnim TheAnimation
        {
            get { return anim; }
        }

        public float Duration
        {
            get { return duration; }
            set
            {
                // Zero is allowed; a negative value throws here and therefore also from the
                // constructors, SetDuration and Transitioner.Duration.
                if (value < 0)
                    throw new Exception("Duration must be greater than or equal to zero.");
                duration = value;
            }
        }

        public bool Create
        {
            get { return (item is VisData) ? ((VisData)item).NewItem : false; }
        }

        public bool Dispose
        {
            get { return dispose; }
            set
            {
                dispose = value;
                // Disposing implies fading out: the Alpha target becomes the int 0, which
                // isFadeOut matches.
                if (dispose)
                    this["Alpha"] = 0;
            }
        }

        public InterpolatorType InterpType
        {
            get
            {
                return interpType;
            }
            set
            {
                interpType = value;
            }
        }

        public FloObj Object
        {
            get { return item; }
        }

        public override void Run()
        {
            base.Run();
            // InitializeItem must come before CreateAnimation: it can add a Shape target to props
            // and it places newborn data items before their keyframes are built.
            InitializeItem();

            FloAnim anim = CreateAnimation();
            // The animation waits for this transition's own delay plus what the parent assigned in
            // AssignDelays.
            anim.Delay = delay + accumDelay;
            anim.StartAnimation();
            this.anim = anim;
        }

        private void TransitionEnd(Object sender, EventArgs e)
        {
            // Listeners are notified before post values are applied and before a disposed item is
            // disposed, so they still see the item as it was at the end of the animation.
            OnTransitionFinished();

            if (post != null)
            {
                foreach (KeyValuePair<String, Object> pair in post)
                {
                    String key = pair.Key;
                    Object value = pair.Value;
                    switch (key)
                    {
                        // Only Alpha is supported as a post value, and the item must be a
                        // FloShape; any other key throws after the finish event has already been
                        // raised.
                        case "Alpha":
                            ((FloShape)item).Alpha = FloUtils.GetByte(value);
                            break;

                        default:
                            throw new Exception("Unknown post property type: "
                                + pair.Key + ", " + pair.Value.GetType());
                    }
                }
            }

            if (dispose)
            {
                item.Dispose();
            }
        }

        public Dictionary<String, Object> Init
        {
            get
            {
                if (init == null)
                    init = new Dictionary<String, Object>();
                return init;
            }
        }

        public Dictionary<String, Object> Post
        {
            get
            {
                if (post == null)
                    post = new Dictionary<String, Object>();
                return post;
            }
        }

        public Dictionary<String, Object> Props
        {
            get { return props; }
        }

        public Object this[String name]
        {
            // A missing property reads as null, which callers use to test whether a target exists.
            get { return (props.ContainsKey(name) ? props[name] : null); }
            set
            {
                // Only Point3D and Vector3D values are checked, and the Debug.Assert checks run
                // only in builds with DEBUG defined.
                ValidateValue(value);
                props[name] = value;
            }
        }

        private void ValidateValue(Object value)
        {
            if (value is Point3D)
            {
                Point3D p = (Point3D)value;
                ValidateDouble(p.X);
                ValidateDouble(p.Y);
                ValidateDouble(p.Z);
            }
            else if (value is Vector3D)
            {
                Vector3D v = (Vector3D)value;
                ValidateDouble(v.X);
                ValidateDouble(v.Y);
                ValidateDouble(v.Z);

            }
        }

        private void ValidateDouble(double dbl)
        {
            Debug.Assert(!double.IsInfinity(dbl));
            Debug.Assert(!double.IsNaN(dbl));
        }

        public bool HasProperty(String name)
        {
            return props.ContainsKey(name);
        }

        public bool Remove(String name)
        {
            return props.Remove(name);
        }

        /// <summary>
        /// Converts a boxed int, float or double; any other boxed type fails the final unboxing
        /// cast with an InvalidCastException.
        /// </summary>
        private double ObjToDouble(Object obj)
        {
            if (obj is int)
            {
                return (int)obj;
            }
            if (obj is float)
            {
                return (float)obj;
            }
            else
                return (double)obj;
        }

        /// <summary>
        /// Creates and returns the item's animation.
        /// Does not start the Animation.
        /// </summary>
        protected FloAnim CreateAnimation()
        {
            // The item must implement IEasyToAnimate or the cast throws. Completion is wired to
            // TransitionEnd before keyframes are added, and every keyframe uses this transition's
            // duration.
            FloAnim anim = new FloAnim((IEasyToAnimate)item);
            anim.InitAnimation();
            anim.Completed += TransitionEnd;

            foreach (KeyValuePair<String, Object> pair in props)
            {
                String key = pair.Key;
                Object value = pair.Value;

                switch (key)
                {
                    // The Rotation property is animated through the Orientation keyframe and must
                    // hold a Quaternion.
                    case "Rotation":
                        anim.AddKeyframe("Orientation", (Quaternion)value, duration);
                        break;

                    case "ZRotation":
                        anim.AddKeyframe("ZRotation", ObjToDouble(value), duration);
                        break;

                    case "Position":
                        anim.AddKeyframe("Position", (Vector3D)value, duration);
                        // The interpolator type is applied only when a Position target exists.
                        anim.SetPositionInterpType(interpType);
                        break;

                    case "Aspect":
                        anim.AddKeyframe("Aspect", (Vector3D)value, duration);
                        break;

                    case "Scale":
                        anim.AddKeyframe("Scale", (Vector3D)value, duration);
                        break;

                    case "Shape":
                        anim.AddCustomKeyframe("ShapeType", (ShapeType)value, duration);
                        break;

                    // Other keys are animated by value type, in the order Color, Vector3D, float,
                    // int; a double or any other type throws.
                    default:
                        if (value is Color)
                        {
                            anim.AddKeyframe(key, (Color)value, duration);
                        }
                        else if (value is Vector3D)
                        {
                            anim.AddKeyframe(key, (Vector3D)value, duration);
                        }
                        else if (value is float)
                        {
                            anim.AddKeyframe(key, (float)value, duration);
                        }
                        else if (value is int)
                        {
                            anim.AddKeyframe(key, (int)value, duration);
                        }
                        else
                        {
                            throw new Exception("Unknown property type: "
                                + pair.Key + ", " + pair.Value.GetType());
                        }
                        break;
                }
            }
            return anim;
        }

        protected void InitializeItem()
        {
            //  Set initial settings for newborns.
            VisData vd = item as VisData;

            // A newborn data item starts invisible and already at its target Position, and the
            // flag is cleared so that Create and isNew report false afterwards.
            if (vd != null && vd.NewItem)
            {
                vd.Alpha = 0;
                if (this["Position"] != null)
                    vd.Position = (Vector3D)this["Position"];
                vd.NewItem = false;
            }

            if (init != null)
            {
                foreach (KeyValuePair<String, Object> pair in init)
                {
                    String key = pair.Key;
                    Object value = pair.Value;

                    // The four transform keys leave the shape alone; every other init key marks
                    // the shape as affected.
                    bool setShape = true;
                    switch (key)
                    {
                        case "Rotation":
                            item.Orientation = (Quaternion)value;
                            setShape = false;
                            break;

                        case "Position":
                            item.Position = (Vector3D)value;
                            setShape = false;
                            break;

                        case "Aspect":
                            item.Aspect = (Vector3D)value;
                            setShape = false;
                            break;

                        case "Scale":
                            item.Scale = (Vector3D)value;
                            setShape = false;
                            break;

                        // These keys require a FloShape item and a boxed float value; a boxed
                        // double or int fails the cast.
                        case "XValue":
                            ((FloShape)item).XValue = (float)value;
                            break;

                        case "YValue":
                            ((FloShape)item).YValue = (float)value;
                            break;

                        case "PieScale":
                            ((FloShape)item).PieScale = (float)value;
                            break;

                        case "PieAngle":
                            ((FloShape)item).PieAngle = (float)value;
                            break;

                        case "PieYOffset":
                            ((FloShape)item).PieYOffset = (float)value;
                            break;

                        case "AreaYLowerOffset":
                            ((FloShape)item).AreaYLowerOffset = (float)value;
                            break;

                        case "AreaYOffset":
                            ((FloShape)item).AreaYOffset = (float)value;
                            break;

                        case "LineYOffset":
                            ((FloShape)item).LineYOffset = (float)value;
                            break;

                        case "LineThickness":
                            ((FloShape)item).LineThickness = (float)value;
                            break;

                        case "Alpha":
                            ((FloShape)item).Alpha = FloUtils.GetByte(value);
                            break;

                        case "DeferNewMesh":
                            ((FloShape)item).DeferNewMesh = (bool)value;
                            break;

                        default:
                            throw new Exception("Unknown init property type: "
                                + pair.Key + ", " + pair.Value.GetType());
                    }
                    // When a non-transform init key was applied and no Shape target exists, the
                    // current ShapeType becomes a Shape target, so CreateAnimation adds a Shape
                    // keyframe for it; the item must be a FloShape here.
                    if (setShape && !props.ContainsKey("Shape"))
                        this["Shape"] = ((FloShape)item).ShapeType;
                }
            }
        }
    }
    public class Transitioner : ParallelTransition
    {
        /// <summary>
        /// Maps each item to the single ItemTransition that the indexer created for it.
        /// </summary>
        Dictionary<FloObj, ItemTransition> lookup;

        private float duration;

        public float Duration
        {
            get { return duration; }
            // Stores the default for transitions created later, then overwrites the duration of
            // every existing item child.
            set
            {
                duration = value;
                foreach (Transition t in transitions)
                {
                    ItemTransition it = t as ItemTransition;
                    if (it != null)
                        it.Duration = value;
                }
            }
        }

        public Transitioner()
            : this(1, 0)
        {
        }

        public Transitioner(float duration)
            : this(duration, 0)
        {
        }

        /// <summary>
        /// The parameterless ParallelTransition constructor runs first, so Delay is set here
        /// afterwards; Transitioner() uses a default duration of 1 and a delay of 0.
        /// </summary>
        public Transitioner(float defaultDuration, float delay)
        {
            if (defaultDuration < 0)
                throw new Exception("Duration value must be >= 0.");
            lookup = new Dictionary<FloObj, ItemTransition>();
            duration = defaultDuration;
            this.Delay = delay;
        }

        public ItemTransition this[FloObj item]
        {
            get
            {
                // Reading an item that has no transition yet creates one with the default duration
                // and adds it as a child, so the indexer getter changes the set of children.
                if (lookup.ContainsKey(item))
                {
                    return lookup[item];
                }
                else
                {
                    ItemTransition it = new ItemTransition(item, duration);
                    AddTransition(it);
                    lookup[item] = it;
                    return it;
                }
            }
        }

        public void Transfer(Transition t)
        {
            // Children are added to t without being removed here, so they stay in this
            // Transitioner and its lookup; if t is a composite, both composites are subscribed to
            // their finish events. A leaf t throws on the first child.
            foreach (Transition it in transitions)
            {
                t.AddTransition(it);
            }
        }
    }

}
