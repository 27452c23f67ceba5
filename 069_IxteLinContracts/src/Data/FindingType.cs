/*
 * NonConformance is 0 and Observation is 1 by implicit numbering.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum FindingType
	{
		[EnumMember]
		NonConformance,
		[EnumMember]
		Observation
	}
}
