using System;
using System.Collections.Generic;
using System.Windows.Threading;
using VeldaRia;

namespace PelviFen.WPF
{
    /// <summary>
    /// Convenience class to allow multiple item transitions to be set up incrementally before initiating.
    /// </summary>
    public class Transitioner : ParallelTransition
    {
        /// <summary>
        /// Holds one ItemTransition per item, so repeated indexer calls configure the same child.
        /// </summary>
        Dictionary<FloObj, ItemTransition> lookup;  // lookup table for quick retrieval of previously-created ItemTransitions

        float duration=0;  // cache the default duration
        /// <summary>
        /// Overwrites the duration of every existing item child, including ones changed
        /// individually.
        /// </summary>
        public float Duration { set { duration = value; foreach (Transition t in transitions) { ItemTransition it = t as ItemTransition; if (it != null) it.Duration = value; } } get { return duration; } }

        /// <summary>
        /// Construct with default duration 1 second.
        /// </summary>
        public Transitioner() : this(1) { }

        /// <summary>
        /// Construct with specified default duration
        /// </summary>
        public Transitioner(float duration) : this(duration,0) { }

        public Transitioner(float defaultDuration, float delay)
        {            
            // Zero is accepted; the delay is not checked.
            if (defaultDuration < 0) throw new Exception("Duration value must be >= 0.");
            
            lookup = new Dictionary<FloObj, ItemTransition>();
            
            duration = defaultDuration;
            Delay = delay;            
        }
        
        public ItemTransition this[FloObj item]
        {  
            get 
            {  
                // First access creates a child with the current default duration; a null item
                // throws from the dictionary.
                if (lookup.ContainsKey(item))
                    return lookup[item];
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
            // Children stay in this transition and in the lookup; nothing is removed here.
            foreach (Transition sub in transitions)
                t.AddTransition(sub);
        }

        
    }
}
