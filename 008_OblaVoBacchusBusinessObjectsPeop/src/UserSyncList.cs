/*
 * Collection of UserSync items that reuses PersonBase's select fields and the 'Person' fetch
 * context, building each row with UserSync.GetUserSync. Both factory methods register the list to
 * the 'UserSync' channel, and so does GetNewList through NewUserSyncList. ApplyList copies another
 * UserSyncList's items between BeginUpdate and EndUpdate, then raises the data loaded event.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// This is the root BusinessCollectionBase object for the Person object collection. 
	/// </summary>
	[Serializable()]
	[ItemTypeAttribute(typeof(Person))]
    public class UserSyncList : BacchusRootCollectionBase2
	{
		#region " Business Methods "
        public new UserSync this[int index]
        {
            get { return (List[index] as UserSync); }
        }

        /// <summary>
        /// Skips an item the list already contains, so adding the same UserSync twice leaves one
        /// entry; ApplyList goes through this check too.
        /// </summary>
        public void Add(UserSync person)
        {
            if (!this.Contains(person))
                List.Add(person);
        }

        private UserSyncList() : base() { }
		#endregion

		#region " Factory Methods "
		
        public static UserSyncList NewUserSyncList()
        {
            UserSyncList list = new UserSyncList();
            list.RegisterToChannel("UserSync");
            return list;
        }

		public static UserSyncList GetUserSyncList(Condition condition)
        {
            Session2 ses = Session2.Instance();
            DefaultCriteria criteria = new DefaultCriteria(condition, typeof(UserSyncList));
            UserSyncList list = ses.GetList(criteria) as UserSyncList;
            list.RegisterToChannel("UserSync");
            return list;
        }
        #endregion

		#region " Abstract "

        protected override string GetFetchContext()
        {
            return "Person";
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewUserSyncList();
        }

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return PersonBase.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return UserSync.GetUserSync(reader);
        }
		#endregion

		#region "ApplyList"
		public override void ApplyList(RootCollectionBase collection)
		{
			// Only another UserSyncList is accepted; anything else, including null, throws
			// ArgumentException.
			if (!(collection is UserSyncList))
				throw new ArgumentException("collection");
			UserSyncList srcList = collection as UserSyncList;
			try
			{
				BeginUpdate();
				foreach (UserSync itm in srcList)
					this.Add(itm);

				EndUpdate();
				this.OnDataLoaded(new EventArgs());
			}
			finally
			{
				// The source list is disposed in finally, so it is consumed whether or not the
				// copy succeeds.
				srcList.Dispose();
			}
		}
		#endregion

        /// <summary>
        /// Viewing the list needs the static UserSync_View permission, the same command ID that
        /// UserSync checks per instance.
        /// </summary>
        protected  override bool CanViewList()
        {
            return HasStaticPermission(SecurableCommandID.UserSync_View);
                  
        }

      
	}
}
