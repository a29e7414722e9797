using System.Collections.Generic;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Results of an association's job to insert in the document's appendix: the files, who
    /// scheduled the job, the user's comment and the parameters of the run.
    /// </summary>
    public class AppendixResult
    {
        public AppendixResult(string associationName, string comment, OutputType outputType, bool isOriginal)
        {
            this.AssociationName = associationName;
            this.Comment = comment;
            this.OutputType = outputType;
            this.IsOriginal = isOriginal;
            this.ResultFilePaths = new List<string>();
            this.RequiredInputParameters = new List<AppendixParameter>();
            this.RequiredOutputParameters = new List<AppendixParameter>();
        }

        public string AssociationName { get; private set; }

        public string Comment { get; private set; }

        public OutputType OutputType { get; private set; }

        /// <summary>
        /// Gets whether the results are the original job's; false for the rerun's.
        /// </summary>
        public bool IsOriginal { get; private set; }

        public string ScheduledBy { get; set; }

        /// <summary>
        /// Gets or sets the files holding the results.
        /// </summary>
        public IList<string> ResultFilePaths { get; set; }

        public IList<AppendixParameter> RequiredInputParameters { get; set; }

        public IList<AppendixParameter> RequiredOutputParameters { get; set; }

        /// <summary>
        /// Gets or sets whether the result is a picture, inserted as one.
        /// </summary>
        public bool IsImage { get; set; }
    }

    /// <summary>
    /// A parameter written in an appendix: "Activity.Name" and its value; equal to another of the
    /// same name and value.
    /// </summary>
    public class AppendixParameter
    {
        public AppendixParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public override bool Equals(object obj)
        {
            AppendixParameter other = obj as AppendixParameter;
            return other != null && other.Name == this.Name && other.Value == this.Value;
        }

        public override int GetHashCode()
        {
            return (this.Name ?? string.Empty).GetHashCode() ^ (this.Value ?? string.Empty).GetHashCode();
        }
    }
}
