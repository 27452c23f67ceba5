namespace IxteLin.Contracts.Fault
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The fault thrown by the LorbeLia web service.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum ServiceFaultCode
    {
        /// <summary>
        /// Session is not valid.
        /// </summary>
        [EnumMember]
        SessionInvalid = 0,

        /// <summary>
        /// Authentication has failed.
        /// </summary>
        [EnumMember]
        AuthenticationFailed = 1,

        /// <summary>
        /// No connections available.
        /// </summary>
        [EnumMember]
        ConnectionsNotAvailable = 2,

        /// <summary>
        /// Reference list type not found.
        /// </summary>
        [EnumMember]
        ReferenceListTypeNotFound = 3,

        /// <summary>
        /// Managed list type not found.
        /// </summary>
        [EnumMember]
        ManagedListTypeNotFound = 4,

        /// <summary>
        /// Operation not supported.
        /// </summary>
        [EnumMember]
        OperationNotSupported = 5,

        /// <summary>
        /// Invalid database.
        /// </summary>
        [EnumMember]
        InvalidDatabase = 6,

        /// <summary>
        /// Retrieved item not found in database.
        /// </summary>
        [EnumMember]
        ItemNotFoundInDatabase = 7,

        /// <summary>
        /// Delete operation failed in database.
        /// </summary>
        [EnumMember]
        UnableToDeleteItem = 8,

        /// <summary>
        /// Cannot connect to service.
        /// </summary>
        [EnumMember]
        CannotConnectToService = 9,

        /// <summary>
        /// Invalid operation.
        /// </summary>
        [EnumMember]
        InvalidOperation = 10,

        /// <summary>
        /// Cannot verify a user that has been locked out.
        /// </summary>
        [EnumMember]
        UserLockedOut = 11,

        /// <summary>
        /// A null parameter was received.
        /// </summary>
        [EnumMember]
        NullParameterReceived = 12,

        /// <summary>
        /// An unhandled exception was thrown on the application server. To determine what security information was returned to the client, refer to the configuration file for the web service.
        /// </summary>
        [EnumMember]
        UnhandledException = 13,

        /// <summary>
        /// An exception is thrown while deserializing XML to a specific type.
        /// </summary>
        [EnumMember]
        XmlDeserializationException = 14
    }
}
