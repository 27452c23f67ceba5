/*
 * Turns reference list items into ManagedListItem contracts and works out how a refreshed list
 * differs from the record versions a caller already holds. Items are matched by ID only. An
 * unknown ID is new, a known ID with a different version is updated, and a held ID missing from
 * the refreshed list is deleted.
 */
using System.Collections;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public partial class CustomReferenceListTranslator : ManagedListTranslator
    {
        public CustomReferenceListTranslator(ManagedListType listType, System.DateTime lastUpdated, bool isHierarchical)
            : base(listType, lastUpdated, isHierarchical)
        {
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // Hierarchical lists sort by CalculatedPath and flat ones by Name, so the order is
            // fixed before conversion.
            return managedListBO.Cast<ReferenceListItem>()
                                .OrderBy(r => IsHierarchical ? r.CalculatedPath : r.Name)
                                .Select(BusinessObjectToContract)
                                .ToArray();
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Each refreshed item is checked against every held version. With held IDs {1,2} and
            // refreshed IDs {2,3}, only item 3 is returned.
            return refreshedList.Cast<ReferenceListItem>()
                                .Where(refItem => currentItems.All(x => x.ID != refItem.ID))
                                .Select(refItem => BusinessObjectToContract(refItem))
                                .ToArray();
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // In that example, item 2 is returned only when VersionComparer finds its held and
            // refreshed versions unequal.
            return refreshedList.Cast<ReferenceListItem>()
                                .Where(refItem => currentItems.Any(x => x.ID == refItem.ID && !VersionComparer.AreVersionsEqual(x.Version, refItem.Version)))
                                .Select(refItem => BusinessObjectToContract(refItem))
                                .ToArray();
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // refreshedList is enumerated again for each held version, so it must be
            // re-enumerable. In the example, ID 1 is returned.
            return currentItems.Cast<RecordVersion>()
                               .Where(listItemVersion => refreshedList.Cast<ReferenceListItem>()
                                                                .All(x => x.ID != listItemVersion.ID))
                               .Select(listItemVersion => listItemVersion.ID)
                               .ToArray();
        }
    }
}
