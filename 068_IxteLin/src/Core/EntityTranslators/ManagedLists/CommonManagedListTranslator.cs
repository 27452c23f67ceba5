/*
 * Translates ManagedListItemBase objects into managed list entries and compares a refreshed set
 * against a client's ID and version pairs. A new item has an ID missing from currentItems. An
 * updated item has a matching ID but VersionComparer reports a different version. A deleted ID is
 * in currentItems but missing from the refreshed list. Both the full list and the diffs go through
 * the same BusinessObjectToContract mapping, so their entries have the same shape.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class CommonManagedListTranslator : ManagedListTranslator
    {
        public CommonManagedListTranslator(ManagedListType type, DateTime lastUpdated, bool isHierarchical)
            : base(type, lastUpdated, isHierarchical)
        {
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An empty currentItems makes All true for every item, so the whole refreshed list is
            // returned as new.
            return
                refreshedList.Cast<ManagedListItemBase>()
                    .Where(refItem => currentItems.All(x => x.ID != refItem.ID))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Versions are compared with VersionComparer.AreVersionsEqual, not plain string
            // equality between the stored string and the item's number.
            return
                refreshedList.Cast<ManagedListItemBase>()
                    .Where(refItem => currentItems.Any(x => x.ID == refItem.ID && !VersionComparer.AreVersionsEqual(x.Version, refItem.Version)))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Each current version is checked against the full refreshed list; an empty
            // refreshedList returns every current ID.
            return
                currentItems.Cast<RecordVersion>()
                    .Where(listItemVersion => refreshedList.Cast<ManagedListItemBase>().All(x => x.ID != listItemVersion.ID))
                    .Select(listItemVersion => listItemVersion.ID)
                    .ToArray();
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            return managedListBO.Cast<ManagedListItemBase>()
                .OrderBy(m => IsHierarchical ? m.CalculatedPath : m.Name)
                .Select(BusinessObjectToContract)
                .ToArray();
        }

        private ManagedListItem BusinessObjectToContract(ManagedListItemBase refItem)
        {
            // IsArchived is the inverse of IsVisible, so a hidden item reaches the client as
            // archived.
            return new ManagedListItem
            {
                ID = refItem.ID,
                Name = refItem.Name,
                FullPath = refItem.FullName,
                ParentID = refItem.ParentID,
                Version = refItem.Version.ToString(CultureInfo.InvariantCulture),
                IsArchived = !refItem.IsVisible
            }; 
        }
    }
}
