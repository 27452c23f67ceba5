/*
 * Provides a read-only lookup list of ROApprovalResponse items. An instance is either created
 * empty or obtained through Session2 with a default criteria or a condition-based criteria. The
 * overrides supply what describes the fetch: the selected fields, the stored procedure
 * "SelectApprovalResponses", the "ApprovalResponse" fetch context and a per-row factory that turns
 * each reader row into an ROApprovalResponse.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	using System;
	using System.Data.SqlTypes;
	using CSLA;
	using CSLA.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes; 
	using OblaVo.Bacchus.BusinessObjects.Administration;
	using OblaVo.Bacchus.BusinessObjects.CoreCommon;
	using OblaVo.Filters.Conditions;
	using OblaVo.QueryBuilder;
	using GotDotNet.ApplicationBlocks.Data;
	using System.Collections.Generic;
	using System.Reflection;	using OblaVo.Bacchus.Security.Common;
	using OblaVo.CSLAUtils.Session;
	
	
    [Serializable]
    public class ApprovalResponseLookupList : BacchusLookupCollectionBase
    {
        #region Factory Methods

        private ApprovalResponseLookupList() { }

        #endregion

        #region Indexers
        /// <summary>
        /// Indexer for the collection
        /// </summary>
        /// <param name="index">The index of the item to return</param>
        /// <returns>The item for the specified index</returns>
        public ROApprovalResponse this[int index]
        {
            get
            {
                // The `as` cast yields null for an element that is not an ROApprovalResponse,
                // while an index outside the list throws from List.
                return (List[index] as ROApprovalResponse);
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Builds an empty list without touching the data store.
        /// </summary>
        public static ApprovalResponseLookupList NewApprovalResponseLookupList()
        {
            return new ApprovalResponseLookupList();
        }

        public static ApprovalResponseLookupList GetApprovalResponseLookupList()
        {
            // Loads every approval response through Session2; if the returned list is not of this
            // type, the `as` cast gives null.
            return Session2.Instance().GetList(new DefaultCriteria(typeof(ApprovalResponseLookupList))) as ApprovalResponseLookupList;
        }
        
        public static ApprovalResponseLookupList GetApprovalResponseLookupList(Condition condition)
        {
            // Same route as the parameterless overload, but the given condition is wrapped in a
            // DynamicCriteria so only matching responses are loaded.
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ApprovalResponseLookupList))) as ApprovalResponseLookupList;
        }

        #endregion
        #region Implementation of ROCollectionBase members
        /// <summary>
        /// Overridden IsHierarchical method
        /// </summary>
        public override bool IsHierarchical
        {
            // Responses form a flat list with no parent-child nesting.
            get { return false; }
        }

        protected override FieldCollection GetSelectFields()
        {
            return ROApprovalResponse.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // The textBased flag is passed unchanged to the item factory, which picks how the row
            // is read.
            return ROApprovalResponse.GetROApprovalResponse(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "ApprovalResponse"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectApprovalResponses"; }
        }
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            throw new NotImplementedException("Method is not implemented in this class");
        }
        #endregion
    }
}
