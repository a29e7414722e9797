using System;
using Microsoft.TridentWordAddIn.Common;

namespace Microsoft.TridentWordAddIn.Server
{
    /// <summary>
    /// The workflow registry as the add-in reaches it through one connection.
    /// </summary>
    public interface ITridentServer : IDisposable
    {
        /// <summary>
        /// Gets or sets the connection the server is reached with.
        /// </summary>
        TridentConnection CurrentTridentConnection { get; set; }
    }
}
