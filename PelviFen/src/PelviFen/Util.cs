using System;
using System.Windows.Media.Media3D;
using System.Windows;
using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF.PelviFen
#else
namespace PelviFen.PelviFen
#endif
{
    //*****************************************************************************
    public class Util
    {
        // logarithm that is safe for 0, negative and decimal values
        public static float SafeLog10(float x)
        {
            // The sign is stored and taken back out, so negative inputs mirror the positive curve.
            bool sign = (x < 0);
            if (sign)
            {
                x = -x;
            }
            if (x < 10)
            {
                // Values under 10 are pulled toward 10 so the log stays finite and non-negative
                // near 0. For example, 0 becomes 1, giving log 0, and 5 becomes 5.5.
                x += (10 - x) / 10;
            }
            x = (float)Math.Log10(x);
            return (sign) ? -x : x;
        }
        //*****************************************************************************
        public static float LogInterp(float val, float min, float max)
        {
            float logMin = SafeLog10(min);
            float logMax = SafeLog10(max) - SafeLog10(min);
            // If min and max have the same log, 0 is returned instead of dividing by zero.
            if (logMax == 0f) return 0f;
            return (SafeLog10(val) - logMin) / logMax;
        }
        //*****************************************************************************
        public static double LinearInterp(double val, double min, double max)
        {
            // min equal to max divides by zero; in double arithmetic that gives infinity or NaN
            // and does not throw.
            return (val - min) / (max - min);
        }
    }
}
