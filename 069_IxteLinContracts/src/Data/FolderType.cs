/*
 * Virtual is 1 and Search is 2; no member is 0.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum FolderType
	{
		[EnumMember]
		Virtual = 1,
		[EnumMember]
		Search = 2,
	}
}
