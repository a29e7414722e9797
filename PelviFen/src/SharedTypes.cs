#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
	/// <summary>
	/// Kinds of transition a visualization can run; the order of the members sets their integer
	/// values.
	/// </summary>
	public enum TransitionType
	{
		Filter,
		Arrange,
		Transform,
		Data,
		Visualization
	}

	/// <summary>
	/// If the visitor implements TransitionVisitor, the visit method
	/// will be called on each transition in the transition tree.
	/// p is the parent transition or null. Return true to continue
	/// visiting subtransitions, or false to skip them.
	/// </summary>
	public interface TransitionVisitor
	{
		bool visit(Transition t, Transition p);
	}

	/// <summary>
	/// Gives the start delay for transition t within its container con.
	/// </summary>
	public delegate float DelayFunction(Transition t, CompositeTransition con);

	public enum VisType
	{
		Bar, StackedBar, Scatter, ScatterLog, Donut, Pie, Line, Area, Unknown
	};
}
