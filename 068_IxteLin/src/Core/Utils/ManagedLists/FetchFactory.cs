/*
 * Loads the items of a managed list and returns them together with the list's last change time and
 * a flag saying whether the list is hierarchical. A switch picks the loader for each list type,
 * and most loaders are filtered by a visibility condition. Customers are instead read through an
 * XPO session. Reference lists resolve a list ID by name and read that list's definition to set
 * the flag. The change time always comes from ChangeResolver.GetLastUpdatedDateTime, keyed by the
 * resolved ID for named reference lists.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Audits;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents;
using DevExpress.Xpo;

namespace IxteLin.Core.Utils.ManagedLists
{
	public class FetchFactory
	{
		/// <summary>
		/// Fetches the items of a managed list together with its last update time and whether it is hierarchical.
		/// </summary>
		public static Tuple<IEnumerable, DateTime, bool> FetchManagedListInfo(ManagedListType listType, string dynamicListName = null, ReferenceListItemResolver resolver = null)
		{
			// Stays null for list types with no case below and for a ReferenceList request without
			// a name, so callers can receive a null item set.
			IEnumerable items = null;
			// Each case sets this explicitly when it needs it; any case that does not set it to
			// true leaves it false.
			bool isHierarchical = false;

			switch (listType)
			{
				case ManagedListType.FolderCategory:
					items = FolderCategoriesList.GetFolderCategoriesList(new SimpleCondition("FolderCategory.IsVisible", Operator.Equal));
					break;
				case ManagedListType.Supplier:
					items = SuppliersList.GetSuppliersList(new SimpleCondition("Supplier.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.Department:
					items = DepartmentsList.GetDepartmentsList(new SimpleCondition("Department.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.Customer:
					// Customer items bypass the list classes and load through GetReferenceList.
					// The Incident type is passed only so that its assembly supplies the XPO class
					// metadata.
					items = GetReferenceList<OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Customer>(typeof(OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Incident));
					isHierarchical = true;
					break;
				case ManagedListType.Country:
					items = CountryList.GetCountryList(new SimpleCondition("Country.IsVisible", Operator.Equal));
					break;
				case ManagedListType.Asset:
					// Asset is the one branch that passes no filter condition.
					items = EquipmentItemsList.GetEquipmentItemsList(null);
					break;
				case ManagedListType.IncidentStatus:
					items = OccurrenceIncidentStatusList.GetOccurrenceIncidentStatusList(new SimpleCondition("OccurrenceIncidentStatus.IsVisible", Operator.Equal));
					break;
				case ManagedListType.IncidentPriority:
					items = OccurrenceIncidentPriorityList.GetOccurrenceIncidentPriorityList(new SimpleCondition("OccurrenceIncidentPriority.IsVisible", Operator.Equal));
					break;
				case ManagedListType.Person:
					// Person filters on its deleted flag with NotEqual instead of on visibility.
					items = PersonLookupList.GetPersonLookupList(new SimpleCondition("Person.IsPersonDeleted", Operator.NotEqual));
					break;
				case ManagedListType.OccurrenceReportType:
					items = ReportTypesList.GetReportTypesList(new SimpleCondition("ReportType.IsVisible", Operator.Equal));
					break;
				case ManagedListType.NonConformanceSource:
					items = IncidentSourceTypesList.GetIncidentSourceTypesList(new SimpleCondition("IncidentSourceType.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.NonConformanceSeverity:
					items = SeveritiesList.GetSeveritiesList(new SimpleCondition("Severity.IsVisible", Operator.Equal));
					break;
				case ManagedListType.NonConformanceStatus:
					items = IncidentStatusList.GetIncidentStatusList(new SimpleCondition("IncidentStatus.IsVisible", Operator.Equal));
					break;
				case ManagedListType.AuditStatus:
					items = AuditStatusLookupList.GetAuditStatusLookupList(new SimpleCondition("AuditStatus.IsVisible", Operator.Equal));
					break;
				case ManagedListType.DocumentType:
					items = DocumentTypeList.GetDocumentTypeList(new SimpleCondition("DocumentType.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.AuditCalendarCategory:
					items = AuditCategoryList.GetAuditCategoryList(new SimpleCondition("AuditCategory.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.Location:
					items = LocationsList.GetLocationsList(new SimpleCondition("Location.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.SupplierCategory:
					items = SupplierCategoryList.GetSupplierCategoryList(new SimpleCondition("SupplierCategory.IsVisible", Operator.Equal));
					break;
				case ManagedListType.Title:
					items = TitleList.GetTitleList(new SimpleCondition("Title.IsVisible", Operator.Equal));
					break;
				// This case and the cases down to ProductService have no table mapping in
				// ChangeResolver, so the time returned for them is always the fallback value.
				case ManagedListType.WorkOrderNumber:
					items = WorkOrderNumberList.GetWorkOrderNumberList(new SimpleCondition("WorkOrderNumber.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.CustomerReference:
					items = CustomerReferenceList.GetCustomerReferenceList(new SimpleCondition("CustomerReference.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.StandardItem:
					items = StandardItemsList.GetStandardItemsList(new SimpleCondition("StandardItem.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.IncidentUserDefinedField2:
					items = IncidentUserDefinedField2sList.GetIncidentUserDefinedField2sList(new SimpleCondition("IncidentUserDefinedField2.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.ProductService:
					items = ProductServicesList.GetProductServicesList(new SimpleCondition("ProductServiceView.IsVisible", Operator.Equal));
					isHierarchical = true;
					break;
				case ManagedListType.ReferenceList:
					// Without a name, the request leaves the switch with null items and the
					// timestamp stored for "ReferenceListItem-0".
					if (!string.IsNullOrEmpty(dynamicListName))
					{
						int id;
						items = GetDynamicReferenceList(dynamicListName, out id, out isHierarchical, resolver);
						// Returns early so the timestamp is read for the resolved ID, because the
						// shared return below would use ID 0.
						return new Tuple<IEnumerable, DateTime, bool>(items, ChangeResolver.GetLastUpdatedDateTime(listType, id), isHierarchical);
					}
					break;
			}

			// Shared exit for every other case, with the timestamp looked up by list type alone.
			return new Tuple<IEnumerable, DateTime, bool>(items, ChangeResolver.GetLastUpdatedDateTime(listType), isHierarchical);
		}

		#region Private

		/// <summary>
		/// The resolver must be non-null here, since it is dereferenced to turn the name into an
		/// ID. That ID drives the definition lookup and the item query here, and the timestamp
		/// lookup in the caller.
		/// </summary>
		private static IEnumerable GetDynamicReferenceList(string referenceListName, out int referenceListID, out bool isHierachical, ReferenceListItemResolver listIDResolver)
		{
			referenceListID = listIDResolver.GetReferenceListID(referenceListName);
			ListDefinition list = ListDefinition.GetTableDefinition(referenceListID);
			// A missing definition gives a non-hierarchical list rather than an exception, and the
			// items are still queried by the same ID.
			isHierachical = list != null && list.IsHierarchical;
			return ReferenceListItemsList.GetReferenceListItemsList(new SimpleCondition("ReferenceListItem.IsVisible", Operator.Equal), referenceListID);
		}

		/// <summary>
		/// Builds XPO metadata from the persistent classes in parentType's assembly, opens a client
		/// session over it, and loads the T objects whose IsVisible property is true.
		/// </summary>
		private static IEnumerable GetReferenceList<T>(Type parentType)
		{
			DevExpress.Xpo.Metadata.ReflectionDictionary dictionary = new DevExpress.Xpo.Metadata.ReflectionDictionary();
			dictionary.CollectClassInfos(parentType.Assembly);

			using (XpoClientSession session = XpoClientSession.CreateSession(dictionary))
			{
				UnitOfWork UOW = new UnitOfWork(session.ObjectLayer);

				UOW.TrackPropertiesModifications = true;

				XPCollection<T> refList = new XPCollection<T>(UOW, new DevExpress.Data.Filtering.BinaryOperator("IsVisible", true));

				// XPCollection loads lazily, so ToList forces the load before the using block
				// disposes the session.
				return refList.ToList();
			}
		}

		#endregion Private
	}
}
