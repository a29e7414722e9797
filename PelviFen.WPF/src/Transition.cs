using System;
using System.Diagnostics;
using System.Windows;

using VeldaRia;

namespace PelviFen.WPF
{	
	/// <summary>
	/// Base class for transitions
	/// </summary>
	public class Transition
	{		
		/// <summary>
		/// Shared by all instances, so only one top-level transition runs at a time; a parentless
		/// Run aborts whichever one is stored here.
		/// </summary>
		protected static Transition currentRootTransition=null;    // Transition at the top of the Transition tree

		/// <summary>
		/// Callback type for listener interface for transition events
		/// </summary>
		public delegate void Listener(Transition trans);
		/// <summary>
		/// Listener interface for transition events
		/// </summary>
		public event Listener TransitionFinished;

		protected Transition parent=null;
		/// <summary>
		/// Parent transition
		/// </summary>
		public Transition Parent
		{
			set { SetParent(value); }
			get { return parent; }
		}  
	
        protected float delay;
        /// <summary>
        /// Delay in seconds before this transition starts, relative to its parent.
        /// </summary>
        public float Delay { set { delay = value; } get { return delay; } }
        protected float accumDelay;
        /// <summary>
        /// Delay in seconds before this transition starts, relative to the root transition.
        /// </summary>
        public float AccumDelay { set { accumDelay = value; } get { return accumDelay; } }   
        protected Transition(float delay) { this.delay = delay; }

		protected Transition() : this(0) { }
		
		private void SetParent(Transition value)
		{
			// A parent can be set only once. Null is always accepted, so a transition must be
			// detached before it gets another parent, even the same one.
			if (value != null && parent != null)
                throw new Exception("Transition already has a parent");

			parent = value;
		}
        
		/// <summary>
		/// Aborts all transitions and fires OnTransitionFinished for each (once).
		/// </summary>
		public virtual void Abort()
		{  		
		}
        
		/// <summary>
		/// Fires listener event - to be called after transition has finished all its actions.
		/// </summary>
		protected virtual void OnTransitionFinished()
		{		
			if (TransitionFinished != null)			
                TransitionFinished(this);
            // Listeners run before the root is cleared. If one of them runs a new root transition,
            // this one is aborted first, and the check then leaves the new root in place.
            if (currentRootTransition == this)
                currentRootTransition = null;
		}
		
		/// <summary>
		/// Run the transition - to be overridden
		/// </summary>
		public virtual void Run()
		{
			// Only parentless transitions become the root; for a child this base Run does nothing.
			if (parent == null)
			{				

                if (currentRootTransition != null)
                {
                    Debug.WriteLine("*** aborting active transition: "+currentRootTransition.ToString());
                    // Running the current root again also reaches here, aborting it before it is
                    // stored once more.
                    currentRootTransition.Abort();
                }
			    currentRootTransition = this;
            
            }
        }

		/// <summary>
		/// Count the number of child transitions - to be overridden by inheriting class
		/// </summary>
		public virtual int Count()  {  throw new Exception("Unsupported Operation"); }
		
		/// <summary>
		/// Get the index of the given child transition - to be overridden by inheriting class
		/// </summary>
		public virtual int GetIndex(Transition t)  { throw new Exception("Unsupported Operation"); }
		
		/// <summary>
		/// Add the given child transition - to be overridden by inheriting class
		/// </summary>
		public virtual void AddTransition(Transition t)  {  throw new Exception("Unsupported Operation");  }
		
		/// <summary>
		/// Remove the given child transition - to be overridden by inheriting class
		/// </summary>
		public virtual void RemoveTransition(Transition t)  {  throw new Exception("Unsupported Operation");  }	        

        /// <summary>
        /// Visitor method
        /// </summary>
        public virtual bool Visit(TransitionVisitor tv)  {  return true;  }        
    }
}
