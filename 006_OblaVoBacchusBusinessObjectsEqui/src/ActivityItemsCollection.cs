using System;
using System.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CommonStructures;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using Observer;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// This is a generated <see cref="ActivityItemsCollection"/> business object. 
	/// </summary>
	/// <remarks>
	/// This class is a child collection.
	/// </remarks>
	[Serializable]
	public class ActivityItemsCollection : BacchusBusinessCollectionBase2
	{
		
		/// <summary>
		/// Gets a <see cref="ActivityItem"/> item from the list using it's indexer.
		/// </summary>
		/// <param name="index">The index of <see cref="ActivityItem"/> to be retrieved.</param>
		public ActivityItem this[int index]
		{
			// The cast uses "as", so a slot holding anything other than an ActivityItem comes back
			// as null instead of throwing.
			get { return List[index] as ActivityItem; }
		}

		/// <summary>
		/// Adds an object to the collection.
		/// </summary>
		/// <param name="item"><see cref="ActivityItem"/> to add to the ActivityItemsCollection.</param>
		public void Add(ActivityItem item)
		{
			// The item is added before the event is raised, so a parent handling
			// "ActivityItemAdded" already finds it in the list.
			AddItem(item);
			// notify parent of addition when parent exists
			NotifyEvent("ActivityItemAdded", item);
		}

		/// <summary>
		/// Adds a new <see cref="ActivityItem"/> object to the collection.
		/// </summary>
		/// <returns>The newly created <see cref="ActivityItem"/> object.</returns>
		public ActivityItem AddNewActivityItem()
		{
			// Goes through Add rather than the base list, so a scheduled item also raises
			// "ActivityItemAdded".
			ActivityItem item = ActivityItem.NewActivityItem();
			Add(item);
			return item;
		}
	
	
		/// <summary>
		/// Removes a <see cref="ActivityItem"/> item from the collection.
		/// </summary>
		/// <param name="item"><see cref="ActivityItem"/> to remove.</param>
		public void Remove(ActivityItem item)
		{
			// The item is removed before the event is raised, so a parent handling
			// "ActivityItemRemoved" no longer finds it in the list.
			RemoveItem(item);
			// notify parent of removal when parent exists
			NotifyEvent("ActivityItemRemoved", item);
		}
		
		/// <summary>
		/// Removes a <see cref="ActivityItem"/> item from the collection.
		/// </summary>
		/// <param name="ID"><see cref="ActivityItem"/> ID to remove.</param>
		public override void Remove(int ID)
		{
			 // The direct cast throws if the item with this ID is not an ActivityItem.
			 ActivityItem item = (ActivityItem) ItemByID(ID);
			 Remove(item);
		}
		
		/// <summary>
		/// Checks if the designated item is part of this collection and if it is the only one not performed.
		/// </summary>		
		/// <param name="itemToCheck">The item to check</param>
		/// <returns>
		/// Returns <see langword="true" /> if itemToCheck is the only one unperformed yet or 
        /// <see langword="false" /> if there are other unperformed.
		/// </returns>
		public bool IsOnlyScheduled(ActivityItem itemToCheck)
		{
			// Only an unperformed item can be asked about; a performed one is an argument error,
			// not a false result.
			if (itemToCheck.Performed)
				throw new ArgumentException(Strings.GetResourceString("SItemNotScheduled"), "itemToCheck");
			
			// see if there are other scheduled items
			foreach (ActivityItem item in this)
				if(!item.Performed && !item.Equals(itemToCheck))
					return false;
			
			// Also true when itemToCheck is not in this collection and no item in it is
			// unperformed, so membership is not checked here.
			return true;
		}

		/// <summary>
		/// Private constructor to prevent direct instantiation.
		/// </summary>
		private ActivityItemsCollection() : base()
		{
			// Sorting and finding are switched on, so list order can change and must not be relied
			// on to mean schedule order.
			AllowSort = true;
			AllowFind = true;
			// Marked as a child, so it is saved through its parent definition and not on its own.
			MarkAsChild();
		}
		
		#region Factory Methods

		internal static ActivityItemsCollection NewActivityItemsCollection()
		{
			return new ActivityItemsCollection();
		}

		/// <summary>
		/// Creates an instance of the <see cref="ActivityItemsCollection"/> collection, based on given parameters.
		/// </summary>
		/// <param name="parent">
		/// An object of type <see cref="ActivityDefinitionBase"/> providing context information.
		/// </param>
		/// <returns>A reference to the fetched <see cref="ActivityItemsCollection"/> collection.</returns>
		internal static ActivityItemsCollection GetActivityItemsCollection(ActivityDefinitionBase parent)
		{
			return GetActivityItemsCollection(parent, false);
		}
		
		/// <summary>
		/// Creates an instance of the <see cref="ActivityItemsCollection"/> collection, based on given parameters.
		/// </summary>
		///<param name="parent">
		/// An object of type <see cref="ActivityDefinitionBase"/> providing context information.
		/// </param>
		/// <param name="fullHistory">True if the full history of items should be fetched (not just the unperformed ones).</param>
		/// <returns>A reference to the fetched <see cref="ActivityItemsCollection"/> collection.</returns>
		internal static ActivityItemsCollection GetActivityItemsCollection(ActivityDefinitionBase parent, bool fullHistory)
		{
			// Fetched through the session with the parent ID; fullHistory chooses between all
			// items and only the unperformed ones.
			return Session2.Instance().GetList(new Criteria(parent.ID, fullHistory)) as ActivityItemsCollection;
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Keeps the rule that at least one unperformed item exists; if one already does, nothing
		/// is added, so repeated calls never pile up items.
		/// </summary>
		private void ScheduleNewItem()
		{
			// check to see if we have an unperformed item
			foreach(ActivityItem item in List)
				if(!item.Performed)
					return;
			
			//if we get to this point then we don't have an unperformed item - so create a new one
			ActivityItem newItem = AddNewActivityItem();
			// The empty edit round on the new item runs its apply logic once, straight after it
			// has been added.
			newItem.BeginEdit();
			newItem.ApplyEdit();
		}
		
		#endregion // Private Methods
		
		#region Criteria
		
		/// <summary>
		/// Represents the search criteria used to get the collection.
		/// </summary>
		[Serializable()]
		private class Criteria : DefaultCriteria
		{
			/// <summary>
			/// Travels with the criteria to the data portal and decides which stored procedure the
			/// fetch calls.
			/// </summary>
			public bool FullHistory;
			
			public Criteria(int parentID, bool fullHistory) : base(parentID, typeof(ActivityItemsCollection))
			{
				FullHistory = fullHistory;
			}
		}

		#endregion // Criteria

		#region Data Access

		/// <summary>
		/// Called by the server side DataPortal to create a collection of <see cref="ActivityItemsCollection"/> objects.
		/// </summary>
		/// <param name="criteria">An object containing the criteria that determines which objects are retrieved.</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			// Assumes the criteria is this private Criteria type; any other type gives a null
			// reference here.
			Fetch((criteria as Criteria).ParentID, (criteria as Criteria).FullHistory);
		}
		
		/// <summary>
		/// Fetches a <see cref="ActivityItemsCollection"/> collection.
		/// </summary>
		/// <param name="parent">The <see cref="ActivityDefinitionBase"/> of the requested collection.</param>
		/// <param name="fullHistory">True if we want the entire history stored in the database</param>
		private void Fetch(ActivityDefinitionBase parent, bool fullHistory)
		{
			Fetch(parent.ID, fullHistory);
		}
		
		/// <summary>
		/// Fetches a <see cref="ActivityItemsCollection"/> collection.
		/// </summary>
		/// <param name="parentID">The <see cref="ActivityDefinitionBase"/> ID of the requested collection.</param>
		/// <param name="fullHistory">True if we want the entire history stored in the database</param>
		private void Fetch(int parentID, bool fullHistory)
		{
			// The finally block closes the connection even if the reader throws; the using block
			// then disposes it.
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

					// fullHistory picks the procedure that returns every item; otherwise a
					// narrower one runs with the same parentID.
					using (SafeDataReader reader = fullHistory ? new SafeDataReader(helper.ExecuteReader(cn, "SelectAllActivityItemsByActivityDefinitionIDOnActivityDefinitionID", parentID)) : new SafeDataReader(helper.ExecuteReader(cn, "SelectActivityItemsByActivityDefinitionIDOnActivityDefinitionID", parentID)))
					{
						// Items go straight into List, not through Add, so loading raises no
						// "ActivityItemAdded" events.
						while (reader.Read())
							List.Add(ActivityItem.GetActivityItem(reader));
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// Contains the code executed whenever this bindable collection receives a notification 
		/// from any business object containe din it. 
		/// </summary>
		/// <param name="evt">The notification <see cref="EventBase">event</see>.</param>
		protected override void OnNotification(EventBase evt)
		{
			// The base handling runs first; the code below assumes the event is a SimpleEvent and
			// would throw on any other kind.
			base.OnNotification(evt);
			SimpleEvent  receivedEvent = evt as SimpleEvent;
			
			if (receivedEvent.Name.Equals("EndUpdate"))
			{
				ActivityItem item = (ActivityItem) receivedEvent.Value;
				// A new item is scheduled only when the item that finished editing asks for it,
				// for example after being marked performed.
				if (item.ScheduleNewItem)
				{
					ScheduleNewItem();
				}
				
				// Cleared on every "EndUpdate" whether or not a new item was scheduled.
				item.mUserEdit = false;
			}
		}
	}
}
