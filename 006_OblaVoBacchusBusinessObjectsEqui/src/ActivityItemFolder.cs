/*
 * Defines a folder of activity items on top of the shared Folder type. It supplies the child
 * collections for published-to entries and related activity items, and adds a rule that folder
 * names are unique within a folder type. A new folder gets a Session2 ID and an empty published-to
 * collection, plus a related-objects collection only when it is dynamic. A loaded folder gets its
 * children through the FetchPublishedToItems and FetchRelatedObjects overrides.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ActivityItemFolder : Folder
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so registration runs before the ID and
        /// collections are set.
        /// </summary>
        private ActivityItemFolder(int ID, FolderType type)
            : this()
        {
            SetID(ID);
            InitialisePublishedToItems();

            mFolderType = type;
            if (mFolderType == FolderType.DynamicFolder)
                InitialiseRelatedObjects();
        }

        private ActivityItemFolder()
        {
            base.RegisterToObjects();
        }

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = ActivityItemFolderActivityItemsCollection.NewActivityItemFolderActivityItemsCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = ActivityItemFolderPublishedToItemsCollection.NewActivityItemFolderPublishedToItemsCollection();
        }


        public static FieldCollection GetSelectProperties()
        {
            return Folder.GetSelectProperties(typeof(ActivityItemFolder).Name);
        }

        /// <summary>
        /// The ID comes from Session2.NewID, and the type decides whether a related-items
        /// collection is created.
        /// </summary>
        public static ActivityItemFolder NewActivityItemFolder(FolderType type)
        {
            return new ActivityItemFolder(Session2.NewID, type);
        }

        public static ActivityItemFolder GetActivityItemFolder(int ID)
        {
            return (ActivityItemFolder)Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(ID, typeof(ActivityItemFolder)));
        }

        /// <summary>
        /// Builds an empty folder and fills it from the current reader row.
        /// </summary>
        internal static ActivityItemFolder GetActivityItemFolder(SafeDataReader reader)
        {
            ActivityItemFolder obj = new ActivityItemFolder();
            obj.Fetch(reader, false);
            return obj;
        }

        #region Data Objects

        protected override FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return ActivityItemFolderPublishedToItemsCollection.GetActivityItemFolderPublishedToItemsCollection(this);
        }
        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return ActivityItemFolderActivityItemsCollection.GetActivityItemFolderActivityItemsCollection(this);
        }
        #endregion

        #region Security
        
        /// <summary>
        /// Turns viewing on for every folder of this type; no other permission is set here.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        #endregion

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();

            // Skips the database count when Name already has a broken rule, for example when it is
            // empty or too long for the base rules.
            if (this.BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0)
                return;

            // Counts other folders with this name and the same folder type, excluding this ID; the
            // query is built on ActivityItemFolder names.
            RecordsCount count = RecordsCount.GetRecordsCount(new OblaVo.Filters.Conditions.Conjunction(
                ConditionUtils.GetUniqueNameCondition(typeof(ActivityItemFolder).Name, mName, this.ID),
                new OblaVo.Filters.Conditions.SimpleCondition(string.Format("{0}.FolderType", typeof(ActivityItemFolder).Name), OblaVo.Filters.Conditions.Operator.Equal, (int)mFolderType)),
                typeof(ActivityItemFolder).Name);
            // Broken when any other folder matches: a count of 1 means the name is taken for this
            // folder type, and a count of 0 clears the rule.
            this.BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", count.Count > 0);
        }
    }
}
