using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Reads the data sources a connection can be made with from ConnectionDataSources.xml, which
    /// ships beside the add-in, in the program's folder.
    /// </summary>
    public class ConnectionXmlReader
    {
        private const string FileName = "ConnectionDataSources.xml";

        private const string ControlNamespace = "Microsoft.TridentWordAddIn.Presentation.";

        private readonly XElement dataSources;

        public ConnectionXmlReader()
        {
            this.dataSources = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName));
        }

        /// <summary>
        /// Returns the name of the source a new connection starts on.
        /// </summary>
        public string GetSelectedSourceName()
        {
            return (string)this.dataSources.Attribute("Default");
        }

        /// <summary>
        /// Returns the names of the sources, in the file's order.
        /// </summary>
        public List<string> GetDataSources()
        {
            return this.dataSources.Elements("DataSource").Select(source => (string)source.Attribute("Name")).ToList();
        }

        /// <summary>
        /// Returns the type of the source: "SQL", "Sitka", "AmazonWebService" or "WebService".
        /// </summary>
        public string GetDataSourceType(string sourceName)
        {
            return (string)this.GetDataSource(sourceName).Attribute("Type");
        }

        /// <summary>
        /// Makes the control of the source for this kind of field, "AccountType" or "StorageType";
        /// null when the source has none.
        /// </summary>
        public UserControl GetControlObject(string sourceName, string controlKind)
        {
            string className = (string)this.GetDataSource(sourceName).Attribute(controlKind);
            return className == null ? null : (UserControl)Activator.CreateInstance(typeof(ConnectionXmlReader).Assembly.GetType(ControlNamespace + className, true));
        }

        private XElement GetDataSource(string sourceName)
        {
            return this.dataSources.Elements("DataSource").Single(source => (string)source.Attribute("Name") == sourceName);
        }
    }
}
