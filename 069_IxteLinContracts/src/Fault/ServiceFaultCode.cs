/*
 * Enumerates numbered fault codes with no aliases; several names that read alike are separate
 * values, so a comparison against one will not match the others.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Fault
{
	/// <summary>
	/// These codes reach clients as numbers or names. Keep existing values fixed and add new codes
	/// at the end; the next would be 59.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum ServiceFaultCode
	{
		/// <summary>
		/// SessionInvalid is 0, so an unset code reads as SessionInvalid.
		/// </summary>
		[EnumMember]
		SessionInvalid = 0,
		/// <summary>
		/// AuthenticationFailed 1, AuthenticationFailedFault 19 and AuthenticationFailure 20 are
		/// three distinct values.
		/// </summary>
		[EnumMember]
		AuthenticationFailed = 1,
		[EnumMember]
		ConnectionsNotAvailable = 2,
		[EnumMember]
		ReferenceListTypeNotFound = 3,
		[EnumMember]
		ManagedListTypeNotFound = 4,
		/// <summary>
		/// OperationNotSupported 5 and NotSupported 50 are distinct.
		/// </summary>
		[EnumMember]
		OperationNotSupported = 5,
		/// <summary>
		/// InvalidDatabase 6 and InvalidDatabaseFault 37 are distinct.
		/// </summary>
		[EnumMember]
		InvalidDatabase = 6,
		[EnumMember]
		ItemNotFoundInDatabase = 7,
		[EnumMember]
		UnableToDeleteItem = 8,
		[EnumMember]
		CannotConnectToService = 9,
		/// <summary>
		/// InvalidOperation 10 and InvalidOperationException 38 are distinct.
		/// </summary>
		[EnumMember]
		InvalidOperation = 10,
		/// <summary>
		/// UserLockedOut 11 and UserLockedFault 57 are distinct.
		/// </summary>
		[EnumMember]
		UserLockedOut = 11,
		/// <summary>
		/// NullParameterReceived 12 and NullParameterFault 51 are distinct; EmptyParameterReceived
		/// 18 and MissingParameter 47 are further separate codes.
		/// </summary>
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
		EmptyParameterReceived = 18,
		[EnumMember]
		AuthenticationFailedFault = 19,
		[EnumMember]
		AuthenticationFailure = 20,
		[EnumMember]
		BacchusServiceFault = 21,
		[EnumMember]
		BusinessRuleException = 22,
		[EnumMember]
		CannotAccessDataInService = 23,
		[EnumMember]
		CannotSaveDataToService = 24,
		[EnumMember]
		CoreError = 25,
		/// <summary>
		/// DataNotFound 26, EntityNotFound 28, FaultNotFound 30, ItemDoesNotExist 44, NonExistent
		/// 48, NotFound 49 and ObjectNotFound 52 are each separate values, as are
		/// ItemNotFoundInDatabase 7 and ItemNotFoundInManagedList 45.
		/// </summary>
		[EnumMember]
		DataNotFound = 26,
		[EnumMember]
		DeserialisationFault = 27,
		[EnumMember]
		EntityNotFound = 28,
		[EnumMember]
		FaultExport = 29,
		[EnumMember]
		FaultNotFound = 30,
		[EnumMember]
		FaultUserInput = 31,
		[EnumMember]
		FaultValidation = 32,
		[EnumMember]
		InstanceNotFoundError = 33,
		[EnumMember]
		Invalid = 34,
		[EnumMember]
		InvalidArgument = 35,
		[EnumMember]
		InvalidCriteria = 36,
		[EnumMember]
		InvalidDatabaseFault = 37,
		[EnumMember]
		InvalidOperationException = 38,
		[EnumMember]
		InvalidParameter = 39,
		[EnumMember]
		InvalidParameters = 40,
		[EnumMember]
		InvalidQuery = 41,
		[EnumMember]
		InvalidRequest = 42,
		[EnumMember]
		InvalidTokenFault = 43,
		[EnumMember]
		ItemDoesNotExist = 44,
		[EnumMember]
		ItemNotFoundInManagedList = 45,
		[EnumMember]
		MissingConfigValueFault = 46,
		[EnumMember]
		MissingParameter = 47,
		[EnumMember]
		NonExistent = 48,
		[EnumMember]
		NotFound = 49,
		[EnumMember]
		NotSupported = 50,
		[EnumMember]
		NullParameterFault = 51,
		[EnumMember]
		ObjectNotFound = 52,
		[EnumMember]
		QueryMalformed = 53,
		[EnumMember]
		ReferenceListNotFound = 54,
		[EnumMember]
		UnexpectedError = 55,
		[EnumMember]
		UnknownError = 56,
		[EnumMember]
		UserLockedFault = 57,
		/// <summary>
		/// Workflow_Exception is 58, the highest value.
		/// </summary>
		[EnumMember]
		Workflow_Exception = 58
	}
}
