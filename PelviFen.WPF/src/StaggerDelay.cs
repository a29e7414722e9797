/*
 * Delay function that staggers items by row or ordinal position along a given length.
 */
using System;

namespace PelviFen.WPF
{
	public class StaggerDelay
	{
		private float maxDelay;
		private float exponent;
		private int len;
		private bool reverse;
		
		public StaggerDelay(float maxDelay, float exponent, int len, bool rev)
		{
			this.maxDelay = maxDelay;
			this.exponent = exponent;
			this.len = len;
			reverse = rev;
		}
		
		public float Delay(Transition t, CompositeTransition con) {
			double pos;
			
			ItemTransition it = t as ItemTransition;
			if (it == null) return 0;
			
			// Data items use their display row, labels their ordinal, grid lines their label's
			// ordinal, and anything else position 0.
			if (it.Object is VisData)			pos = ((VisData)it.Object).DisplayRow;
			else if (it.Object is VisLabel)		pos = ((VisLabel)it.Object).Ordinal;
			else if (it.Object is VisGridLine)	pos = ((VisGridLine)it.Object).Label.Ordinal;
			else								pos = 0;
			
			// Reversed order counts from the far end, so the last position starts first.
			if (reverse) pos = len - pos;
			
			// e.g. maxDelay 2, exponent 1, len 10, position 3 gives 0.6, or 1.4 when reversed.
			return maxDelay*(float)Math.Pow(pos/len, exponent);
		}
	}
}
