/*
 * Only two values are stored, Linked 0 and Embedded 1; the five unmarked names are aliases that
 * each equal one of these two.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum AttachmentStorageType
	{
		[EnumMember]
		Linked,
		[EnumMember]
		Embedded,
		FileServer = Linked,
		DFS = Linked,
		Database = Embedded,
		SQL = Embedded,
		DirectoryAndDatabase = Embedded
	}
}
