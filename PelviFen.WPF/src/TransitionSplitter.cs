/*
 * Visitor that splits each matching item transition in two: it builds a second transition on the
 * same item, moves the named parts into it, and adds it to a collecting transition. The names X,
 * Y, Z and XZ divide the Position move by axis; any other name moves that property's target and
 * init value. With back set, the original moves only the other axes and the new transition
 * completes the full move; otherwise the original keeps the full target and the new one moves only
 * the named axes from the item's current position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;

namespace PelviFen.WPF
{
	public class TransitionSplitter : TransitionVisitor
	{
		private Transition coll;
		private Predicate<Transition> predicate;
		private List<String> props;
		private bool back = true;
		
		public TransitionSplitter (Transition c, Predicate<Transition> predicate, bool back, params String[] props) 
			: this (c, predicate, back, new List<String> (props)) {}
		
		public TransitionSplitter (Transition c, Predicate<Transition> predicate, bool back, List<String> props)
		{
			coll = c;
			this.predicate = predicate;
			this.back = back;
			this.props = props;
		}
		
		public bool visit(Transition t, Transition p) {
			ItemTransition it = t as ItemTransition;
			if (it == null || !predicate (it)) return true;
			
			// The new transition copies only the item and duration, not the delay, interpolation
			// or dispose setting.
			ItemTransition t2 = new ItemTransition (it.Object, it.Duration);
			Vector3D start, end;

			foreach (String s in props) {
				if (s.Equals ("X")) {
					if (it["Position"] == null) {
						continue;
					}
					start = it.Object.Position;
					end = (Vector3D)it["Position"];
					// Example for X with start (0,0,0) and end (5,3,0): with back the original
					// goes to (0,3,0) and the new one to (5,3,0); without back the new one goes to
					// (5,0,0).
					if (back) {
						t2["Position"] = end;
						it["Position"] = new Vector3D(start.X, end.Y, end.Z);
					} else {
						t2["Position"] = new Vector3D(end.X, start.Y, start.Z);
					}
				} else if (s.Equals ("Y")) {
					if (it["Position"] == null) {
						continue;
					}
					start = it.Object.Position;
					end = (Vector3D)it["Position"];
					if (back) {
						t2["Position"] = end;
						it["Position"] = new Vector3D(end.X, start.Y, end.Z);
					} else {
						t2["Position"] = new Vector3D(start.X, end.Y, start.Z);
					}
				} else if (s.Equals ("Z")) {
					if (it["Position"] == null) {
						continue;
					}
					start = it.Object.Position;
					end = (Vector3D)it["Position"];
					if (back) {
						t2["Position"] = end;
						it["Position"] = new Vector3D(end.X, end.Y, start.Z);
					} else {
						t2["Position"] = new Vector3D(start.X, start.Y, end.Z);
					}
				} else if (s.Equals ("XZ")) {
					if (it["Position"] == null) {
						continue;
					}
					start = it.Object.Position;
					end = (Vector3D)it["Position"];
					if (back) {
						t2["Position"] = end;
						it["Position"] = new Vector3D(start.X, end.Y, start.Z);
					} else {
						t2["Position"] = new Vector3D(end.X, start.Y, end.Z);
					}
				} else {
					// Both the animated target and the init value for the name move to the new
					// transition.
					if (it[s] != null) {
						t2[s] = it[s];
						it.Remove (s);
					}
					if (it.Init.ContainsKey (s)) {
						t2.Init[s] = it.Init[s];
						it.Init.Remove (s);
					}
				}
			}
			// The new transition is added even if nothing moved into it, e.g. when there was no
			// Position target.
			coll.AddTransition (t2);
			return true;
		}	
	}
}
