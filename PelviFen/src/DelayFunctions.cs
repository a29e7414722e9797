using System;
using VeldaRia;
using System.Windows.Media.Media3D;

namespace PelviFen
{
    /// <summary>
    /// Calculates waterfall delay for a Transition within a CompositeTransition
    /// based on the index of the Transition, the number of Transitions in the 
    /// CompositeTransition, and arguments given in the constructor which affect the
    /// rate at which the delay increases.
    /// </summary>
    public class WaterfallDelay
    {
        float maxDelay;
        float exponent;

        public WaterfallDelay(float maxDelay, float exponent)
        {
            this.maxDelay = maxDelay;
            this.exponent = exponent;
        }

        public float Delay(Transition t, CompositeTransition con)
        {
            // Example: index 2 of 4 with exponent 1 and maxDelay 2 gives 1. The last child never
            // reaches maxDelay. An empty container gives NaN.
            double i = con.GetIndex(t), n = con.Count();
            return maxDelay * (float)Math.Pow(i / n, exponent);
        }
    }


    /// <summary>
    /// Delay Function that calculates the Delay based on the data series.
    /// Currently only works if the transitions given are ItemTransitions
    /// containing VisData's.
    /// </summary>
    public class SeriesStaggerDelay
    {
        float maxDelay;
        float exponent;

        public SeriesStaggerDelay(float maxDelay, float exponent)
        {
            this.maxDelay = maxDelay;
            this.exponent = exponent;
        }

        public float Delay(Transition t, CompositeTransition con)
        {
            if (!(t is ItemTransition))
                return 0;

            ItemTransition st = (t as ItemTransition);

            if (!(st.Object is VisData))
                return 0;

            //  we are using th fact that VisData.Parent is a c.Children[].FloContainer
            //  So we need the parent of the VisData's parent = the visualization.
            VisData data = (st.Object as VisData);
            // Expects the data's grandparent to be the Visualization. Any other layout gives null
            // here.
            Visualization vis = ((FloObj)data.Parent).Parent as Visualization;
            // Series n of n gives the full maxDelay. A count of 0 gives NaN or infinity.
            double i = data.Series, n = vis.CurDataSeriesCount;
            return maxDelay * (float)Math.Pow(i / n, exponent);
        }
    }

    /// <summary>
    /// A Delay Function that calculates the Delay based on the VisData's DisplayRow
    /// or the Ordinal of a VisLabel or of a VisGridLine's Label.
    /// Other items count as position zero.
    /// </summary>
    public class StaggerDelay
    {
        float maxDelay;
        float exponent;
        int len;
        bool reverse;

        public StaggerDelay(float maxDelay, float exponent, int len, bool rev)
        {
            this.maxDelay = maxDelay;
            this.exponent = exponent;
            this.len = len;
            this.reverse = rev;
        }

        public float Delay(Transition t, CompositeTransition con)
        {
            double i;
            if (!(t is ItemTransition))
                return 0;

            ItemTransition st = t as ItemTransition;

            if (st.Object is VisData)
            {
                VisData data = st.Object as VisData;
                i = data.DisplayRow;
            }
            else if (st.Object is VisLabel)
            {
                VisLabel data = st.Object as VisLabel;
                i = data.Ordinal;
            }
            else if (st.Object is VisGridLine)
            {
                VisGridLine data = st.Object as VisGridLine;
                i = data.Label.Ordinal;
            }
            else
                i = 0;

            // Reversing maps position i to len - i, so the last row starts first. Example: len 10
            // turns 0 into 10.
            if (reverse)
                i = len - i;

            // Example: i 5, len 10, exponent 2 and maxDelay 4 give 1. A len of 0 gives NaN or
            // infinity.
            return maxDelay * (float)Math.Pow(i / len, exponent);
        }
    }
}
