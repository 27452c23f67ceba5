using System;
using System.Data;
using System.Collections.Generic;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;


using Observer;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// List of UserViews
	/// </summary>
	[Serializable]
	public class UserViewsList : BacchusRootCollectionBase
	{
		#region Private members

		[NonSerialized]
		FieldCollection mSelectProperties;
		/// <summary>
		/// Lists only accept "Added" notices for views of this module.
		/// </summary>
		ModuleKey mModuleKey;

		#endregion

		#region Methods

		/// <summary>
		/// Access the collectionlist by an int index property
		/// </summary>
		public UserView this[int index]
		{
			get
			{
				return List[index] as UserView;
			}
		}

		/// <summary>
		/// Adds an item to the list
		/// </summary>
		/// <param name="item">The UserView to add</param>
		public void Add(UserView item)
		{
			// Keeps the list in ascending name order: the item goes before the first view whose
			// name sorts after it, so equal names keep their arrival order. Adding a view that is
			// already present does nothing.
			if (!Contains(item))
			{
				//sort names alphabetically
				int index = -1;
				for (int i = 0; i < List.Count; i++)
				{
					UserView uv = List[i] as UserView;
					// string.CompareTo uses the current culture; a null Name on either view
					// throws.
					if (item.Name.CompareTo(uv.Name) < 0)
					{
						index = i;
						break;
					}
				}
				List.Insert(index == -1 ? List.Count : index, item);
			}
		}

		/// <summary>
		/// Removes the member from the list
		/// </summary>
		/// <param name="item">The object to be removed</param>
		public void Remove(UserView item)
		{
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		/// <summary>
		/// Collection of all members to be selected. 
		/// </summary>
		public FieldCollection SelectProperties
		{
			get
			{
				if (mSelectProperties == null)
					mSelectProperties = GetSelectProperties();
				return mSelectProperties;
			}
		}

		/// <summary>
		/// Given an ID this property returns a certain UserView object from the list
		/// </summary>
		/// <param name="ID">The database identifier</param>
		/// <returns>The UserView object</returns>
		public UserView UserViewByID(int ID)
		{
			foreach (UserView obj in List)
			{
				if (obj.ID == ID)
					return obj;
			}
			return null;
		}

		private FieldCollection GetSelectProperties()
		{
			FieldCollection fc = new FieldCollection();
			fc.Add(new Field("UserView.ID", Order.Ascending));
			fc.Add(new Field("UserView.Name"));
			fc.Add(new Field("UserView.UserID"));
			fc.Add(new Field("UserView.ModuleKey"));
			fc.Add(new Field("UserView.ViewInfo"));
			fc.Add(new Field("UserView.Version"));
			return fc;
		}

		/// <summary>
		/// Always narrows the caller's condition to views owned by the current user or shared (null
		/// UserID). Any condition that is not already a conjunction is first wrapped in one so the
		/// extra clause can be added to it.
		/// </summary>
		private static void UpdateCondition(ref Condition condition)
		{
			if (condition == null)
				condition = new Conjunction();
			else if (!(condition is Conjunction))
			{
				// The original condition is cloned before wrapping, so the caller's object is not
				// nested inside the new conjunction.
				Condition origCondition = condition.Clone();
				condition = new Conjunction();
				(condition as Conjunction).Add(origCondition);
			}

			// add disjunction of current UserID and null UserID to Condition
			((CompoundCondition)condition).Add(
				new Disjunction(new Condition[] {
					new SimpleCondition("UserView.UserID", Operator.Equal, IdentityUtils.GetCurrentUserID()),
					new SimpleCondition("UserView.UserID", Operator.IsNull) }));
		}

		/// <summary>
		/// Returns whether or not a certain UserView is already in this list
		/// </summary>
		/// <param name="item">The object you want to check against</param>
		/// <returns>true if the list contains the object</returns>
		public bool Contains(UserView item)
		{
			foreach (UserView uv in List)
			{
				if (uv.Equals(item))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether or not a certain UserView is already in this list
		/// </summary>
		/// <param name="id">The identifier of the view you want to check against</param>
		/// <returns>true if the list contains the object</returns>
		public bool Contains(int id)
		{
			foreach (UserView uv in List)
			{
				if (uv.ID.Equals(id)) return true;
			}
			return false;
		}
		#endregion

		#region Private members

		private string mCriteria = string.Empty;

		#endregion

		#region Costructors

		/// <summary>
		/// Used internally for business framework functionality
		/// </summary>
		private UserViewsList() { }

		#endregion

		#region Factory methods

		/// <summary>
		/// Used strictly by infrastructure to transfer reference to existing elements
		/// </summary>
		/// <param name="collection">The collection of objects from the server to be applied to references</param>
		public override void ApplyList(RootCollectionBase collection)
		{
			if (!(collection is UserViewsList))
				return;

			UserViewsList newCollection = collection as UserViewsList;

			BeginUpdate();

			// Re-adds through Add so server items keep name order and duplicates are skipped.
			foreach (UserView child in newCollection)
			{
				Add(child);
			}

			EndUpdate();
		}

		/// <summary>
		/// Factory method for creating a new UserViewsList
		/// </summary>
		/// <returns>A new user view list</returns>
		public static UserViewsList NewUserViewsList(ModuleKey moduleKey)
		{
			UserViewsList tmpList = new UserViewsList();
			tmpList.RegisterToChannel("UserView");
			tmpList.mModuleKey = moduleKey;

			return tmpList;
		}

		/// <summary>
		/// Factory method to fetch UserView objects
		/// </summary>
		/// <param name="condition">Filter condition</param>
		/// <returns>UserViews</returns>
		public static UserViewsList GetUserViewsList(Condition condition)
		{
			UpdateCondition(ref condition);
			UserViewsList result = Session2.Instance().GetList(new Criteria(condition)) as UserViewsList;
			// The module is read from the condition after the user clause is added, so change
			// notices are filtered to that module.
			result.mModuleKey = ViewUtils.GetModuleKey(condition);
			result.RegisterToChannel("UserView");
			
			return result;
		}
		/// <summary>
		/// Start of asynchronous get list attempt.  Attach IAsyncResult ar (runs on UI thread)
		/// </summary>
		/// <param name="searchCondition"></param>
		/// <param name="callback"></param>
		/// <param name="state"></param>
		/// <returns>The object to wait for.</returns>
		public static IAsyncResult BeginGetViewsList(Condition searchCondition, AsyncCallback callback, object state)
		{
			UpdateCondition(ref searchCondition);
			// The same user filter is applied as in the synchronous path; the caller receives the
			// list from EndGetViewsList, which registers it to the channel; the module key is set
			// when the list is fetched.
			return Session2.Instance().BeginGetList(new Criteria(searchCondition), callback, state);
		}
		/// <summary>
		/// Completion of asynchronous get list request.  Run processes on calling (UI) thread.
		/// </summary>
		/// <param name="ar">The object the calling thread is waiting for.</param>
		/// <returns>A list of UserViews.</returns>
		public static UserViewsList EndGetViewsList(IAsyncResult ar)
		{
			UserViewsList views = (UserViewsList)Session2.Instance().EndGetList(ar);
			views.RegisterToChannel("UserView");
			return views;
		}
		#endregion

		#region Protected overrides

		/// <summary>
		/// Custom code is provided here to clean up any additional resources being held
		/// (Not the list itself.  Ex:  dispose of a strong held static delegate reference to unregister an event.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Remove is used one item at a time so each removal goes through the list's normal
			// path.
			while (List.Count > 0)
			{
				Remove(this[0]);
			}
		}

		/// <summary>
		/// Called when a channel event is raised for this object type
		/// </summary>
		/// <param name="evt">The event raised</param>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent cEvent = evt as ChannelEvent;

			// A notice whose value is not a UserView gives null here, and the "Added" check below
			// then throws.
			UserView uv = cEvent.Value as UserView;

			//if user view added and its module key matches add it to list
			if (cEvent.Name.Equals("Added") && uv.ModuleKey == mModuleKey)
			{
				Add(uv);
			}
			else if (cEvent.Name.Equals("Deleted"))
			{
				Remove(uv);
			}
		}
		#endregion

		#region Server methods

		/// <summary>
		/// Used for data portal operations
		/// </summary>
		/// <param name="criteria">An object determining which objects to fetch</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			mModuleKey = ViewUtils.GetModuleKey(crit.mCondition);
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					Fetch(conn, crit);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		void Fetch(IDbConnection conn, Criteria crit)
		{
			// SQL is built from the condition, which the factories have already narrowed to the
			// current or shared user.
			string sql = SQLBuilder.BuildSql("UserView", crit.mCondition, SelectProperties);

			AdoHelper helper = AdoHelper.CreateHelper(Provider);

			using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
			{
				try
				{
					// Rows are appended in ID order as selected, not sorted by name as Add would
					// do.
					while (reader.Read())
						List.Add(UserView.GetUserView(reader));
				}
				finally
				{
					reader.Close();
				}
			}
		}
		#endregion

		#region Criteria

		[Serializable]
		class Criteria : CriteriaBase
		{
			public Condition mCondition;

			public Criteria(Condition condition)
				: base(typeof(UserViewsList))
			{
				mCondition = condition;
			}
		}

		#endregion

	}
}
