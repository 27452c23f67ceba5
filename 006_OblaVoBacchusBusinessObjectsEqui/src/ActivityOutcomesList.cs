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
	/// This is a generated <see cref="ActivityOutcomesList"/> business object.
    /// This class is a managed list.
	/// </summary>
	[Serializable]
	public class ActivityOutcomesList : ManagedListBase
	{ 	
		#region Constructors
		
		/// <summary>
		/// Private constructor used to create a new empty instance of the <see cref="ActivityOutcomesList"/> object.
		/// </summary>
		private ActivityOutcomesList() {}
		
		#endregion
		
		#region Collection Properties
		/// <summary>
        /// Gets an indexer used for quickly accessing items in the array.
        /// </summary>
		/// <value>
		/// A <c>ActivityOutcome</c> at the given index.
		/// </value>
        public ActivityOutcome this[int index] 
        {
            // The "as" cast gives null for an item of another type instead of throwing.
            get { return List[index] as ActivityOutcome; }
        }
        #endregion // Collection Properties


        #region AddRemoveContains Methods

		/// <summary>
		/// Adds an object to this collection.
		/// </summary>
		public void Add(ActivityOutcome type)
		{
			base.Add(type);
		}
		
		/// <summary>
		/// Removes a <see cref="ActivityOutcome"/> from the collection.
		/// </summary>
		public void Remove(ActivityOutcome type)
		{
			base.Remove(type);
		}

		/// <summary>
		/// Checks whether a <see cref="ActivityOutcome"/> exists in the collection.
		/// </summary>
		public bool Contains(ActivityOutcome type)
		{
			return base.Contains(type);
		}        
        #endregion


		#region Factory Methods

        /// <summary>
		/// Instantiates a collection of <c>ActivityOutcomesList</c> without loading records from the database.
		/// </summary>
		/// <returns>
		/// A reference to the newly created <c>ActivityOutcomesList</c>.
		/// </returns>
		public static ActivityOutcomesList NewActivityOutcomesList()
		{
			ActivityOutcomesList list = new ActivityOutcomesList();
			
			list.RegisterToChannel("ActivityOutcome");			
			return list;
		}
		
		/// <summary>
        /// Instantiates a collection of <c>ActivityOutcomesList</c> by loading all records from the database table.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityOutcomesList</c>.
        /// </returns>
        public static ActivityOutcomesList GetActivityOutcomesList()
		{
			// A null condition means no filtering, so every outcome is loaded.
			return GetActivityOutcomesList(null);
		}


		/// <summary>
		/// Instantiates a collection of <c>ActivityOutcomesList</c> by loading records from the database table.
		/// </summary>
		/// <param name="searchCondition">A <see cref="Condition"/> limiting which records should be fetched.</param>
		/// <returns>
		/// A reference to the fetched <c>ActivityOutcomesList</c>.
		/// </returns>
		public static ActivityOutcomesList GetActivityOutcomesList(Condition searchCondition)
		{
			// Every fetch path, the child fetches included, ends here, so each returned list is
			// registered to the channel.
			ActivityOutcomesList list = Session2.Instance().GetList(
				new DefaultCriteria(searchCondition, typeof(ActivityOutcomesList))) as ActivityOutcomesList;
			
			list.RegisterToChannel("ActivityOutcome");
			return list;
		}
		#endregion
				
		#region DataAccess
		
		/// <summary>
		/// Returns a new outcome with a fresh session ID; these lines do not add it to the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return ActivityOutcome.NewActivityOutcome();
		}

		protected override FieldCollection GetSelectFields()
		{
			return ActivityOutcome.GetSelectProperties();
        }
		
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return ActivityOutcome.GetActivityOutcome(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewActivityOutcomesList();			
		}

		protected override string GetFetchContext()
		{
			return "ActivityOutcome";
		}

		#region SelfReferencingList Members

		/// <summary>
		/// Children are outcomes whose parent ID path equals the given item's ID.
		/// </summary>
		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			return ActivityOutcomesList.GetActivityOutcomesList(new SimpleCondition(  GetParentIDPath(), "=", parentItem.ID));
		}
		
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parentID of -1 stands for the top level and selects outcomes with a null parent.
			if (parentID == -1)
				return GetActivityOutcomesList(new SimpleCondition( GetParentIDPath(),Operator.IsNull));
			else
				return ActivityOutcomesList.GetActivityOutcomesList(new SimpleCondition(  GetParentIDPath(), "=", parentID));
		}

		#endregion

		#endregion
	}
}
