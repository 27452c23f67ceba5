using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using CSLA;
using GotDotNet.ApplicationBlocks.Data;

using Observer;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public abstract class BacchusLookupCollectionBase : BacchusReadOnlyCollectionBase2, ISearchableLookup, ISearchableLookupList
	{
		protected BacchusLookupCollectionBase()
		{
			AllowSort = true;
			AllowFind = true;
		}
		private ArrayList mDisplayProperties;

		const string NameFieldName = "Name";
		const string CalculatedPathFieldName = "CalculatedPath";

		public virtual ArrayList DisplayableColumns
		{
			get
			{
				if (this.mDisplayProperties == null)
				{
					this.mDisplayProperties = new ArrayList();
					this.mDisplayProperties.Add(NameFieldName);
					if (IsHierarchical) mDisplayProperties.Add(CalculatedPathFieldName);
				}
				return this.mDisplayProperties;
			}
		}

		public virtual string DisplayMember
		{
			get
			{
				return NameFieldName;
			}
		}

		public virtual string ValueMember
		{
			get
			{
				return "ID";
			}
		}

		public virtual BacchusReadOnlyBase ItemByID(int id)
		{
			return this.List
					.Cast<BacchusReadOnlyBase>()
					.SingleOrDefault(x => x.ID == id);
		}

		#region ISearchableLookupList Members

		public virtual string ParentMember
		{
			get { return "ParentID"; }
		}

		public virtual string SearchDisplayMember
		{
			get
			{
				if (IsHierarchical)
					return CalculatedPathFieldName;
				return NameFieldName;
			}
		}

		public virtual bool IsHierarchical
		{
			get { return true; }
		}

		#endregion

		/// <summary>
		/// Left empty, because the list is kept current through change notifications and not by
		/// reloading.
		/// </summary>
		public override void Refresh()
		{

		}

		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent eventArgs = evt as ChannelEvent;
			switch (eventArgs.Name)
			{
				case "Added":
					this.Add(eventArgs.Value as BacchusBusinessBase);
					break;
				case "Updated":
					this.Update(eventArgs.Value as BacchusBusinessBase);
					break;
				case "Deleted":
					this.Remove(eventArgs.Value as BacchusBusinessBase);
					break;
				// Unknown event names are ignored.
				default:
					return;
			}
		}

		protected virtual void Add(BacchusBusinessBase quickAddedObject)
		{
			IReferenceItem newReferenceItem = this.NewROFromRootObject(quickAddedObject);

			// Objects that give no reference item are skipped.
			if (newReferenceItem == null)
			{
				return;
			}

			// Calculate the index position where we want to add the reference item,
			// so that the list maintains its sort order upon add.
			int index = -1;
			for (int i = 0; i < List.Count; i++)
			{
				IReferenceItem item = this.List[i] as IReferenceItem;
				// Inserts before the first larger item, so the list stays ordered by FullName or
				// Name as long as it was already sorted that way.
				if (newReferenceItem.IsHierarchical && newReferenceItem.FullName.CompareTo(item.FullName) < 0)
				{
					index = i;
					break;
				}
				else if (!newReferenceItem.IsHierarchical && newReferenceItem.Name.CompareTo(item.Name) < 0)
				{
					index = i;
					break;
				}
			}

			// The list is unlocked only while inserting. An exception during Insert would leave it
			// unlocked, because no finally is used here.
			this.Locked = false;
			// If the index is -1, that means that the reference item must be at the end of the list
			this.List.Insert(index == -1 ? this.List.Count : index, newReferenceItem);
			this.Locked = true;
		}

		protected virtual void Update(BacchusBusinessBase updatedObject)
		{
			int index = this.IndexOf(updatedObject.ID);
			ManagedListItemBase listItem = updatedObject as ManagedListItemBase;
			if (index > -1)
			{
				//The object was already in the list.
				//Get the existing object.
				ReferenceItem updatedItem = this.ObjectByIndex(index) as ReferenceItem;
				//If it is not visible, remove it.
				if (!listItem.IsVisible)
				{
					this.Locked = false;
					try
					{
						base.Remove(updatedItem);
					}
					finally
					{
						this.Locked = true;
					}
				}
				else
				{
					//It is visible, the IReferenceitem received will have the new values
					updatedItem.ApplyValues(listItem);
				}
			}
			else //This update relates to an object that is *not* already in the list
			{
				//Check whether it now should be.
				if (listItem.IsVisible)
					this.Add(updatedObject);
			}

		}
		public void Remove(BacchusBusinessBase itemToRemove)
		{
			// Removes only the first match by ID and returns at once, so the enumeration stops
			// before the change could break it.
			foreach (BacchusReadOnlyBase r in this.List)
			{
				if (r.ID == itemToRemove.ID)
				{
					this.Locked = false;
					try
					{
						base.Remove(r);
					}
					finally
					{
						this.Locked = true;
					}
					return;
				}
			}
		}


	}
}
