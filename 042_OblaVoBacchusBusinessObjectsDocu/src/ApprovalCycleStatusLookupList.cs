/*
 * Read-only lookup list of approval cycle statuses, filled by the base lookup class through the
 * hooks given here. Those hooks supply the select fields and the row-to-object conversion from
 * ROApprovalCycleStatus, plus the fetch context name and the stored procedure name. The Get
 * factories load through the session, either unfiltered with DefaultCriteria or filtered by a
 * Condition through DynamicCriteria. NewApprovalCycleStatusLookupList returns an empty instance
 * without touching the database.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class ApprovalCycleStatusLookupList : BacchusLookupCollectionBase
    {
        // prevent uncontrolled instantiation of this instance
        private ApprovalCycleStatusLookupList() { }


        #region List

        /// <summary>
        /// Casts the untyped list entry to ROApprovalCycleStatus.
        /// </summary>
        public ROApprovalCycleStatus this[int index]
        {
            get
            {
                return (ROApprovalCycleStatus)List[index];
            }
        }

        /// <summary>
        /// Typed wrapper that only forwards to the base Contains.
        /// </summary>
        public bool Contains(ROApprovalCycleStatus item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Factory Methods

        public static ApprovalCycleStatusLookupList NewApprovalCycleStatusLookupList()
        {
            return new ApprovalCycleStatusLookupList();
        }

        public static ApprovalCycleStatusLookupList GetApprovalCycleStatusLookupList()
        {
            return Session2.Instance().GetList(new DefaultCriteria(typeof(ApprovalCycleStatusLookupList))) as ApprovalCycleStatusLookupList;
        }

        /// <summary>
        /// The Condition is wrapped with the list type in DynamicCriteria; the as cast yields null
        /// if the session returns another type.
        /// </summary>
        public static ApprovalCycleStatusLookupList GetApprovalCycleStatusLookupList(Condition condition)
        {
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ApprovalCycleStatusLookupList))) as ApprovalCycleStatusLookupList;
        }
        #endregion

        #region Factory Properties
        /// <summary>
        /// Always false: the statuses form a flat list.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Defines the select statement used to retrieve the objects.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROApprovalCycleStatus.GetSelectProperties();
        }

        /// <summary>
        /// Defines how to create an object given a safeDataReader, and the text based flag.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROApprovalCycleStatus.GetROApprovalCycleStatus(reader, textBased);
        }

        /// <summary>
        /// The FetchContext to use to log in.
        /// </summary>
        protected override string FetchContext
        {
            get
            {
                return "ApprovalCycleStatus";
            }
        }

        /// <summary>
        /// The SPROC used to fetch the list.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectApprovalCycleStatuses"; }
        }

        /// <summary>
        /// Throws on every call, so this list cannot build an entry from an updated root object.
        /// </summary>
        protected override IReferenceItem  NewROFromRootObject(BacchusBusinessBase  updatedObject)
        {
 	        throw new NotImplementedException("Method is not implemented in this class");
        }
        #endregion
    }
}
