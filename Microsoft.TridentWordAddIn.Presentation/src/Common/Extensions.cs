using System.Threading;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Short forms of the string checks and of stopping a worker thread.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Returns true for null or an empty string.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Returns true when both strings are the same, case included (null equals only null).
        /// </summary>
        public static bool Compare(this string value, string other)
        {
            return string.Equals(value, other, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns true when both strings are the same but for case.
        /// </summary>
        public static bool CompareIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Stops a worker thread that is running; null, unstarted and finished threads are left alone.
        /// </summary>
        public static void CancelThread(this Thread thread)
        {
            if (thread != null && thread.IsAlive)
            {
                thread.Abort();
            }
        }
    }
}
