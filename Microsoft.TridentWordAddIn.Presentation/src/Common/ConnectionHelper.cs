using System.Collections.Generic;
using Microsoft.TridentWordAddIn.Server;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Asks a data server of the registry about itself, before a connection to it is made.
    /// </summary>
    public static class ConnectionHelper
    {
        /// <summary>
        /// Returns the databases of the SQL server, reached with a trusted login or this user name
        /// and password; throws when the server refuses.
        /// </summary>
        public static List<string> GetSqlDatabaseList(bool isTrusted, string serverName, string userName, string password)
        {
            TridentConnection connection = new TridentConnection { ConnectionType = ConnectionType.Sql };
            connection.SqlParameters = new TridentSqlConnectionParameters { ServerName = serverName, IsTrusted = isTrusted, UserName = userName, Password = password };
            return TridentServer.Connect(connection).Databases;
        }
    }
}
