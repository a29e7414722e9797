/*
 * Visitor that puts every transition matching the predicate into a collecting transition, taking
 * it out of its parent unless Remove is false.
 */
using System;
using System.Windows.Forms;

namespace PelviFen.WPF
{
	public class TransitionCollector : TransitionVisitor
	{
		private Transition coll;
		private Predicate<Transition> predicate;
		private bool remove = true;
		
		public bool Remove {
			get { return remove; }
			set { remove = value; }
		}
		
		public TransitionCollector (Transition c, Predicate<Transition> predicate)
		{
			this.coll = c;
			this.predicate = predicate;
		}
		
		public bool visit(Transition t, Transition p) {
			if (predicate(t)) {
				// Removal works during Visit because the parent walks its children from the end;
				// with removal off, the transition stays in the old parent's list but
				// AddTransition still makes the collector its Parent.
				if (remove) p.RemoveTransition(t);
				coll.AddTransition(t);
			}
			
			return true;
		}	
	}
}
