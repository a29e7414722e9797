/*
 * Delay function that staggers children by their index in the composite.
 */
using System;

namespace PelviFen.WPF
{
	public class WaterfallDelay
	{
		private float maxDelay;
		private float exponent;
		
		public WaterfallDelay(float maxDelay, float exponent)
		{
			this.maxDelay = maxDelay;
			this.exponent = exponent;
		}
		
		public float Delay(Transition t, CompositeTransition con) {
			double pos = con.GetIndex(t);
			int count = con.Count();
			// Delay is maxDelay*(index/count)^exponent; with 4 children and exponent 1 the third,
			// index 2, starts at half of maxDelay.
			return maxDelay*(float)Math.Pow(pos/count, exponent);
		}
	}
}
