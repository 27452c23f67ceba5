/*
 * Read-only lookup list of competency levels, filled with ROCompetencyLevel items. Every factory
 * registers the list on the "CompetencyLevel" channel before returning it, the same name
 * CompetencyLevelsList uses. Loading goes through the session with either a default or a
 * search-condition criteria. The overrides supply the select fields, the stored procedure name and
 * the per-row conversion, and NewROFromRootObject turns a quick-added CompetencyLevel into a
 * read-only entry.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// List type for quick add
    /// </summary>
    [Serializable]
    public class CompetencyLevelLookupList : BacchusLookupCollectionBase
    {
        private CompetencyLevelLookupList()
        {
        }

        /// <summary>
        /// Index property
        /// </summary>
        public new ROCompetencyLevel this[int index]
        {
            get { return List[index] as ROCompetencyLevel; }
        }

        #region Factory Methods

        public static CompetencyLevelLookupList NewCompetencyLevelLookupList()
        {
            var collection = new CompetencyLevelLookupList();
            collection.RegisterToChannel("CompetencyLevel");
            return collection;
        }

        public static CompetencyLevelLookupList GetCompetencyLevelLookupList()
        {
            // The unfiltered load uses DefaultCriteria, whereas the overload below wraps its
            // search condition in DynamicCriteria.
            CompetencyLevelLookupList collection =
                Session2.Instance().GetList(new DefaultCriteria(typeof(CompetencyLevelLookupList))) as
                CompetencyLevelLookupList;
            collection.RegisterToChannel("CompetencyLevel");
            return collection;
        }

        public static CompetencyLevelLookupList GetCompetencyLevelLookupList(Condition searchCondition)
        {
            CompetencyLevelLookupList collection =
                Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CompetencyLevelLookupList))) as
                CompetencyLevelLookupList;
            collection.RegisterToChannel("CompetencyLevel");
            return collection;
        }
        #endregion

        /// <summary>
        /// Does this type have the concept of node levels / hierarchical structures
        /// </summary>
        public override bool IsHierarchical
        {
            // Levels form a flat list here, with no parent/child nesting.
            get { return false; }
        }

        protected override FieldCollection GetSelectFields()
        {
            return ROCompetencyLevel.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed straight through, so the caller decides between reading by name
            // or by position.
            return ROCompetencyLevel.GetROCompetencyLevel(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "CompetencyLevel"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectCompetencyLevels"; }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            // Any other quick-added type yields null rather than an entry.
            if (quickAddedObject is CompetencyLevel)
                return ROCompetencyLevel.NewROCompetencyLevel(quickAddedObject as CompetencyLevel);

            return null;
        }
    }
}
