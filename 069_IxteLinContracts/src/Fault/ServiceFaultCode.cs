using System.Runtime.Serialization;

namespace IxteLin.Contracts.Fault
{
	/// <summary>
	/// These codes reach clients as numbers or names. Keep existing values fixed and add new codes
	/// at the end; the next would be 19.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum ServiceFaultCode
	{
		[EnumMember]
		SessionInvalid = 0,
		[EnumMember]
		AuthenticationFailed = 1,
		[EnumMember]
		ConnectionsNotAvailable = 2,
		[EnumMember]
		ReferenceListTypeNotFound = 3,
		[EnumMember]
		ManagedListTypeNotFound = 4,
		[EnumMember]
		OperationNotSupported = 5,
		[EnumMember]
		InvalidDatabase = 6,
		[EnumMember]
		ItemNotFoundInDatabase = 7,
		[EnumMember]
		UnableToDeleteItem = 8,
		[EnumMember]
		CannotConnectToService = 9,
		[EnumMember]
		InvalidOperation = 10,
		[EnumMember]
		UserLockedOut = 11,
		[EnumMember]
		NullParameterReceived = 12,
		[EnumMember]
		UnhandledException = 13,
		[EnumMember]
		XmlDeserializationException = 14,
		[EnumMember]
		InsufficientPermission = 15,
		[EnumMember]
		LorbeLiaWebLocationMissing = 16,
		[EnumMember]
		LorbeLiaWebDomainNameMissing = 17,
		[EnumMember]
		EmptyParameterReceived = 18
	}
}
