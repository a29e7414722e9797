using System;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Tells that the workflow registry failed to keep or read what it was asked to.
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Tells that the workflow registry holds no record of what was asked for.
    /// </summary>
    public class NoRecordFoundException : Exception
    {
        public NoRecordFoundException(string message)
            : base(message)
        {
        }
    }
}
