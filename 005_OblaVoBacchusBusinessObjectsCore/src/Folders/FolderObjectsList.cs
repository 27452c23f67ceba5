/*
 * Base class for root lists of folders of one FolderType, kept in step with other lists through
 * observer channel notifications. UpdateCriteria, meant for derived fetch code, wraps a caller's
 * search condition so that only folders of the requested type match. It further restricts matches
 * by a disjunction over the folder's creator and the people or groups it is published to.
 * FolderCriteria carries that folder type alongside the condition and element type passed to the
 * base criteria, and lets the condition be replaced afterwards.
 */
using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	[Serializable()]
	public abstract class FolderObjectsList<T, C> : BacchusRootListBase<T, C>
		where
			T: FolderObjectsList<T, C>
		where
			C: Folder<C>
	{
		#region Constructors

		#region Protected

		protected FolderObjectsList()
		{

		}

		#endregion

		#endregion

		#region Properties

		#region Public

		public FolderType Type
		{
			get
			{
				return mFolderType;
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Protected

		/// <summary>
		/// folderType is the entity prefix for property paths; "Folder", for example, yields
		/// Folder.FolderType and Folder.FolderPublishedToItem.GroupID.GroupPerson.PersonID. A null
		/// searchCondition becomes an empty SimpleCondition, so the conjunction always has three
		/// parts. The current user ID is read at call time.
		/// </summary>
		protected static Condition UpdateCriteria(Condition searchCondition, FolderType type, string folderType)
		{
			Condition[] conditions = new Condition[]{
				searchCondition ?? new SimpleCondition(),
				new SimpleCondition(string.Format("{0}.FolderType", folderType), Operator.Equal, (int)type),
				new Disjunction
				(
					new SimpleCondition(string.Format("{0}.CreatedByPersonID", folderType), Operator.TrueCondition),
					new SimpleCondition(string.Format("{0}.CreatedByPersonID", folderType), Operator.Equal, IdentityUtils.GetCurrentUserID()),
					new SimpleCondition(string.Format("{0}.{0}PublishedToItem.PersonID", folderType), Operator.Equal, IdentityUtils.GetCurrentUserID()),
					new SimpleCondition(string.Format("{0}.{0}PublishedToItem.GroupID.GroupPerson.PersonID", folderType), Operator.Equal, IdentityUtils.GetCurrentUserID())
				)
			};

			return new Conjunction(conditions);
		}

		#endregion

		#region Observable message handler

		/// <summary>
		/// e.Value is cast to C before the type check, so every message on a subscribed channel
		/// must carry a C. Only Added and Deleted messages for folders of this list's type change
		/// the list, and other names are ignored.
		/// </summary>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			Folder<C> folder = (C)e.Value;
			if (folder.FolderType == mFolderType)
			{
				if (e.Name == "Added")
				{
					this.Add((C)e.Value);
				}
				else if (e.Name == "Deleted")
				{
					this.Remove((C)e.Value);
				}
			}
		}

		#endregion

		#endregion

		#region Nested Classes

		#region  Protected

		[Serializable]
		protected class FolderCriteria : BacchusRootListBase<T, C> . DefaultCriteria
		{
			#region Constructors

			#region  Public

			public FolderCriteria(FolderType folderType, Condition condition, Type type) : base(condition, type)
			{
				mFolderType = folderType;
			}

			#endregion

			#endregion

			#region Properties

			#region Public

            public FolderType FolderType
            {
                get
                {
                    return mFolderType;
                }
            }

			public void UpdateCondition(Condition condition)
			{
				mSearchCondition = condition;
			}

			#endregion

			#endregion

			private FolderType mFolderType;
		}

		#endregion

		#endregion

		#region Private Data

		/// <summary>
		/// Type and OnChannelNotification read this field, but nothing in this class assigns it.
		/// Until a derived class sets it, the value is 0, which matches no FolderType member.
		/// </summary>
		protected FolderType mFolderType;

		#endregion
	}
}
