/*
 * Editable list of supplier categories that ManagedListBase fills through the overrides here. The
 * selected fields come from SupplierCategory, each reader row becomes a SupplierCategory, and the
 * fetch context is "SupplierCategory". Every list returned by a factory is registered on the
 * SupplierCategory channel. Tree population fetches children by filtering on the parent ID path,
 * where -1 stands for top-level categories whose parent is null.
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
    public class SupplierCategoryList : ManagedListBase
	{
		#region Construction and Initialisation
		private SupplierCategoryList()
		{
			// Prevent direct Creation
		}

		public SupplierCategory this[int index]
		{
			get {return List[index] as SupplierCategory;}
		}

		public void Add(SupplierCategory supplierCategory)
		{
            base.Add(supplierCategory);
			
		}
		
		public void Remove(SupplierCategory supplierCategory)
		{
			base.Remove(supplierCategory);
		}

        public bool Contains(SupplierCategory item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// GetNewList also goes through here, so new lists are registered on the channel as well.
        /// </summary>
        public static SupplierCategoryList
		NewSupplierCategoryList()
		{
			SupplierCategoryList result = new SupplierCategoryList();
			result.RegisterToChannel("SupplierCategory");
			return result;
        }

        public static SupplierCategoryList
            GetSupplierCategoryList()
        {
            return GetSupplierCategoryList(null);
        }

        /// <summary>
        /// Fetches through Session2 with the condition in a DefaultCriteria, then registers the
        /// result on the channel.
        /// </summary>
        public static SupplierCategoryList
            GetSupplierCategoryList(Condition searchCondition)
        {
            SupplierCategoryList result = Session2.Instance().GetList(
                   new DefaultCriteria(searchCondition, typeof(SupplierCategoryList))) as SupplierCategoryList;
            result.RegisterToChannel("SupplierCategory");
            return result;           
        }
		#endregion
		
		
		#region Implementation of ManagedListBase
		            
        /// <summary>
        /// Returns a new category without adding it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return SupplierCategory.NewSupplierCategory();
        }
		
		protected override FieldCollection GetSelectFields()
		{
			return SupplierCategory.GetSelectProperties();
		}
		
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return SupplierCategory.GetSupplierCategory(reader);
		}
		
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewSupplierCategoryList();
		}
		
		protected override string GetFetchContext()
		{
			return "SupplierCategory";
		}
		#endregion

        #region Implementation of IBacchusTreePopulatableList

        /// <summary>
        /// The children of an item are the categories whose parent ID equals that item's ID.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetSupplierCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        /// <summary>
        /// -1 selects categories with a null parent ID; any other value matches by equality, so 12
        /// selects categories whose parent is 12.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
            {
                return GetSupplierCategoryList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetSupplierCategoryList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
        #endregion
	}
}
