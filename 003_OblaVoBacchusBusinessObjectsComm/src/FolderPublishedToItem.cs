/*
 * Models one entry of a folder's published-to list, naming a person or a group by ID, with -1
 * meaning unset. Fetch loads an entry from a data reader, and changes to either ID mark the object
 * dirty. GetParametersCollection supplies the folder, person and group values when the base class
 * saves the entry. GetServerObject finds the same entry in the parent Folder's list by ID. The
 * virtual FolderIDString lets a subclass rename the folder column and its parameter together.
 */
using System;
using System.Data;
using CSLA;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common 
{
	#region FolderPublishedToItem

	[Serializable()]
	public abstract class FolderPublishedToItem : BacchusBusinessBase2
	{
		/// <summary>
		/// -1 means no person; the collection's duplicate check and DisplayName both depend on that
		/// value.
		/// </summary>
		protected int mPersonID = -1;
		protected string mPersonName = string.Empty;
		protected int mGroupID = -1;
		protected string mGroupName = string.Empty;

		protected FolderPublishedToItem()
		{
		}

		#region Business

		#region Properties
		public int PersonID
		{
			get
			{
				return mPersonID;
			}
			set
			{
				// Assigning the current value again leaves the dirty state as it was.
				if (value != mPersonID)
				{
					mPersonID = value;
					this.MarkDirtyNotify("PersonID",mPersonID);
				}
			}
		}

		public int FolderID { get { return ParentID; } }

		/// <summary>
		/// The name of the person defined by PersonID.
		/// </summary>
		public string PersonName
		{
			get {return mPersonName;}
			// Not marked dirty and not sent on save; it is only filled by Fetch or by callers, for
			// display.
			set{mPersonName = value;}
		}

		/// <summary>
		/// GroupID
		/// </summary>
		public int GroupID
		{
			get {return mGroupID;}
			set
			{
				if (value != mGroupID)
				{
					mGroupID = value;
					this.MarkDirtyNotify("GroupID",mGroupID);
				}
			}
		}

		/// <summary>
		/// The name of the group defined by GroupID.
		/// </summary>
		public string GroupName
		{
			get {return mGroupName;}
			set{mGroupName = value;}
		}

        /// <summary>
        /// DisplayName
        /// 
        /// Retrieves the name of the group, or of the person when no group is set.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                // A group entry wins: with GroupID 7 the group name is returned even if a person
                // name is also set.
                if (mGroupID != -1)
                    return mGroupName;
                else
                    return mPersonName;
            }
        }
		#endregion

		#region From SafeDataReader
		/// <summary>
		/// Fetch
		/// </summary>
		/// <param name="reader">SafeDataReader</param>
		protected void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
            // The column name comes from FolderIDString, which is "FolderID" unless a subclass
            // overrides it; the format call yields that name unchanged.
            SetParentID(reader.GetInt32(string.Format("{0}", FolderIDString)));
			mPersonID = reader.GetInt32("PersonID");
			mGroupID = reader.GetInt32("GroupID");
			mPersonName = reader.GetString("PersonName");
			mGroupName = reader.GetString("GroupName");
			
			// Marks the loaded entry as already stored, so saving does not insert it again.
			MarkOld();
		}
		#endregion

		#region UnSaved ID cleanup

		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
            // Null when there is no parent or the parent is still unsaved (negative ID); otherwise
            // the entry with this ID in the parent Folder's list.
            return parentServerObject == null
                    || parentServerObject.ID < 0
                    ? null
                    : (parentServerObject as Folder).FolderPublishedToItems.ItemByID(ID);
		}
	
		#endregion

		#region Updatable properties
		/// <summary>
		/// Insert/Update/Delete works as usual for most fields
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList paramList = new ArrayList();

			// Only updates carry @ID; inserts leave it out, and deletes returned early with the
			// base parameters.
			if (updateType == BusinessBaseUpdateType.Modify)
				paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));

            // Uses the same overridable name as Fetch, so the reader column and the parameter
            // always match.
            paramList.Add(ConnectionFactory.GetParameter(string.Format("@{0}", FolderIDString), FolderID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@PersonID", PersonID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@GroupID", GroupID, -1));

			return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
		}
		#endregion

		#region Required by Base
		protected override void ReFetch()
		{
		}

        public override string FriendlyName
		{
            get { return ID.ToString(); }
		}

		protected override CriteriaBase NewCriteria()
		{
			return null;
		}

        protected virtual string FolderIDString
        {
            get { return "FolderID"; }
        }

		#endregion
		#endregion
	}

	#endregion
}
