namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the account information for cloud database store: the user
    /// name and password of the account.
    /// </summary>
    internal class CloudDatabaseAccountInformation : UserNamePassword
    {
    }
}
