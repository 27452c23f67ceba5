/*
 * Read-only, flat lookup list of copy types for copy holders, holding ROCopyholderCopyType items.
 * The static getters ask the session's GetList for the list, with default criteria or a filter
 * condition. The overrides supply the select fields, stored procedure name, fetch context and the
 * conversion of each reader row into an item.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// CopyholderCopyTypeLookupList class.
    /// </summary>
    [Serializable()]
    public class CopyholderCopyTypeLookupList : BacchusLookupCollectionBase
    {

        #region IsHierarchical

        public override bool IsHierarchical
        {
            // False marks the list as flat, with no parent-child levels.
            get { return false; }
        }

        #endregion

        #region Accessors

        public ROCopyholderCopyType this[int index]
        {
            // Uses as, so an entry of another type comes back as null instead of throwing.
            get { return this.List[index] as ROCopyholderCopyType; }
        }

        #endregion Accessors

        #region Factory Methods

        /// <summary>
        /// NewCopyholderCopyTypeLookupList
        /// </summary>
        public static CopyholderCopyTypeLookupList NewCopyholderCopyTypeLookupList()
        {
            return new CopyholderCopyTypeLookupList();
        }

        /// <summary>
        /// GetCopyholderCopyTypeLookupList
        /// </summary>
        public static CopyholderCopyTypeLookupList GetCopyholderCopyTypeLookupList()
        {
            // The result is cast with as, so a list of any other type comes back as null.
            return Session2.Instance().GetList(new DefaultCriteria(typeof(CopyholderCopyTypeLookupList))) as CopyholderCopyTypeLookupList;
        }

        public static CopyholderCopyTypeLookupList GetCopyholderCopyTypeLookupList(Condition condition)
        {
            // Same as the default getter, but the condition filters which copy types are returned.
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(CopyholderCopyTypeLookupList))) as CopyholderCopyTypeLookupList;
        }

        #endregion Factory Methods

        #region Constructors

        /// <summary>
        /// Create a new instance of a CopyholderCopyTypeLookupList.
        /// </summary>
        private CopyholderCopyTypeLookupList()
            : base() { }

        #endregion Constructors

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROCopyholderCopyType.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // Each row is turned into a read-only item, and textBased is passed on unchanged.
            return ROCopyholderCopyType.GetROCopyholderCopyType(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "CopyholderCopyType";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectCopyholderCopyTypes";
            }
        }

        /// <summary>
        /// NewROFromRootObject
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // This list cannot build entries from updated business objects, so any call throws
            // NotImplementedException.
            throw new NotImplementedException("Method is not implemented in this class");
        }
    }
}
