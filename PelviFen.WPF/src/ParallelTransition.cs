/*
 * Runs all children at once and finishes when the last of them reports finished, counting
 * completions under a lock.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using VeldaRia;

namespace PelviFen.WPF
{
	public class ParallelTransition : CompositeTransition
	{
		private int transRunning;
		
		public ParallelTransition () : this (0.0f) {}
		public ParallelTransition (float delay) : base(delay){}
		public ParallelTransition (params Transition[] trans) : base(trans){}
		
		public override void Run()
		{
			Debug.WriteLine ("ParallelTransition.Run: count=" + transitions.Count);
			
			// An empty group finishes at once without base Run or delay assignment.
			if (transitions.Count == 0) {
				OnTransitionFinished ();
			}
			
			else {
				// If the first child's view asks for it, two modal dialogs show the children
				// first, blocking Run until both close.
				PreviewTransitions ();
				 
				base.Run();
			
				lock (this) {
					// The counter is set before any child runs, so a child that finishes inside
					// its own Run, as a CustomTransition does, decrements a full count instead of
					// reaching zero early.
					transRunning = transitions.Count;
					foreach(Transition t in transitions) {
						t.Run();
					}
				}
			}
		}
		
		private void PreviewTransitions() {
			Transition t1 = transitions[0];
			
			if (t1 is ItemTransition) {
				ItemTransition it = (ItemTransition) t1;
				FloView v = it.TheItem.PrimaryView;
				
				if (v != null && v.PreviewTransitions) {
					ShowTransitions st = new ShowTransitions (transitions, true);
					st.ShowDialog ();
					st = new ShowTransitions (transitions, false);
					st.ShowDialog ();
				}
			}
		}
		
		protected override void SubTransitionFinished(Transition t) {
			bool finished = false;
			lock(this) {
				finished = --transRunning == 0;
			}
			if (finished) {
				OnTransitionFinished();
			}
		}
		
		protected override void AssignDelays () {
			foreach (Transition t in transitions) {
				// Each child starts from the group's own plus accumulated delay, and the delay
				// function may add a per-child offset to stagger them.
				t.AccumDelay = (Delay + AccumDelay);
				if (DelayFunc != null) {
					t.AccumDelay += DelayFunc (t, this);
				}			
			}
		}
	}
}
