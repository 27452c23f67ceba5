/*
 * Provides a read-only lookup collection of audit category items, built only through static
 * factories. The fetch factories ask the Session2 singleton for a list matching default or
 * condition-based criteria, and every factory registers the result on the "AuditCategory" channel.
 * The overrides give the base collection its select fields, row mapping, fetch context, stored
 * procedure name and conversion of updated objects.
 */
using System;

using OblaVo.Filters.Conditions;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
    public class AuditCategoryLookupList : BacchusLookupCollectionBase
    {
        #region Constructor

        /// <summary>
        /// Private, so every instance comes from a factory below and is registered on the channel.
        /// </summary>
        private AuditCategoryLookupList()
        {}

        #endregion
        #region Accessors

        public ROAuditCategory this[Int32 index]
        {
            get
            {
                // The "as" cast yields null instead of throwing if the slot holds another type.
                return List[index] as ROAuditCategory;
            }
        }

        #endregion

        #region Factory Methods

        public static AuditCategoryLookupList NewAuditCategoryLookupList()
        {
            AuditCategoryLookupList result = new AuditCategoryLookupList();
            result.RegisterToChannel("AuditCategory");
            return result;
        }

        public static AuditCategoryLookupList GetAuditCategoryLookupList()
        {
            // If the session returns another type, the cast gives null and the next line throws.
            AuditCategoryLookupList result = Session2.Instance().GetList(new DefaultCriteria(typeof(AuditCategoryLookupList))) as AuditCategoryLookupList;

            result.RegisterToChannel("AuditCategory");

            return result;
        }

        public static AuditCategoryLookupList GetAuditCategoryLookupList(Condition condition)
        {
            AuditCategoryLookupList result = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(AuditCategoryLookupList))) as AuditCategoryLookupList;

            result.RegisterToChannel("AuditCategory");
            return result;
        }

        #endregion

        #region Overrides

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROAuditCategory.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            return ROAuditCategory.GetROAuditCategory(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "AuditCategory";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectAuditCategories";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any business object other than an AuditCategory yields null, so no read-only item is
            // built from it.
            if (updatedObject is AuditCategory)
            {
                return ROAuditCategory.NewROAuditCategory(updatedObject as AuditCategory);
            }
            else
            {
                return null;
            }
        }


        #endregion
    }
}
