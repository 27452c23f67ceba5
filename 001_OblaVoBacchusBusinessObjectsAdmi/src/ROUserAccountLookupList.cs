using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

using GotDotNet.ApplicationBlocks.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// This is the .
	/// </summary>
	[Serializable]
    public class ROUserAccountLookupList : BacchusReadOnlyCollectionBase
	{
        #region Properties

		/// <summary>
		/// Returns an item from the collection.
		/// </summary>
		public new ROUserAccount this[int index]
		{
			get
			{
				return List[index] as ROUserAccount;
			}
		}

		/// <summary>
		/// Determines whether a specific  item is in the collection.
		/// </summary>
		/// <param name="item">The  object to locate in the collection.</param>
		public bool Contains(ROUserAccount item)
		{
			foreach (ROUserAccount val in List) if (val.Equals(item)) return true;
			return false;
		}

		/// <summary>
		/// Determines whether a specific  item is in the collection based on its ID.
		/// </summary>
		/// <param name="ID">The ID of the object to locate in the collection.</param>
		public bool Contains(int ID)
		{
			foreach (ROUserAccount val in List) if (val.ID.Equals(ID)) return true;
			return false;
		}

		#endregion // Properties

		#region Constructor
		/// <summary>
		/// Private constructor for the ROUserAccountLookupList type.
		/// </summary>
        private ROUserAccountLookupList()
		{
		    AllowSort = true;
		    AllowFind = true;
            RegisterToChannel( typeof(UserAccount).Name );
        }
		#endregion // Constructor

        #region OnChannelNotification

        /// <summary>
        /// Notifications arrive on the channel named after UserAccount. The event is cast without a
        /// null check, so the event must be a ChannelEvent. Any name other than "Added", "Deleted"
        /// or "Updated" is ignored.
        /// </summary>
        protected override void OnChannelNotification( EventBase evt )
        {
            ChannelEvent channelEvent = evt as ChannelEvent;
            String eventName = channelEvent.Name;

            if ( eventName.Equals( "Added" ) ) Add( channelEvent.Value as UserAccount );
            else if ( eventName.Equals( "Deleted" ) ) Remove( channelEvent.Value as UserAccount );
            else if ( eventName.Equals( "Updated" ) ) Update( channelEvent.Value as UserAccount );
        }

        /// <summary>
        /// Inserts the new account just before the first existing account with the same FullName,
        /// otherwise at the end. The new item carries only the ID and name fields copied by
        /// NewUserAccount.
        /// </summary>
        private void Add( UserAccount account )
        {
            ROUserAccount newROAccount = ROUserAccount.NewUserAccount( account );
            
            Int32 index = -1;
            for ( int i = 0; i < List.Count; i++ )
            {
                ROUserAccount roAccount = List[ i ] as ROUserAccount;
                if ( newROAccount.FullName == roAccount.FullName )
                {
                    index = i;
                    break;
                }
            }

            // The list is unlocked only for the insert and locked again straight after.
            Locked = false;
            List.Insert( index == -1 ? List.Count : index, newROAccount );
            Locked = true;
        }

        /// <summary>
        /// Matches by ID and removes the matching item. An ID that is not present is
        /// ignored.
        /// </summary>
        private void Remove( UserAccount account )
        {
            ROUserAccount newROAccount = ROUserAccount.NewUserAccount( account );
            Int32 index = -1;

            for ( int i = 0; i < List.Count; i++ )
            {
                ROUserAccount roAccount = List[ i ] as ROUserAccount;
                if ( newROAccount.ID == roAccount.ID )
                {
                    index = i;
                    break;
                }
            }

            // An index of -1 means no match was found, and the list is left unchanged.
            if ( index != -1 )
            {
                Locked = false;
                List.RemoveAt( index );
                Locked = true;
            }
        }

        /// <summary>
        /// Matches by ID and replaces the item at the same position. An ID that is not present is
        /// ignored.
        /// </summary>
        private void Update( UserAccount account )
        {
            ROUserAccount newROAccount = ROUserAccount.NewUserAccount( account );
            Int32 index = -1;

            for ( int i = 0; i < List.Count; i++ )
            {
                ROUserAccount roAccount = List[ i ] as ROUserAccount;
                if ( newROAccount.ID == roAccount.ID )
                {
                    index = i;
                    break;
                }
            }

            if ( index != -1 )
            {
                // Removal and insertion happen at the same index, so the list's order and count
                // are kept.
                Locked = false;
                List.RemoveAt( index );
                List.Insert( index, newROAccount );
                Locked = true;
            }
        }

        #endregion

        #region Factory Methods

		/// <summary>
		/// Locks the instance and returns the ROUserAccountLookupList object. So, once you have called this method, if you need to fetch
		/// data into this instance again, use the DataPortal to get a new instance of this type.
		/// </summary>
		/// <returns>A reference to the fetched .</returns>
		/// <remarks>Lists should always be retrieved from the cached
        /// list available using this factory method.</remarks>
		public static ROUserAccountLookupList GetROUserAccountLookupList()
		{
            // The shared list comes from the session cache keyed by Criteria. The result is null
            // if the cached object is of another type.
            object list = CSLAUtils.Session.Session2.Instance().GetList(new Criteria());
            return list as ROUserAccountLookupList;
		}
		#endregion // Factory Methods

        #region Copying Data To Client

        protected override void DataPortal_Fetch( object criteria )
        {
            // The connection is closed in finally and disposed by using, so it is released even if
            // the fetch throws.
            using ( IDbConnection conn = CreateConnection() )
            {
                conn.Open();
                try
                {
                    this.Fetch( conn );
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
		/// Fetch lookup database.
		/// </summary>
		private void Fetch( IDbConnection conn )
        {
            AdoHelper helper = AdoHelper.CreateHelper( Provider );
            // Rows come from the "SelectUserAccountList" stored procedure.
            using ( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( conn, "SelectUserAccountList" ) ) )
            {
                // True means columns are read by name, so the procedure's column order does not
                // matter.
                Fetch( reader, true );
            }
		}

		/// <summary>
		/// Fetches child instances. Called by
		/// DataPortal_Fetch(object criteria).
		/// </summary>
		private void Fetch(SafeDataReader reader, bool textBased)
		{
            // The list stays unlocked after loading. Only the notification handlers relock it.
            Locked = false;
            try
            {
                while ( reader.Read() )
                {
                    List.Add( BusinessObjects.Administration.ROUserAccount.GetROUserAccount( reader, textBased ) );
                }
            }
            finally
            {
                reader.Close();
            }
		}

		#endregion // Copying Data To Client

		#region Criteria

		/// <summary>
		/// Nested class to encapsulate the fetch criteria.
		/// For this example we just have a list flag to say we want the full list from the database. We must have one or the DataPortal fill fail.
		/// </summary>
		[Serializable]
		private class Criteria : CriteriaBase
		{
            /// <summary>
            /// The criteria carry only the list type, which is enough to fetch the whole list.
            /// </summary>
            public Criteria()
                : base( typeof(ROUserAccountLookupList) )
			{}
		}
		#endregion // Critieria

	}
}
