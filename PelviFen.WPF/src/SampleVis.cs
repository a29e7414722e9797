/*
 * A Visualization with nothing added, built on a view through the base constructor.
 */
using VeldaRia;

namespace PelviFen.WPF
{
	public class SampleVis : Visualization
	{
		public SampleVis(FloView view) : base(view) {
		}
	}
}
