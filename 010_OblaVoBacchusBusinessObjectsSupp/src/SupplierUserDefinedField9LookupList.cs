/*
 * Holds read-only ROSupplierUserDefinedField9 entries for lookups. Session2 loads it whole through
 * DefaultCriteria or filtered through DynamicCriteria, and each list is registered to the
 * "SupplierUserDefinedField9" channel before it is handed out. Rows are built by PopulateROObject
 * using the read-only type's select fields. After an editable SupplierUserDefinedField9 is
 * updated, NewROFromRootObject converts it to a read-only entry and returns null for any other
 * type.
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
	/// Summary description for SupplierUserDefinedField9LookupList as ReadOnly list
	/// </summary>
	[Serializable]
	public class SupplierUserDefinedField9LookupList : BacchusLookupCollectionBase
	{
        #region Constructors
        /// <summary>
        /// Private, so every list goes through a factory method and gets registered to the channel.
        /// </summary>
        private SupplierUserDefinedField9LookupList() { }
        #endregion

        #region Business Methods

        /// <summary>
        /// The as-cast returns null for an entry of another type.
        /// </summary>
        public ROSupplierUserDefinedField9 this[int index]
        {
            get
            { return base.List[index] as ROSupplierUserDefinedField9; }
        }

        /// <summary>
        /// Scans entries in order and returns the first whose ID matches, or null if none does; the
        /// cost is linear in list size.
        /// </summary>
        public ROSupplierUserDefinedField9 ROSupplierUserDefinedField9ByID(int ID)
        {
            foreach (ROSupplierUserDefinedField9 sup in this.List)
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
        /// Creates a new list of SupplierUserDefinedField9LookupList
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField9LookupList NewSupplierUserDefinedField9LookupList()
        {
            SupplierUserDefinedField9LookupList list = new SupplierUserDefinedField9LookupList();
            list.RegisterToChannel("SupplierUserDefinedField9");
            return list;
        }

        /// <summary>
        /// Retrieves all of the SupplierUserDefinedField9LookupList
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField9LookupList GetSupplierUserDefinedField9LookupList()
        {
            // DefaultCriteria carries no condition, so this is the unfiltered load.
            SupplierUserDefinedField9LookupList list = Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(SupplierUserDefinedField9LookupList))) as SupplierUserDefinedField9LookupList;
            list.RegisterToChannel("SupplierUserDefinedField9");
            return list;
        }

        /// <summary>
        /// Retrieves the SupplierUserDefinedField9LookupList that satisfy the passed in condition
        /// </summary>
        /// <returns></returns>
        public static SupplierUserDefinedField9LookupList GetSupplierUserDefinedField9LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // DynamicCriteria passes the caller's condition through; the result joins the same
            // channel as the full list.
            SupplierUserDefinedField9LookupList list = Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof(SupplierUserDefinedField9LookupList))) as SupplierUserDefinedField9LookupList;
            list.RegisterToChannel("SupplierUserDefinedField9");
            return list;
        }

        #endregion

        #region DAL access methods

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields() { return ROSupplierUserDefinedField9.GetSelectProperties(); }
        /// <summary>
        /// The textBased flag is forwarded unchanged to the read-only item's reader overload.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased) { return ROSupplierUserDefinedField9.GetROSupplierUserDefinedField9(reader, textBased); }

        #endregion

		#region DynamicCriteriaBase Overrides

		/// <summary>
		/// The base fetch logic reads FetchContext and FetchSprocName, so editing either changes
		/// what is loaded.
		/// </summary>
		protected override string FetchContext
		{
			get
			{
				return "SupplierUserDefinedField9";
			}
		}

		protected override string FetchSprocName
		{
			get
			{
				return "SelectSupplierUserDefinedField9s";
			}
		}

		#endregion
        #region BusinessListBase Overrides

        /// <summary>
        /// Only an updated SupplierUserDefinedField9 yields a read-only entry; any other type
        /// yields null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is SupplierUserDefinedField9)
                return ROSupplierUserDefinedField9.NewROSupplierUserDefinedField9(updatedObject as SupplierUserDefinedField9);
            else
                return null;
        }

        #endregion
    }
}
