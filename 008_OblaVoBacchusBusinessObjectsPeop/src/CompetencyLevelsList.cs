/*
 * Editable managed list of CompetencyLevel objects, obtained only through its factories because
 * the constructor is private. Each factory registers the list on the "CompetencyLevel" channel.
 * Loaded lists come from the session with a DefaultCriteria carrying an optional search condition.
 * The typed indexer, Add, Remove and Contains narrow the base collection to CompetencyLevel. The
 * overrides tell the base how to select fields, build each item from a reader, and create new
 * items or lists.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// A node Type list
    /// </summary>
    [Serializable]
    public class CompetencyLevelsList : ManagedListBase
    {
        #region Constructors

        private CompetencyLevelsList()
        {
            // prevent direct creation
            // must use factory methods
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns a new, empty collection
        /// </summary>
        public static CompetencyLevelsList NewCompetencyLevelsList()
        {
            CompetencyLevelsList collection = new CompetencyLevelsList();
            collection.RegisterToChannel("CompetencyLevel");
            return collection;
        }

        /// <summary>
        /// Returns a column-named collection of types
        /// </summary>
        public static CompetencyLevelsList GetCompetencyLevelsList()
        {
            // Passes a null search condition to the overload below.
            return GetCompetencyLevelsList(null);
        }

        /// <summary>
        /// Returns a column-named collection of types
        /// </summary>
        public static CompetencyLevelsList GetCompetencyLevelsList(Condition searchCondition)
        {
            CompetencyLevelsList collection = Session2.Instance().GetList(new DefaultCriteria(searchCondition,  typeof(CompetencyLevelsList))) as CompetencyLevelsList;
            collection.RegisterToChannel("CompetencyLevel");
            return collection;
        }
        #endregion

        #region Collection Methods

        public CompetencyLevel this[int index]
        {
            // Returns null instead of throwing when the stored item is not a CompetencyLevel.
            get { return List[index] as CompetencyLevel; }
        }

        public void Add(CompetencyLevel type)
        {
            base.Add(type);
        }

        public void Remove(CompetencyLevel type)
        {
            base.Remove(type);
        }

        public bool Contains(CompetencyLevel type)
        {
            return base.Contains(type);
        }

        public override ManagedListItemBase AddNew()
        {
            // Creates a fresh level with a new session ID but does not insert it into this list.
            return CompetencyLevel.NewCompetencyLevel();
        }

        #endregion

        #region Method Overrides

        protected override FieldCollection GetSelectFields()
        {
            return CompetencyLevel.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return CompetencyLevel.GetCompetencyLevel(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the factory, so the new list is also registered on the channel.
            return NewCompetencyLevelsList();
        }

        protected override string GetFetchContext()
        {
            return "CompetencyLevel";
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Neither DoFetchChildren overload uses its parent argument. Both return a freshly
            // loaded full list from the parameterless factory.
            return GetCompetencyLevelsList();
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            return GetCompetencyLevelsList();
        }
        #endregion
    }
}
