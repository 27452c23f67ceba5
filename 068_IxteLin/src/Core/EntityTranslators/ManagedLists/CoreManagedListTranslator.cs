/*
 * Translates reference items seen through IEditableReferenceItem into managed list entries and
 * works out the new, updated and deleted items against a client's versions. Because the interface
 * has no version, GetVersion casts each item to a concrete type chosen by ListType. The updated
 * check and the mapping both use that same string. Unlike the other translators, updates are found
 * by plain string inequality rather than through VersionComparer. The full list is sorted by
 * FullName.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.BusinessObjects.Occurrences;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class CoreManagedListTranslator : ManagedListTranslator
    {
        public CoreManagedListTranslator(ManagedListType listType, DateTime lastUpdated, bool isHierarchical)
            : base(listType, lastUpdated, isHierarchical)
        {
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // With no current items, All is true for every item and the whole refreshed list comes
            // back as new.
            return
                refreshedList.Cast<IEditableReferenceItem>()
                    .Where(refItem => currentItems.All(x => x.ID != refItem.ID))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            return
                refreshedList.Cast<IEditableReferenceItem>()
                    .Where(refItem => currentItems.Any(x => x.ID == refItem.ID && x.Version != GetVersion(refItem)))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An ID is reported as deleted when no refreshed reference item has it.
            return
                currentItems.Cast<RecordVersion>()
                    .Where(listItemVersion => refreshedList.Cast<IEditableReferenceItem>().All(x => x.ID != listItemVersion.ID ))
                    .Select(listItemVersion => listItemVersion.ID)
                    .ToArray();
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // Sorting by FullName applies whether or not the list is hierarchical.
            return managedListBO.Cast<IEditableReferenceItem>()
                .OrderBy(r => r.FullName)
                .Select(BusinessObjectToContract)
                .ToArray();
        }

        private ManagedListItem BusinessObjectToContract(IEditableReferenceItem refItem)
        {
            // A hidden item reaches the client as archived, and its version comes from GetVersion,
            // so it matches the value used in GetUpdatedItems.
            return new ManagedListItem
            {
                ID = refItem.ID,
                Name = refItem.Name, 
                FullPath = refItem.FullName,
                ParentID = refItem.ParentID, 
                Version = GetVersion(refItem),
                IsArchived = !refItem.IsVisible
            };
        }

        /// <summary>
        /// Reads the version by casting the item to the concrete type that matches ListType. If the
        /// item is not that type, the cast throws InvalidCastException.
        /// </summary>
        private string GetVersion(IEditableReferenceItem item)
        {
            var version = 0L;
            // Any other ListType matches no case, so version stays 0 and the method returns "0".
            switch(ListType)
            {
                case ManagedListType.IncidentPriority:
                    version = ((OccurrenceIncidentPriority) item).Version;
                    break;
                case ManagedListType.IncidentStatus:
                    version = ((OccurrenceIncidentStatus) item).Version;
                    break;
                case ManagedListType.OccurrenceReportType:
                    version = ((ReportType) item).Version;
                    break;
                case ManagedListType.Location:
                    version = ((OblaVo.Bacchus.BusinessObjects.Core.Location)item).Version;
                    break;
                case ManagedListType.ReferenceList:
                    version = ((ReferenceListItem)item).Version;
                    break;
            }
            // Formatted with the invariant culture, so the text matches what the client compares
            // against.
            return version.ToString(CultureInfo.InvariantCulture);
        }
    }
}
