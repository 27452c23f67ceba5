using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Specifies a type of internal audit finding.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum AuditFindingType
	{
		/// <summary>
		/// Value 0 is the default, so an unset finding type reads as Observation.
		/// </summary>
		[EnumMember]
		Observation = 0,

		/// <summary>
		/// The finding is an incident.
		/// </summary>
		[EnumMember]
		Incident = 1,

		/// <summary>
		/// The finding is an initiative.
		/// </summary>
		[EnumMember]
		Initiative = 2
	}
}
