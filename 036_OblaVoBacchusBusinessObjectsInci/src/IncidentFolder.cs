/*
 * Provides the incident-specific folder, which supplies the incident collections a folder owns and
 * adds a further name-uniqueness rule. A new folder gets a session-issued ID and an empty
 * published-to list. Only Distribution folders also get an empty list of related incidents.
 * Existing folders come from the session's object lookup or from a data row. The two Fetch
 * overrides hand the base class the collection factories, each passing this folder as the parent.
 */
using System;
using System.Xml;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using XmlDocument = System.Xml.XmlDocument;
using XmlElement = System.Xml.XmlElement;
using XmlNode = System.Xml.XmlNode;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentFolder : Folder
    {
        #region BusinessBase Methods

        /// <summary>
        /// Chains to the parameterless constructor first, so RegisterToObjects runs before the ID,
        /// collections and type are set.
        /// </summary>
        private IncidentFolder(int ID, FolderType type)
            : this()
        {
            SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;
            // Folders of any other type get no related-objects collection from this constructor.
            if (mFolderType == FolderType.Distribution)
            {
                InitialiseRelatedObjects();
            }
        }

        private IncidentFolder()
        {
            RegisterToObjects();
        }

        #region Public

        #region private Initialise Methods

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = IncidentFolderIncidentsCollection.NewIncidentFolderIncidentsCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = IncidentFolderPublishedToItemsCollection.NewIncidentFolderPublishedToItemsCollection();
        }

        #endregion

        #region Static Methods

        #region XML Select Properties

        public static FieldCollection GetSelectProperties()
        {
            // Select fields are looked up under this class's name.
            return Folder.GetSelectProperties(typeof(IncidentFolder).Name);
        }

        #endregion // XML Select Properties

        public static IncidentFolder NewIncidentFolder(FolderType type)
        {
            // The ID comes from Session2.NewID rather than from the database.
            return new IncidentFolder(Session2.NewID, type);
        }

        public static IncidentFolder GetIncidentFolder(int ID)
        {
            return (IncidentFolder)Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(IncidentFolder)));         
        }

        #endregion

        #endregion

        #region Internal

        internal static IncidentFolder GetIncidentFolder(SafeDataReader reader)
        {
            // A row-based load uses the bare constructor, so neither child collection is created
            // here.
            IncidentFolder returnObj = new IncidentFolder();
            returnObj.Fetch(reader, false);
            return returnObj;
        }
        #endregion

        #endregion

        #region DataPortal

        protected override FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return IncidentFolderPublishedToItemsCollection.GetIncidentFolderPublishedToItemsCollection(this);
        }

        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
           return IncidentFolderIncidentsCollection.GetIncidentFolderIncidentsCollection(this);
        }

        protected override void ApplySecurity()
        {
            // View permission is granted to every user with no check.
            mCanView = true;
        }

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();
            // If a Name rule is already broken, the database checks are skipped, so only one Name
            // error is reported.
            if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0) return;
            // Counts IncidentStageFolder records that match the unique-name condition for this
            // name and ID and have the same FolderType; any match breaks NameNotUnique.
            RecordsCount incidentStageFolderRecordsCount = RecordsCount.GetRecordsCount(
                new Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentStageFolder).Name, mName, ID),
                                new SimpleCondition(string.Format("{0}.FolderType", typeof(IncidentStageFolder).Name),
                                                    Operator.Equals, (int)mFolderType)),
                typeof(IncidentStageFolder).Name);
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name",
                               incidentStageFolderRecordsCount.Count > 0);
            // The second query runs only if the first found no clash. For example, a Distribution
            // folder named Audit that matches one stage folder of that type breaks the rule, and
            // the action-folder count never runs.
            if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0) return;
            RecordsCount incidentStageActionFolderRecordsCount = RecordsCount.GetRecordsCount(
                new Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentStageActionFolder).Name, mName, ID),
                                new SimpleCondition(string.Format("{0}.FolderType", typeof(IncidentStageActionFolder).Name),
                                                    Operator.Equals, (int)mFolderType)),
                typeof(IncidentStageActionFolder).Name);
            BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name",
                               incidentStageActionFolderRecordsCount.Count > 0);
        }
        #endregion
    }
}
