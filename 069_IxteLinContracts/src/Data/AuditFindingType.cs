/*
 * Implicit values run 0 to 2; Observation is 0, so OR-ing it into a flag value changes nothing.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	[Flags]
	public enum AuditFindingType
	{
		[EnumMember]
		Observation,
		[EnumMember]
		Incident,
		[EnumMember]
		Initiative
	}
}
