using System;
using System.Collections.Generic;
using Microsoft.Research.ScientificWorkflow.TridentSilverlightService;

namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    /// <summary>
    /// A group of workflows (a category, or a user's own workflows): its name and its workflows'
    /// names by id, in the order received.
    /// </summary>
    public class CategoryModel
    {
        public CategoryModel(LeftPaneModel category)
        {
            Name = category.Name;
            Workflows = new Dictionary<Guid, string>();
            if (category.Workflows != null)
                category.Workflows.ForEach(workflow => Workflows.Add(workflow.Id, workflow.Name));
        }
        public string Name { get; set; }
        public Dictionary<Guid, string> Workflows { get; set; }
    }
}
