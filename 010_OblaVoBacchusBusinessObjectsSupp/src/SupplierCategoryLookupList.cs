/*
 * Read-only lookup list of supplier categories holding ROSupplierCategory entries. Its factories
 * fetch through Session2, either unfiltered with DefaultCriteria or filtered with DynamicCriteria,
 * and register the result on the SupplierCategory channel. The base collection builds entries from
 * reader rows through PopulateROObject, using the fields and stored procedure named here.
 * NewROFromRootObject turns an updated SupplierCategory into a read-only entry.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierCategoryLookupList : BacchusLookupCollectionBase
	{
		#region Construction and Initialisation
		private SupplierCategoryLookupList()
		{
            // Prevent direct creation
		}
		
		/// <summary>
		/// The as cast gives null when the entry is not an ROSupplierCategory.
		/// </summary>
		public ROSupplierCategory this[int index]
		{
			get {return List[index] as ROSupplierCategory;}
		}
		
		/// <summary>
		/// Creates an empty list and registers it on the channel without fetching.
		/// </summary>
		public static SupplierCategoryLookupList
			NewSupplierCategoryLookupList()
		{
			SupplierCategoryLookupList result = new SupplierCategoryLookupList();
			result.RegisterToChannel("SupplierCategory");
			return result;
        }

        public static SupplierCategoryLookupList
            GetSupplierCategoryLookupList()
        {
            SupplierCategoryLookupList result = Session2.Instance().GetList(
                    new DefaultCriteria(typeof(SupplierCategoryLookupList))) as SupplierCategoryLookupList;
            result.RegisterToChannel("SupplierCategory");
            return result;
        }

        public static SupplierCategoryLookupList
            GetSupplierCategoryLookupList(Condition condition)
        {
            SupplierCategoryLookupList result =  Session2.Instance().GetList(
                     new DynamicCriteria(condition, typeof(SupplierCategoryLookupList))) as SupplierCategoryLookupList;
            result.RegisterToChannel("SupplierCategory");
            return result;
        }
		
		#endregion
		
		
		#region Overrides of BacchusROCollectionBase
		
		protected override FieldCollection GetSelectFields()
		{
			return ROSupplierCategory.GetSelectProperties();
		}
		
        /// <summary>
        /// textBased is passed through unchanged to the read-only factory.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(
            SafeDataReader reader, bool textBased)
		{
            return ROSupplierCategory.GetROSupplierCategory(reader, textBased);
		}

        protected override string FetchContext { get { return "SupplierCategory"; }}

        protected override string FetchSprocName { get {return "SelectSupplierCategories"; }}
		
		/// <summary>
		/// Only a SupplierCategory yields an entry; any other updated type gives null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
            if (updatedObject is SupplierCategory)
                return ROSupplierCategory.NewROSupplierCategory(updatedObject
                    as SupplierCategory);
            else
                return null;
		}
		#endregion

    }
}
