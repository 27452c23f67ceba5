using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Collection of auditor actions.
	/// </summary>
	[Serializable]
	public class AuditorActionsCollection : BacchusBusinessCollectionBase
	{
		#region Managing Collection Contents

		/// <summary>
		/// A duplicate item is ignored without error, so adding the same action twice keeps a
		/// single entry.
		/// </summary>
		public void Add(AuditorAction item)
		{
			if (!this.Contains(item))
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// The index is passed straight to List.Insert, so it must lie between 0 and Count; a
		/// duplicate is ignored and the index is not checked.
		/// </summary>
		public void AddAtIndex(AuditorAction auditorAction, int index)
		{
			if (!this.Contains(auditorAction))
			{
				List.Insert(index, auditorAction);
			}
		}

		/// <summary>
		/// Add a new AuditorAction obtained externally and insert it at the end of this list.
		/// </summary>
		public virtual AuditorAction AddNewAuditorAction()
		{return null;
		}

		/// <summary>
		/// Add a new AuditorAction obtained externally and insert it at the end of this list.
		/// </summary>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <remarks>
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual AuditorAction AddNewAuditorAction(int index)
		{
			return null;
		}
		
		/// <summary>
		/// Adds an existing AuditorAction to this list and inserts it at the end of this list.
		/// </summary>
		public virtual AuditorAction AddNewAuditorAction(AuditorAction auditorAction)
		{
			return null;
		}

		/// <summary>
		/// Adds an existing AuditorAction to this list at the specified index.
		/// </summary>
		public virtual AuditorAction AddNewAuditorAction(AuditorAction auditorAction, int index)
		{
			return null;
		}
		
		/// <summary>
		/// Add a new AuditorAction obtained from another BankAuditorAction and insert it at the end of this list.
		/// </summary>
		public virtual AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction)
		{
			return null;
		}

		/// <summary>
		/// Add a new AuditorAction obtained from another BankAuditorAction and insert it at the specified index.
		/// </summary>
		public virtual AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction, int index)
		{
			return null;
		}

		/// <summary>
		/// Add a new AuditorAction obtained from another BankAuditorAction and insert it at the specified index.
		/// </summary>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <remarks>
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction, int index, int level)
		{
			return null;
		}

		/// <summary>
		/// Does nothing here; a derived collection supplies the merge.
		/// </summary>
		internal virtual void Add(AuditorActionsCollection auditorActionCollection)
		{
		}

		public void Remove(AuditorAction item)
		{
			if (this.Contains(item))
			{
				List.Remove(item);
			}
		}

		/// <summary>
		/// Removes only the first action with a matching ID and returns at once, which also avoids
		/// changing the list while the foreach still walks it.
		/// </summary>
		public void Remove(int ID)
		{
			foreach (AuditorAction auditorAction in this.List)
			{
				if (auditorAction.ID.Equals(ID))
				{
					Remove(auditorAction);
					return;
				}
			}
		}

		public AuditorAction AuditorActionByID(int ID)
		{
			foreach (AuditorAction auditorAction in this.List)
			{
				if (auditorAction.ID.Equals(ID))
				{
					return auditorAction;
				}
			}
			return null;
		}

		#endregion

		#region Event Handling and notification

        /// <summary>
        /// Raises a Reset so bound views reload, then raises the item-removed event once for the
        /// whole batch and clears the flag so the next batch starts clean.
        /// </summary>
        public override void EndUpdate()
        {
			mUpdates--; 

            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset,0));
            
            if (mItemRemoved)
            {
                OnItemRemoved(EventArgs.Empty);
                // Remove the flag when the event has been raised.
                mItemRemoved = false; 
            }
        }

        /// <summary>
        /// An EndUpdate from a single action is reported as an ItemChanged at that action's
        /// position, after the dirty state is pushed out.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simple = evt as SimpleEvent;

            if(simple.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged,List.IndexOf(simple.Value)));
            }
        }
		#endregion

		#region other methods

		/// <summary>
		/// True when another action with a different ID already uses the same reference; the action
		/// itself is skipped by comparing IDs.
		/// </summary>
		internal bool IsReferenceDuplicate(AuditorAction a)
		{
			foreach (AuditorAction aa in this.List)
			{
				if (!aa.ID.Equals(a.ID) && aa.Reference.Equals(a.Reference))
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
