using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// What the add-in keeps for the user between starts: the connections, by name (any case), and
    /// the name of the current one, in a file under the user's application-data folder. The
    /// credentials of a connection are written only when its NeedCredentialSave says so.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public UserData()
        {
            this.Connections = new Dictionary<string, TridentConnection>(StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, TridentConnection> Connections { get; private set; }

        public string CurrentConnectionName { get; set; }

        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TridentWordAddIn", "UserData.bin"); }
        }

        /// <summary>
        /// Reads what was kept for the user; nothing yet gives an empty one.
        /// </summary>
        internal static UserData Load()
        {
            if (!File.Exists(FilePath))
            {
                return new UserData();
            }

            using (Stream stream = File.OpenRead(FilePath))
            {
                return (UserData)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes it for the next start, with no password or secret key of a connection whose
        /// credentials are not to be saved.
        /// </summary>
        internal void Save()
        {
            UserData saved = new UserData { CurrentConnectionName = this.CurrentConnectionName };
            foreach (KeyValuePair<string, TridentConnection> entry in this.Connections)
            {
                TridentConnection connection = (TridentConnection)entry.Value.Clone();
                if (!connection.NeedCredentialSave)
                {
                    if (connection.SqlParameters != null) connection.SqlParameters.Password = null;
                    if (connection.SitkaParameters != null) connection.SitkaParameters.Password = null;
                    if (connection.AmazonParameters != null) connection.AmazonParameters.SecretKey = null;
                    if (connection.WebServiceParameters != null) connection.WebServiceParameters.Password = null;
                }

                saved.Connections.Add(entry.Key, connection);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (Stream stream = File.Create(FilePath))
            {
                new BinaryFormatter().Serialize(stream, saved);
            }
        }
    }
}
