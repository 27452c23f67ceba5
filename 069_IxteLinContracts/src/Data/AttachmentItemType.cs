/*
 * File is 0 and URL is 1; Url and Link are aliases of URL.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum AttachmentItemType
	{
		[EnumMember]
		File,
		[EnumMember]
		URL,
		Url = URL,
		Link = URL
	}
}
