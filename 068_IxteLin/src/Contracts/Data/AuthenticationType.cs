namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies types of authentication that can be used to authenticate a user.
    /// </summary>
    [DataContract(IsReference = false, Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum AuthenticationType
    {
        /// <summary>
        /// This constant indicates LorbeLia level user directory.
        /// </summary>
        [EnumMember]
        LorbeLiaAuthentication,

        /// <summary>
        /// This constant indicates Windows Directory to be used for authentication.
        /// A domain name can be qualified for NT network accounts for this constant.
        /// </summary>
        [EnumMember]
        WindowsAuthentication,

        /// <summary>
        /// This constant indicates Windows Directory to be used for validating domain user credentials.
        /// The user credentials will be specified as a part of a Secure Web Services method call.
        /// </summary>
        [EnumMember]
        WindowsPromptedAuthentication
    }
}
