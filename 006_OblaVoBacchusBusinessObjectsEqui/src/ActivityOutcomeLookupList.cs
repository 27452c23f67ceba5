using System;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using OblaVo.CommonStructures;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// This is a generated <see cref="ActivityOutcomeLookupList"/> business object.
    /// This is a read only list containing activity outcomes from a read only table.
    /// Note - this type of class does not implement typed ListChanged events.
    /// If the underlying table supports updates and is accessible to Bacchus, please use  the framework-defined
	/// <see cref="ActivityOutcomesList">type-safe collections</see> for the implementation of this business class.
    /// </summary>
    [Serializable]
    public class ActivityOutcomeLookupList : BacchusLookupCollectionBase
	{ 
		#region Constructors
		
        /// <summary>
        /// Private constructor used to create a new empty instance of the <see cref="ActivityOutcomeLookupList"/> object.
        /// </summary>
        private ActivityOutcomeLookupList() : base()
        {}
		
		#endregion // Constructors
        
        #region Collection Properties
        /// <summary>
        /// Gets an indexer used for quickly accessing items in the array.
        /// </summary>
        /// <value>
        /// A <c>ROActivityOutcome</c> at the given index.
        /// </value>
        public ROActivityOutcome this[int index] 
        {
            get { return List[index] as ROActivityOutcome; }
        }
        #endregion // Collection Properties
		
		#region Factory Methods

		/// <summary>
        /// Instantiates an empty collection of <c>ActivityOutcomeLookupList</c>.
        /// </summary>
        /// <returns>
        /// A reference to the created <c>ActivityOutcomeLookupList</c>.
        /// </returns>
		public static ActivityOutcomeLookupList NewActivityOutcomeLookupList()
		{
            ActivityOutcomeLookupList list = new ActivityOutcomeLookupList();
			// Registering to "ActivityOutcome" lets the list take in quick-added outcomes; every
			// factory here does the same.
			list.RegisterToChannel("ActivityOutcome");
			return list;
		}	
        
		/// <summary>
        /// Instantiates a collection of <c>ActivityOutcomeLookupList</c> by loading all records from the database table.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityOutcomeLookupList</c>.
        /// </returns>
        public static ActivityOutcomeLookupList GetActivityOutcomeLookupList()
        {
			// The "as" cast returns null if the session gives back another type, and the next line
			// then throws.
			ActivityOutcomeLookupList list = Session2.Instance().GetList(
				new DefaultCriteria(typeof(ActivityOutcomeLookupList))) as ActivityOutcomeLookupList;
				
			list.RegisterToChannel("ActivityOutcome");
			return list;
        }

		/// <summary>
        /// Instantiates a collection of <c>ActivityOutcomeLookupList</c> by loading records from the database table, filtered by the given criteria.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityOutcomeLookupList</c>.
        /// </returns>
		public static ActivityOutcomeLookupList GetActivityOutcomeLookupList(Condition searchCondition)
        {
			// DynamicCriteria carries the caller's condition, so only matching rows are loaded.
			ActivityOutcomeLookupList list = Session2.Instance().GetList(
				new DynamicCriteria(searchCondition, typeof(ActivityOutcomeLookupList))) as ActivityOutcomeLookupList;
				
			list.RegisterToChannel("ActivityOutcome");
			return list;
		}
        #endregion // Factory Methods

		#region BacchusReadOnlyCollectionBase Override Methods

		protected override FieldCollection GetSelectFields()
		{
			return ROActivityOutcome.GetSelectProperties();
        }

		/// <summary>
		/// textBased is passed straight through to the read-only item factory.
		/// </summary>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROActivityOutcome.GetROActivityOutcome(reader, textBased);
		}

		protected override string FetchContext
		{
			get { return "ActivityOutcome"; }
		}
		
		protected override string FetchSprocName
		{
			// The stored procedure that loads all outcomes; it must return the columns
			// GetSelectFields lists.
			get { return "SelectActivityOutcomes"; }
		}
       
		/// <summary>
		/// Only a quick-added ActivityOutcome becomes a read-only entry; any other object gives
		/// null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
		{
			if (quickAddedObject is ActivityOutcome)
				return ROActivityOutcome.NewROActivityOutcome((quickAddedObject as ActivityOutcome));

			return null;
        }		
        #endregion
	}
}
