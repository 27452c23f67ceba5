/*
 * Describes the edits to one managed list, picked by ListType and ManagedListName: full items for
 * additions and updates, and only integer IDs for deletions.
 */
using System.Runtime.Serialization;
using IxteLin.Contracts.Data;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class ManagedListChanges
	{
		[DataMemberAttribute]
		public ManagedListType ListType;

		[DataMemberAttribute]
		public string ManagedListName;

		[DataMemberAttribute]
		public ManagedListItem[] AddedItems;

		[DataMemberAttribute]
		public ManagedListItem[] UpdatedItems;

		[DataMemberAttribute]
		public int[] DeletedItems;
	}
}
