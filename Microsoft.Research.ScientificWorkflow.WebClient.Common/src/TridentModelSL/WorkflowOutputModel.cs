using Microsoft.Research.ScientificWorkflow.TridentSilverlightService;

namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    /// <summary>
    /// An output of a job: its name, its type (a file extension) and its contents.
    /// </summary>
    public class WorkflowOutputModel
    {
        public WorkflowOutputModel(DataProductModel output)
        {
            Name = output.Name;
            Type = output.Type;
            Contents = output.Contents;
        }
        public string Name { get; set; }
        public string Type { get; set; }
        public byte[] Contents { get; set; }
    }
}
