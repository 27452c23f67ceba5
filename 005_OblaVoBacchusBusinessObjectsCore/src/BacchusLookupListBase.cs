/*
 * Keeps a sorted, read-only list of lookup items in step with their editable counterparts of type
 * R. Channel events named "Added", "Updated" and "Deleted" insert, refresh or drop items matched
 * by ID. Each change briefly lowers IsReadOnly so the list can be edited. Fixed property names
 * tell binding and search code which columns to display and which to match on. The IsHierarchical
 * setting decides whether items are sorted and searched by full path or by plain name.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.Core.Components;
using OblaVo.CommonInterfaces;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// A field-list that inherits from this class will be easy to look up items for, because IndexOf will
    /// work based on ID values, and also some extra methods will be available for efficient look-up. Also,
    /// managed-field behavior will be taken advantage of here.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="C"></typeparam>
    /// <typeparam name="R"></typeparam>
    [System.Serializable]
    public abstract class BacchusLookupListBase<T, C, R> : BacchusReadOnlyListBase<T, C>, ISearchableLookup, ISearchableLookupList where T : BacchusLookupListBase<T, C, R> where C : ReferenceItem<C> where R : ManagedListItemBase<R>
    {
        #region Factory Methods

        /// <summary>
        /// Derived lists build the read-only item from the editable one; returning null makes Add
        /// skip the item entirely.
        /// </summary>
        protected abstract C NewROFromRootObject(R updatedObject);
        #endregion

        #region Ilookable Members

        /// <summary>
        /// A linear scan by ID that returns null when nothing matches, which Update treats as an
        /// item that is not yet listed.
        /// </summary>
        public virtual C FindByID(R item)
        {
            using (IEnumerator<C> enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    C current = enumerator.Current;
                    int curId = current.ID;
                    if (curId.Equals(item.ID))
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position of the first item whose ID equals objKey, or -1 when none does.
        /// </summary>
        public virtual int IndexOf(int objKey)
        {
            for (int i = 0; i < this.Count; i++)
            {
                int id = this[i].ID;
                if (id == objKey)
                {
                    return i;
                }
            }
            return -1;
        }

        public virtual ArrayList DisplayableColumns
        {
            get
            {
                // The list is built once and then cached. Name always comes first, and
                // CalculatedPath is added only if IsHierarchical is true on that first read.
                if (mDisplayProperties == null)
                {
                    mDisplayProperties = new ArrayList();
                    mDisplayProperties.Add(CNameFieldName);
                    if (IsHierarchical)
                    {
                        mDisplayProperties.Add(CCalculatedPathFieldName);
                    }
                }
                return mDisplayProperties;
            }
        }

        public virtual string DisplayMember
        {
            get { return CNameFieldName; }
        }

        public virtual string ValueMember
        {
            get { return CIDFieldName; }
        }

        public virtual string ParentMember
        {
            get { return CParentFieldName; }
        }

        /// <summary>
        /// Hierarchical lists search on the full calculated path, so items with the same name under
        /// different parents can be told apart.
        /// </summary>
        public virtual string SearchDisplayMember
        {
            get
            {
                if (IsHierarchical)
                {
                    return CCalculatedPathFieldName;
                }
                else
                {
                    return CNameFieldName;
                }
            }
        }

        public virtual bool IsHierarchical
        {
            // Defaults to true, so a flat list must override this to sort, display and search by
            // plain name.
            get { return true; }
        }

        #endregion Ilookable Members

        /// <summary>
        /// Left empty on purpose, so the list only changes through channel events.
        /// </summary>
        public override void Refresh()
        {

            // No need to refresh since it's static that we want here
        }

        /// <summary>
        /// Respond to notification event using the specified name/value pair.
        /// </summary>
        /// <param name="sender">The value of the sender argument.</param>
        /// <param name="e">The value of the e argument.</param>
        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            // Only "EndUpdate" notifications reach bound controls, raised as an ItemChanged at the
            // sender item's position.
            if (e.Name == "EndUpdate")
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.IndexOf((C)e.Value)));
            }
        }

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
			// Event values are cast with as, so a value of another type arrives as null. Event
			// names not listed here are ignored.
			switch (e.Name)
			{
                case "Added":
                    Add(e.Value as R);
                    break;
                case "Updated":
                    Update(e.Value as R);
                    break;
                case "Deleted":
                    Remove(e.Value as R);
                    break;
                default:
					break;
			}
		}

        protected virtual void Add(R quickAddedObject)
        {
            C newReadOnlyItem = NewROFromRootObject(quickAddedObject);
            if (newReadOnlyItem == null) return;

            // Finds the first item that sorts after the new one. For example, with Apple and
            // Cherry listed, Banana sorts after Apple but before Cherry, so it goes in at index 1.
            // If no item sorts after it, the index stays -1 and the item is appended.
            int addingBeforeIndex = -1;
            for (int i = 0; i < this.Count; i++)
            {
                C readOnlyItem = this[i];
                if ((newReadOnlyItem.IsHierarchical && newReadOnlyItem.FullName.CompareTo(readOnlyItem.FullName) < 0) || (!newReadOnlyItem.IsHierarchical && newReadOnlyItem.Name.CompareTo(readOnlyItem.Name) < 0))
                {
                    addingBeforeIndex = i;
                    break;
                }
            }
            // The list is made writable only for the insert, then locked again.
            IsReadOnly = false;
            this.Insert(addingBeforeIndex == -1 ? this.Count : addingBeforeIndex, newReadOnlyItem);
            IsReadOnly = true;
        }

        protected virtual void Update(R updatedObject)
        {
            // There are four cases. A listed item that is now invisible is removed. A listed
            // visible item gets the new values in place without being re-sorted. An unlisted
            // visible item is added in sorted order. An unlisted invisible item is ignored.
            C oldItem = FindByID(updatedObject);
            if (oldItem != null)
            {
                if (!updatedObject.IsVisible)
                {
                    IsReadOnly = false;
                    try
                    {
                        this.Remove(oldItem);
                    }
                    finally
                    {
                        IsReadOnly = true;
                    }
                }
                else
                {
                    (oldItem).ApplyValues(updatedObject);
                }
            }
            else
            {
                if (updatedObject.IsVisible)
                {
                    Add(updatedObject);
                }
            }
        }

        public void Remove(R itemToRemove)
        {
            using (IEnumerator<C> enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    C current = enumerator.Current;
                    // Only the first item with a matching ID is removed. The loop stops right
                    // after that, before the enumerator moves on over the changed list.
                    if (current.ID == itemToRemove.ID)
                    {
                        IsReadOnly = false;
                        Remove(current);
                        IsReadOnly = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing here; derived lists may override it.
        /// </summary>
        public virtual void FetchChildren(int parentID)
        {

        }

		#region Columns
		
		/// <summary>
		/// The field names below are the property names handed to binding and search code.
		/// </summary>
		private System.Collections.ArrayList		mDisplayProperties;
		
		private const string CIDFieldName = "ID";
		private const string CNameFieldName = "Name";
		private const string CParentFieldName = "ParentID";
		private const string CCalculatedPathFieldName = "CalculatedPath";
		
		#endregion
    }
}
