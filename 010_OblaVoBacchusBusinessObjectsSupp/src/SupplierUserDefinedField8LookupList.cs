/*
 * Holds read-only ROSupplierUserDefinedField8 entries for lookups. Session2 loads the list either
 * whole through DefaultCriteria or filtered through DynamicCriteria, and every list is registered
 * to the "SupplierUserDefinedField8" channel before it is returned. Each row is built by
 * PopulateROObject from the select fields of the read-only type. When an editable
 * SupplierUserDefinedField8 is updated, NewROFromRootObject turns it into a read-only entry and
 * returns null for any other type.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// Summary description for SupplierUserDefinedField8LookupList as ReadOnly list
	/// </summary>
	[Serializable]
	public class SupplierUserDefinedField8LookupList : BacchusLookupCollectionBase
	{
        #region Constructors
        /// <summary>
        /// Private, so lists exist only through the factory methods, which register them to the
        /// channel.
        /// </summary>
        private SupplierUserDefinedField8LookupList() { }
        #endregion

        #region Business Methods

        /// <summary>
        /// An entry of another type comes back as null instead of throwing.
        /// </summary>
        public ROSupplierUserDefinedField8 this[int index]
        {
            get
            { return base.List[index] as ROSupplierUserDefinedField8; }
        }

        /// <summary>
        /// A linear scan that returns the first entry whose ID matches and null when none does, so
        /// the cost grows with list size.
        /// </summary>
        public ROSupplierUserDefinedField8 ROSupplierUserDefinedField8ByID(int ID)
        {
            foreach (ROSupplierUserDefinedField8 sup in this.List)
            {
                if (sup.ID == ID)
                {
                    return sup;
                }
            }
            return null;
        }

        #endregion
		
        #region Factory Methods

        /// <summary>
        /// Creates a new list of SupplierUserDefinedField8LookupList
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField8LookupList NewSupplierUserDefinedField8LookupList()
        {
            SupplierUserDefinedField8LookupList list = new SupplierUserDefinedField8LookupList();
            list.RegisterToChannel("SupplierUserDefinedField8");
            return list;
        }

        /// <summary>
        /// Retrieves all of the SupplierUserDefinedField8LookupList
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField8LookupList GetSupplierUserDefinedField8LookupList()
        {
            // DefaultCriteria carries no condition, which is what distinguishes this load from the
            // filtered overload below.
            SupplierUserDefinedField8LookupList list = Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(SupplierUserDefinedField8LookupList))) as SupplierUserDefinedField8LookupList;
            list.RegisterToChannel("SupplierUserDefinedField8");
            return list;
        }

        /// <summary>
        /// Retrieves the SupplierUserDefinedField8LookupList that satisfy the passed in condition
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField8LookupList GetSupplierUserDefinedField8LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // DynamicCriteria carries the caller's condition to the fetch; the result is
            // registered to the same channel as the unfiltered list.
            SupplierUserDefinedField8LookupList list = Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof(SupplierUserDefinedField8LookupList))) as SupplierUserDefinedField8LookupList;
            list.RegisterToChannel("SupplierUserDefinedField8");
            return list;
        }

        #endregion

        #region DAL access methods

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields() { return ROSupplierUserDefinedField8.GetSelectProperties(); }
        /// <summary>
        /// Passes the textBased flag straight through to the read-only item's reader overload.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased) { return ROSupplierUserDefinedField8.GetROSupplierUserDefinedField8(reader, textBased); }

        #endregion

		#region DynamicCriteriaBase Overrides

		/// <summary>
		/// FetchContext and FetchSprocName are read by the base fetch logic; changing either string
		/// changes what that logic loads.
		/// </summary>
		protected override string FetchContext
		{
			get
			{
				return "SupplierUserDefinedField8";
			}
		}

		protected override string FetchSprocName
		{
			get
			{
				return "SelectSupplierUserDefinedField8s";
			}
		}

		#endregion
        #region BusinessListBase Overrides

        /// <summary>
        /// Rebuilds a read-only entry from an updated editable item of the matching type; for any
        /// other type it returns null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is SupplierUserDefinedField8)
                return ROSupplierUserDefinedField8.NewROSupplierUserDefinedField8(updatedObject as SupplierUserDefinedField8);
            else
                return null;
        }

        #endregion
    }
}
