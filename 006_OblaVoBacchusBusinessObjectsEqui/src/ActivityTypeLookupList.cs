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
    /// This is a generated <see cref="ActivityTypeLookupList"/> business object.
    /// This is a read only list containing activity types from a read only table.
    /// Note - this type of class does not implement typed ListChanged events.
    /// If the underlying table supports updates and is accessible to Bacchus, please use  the framework-defined
	/// <see cref="ActivityTypesList">type-safe collections</see> for the implementation of this business class.
    /// </summary>
    [Serializable]
    public class ActivityTypeLookupList : BacchusLookupCollectionBase
	{ 
		#region Constructors
		
        /// <summary>
        /// Private constructor used to create a new empty instance of the <see cref="ActivityTypeLookupList"/> object.
        /// </summary>
        private ActivityTypeLookupList() : base()
        {}
		
		#endregion // Constructors
        
        #region Collection Properties
        /// <summary>
        /// Gets an indexer used for quickly accessing items in the array.
        /// </summary>
        /// <value>
        /// A <c>ROActivityType</c> at the given index.
        /// </value>
        public ROActivityType this[int index] 
        {
            get { return List[index] as ROActivityType; }
        }
        #endregion // Collection Properties
		
		#region Factory Methods

		/// <summary>
        /// Instantiates an empty collection of <c>ActivityTypeLookupList</c>.
        /// </summary>
        /// <returns>
        /// A reference to the created <c>ActivityTypeLookupList</c>.
        /// </returns>
		public static ActivityTypeLookupList NewActivityTypeLookupList()
		{
            ActivityTypeLookupList list = new ActivityTypeLookupList();
			// Registering to "ActivityType" lets the list take in quick-added activity types.
			list.RegisterToChannel("ActivityType");
			return list;
		}	
        
		/// <summary>
        /// Instantiates a collection of <c>ActivityTypeLookupList</c> by loading all records from the database table.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityTypeLookupList</c>.
        /// </returns>
        public static ActivityTypeLookupList GetActivityTypeLookupList()
        {
			// The "as" cast returns null if the session gives back another type, and the next line
			// then throws.
			ActivityTypeLookupList list = Session2.Instance().GetList(
				new DefaultCriteria(typeof(ActivityTypeLookupList))) as ActivityTypeLookupList;
				
			list.RegisterToChannel("ActivityType");
			return list;
        }

		/// <summary>
        /// Instantiates a collection of <c>ActivityTypeLookupList</c> by loading records from the database table, filtered by the given criteria.
        /// </summary>
        /// <returns>
        /// A reference to the fetched <c>ActivityTypeLookupList</c>.
        /// </returns>
		public static ActivityTypeLookupList GetActivityTypeLookupList(Condition searchCondition)
        {
			// DynamicCriteria carries the condition, so only matching rows are loaded.
			ActivityTypeLookupList list = Session2.Instance().GetList(
				new DynamicCriteria(searchCondition, typeof(ActivityTypeLookupList))) as ActivityTypeLookupList;
				
			list.RegisterToChannel("ActivityType");
			return list;
		}
        #endregion // Factory Methods

		#region BacchusReadOnlyCollectionBase Override Methods

		protected override FieldCollection GetSelectFields()
		{
			return ROActivityType.GetSelectProperties();
        }

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROActivityType.GetROActivityType(reader, textBased);
		}

		protected override string FetchContext
		{
			get { return "ActivityType"; }
		}
		
		protected override string FetchSprocName
		{
			// The stored procedure that loads all activity types; it must return the columns
			// GetSelectFields lists.
			get { return "SelectActivityTypes"; }
		}
       
		/// <summary>
		/// Only a quick-added ActivityType becomes a read-only entry; any other object gives null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
		{
			if (quickAddedObject is ActivityType)
				return ROActivityType.NewROActivityType((quickAddedObject as ActivityType));

			return null;
        }		
        #endregion

        #region SelfReferencingList
        /// <summary>
        /// Activity types form a flat list, unlike outcomes, whose lists fetch children by parent.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }
        #endregion
	}
}
