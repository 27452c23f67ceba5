/*
 * Defines the business objects for titles and a few small settings objects on top of the
 * application's base classes. Title items and TitleList are fetched through the Session2 singleton
 * with criteria objects. TitleList and TitleLookupList both register on a channel keyed by the
 * type name of Title, and TitleLookupList gives a read-only lookup of ROTitle items and can build
 * one from an updated Title. UseAuditNumbering is a single-row flag read and written through
 * stored procedures under a fixed ID of 1. UserLockOut, UserLogOut and UsernameSettings only carry
 * values handed to them, and UnassignedLookupItemList filters a lookup list.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlTypes;
using Csla.Core;
using System.Collections;
using OblaVo.CSLAUtils.Session;
using Filters = OblaVo.Filters.Conditions;
using Items = OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region Title

    [Serializable()]
    public class Title : ManagedListItemBase
    {
		#region Factory Methods
		/// <summary>
		/// Private constructors force creation through the factories; this one gives a new item the
		/// ID passed in, and the other serves items filled from a reader.
		/// </summary>
		private Title(int ID) : base(ID, false)
        { }

        private Title() : base(false) { }

        public static Title NewTitle()
		{
			// Session2.NewID supplies the new item's ID.
			return new Title(Session2.NewID);
		}

		public static Title GetTitle(int id)
		{
			// Looks the item up through the session by ID; the as cast yields null when the
			// session returns something that is not a Title.
			BacchusBusinessBase2.DefaultCriteria criteria = new BacchusBusinessBase2.DefaultCriteria(id, typeof (Title));
			return Session2.Instance().GetObject(criteria) as Title;
		}

        /// <summary>
        /// Builds an item from the reader's current row; TitleList.PopulateObject calls this for
        /// each row.
        /// </summary>
        internal static Title GetTitle(SafeDataReader reader)
        {
            Title result = new Title();
            result.Fetch(reader, false);
            return result;
        }

    	public static FieldCollection GetSelectProperties()
    	{
    		return GetSelectProperties(typeof (Title).Name, false);
    	}

		#endregion

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.Title; }
		}

        protected override ModuleKey Module
        {
            get { return ModuleKey.Global; }
        }
    }
	#endregion


	#region Title List

    [Serializable]
    public class TitleList : ManagedListBase
    {
		#region Factory Methods
		private TitleList()
		{ }

        public Title this[int index]
        {
            get { return List[index] as Title; }
        }

		public void Add(Title title)
		{
			base.Add(title);
		}

		public void Remove(Title title)
		{
			base.Remove(title);
		}

		public bool Contains(Title item)
		{
			return base.Contains(item);
		}
		
		public static TitleList NewTitleList()
        {
            TitleList list = new TitleList();
			// Both the new and the fetched list factories register on the channel named after
			// Title, so every list they return is joined to the same channel.
			list.RegisterToChannel(typeof(Title).Name);
			return list;
        }

		public static TitleList GetTitleList()
		{
			return GetTitleList(null);
		}

		public static TitleList GetTitleList(Filters.Conditions.Condition searchCondition)
		{
			// A null condition, as GetTitleList() passes, is handed to the criteria unchanged.
			BacchusRootCollectionBase2.DefaultCriteria criteria = new BacchusRootCollectionBase2.DefaultCriteria(searchCondition, typeof (TitleList));
			TitleList list = Session2.Instance().GetList(criteria) as TitleList;
			list.RegisterToChannel(typeof(Title).Name);
			return list;
		}

		#endregion

        /// <summary>
        /// New items come from Title.NewTitle, so each one gets a fresh session ID.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return Title.NewTitle();
        }

		protected override FieldCollection GetSelectFields()
		{
			return Title.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Title.GetTitle(reader);
        }

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return TitleList.NewTitleList();
		}

		protected override string GetFetchContext()
		{
			return typeof(Title).Name;
		}
		
		/// <summary>
		/// Both overloads ignore the parent and return the full title list.
		/// </summary>
		protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            return TitleList.GetTitleList();
        }
		
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			return TitleList.GetTitleList();
		}
    }
    #endregion


	#region TitleLookupList
	[Serializable()]
	public class TitleLookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods
		private TitleLookupList()
		{ }

		public ROTitle this[int index]
		{
			get { return List[index] as ROTitle; }
		}

		public static TitleLookupList NewTitleLookupList()
		{
			TitleLookupList tll = new TitleLookupList();
			tll.RegisterToChannel(typeof (Title).Name);
			return tll;
		}

		public static TitleLookupList GetTitleLookupList()
		{
			// Without a condition DefaultCriteria is used; the overload below switches to
			// DynamicCriteria to carry the search condition.
			BacchusReadOnlyCollectionBase2.DefaultCriteria criteria = new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof (TitleLookupList));
			TitleLookupList tll = (TitleLookupList) Session2.Instance().GetList(criteria);
			tll.RegisterToChannel(typeof (Title).Name);
			return tll;
		}

		public static TitleLookupList GetTitleLookupList(Filters.Conditions.Condition searchCondition)
		{
			BacchusReadOnlyCollectionBase2.DynamicCriteria criteria = new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof (TitleLookupList));
			TitleLookupList tll = Session2.Instance().GetList(criteria) as TitleLookupList;
			tll.RegisterToChannel(typeof(Title).Name);
			return tll;
		}
		#endregion

		#region General Overrides
		
		public override bool IsHierarchical
		{
			get { return false; }
		}
		#endregion

		protected override FieldCollection GetSelectFields()
		{
			return ROTitle.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROTitle.GetROTitle(reader, textBased);
		}
		protected override string FetchContext
		{ 
			get { return typeof(Title).Name; }
		}
		protected override string FetchSprocName
		{
			get { return "SelectTitles"; }
		}
		
		/// <summary>
		/// Lets the lookup turn a saved Title into its read-only ROTitle form; any other object
		/// type gives null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			if (updatedObject is Title)
				return ROTitle.NewROTitle((updatedObject as Title));
			return null;
		}

		protected override BacchusReadOnlyCollectionBase2 CreateNewList()
		{
			return new TitleLookupList();
		}
	}
	#endregion


	#region UnassignedLookupItemList (General Purpose)

	public class UnassignedLookupItemList : FilterableCollectionBase
	{
		private  const string AssignedPropertyKey = "AssignedPropertyKey";

		/// <summary>
		/// SetupFilters runs here as a virtual call, so a subclass override of
		/// AssignedPropertyToCheck takes effect even though the subclass constructor body has not
		/// run yet.
		/// </summary>
		protected UnassignedLookupItemList(BacchusLookupCollectionBase lookupList) : base(lookupList)
		{
			SetupFilters();
			ApplyFilter();
		}
		
		protected virtual void SetupFilters()
		{
			// With the default empty property name no filter is added here; otherwise a range test
			// with bounds int.MinValue and 0 is added on that property under a fixed key.
			if (AssignedPropertyToCheck != string.Empty)
				base.Filters.Add(AssignedPropertyKey, new LongInRangeComparer(AssignedPropertyToCheck, int.MinValue, 0), false);
		}

		protected virtual string AssignedPropertyToCheck
		{
			get { return string.Empty; }
		}
	}

	#endregion
	
	#region UseAuditNumbering

	[Serializable()]
	public class UseAuditNumbering : BacchusBusinessBase
	{
		#region Attributes and Properties

		/// <summary>
		/// The setting lives in one row; updates always target this ID and the factory always asks
		/// for it.
		/// </summary>
		private const int DefaultID = 1;

		private bool mUseAuditNumbering = true;
    
		public bool UseNumbering
		{
			get { return mUseAuditNumbering; }
			set
			{
				if (value != mUseAuditNumbering)
				{
					mUseAuditNumbering = value;
					MarkDirtyNotify("UseAuditNumbering", mUseAuditNumbering, "");
				}
			}
		}

		#endregion


		#region Criteria

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public Int32 mID = -1;
			public Criteria(Int32 ID) : base(typeof(UseAuditNumbering))
			{
				this.mID = ID;
			}
		}

		#endregion


		#region Constructors/Destructors

		private UseAuditNumbering()
		{
			base.RegisterToObjects();
		}

		private UseAuditNumbering(Int32 ID) : this()
		{
			SetID(ID); 
		}	

		#endregion


		#region Factory Methods

		public static UseAuditNumbering GetUseAuditNumbering()
		{
			// Always fetches DefaultID, so callers cannot ask for any other row.
			return Session2.Instance().GetObject(new Criteria(DefaultID)) as UseAuditNumbering;
		}

		#endregion


		#region Data Access

		#region DataPortal_Fetch

		protected override void DataPortal_Fetch(object criteria)   
		{
			Criteria crit = (Criteria)criteria;
			Fetch(crit.mID);
		}

		private void Fetch(Int32 fetchID)  
		{
			// Sets the key before reading so it holds the requested ID even if no row comes back;
			// the reader path then overwrites it with the row's ID.
			mOID = fetchID;
			using(IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectUseAuditNumberingByPK" , fetchID)))
					{
						try
						{
							if (reader.Read())
							{
								Fetch(reader, true);
							}
							else
							{
								// With no row the ID becomes -1 and the flag keeps whatever value
								// it had, which is true on a new object.
								SetID(-1);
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
		}
    
		private void Fetch(SafeDataReader reader, bool textBased)
		{
			// When textBased is true the columns are read by name; otherwise column 0 must be the
			// ID and column 1 the flag.
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mUseAuditNumbering = reader.GetBoolean("UseAuditNumbering");
			}
			else
			{
				SetID(reader.GetInt32(0));
				mUseAuditNumbering = reader.GetBoolean(1);
			}
        
			VersionString = new Byte[8];
        
			//Key
			mOID = ID;

			// MarkOld flags the object as loaded from storage, so later saves treat it as existing
			// rather than new.
			MarkOld();
		}

		#endregion


		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			using(IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					// Writes under DefaultID, not this object's ID.
					helper.ExecuteNonQuery(conn, "UpdateUseAuditNumberingByPK", DefaultID, mUseAuditNumbering);
				}
				finally
				{
					conn.Close();
				}
			}
		}
    
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			using(IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					// No values are passed to the insert, so the new row then takes
					// mUseAuditNumbering through the update under DefaultID.
					helper.ExecuteNonQuery(conn, "InsertNewUseAuditNumbering");
					helper.ExecuteNonQuery(conn, "UpdateUseAuditNumberingByPK", DefaultID, mUseAuditNumbering);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		protected override CriteriaBase NewCriteria()
		{
			// The criteria carry the current ID, so a re-fetch through the portal reads the row
			// this object was loaded from.
			return new UseAuditNumbering.Criteria(this.ID);
		}

		#endregion

		protected override void ReFetch()
		{
			this.Fetch(this.ID);
		}

		public override string FriendlyName
		{
			get { return this.ID.ToString(); }
		}
	}
    #endregion

	#region User Lock Out
    /// <summary>
    /// Simple class that can be used to pass back lock out details for a user without having to pollute the IBacchusSecurity interface with method with too many parameters. 
    /// </summary>
    [Serializable()]
    public class UserLockOut : BacchusBusinessBase2
    {
        /// <summary>
        /// Values are fixed at construction; the private setters stop callers from changing them
        /// later.
        /// </summary>
        public UserLockOut(Int32 userId, string userName)
        {
            UserID = userId;
            UserFullName = userName;
        }
        
        public string UserFullName { get; private set; }
        public Int32 UserID { get; private set; }
        /// <summary>
        /// Throws, so this object cannot be reloaded and only holds the values given to its
        /// constructor.
        /// </summary>
        protected override void ReFetch()
        {
            throw new NotImplementedException("Cannot refetch a UserLockOut object");
        }
    }
	#endregion

	#region User Log Out
    /// <summary>
    /// Simple class that can be used to pass back log out details for a user without having to pollute the IBacchusSecurity interface with method with too many parameters. 
    /// </summary>
    [Serializable()]
    public class UserLogOut : BacchusBusinessBase2
    {
		private string mUserFullName = string.Empty;

        public UserLogOut(string userName)
        {
            mUserFullName = userName;
        }
        
        public string UserFullName
        {
        	get { return mUserFullName; }
        }

        /// <summary>
        /// Throws, so a log-out object only ever holds the name given to its constructor.
        /// </summary>
        protected override void ReFetch()
        {
            throw new NotImplementedException("Cannot refetch a UserLockOut object");
        }
    }
	#endregion

	#region UsernameSettings

	[Serializable()]
	public class UsernameSettings 
	{
		#region Attributes & Properties

		private bool mRememberLastLoginUsername;
		private bool mRememberSignatureUsername;

		/// <summary>
		/// Private constructor: instances come only from GetUsernameSettings, filled from a reader
		/// row.
		/// </summary>
		private UsernameSettings()
		{ }

		public bool RememberLastLoginUsername
		{
			get { return mRememberLastLoginUsername; }
		}

		public bool RememberSignatureUsername
		{
			get { return mRememberSignatureUsername; }
		}

		/// <summary>
		/// Copies both flags from the interface in one call; nothing here writes them back to
		/// storage.
		/// </summary>
		public void UpdateUsernameSettings(IUsernameSettings usernameSettings)
		{
			mRememberLastLoginUsername = usernameSettings.RememberLastLoginUsername;
			mRememberSignatureUsername = usernameSettings.RememberSignatureUsername;
		}
		#endregion

		#region Factory Methods

		internal static UsernameSettings GetUsernameSettings(SafeDataReader reader)
		{
			UsernameSettings settings = new UsernameSettings();
			settings.Fetch(reader);
			return settings;
		}

		#endregion

		#region Data Access
		private void Fetch(SafeDataReader reader)
		{
			// Reads by column name, so the reader's current row must include both columns.
			mRememberLastLoginUsername = reader.GetBoolean("RememberLastLoginUsername");
			mRememberSignatureUsername = reader.GetBoolean("RememberSignatureUsername");
		}

		#endregion
	}
	#endregion


}
