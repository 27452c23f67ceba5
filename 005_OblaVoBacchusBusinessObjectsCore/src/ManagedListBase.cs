/*
 * Provides the shared base for editable hierarchical lists whose items derive from
 * ManagedListItemBase. Subclasses supply how children are fetched and how a new item is made.
 * FetchChildren merges the fetched children into this list as well as returning them. The class
 * also adds items announced by "Added" notifications, and offers a helper to test whether a
 * condition tree holds an "IsVisible is true" test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public abstract class ManagedListBase<T, C> : BacchusRootListBase<T, C>, IBacchusManagedListBase, IBacchusRootListBase
		where T : ManagedListBase<T, C>
		where C : ManagedListItemBase<C>
	{
		protected abstract IList<C> DoFetchChildren(IReferenceItem parentItem);
		protected abstract T DoFetchChildren(int parentID);
		public abstract C AddNewItem();

		IBacchusManagedListBase IBacchusManagedListBase.FetchChildren(int parentID)
		{
			return FetchChildren(parentID);
		}

		IEditableReferenceItem IBacchusManagedListBase.AddNewItem()
		{
			return AddNewItem();
		}

		public T FetchChildren(int parentID)
		{
			// The subclass result is a separate list; its items are then added to this one, so
			// repeated calls for the same parent add them again.
			T children = DoFetchChildren(parentID);
			
			if (children != null)
			{
				foreach (C item in children)
				{
					Add(item);
				}
			}
			return children;
		}

		public IList<C> FetchChildren(IReferenceItem parentItem)
		{
			// Same merging as the ID overload, for a parent given as an item.
			IList<C> children = DoFetchChildren(parentItem);
			
			if (children != null)
			{
				foreach (C item in children)
				{
					Add(item);
				}
			}
			return children;
		}

		public IEditableReferenceItem ReferenceItemByID(int id)
		{
			return ItemByID(id);
		}

		#region Public Properties

		public virtual bool CanReorder
		{
			get { return false; }
		}

		public virtual bool IsHierarchical
		{
			get { return true; }
		}

		#endregion

		protected string GetParentIDPath()
		{
			// With fetch context "Location" this gives "Location.ParentID", the field used by
			// child conditions.
			return string.Format("{0}.ParentID", GetFetchContext());
		}

		#region Add new items
		public virtual IEditableReferenceItem AddNewItem(int initialID)
		{
			C item = AddNewItem();
			if (item != null)
			{
				// Replaces the ID set by the item's constructor, and is skipped when the subclass
				// returns null.
				item.SetID(initialID);
			}
			return item;
		}

		#endregion

        #region Message Pump

		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			// Only "Added" events change the list here; the base handler runs afterwards for every
			// event, with this list passed as the sender.
			if(e.Name.Equals("Added"))
			{
				this.Add(e.Value as C);
			}
			base.OnChannelNotification(this, channelName, e);
        }

		#endregion
	 
		#region Condition Utilities

		protected bool ContainsVisibleCondition(Condition condition, string objectType)
		{
			//If this is a simple condition then just test it
			if ((condition) is SimpleCondition)
			{
				// For objectType "Location" this matches only the field "Location.IsVisible" with
				// the IsTrue operator.
				return ((SimpleCondition)(condition)).FieldName == objectType + ".IsVisible" && ((SimpleCondition)(condition)).Code == Operator.IsTrue;
			}
			else
			{
				// Any condition that is not simple is cast to CompoundCondition and searched
				// recursively, and the first match ends the search.
				foreach (Condition subCondition in ((CompoundCondition)(condition)).Conditions)
				{
					bool contains = ContainsVisibleCondition(subCondition, objectType);
					if (contains)
						return true;
				}
			}
			return false;

		}
		#endregion
	}
}
