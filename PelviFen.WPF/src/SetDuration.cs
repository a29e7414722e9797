/*
 * Visitor that sets one duration on every item transition it visits and never stops the walk.
 */
namespace PelviFen.WPF
{
	public class SetDuration : TransitionVisitor
	{
		private float duration;
		
		public SetDuration (float dur)
		{
			duration = dur;
		}
		
		public bool visit(Transition t, Transition p) {
			ItemTransition it = t as ItemTransition;
			if (it != null) it.Duration = duration;
			return true;
		}	
	}
}
