/*
 * Translates person records into flat ManagedListItem entries. Each entry uses the person's full
 * name as both name and path, has ParentID -1, and is never archived. It diffs a refreshed list
 * against known versions by ID. For example, with known IDs 1 and 2, and a refreshed list holding
 * 2 with a changed version and 3, the new items are [3], the updated items are [2] and the deleted
 * IDs are [1].
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class PersonManagedListTranslator : CommonManagedListTranslator
    {
        public PersonManagedListTranslator(ManagedListType listType, DateTime lastUpdated, bool isHierarchical)
            : base(listType, lastUpdated, isHierarchical)
        {
        }
        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // The range variable's type casts every element to ROPerson, so any other element type
            // throws InvalidCastException. The items are sorted by full name.
            return (from ROPerson p in managedListBO orderby p.FullName select BusinessObjectToContract(p)).ToArray();
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Builds the same field values as BusinessObjectToContract, inline. Each refreshed
            // item is checked against every known entry, so the cost grows with the product of the
            // two list sizes.
            return (from ROPerson refItem in refreshedList
                    where currentItems.All(x => x.ID != refItem.ID)
                    select new ManagedListItem(){ID = refItem.ID, ParentID = -1, Name = refItem.FullName, FullPath = refItem.FullName, IsArchived = false, Version = refItem.Version.ToString(CultureInfo.InvariantCulture)}).ToArray();
        }
        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // An item counts as updated only if its ID is already known and AreVersionsEqual
            // reports a different version.
            return (from ROPerson refItem in refreshedList
                    where currentItems.Any(x => x.ID == refItem.ID && !VersionComparer.AreVersionsEqual(x.Version, refItem.Version))
                    select BusinessObjectToContract(refItem)).ToArray();
        } 
        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Cast<ROPerson> is evaluated again for each known entry.
            return (from RecordVersion listItemVersion in currentItems
                    where refreshedList.Cast<ROPerson>().All(x => x.ID != listItemVersion.ID)
                    select listItemVersion.ID).ToArray();
        }

        /// <summary>
        /// Version is formatted with the invariant culture, so the text does not change with the
        /// server's locale.
        /// </summary>
        private ManagedListItem BusinessObjectToContract(ROPerson refItem)
        {
            return new ManagedListItem
                {
                    ID = refItem.ID,
                    ParentID = -1,
                    Name = refItem.FullName,
                    FullPath = refItem.FullName,
                    IsArchived = false,
                    Version = refItem.Version.ToString(CultureInfo.InvariantCulture),
                };
        }
    }
}
