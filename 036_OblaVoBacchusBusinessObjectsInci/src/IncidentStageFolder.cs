/*
 * Folder for incident stages, built either as a new folder with a fresh session ID or from a
 * reader row. The constructor that takes an ID and a type creates an empty published-to
 * collection, and creates an empty related-stages collection only for personal folders. Loaded
 * folders get these collections from the FetchPublishedToItems and FetchRelatedObjects overrides
 * instead. CheckDelayedRules adds name-uniqueness checks on top of the base rules.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFolder"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an immediate child of <see cref="Folder"/>.<br/>
    /// </remarks>
    [Serializable()]
    public class IncidentStageFolder : OblaVo.Bacchus.BusinessObjects.Common.Folder
    {
    //>

    #region Constructors


        private IncidentStageFolder(int ID, FolderType type)
            : this()
        {
            // The ID is set before the collections are created and the type is stored. The type
            // must be stored before the personal-folder check below reads it.
            SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;

            // Only personal folders get a related-stages collection here; other folder types keep
            // whatever the base class left in mRelatedObjectsCollection.
            if (mFolderType==FolderType.PersonalFolder)
                InitialiseRelatedObjects();

        }

        /// <summary>
        /// Used directly when loading from a reader, so it creates no child collections itself.
        /// </summary>
        private IncidentStageFolder()
        {
           // Prevent direct creation
            RegisterToObjects();
        }

    #endregion

    #region Authorization Rules

    #endregion

    #region Business Methods

    #endregion

    #region Factory Methods

    //< doc:ClassLibNTemplate/Class Lib/InitialisePublishedToItems
    private void InitialiseRelatedObjects()
    {
        

        mRelatedObjectsCollection = IncidentStageFolderIncidentStagesCollection.NewIncidentStageFolderIncidentStagesCollection();
    }
    //>

    //< doc:ClassLibNTemplate/Class Lib/InitialisePublishedToItems
    private void InitialisePublishedToItems()
    {
        

        mPublishedToItemsCollection = IncidentStageFolderPublishedToItemsCollection.NewIncidentStageFolderPublishedToItemsCollection();
    }
    //>

    //< doc:ClassLibNTemplate/Class Lib/NewObject

    #region Select Static Data
    public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
    {
        // The select fields come from the base helper, keyed by this class's name.
        return GetSelectProperties(typeof(IncidentStageFolder).Name);
    }

    #endregion

    public static IncidentStageFolder NewIncidentStageFolder(FolderType type)
    {
        // The ID comes from Session2.NewID, so a new folder has an ID before it is saved.
        return new IncidentStageFolder(Session2.NewID, type);
    }
    //>

    //< doc:ClassLibNTemplate/Class Lib/GetObject
    public static IncidentStageFolder GetIncidentStageFolder(Int32 ID)
    {
        return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(IncidentStageFolder))) as IncidentStageFolder;
    }

    internal static IncidentStageFolder GetIncidentStageFolder(SafeDataReader reader)
    {
        IncidentStageFolder incidentStageFolder = new IncidentStageFolder();
        // Fills the folder from the reader's current row through the base Fetch, passing false for
        // its second argument.
        incidentStageFolder.Fetch(reader, false);
        return incidentStageFolder;
    }
    //>

    #endregion

    #region Data Access

    //< doc:ClassLibNTemplate/FetchPublishedToItems
    // Fetch FolderPublishedToItemsCollection
    protected override FolderPublishedToItemsCollection FetchPublishedToItems() //folder
    {
        // Loads the people and groups this folder is published to, passing the folder itself as
        // the parent.
        return IncidentStageFolderPublishedToItemsCollection.GetIncidentStageFolderPublishedToItemsCollection(this);
    }
    //>

    //< doc:ClassLibNTemplate/FetchPublishedToItems
    // Fetch FolderRelatedObjectsCollection
    protected override FolderRelatedObjectsCollection FetchRelatedObjects()
    {
        // Loads the incident stages linked to this folder.
        return IncidentStageFolderIncidentStagesCollection.GetIncidentStageFolderIncidentStagesCollection(this);
    }
    //>

    //< doc:ClassLibNTemplate/FolderApplySecurity
    protected override void ApplySecurity()
    {
        // Every incident stage folder is marked viewable; no permission is checked here.
        mCanView = true;
    }
    //>

    //< doc:ClassLibNTemplate/FoldersCheckDelayedRules
    protected override void CheckDelayedRules()
    {
        base.CheckDelayedRules();
            
        // Stops when Name already has a broken rule, so a bad name does not trigger database
        // counts.
        if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count>0) return; // no need to check for uniqueness if name is invalid

        // Counts IncidentFolder records that match the unique-name condition built from mName and
        // this ID and that have the same folder type. Any match breaks "NameNotUnique".
        RecordsCount count = RecordsCount.GetRecordsCount(new OblaVo.Filters.Conditions.Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentFolder).Name, mName, ID),
                                                                                                    new OblaVo.Filters.Conditions.SimpleCondition(string.Format("{0}.FolderType",typeof(IncidentFolder).Name),Operator.EqualTo,(int)mFolderType)), typeof(IncidentFolder).Name);
        BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", count.Count > 0);

        // Repeats the Name check so the second query runs only when the first found no clash.
        if (BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count>0) return; // no need to check for uniqueness if name is invalid

        // The same count, run against IncidentStageActionFolder records under the same rule key
        // and message.
        count = RecordsCount.GetRecordsCount(new OblaVo.Filters.Conditions.Conjunction(ConditionUtils.GetUniqueNameCondition(typeof(IncidentStageActionFolder).Name, mName, ID),
                                                                                                    new OblaVo.Filters.Conditions.SimpleCondition(string.Format("{0}.FolderType",typeof(IncidentStageActionFolder).Name),Operator.EqualTo,(int)mFolderType)), typeof(IncidentStageActionFolder).Name);
        BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", count.Count > 0);        
    }
    //>

    #region Exists

    #endregion

    #endregion
    }
}
