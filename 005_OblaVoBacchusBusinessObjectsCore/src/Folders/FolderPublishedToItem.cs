/*
 * Represents one publish target of a folder, either a person or a group, with the folder's ID kept
 * as the parent ID. Fetch loads a row and marks it old. On save only the ID columns are sent, and
 * the display names stay in memory. GetServerObject finds the matching item by ID in the parent
 * folder's published-to collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	[Serializable()]
	public abstract class FolderPublishedToItem<T> : BacchusBusinessBase<T>
		where
			T: FolderPublishedToItem<T>
	{
		#region Constructors

		protected FolderPublishedToItem()
		{
		}

		#endregion

		#region Properties

		#region Public

		public int PersonID
		{
			get
			{
				return mPersonID;
			}
			// Only an actual change calls PropertyHasChanged, so assigning the same ID leaves the
			// object clean. The name setters never call it, so a rename alone does not make the
			// item dirty.
			set
			{
				if (value != mPersonID)
				{
					mPersonID = value;
					PropertyHasChanged();
				}
			}
		}

		public string PersonName
		{
			get
			{
				return mPersonName;
			}
			set
			{
				mPersonName = value;
			}
		}

		public int GroupID
		{
			get
			{
				return mGroupID;
			}
			set
			{
				if (value != mGroupID)
				{
					mGroupID = value;
					PropertyHasChanged();
				}
			}
		}

		public string GroupName
		{
			get
			{
				return mGroupName;
			}
			set
			{
				mGroupName = value;
			}
		}

		/// <summary>
		/// GroupID -1 means the target is not a group. For example, GroupID 4 shows GroupName,
		/// while GroupID -1 falls back to PersonName.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				if (mGroupID != -1)
				{
					return mGroupName;
				}

				return mPersonName;
			}
		}

		public int FolderID
		{
			get
			{
				return ParentID;
			}
		}

		#endregion

		#endregion

		#region Methods

		protected void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("FolderID"));
			mPersonID = reader.GetInt32("PersonID");
			mGroupID = reader.GetInt32("GroupID");
			mPersonName = reader.GetString("PersonName");
			mGroupName = reader.GetString("GroupName");

			MarkOld();
		}

		protected internal override T GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			// Returns null when the parent is missing or its ID is negative; otherwise the parent
			// must be an IFolder.
			if ((parentServerObject != null) && (parentServerObject.ID >= 0))
			{
				return ((parentServerObject as IFolder).FolderPublishedToItems.ItemByID(ID)) as T;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Delete uses the base parameters. Insert sends FolderID, PersonID and GroupID, and Modify
		/// puts ID in front of those three.
		/// </summary>
		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			else
			{
				Collection<IDataParameter> parameters = new Collection<IDataParameter>();
				if (updateType == BusinessBaseUpdateType.Modify)
				{
					parameters.Add(ConnectionFactory.GetParameter("ID", ID));
				}
				parameters.Add(ConnectionFactory.GetParameter("FolderID", FolderID));
				parameters.Add(ConnectionFactory.GetParameter("PersonID", PersonID));
				parameters.Add(ConnectionFactory.GetParameter("GroupID", GroupID));
				return parameters;
			}
		}

		#endregion

		#region Overrides
		public override string FriendlyName
		{
			get
			{
				return ID.ToString();
			}
		}

		protected override void ReFetch()
		{}

		#endregion

		#region Private Data

		/// <summary>
		/// -1 marks an unset person or group, the value that DisplayName and
		/// FolderPublishedToItemsCollection.Contains test against.
		/// </summary>
		protected int mPersonID = -1;

		protected string mPersonName = string.Empty;

		protected int mGroupID = -1;

		protected string mGroupName = string.Empty;

		#endregion
	}
}
