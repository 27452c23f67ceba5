/*
 * Builds the full audit status list sorted by name, but never reports incremental changes. Data
 * for this list type only reaches the client through ContractFromBusinessObject.
 */
using System;
using System.Collections;
using System.Linq;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Audits;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class AuditStatusListTranslator: ManagedListTranslator
    {
        public AuditStatusListTranslator(ManagedListType listType, DateTime lastUpdated, bool isHierarchical)
            : base(listType, lastUpdated, isHierarchical)
        {
        }

        public override ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // Always empty, whatever the inputs, so a sync never adds audit statuses one at a
            // time.
            return new ManagedListItem[0];
        }

        public override ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            return new ManagedListItem[0];
        }

        public override int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems)
        {
            // No ID is ever reported as deleted, even if a status has disappeared from
            // refreshedList.
            return new int[0];
        }

        protected override ManagedListItem[] GetManagedListItems(IEnumerable managedListBO)
        {
            // Each status gets the fixed version "0" and is never archived, so nothing here can
            // mark an entry as changed.
            return managedListBO.Cast<ROAuditStatus>()
                .OrderBy(a => a.Name)
                .Select(x => new ManagedListItem
            {
                ID = x.ID,
                Name = x.Name,
                FullPath = x.FullName,
                ParentID = x.ParentID,
                Version = "0",
                IsArchived = false
            })
            .ToArray();    
        }
    }
}
