using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// The kinds of store a connection to the workflow registry reaches.
    /// </summary>
    public enum ConnectionType
    {
        Sql,
        Sitka,
        AmazonWebService,
        WebService
    }

    /// <summary>
    /// What was done to the user's connections: one added, one edited, or the current one changed.
    /// </summary>
    public enum ConnectionOperation
    {
        Add,
        Edit,
        Modify
    }

    /// <summary>
    /// A named connection to the workflow registry: its source and the parameters of its type.
    /// </summary>
    [Serializable]
    public class TridentConnection : ICloneable
    {
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the data source it was made with (ConnectionXmlReader).
        /// </summary>
        public string SourceName { get; set; }

        public ConnectionType ConnectionType { get; set; }

        /// <summary>
        /// Gets or sets whether the credentials are kept with the connection between starts.
        /// </summary>
        public bool NeedCredentialSave { get; set; }

        public TridentSqlConnectionParameters SqlParameters { get; set; }

        public TridentSitkaConnectionParameters SitkaParameters { get; set; }

        public TridentWebServiceConnectionParameters AmazonParameters { get; set; }

        public WebServiceParameters WebServiceParameters { get; set; }

        /// <summary>
        /// Returns a deep copy, parameters included.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// A SQL server and database, with a trusted login or a user name and password.
    /// </summary>
    [Serializable]
    public class TridentSqlConnectionParameters
    {
        public string ServerName { get; set; }

        public bool IsTrusted { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string DatabaseName { get; set; }
    }

    /// <summary>
    /// A cloud database's authority and container, with a user name and password.
    /// </summary>
    [Serializable]
    public class TridentSitkaConnectionParameters
    {
        public string AuthorityId { get; set; }

        public string ContainerId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// A storage web service's bucket, reached with an access key and its secret.
    /// </summary>
    [Serializable]
    public class TridentWebServiceConnectionParameters
    {
        public string AccessKey { get; set; }

        public string SecretKey { get; set; }

        public bool PublicObjects { get; set; }

        public string Bucket { get; set; }
    }

    /// <summary>
    /// The workflow web service's address, reached anonymously or with a user name and password.
    /// </summary>
    [Serializable]
    public class WebServiceParameters
    {
        public bool IsAnonymous { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Url { get; set; }
    }
}
