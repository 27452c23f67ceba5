using Session = OblaVo.CSLAUtils.Session.Session2;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;

    /// <summary>
    /// Auto generated root collection class that use the admin tool to create class and stored procedures.
    /// It inherits ManagedList collections in the BacchusBusinessObjects assembly.
    /// </summary>
    [Serializable()]
    public class WorkOrderNumberList : Common.ManagedListBase
    {
        #region Instantiation
        /// <summary>
        /// Private so that instances come only from the factory methods, which also register the
        /// list to its channel.
        /// </summary>
        private WorkOrderNumberList() { }
		#endregion				// Instantiation
 
		#region Properties 
		/// <summary>
        /// Indexer points to the array of WorkOrderNumber.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public WorkOrderNumber this[int index]
		{	
			get 
			{
				// Throws InvalidCastException if the underlying list holds anything other than a
				// WorkOrderNumber.
				return ((WorkOrderNumber)List[index]);
			}
		}

		/// <summary>
        /// Adds a WorkOrderNumber to the list.
		/// </summary>
		/// <param name="workOrderNumber"></param>
		public void Add(WorkOrderNumber workOrderNumber)
		{
			base.Add(workOrderNumber);
		}

		/// <summary>
        /// Removes a WorkOrderNumber from the list.
		/// </summary>
		/// <param name="workOrderNumber"></param>
		public void Remove(WorkOrderNumber workOrderNumber)
		{
			base.Remove(workOrderNumber);
		}

		/// <summary>
        /// Determines whether the list contains the specified WorkOrderNumber.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Contains(WorkOrderNumber item)
		{
			return base.Contains(item);
		}

		/// <summary>
        /// Creates a new instance of WorkOrderNumberList class. 
		/// </summary>
		/// <returns>
        /// An instance of WorkOrderNumberList object.
		/// </returns>
        public static WorkOrderNumberList NewWorkOrderNumberList()
		{
			WorkOrderNumberList lList = new WorkOrderNumberList();
			// Registering to the "WorkOrderNumber" channel must happen on every path that hands
			// out a list, or it will not hear changes published on that channel.
			lList.RegisterToChannel("WorkOrderNumber");
			return lList;
		}

		/// <summary>
        /// Creates a new instance of WorkOrderNumberList class with no search condition.
		/// </summary>
		/// <returns>
        /// An instance of WorkOrderNumberList class with no search condition.
		/// </returns>
        public static WorkOrderNumberList GetWorkOrderNumberList()
        {
            // A null condition asks the session for every work order number with no filter.
            return GetWorkOrderNumberList(null);
        }

        /// <summary>
        /// Creates a new instance of WorkOrderNumberList class with search condition.
        /// </summary>
        /// <returns>
        /// An instance of WorkOrderNumberList class with search condition.
        /// </returns>
        public static WorkOrderNumberList GetWorkOrderNumberList(Filters.Conditions.Condition searchCondition)
        {
            // The "as" cast yields null if the session returns a different type, and the next line
            // would then throw NullReferenceException.
            WorkOrderNumberList lList = Session.Instance().GetList
                (
                    new Common.BacchusRootCollectionBase2.DefaultCriteria(searchCondition, typeof(WorkOrderNumberList))
                )
                as WorkOrderNumberList;

            // Lists that come back from the session are registered too, the same as new ones.
            lList.RegisterToChannel("WorkOrderNumber");
            return lList;
        }

		#endregion 				// Properties

        #region Bacchus Framework Methods

        #region Suggested
        public override Common.ManagedListItemBase AddNew()
		{
			// Returns a new item without adding it to this list; the caller has to add it.
			return WorkOrderNumber.NewWorkOrderNumber();
		}

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return WorkOrderNumber.GetSelectProperties();
        }

        protected override Common.BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
        {
			return WorkOrderNumber.GetWorkOrderNumber(reader);
        }

        protected override Common.BacchusRootCollectionBase2 GetNewList()
        {
            return NewWorkOrderNumberList();
        }

        protected override string GetFetchContext()
        {
            // Must stay in step with the channel name and with the fetch context in
            // WorkOrderNumberLookupList.
            const string kFetchContext = "WorkOrderNumber";
            return kFetchContext;
        }

        protected override System.Collections.IList DoFetchChildren(Common.IReferenceItem parentItem)
        {
            return GetWorkOrderNumberList(new Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override Common.ManagedListBase DoFetchChildren(int parentID)
        {
            // A parent ID of -1 selects root items, meaning those whose parent ID is null, and not
            // a parent with ID -1.
            if (parentID == -1)
            {
                return GetWorkOrderNumberList(new Filters.Conditions.SimpleCondition(GetParentIDPath(), Filters.Conditions.Operator.IsNull));
            }
            else
            {
                return GetWorkOrderNumberList(new Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
    
    	#endregion				// Suggested

    	#endregion				// Bacchus Framework Methods
}
}
