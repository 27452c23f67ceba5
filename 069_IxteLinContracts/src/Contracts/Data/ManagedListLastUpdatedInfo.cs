/*
 * Pairs a managed list, picked by ListType and ManagedListName, with its LastUpdated time; an
 * unset ListType reads as Person, the zero value.
 */
using System;
using System.Runtime.Serialization;
using IxteLin.Contracts.Data;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class ManagedListLastUpdatedInfo
	{
		[DataMemberAttribute]
		public ManagedListType ListType;

		[DataMemberAttribute]
		public string ManagedListName;

		[DataMemberAttribute]
		public DateTime LastUpdated;
	}
}
