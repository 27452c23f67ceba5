/*
 * Identifies which managed list a request or change refers to; ManagedListChanges,
 * ManagedListLastUpdatedInfo and ManagedListVersionInfo each carry one in ListType. Every member
 * is marked and explicitly numbered, and there are no aliases, so each name is its own value on
 * the wire.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Values run without gaps from 0 to 93. Numbers 20 to 24 are shared with ManagedListItemType,
	/// so none of them may change alone.
	/// </summary>
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum ManagedListType
	{
		/// <summary>
		/// Person is 0, so a ListType left unset in any of those contracts reads as Person.
		/// </summary>
		[EnumMember]
		Person =0,
		/// <summary>
		/// Supplier is 1; Suppliers is a separate value, 84.
		/// </summary>
		[EnumMember]
		Supplier=1,
		[EnumMember]
		Department=2,
		[EnumMember]
		Customer=3,
		/// <summary>
		/// Country is 4 and Countries is 40; the two are distinct values, not aliases.
		/// </summary>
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
		/// <summary>
		/// FolderCategory 16, Location 17 and Title 18 have Z-prefixed plural forms at 89, 90 and
		/// 92, each a distinct value.
		/// </summary>
		[EnumMember]
		FolderCategory=16,
		[EnumMember]
		Location=17,
		[EnumMember]
		Title=18,
		/// <summary>
		/// SupplierCategory is 19; SupplierCategories 83 and ZSupplierCategories 91 are two more
		/// distinct values.
		/// </summary>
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
		/// <summary>
		/// From 25 on, ManagedListItemType parts ways: its 25 is OccurrenceOffice and its 26 is
		/// ProductServices, while here ProductServices is 79.
		/// </summary>
		[EnumMember]
		AssetType = 25,
		[EnumMember]
		AssetLocation = 26,
		[EnumMember]
		ActivityType = 27,
		[EnumMember]
		UnavailableReason = 28,
		[EnumMember]
		AssetActivityType = 29,
		[EnumMember]
		AssetReason = 30,
		[EnumMember]
		AssetRegister = 31,
		[EnumMember]
		AuditAuditCategories = 32,
		[EnumMember]
		AuditAuditStatuses = 33,
		[EnumMember]
		AuditCalendar = 34,
		[EnumMember]
		AuditStatusList = 35,
		[EnumMember]
		ChangeImpact = 36,
		[EnumMember]
		ChangeStatus = 37,
		[EnumMember]
		ChangeType = 38,
		[EnumMember]
		ContactPerson = 39,
		[EnumMember]
		Countries = 40,
		[EnumMember]
		CustomReferenceList = 41,
		[EnumMember]
		CustomReferenceLists = 42,
		[EnumMember]
		Customers = 43,
		[EnumMember]
		DepartmentType = 44,
		[EnumMember]
		Departments = 45,
		[EnumMember]
		Document = 46,
		[EnumMember]
		DocumentCategory = 47,
		[EnumMember]
		DocumentDocumentTypes = 48,
		[EnumMember]
		DocumentSiteStatus = 49,
		[EnumMember]
		DocumentStatus = 50,
		[EnumMember]
		DocumentStatusChangeAction = 51,
		[EnumMember]
		DocumentSubCategory = 52,
		[EnumMember]
		DynamicReferenceListItems = 53,
		[EnumMember]
		EquipmentItems = 54,
		[EnumMember]
		EquipmentStandardItems = 55,
		[EnumMember]
		IncidentCustomerReferences = 56,
		[EnumMember]
		IncidentIncidentPriorities = 57,
		[EnumMember]
		IncidentIncidentProductServices = 58,
		[EnumMember]
		IncidentIncidentSourceTypes = 59,
		[EnumMember]
		IncidentIncidentStatuses = 60,
		[EnumMember]
		IncidentInjurySeverity = 61,
		/// <summary>
		/// IncidentPriority 8 and IncidentPriorities 62, and IncidentStatus 9 and IncidentStatuses
		/// 67, are distinct values.
		/// </summary>
		[EnumMember]
		IncidentPriorities = 62,
		[EnumMember]
		IncidentPropertyDamageSeverity = 63,
		[EnumMember]
		IncidentReportTypes = 64,
		[EnumMember]
		IncidentSeverities = 65,
		[EnumMember]
		IncidentSourceTypes = 66,
		[EnumMember]
		IncidentStatuses = 67,
		[EnumMember]
		IncidentType = 68,
		[EnumMember]
		IncidentWorkOrderNumbers = 69,
		[EnumMember]
		OccurrenceLocation = 70,
		[EnumMember]
		Organisation = 71,
		/// <summary>
		/// Person 0, People 72, Personnel 76 and Persons 77 are four separate values.
		/// </summary>
		[EnumMember]
		People = 72,
		[EnumMember]
		PersonDescription = 73,
		[EnumMember]
		PersonTitleType = 74,
		[EnumMember]
		PersonType = 75,
		[EnumMember]
		Personnel = 76,
		[EnumMember]
		Persons = 77,
		[EnumMember]
		PersonsCorrectiveAction = 78,
		[EnumMember]
		ProductServices = 79,
		[EnumMember]
		ReportType = 80,
		[EnumMember]
		ReportTypes = 81,
		[EnumMember]
		SignatureMeaning = 82,
		[EnumMember]
		SupplierCategories = 83,
		[EnumMember]
		Suppliers = 84,
		[EnumMember]
		User = 85,
		[EnumMember]
		WorkflowState = 86,
		[EnumMember]
		WorkflowStateExit = 87,
		[EnumMember]
		WorkflowTransition = 88,
		[EnumMember]
		ZFolderCategories = 89,
		[EnumMember]
		ZLocations = 90,
		[EnumMember]
		ZSupplierCategories = 91,
		[EnumMember]
		ZTitles = 92,
		/// <summary>
		/// This is 93, the highest value, and is distinct from IncidentUserDefinedField2 at 24; a
		/// new member would take 94.
		/// </summary>
		[EnumMember]
		IncidentIncidentIUserDefinedField2 = 93
	}
}
