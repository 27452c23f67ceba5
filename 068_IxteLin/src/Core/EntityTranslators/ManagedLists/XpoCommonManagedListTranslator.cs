/*
 * Does the same list conversion and ID-based diff as the reference list translator, but for XPO
 * objects seen through IManagedList. IDs are read by casting each item to BaseObject, so an
 * element that is not one throws InvalidCastException. The byte-array Version is read as a 64-bit
 * integer before it is compared or sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class XpoCommonManagedListTranslator : ManagedListTranslator
    {
        public XpoCommonManagedListTranslator(ManagedListType type, DateTime lastUpdated, bool isHierarchical)
            : base(type, lastUpdated, isHierarchical)
        {
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An item counts as new when no held RecordVersion carries its ID. Duplicate IDs in
            // refreshedList give duplicate results.
            return refreshedList.Cast<IManagedList>()
                                .Where(refItem => currentItems.All(x => x.ID != ((BaseObject)refItem).ID))
                                .Select(refItem => XpoBusinessObjectToContract(refItem))
                                .ToArray();
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // BitConverter.ToInt64 reads the first eight bytes in the machine's byte order and
            // throws if Version is shorter. Items with equal IDs are reported only when those
            // numbers differ by VersionComparer.
            return refreshedList.Cast<IManagedList>()
                                .Where(refItem => currentItems.Any(x => x.ID == ((BaseObject)refItem).ID && !VersionComparer.AreVersionsEqual(x.Version, BitConverter.ToInt64(refItem.Version,0))))
                                .Select(refItem => XpoBusinessObjectToContract(refItem))
                                .ToArray();
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Returns the held IDs that no refreshed item matches. refreshedList is cast and
            // scanned once per held version.
            return currentItems.Cast<RecordVersion>()
                               .Where(listItemVersion => refreshedList.Cast<IManagedList>()
                                                                .All(x => ((BaseObject)x).ID != listItemVersion.ID))
                               .Select(listItemVersion => listItemVersion.ID)
                               .ToArray();
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // The sort key is CalculatedPath for hierarchical lists and Name otherwise. This
            // matches the ordering used for reference lists.
            return managedListBO.Cast<IManagedList>()
                                .OrderBy(m => IsHierarchical ? m.CalculatedPath : m.Name)
                                .Select(XpoBusinessObjectToContract)
                                .ToArray();
        }

        private ManagedListItem XpoBusinessObjectToContract(IManagedList refItem)
        {
            // Version is written with the invariant culture so the string does not depend on
            // server locale. An item that is not visible is sent with IsArchived set to true.
            return new ManagedListItem
                   {
                       ID = ((BaseObject)refItem).ID,
                       Name = refItem.Name,
                       FullPath = refItem.CalculatedPath,
                       ParentID = refItem.ParentId,
                       Version = BitConverter.ToInt64(refItem.Version,0).ToString(CultureInfo.InvariantCulture),
                       IsArchived = !(refItem.IsVisible) //Not visible == archived
                   };
        }
    }
}
