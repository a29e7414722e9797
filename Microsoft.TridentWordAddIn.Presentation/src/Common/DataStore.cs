using System;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// The files (workflows, outputs) the add-in stores in a document's store, each under its id.
    /// </summary>
    public class DataStore
    {
        private readonly Controller controller;

        internal DataStore(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns the contents of the stored file of this id.
        /// </summary>
        public byte[] GetFileData(string documentKey, Guid fileId)
        {
            return this.controller.GetDocument(documentKey).Store[fileId.ToString()];
        }
    }
}
