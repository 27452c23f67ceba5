/*
 * Private is 1 and Published is 2; no member is 0.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum FolderStatus
	{
		[EnumMember]
		Private = 1,
		[EnumMember]
		Published = 2,
	}
}
