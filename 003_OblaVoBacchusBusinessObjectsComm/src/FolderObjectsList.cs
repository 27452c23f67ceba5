using System;

using CSLA;

using Observer;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Security;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region Folder Object Collection
	/// <summary>
	/// A root collection of Folder objects
	/// </summary>
	[Serializable()]
	public abstract class FolderObjectsList : BacchusRootCollectionBase2
	{
		/// <summary>
		/// Set by subclasses. Only channel events for folders of this type affect the list.
		/// </summary>
		protected FolderType						mFolderType;

		// ---------------------------------------------------------------
		/// <summary>
		/// Standard constructor 
		/// </summary>
		protected FolderObjectsList()
			: base()
		{
			// The list is cleared before results are applied, so a refetch replaces the contents
			// instead of adding to them.
			this.mClearBeforeApply			= true;
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Gets the type of the folder
		/// </summary>
		public FolderType Type
		{
			get { return mFolderType; }
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Called when an event is being proxied to the object
		/// Should be overriden to handle different types of events
		/// </summary>
		/// <param name="evt">event to handle processing for</param>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent channelEvent	= evt as ChannelEvent;
			// This assumes every event on the channel carries a Folder. An event of another kind
			// would throw a null reference.
			Folder folder			= channelEvent.Value as Folder;
			if(folder.FolderType == mFolderType)
			{
				// Because Folder raises "Added" on updates too, an updated folder may be added
				// again.
				if(channelEvent.Name == "Added")
				{
					//Add the folder to the list.
					Add(folder);
				}
				else if(channelEvent.Name == "Deleted")
				{
					// Remove the folder from the list.
					Remove(folder);
				}
			}
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Combines the search condition with the folder type and the folders visible to the current user
		/// </summary>
		/// <returns>The combined condition</returns>
		protected static Condition UpdateCriteria(Condition searchCondition, FolderType type, string folderType)
		{
			// A null search condition is replaced by an empty SimpleCondition, so the type and
			// visibility filters still apply.
			return new Conjunction(
					(searchCondition != null ? searchCondition : new SimpleCondition()),
					new SimpleCondition(
					string.Format("{0}.FolderType", folderType), Operator.EqualTo, (int)type),
					new Disjunction(
					new SimpleCondition(string.Format("{0}.CreatedByPersonID", folderType),
					Operator.IsNull),
					new SimpleCondition(string.Format("{0}.CreatedByPersonID", folderType), 
					Operator.EqualTo,
					IdentityUtils.GetCurrentUserID() ),
					new SimpleCondition(
					string.Format("{0}.{0}PublishedToItem.PersonID", folderType),
					Operator.EqualTo,
					IdentityUtils.GetCurrentUserID()),
					new SimpleCondition(
					string.Format("{0}.{0}PublishedToItem.GroupID.GroupPerson.PersonID", 
					folderType),
					Operator.EqualTo,
					IdentityUtils.GetCurrentUserID())));
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// This method returns a Folder object that is inside this tree (and not in the children) at the index specified.
		/// </summary>
		/// <param name="index">index you would like to return.</param>
		/// <returns>The object at that index</returns>
		public Folder FolderByIndex(int index)
		{
			// Out-of-range indexes at or above Count return null. A negative index still throws.
			if(index < List.Count)
			{
				return (Folder)List[index];
			}
			else
				return null;
		}

		#region Dynamic Criteria
		[Serializable()]
		protected class FolderCriteria : DefaultCriteria
		{
			private FolderType mFolderType;

			public FolderCriteria(FolderType folderType, Condition condition, Type type)
				: base(condition, type)
			{
				mFolderType = folderType;
			}

			public FolderType FolderType
			{
				get { return mFolderType; }
			}

			public void UpdateCondition(Condition condition)
			{
				// This replaces the inherited condition, which lets callers swap in the output of
				// UpdateCriteria after construction.
				mSearchCondition = condition;
			}
		}

		#endregion
	}
#endregion
}
