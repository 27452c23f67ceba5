using System;
using System.Collections;
using System.Data;

using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	#region AccountTemplateStaticRole

	/// <summary>
	/// Represents a role associated with a particular person. A person can have
	/// multiple StaticRoles, and a StaticRole can have multiple people who are
	/// affected by it.
	/// </summary>
	[Serializable]
	public class AccountTemplateStaticRole : BacchusBusinessBase
	{
		#region Fields

		/// <summary>
		/// Loaded from the "IsVisible" and "IsSystem" columns in Fetch. When not fetched they start
		/// as false.
		/// </summary>
		private bool mIsVisible;
		private bool mIsSystem;


		private string mName = "";
		private string mDescription = "";
		/// <summary>
		/// The value -1 marks "not set" for the ID fields. GetParametersCollection passes -1 as the
		/// third argument of GetParameter alongside these fields.
		/// </summary>
		private int mAccountTemplateID = -1;
		private int mStaticRoleID = -1;
		private SmartDate mCreatedDate = new SmartDate(true);
		private int mSortOrder = -1;
		private int mCreatedByPersonID = -1;
		private string mMapsToADGroup = "";

		#endregion


		#region Constructor

		//Constructors are PRIVATE to encourage use of the factory methods.
		//  The factory methods ensure that the NewID is assigned and
		//  sends messages to the persistence layer (i.e. stored procedures)
		//  and all else that is required to create a business object.

		private AccountTemplateStaticRole() 
		{ 
			// We use data portal. We don't set ID yet, since it could be
			// a New object. If it's an EXISTING object, our own criteria
			// object could have "remembered" the value of the ID.
	
			MarkAsChild();
		}

		/// <summary>
		/// The ID comes from Session2.NewID when a new object is made by the factory. Fetch does
		/// not use this constructor; it sets the ID from the "ID" column.
		/// </summary>
		private AccountTemplateStaticRole(int ID) : this()
		{
			// Called by DataPortal during fetch from database
			// Only way we can know the ID is through the DataReader.

			SetID(ID);
		}

		#endregion

		#region Properties

		public int AccountTemplateID
		{
			get
			{
				return mAccountTemplateID;
			}

			set
			{
				if(value != mAccountTemplateID)
				{
					mAccountTemplateID = value;
					// The notification is raised under the name "PersonID", not
					// "AccountTemplateID". Any listener keyed on the property name sees that
					// string.
					MarkDirtyNotify("PersonID", this.mAccountTemplateID);
				}
			}
		}

		public int StaticRoleID
		{
			get
			{
				return mStaticRoleID;
			}

			set
			{
				if(value != mStaticRoleID)
				{
					mStaticRoleID = value;
					this.MarkDirtyNotify("StaticRoleID", this.mStaticRoleID);
				}
			}
		}

		public string Name
		{
			get
			{
				return mName;
			}

			set
			{
				if(value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", this.mName);
				}
			}
		}

		public string Description
		{
			get
			{
				return mDescription;
			}

			set
			{
				if(value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description", this.mDescription);
				}
			}
		}

		/// <summary>
		/// Exposed as text through SmartDate.Text. Setting a string that SmartDate cannot parse
		/// fails inside SmartDate.
		/// </summary>
		public string CreatedDate
		{
			get
			{
				return mCreatedDate.Text;
			}

			set
			{
				if(value != mCreatedDate.Text)
				{
					mCreatedDate.Text = value;
					MarkDirtyNotify("CreatedDate", this.mCreatedDate);
				}
			}
		}

		public int SortOrder
		{
			get
			{
				return mSortOrder;
			}

			set
			{
				if(value != mSortOrder)
				{
					mSortOrder = value;
					MarkDirtyNotify("SortOrder", this.mSortOrder);
				}
			}
		}

		public bool IsVisible
		{
			get
			{
				return mIsVisible;
			}

			set
			{
				if(value != mIsVisible)
				{
					mIsVisible = value;
					MarkDirtyNotify("IsVisible", this.mIsVisible);
				}
			}
		}

		public bool IsSystem
		{
			get
			{
				return mIsSystem;
			}

			set
			{
				if(value != mIsSystem)
				{
					mIsSystem = value;
					MarkDirtyNotify("IsSystem", this.mIsSystem);
				}
			}
		}

		public int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}

			set
			{
				if(value != mCreatedByPersonID)
				{
					mCreatedByPersonID = value;
					MarkDirtyNotify("CreatedByPersonID", this.mCreatedByPersonID);
				}
			}
		}

		public string MapsToADGroup
		{
			get
			{
				return mMapsToADGroup;
			}

			set
			{
				if(value != mMapsToADGroup)
				{
					mMapsToADGroup = value;
					MarkDirtyNotify("MapsToADGroup", this.mMapsToADGroup);
				}
			}
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Gets a fresh ID from Session2.NewID. The link is not saved until its parent saves it as
		/// a child.
		/// </summary>
		public static AccountTemplateStaticRole NewAccountTemplateStaticRole()
		{
			return new AccountTemplateStaticRole(Session2.NewID);
		}

		public static AccountTemplateStaticRole GetAccountTemplateStaticRole(int ID)
		{
			return Session2.Instance().GetObject(new Criteria(ID)) as AccountTemplateStaticRole;
		}

		/// <summary>
		/// Used by the parent collection while it reads rows. The reader must have the columns read
		/// in Fetch, with those exact names.
		/// </summary>
		internal static AccountTemplateStaticRole GetAccountTemplateStaticRole(SafeDataReader reader)
		{
			AccountTemplateStaticRole i = new AccountTemplateStaticRole();

			i.MarkAsChild();
			i.Fetch(reader);

			return i;
		}

		#endregion

		#region Synchronous Data Access

		protected override void DataPortal_Create(object criteria)
		{
			Criteria i = (Criteria) criteria;

			SetID(i.mID);
		}

		/// <summary>
		/// Loads a AccountTemplateStaticRole object from the given data reader.
		/// </summary>
		/// <param name="reader">The SafeDataReader with the data for this object.</param>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			mAccountTemplateID = reader.GetInt32("AccountTemplateID");
			mStaticRoleID = reader.GetInt32("StaticRoleID");
			mName = reader.GetString("Name");
			mDescription = reader.GetString("Description");
			// An empty date keeps the same EmptyIsMin setting as the default SmartDate(true).
			mCreatedDate = reader.GetSmartDate("CreatedDate", mCreatedDate.EmptyIsMin);
			mSortOrder = reader.GetInt32("SortOrder");
			mIsVisible = reader.GetBoolean("IsVisible");
			mIsSystem = reader.GetBoolean("IsSystem");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mMapsToADGroup = reader.GetString("MapsToADGroup");
			// mOID is taken from the loaded ID so the base class can compare against the stored
			// row.
			mOID = this.ID;

			// Fetched values come from the database, so the object is marked old. A later save is
			// then an update, not an insert.
			MarkOld();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			base.DoBeforeUpdate (args);
		}

		protected override void DoUpdateThis(UpdateEventArgs args)
		{
			base.DoUpdateThis (args);
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoDeleteUpdate (helper, args);
		}


		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The owning account template's ID is copied in just before insert. A link made before
			// its template had an ID still gets the right key.
			this.AccountTemplateID = args.Parent.ID;

			base.DoInsertUpdate (helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoModifyUpdate (helper, args);
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
		}

		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
			base.DoAfterUpdate (args);
		}
		#endregion

		#region Remote Object Linking

		/// <summary>
		/// The matching server copy is found in the parent AccountTemplate's StaticRoles by ID.
		/// With no parent there is nothing to link, so null is returned.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{		
			if (parentServerObject != null )
			{
				// This assumes the parent is an AccountTemplate. Any other type makes the "as"
				// cast null and the call fails.
				return (parentServerObject as AccountTemplate).StaticRoles.ItemByID(this.ID);
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Dependency Check Code

		protected override void CheckDelayedRules()
		{
			base.CheckDelayedRules ();
		}

		protected override void CheckSimpleRules()
		{
			base.CheckSimpleRules ();
		}

		#endregion

		#region Required overrides

		/// <summary>
		/// Only the two keys are sent. Name, Description, SortOrder and the other fields are never
		/// written by this object.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			var parameterCollection = new ArrayList();

			parameterCollection.Add(ConnectionFactory.GetParameter("@AccountTemplateID", mAccountTemplateID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("@StaticRoleID", mStaticRoleID, -1));

			return (IDataParameter[])parameterCollection.ToArray(typeof(IDataParameter));

		}

		protected override CriteriaBase NewCriteria()
		{
			return new AccountTemplateStaticRole.Criteria(this.ID);
		}
		#endregion

		#region ReFetch
		/// <summary>
		/// Left empty on purpose, so a refetch request does nothing for this class.
		/// </summary>
		protected override void ReFetch()
		{
			// Not applicable to this class - should never need to refetch data from DB

		}
		#endregion


		#region Criteria

		/// <summary>
		/// Used by CSLA.NET at the server to load a AccountTemplateStaticRole
		/// object from the datasource, based on ID.
		/// </summary>
		[Serializable()] 
		private class Criteria : CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID): base(typeof(AccountTemplateStaticRole))
			{
				this.mID = ID;
			}
		}

		#endregion

		#region Display Methods

		public override string FriendlyName
		{
			get
			{
				return this.ID.ToString();
			}
		}

		#endregion

 

	}

	#endregion
}
