/*
 * Has one stored member, value 1, plus an unmarked alias; an unset field holds 0, which has no
 * name.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum DocumentWorkloadType
	{
		[EnumMember]
		OutstandingDistributionAcknowledgments = 1,
		CopyHolderToAcknowledge = OutstandingDistributionAcknowledgments
	}
}
