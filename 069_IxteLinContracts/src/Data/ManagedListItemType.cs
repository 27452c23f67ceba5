/*
 * Values run 20 to 26; 20 to 24 match ManagedListType by name and number, but 25 and 26 mean
 * AssetType and AssetLocation there.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum ManagedListItemType
	{
		[EnumMember]
		WorkOrderNumber = 20,
		[EnumMember]
		CustomerReference = 21,
		[EnumMember]
		StandardItem = 22,
		[EnumMember]
		ProductService = 23,
		[EnumMember]
		IncidentUserDefinedField2 = 24,
		[EnumMember]
		OccurrenceOffice = 25,
		[EnumMember]
		ProductServices = 26
	}
}
