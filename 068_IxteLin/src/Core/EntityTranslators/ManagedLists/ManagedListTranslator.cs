/*
 * Abstract base for managed list translators. It fixes the list type, last update time and
 * hierarchy flag at construction. ContractFromBusinessObject wraps these values, plus the entries
 * built by the subclass's GetManagedListItems, into one ManagedList. Subclasses also supply the
 * three diff methods.
 */
using System;
using System.Collections;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public abstract class ManagedListTranslator : IManagedListTranslator
    {
        protected ManagedListTranslator(ManagedListType listType, DateTime lastUpdated, bool isHierarchical)
        {
            ListType = listType;
            LastUpdated = lastUpdated;
            IsHierarchical = isHierarchical;
        }

        /// <summary>
        /// The setters are private, so only the constructor assigns these values and they stay
        /// fixed for the translator's lifetime.
        /// </summary>
        protected ManagedListType ListType { get; private set; }
        protected DateTime LastUpdated { get; private set; }
        protected bool IsHierarchical { get; private set; }

        public ManagedList ContractFromBusinessObject(IEnumerable managedListBO)
        {
             // Every call returns a new ManagedList whose header fields come from the constructor
             // arguments.
             return new ManagedList
             {
                 ListType = ListType,
                 LastUpdated = LastUpdated,
                 IsHierarchy = IsHierarchical,
                 Items = GetManagedListItems(managedListBO),
             };
        }

        /// <summary>
        /// refreshedList holds the current business objects, and currentItems holds the ID and
        /// version pairs the client already has.
        /// </summary>
        public abstract ManagedListItem[] GetNewItems(IEnumerable refreshedList, RecordVersion[] currentItems);
        public abstract ManagedListItem[] GetUpdatedItems(IEnumerable refreshedList, RecordVersion[] currentItems);
        public abstract int[] GetDeletedItems(IEnumerable refreshedList, RecordVersion[] currentItems);

        /// <summary>
        /// Builds the full item array; each subclass chooses the element type to cast to and the
        /// sort order.
        /// </summary>
        protected abstract ManagedListItem[] GetManagedListItems(IEnumerable managedListBO);
    }
}
