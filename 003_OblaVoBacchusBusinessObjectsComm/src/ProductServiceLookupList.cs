/*
 * Provides a read-only lookup list of product or service entries, filled through the session from
 * the SelectProductServices procedure over ProductServiceView. Each factory that returns a list
 * registers it on the "ProductService" channel, the same name ProductServicesList uses.
 * NewROFromRootObject turns an updated ProductService into its read-only form. FetchChildren
 * appends one level of entries to an existing list. The async and paged methods deliver results
 * through callbacks instead of returning a list.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using CSLA;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Session = OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// SelfLoadReadOnlyListBase
    /// </summary>
    [Serializable]
	public partial class ProductServiceLookupList : BacchusLookupCollectionBase
	{
        #region Privates
        private ProductServiceLookupList() { /* require use of factory methods */ }
        
        #endregion
        #region indexer
        /// <summary>
        /// Hides the base indexer to return items typed as ROProductService.
        /// </summary>
        public new ROProductService this[int index]
        {
            get { return List[index] as ROProductService; }
        }
        #endregion
        
        #region IBacchusLookup Members

        /// <summary>
        /// A parentID of 0 or more becomes an equality test, while -1 or any other negative value
        /// asks for entries with no parent. For example, 7 gives ParentID = 7 and -1 gives ParentID
        /// IsNull. The matches are fetched into a separate list and added one by one, so items
        /// already here stay.
        /// </summary>
        public override void FetchChildren(int parentID)
        {
            SimpleCondition condition = new SimpleCondition("ProductServiceView.ParentID");
            if (parentID > -1)
            {
                condition.Code = Filters.Conditions.Operator.Equals;
                condition.Values.Add(parentID);
            }
            else
            {
                condition.Code = Filters.Conditions.Operator.IsNull;
            }
            ProductServiceLookupList tempList = ProductServiceLookupList.GetProductServiceLookupList(condition);
            foreach (ROProductService obj in tempList)
            {
                this.Add(obj);
            }
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Creates an empty list and registers it on the channel without fetching anything.
        /// </summary>
        public static ProductServiceLookupList NewProductServiceLookupList()
        {
            ProductServiceLookupList roList = new ProductServiceLookupList();
            roList.RegisterToChannel("ProductService");
            return roList;
        }

        public static ProductServiceLookupList GetProductServiceLookupList()
        {
            ProductServiceLookupList roList = (ProductServiceLookupList)(Session.Session2.Instance().GetList(new DefaultCriteria(typeof(ProductServiceLookupList))));
            roList.RegisterToChannel("ProductService");
            return roList;
        }

        public static ProductServiceLookupList GetProductServiceLookupList(Condition condition)
        {
            ProductServiceLookupList roList = Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ProductServiceLookupList))) as ProductServiceLookupList;
            roList.RegisterToChannel("ProductService");
            return roList;
        }

        /// <summary>
        /// Filters on ProductServiceView.ID equal to id, which is passed as text.
        /// </summary>
        public static ProductServiceLookupList GetProductServiceLookupList(int id)
        {
            ProductServiceLookupList roList = Session.Session2.Instance().GetList(
                new DynamicCriteria(new SimpleCondition("ProductServiceView.ID", "=", id.ToString()), typeof(ProductServiceLookupList)))
                as ProductServiceLookupList;
            roList.RegisterToChannel("ProductService");
            return roList;
        }
        #endregion

        #region Async Factory Methods
        /// <summary>
        /// Hands the condition, listPaged, callback and state to the session's BeginPageList. Each
        /// call is paired with EndPageProductServiceLookupList on the returned IAsyncResult.
        /// </summary>
        public static IAsyncResult BeginPageProductServiceLookupList(Condition condition, Session.ListPagedCallback listPaged, AsyncCallback callback, object state)
        {
            return Session.Session2.Instance().BeginPageList(
                new DynamicCriteria(condition, typeof(ProductServiceLookupList)), listPaged, callback, state);
        }

        public static void EndPageProductServiceLookupList(IAsyncResult ar)
        {
            Session.Session2.Instance().EndPageList(ar);
        }

        /// <summary>
        /// The same paging request without an IAsyncResult.
        /// </summary>
        public static void PageProductServiceLookupList(Condition condition, Session.ListPagedCallback listPaged, object state)
        {
            Session.Session2.Instance().PageList(
                new DynamicCriteria(condition, typeof(ProductServiceLookupList)), listPaged, state);
        }
        #endregion
        
        #region BacchusLookupCollectionBase members

        /// <summary>
        /// Reuses the read-only item's field list, so the query and PopulateROObject agree on the
        /// columns.
        /// </summary>
        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROProductService.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROProductService.GetROProductService(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "ProductServiceView"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectProductServices"; }
        }

        #endregion
        #region ManagedReadOnlyList members

        /// <summary>
        /// Only a ProductService update produces an item; any other type returns null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is ProductService)
                return ROProductService.NewROProductService((updatedObject as ProductService));
            return null;
        }

        /// <summary>
        /// Returns an empty list that, unlike the public factories, is not registered on a channel.
        /// </summary>
        protected override  BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new ProductServiceLookupList();
        }
        #endregion
	}
    
}
