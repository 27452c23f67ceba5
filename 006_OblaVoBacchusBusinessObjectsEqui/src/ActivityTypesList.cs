using System;
using System.Collections;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CommonStructures;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// This is a generated <see cref="ActivityTypesList"/> business object.
    /// This class is a managed list.
	/// </summary>
	[Serializable]
	public class ActivityTypesList : ManagedListBase
	{ 	
		#region Constructors
		
		/// <summary>
		/// Private constructor used to create a new empty instance of the <see cref="ActivityTypesList"/> object.
		/// </summary>
		private ActivityTypesList() {}
		
		#endregion
		
		#region Collection Properties
		/// <summary>
        /// Gets an indexer used for quickly accessing items in the array.
        /// </summary>
		/// <value>
		/// A <c>ActivityType</c> at the given index.
		/// </value>
        public ActivityType this[int index] 
        {
            get { return List[index] as ActivityType; }
        }
        #endregion // Collection Properties


        #region AddRemoveContains Methods

		/// <summary>
		/// Adds an object to this collection.
		/// </summary>
		public void Add(ActivityType type)
		{
			base.Add(type);
		}
		
		/// <summary>
		/// Removes a <see cref="ActivityType"/> from the collection.
		/// </summary>
		public void Remove(ActivityType type)
		{
			base.Remove(type);
		}

		/// <summary>
		/// Checks whether a <see cref="ActivityType"/> exists in the collection.
		/// </summary>
		public bool Contains(ActivityType type)
		{
			return base.Contains(type);
		}        
        #endregion


		#region Factory Methods

        /// <summary>
		/// Instantiates a collection of <c>ActivityTypesList</c> without loading records from the database.
		/// </summary>
		/// <returns>
		/// A reference to the newly created <c>ActivityTypesList</c>.
		/// </returns>
		public static ActivityTypesList NewActivityTypesList()
		{
			ActivityTypesList list = new ActivityTypesList();
			
			// Registers for "ActivityType" channel messages, as every factory on this list does.
			list.RegisterToChannel("ActivityType");			
			return list;
		}
		
		/// <summary>
        /// Instantiates a collection of <c>ActivityTypesList</c> by loading all records from the database table.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityTypesList</c>.
        /// </returns>
        public static ActivityTypesList GetActivityTypesList()
		{
			// A null condition loads every activity type.
			return GetActivityTypesList(null);
		}


		/// <summary>
		/// Instantiates a collection of <c>ActivityTypesList</c> by loading records from the database table.
		/// </summary>
		/// <param name="searchCondition">A <see cref="Condition"/> limiting which records should be fetched.</param>
		/// <returns>
		/// A reference to the fetched <c>ActivityTypesList</c>.
		/// </returns>
		public static ActivityTypesList GetActivityTypesList(Condition searchCondition)
		{
			ActivityTypesList list = Session2.Instance().GetList(
				new DefaultCriteria(searchCondition, typeof(ActivityTypesList))) as ActivityTypesList;
			
			list.RegisterToChannel("ActivityType");
			return list;
		}
		#endregion
				
		#region DataAccess
		
		/// <summary>
		/// Returns a new type with a fresh ID; these lines do not add it to the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return ActivityType.NewActivityType();
		}

		protected override FieldCollection GetSelectFields()
		{
			return ActivityType.GetSelectProperties();
        }
		
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return ActivityType.GetActivityType(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewActivityTypesList();			
		}

		protected override string GetFetchContext()
		{
			return "ActivityType";
		}

		#region SelfReferencingList Members

		/// <summary>
		/// The parent is ignored and every type comes back, since types are flat.
		/// </summary>
		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			return ActivityTypesList.GetActivityTypesList();
		}
		
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
            
				// Ignores parentID, including -1, and returns the full list.
				return GetActivityTypesList();
		}

		#endregion

		#endregion
	}
}
