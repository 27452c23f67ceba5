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
	public class ROStaticRoleLookupList : BacchusLookupCollectionBase
	{
		#region Properties

		/// <summary>
		/// Returns an item from the collection.
		/// </summary>
		public new ROStaticRole this[int index]
		{
			get
			{
				return List[index] as ROStaticRole;
			}
		}

		/// <summary>
		/// Determines whether a specific  item is in the collection.
		/// </summary>
		/// <param name="item">The  object to locate in the collection.</param>
		public bool Contains(ROStaticRole item)
		{
			foreach (ROStaticRole val in List) if (val.Equals(item)) return true;
			return false;
		}

		/// <summary>
		/// Determines whether a specific  item is in the collection based on its ID.
		/// </summary>
		/// <param name="ID">The ID of the object to locate in the collection.</param>
		public bool Contains(int ID)
		{
			foreach (ROStaticRole val in List) if (val.ID.Equals(ID)) return true;
			return false;
		}

		#endregion // Properties

		#region Constructor
		/// <summary>
		/// Private constructor for the ROStaticRoleLookupList type.
		/// </summary>
		private ROStaticRoleLookupList()
          : base()
		{
		  AllowSort = true;
		  AllowFind = true;
          RegisterToChannel( typeof(StaticRole).Name );
		}
		#endregion // Constructor

        #region OnChannelNotification

        /// <summary>
        /// Notifications arrive on the channel named after StaticRole, registered in the
        /// constructor. The event is cast without a null check, so the event must be a
        /// ChannelEvent. Any name other than "Added", "Deleted" or "Updated" is ignored.
        /// </summary>
        protected override void OnChannelNotification( EventBase evt )
        {
            ChannelEvent channelEvent = evt as ChannelEvent;
            String eventName = channelEvent.Name;

            if ( eventName.Equals( "Added" ) ) Add( channelEvent.Value as StaticRole );
            else if ( eventName.Equals( "Deleted" ) ) Remove( channelEvent.Value as StaticRole );
            else if ( eventName.Equals( "Updated" ) ) Update( channelEvent.Value as StaticRole );
        }

        /// <summary>
        /// Inserts the new role just before the first existing role with the same Name. If no role
        /// has that name, it goes at the end, so a duplicate name lands next to its twin rather
        /// than replacing it.
        /// </summary>
        private void Add( StaticRole staticRole )
        {
            ROStaticRole newRORole = ROStaticRole.NewStaticRole( staticRole );
            
            Int32 index = -1;
            for ( int i = 0; i < List.Count; i++ )
            {
                ROStaticRole item = List[ i ] as ROStaticRole;
                if ( newRORole.Name == item.Name )
                {
                    index = i;
                    break;
                }
            }

            // The list is otherwise kept locked against changes, so it is unlocked only around the
            // insert and then locked again.
            Locked = false;
            List.Insert( index == -1 ? List.Count : index, newRORole );
            Locked = true;
        }

        /// <summary>
        /// Matches by Name, not ID, and removes only the first match. If no item has that name, the
        /// list is left unchanged.
        /// </summary>
        private void Remove( StaticRole staticRole )
        {
            ROStaticRole newRORole = ROStaticRole.NewStaticRole( staticRole );
            Int32 index = -1;

            for ( int i = 0; i < List.Count; i++ )
            {
                ROStaticRole roRole = List[ i ] as ROStaticRole;
                if ( newRORole.Name == roRole.Name )
                {
                    index = i;
                    break;
                }
            }

            // An index of -1 means no match was found.
            if ( index != -1 )
            {
                Locked = false;
                List.RemoveAt( index );
                Locked = true;
            }
        }

        /// <summary>
        /// Matches by ID and replaces the item in place, so the position in the list is kept. An ID
        /// not in the list is ignored rather than added.
        /// </summary>
        private void Update( StaticRole staticRole )
        {
            ROStaticRole newRORole = ROStaticRole.NewStaticRole( staticRole );
            Int32 index = -1;

            for ( int i = 0; i < List.Count; i++ )
            {
                ROStaticRole roRole = List[ i ] as ROStaticRole;
                if ( newRORole.ID == roRole.ID )
                {
                    index = i;
                    break;
                }
            }

            if ( index != -1 )
            {
                // Removal and insertion happen at the same index while unlocked, so the count is
                // unchanged afterwards.
                Locked = false;
                List.RemoveAt( index );
                List.Insert( index, newRORole );
                Locked = true;
            }
        }

        #endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Loads an empty ROStaticRoleLookupList.
		/// </summary>
		/// <returns>A reference to the fetched .</returns>
		public static ROStaticRoleLookupList NewROStaticRoleLookupList()
		{
			return new ROStaticRoleLookupList();
		}

		/// <summary>
		/// Factory method. Locks the instance and returns the ROStaticRoleLookupList object. So, once you have called this method, if you need to fetch
		/// data into this instance again, use the DataPortal to get a new instance of this type.
		/// </summary>
		/// <returns>A reference to the fetched .</returns>
		/// <remarks>Lists should always be retrieved from the cached
        /// list available using this factory method.</remarks>
		public static ROStaticRoleLookupList GetROStaticRoleLookupList()
		{
            // Lists come from the session cache keyed by Criteria, so callers share one instance
            // instead of querying each time. The result is null if the cached object is of another
            // type.
            object list = CSLAUtils.Session.Session2.Instance().GetList( new Criteria() );
            return list as ROStaticRoleLookupList;
		}
		#endregion // Factory Methods

		#region Data Access

		/// <summary>
		/// Loads a ROStaticRoleLookupList collection.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			// The connection is closed in finally and also disposed by using, so it is released
			// even if the fetch throws.
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
                    this.Fetch(conn);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Fetch lookup from  database.
		/// </summary>
        private void Fetch(IDbConnection conn)
		{
            // Rows come from the "SelectStaticRoleList" stored procedure through the configured
            // provider.
            AdoHelper helper = AdoHelper.CreateHelper( Provider );
            using ( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( conn, "SelectStaticRoleList" ) ) )
            {
                // Passing true reads columns by name, so the procedure's column order does not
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
			// The list stays unlocked after loading. It is relocked only by the Add, Remove and
			// Update handlers.
			Locked = false;
			try
			{
			    while (reader.Read())
			    {
				    List.Add(ROStaticRole.GetROStaticRole(reader, textBased));
			    }
			}
			finally { reader.Close(); }
		}
		#endregion // Data Access
		#region Critieria

		/// <summary>
		/// Nested class to encapsulate the fetch criteria.
		/// For this example we just have a list flag to say we want the full list from the database. We must have one or the DataPortal fill fail.
		/// </summary>
		[Serializable]
		private class Criteria : CriteriaBase
		{
            /// <summary>
            /// The criteria carry only the list type, which is all that is needed to fetch the full
            /// list.
            /// </summary>
            public Criteria()
                : base( typeof(ROStaticRoleLookupList) )
			{}
		}
		#endregion // Critieria
	}
}
