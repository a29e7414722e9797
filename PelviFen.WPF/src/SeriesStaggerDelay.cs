/*
 * Delay function that staggers data items by series; any other transition gets 0.
 */
using System;

namespace PelviFen.WPF
{
	public class SeriesStaggerDelay
	{
		private float maxDelay;
		private float exponent;
		
		public SeriesStaggerDelay(float maxDelay, float exponent)
		{
			this.maxDelay = maxDelay;
			this.exponent = exponent;
		}
		
		public float Delay(Transition t, CompositeTransition con) {
			if (!(t is ItemTransition)) return 0;
			ItemTransition it = t as ItemTransition;
			if (!(it.Object is VisData)) return 0;
			VisData vd = it.Object as VisData;
			
			// The series count comes from the item's grandparent, which is taken to be the
			// Visualization.
			Visualization parent = vd.Parent.Parent as Visualization;
			double pos = vd.Series;
			int count = parent.CurDataSeriesCount;
			// Delay is maxDelay*(series/count)^exponent; e.g. maxDelay 1, exponent 2, series 1 of
			// 4 gives 0.0625.
			return maxDelay*(float)Math.Pow(pos/count, exponent);
		}
	}
}
