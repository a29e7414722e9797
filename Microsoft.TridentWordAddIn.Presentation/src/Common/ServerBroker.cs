using System.Windows.Forms;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Hands out servers whose connection was found to reach the workflow registry.
    /// </summary>
    public class ServerBroker
    {
        /// <summary>
        /// Returns a server reached through the connection once it was tested; null when there is
        /// no connection, or after telling the user why it does not reach the registry.
        /// </summary>
        public ITridentServer GetVerifiedServer(TridentConnection connection)
        {
            ConnectionFailedException connectionFailedException = null;
            if (connection == null)
            {
                return null;
            }

            if (!TridentServer.TestConnection(connection, ref connectionFailedException))
            {
                MessageBoxHelper.ShowDefault(connectionFailedException.Message, MessageBoxIcon.Error);
                return null;
            }

            return new TridentServer { CurrentTridentConnection = connection };
        }
    }
}
