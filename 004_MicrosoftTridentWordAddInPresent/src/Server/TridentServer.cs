using System;
using Microsoft.TridentWordAddIn.Common;
using Stubs.Registry;

namespace Microsoft.TridentWordAddIn.Server
{
    /// <summary>
    /// The workflow registry reached through a connection (here the registry stand-in, loaded from
    /// its file beside the program on each connection).
    /// </summary>
    public class TridentServer : ITridentServer
    {
        public TridentConnection CurrentTridentConnection { get; set; }

        /// <summary>
        /// Returns whether the connection reaches the registry: a server of its type and name that
        /// holds its database (SQL) or container (cloud database) and lets its login in. When it
        /// does not, connectionFailedException tells why.
        /// </summary>
        public static bool TestConnection(TridentConnection connection, ref ConnectionFailedException connectionFailedException)
        {
            try
            {
                Connect(connection);
                return true;
            }
            catch (ArgumentException exception)
            {
                connectionFailedException = new ConnectionFailedException(string.Format("The connection '{0}' does not reach the workflow registry.", connection.Name), exception);
                return false;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Opens the connection on the registry; throws ArgumentException when it is refused.
        /// </summary>
        internal static DataServer Connect(TridentConnection connection)
        {
            WorkflowRegistry registry = WorkflowRegistry.Load();
            string type = connection.ConnectionType.ToString();
            switch (connection.ConnectionType)
            {
                case ConnectionType.Sql:
                    TridentSqlConnectionParameters sql = connection.SqlParameters;
                    return registry.Connect(type, sql.ServerName, sql.DatabaseName, sql.IsTrusted, sql.UserName, sql.Password);
                case ConnectionType.Sitka:
                    TridentSitkaConnectionParameters sitka = connection.SitkaParameters;
                    return registry.Connect(type, sitka.AuthorityId, sitka.ContainerId, false, sitka.UserName, sitka.Password);
                case ConnectionType.AmazonWebService:
                    TridentWebServiceConnectionParameters amazon = connection.AmazonParameters;
                    return registry.Connect(type, amazon.Bucket, null, false, amazon.AccessKey, amazon.SecretKey);
                default:
                    WebServiceParameters webService = connection.WebServiceParameters;
                    return registry.Connect(type, webService.Url, null, webService.IsAnonymous, webService.UserName, webService.Password);
            }
        }
    }
}
