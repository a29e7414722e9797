namespace Microsoft.Research.ScientificWorkflow.TridentSilverlightService {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    // The data contracts the service's operations send and receive: only the members that carry
    // an operation's result or request.
    
    [DataContract]
    public class UserModel {
        
        [DataMember]
        public string Name { get; set; }
    }
    
    [DataContract]
    public enum UserRole {
        
        [EnumMember]
        Guest,
        
        [EnumMember]
        User,
        
        [EnumMember]
        Admin,
    }
    
    /// <summary>
    /// One group of the left pane: a category, or a user, with its workflows.
    /// </summary>
    [DataContract]
    public class LeftPaneModel {
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public List<WorkflowModel> Workflows { get; set; }
    }
    
    [DataContract]
    public class WorkflowModel {
        
        [DataMember]
        public Guid Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }
    }
    
    [DataContract]
    public class DetailedWorkflowModel : WorkflowModel {
        
        [DataMember]
        public string Owner { get; set; }
        
        [DataMember]
        public bool IsInteractive { get; set; }
    }
    
    /// <summary>
    /// A parameter of one of a workflow's activities. Value is its default value when the
    /// workflow's required parameters are listed, and the value given when a job is described.
    /// </summary>
    [DataContract]
    public class ParameterDescriptionModel {
        
        [DataMember]
        public string ActivityName { get; set; }
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string Type { get; set; }
        
        [DataMember]
        public string Value { get; set; }
    }
    
    [DataContract]
    public class NodeModel {
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public bool IsInteractive { get; set; }
    }
    
    /// <summary>
    /// An output of a job: its name, its type (a file extension) and its contents.
    /// </summary>
    [DataContract]
    public class DataProductModel {
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string Type { get; set; }
        
        [DataMember]
        public byte[] Contents { get; set; }
    }
    
    [DataContract]
    public class JobDetails {
        
        [DataMember]
        public Guid Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string MachineName { get; set; }
        
        [DataMember]
        public string Status { get; set; }
    }
    
    [DataContract]
    public class JobDescriptionModel {
        
        [DataMember]
        public Guid WorkflowId { get; set; }
        
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string MachineName { get; set; }
        
        [DataMember]
        public List<ParameterDescriptionModel> Parameters { get; set; }
    }
}
