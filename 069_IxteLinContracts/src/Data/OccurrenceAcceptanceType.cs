using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// The response type to an occurrence acceptance Service request.
	/// </summary>
	/// <remarks>
	/// Read only.
	/// </remarks>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum OccurrenceAcceptanceType
	{
		/// <summary>
		/// Indicates that the occurrence acceptance was carried out as a response to a 'No' to the question: Was the Occurrence a 'Major' Incident?
		/// </summary>
		[EnumMember]
		CloseAsStandardEvent = 1,
		/// <summary>
		/// Indicates that the occurrence acceptance was carried out as a response to a 'Yes' to the question: Was the Occurrence a 'Major' Incident?.
		/// </summary>
		[EnumMember]
		AcceptAsNewIncident = 2,
		Close = CloseAsStandardEvent,
		Accept = AcceptAsNewIncident
	}
}
