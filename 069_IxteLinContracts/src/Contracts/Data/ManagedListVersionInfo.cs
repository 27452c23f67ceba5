/*
 * Lists the RecordVersion of each item in one managed list, so each item ID travels with its
 * version string.
 */
using System.Runtime.Serialization;
using IxteLin.Contracts.Data;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class ManagedListVersionInfo
	{
		[DataMemberAttribute]
		public ManagedListType ListType;

		[DataMemberAttribute]
		public string ManagedListName;

		[DataMemberAttribute]
		public RecordVersion[] ItemVersions;
	}
}
