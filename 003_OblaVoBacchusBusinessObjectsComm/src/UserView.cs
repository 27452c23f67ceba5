using System;
using System.Data;
using System.Xml.Serialization;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;


using OblaVo.QueryBuilder;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// User defined view object
	/// </summary>
	[Serializable]
	public class UserView : BacchusAuditableBase
	{

		#region Private members


        ModuleKey mModuleKey;
        /// <summary>
        /// Holds the view's settings as a list; its last element is read as the view type key (see
        /// Key and CheckName).
        /// </summary>
        ArrayList mViewInfo;

		const int NameFieldLength = 200;

		string mName = string.Empty;
		int mUserID = -1;

		int mOverwriteID = -1;

		/// <summary>
		/// int.MinValue means the key has not been derived yet; the ViewInfo setter resets it so
		/// Key is recomputed from the new list.
		/// </summary>
		int mKey = int.MinValue;

		#endregion

		#region Costructors

		/// <summary>
		/// Used internally for business framework functionality
		/// </summary>
		private UserView() { }

		/// <summary>
		/// Creates a new UserView object
		/// </summary>
		/// <param name="ID">The database identifier</param>
		private UserView(int ID)
		{
			SetID(ID);
		}

		#endregion

		#region Public members

		/// <summary>
		/// UserView name
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				if (value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", mName, string.Empty);
				}
			}
		}

		/// <summary>
		/// The database tbUser identity property value representing the user creating  (owning) the UserView
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public int UserID
		{
			get
			{
				return mUserID;
			}
			set
			{
				if (value != mUserID)
				{
					mUserID = value;
					MarkDirtyNotify("UserID", mUserID, string.Empty);
				}
			}
		}

		/// <summary>
		/// The key representing the module this view belongs to
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		public ModuleKey ModuleKey
		{
			get
			{
				return mModuleKey;
			}
			set
			{
				if (value != mModuleKey)
				{
					mModuleKey = value;
					MarkDirtyNotify("ModuleKey", mModuleKey, string.Empty);
				}
			}
		}

		/// <summary>
		/// The view information
		/// </summary>
		[Visibility(VisibilityTargets.XmlPersistence)]
		[AuditLogCustomComparison(typeof(ViewInfoComparer))]
		public ArrayList ViewInfo
		{
			get
			{
				return mViewInfo;
			}
			set
			{
				if (value != mViewInfo)
				{
					mViewInfo = value;
					// The cached key came from the old list, so it must be cleared or Key would
					// keep the previous view type.
					mKey = int.MinValue;
					MarkDirtyNotify("ViewInfo", mViewInfo, string.Empty);
				}
			}
		}
        /// <summary>
        /// The database id 
        /// </summary>
		public int OverwriteID
		{
			get
			{
				return mOverwriteID;
			}
			set
			{
				mOverwriteID = value;
			}
		}

		/// <summary>
		/// The key representing this view
		/// </summary>
		public int Key
		{
			get
			{
				// Derived lazily from the last ViewInfo element, e.g. a list ending in "7" gives
				// 7, and one ending in "abc" gives -1.
				if (mKey == int.MinValue)
				{
					// A null list caches -1. An empty list leaves the cache at int.MinValue, so
					// Key returns int.MinValue and is derived again next time.
					if (mViewInfo == null)
					{
						mKey = -1;
					}
					else if (mViewInfo.Count > 0)
					{
						// A non-string last element becomes null here; int.Parse then throws
						// ArgumentNullException, which the FormatException handler below does not
						// catch.
						string value = mViewInfo[mViewInfo.Count - 1] as String;
						try
						{
							mKey = int.Parse(value);
						}
						catch (FormatException)
						{
							mKey = -1;
						}
					}
				}
				return mKey;
	
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Returns false when another stored view with the same trimmed name in this module has the
		/// same view type key, unless that view is the one marked for overwrite by OverwriteID.
		/// </summary>
		private bool CheckName()
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// The procedure receives this view's ID, so it can exclude the row being
					// edited; the name is trimmed to match the trimmed length checks in
					// CheckSimpleRules.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectUserViewWithSameName", new object[] { ID, mName.Trim(), ModuleKey })))
					{
						try
						{
							while (reader.Read())
							{
								int id = reader.GetInt32("ID");
								ArrayList av = ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));

								// Stored rows are expected to end their ViewInfo with a numeric
								// key; an empty or non-numeric list here throws instead of falling
								// back to -1 as Key does.
								int key = int.Parse(av[av.Count - 1] as String);

								if (key == Key)
								{
									// A clash is allowed only with the view the user chose to
									// overwrite; DoInsertUpdate or DoModifyUpdate deletes that view
									// when this one is saved.
									if (id != mOverwriteID) return false;
								}
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}

			return true;
		}

		#endregion

		#region Factory methods

		/// <summary>
		/// Factory method that creates a new UserView object
		/// </summary>
		/// <returns>A blank, new UserView object</returns>
		public static UserView NewUserView()
		{
			// New objects get an ID from the session before they are saved, so Key and CheckName
			// can use it right away.
			return new UserView(Session2.NewID);
		}

		/// <summary>
		/// Factory method that returns an exisiting UserView
		/// </summary>
		/// <param name="ID">The database identify</param>
		/// <returns>The UserView</returns>
		public static UserView GetUserView(int ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(UserView))) as UserView;
		}
	
		/// <summary>
		/// Factory method that returns an existing default UserView (there must be only once default UserView per module in the Bacchus database)
		/// </summary>
		/// <param name="moduleKey">The module key</param>
		/// <returns>A default UserView or null if no default UserView exists</returns>
		public static UserView GetDefaultUserView(ModuleKey moduleKey)
		{
			// Returns null when no default exists, because Fetch(ModuleKey) leaves the object
			// unfilled if the reader has no row.
			return Session2.Instance().GetObject(new ModuleKeyCriteria(moduleKey)) as UserView;
		}

		internal static UserView GetUserView(SafeDataReader reader)
		{
			UserView userView = new UserView();
			// false selects ordinal reads; columns must come in the order of
			// UserViewsList.GetSelectProperties: ID, Name, UserID, ModuleKey, ViewInfo, Version.
			userView.Fetch(reader, false);
			return userView;
		}

		#endregion

		#region Server-side methods

		/// <summary>
		/// Used for data portal operations
		/// </summary>
		/// <param name="criteria">An object determining which object to fetch</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			// Any criteria other than DefaultCriteria is cast to ModuleKeyCriteria, so another
			// criteria type throws InvalidCastException.
			if (criteria is DefaultCriteria)
			{
				Fetch(((DefaultCriteria)criteria).mID);
				return;
			}
			else
				Fetch(((ModuleKeyCriteria)criteria).ModuleKey);
		}

		/// <summary>
		/// Fetches the default UserView (there must be only once default UserView per module in the Bacchus database)
		/// </summary>
		/// <param name="moduleKey">The module to fetch the default view for</param>
		void Fetch(ModuleKey moduleKey)
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDefaultUserViewByModuleKey", new object[] { (int)moduleKey })))
					{
						try
						{
							// Only the first row is read, following the rule of one default view
							// per module.
							if (reader.Read())
								Fetch(reader, true);
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Used internally to populate the object based on a SafeDataReader
		/// </summary>
		/// <param name="reader">The data source to fetch information from</param>
		/// <param name="textBased">Tells whether the fetch is text based or not.</param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mUserID = reader.GetInt32("UserID");
				mModuleKey = (ModuleKey)reader.GetInt32("ModuleKey");
				mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString("ViewInfo"));
				// Copies the 8-byte row version into VersionString, which the base class can use
				// for concurrency checks.
				reader.GetBytes("Version",0, VersionString, 0, 8);
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mUserID = reader.GetInt32(2);
				mModuleKey = (ModuleKey)reader.GetInt32(3);
				mViewInfo = ViewUtils.DeserializeViewInfo(reader.GetString(4));
				// Column 5 must be the Version field, matching the last entry of the select list.
				reader.GetBytes(5, 0, VersionString, 0, 8);
			}
			// The original ID is recorded alongside ID after every fetch.
			mOID = ID;

			MarkOld();
		}

		/// <summary>
		/// Performs the insert sql statements
		/// </summary>
		/// <param name="helper">An AdoHelper object to help create the sql objects</param>
		/// <param name="args">An UpdateEventArgs object</param>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			DeleteOverwrittenView(helper, args);
			base.DoInsertUpdate(helper, args);
			// The "Added" event reaches UserViewsList.OnChannelNotification, which inserts the
			// view into lists of the same module.
			args.AddEvent("UserView", "Added");
		}

		/// <summary>
		/// Performs the modify sql statements
		/// </summary>
		/// <param name="helper">An AdoHelper object to help create the sql objects</param>
		/// <param name="args">An UpdateEventArgs object</param>
		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			DeleteOverwrittenView(helper, args);
			base.DoModifyUpdate(helper, args);
		}

		/// <summary>
		/// Deletes the view this one is saved over, if any, on inserts and updates alike.
		/// </summary>
		private void DeleteOverwrittenView(AdoHelper helper, UpdateEventArgs args)
		{
            //if we are overwriting another view delete it
			if (mOverwriteID != -1)
			{
                helper.ExecuteNonQuery(args.Transaction, "DeleteUserViewByPK", new object[] { mOverwriteID });

				UpdatedObject uo = new UpdatedObject();
				uo.Type = typeof(UserView);
				uo.ID = mOverwriteID;
				// Listing the deleted view among updated objects lets other copies of it learn
				// about the removal.
				base.UpdatedList.Add(uo);
			}
		}

		/// <summary>
		/// Used internally to make a call to the database generic procedure for updating 
		/// the okjects properties
		/// </summary>
		///<param name="dbObj">A BacchusBusinessBase object containing the object state to be used by the generic database update procedure</param>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			UserView tmpDbObj = dbObj as UserView;

			// This tests dbObj rather than tmpDbObj, so a non-UserView argument makes tmpDbObj
			// null and the next line throws.
			if (dbObj != null)
			{
				mName = tmpDbObj.Name;
				mUserID = tmpDbObj.UserID;
				mModuleKey = tmpDbObj.ModuleKey;
				
				// The list reference is shared with dbObj, not copied.
				mViewInfo = tmpDbObj.ViewInfo;
			}
		}

		#endregion

		#region Client-side logic

		/// <summary>
		/// Makes 'complex' validation involving roundtrip to the server, e.g. to see whether the logged on user has sufficient
		/// privellages to make certain edits
		/// </summary>
		protected override void CheckDelayedRules()
		{
			// Runs a database query, so it lives among the delayed rules and not the simple rules.
			BrokenRules.Assert("NameNotUnique", "You have already specified a view for this view type in this module with the same name", "Name", !CheckName());
			
			base.CheckDelayedRules();
		}

		/// <summary>
		/// Overrides in order to do validation of simple rules / static business rules
		/// </summary>
		/// <remarks>
		/// Sets broken rules
		/// </remarks>
		protected override void CheckSimpleRules()
		{
			BrokenRules.Assert("NoNameSpecified", "You must specify a name for the UserView", "Name", mName.Trim().Length == 0);
			// Trimmed length is checked, so surrounding spaces do not count toward the 200 limit.
			BrokenRules.Assert("NameLengthExceeded", string.Format("The length of the name property exceeds the maximum length of {0}", NameFieldLength.ToString()), "Name", mName.Trim().Length > NameFieldLength);

			//Broken rule if no view info is defined
			BrokenRules.Assert("NoViewInfo", "You must add view information to save a UserView", "ViewInfo", mViewInfo == null || mViewInfo.Count == 0);

			base.CheckSimpleRules();
		}

		/// <summary>
		/// Used internally to assign defaults during saving of the object
		/// </summary>
		protected override void AssignServerDefaults()
		{
			// -1 means no owner was set; the current user becomes the owner when the view is
			// saved.
			if (mUserID == -1)
			{
				mUserID = IdentityUtils.GetCurrentUserID();
			}

			base.AssignServerDefaults();
		}

		/// <summary>
		/// Returns the parameters for making updates to the database
		/// </summary>
		/// <param name="updateType">Defines the type of update to be done (could be insert, modify or delete)</param>
		/// <returns>An array of parameters for database update</returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);

			ArrayList paramArrayList = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
				paramArrayList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));

			paramArrayList.Add(ConnectionFactory.GetParameter("@Name", mName, String.Empty, "Sql"));
			paramArrayList.Add(ConnectionFactory.GetParameter("@UserID", mUserID, -1, "Sql"));
			paramArrayList.Add(ConnectionFactory.GetParameter("@ModuleKey", (int)mModuleKey, -1, "Sql"));
			// ViewInfo is stored as one serialized string; Fetch reverses this with
			// ViewUtils.DeserializeViewInfo.
			paramArrayList.Add(ConnectionFactory.GetParameter("@ViewInfo", ViewUtils.SerializeViewInfo(mViewInfo), string.Empty, "Sql"));

			return (IDataParameter[])paramArrayList.ToArray(typeof(IDataParameter));
		}

		/// <summary>
		/// Called strictly by infrastructure during OnChannelNotification methods to load any new objects of this type
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(ID);
		}
		#endregion

		/// <summary>
		/// Returns the friendly name associated with the UserView object
		/// </summary>
		/// <value>The friendly name property.  Overriden by the class to return its name.</value>
		public override string FriendlyName
		{
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// The type of object
		/// </summary>
		/// <value>A code determining the type of object.</value>
		protected override SecurableObjectType ObjectType
		{
			get
			{
				return SecurableObjectType.UserView;
			}
		}

		/// <summary>
		/// The module that this instance of the object belongs to.
		/// </summary>
		/// <value>The enum determining the module to which this instance of the object belongs.</value>
		protected override ModuleKey Module
		{
			get
			{
				// Views report ModuleKey.Unknown here whatever module they hold in ModuleKey.
				return ModuleKey.Unknown;
			}
		}

		#region ModuleKeyCriteria

		[Serializable]
		class ModuleKeyCriteria : CSLA.CriteriaBase
		{
			ModuleKey mModuleKey;

			public ModuleKeyCriteria(ModuleKey moduleKey): base(typeof(UserView))
			{
				mModuleKey = moduleKey;
			}

			public ModuleKey ModuleKey
			{
				get
				{
					return mModuleKey;
				}
			}
		}

		#endregion
	}
}
