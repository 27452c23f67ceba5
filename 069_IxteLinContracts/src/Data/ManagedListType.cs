using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Values run without gaps from 0 to 28. Numbers 20 to 24 are shared with ManagedListItemType,
	/// so none of them may change alone.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum ManagedListType
	{
		[EnumMember]
		Person =0,
		[EnumMember]
		Supplier=1,
		[EnumMember]
		Department=2,
		[EnumMember]
		Customer=3,
		[EnumMember]
		Country=4,
		[EnumMember]
		Asset=5,
		[EnumMember]
		OccurrenceReportType=6,
		[EnumMember]
		ReferenceList=7,
		[EnumMember]
		IncidentPriority=8,
		[EnumMember]
		IncidentStatus=9,
		[EnumMember]
		NonConformanceSource=10,
		[EnumMember]
		NonConformanceStatus=11,
		[EnumMember]
		NonConformanceSeverity=12,
		[EnumMember]
		AuditStatus=13,
		[EnumMember]
		AuditCalendarCategory=14,
		[EnumMember]
		DocumentType=15,
		[EnumMember]
		FolderCategory=16,
		[EnumMember]
		Location=17,
		[EnumMember]
		Title=18,
		[EnumMember]
		SupplierCategory = 19,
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
		AssetType = 25,
		[EnumMember]
		AssetLocation = 26,
		[EnumMember]
		ActivityType = 27,
		[EnumMember]
		UnavailableReason = 28
	}
}
