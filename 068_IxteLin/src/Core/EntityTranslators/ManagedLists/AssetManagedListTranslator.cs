/*
 * Turns equipment items into managed list entries and works out how a client's saved list differs
 * from a fresh one. It extends CommonManagedListTranslator but overrides the list builder and the
 * three diff methods so they cast to EquipmentItem. New items have IDs missing from currentItems.
 * Updated items share an ID but VersionComparer finds a different version. Deleted IDs are in
 * currentItems but missing from the refreshed list. Every returned entry comes from
 * BusinessObjectToContract.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Web;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using EquipmentItem = OblaVo.Bacchus.BusinessObjects.Equipment.EquipmentItem;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class AssetManagedListTranslator : CommonManagedListTranslator
    {
        public AssetManagedListTranslator(ManagedListType listType,
            DateTime lastUpdated, bool isHierarchical)
            : base(listType, lastUpdated, isHierarchical)
        {
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // The full list is sorted by asset Number, not by the name or path ordering that the
            // base class uses.
            return
                managedListBO.Cast<EquipmentItem>()
                    .OrderBy(eq => eq.Number)
                    .Select(BusinessObjectToContract)
                    .ToArray();
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // When currentItems is empty, All returns true for every item, so every refreshed
            // asset comes back as new.
            return
                refreshedList.Cast<EquipmentItem>()
                    .Where(refItem => currentItems.All(x => x.ID != refItem.ID))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An item with no matching ID in currentItems is never counted as updated; GetNewItems
            // reports it instead.
            return
                refreshedList.Cast<EquipmentItem>()
                    .Where(refItem => currentItems.Any(x => x.ID == refItem.ID && !VersionComparer.AreVersionsEqual(x.Version, refItem.Version)))
                    .Select(refItem => BusinessObjectToContract(refItem))
                    .ToArray();
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An ID is reported as deleted when no refreshed asset has it; if refreshedList is
            // empty, every current ID is returned.
            return
                currentItems.Cast<RecordVersion>()
                    .Where(listItemVersion => refreshedList.Cast<EquipmentItem>().All(x => x.ID != listItemVersion.ID))
                    .Select(listItemVersion => listItemVersion.ID)
                    .ToArray();
        }

        private ManagedListItem BusinessObjectToContract(EquipmentItem refItem)
        {
            // ParentID is fixed at -1 for every asset, so no asset sits under another. Name holds
            // the asset number and FullPath the friendly name. The invariant culture keeps the
            // version text the same on every machine.
            return new ManagedListItem
            {
                ID = refItem.ID,
                ParentID = -1,
                Name = refItem.Number,
                FullPath = refItem.FriendlyName,
                IsArchived = refItem.IsArchived,
                Version = refItem.Version.ToString(CultureInfo.InvariantCulture)
            };
        }
    }
}
