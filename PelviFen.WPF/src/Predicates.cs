/*
 * Named predicates over transitions, used to select parts of a transition tree by the kind of item
 * and how its Alpha changes. A transition that is not an ItemTransition fails every test except
 * True and IsFramework. The delegates can be passed to collectors and splitters or combined with
 * AndPredicate and OrPredicate.
 */
using System;
using System.Windows.Forms;
using VeldaRia;

namespace PelviFen.WPF
{
	public class Predicates
	{
		public static Predicate<Transition> True = new Predicate<Transition> (isTrue);
		public static Predicate<Transition> IsDispose = new Predicate<Transition> (isDispose);
		public static Predicate<Transition> IsNew = new Predicate<Transition> (isNew);
		public static Predicate<Transition> IsData = new Predicate<Transition> (isData);
		public static Predicate<Transition> IsAxis = new Predicate<Transition> (isAxis);
		public static Predicate<Transition> IsFramework = new Predicate<Transition> (isFramework);
		public static Predicate<Transition> IsFadeOut = new Predicate<Transition> (isFadeOut);
		public static Predicate<Transition> IsFadeIn = new Predicate<Transition> (isFadeIn);
		
		public static bool isTrue(Transition t) {
			return true;
		}
		
		public static bool isDispose (Transition t) {
			ItemTransition it = t as ItemTransition;
			if (it == null || !it.Dispose) return false;
			// A disposed label counts only on an ordinal axis, and a disposed grid line never
			// does.
			if (it.Object is VisLabel)		return (it.Object as VisLabel).AxScale == Axis.AxisScale.Ordinal;
			else if (it.Object is VisGridLine)	return false;
			else							return true;
		}
	
		public static bool isNew (Transition t) {
			ItemTransition it = t as ItemTransition;			
			if (it == null) return false;
			if (it.Create) return true;
			else if (it.Object is FloContainer) {
				VisLabel label = it.Object as VisLabel;
				return label != null && label.AxScale == Axis.AxisScale.Ordinal && it.Object.Alpha == 0;
			}
			else return false;			
		}
		
		public static bool isData (Transition t) {
			ItemTransition it = t as ItemTransition;
			return it != null && it.Object is VisData;
		}
		
		public static bool isAxis (Transition t) {
			ItemTransition it = t as ItemTransition;
			return it != null && (it.Object is VisGridLine || it.Object is VisLabel);
		}
		
		public static bool isFramework (Transition t) {
			return (!isData (t) && !isAxis (t));
		}
		
		public static bool isFadeOut (Transition t) {
			ItemTransition it = t as ItemTransition;
			// Equals(0) matches only a boxed int zero, the form the Dispose setter stores; a float
			// or byte zero target does not match.
			return it != null && (it["Alpha"] != null) && it["Alpha"].Equals (0);
		}
		
		public static bool isFadeIn (Transition t) {
			ItemTransition it = t as ItemTransition;
			// Fade-in means the item is fully transparent now and has an Alpha target other than
			// int zero.
			return it != null && (it["Alpha"] != null) && it.Object.Alpha == 0 && !it["Alpha"].Equals (0);
		}		
	}

}
