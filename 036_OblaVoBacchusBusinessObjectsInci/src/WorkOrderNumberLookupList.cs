using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using Session = OblaVo.CSLAUtils.Session.Session2;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Auto generated root collection class that use the admin tool to create class and stored procedures.
    /// It inherits BacchusLookupCollectionBase type class in the BacchusBusinessObjects assembly.
    /// </summary>
    [Serializable()]
    public class WorkOrderNumberLookupList : BacchusLookupCollectionBase
    {
        #region Instantiation
        /// <summary>
        /// Private so that instances come only from the factory methods, which also register the
        /// lookup list to its channel.
        /// </summary>
        private WorkOrderNumberLookupList() { }
        #endregion				// Instantiation

        #region Properties

		/// <summary>
        /// Indexer points to the array of ROWorkOrderNumber.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public ROWorkOrderNumber this[int index]
		{	
			get 
			{
				return ((ROWorkOrderNumber)List[index]);
			}
		}

        /// <summary>
        /// Creates a new instance of WorkOrderNumberLookupList class.
        /// </summary>
        /// <returns>
        /// An instance of WorkOrderNumberLookupList class.
        /// </returns>
        public static WorkOrderNumberLookupList NewWorkOrderNumberLookupList()
        {
            WorkOrderNumberLookupList lList = new WorkOrderNumberLookupList();
            lList.RegisterToChannel("WorkOrderNumber");
            return lList;
        }

        /// <summary>
        /// Gets an instance of WorkOrderNumberLookupList class.
        /// </summary>
        /// <returns>
        /// An instance of WorkOrderNumberLookupList class.
        /// </returns>
        public static WorkOrderNumberLookupList GetWorkOrderNumberLookupList()
        {
            // DefaultCriteria with no condition fetches every row; the overload below uses
            // DynamicCriteria to apply a filter.
            WorkOrderNumberLookupList lList = Session.Instance().GetList
                (
                new DefaultCriteria(typeof(WorkOrderNumberLookupList))
                )
                as WorkOrderNumberLookupList;

            // The lookup shares the "WorkOrderNumber" channel with WorkOrderNumberList so that
            // both see the same changes.
            lList.RegisterToChannel("WorkOrderNumber");
            return lList;
        }

        /// <summary>
        /// Gets an instance of WorkOrderNumberLookupList class with the specified search condition.
        /// </summary>
        /// <returns>
        /// An instance of WorkOrderNumberLookupList class.
        /// </returns>
        public static WorkOrderNumberLookupList GetWorkOrderNumberLookupList(Filters.Conditions.Condition searchCondition)
        {
            WorkOrderNumberLookupList lList = Session.Instance().GetList
                (
                new DynamicCriteria(searchCondition, typeof(WorkOrderNumberLookupList))
                )
                as WorkOrderNumberLookupList;

            lList.RegisterToChannel("WorkOrderNumber");
            return lList;
        }

        #endregion 				// Properties

        #region Bacchus Framework Methods

        #region Required

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
           return ROWorkOrderNumber.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            return ROWorkOrderNumber.GetROWorkOrderNumber(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "WorkOrderNumber"; }
        }
		
        protected override string FetchSprocName
        {
            // Name of the stored procedure used to fill the lookup; it must exist in the database.
            get { return "SelectWorkOrderNumbers"; }
        }

        #endregion				// Required

	    #region Suggested
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Only a WorkOrderNumber can be turned into a read-only lookup entry; any other type
            // returns null.
            if (updatedObject is WorkOrderNumber)
                return ROWorkOrderNumber.NewROWorkOrderNumber(updatedObject as WorkOrderNumber);
            return null;
        }
		#endregion				// Suggested

        #endregion				// Bacchus Framework Methods
}
}
