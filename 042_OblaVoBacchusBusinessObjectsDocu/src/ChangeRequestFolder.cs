/*
 * Defines the change request folder. New folders get an ID from Session2.NewID, a folder type and
 * empty child collections. Loaded folders are filled by the base Fetch, which calls
 * FetchPublishedToItems and FetchRelatedObjects to load their change-request-specific child
 * collections. CheckDelayedRules adds a name-uniqueness check after the base rules. ApplySecurity
 * sets viewing rights.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Filters.Conditions;

using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestFolder : Folder
    {
        #region Constructors

        /// <summary>
        /// Used by the reader factory. It only registers, leaving the child collections to the base
        /// Fetch.
        /// </summary>
        private ChangeRequestFolder()
        {
            RegisterToObjects();
        }

        /// <summary>
        /// Used only for new folders. The ID is set before the empty child collections are created.
        /// </summary>
        private ChangeRequestFolder(int ID, FolderType type)
            : this()
        {
            SetID(ID);
            mFolderType = type;

            InitialisePublishedToItems();
            InitialiseRelatedObjects();
        }

        /// <summary>
        /// Initilise related objects collection
        /// </summary>
        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = ChangeRequestFolderChangeRequestCollection.NewChangeRequestFolderChangeRequestCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = ChangeRequestFolderPublishedToItemsCollection.NewChangeRequestFolderPublishedToItemsCollection();
        }
        #endregion

        #region Query Builder Properties

        /// <summary>
        /// Passes this class's name to the base Folder method that builds the select fields.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return Folder.GetSelectProperties(typeof(ChangeRequestFolder).Name);
        }

        #endregion

        #region Factory Methods

        public static ChangeRequestFolder NewChangeRequestFolder(FolderType type)
        {
            return new ChangeRequestFolder(Session2.NewID, type);
        }

        public static ChangeRequestFolder GetChangeRequestFolder(int ID)
        {
            BacchusBusinessBase2.DefaultCriteria criteria = new BacchusBusinessBase2.DefaultCriteria(ID, typeof(ChangeRequestFolder));
            // Loads by ID through the session singleton. The `as` cast returns null if the object
            // is not a ChangeRequestFolder.
            return Session2.Instance().GetObject(criteria) as ChangeRequestFolder;
        }

        internal static ChangeRequestFolder GetChangeRequestFolder(SafeDataReader reader)
        {
            ChangeRequestFolder changeRequestFolder = new ChangeRequestFolder();
            changeRequestFolder.Fetch(reader, false);

            return changeRequestFolder;
        }

        #endregion

        #region Data Access - Fetch

        protected override FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return ChangeRequestFolderPublishedToItemsCollection.GetChangeRequestFolderPublishedToItemsCollection(this);
        }

        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return ChangeRequestFolderChangeRequestCollection.GetChangeRequestFolderChangeRequestCollection(this);
        }

        #endregion

        #region Security

        protected override void ApplySecurity()
        {
            // Sets only the view right; nothing else is changed here.
            mCanView = true;
        }

        #endregion

        #region Rules

        /// <summary>
        /// The base rules run first. If Name already has a broken rule, the database count is
        /// skipped, so an empty or invalid name never triggers the query.
        /// </summary>
        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();

            // stop rule validation if the name broken rule exists.
            if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0)
            {
                return;
            }

            // look for a folder of the same type and with the same name.
            RecordsCount count = RecordsCount.GetRecordsCount(new Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(DocumentFolder).Name, mName, this.ID),
                                                                              new SimpleCondition(string.Format("{0}.FolderType", typeof(DocumentFolder).Name), OblaVo.Filters.Conditions.Operator.Equal, (int)mFolderType)),
                                                              typeof(DocumentFolder).Name);

            // The rule is broken when at least one matching record exists. It is cleared when the
            // count is 0.
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", (count.Count > 0));
        }

        #endregion
    }
}
