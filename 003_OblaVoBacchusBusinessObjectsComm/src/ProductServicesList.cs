/*
 * Holds an editable managed list of ProductService objects, loaded through the session with a
 * condition and registered on the "ProductService" channel. The base class drives loading through
 * the overrides here. GetSelectFields supplies ProductService's column list, and PopulateObject
 * reads each row by position. The DoFetchChildren overloads build the parent filters that fetch
 * one level of the hierarchy.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using CSLA;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Filters.Conditions;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// BusinessListBase
    /// </summary>
    [Serializable]
	public partial class ProductServicesList : ManagedListBase
	{
        #region Privates Methods
        private ProductServicesList() { /* require use of factory methods */ }
        #endregion
        #region indexer
        public new ProductService this[int index]
        {
            get { return List[index] as ProductService; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Add and Remove only narrow the base methods to ProductService.
        /// </summary>
        public void Add(ProductService productService)
        {
            base.Add(productService);
        }
        
        public void Remove(ProductService productService)
        {
            base.Remove(productService);
        }
        #endregion
        #region Factory methods

        public static ProductServicesList NewProductServicesList()
        {
            ProductServicesList newList = new ProductServicesList();
            newList.RegisterToChannel("ProductService");
            return newList;
        }

        /// <summary>
        /// Passes a null condition to the overload below.
        /// </summary>
        public static ProductServicesList GetProductServicesList()
        {
            return GetProductServicesList(null);
        }

        public static ProductServicesList GetProductServicesList(Condition condition)
        {
            ProductServicesList newList = Session.Session2.Instance().GetList(new DefaultCriteria(condition, typeof(ProductServicesList))) as ProductServicesList;
            newList.RegisterToChannel("ProductService");
            return newList;
        }
        #endregion

        #region Managed List Base Members
		
        /// <summary>
        /// Creates a ProductService with a session ID but does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return ProductService.NewProductService();
        }
		
      
        #endregion
        #region Static fields method

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ProductService.GetSelectProperties();
        }
        #endregion

        #region BacchusBusinessBase2 members

        /// <summary>
        /// Uses the index-based reader factory, so the query must select the columns of
        /// GetSelectFields in order.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return ProductService.GetProductService(reader);
        }
        #endregion
        #region BacchusRootCollectionBase members

        /// <summary>
        /// Returns a new list that is already registered on the channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewProductServicesList();
        }

        protected override string GetFetchContext()
        {
            return "ProductServiceView";
        }

        /// <summary>
        /// Filters on the base's parent-ID path equal to the given item's ID.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetProductServicesList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        /// <summary>
        /// Only exactly -1 means root entries and becomes an IsNull test on the parent-ID path. Any
        /// other value, including other negatives, filters ProductServiceView.ParentID by equality;
        /// for example, 4 gives ParentID = 4.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
                return GetProductServicesList(new SimpleCondition(GetParentIDPath(), Filters.Conditions.Operator.IsNull));
            return GetProductServicesList(new SimpleCondition("ProductServiceView.ParentID", "=", parentID));
        }
        #endregion
	}
}
