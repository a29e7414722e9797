/*
 * A transition with no animation: Run calls the overridable Evaluate hook and then raises finished
 * at once, within the same call.
 */
using System.Diagnostics;

using VeldaRia;

namespace PelviFen.WPF
{
	public class CustomTransition : Transition
	{
		public CustomTransition() : this (0f) {}		
		public CustomTransition(float delay) : base (delay) {}
		
		public override void Run() {
			Debug.WriteLine ("CustomTransition.Run:");
			
			base.Run ();
			
			Evaluate();
			
			OnTransitionFinished();
		}
		
		public virtual void Evaluate() {}
	}
}
