/*
 * Typed list of AuditCategory items built on ManagedListBase. The static getters fetch through
 * Session2 with a DefaultCriteria holding an optional search condition, and each list they return,
 * like each one NewAuditCategoryList creates, is registered on the "AuditCategory" channel. The
 * overrides give the base class the select fields, the per-row item, new empty lists and the fetch
 * context, and the child lookups filter on the parent ID path.
 */
using System;
using System.Collections;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditCategoryList : ManagedListBase
    {
        #region private Constructor
        private AuditCategoryList(){}
        #endregion

        #region Public Properties

        public AuditCategory this[int index]
        {
            // Returns null when the item at that index is not an AuditCategory.
            get{ return List[index] as AuditCategory;}
        }

        #endregion 

        #region Public Methods

        public void Add( AuditCategory auditCategory )
        {
			// The cast makes the call resolve to the base Add for BacchusBusinessBase instead of
			// calling this method again.
			this.Add( (BacchusBusinessBase)auditCategory );
        }

        public void Remove( AuditCategory auditCategory )
        {
            // Cast to the base type so the base Remove runs rather than this overload.
            this.Remove( (BacchusBusinessBase)auditCategory );
        }

        public bool Contains( AuditCategory item )
        {
            // Cast to the base type so the base Contains runs rather than this overload.
            return this.Contains( (BacchusBusinessBase)item );
        }
        #endregion 
    
        #region Ineternal Methods

        public static AuditCategoryList NewAuditCategoryList()
        {
            AuditCategoryList item = new AuditCategoryList();
            // Registered on the same channel that the fetched lists use.
            item.RegisterToChannel( "AuditCategory" );
            return item;
        }

		public static AuditCategoryList GetAuditCategoryList()
		{
			// A null condition leaves the fetch unfiltered by search condition.
			return GetAuditCategoryList( null );
		}
        public static AuditCategoryList GetAuditCategoryList( Condition searchCondition )
        {
            AuditCategoryList returnObject =  Session2.Instance().GetList( new DefaultCriteria( searchCondition, typeof(AuditCategoryList) ) ) as AuditCategoryList;
            // Every fetched list is registered on the channel before it is returned.
            returnObject.RegisterToChannel( "AuditCategory" );
            return returnObject;
        }
        #endregion

        #region Overridden Functions

        public override ManagedListItemBase AddNew()
        {
            // Creates a new category with a fresh ID but does not add it to this list.
            return AuditCategory.NewAuditCategory();
        }

        protected override FieldCollection GetSelectFields()
        {
            return AuditCategory.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject( SafeDataReader reader )
        {
            // Builds each row's category through the position-based read of AuditCategory.Fetch.
            return AuditCategory.GetAuditCategory( reader );
        }
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewAuditCategoryList();
        }

        protected override string GetFetchContext()
        {
            return "AuditCategory";
        }

        /// <summary>
        /// The children that are going to be selected.
        /// Useful when generating a query statement.
        /// </summary>
        /// <param name="parentItem"> The parent item of this collection.</param>
        /// <returns> A filtered list of objects.</returns>
        protected override IList DoFetchChildren( IReferenceItem parentItem )
        {
            // Fetches the categories whose parent ID equals the given item's ID.
            return GetAuditCategoryList( new SimpleCondition( GetParentIDPath(), "=", parentItem.ID ) );
        }

		/// <summary>
		/// Used when fetching from database a list of children items.
        /// Useful when generating a query statement.
		/// </summary>
		/// <param name="parentID"> The parent id of the items being fetched.</param>
		/// <returns> Collection of managed list items.</returns>
		protected override ManagedListBase DoFetchChildren( int parentID )
		{
			// -1 selects top-level categories, whose parent ID is NULL; any other value matches it
			// exactly, so 5 fetches the children of category 5.
			if( parentID == -1 )
				return GetAuditCategoryList( new SimpleCondition( GetParentIDPath(), Operator.IsNull ) );
			else
				return GetAuditCategoryList( new SimpleCondition( GetParentIDPath(), "=", parentID ) );
		}
        #endregion
    }
}
