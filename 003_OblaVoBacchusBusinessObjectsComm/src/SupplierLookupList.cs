/*
 * A read-only lookup list of supplier summaries. The fetch context, procedure name, select fields
 * and row reader for the loading base class come from the overrides here, with each row becoming
 * an ROSupplier. The Get factories load through Session2.GetList, using criteria that name this
 * type, optionally with a condition. Every factory that returns a list registers it on the
 * "Supplier" channel. NewROFromRootObject turns a saved object that implements ISupplierSummary
 * into a new entry. Paged loading also goes through Session2, handing pages to a callback instead
 * of returning a list.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Read-only list of <see cref="ROSupplier"/> objects.
	/// </summary>
	[Serializable]
	public class SupplierLookupList : BacchusLookupCollectionBase
	{
        #region Overrides
        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROSupplier.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
        {
           return ROSupplier.GetROSupplier(reader, textBased);
        }
        #endregion

        #region Properties
        protected override string FetchContext
        {
            get { return "Supplier"; }
        }

        protected override string FetchSprocName
        {
            get{return "SelectSuppliers";}
        }
        #endregion

		private SupplierLookupList()
		{
		    /* require use of factory methods */
        }

	    /// <summary>
        /// Gets the ROSupplier at a certain index.
        /// </summary>
        public ROSupplier this[int index]
        {
            get 
            { 
                // The as-cast gives null instead of throwing when the entry is not an ROSupplier.
                return List[index] as ROSupplier;
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry with a matching ID, or null if none matches.
        /// </summary>
        public ROSupplier ROSupplierByID(int ID)
        {
            foreach (ROSupplier entity in List)
            {
                if (entity.ID == ID) return entity;
            }
            return null;
        }

		#region Factory Methods
	    /// <summary>
	    /// Objects that do not implement ISupplierSummary give null.
	    /// </summary>
	    protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
	    {
	        if (updatedObject is ISupplierSummary)
	        {
	            return (ROSupplier.NewROSupplier(updatedObject as ISupplierSummary));

	        }
	        return null;
	    }

	    /// <summary>
		/// Static method to create a new child list
		/// </summary>
		public static SupplierLookupList NewSupplierLookupList()
		{
			// The new list is empty; nothing is fetched.
			SupplierLookupList returnEntity = new SupplierLookupList();
			returnEntity.RegisterToChannel("Supplier");
            return returnEntity;
        }

        /// <summary>
        /// Creates an empty instance of the same concrete type.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new SupplierLookupList();
        }

	    /// <summary>
		/// Static method to return all list entries
		/// </summary>
		/// <returns>List of <see cref="ROSupplier"/> objects derived from this collection</returns>
		public static SupplierLookupList GetSupplierLookupList()
		{
            SupplierLookupList result =
                (SupplierLookupList)CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(SupplierLookupList)));

            result.RegisterToChannel("Supplier");
		    return result;
		}

        /// <summary>
        /// Filters on "Supplier.ID = id", with the id passed as text.
        /// </summary>
        public static SupplierLookupList GetSupplierLookupList(int id)
        {
            SupplierLookupList returnVal =  CSLAUtils.Session.Session2.Instance().GetList
                (
                    new DynamicCriteria(new SimpleCondition("Supplier.ID", "=", id.ToString()), typeof(SupplierLookupList))
                ) as SupplierLookupList;
            returnVal.RegisterToChannel("Supplier");
            return returnVal;
        }

	    public static SupplierLookupList GetSupplierLookupList(Condition condition)
        {
            SupplierLookupList returnVal = CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(SupplierLookupList))) as SupplierLookupList;
            returnVal.RegisterToChannel("Supplier");
            return returnVal;
		}

        /// <summary>
        /// Pairs with EndPageSupplierLookupList, which must get the IAsyncResult returned here.
        /// </summary>
        public static IAsyncResult BeginPageSupplierLookupList(Condition condition, CSLAUtils.Session.ListPagedCallback listPaged, AsyncCallback callback, Object state)
        {
            return CSLAUtils.Session.Session2.Instance().BeginPageList(new DynamicCriteria(condition, typeof(SupplierLookupList)), listPaged, callback, state);
        }

        public static void EndPageSupplierLookupList(IAsyncResult ar)
        {
            CSLAUtils.Session.Session2.Instance().EndPageList(ar);
        }

        /// <summary>
        /// Routine to get a page from a datasource.
        /// </summary>
        public static void PageSupplierLookupList(Condition condition, CSLAUtils.Session.ListPagedCallback listPaged, AsyncCallback callback, Object state)
        {
            // Pages go to listPaged together with state.
            CSLAUtils.Session.Session2.Instance().PageList(new DynamicCriteria(condition, typeof(SupplierLookupList)), listPaged, state);
        }
		#endregion
	}
}
