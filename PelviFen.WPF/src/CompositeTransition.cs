/*
 * Base for transitions that group child transitions. Adding a child makes this its Parent and
 * subscribes the child's finished event to SubTransitionFinished, which subclasses override to
 * decide when the group ends. Run calls the base Run and then AssignDelays, where each subclass
 * spreads start delays over its children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using VeldaRia;

namespace PelviFen.WPF
{
	public abstract class CompositeTransition : Transition
	{
		/// <summary>
		/// Optional per-child offset that AssignDelays adds to each child; null means no offset.
		/// </summary>
		public DelayFunction DelayFunc = null;
		protected List<Transition> transitions = new List<Transition>();
		
		protected CompositeTransition (float delay) : base(delay) {}
		protected CompositeTransition () : base (0f) {}
		protected CompositeTransition (params Transition[] trans) : base (0f) {
			foreach (Transition t in trans) {
				// A composite child with no children of its own is dropped; any other child is
				// added.
				if (!(t is CompositeTransition) || t.Count () > 0) AddTransition (t);
			}
		}
		
		public override void Abort ()
		{
			base.Abort ();
			Debug.WriteLine ("Composite Transition aborted...");
			foreach (Transition t in transitions) {
				t.Abort ();
			}
		}
		
		public override void AddTransition(Transition t) {
			if (t != null) {
				t.Parent = this;
				transitions.Add(t);
				t.TransitionFinished += new Transition.Listener (SubTransitionFinished);
			}
		}

		public override void RemoveTransition(Transition t) {
			if (t != null) {
				t.Parent = null;
				transitions.Remove(t);
				// The removed handler matches the one added in AddTransition, since delegates
				// compare by target and method.
				t.TransitionFinished -= new Transition.Listener (SubTransitionFinished);
			}
		}
		
		protected abstract void AssignDelays();
		
		public override bool Visit(TransitionVisitor tv) {
			int i;
			// Children are walked from last to first, so a visitor may remove the current child
			// without skipping any unvisited ones. The walk descends into a composite child only
			// after the visitor accepts it, and a false anywhere stops the whole walk.
			for (i = transitions.Count; --i >= 0; ) {
				Transition t = transitions[i];
				if (tv.visit(t, this)) {
					if (t is CompositeTransition) {
						if (!t.Visit (tv)) return false;
					}
				} else {
					return false;
				}
			}
			return true;			
		}
		
		protected virtual void SubTransitionFinished(Transition t) {
		}
		
		public override int Count() {
			return transitions.Count;
		}

		public override int GetIndex(Transition t) {
			return transitions.IndexOf(t);
		}
		
		public override void Run() {
			base.Run ();
			// Delays are reassigned on every run from the group's current Delay and AccumDelay.
			AssignDelays ();
		}
	}
}
