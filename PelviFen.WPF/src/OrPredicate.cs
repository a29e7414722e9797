/*
 * Combines predicates into one Predicate that is true as soon as any accepts the value; an empty
 * list yields false.
 */
using System;

namespace PelviFen.WPF
{
	public class OrPredicate<T>
	{
		private Predicate<T>[] predicates;
		
		public OrPredicate(params Predicate<T>[] p) {
			predicates = p;
		}
		
		public bool eval(T x) {
			foreach (Predicate<T> p in predicates) {
				if (p(x)) return true;
			}
			return false;
		}
		
		public static Predicate<T> Or(params Predicate<T>[] p) {
			return new Predicate<T>((new OrPredicate<T>(p)).eval);
		}
	}
}
