/*
 * Scales values onto a 0 to 1 range, either linearly or on a sign-aware log scale that stays
 * finite near zero.
 */
using System;

namespace PelviFen.WPF
{
    /// <summary>
    /// Static Class that contains generalized graph helper functions
    /// </summary>
    public class Util
    {
        public static float SafeLog10(float x)
        {
            bool isNegative = x < 0.0;
            if (isNegative)
            {
                x = -x;
            }
            // Magnitudes under 10 are pulled linearly into [1, 10): 0 becomes 1 and logs to 0, 5
            // becomes 5.5; so -5 gives about -0.74.
            if (x < 10.0)
            {
                x += (10.0f - x) / 10.0f;
            }
            x = (float)Math.Log10(x);
            return isNegative ? -x : x;
        }

        public static float LogInterp(float val, float min, float max)
        {
            float minLog = Util.SafeLog10(min);
            float range = Util.SafeLog10(max) - minLog;
            if (range == 0.0f) return 0.0f;
            return (Util.SafeLog10(val) - minLog) / range;
        }

        public static double LinearInterp(double val, double min, double max)
        {
            // Equal bounds give 0; results are not clamped to the range.
            if (max == min) return 0.0;
            return (val - min) / (max - min);
        }
    }
}
