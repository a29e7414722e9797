namespace Microsoft.TridentWordAddIn.Presentation
{
    /// <summary>
    /// This class is to encapsulate the access key of a storage web service account and its secret.
    /// </summary>
    internal class AccessKey : UserNamePassword
    {
        #region Constructor...

        /// <summary>
        /// Initializes a new instance of the AccessKey class.
        /// </summary>
        public AccessKey()
            : base("Access Key ID", "Secret Access Key")
        {
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// Returns or sets the access key ID.
        /// </summary>
        public string AccessKeyID
        {
            get
            {
                return this.UserName;
            }
            set
            {
                this.UserName = value;
            }
        }

        /// <summary>
        /// Returns or sets the secret access key.
        /// </summary>
        public string SecretAccessKey
        {
            get
            {
                return this.Password;
            }
            set
            {
                this.Password = value;
            }
        }

        #endregion
    }
}
