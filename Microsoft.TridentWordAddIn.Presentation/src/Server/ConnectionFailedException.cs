using System;

namespace Microsoft.TridentWordAddIn.Server
{
    /// <summary>
    /// Tells that a connection does not reach the workflow registry; the inner exception says why.
    /// </summary>
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
