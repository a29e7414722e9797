/*
 * Combines predicates into one Predicate that is true only when each accepts the value, stopping
 * at the first rejection; an empty list yields true.
 */
using System;

namespace PelviFen.WPF
{
	public class AndPredicate<T>
	{
		private Predicate<T>[] predicates;
		
		public AndPredicate(params Predicate<T>[] p) {
			predicates = p;
		}
		
		public bool eval(T x) {
			foreach (Predicate<T> p in predicates) {
				if (!p(x)) return false;
			}
			return true;
		}
		
		public static Predicate<T> And(params Predicate<T>[] p) {
			return new Predicate<T>((new AndPredicate<T>(p)).eval);
		}
	}
}
