/*
 * Converts between a managed-list or reference-list item's text (name, number or path) and its
 * numeric ID, and loads managed-list item business objects by ID. GetReferenceListItemID(string,
 * string) sends any name that exactly matches a ManagedListType member to GetID. GetID queries
 * that type's lookup list with an equality condition on a field that varies by type. Any other
 * name is turned into a reference list ID through the table info list, and then matched on
 * CalculatedPath inside that list. GetReferenceListItemDisplayName works the other way, from an ID
 * to display text. The instance keeps a name-to-list-ID dictionary and a lazily loaded table info
 * list, and ClearCache resets both; failures are reported through Global.Throw with
 * InstanceNotFoundError or CoreError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Core.Resources;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Audits;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Equipment;

namespace IxteLin.Core.Utils.ManagedLists
{
	/// <summary>
	/// Used to resolve ReferenceListItems from the ObjectSpace by the list type and fullpath of the item.
	/// As this utility can be used several times to resolve occurrenceItems, it caches the ReferenceListIDs to make this faster.
	/// </summary>
	public class ReferenceListItemResolver
	{
		/// <summary>
		/// Maps ReferenceListTypeName > ReferenceListID
		/// </summary>
		private Dictionary<string, int> mReferenceListIDCache;

		/// <summary>
		/// Mapping of ReferenceListIDs to reference list names
		/// </summary>
		private ROTableInfoList mTableInfoList;

		/// <summary>
		/// Load the TableInfoList if it hasnt been loaded yet
		/// </summary>
		private ROTableInfoList TableInfoList
		{
			// Loads the table info list on first access and reuses it afterwards. After ClearCache
			// sets the field back to null, the next access loads it again.
			get 
			{
				// A null field means the list has never been loaded or was cleared by ClearCache.
				if (mTableInfoList == null)
				{
					mTableInfoList = ROTableInfoList.GetROTableInfoList();
				}
				return mTableInfoList;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ReferenceListItemResolver()
		{
			// Both caches start empty. The table info list is not loaded until GetReferenceListID
			// first misses the dictionary.
			mReferenceListIDCache = new Dictionary<string, int>();
			mTableInfoList = null;
		}

		/// <summary>
		/// Clears all cached values
		/// </summary>
		public void ClearCache()
		{
			// The dictionary and the table list are cleared together. As a result, the next lookup
			// of a name rescans a freshly loaded table list instead of reusing an ID taken from
			// the old one.
			mReferenceListIDCache.Clear();
			mTableInfoList = null;
		}

		/// <summary>
		/// Get parameters for several managed lists that are stored as id strings
		/// by default. Migrations for managed lists will allow the web service to be
		/// called with any of Id, Name or Fullpath. Actual meaning will depend on the
		/// list type.
		/// </summary>
		public int GetID(ManagedListType type, string fullPath)
		{
			// The list stays null for Title, SupplierCategory, ReferenceList and any type without
			// a case. Title and SupplierCategory return inside the switch; the others fall through
			// to the not-found report at the end.
			IEnumerable list = null;
			string errorMessage = null;
			switch (type)
			{
				case ManagedListType.Person:
					// Person is matched on FullName. Other cases compare Name, Number or
					// CalculatedPath depending on the list type, always with fullPath as the
					// single value of an Equal condition.
					list = PersonLookupList.GetPersonLookupList(new SimpleCondition("Person.FullName", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.PersonCannotBeResolvedError;
					break;
				case ManagedListType.Supplier:
					list = SupplierLookupList.GetSupplierLookupList(new SimpleCondition("Supplier.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.SupplierCannotBeResolvedError;
					break;
				case ManagedListType.Department:
					list = DepartmentLookupList.GetDepartmentLookupList(new SimpleCondition("Department.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.DepartmentCannotBeResolvedError;
					break;
				case ManagedListType.Customer:
					list = CustomerLookupList.GetCustomerLookupList(new SimpleCondition("Customer.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.CustomerCannotBeResolvedError;
					break;
				case ManagedListType.Country:
					list = CountryList.GetCountryList(new SimpleCondition("Country.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.CountryCannotBeResolvedError;
					break;
				case ManagedListType.Asset:
					list = EquipmentItemLookupList.GetEquipmentItemLookupList(new SimpleCondition("EquipmentItem.Number", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.AssetCannotBeResolvedError;
					break;
				case ManagedListType.AssetType:
					list = EquipmentItemTypeLookupList.GetEquipmentItemTypeLookupList(new SimpleCondition("EquipmentItemType.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.AssetTypeCannotBeResolvedError;
					break;
				case ManagedListType.AssetLocation:
					list = EquipmentItemLocationLookupList.GetEquipmentItemLocationLookupList(new SimpleCondition("EquipmentItemLocation.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.AssetLocationCannotBeResolvedError;
					break;
				case ManagedListType.UnavailableReason:
					list = UnavailableReasonsList.GetUnavailableReasonsList(new SimpleCondition("UnavailableReason.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.UnavailableReasonCannotBeResolvedError;
					break;
				case ManagedListType.ActivityType:
					list = ActivityTypeLookupList.GetActivityTypeLookupList(new SimpleCondition("ActivityType.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.ActivityTypeCannotBeResolvedError;
					break;
				case ManagedListType.IncidentStatus:
					list = OccurrenceIncidentStatusList.GetOccurrenceIncidentStatusList(new SimpleCondition("OccurrenceIncidentStatus.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.IncidentStatusCannotBeResolvedError;
					break;
				case ManagedListType.IncidentPriority:
					list = OccurrenceIncidentPriorityList.GetOccurrenceIncidentPriorityList(new SimpleCondition("OccurrenceIncidentPriority.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.IncidentPriorityCannotBeResolvedError;
					break;
				case ManagedListType.OccurrenceReportType:
					list = ReportTypeLookupList.GetReportTypeLookupList(new SimpleCondition("ReportType.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.ReportTypeNameCannotBeResolvedError;
					break;
				case ManagedListType.NonConformanceStatus:
					list = IncidentStatusLookupList.GetIncidentStatusLookupList(new SimpleCondition("IncidentStatus.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.NonConformanceStatusCannotBeResolvedError;
					break;
				case ManagedListType.NonConformanceSource:
					list = IncidentSourceTypeLookupList.GetIncidentSourceTypeLookupList(new SimpleCondition("IncidentSourceType.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.NonConformanceSourceCannotBeResolvedError;
					break;
				case ManagedListType.NonConformanceSeverity:
					list = SeverityLookupList.GetSeverityLookupList(new SimpleCondition("Severity.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.NonConformanceSeverityCannotBeResolvedError;
					break;
				case ManagedListType.AuditStatus:
					list = AuditStatusLookupList.GetAuditStatusLookupList(new SimpleCondition("AuditStatus.Name", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.AuditStatusCannotBeResolvedError;
					break;
				case ManagedListType.DocumentType:
					list = DocumentTypeList.GetDocumentTypeList(new SimpleCondition("DocumentType.CalculatedPath", Operator.Equal, new object[] { fullPath }));	
					errorMessage = ErrorStrings.DocumentTypeCannotBeResolvedError;
					break;
				case ManagedListType.AuditCalendarCategory:
					list = AuditCategoryList.GetAuditCategoryList(new SimpleCondition("AuditCategory.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.AuditCalendarCannotBeResolvedError;
					break;
				case ManagedListType.Location:
					list = LocationLookupList.GetLocationLookupList(new SimpleCondition("Location.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = ErrorStrings.LocationCannotBeResolvedError;
					break;
				case ManagedListType.WorkOrderNumber:
					list = WorkOrderNumberList.GetWorkOrderNumberList(new SimpleCondition("WorkOrderNumber.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					// From WorkOrderNumber onward, the message is formatted with fullPath, so it
					// names the value that failed. The earlier cases use their message
					// unformatted.
					errorMessage = string.Format(ErrorStrings.WorkOrderNumberCannotBeResolvedError, fullPath);
					break;
				case ManagedListType.CustomerReference:
					list = CustomerReferenceList.GetCustomerReferenceList(new SimpleCondition("CustomerReference.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = string.Format(ErrorStrings.CustomerReferenceCannotBeResolvedError, fullPath);
					break;
				case ManagedListType.StandardItem:
					list = StandardItemsList.GetStandardItemsList(new SimpleCondition("StandardItem.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = string.Format(ErrorStrings.StandardItemCannotBeResolvedError, fullPath);
					break;
				case ManagedListType.ProductService:
					list = ProductServicesList.GetProductServicesList(new SimpleCondition("ProductServiceView.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = string.Format(ErrorStrings.ProductServiceCannotBeResolvedError, fullPath);
					break;
				case ManagedListType.IncidentUserDefinedField2:
					list = IncidentUserDefinedField2sList.GetIncidentUserDefinedField2sList(new SimpleCondition("IncidentUserDefinedField2.CalculatedPath", Operator.Equal, new object[] { fullPath }));
					errorMessage = string.Format(ErrorStrings.IncidentUserDefinedField2CannotBeResolvedError, fullPath);
					break;
				case ManagedListType.Title:
					// Title and SupplierCategory load the whole list and search it in memory. They
					// return -1 for a null path or no match instead of reporting an error.
					if (fullPath == null)
					{
						return -1;
					}

					// The comparison ignores case, but only the input is trimmed. For example, "
					// Dr " becomes "dr" and matches a FullName of "DR", while a stored FullName of
					// " Dr" would not match.
					var title = TitleLookupList.GetTitleLookupList().OfType<ROTitle>().FirstOrDefault(t => t.FullName.ToLowerInvariant().Equals(fullPath.ToLowerInvariant().Trim()));
					return title == null? -1 : title.ID;
				case ManagedListType.SupplierCategory:
					if (fullPath == null)
					{
						return -1;
					}

					// Unlike Title, this comparison is exact: it is case-sensitive and does not
					// trim.
					var supplierCategory = SupplierCategoryLookupList.GetSupplierCategoryLookupList().OfType<ROSupplierCategory>().FirstOrDefault(c => c.Name.Equals(fullPath));
					return supplierCategory == null ? -1 : supplierCategory.ID;
				case ManagedListType.ReferenceList:
					// Reference lists are not resolved here; callers with a list name go through
					// GetReferenceListItemID(string, string) instead.
					Global.Throw("You cannot directly request a Managed List of type 'Reference List'. Use the GetReferenceList() method in the Occurrence Module.", ServiceFaultCode.CoreError);
					break;
				default:
					break;
			}

			// Only the first element of the result is examined, so when several items match, the
			// first one returned wins. Its ID is read through one of three item types, and an
			// element of any other type falls through to the not-found report.
			if (list != null)
			{
				// The list is typed as the non-generic IEnumerable, so its first element is read
				// through a plain enumerator.
				IEnumerator e = list.GetEnumerator();
				if (e.MoveNext())
				{
					object device = e.Current;
					if (device is ReferenceItem)
					{
						return ((ReferenceItem)device).ID;
					}
					else if (device is OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem)
					{
						return ((OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem)device).ID;
					}
					else if (device is OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem)
					{
						return ((OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem)device).ID;
					}
				}
			}

			// Reached when the query returned no items, the first item had an unrecognised type,
			// or the type had no case in the switch.
			Global.Throw(errorMessage, ServiceFaultCode.InstanceNotFoundError);

			// This value matters only if Global.Throw returns to the caller.
			return -1;
		}

		/// <summary>
		/// Return the ItemID for a managed list with the given type name and fullPath
		/// </summary>
		/// <param name="referenceListTypeName">The type of the target list. Either a reference list name or a ManagedListType</param>
		/// <param name="fullPath">The full path of the target item</param>
		/// <returns>ID of the item with the given path in the list with the specified type name</returns>
		public int GetReferenceListItemID(string referenceListTypeName, string fullPath)
		{
			// The match is an exact, case-sensitive check against the enum names. "Customer" goes
			// to GetID, while "customer" goes through the reference-list path below.
			if (Enum.GetNames(typeof(ManagedListType)).Contains(referenceListTypeName))
			{
				// Enum.Parse is given a name already confirmed to be one of the enum's members.
				return GetID((ManagedListType)Enum.Parse(typeof(ManagedListType), referenceListTypeName), fullPath);
			}

			// Unknown list names are reported inside GetReferenceListID. A -1 from the private
			// overload means the list exists but no item has that path.
			int referenceListID = GetReferenceListID(referenceListTypeName);
			int retVal = GetReferenceListItemID(referenceListID, fullPath);

			if (retVal == -1)
			{
				Global.Throw(string.Format(ErrorStrings.ReferenceListItemIDCannotBeResolvedError, fullPath, referenceListTypeName), ServiceFaultCode.InstanceNotFoundError);
			}

			return retVal;
		}

		#region Reference Lists

		/// <summary>
		/// Non list version
		/// </summary>
		public string GetReferenceListItemDisplayName(string referenceListName, int itemID)
		{
			// Six known names are each queried by ID in their own lookup list, and each returns a
			// type-specific field: FullName, FriendlyName, Name or CalculatedPath. Any other name
			// is treated as a reference list name.
			switch (referenceListName)
			{
				case "Person":
					PersonLookupList personList = PersonLookupList.GetPersonLookupList(new SimpleCondition("Person.ID", Operator.Equal, new object[] { itemID }));
					if (personList.Count > 0)
					{
						return personList[0].FullName;
					}
					Global.Throw("Person has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				case "Asset":
					EquipmentItemLookupList equipmentItemList = EquipmentItemLookupList.GetEquipmentItemLookupList(new SimpleCondition("EquipmentItem.ID", Operator.Equal, new object[] { itemID }));
					if (equipmentItemList.Count > 0)
					{
						return equipmentItemList[0].FriendlyName;
					}
					Global.Throw("Asset has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				case "Customer":
					CustomerLookupList customerList = CustomerLookupList.GetCustomerLookupList(new SimpleCondition("Customer.ID", Operator.Equal, new object[] { itemID }));
					if (customerList.Count > 0)
					{
						return customerList[0].Name;
					}
					Global.Throw("Customer has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				case "Supplier":
					SupplierLookupList supplierList = SupplierLookupList.GetSupplierLookupList(new SimpleCondition("Supplier.ID", Operator.Equal, new object[] { itemID }));
					if (supplierList.Count > 0)
					{
						return supplierList[0].Name;
					}
					Global.Throw("Supplier has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				case "Country":
					CountryLookupList countryList = CountryLookupList.GetCountryLookupList(new SimpleCondition("Country.ID", Operator.Equal, new object[] { itemID }));
					if (countryList.Count > 0)
					{
						return countryList[0].Name;
					}
					Global.Throw("Country has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				case "Department":
					DepartmentLookupList departmentList = DepartmentLookupList.GetDepartmentLookupList(new SimpleCondition("Department.ID", Operator.Equal, new object[] { itemID }));
					if (departmentList.Count > 0)
					{
						// Department returns its CalculatedPath, not a Name, so callers receive
						// the full path for departments.
						return departmentList[0].CalculatedPath;
					}
					Global.Throw("Department has been renamed or deleted", ServiceFaultCode.InstanceNotFoundError);
					break;
				default:
					// An empty string from the int overload means the item was not found, and it
					// is reported with the item ID and the list name.
					int referenceListID = GetReferenceListID(referenceListName);
					string referenceListItemDisplayName = GetReferenceListItemDisplayName(referenceListID, itemID);
					if (string.IsNullOrEmpty(referenceListItemDisplayName))
					{
						Global.Throw(string.Format(ErrorStrings.ReferenceListItemNameCannotBeResolvedError, itemID, referenceListName), ServiceFaultCode.InstanceNotFoundError);
					}

					return referenceListItemDisplayName;
			}

			// Reached only when one of the known cases found no item and its Global.Throw
			// returned.
			Global.Throw("Item is no longer in the database", ServiceFaultCode.InstanceNotFoundError);
			return null;
		}

		/// <summary>
		/// Return the ItemID for a managed list with the given type name and fullPath
		/// </summary>
		/// <param name="listID">List ID</param>		
		/// <param name="itemName">The full path of the target item</param>
		/// <returns>ID of the item with the given path in the list with the specified type name</returns>
		private int GetReferenceListItemID(int listID, string itemName)
		{
			// Matches CalculatedPath within the given list and returns the first hit, or -1 when
			// nothing matches. The public string overload converts -1 into a not-found report.
			ReferenceListItemsList list = ReferenceListItemsList.GetReferenceListItemsList(
								new OblaVo.Filters.Conditions.SimpleCondition("ReferenceListItem.CalculatedPath", Operator.Equal, new object[] { itemName }), listID);

			if (list.Count > 0)
			{
				return list[0].ID;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Return the ItemName for a managed list with the given type name and ItemID
		/// </summary>
		/// <param name="listID">List ID</param>
		/// <param name="itemID">Item ID</param>
		/// <returns>Full path of the item with the given ID</returns>
		public string GetReferenceListItemDisplayName(int listID, int itemID)
		{
			// Returns string.Empty rather than reporting an error, so each caller decides how to
			// treat a missing item; the string overload reports it.
			ReferenceListItemsList list = ReferenceListItemsList.GetReferenceListItemsList(
									new SimpleCondition("ReferenceListItem.ID", Operator.Equal, new object[] { itemID }), listID);
			if (list.Count > 0)
			{
				return list[0].FullName;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Return the ReferenceListID for a referenceListTypeName
		/// </summary>
		/// <param name="referenceListTypeName">The reference list name</param>
		/// <returns>ReferenceListID</returns>
		public int GetReferenceListID(string referenceListTypeName)
		{
			// Names found earlier are answered from the dictionary without scanning the table
			// list.
			if (mReferenceListIDCache.ContainsKey(referenceListTypeName))
			{
				return mReferenceListIDCache[referenceListTypeName];
			}
			else
			{
				// A linear scan compares DisplayName exactly, case-sensitive, and the first
				// matching entry wins. Only successful lookups are cached, so a missing name is
				// rescanned on every call.
				foreach (ROTableInfo tableInfo in TableInfoList)
				{
					if (tableInfo.DisplayName == referenceListTypeName)
					{
						// The key is absent at this point, as checked just above, so Add records
						// the ID for later calls.
						mReferenceListIDCache.Add(referenceListTypeName, tableInfo.ID);
						return tableInfo.ID;
					}
				}

				// The -1 below is returned only if Global.Throw returns to the caller.
				Global.Throw(string.Format(ErrorStrings.ReferenceListNotFoundError, referenceListTypeName), ServiceFaultCode.InstanceNotFoundError);
				return -1;
			}
		}

		#endregion Reference Lists

		/// <summary>
		/// Get the managed list item business object with the given id from the given list type
		/// </summary>
		public ManagedListItemBase GetManagedListItemBaseBO(int id, ManagedListItemType listType)
		{
			// Five item types are each fetched by ID through their own static getter. Any other
			// ManagedListItemType is reported as a CoreError, and null is returned if Global.Throw
			// returns.
			switch (listType)
			{
				case ManagedListItemType.WorkOrderNumber:
					return WorkOrderNumber.GetWorkOrderNumber(id);
				case ManagedListItemType.CustomerReference:
					return CustomerReference.GetCustomerReference(id);
				case ManagedListItemType.StandardItem:
					return StandardItem.GetStandardItem(id);
				case ManagedListItemType.ProductService:
					return ProductService.GetProductService(id);
				case ManagedListItemType.IncidentUserDefinedField2:
					return IncidentUserDefinedField2.GetIncidentUserDefinedField2(id);
				default:
					Global.Throw(string.Format("Requested ManagedListItemType '{0}' is not supported.", listType), ServiceFaultCode.CoreError);
					return null;
			}
		}
	}
}
