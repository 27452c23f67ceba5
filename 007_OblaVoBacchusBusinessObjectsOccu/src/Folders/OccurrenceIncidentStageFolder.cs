/*
 * Defines the folder type for incident stages, together with its published-to items, its stage
 * entries, and a list of personal folders of this kind. A new folder gets an ID and an empty
 * published-to collection; only personal folders also get an empty stage collection. A folder
 * built from a reader gets neither and is filled by Fetch. Each child collection can be filled
 * from a reader passed in or loaded later through the session by folder ID. The folders list sets
 * its folder type before the base fetch runs and ties itself to the
 * "OccurrenceIncidentStageFolder" context through its Subscribe attribute and GetFetchContext.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using Csla.Data;


using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
    #region Base Folder

    [Serializable]
    public class OccurrenceIncidentStageFolder : Folder<OccurrenceIncidentStageFolder>
    {
        #region Constructors

        /// <summary>
        /// Used only by the reader-based factory: it sets no ID and creates no child collections,
        /// leaving both to Fetch.
        /// </summary>
        protected OccurrenceIncidentStageFolder()
        {

        }

        /// <summary>
        /// The published-to collection is created for every folder type, but the stage collection
        /// only for FolderType.Personal; for other types mRelatedObjectsCollection is not assigned
        /// here, which is why Stages and DoUpdateChildCollections must cope with it being unset.
        /// </summary>
        protected OccurrenceIncidentStageFolder(FolderType type)
        {
            SetID(NewID);
            InitialisePublishedToItems();
            mFolderType = type;

            if (mFolderType == FolderType.Personal)
            {
                InitialiseRelatedObjects();
            }
        }

        #endregion

        #region Virtual / Override Methods

        /// <summary>
        /// The reader overloads parse children from a reader the caller has already positioned,
        /// while the parameterless overloads below issue their own fetch through the session using
        /// this folder's ID.
        /// </summary>
        protected override IFolderPublishedToItemsCollection FetchPublishedToItems(SafeDataReader reader)
        {
            return OccurrenceIncidentStageFolderPublishedToItemsCollection.GetOccurrenceIncidentStageFolderPublishedToItemsCollection(reader);
        }

        protected override IFolderRelatedObjectsCollection FetchRelatedObjects(SafeDataReader reader)
        {
            return OccurrenceIncidentStageFolderStagesCollection.GetOccurrenceIncidentStageFolderStagesCollection(reader);
        }

        // Used when you need an immediate DB fetch of PublishedTo items.
        protected override IFolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return OccurrenceIncidentStageFolderPublishedToItemsCollection.GetOccurrenceIncidentStageFolderPublishedToItemsCollection(this);
        }

        // Used when you need an immediate DB fetch of related objects.
        protected override IFolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return OccurrenceIncidentStageFolderStagesCollection.GetOccurrenceIncidentStageFolderStagesCollection(this);
        }

        /// <summary>
        /// Sets view permission to true for every instance; no user, group or folder type is
        /// checked.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        }
        #endregion

        #region Properties / Accessors


        public OccurrenceIncidentStageFolderStagesCollection Stages
        {
            // A direct cast: it yields null when the field is null and throws InvalidCastException
            // if the field holds another collection type.
            get { return (OccurrenceIncidentStageFolderStagesCollection)mRelatedObjectsCollection; }
        }

        public OccurrenceIncidentStageFolderPublishedToItemsCollection PublishedToItems
        {
            get { return (OccurrenceIncidentStageFolderPublishedToItemsCollection)mPublishedToItemsCollection; }
        }

        #endregion

        #region Update/Insert/Delete

        /// <summary>
        /// Each collection is updated only if it exists, so a non-personal folder with no stage
        /// collection skips that step; stages are passed to Update before published-to items.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mRelatedObjectsCollection != null)
                ((OccurrenceIncidentStageFolderStagesCollection)mRelatedObjectsCollection).Update(this, args);

            if (mPublishedToItemsCollection != null)
                ((OccurrenceIncidentStageFolderPublishedToItemsCollection)mPublishedToItemsCollection).Update(this, args);
        }

        #endregion

        #region Initialise

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = OccurrenceIncidentStageFolderStagesCollection.NewOccurrenceIncidentStageFolderStagesCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = OccurrenceIncidentStageFolderPublishedToItemsCollection.NewOccurrenceIncidentStageFolderPublishedToItemsCollection();
        }

        #endregion

        #region Query Builder Schema

        /// <summary>
        /// The new modifier hides the base static method; it passes this class's type name,
        /// "OccurrenceIncidentStageFolder", to the generic base version so the fields are built for
        /// this folder type.
        /// </summary>
        public static new QueryBuilder.FieldCollection GetSelectProperties()
        {
            return Folder<OccurrenceIncidentStageFolder>.GetSelectProperties(typeof(OccurrenceIncidentStageFolder).Name);
        }

        #endregion

        #region Factory Methods

        public static OccurrenceIncidentStageFolder NewOccurrenceIncidentStageFolder(FolderType type)
        {
            return new OccurrenceIncidentStageFolder(type);
        }

        public static OccurrenceIncidentStageFolder GetOccurrenceIncidentStageFolder(int id)
        {
            // Uses as rather than a cast, so the result is null when the session returns null or
            // an object of another type; callers must check for null.
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentStageFolder))) as OccurrenceIncidentStageFolder;
        }

        internal static OccurrenceIncidentStageFolder GetOccurrenceIncidentStageFolder(SafeDataReader reader)
        {
            OccurrenceIncidentStageFolder folder = new OccurrenceIncidentStageFolder();

            // The second argument is passed as false here; what it controls is decided inside the
            // base Fetch.
            folder.Fetch(reader, false);

            return folder;
        }

        #endregion
    }

    #endregion

    #region Published To Items

    [Serializable]
    public class OccurrenceIncidentStageFolderPublishedToItem : FolderPublishedToItem<OccurrenceIncidentStageFolderPublishedToItem>
    {
        #region Constructors

        private OccurrenceIncidentStageFolderPublishedToItem()
        {
            // As with the occurrence folder's items, the ID from NewID is set and the item marked
            // as a child before any Fetch from a reader runs.
            SetID(NewID);
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentStageFolderPublishedToItem NewOccurrenceIncidentStageFolderPublishedToItem()
        {
            return new OccurrenceIncidentStageFolderPublishedToItem();
        }

        internal static OccurrenceIncidentStageFolderPublishedToItem GetOccurrenceIncidentStageFolderPublishedToItem(SafeDataReader reader)
        {
            OccurrenceIncidentStageFolderPublishedToItem folderPublishedToItem = new OccurrenceIncidentStageFolderPublishedToItem();
            folderPublishedToItem.Fetch(reader);
            return folderPublishedToItem;
        }

        #endregion
    }

    [Serializable]
    public class OccurrenceIncidentStageFolderPublishedToItemsCollection : FolderPublishedToItemsCollection<OccurrenceIncidentStageFolderPublishedToItemsCollection, OccurrenceIncidentStageFolderPublishedToItem>
    {
        #region Constructors

        private OccurrenceIncidentStageFolderPublishedToItemsCollection()
        {

        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentStageFolderPublishedToItemsCollection NewOccurrenceIncidentStageFolderPublishedToItemsCollection()
        {
            return new OccurrenceIncidentStageFolderPublishedToItemsCollection();
        }

        internal static OccurrenceIncidentStageFolderPublishedToItemsCollection GetOccurrenceIncidentStageFolderPublishedToItemsCollection(SafeDataReader reader)
        {
            OccurrenceIncidentStageFolderPublishedToItemsCollection folderPublishedToItemsCollection = new OccurrenceIncidentStageFolderPublishedToItemsCollection();

            folderPublishedToItemsCollection.Fetch(reader);
            return folderPublishedToItemsCollection;
        }

        internal static OccurrenceIncidentStageFolderPublishedToItemsCollection GetOccurrenceIncidentStageFolderPublishedToItemsCollection(OccurrenceIncidentStageFolder folder)
        {
            // Loads by the folder's ID through the session; the direct cast throws if another list
            // type comes back, and a null folder fails on reading ID.
            return (OccurrenceIncidentStageFolderPublishedToItemsCollection)Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentStageFolderPublishedToItemsCollection)));
        }

        #endregion

        protected override OccurrenceIncidentStageFolderPublishedToItem PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentStageFolderPublishedToItem.GetOccurrenceIncidentStageFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentStageFolderPublishedToItemsByFolderID"; }
        }

        /// <summary>
        /// The isGroup flag picks which pair is filled: (3, "Leads", true) sets GroupID 3 and
        /// GroupName "Leads", and the person fields are left as the new item holds them.
        /// </summary>
        protected override OccurrenceIncidentStageFolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            OccurrenceIncidentStageFolderPublishedToItem item = OccurrenceIncidentStageFolderPublishedToItem.NewOccurrenceIncidentStageFolderPublishedToItem();

            if (!isGroup)
            {
                item.PersonID = id;
                item.PersonName = name;
            }
            else
            {
                item.GroupID = id;
                item.GroupName = name;
            }

            return item;
        }
    }

    #endregion

    #region Foldered Objects

    [Serializable]
    public class OccurrenceIncidentStageFolderStage : FolderRelatedObject<OccurrenceIncidentStageFolderStage>
    {
        #region Constructors

        /// <summary>
        /// Marked as a child in both construction paths; the ID is set only when an object ID is
        /// supplied.
        /// </summary>
        private OccurrenceIncidentStageFolderStage()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Chains to the parameterless constructor so MarkAsChild runs before the ID is set to the
        /// stage's object ID.
        /// </summary>
        private OccurrenceIncidentStageFolderStage(int objectID)
            : this()
        {
            SetID(objectID);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// No ID is set before Fetch, so the stage takes its identity from what Fetch reads.
        /// </summary>
        internal static OccurrenceIncidentStageFolderStage GetOccurrenceIncidentStageFolderStage(SafeDataReader reader)
        {
            OccurrenceIncidentStageFolderStage folderEmailTemplate = new OccurrenceIncidentStageFolderStage();
            folderEmailTemplate.Fetch(reader);
            return folderEmailTemplate;
        }

        internal static OccurrenceIncidentStageFolderStage NewOccurrenceIncidentStageFolderStage(int objectID)
        {
            return new OccurrenceIncidentStageFolderStage(objectID);
        }

        #endregion
    }

    [Serializable]
    public class OccurrenceIncidentStageFolderStagesCollection : FolderRelatedObjectsCollection<OccurrenceIncidentStageFolderStagesCollection, OccurrenceIncidentStageFolderStage>
    {
        #region Constructors

        private OccurrenceIncidentStageFolderStagesCollection()
        {

        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentStageFolderStagesCollection NewOccurrenceIncidentStageFolderStagesCollection()
        {
            return new OccurrenceIncidentStageFolderStagesCollection();
        }

        internal static OccurrenceIncidentStageFolderStagesCollection GetOccurrenceIncidentStageFolderStagesCollection(SafeDataReader reader)
        {
            OccurrenceIncidentStageFolderStagesCollection folderEmailTemplatesCollection = new OccurrenceIncidentStageFolderStagesCollection();

            folderEmailTemplatesCollection.Fetch(reader);
            return folderEmailTemplatesCollection;
        }

        /// <summary>
        /// On-demand load of the stage entries for the given folder's ID, cast directly to this
        /// collection type.
        /// </summary>
        internal static OccurrenceIncidentStageFolderStagesCollection GetOccurrenceIncidentStageFolderStagesCollection(OccurrenceIncidentStageFolder folder)
        {
            return (OccurrenceIncidentStageFolderStagesCollection)Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentStageFolderStagesCollection)));
        }

        #endregion

        protected override OccurrenceIncidentStageFolderStage PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentStageFolderStage.GetOccurrenceIncidentStageFolderStage(reader);
        }

        /// <summary>
        /// Creates an entry for an existing stage ID without reading the database.
        /// </summary>
        protected override OccurrenceIncidentStageFolderStage CreateNewRelatedObject(int id)
        {
            return OccurrenceIncidentStageFolderStage.NewOccurrenceIncidentStageFolderStage(id);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentStageFolderStagesByFolderID"; }
        }
    }

    #endregion

    

    #region Folder Lists
    /// <summary>
    /// A dynamic folders collection representing folders defined for the calling user.
    /// </summary>

    [Serializable]
    [ActiveObjects.Subscribe("OccurrenceIncidentStageFolder")]
    public class OccurrenceIncidentStageFoldersList : FolderObjectsList<OccurrenceIncidentStageFoldersList, OccurrenceIncidentStageFolder>
    {
        #region Constructors

        /// <summary>
        /// Registration and subscription happen in the constructor, so every instance, whether from
        /// NewOccurrenceIncidentStageFoldersList or from the session fetch, takes part in them.
        /// </summary>
        private OccurrenceIncidentStageFoldersList()
        {
            RegisterAndSubscribe();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new list
        /// </summary>
        public static OccurrenceIncidentStageFoldersList NewOccurrenceIncidentStageFoldersList()
        {
            // A fresh list is set to FolderType.Personal; GetNewList relies on this so lists it
            // creates carry the same type.
            OccurrenceIncidentStageFoldersList list = new OccurrenceIncidentStageFoldersList();

            list.mFolderType = FolderType.Personal;

            return list;
        }

        /// <summary>
        /// Retrieves the list of objects
        /// </summary>
        public static OccurrenceIncidentStageFoldersList GetOccurrenceIncidentStageFoldersList(Filters.Conditions.Condition searchCondition)
        {
            // The caller's condition is passed through UpdateCriteria with the personal type and
            // this folder's type name before the fetch, and the returned condition replaces the
            // caller's one for the query.
            searchCondition = UpdateCriteria(searchCondition, FolderType.Personal, typeof(OccurrenceIncidentStageFolder).Name);

            OccurrenceIncidentStageFoldersList list = (OccurrenceIncidentStageFoldersList)Session.Instance().GetList(new FolderCriteria(FolderType.Personal, searchCondition, typeof(OccurrenceIncidentStageFoldersList)));

            // Set again after the fetch, so the list ends up Personal even though DataPortal_Fetch
            // already took the type from the criteria.
            list.mFolderType = FolderType.Personal;

            return list;
        }

        public static OccurrenceIncidentStageFoldersList GetOccurrenceIncidentStageFoldersList()
        {
            // Passes a new Conjunction with no conditions added here, so only what UpdateCriteria
            // adds goes into the query.
            return GetOccurrenceIncidentStageFoldersList(new Filters.Conditions.Conjunction());
        }

        #endregion

        protected override void DataPortal_Fetch(object criteria)
        {
            // The folder type is copied from the criteria before the base fetch runs, so it is
            // already set while rows are read; the criteria must be a FolderCriteria or the cast
            // throws.
            mFolderType = ((FolderCriteria)criteria).FolderType;

            base.DataPortal_Fetch(criteria);
        }

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            // Reuses the folder's own field set, so the columns the list selects match what the
            // reader-based folder factory expects.
            return OccurrenceIncidentStageFolder.GetSelectProperties();
        }

        protected override OccurrenceIncidentStageFolder PopulateObject(SafeDataReader reader)
        {
            return OccurrenceIncidentStageFolder.GetOccurrenceIncidentStageFolder(reader);
        }

        protected override string GetFetchContext()
        {
            // Returns the same string as the Subscribe attribute on this class, so the fetch
            // context and the subscription name stay in line.
            return "OccurrenceIncidentStageFolder";
        }

        protected override OccurrenceIncidentStageFoldersList GetNewList()
        {
            return OccurrenceIncidentStageFoldersList.NewOccurrenceIncidentStageFoldersList();
        }
    }

    #endregion Folder List
}
