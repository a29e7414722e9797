namespace Microsoft.Research.ScientificWorkflow.TridentModelSL
{
    /// <summary>
    /// The client's form of a user; ToNetwork gives the form the service takes.
    /// </summary>
    public class UserModel
    {
        public UserModel(TridentSilverlightService.UserModel user)
        {
            Name = user.Name;
        }
        public string Name { get; set; }
        public TridentSilverlightService.UserModel ToNetwork()
        {
            return new TridentSilverlightService.UserModel { Name = Name };
        }
    }
}
