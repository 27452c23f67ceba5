/*
 * Declares how a business-object list becomes a ManagedList, and how a refreshed list is compared
 * with known RecordVersion entries to give new items, changed items and the IDs of removed items.
 */
using System.Collections;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public interface IManagedListTranslator
    {
        ManagedList ContractFromBusinessObject(IEnumerable managedListBO);
        ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems);
        ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems);
        int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems);
    }
}
