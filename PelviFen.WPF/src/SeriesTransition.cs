/*
 * Runs children one after another: each child's finish starts the next child, and the last child's
 * finish ends the group.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PelviFen.WPF
{
	public class SeriesTransition : CompositeTransition
	{
		private int transIdx;
		
		public SeriesTransition () : base (0.0f) {}
		public SeriesTransition (float delay) : base (delay) {}
		public SeriesTransition (params Transition[] trans) : base (trans){}

		public override void Run()
		{
			Debug.WriteLine ("SeriesTransition.Run: count=" + transitions.Count);
			base.Run ();
			// Reset on every Run so a rerun starts again from the first child.
			transIdx = 0;
			if (transitions.Count > 0) {
				transitions[0].Run();
			} else {
				OnTransitionFinished();
			}
		}
		
		protected override void SubTransitionFinished(Transition t) {
			if (++transIdx < transitions.Count) {
				transitions[transIdx].Run();
			} else {
				OnTransitionFinished();
			}
		}
		
		protected override void AssignDelays() {
			foreach (Transition t in transitions) {
				t.AccumDelay = 0;
				if (DelayFunc != null) {
					t.AccumDelay += DelayFunc (t, this);
				}			
			}
			// Only the first child carries the group's own and accumulated delay; later children
			// start when their predecessor finishes, so they get only the delay function's offset.
			if (transitions.Count > 0) transitions[0].AccumDelay += Delay + AccumDelay;
		}
	}
}
