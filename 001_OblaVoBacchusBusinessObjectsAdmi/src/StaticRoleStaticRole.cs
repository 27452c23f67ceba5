/*
 * Represents one link row between two static roles as a child object that its parent StaticRole
 * saves. An instance is either created with a new session ID or filled from the current row of a
 * SafeDataReader, after which MarkOld treats it as existing and unchanged. Property setters mark
 * it dirty only when a value really changes. On insert the contained role ID is overwritten with
 * the owning parent's ID before the base insert runs, and only the two role IDs are handed to the
 * data layer as parameters.
 */
using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	[Serializable]
	public class StaticRoleStaticRole : BacchusBusinessBase
	{
		private bool mIsVisible = false;
		private bool mIsSystem = false;

		#region variables

		/// <summary>
		/// Numeric fields start at -1 and strings at empty until Fetch or a setter fills them; -1
		/// is also the value GetParametersCollection passes beside each ID.
		/// </summary>
		private int mParentStaticRoleID = -1;
        private int mContainedStaticRoleID = -1;
		private string mName = "";
		private string mDescription = "";
		/// <summary>
		/// Built with EmptyIsMin set to true; Fetch passes this flag back to GetSmartDate so an
		/// empty column is read the same way.
		/// </summary>
		private SmartDate mCreatedDate = new SmartDate(true);
		private int mSortOrder = -1;
		private int mCreatedByPersonID = -1;
        private string mMapsToADGroup = "";

        #endregion

		/// <summary>
		/// Constructors are private so instances come only from the factory methods, and each one
		/// is marked as a child so it is saved through its parent rather than on its own.
		/// </summary>
		private StaticRoleStaticRole() { MarkAsChild(); }

		/// <summary>
		/// Chains to the parameterless constructor first, so the object is already a child when
		/// SetID assigns the ID.
		/// </summary>
		private StaticRoleStaticRole(int ID) : this() { SetID(ID); }

		#region Properties

		public int ParentStaticRoleID
		{
			get { return mParentStaticRoleID; }
			set
			{
				// Every setter here compares first and calls MarkDirtyNotify only on a real
				// change, so assigning the current value leaves a fetched object clean.
				if (value != mParentStaticRoleID)
				{
					mParentStaticRoleID = value;
					MarkDirtyNotify("ParentStaticRoleID", mParentStaticRoleID);
				}
			}
		}

        public int ContainedStaticRoleID
        {
            get { return mContainedStaticRoleID; }
            set
            {
                if (value != mContainedStaticRoleID)
                {
                    mContainedStaticRoleID = value;
                    MarkDirtyNotify("ContainedStaticRoleID", mContainedStaticRoleID);
                }
            }
        }
		[Visibility(VisibilityTargets.View)]
		public string Name
		{
			get { return mName; }
			set
			{
				if (value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", mName);
				}
			}
		}
		[Visibility(VisibilityTargets.View)]
		public string Description
		{
			get { return mDescription; }
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description", mDescription);
				}
			}
		}

        public string CreatedDate
        {
            get { return mCreatedDate.Text; }
            set
            {
                // The date is set as text and parsed by SmartDate; CreatedDateTime reads the same
                // field back as a DateTime.
                if (value != mCreatedDate.Text)
                {
                    mCreatedDate.Text = value;
                    MarkDirtyNotify("CreatedDate", mCreatedDate);
                }
            }
        }

		[Visibility(VisibilityTargets.View)]
		public DateTime CreatedDateTime
		{
			get { return mCreatedDate.Date; }
		}

		[Visibility(VisibilityTargets.View, Internal = true, Category="SortOrder")]
		public int SortOrder
		{
			get { return mSortOrder; }
			set
			{
				if (value != mSortOrder)
				{
					mSortOrder = value;
					MarkDirtyNotify("SortOrder", mSortOrder);
				}
			}
		}
		[Visibility(VisibilityTargets.View, Internal = true)]
		public bool IsVisible
		{
			get { return mIsVisible; }
			set
			{
				if (value != mIsVisible)
				{
					mIsVisible = value;
					MarkDirtyNotify("IsVisible", mIsVisible);
				}
			}
		}
		[Visibility(VisibilityTargets.View, Internal = true)]
		public bool IsSystem
		{
			get { return mIsSystem; }
			set
			{
				if (value != mIsSystem)
				{
					mIsSystem = value;
					MarkDirtyNotify("IsSystem", mIsSystem);
				}
			}
		}

		[Visibility(VisibilityTargets.View)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
			set
			{
				if (value != mCreatedByPersonID)
				{
					mCreatedByPersonID = value;
					MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
				}
			}
		}

		[Visibility(VisibilityTargets.View, Internal = true)]
		public string MapsToADGroup
		{
			get { return mMapsToADGroup; }
			set
			{
				if (value != mMapsToADGroup)
				{
					mMapsToADGroup = value;
					MarkDirtyNotify("MapsToADGroup", mMapsToADGroup);
				}
			}
		}

		#endregion

		#region Factory Methods


		public static StaticRoleStaticRole NewStaticRole()
		{
			// The ID comes from Session2.NewID, so the new link has an ID before it is saved.
			return new StaticRoleStaticRole(Session2.NewID);
		}

		public static StaticRoleStaticRole GetStaticRole(int ID)
		{
			// Loads through the session object with a Criteria holding the ID; the as-cast yields
			// null if the result is not a StaticRoleStaticRole.
			return Session2.Instance().GetObject(new Criteria(ID)) as StaticRoleStaticRole;
		}

        internal static StaticRoleStaticRole GetStaticRole(SafeDataReader reader)
		{
			// The reader must already be positioned on a row; Fetch reads that row only and does
			// not advance it.
			StaticRoleStaticRole child = new StaticRoleStaticRole();
			child.MarkAsChild();
            child.Fetch(reader);
            return child;
        }

        #endregion

        #region DataAccess

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(StaticRoleStaticRole))
            {
                mID = ID;
            }
        }

        #endregion

        #region implementation code

        /// <summary>
        /// Only assigns the ID carried by the criteria; no database access happens here.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
		{
            Criteria c = (Criteria)criteria;
            SetID(c.mID);
        }

		private void Fetch(SafeDataReader reader)
		{
            // Columns are read by name, so the result set must provide each of them. Fields are
            // assigned directly rather than through setters, so loading raises no dirty
            // notifications.
            SetID(reader.GetInt32("ID"));
			mParentStaticRoleID = reader.GetInt32("ParentStaticRoleID");
            mContainedStaticRoleID = reader.GetInt32("ContainedStaticRoleID");
			mName = reader.GetString("Name");
			mDescription = reader.GetString("Description");
			mCreatedDate = reader.GetSmartDate("CreatedDate", mCreatedDate.EmptyIsMin);
			mSortOrder = reader.GetInt32("SortOrder");
			mIsVisible = reader.GetBoolean("IsVisible");
			mIsSystem = reader.GetBoolean("IsSystem");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mMapsToADGroup = reader.GetString("MapsToADGroup");
			// Copies the ID just assigned by SetID, so it must follow that call.
			mOID = ID;
			// MarkOld flags the object as existing and clean, so a later save updates the row
			// instead of inserting it.
			MarkOld();
		}

        #endregion

        #region Custom Updating

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            //call base class update
            base.DoBeforeUpdate(args);
        }

        protected override void DoUpdateThis(UpdateEventArgs args)
        {
            base.DoUpdateThis(args);
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //call base class update
            base.DoDeleteUpdate(helper, args);
        }
        /// <summary>
        /// The owning parent's ID replaces whatever ContainedStaticRoleID held, including a value
        /// given to AddNewStaticRoleStaticRole; it is set before the base call so the field holds
        /// the parent ID when the base insert runs, and GetParametersCollection reads this field.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //set my ContainedStaticRoleID to the parent's ID
            ContainedStaticRoleID = args.Parent.ID;
            //call base class update
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //call base class update
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Overridden with nothing, so saving this object never cascades further down.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            //no children to update
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            //call base class update
            base.DoAfterUpdate(args);
        }
        #endregion
        #region Façade logic

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The parent must be a StaticRole; its StaticRoles collection is searched by this
                // object's ID. A null parent returns null.
                return (parentServerObject as StaticRole).StaticRoles.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region rules

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();
        }
        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();
        }

        #endregion
        #region DataParameters

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            System.Collections.ArrayList pars = new System.Collections.ArrayList();
            // Only the two role IDs are sent, whatever the update type, so name, description and
            // the other display fields are never written through this object.
            pars.Add(ConnectionFactory.GetParameter("@ParentStaticRoleID", mParentStaticRoleID, -1));
            pars.Add(ConnectionFactory.GetParameter("@ContainedStaticRoleID", mContainedStaticRoleID, -1));
            return (IDataParameter[])pars.ToArray(typeof(IDataParameter));
        }

        #endregion
        #region refetching

        protected override CriteriaBase NewCriteria()
        {
            // Criteria built from the current ID, the same shape GetStaticRole(int) uses.
            return new Criteria(this.ID);
        }

        protected override void ReFetch()
        {
        }

        #endregion
        #endregion
        #region FriendlyName

        public override string FriendlyName
        {
            // Shows the numeric ID as text, for example 42 becomes "42".
            get { return ID.ToString(); }
        }

        #endregion
    }
}
