/*
 * Looks up when a managed list last changed by mapping the list to a table name and reading that
 * name's LastUpdated value from the CacheChangeNotification table, over the current user's
 * connection. The info-based overload turns a list name into either a list type or a
 * reference-list ID. It then calls the type-based overload, which runs the query.
 */
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using System;
using System.Data;
using System.Linq;

namespace IxteLin.Core.Utils.ManagedLists
{
	public class ChangeResolver
	{
		#region Methods

		/// <summary>
		/// The name is compared case-sensitively against the enum member names. A name that matches
		/// none is taken to be a reference list, so the resolver is only used in that last branch
		/// and may be null when the name is empty or an enum name.
		/// </summary>
		public static DateTime GetLastUpdatedDateTime(ManagedListLastUpdatedInfo lastUpdatedInfo, ReferenceListItemResolver resolver)
		{
			if (string.IsNullOrEmpty(lastUpdatedInfo.ManagedListName))
				return GetLastUpdatedDateTime(lastUpdatedInfo.ListType);
			else if (Enum.GetNames(typeof(ManagedListType)).Contains(lastUpdatedInfo.ManagedListName))
				return GetLastUpdatedDateTime((ManagedListType)Enum.Parse(typeof(ManagedListType), lastUpdatedInfo.ManagedListName));
			else
				return GetLastUpdatedDateTime(ManagedListType.ReferenceList,
					resolver.GetReferenceListID(lastUpdatedInfo.ManagedListName));
		}

		public static DateTime GetLastUpdatedDateTime(ManagedListType listType, int dynamicListID = 0)
		{
			// An empty name means no lookup is made. List types without a case below, such as
			// WorkOrderNumber, keep the empty name and go straight to the fallback value.
			string tableName = "";

			switch (listType)
			{
				case ManagedListType.FolderCategory:
					tableName = "zFolderCategory";
					break;
				case ManagedListType.Supplier:
					tableName = "ySupplier";
					break;
				case ManagedListType.Department:
					tableName = "yDepartment";
					break;
				case ManagedListType.Customer:
					tableName = "yCustomer";
					break;
				case ManagedListType.Country:
					tableName = "zCountry";
					break;
				case ManagedListType.Asset:
					tableName = "EquipmentItem";
					break;
				case ManagedListType.IncidentStatus:
					tableName = "zOccurrenceIncidentStatus";
					break;
				case ManagedListType.IncidentPriority:
					tableName = "zOccurrenceIncidentPriority";
					break;
				case ManagedListType.Person:
					tableName = "Person";
					break;
				case ManagedListType.OccurrenceReportType:
					tableName = "zReportType";
					break;
				case ManagedListType.NonConformanceSource:
					tableName = "yIncidentSourceType";
					break;
				case ManagedListType.NonConformanceSeverity:
					tableName = "zSeverity";
					break;
				case ManagedListType.NonConformanceStatus:
					tableName = "zIncidentStatus";
					break;
				case ManagedListType.DocumentType:
					tableName = "yDocumentType";
					break;
				case ManagedListType.AuditCalendarCategory:
					tableName = "yAuditCategory";
					break;
				case ManagedListType.AuditStatus:
					tableName = "zAuditStatus";
					break;
				case ManagedListType.SupplierCategory:
					tableName = "ySupplierCategory";
					break;
				case ManagedListType.Title:
					tableName = "zTitle";
					break;
				case ManagedListType.Location:
					tableName = "yLocation";
					break;
				case ManagedListType.ReferenceList:
					// For example, dynamicListID 5 gives "ReferenceListItem-5", and the default 0
					// gives "ReferenceListItem-0".
					tableName = string.Format("ReferenceListItem-{0}", dynamicListID);
					break;
			}

			if (!string.IsNullOrEmpty(tableName))
			{
				object result = DatabaseHelper.ExecuteScalar(CommandType.Text, string.Format("SELECT LastUpdated FROM CacheChangeNotification WHERE TableName = '{0}'", tableName), IdentityUtils.GetCurrentUserConnectionID());

				// Anything other than a DateTime, including DBNull for a null column, falls
				// through to the fallback.
				if (result != null && result is DateTime)
					return (DateTime)result;
			}
			// The same far-future fallback is returned both for unmapped list types and for
			// lookups that produce no DateTime.
			return DateTime.MaxValue.ToUniversalTime();
		}

		#endregion Methods
	}
}
