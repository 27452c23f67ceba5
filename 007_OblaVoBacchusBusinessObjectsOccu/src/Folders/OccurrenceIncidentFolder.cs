/*
 * Folder business objects for occurrence incidents, built on the generic Folder base classes. A
 * folder keeps two child collections in the base fields mRelatedObjectsCollection (the incidents
 * filed in it) and mPublishedToItemsCollection (the people or groups it is shared with). New
 * folders create empty collections, fetch overrides build them from a reader or load them through
 * the session by folder ID, and DoUpdateChildCollections saves both with the folder as parent.
 * OccurrenceIncidentFoldersList loads folders through the session with a FolderCriteria and stamps
 * the folder type on the returned list.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
    [Serializable()]
    public class OccurrenceIncidentFolder : Folder<OccurrenceIncidentFolder>
    {
        /// <summary>
        /// Leaves ID and child collections unset; the reader-based factory uses it and relies on
        /// Fetch to fill the object.
        /// </summary>
        protected OccurrenceIncidentFolder()
            : base()
        {
        }

        /// <summary>
        /// Always creates the published-to collection, but creates the incidents collection only
        /// for Normal folders, so for other types this constructor leaves mRelatedObjectsCollection
        /// unassigned.
        /// </summary>
        protected OccurrenceIncidentFolder(FolderType type)
            : this()
        {
            SetID(NewID);
            InitialisePublishedToItems();
            mFolderType = type;
            if (mFolderType == OblaVo.Bacchus.BusinessObjects.Core.FolderType.Normal)
                InitialiseRelatedObjects();
        }

        /// <summary>
        /// Casts the base field; a null field gives null, and a field holding another collection
        /// type throws InvalidCastException.
        /// </summary>
        public OccurrenceIncidentFolderIncidentsCollection Incidents
        {
            get
            {
                return (OccurrenceIncidentFolderIncidentsCollection)mRelatedObjectsCollection;
            }
        }

        public OccurrenceIncidentFolderPublishedToItemsCollection PublishedToItems
        {
            get
            {
                return (OccurrenceIncidentFolderPublishedToItemsCollection)mPublishedToItemsCollection;
            }
        }

        private void InitialiseRelatedObjects()
        {
            mRelatedObjectsCollection = OccurrenceIncidentFolderIncidentsCollection.NewOccurrenceIncidentFolderIncidentsCollection();
        }

        private void InitialisePublishedToItems()
        {
            mPublishedToItemsCollection = OccurrenceIncidentFolderPublishedToItemsCollection.NewOccurrenceIncidentFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// Hides the base method and passes the type name as context, so the list's GetSelectFields
        /// selects this folder's columns.
        /// </summary>
        public new static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
        {
            return Folder<OccurrenceIncidentFolder>.GetSelectProperties(typeof(OccurrenceIncidentFolder).Name);
        }

        public static OccurrenceIncidentFolder NewOccurrenceIncidentFolder(OblaVo.Bacchus.BusinessObjects.Core.FolderType type)
        {
            return new OccurrenceIncidentFolder(type);
        }

        /// <summary>
        /// Loads through the session by DefaultCriteria; the "as" cast returns null instead of
        /// throwing if the session yields another type.
        /// </summary>
        public static OccurrenceIncidentFolder GetOccurrenceIncidentFolder(int ID)
        {
            return OblaVo.Bacchus.Core.Components.Session.Instance().GetObject(new DefaultCriteria(ID, typeof(OccurrenceIncidentFolder))) as OccurrenceIncidentFolder;
        }

        /// <summary>
        /// Builds a folder from the reader's current row, passing false to Fetch.
        /// </summary>
        internal static OccurrenceIncidentFolder GetOccurrenceIncidentFolder(SafeDataReader reader)
        {
            OccurrenceIncidentFolder item = new OccurrenceIncidentFolder();
            item.Fetch(reader, false);
            return item;
        }

        /// <summary>
        /// Reader overloads build the children from rows already on the supplied reader.
        /// </summary>
        protected override IFolderPublishedToItemsCollection FetchPublishedToItems(SafeDataReader reader)
        {
            return OccurrenceIncidentFolderPublishedToItemsCollection.GetOccurrenceIncidentFolderPublishedToItemsCollection(reader);
        }

        protected override IFolderRelatedObjectsCollection FetchRelatedObjects(SafeDataReader reader)
        {
            return OccurrenceIncidentFolderIncidentsCollection.GetOccurrenceIncidentFolderIncidentsCollection(reader);
        }

        /// <summary>
        /// Parameterless overloads load the children through the session using this folder's ID, so
        /// ID must already be set.
        /// </summary>
        protected override IFolderPublishedToItemsCollection FetchPublishedToItems()
        {
            return OccurrenceIncidentFolderPublishedToItemsCollection.GetOccurrenceIncidentFolderPublishedToItemsCollection(this);
        }

        protected override IFolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return OccurrenceIncidentFolderIncidentsCollection.GetOccurrenceIncidentFolderIncidentsCollection(this);
        }

        /// <summary>
        /// View access is granted unconditionally for this folder type; other security flags are
        /// left as the base sets them.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        }

        /// <summary>
        /// Null checks are needed because non-Normal folders never receive an incidents collection
        /// from the constructor; each collection is saved with this folder passed as parent.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mRelatedObjectsCollection != null)
            {
                ((OccurrenceIncidentFolderIncidentsCollection)mRelatedObjectsCollection).Update(this, args);
            }

            if (mPublishedToItemsCollection != null)
            {
                ((OccurrenceIncidentFolderPublishedToItemsCollection)mPublishedToItemsCollection).Update(this, args);
            }
        }
    }

    /// <summary>
    /// Link between a folder and one occurrence incident, stored as a child of the folder's
    /// incidents collection.
    /// </summary>
    [Serializable()]
    public class OccurrenceIncidentFolderIncident : FolderRelatedObject<OccurrenceIncidentFolderIncident>
    {
        private OccurrenceIncidentFolderIncident()
            : base()
        {
            // Marked as a child so it is saved through its parent collection rather than on its
            // own.
            MarkAsChild();
        }

        /// <summary>
        /// The incident ID becomes this link object's ID.
        /// </summary>
        private OccurrenceIncidentFolderIncident(int objectID)
            : this()
        {
            SetID(objectID);
        }

        internal static OccurrenceIncidentFolderIncident GetOccurrenceIncidentFolderIncident(SafeDataReader reader)
        {
            OccurrenceIncidentFolderIncident item = new OccurrenceIncidentFolderIncident();
            item.Fetch(reader);
            return item;
        }

        internal static OccurrenceIncidentFolderIncident NewOccurrenceIncidentFolderIncident(int objectID)
        {
            return new OccurrenceIncidentFolderIncident(objectID);
        }
    }

    [Serializable()]
    public class OccurrenceIncidentFolderIncidentsCollection : FolderRelatedObjectsCollection<OccurrenceIncidentFolderIncidentsCollection, OccurrenceIncidentFolderIncident>
    {
        protected OccurrenceIncidentFolderIncidentsCollection()
            : base()
        { }

        internal static OccurrenceIncidentFolderIncidentsCollection NewOccurrenceIncidentFolderIncidentsCollection()
        {
            return new OccurrenceIncidentFolderIncidentsCollection();
        }

        internal static OccurrenceIncidentFolderIncidentsCollection GetOccurrenceIncidentFolderIncidentsCollection(SafeDataReader reader)
        {
            OccurrenceIncidentFolderIncidentsCollection item = new OccurrenceIncidentFolderIncidentsCollection();
            item.Fetch(reader);
            return item;
        }

        /// <summary>
        /// Loads the folder's incidents through the session keyed by the folder's ID.
        /// </summary>
        internal static OccurrenceIncidentFolderIncidentsCollection GetOccurrenceIncidentFolderIncidentsCollection(OccurrenceIncidentFolder folder)
        {
            return (OccurrenceIncidentFolderIncidentsCollection)OblaVo.Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentFolderIncidentsCollection)));
        }

        protected override OccurrenceIncidentFolderIncident PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentFolderIncident.GetOccurrenceIncidentFolderIncident(reader);
        }

        /// <summary>
        /// Called by the base collection when an incident ID is added; the new child carries that
        /// ID.
        /// </summary>
        protected override OccurrenceIncidentFolderIncident CreateNewRelatedObject(int id)
        {
            return OccurrenceIncidentFolderIncident.NewOccurrenceIncidentFolderIncident(id);
        }

        /// <summary>
        /// Stored procedure the base collection uses to select incidents by folder ID.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentFolderIncidentsByFolderID"; }
        }
    }

    [Serializable()]
    public class OccurrenceIncidentFolderPublishedToItem : FolderPublishedToItem<OccurrenceIncidentFolderPublishedToItem>
    {
        /// <summary>
        /// Every instance, including ones about to be filled from a reader, first gets NewID and is
        /// marked as a child.
        /// </summary>
        private OccurrenceIncidentFolderPublishedToItem()
            : base()
        {
            SetID(NewID);
            MarkAsChild();
        }

        internal static OccurrenceIncidentFolderPublishedToItem NewOccurrenceIncidentFolderPublishedToItem()
        {
            return new OccurrenceIncidentFolderPublishedToItem();
        }

        internal static OccurrenceIncidentFolderPublishedToItem GetOccurrenceIncidentFolderPublishedToItem(SafeDataReader reader)
        {
            OccurrenceIncidentFolderPublishedToItem item = new OccurrenceIncidentFolderPublishedToItem();
            item.Fetch(reader);
            return item;
        }
    }

    [Serializable()]
    public class OccurrenceIncidentFolderPublishedToItemsCollection : FolderPublishedToItemsCollection<OccurrenceIncidentFolderPublishedToItemsCollection, OccurrenceIncidentFolderPublishedToItem>
    {
        private OccurrenceIncidentFolderPublishedToItemsCollection()
            : base()
        { }

        internal static OccurrenceIncidentFolderPublishedToItemsCollection NewOccurrenceIncidentFolderPublishedToItemsCollection()
        {
            return new OccurrenceIncidentFolderPublishedToItemsCollection();
        }

        internal static OccurrenceIncidentFolderPublishedToItemsCollection GetOccurrenceIncidentFolderPublishedToItemsCollection(SafeDataReader reader)
        {
            OccurrenceIncidentFolderPublishedToItemsCollection item = new OccurrenceIncidentFolderPublishedToItemsCollection();
            item.Fetch(reader);
            return item;
        }

        internal static OccurrenceIncidentFolderPublishedToItemsCollection GetOccurrenceIncidentFolderPublishedToItemsCollection(OccurrenceIncidentFolder folder)
        {
            return (OccurrenceIncidentFolderPublishedToItemsCollection)OblaVo.Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentFolderPublishedToItemsCollection)));
        }

        protected override OccurrenceIncidentFolderPublishedToItem PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentFolderPublishedToItem.GetOccurrenceIncidentFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentFolderPublishedToItemsByFolderID"; }
        }

        /// <summary>
        /// isGroup picks which pair of fields is set; for example (42, "Ops", true) sets GroupID 42
        /// and GroupName "Ops" and leaves the person fields untouched, while false would set
        /// PersonID and PersonName instead.
        /// </summary>
        protected override OccurrenceIncidentFolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            OccurrenceIncidentFolderPublishedToItem item = OblaVo.Bacchus.BusinessObjects.Occurrences.Folders.OccurrenceIncidentFolderPublishedToItem.NewOccurrenceIncidentFolderPublishedToItem();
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

    [Serializable]
    [Subscribe("OccurrenceIncidentFolder")]
    public class OccurrenceIncidentFoldersList : FolderObjectsList<OccurrenceIncidentFoldersList, OccurrenceIncidentFolder>
    {
        /// <summary>
        /// Every list registers and subscribes on construction, matching the Subscribe attribute's
        /// folder type name.
        /// </summary>
        private OccurrenceIncidentFoldersList()
        { RegisterAndSubscribe(); }

        /// <summary>
        /// Only records the folder type; the list starts empty.
        /// </summary>
        public static OccurrenceIncidentFoldersList NewOccurrenceIncidentFoldersList(OblaVo.Bacchus.BusinessObjects.Core.FolderType type)
        {
            OccurrenceIncidentFoldersList list = new OccurrenceIncidentFoldersList();
            list.mFolderType = type;
            return list;
        }


        /// <summary>
        /// The search condition is first passed through UpdateCriteria with the folder type and the
        /// folder type name, then fetched through the session; the type is assigned again on the
        /// returned list.
        /// </summary>
        public static OccurrenceIncidentFoldersList GetOccurrenceIncidentFoldersList(Condition searchCondition, OblaVo.Bacchus.BusinessObjects.Core.FolderType type)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(OccurrenceIncidentFolder).Name);

            OccurrenceIncidentFoldersList list = (OccurrenceIncidentFoldersList)OblaVo.Bacchus.Core.Components.Session.Instance().GetList(new FolderCriteria(type, searchCondition, typeof(OccurrenceIncidentFoldersList)));
            list.mFolderType = type;
            return list;
        }

        /// <summary>
        /// An empty Conjunction adds no conditions beyond those UpdateCriteria supplies.
        /// </summary>
        public static OccurrenceIncidentFoldersList GetOccurrenceIncidentFoldersList(OblaVo.Bacchus.BusinessObjects.Core.FolderType type)
        {
            return GetOccurrenceIncidentFoldersList(new Conjunction(), type);
        }

        /// <summary>
        /// The state object is passed through untouched; EndGetList only recovers the folder type
        /// if the caller passed it as state.
        /// </summary>
        public static IAsyncResult BeginGetList(OblaVo.Bacchus.BusinessObjects.Core.FolderType type, Condition searchCondition, AsyncCallback callback, Object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(OccurrenceIncidentFolder).Name);

            return OblaVo.Bacchus.Core.Components.Session.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(OccurrenceIncidentFoldersList)), callback, state);
        }

        /// <summary>
        /// If AsyncState is not a FolderType, the list keeps whatever type DataPortal_Fetch set
        /// from the criteria.
        /// </summary>
        public static OccurrenceIncidentFoldersList EndGetList(IAsyncResult ar)
        {
            OccurrenceIncidentFoldersList list = (OccurrenceIncidentFoldersList)OblaVo.Bacchus.Core.Components.Session.Instance().EndGetList(ar);
            if (ar.AsyncState is OblaVo.Bacchus.BusinessObjects.Core.FolderType)
                list.mFolderType = (FolderType)ar.AsyncState;
            return list;
        }

        /// <summary>
        /// The criteria must be a FolderCriteria or the cast throws; the type is set before the
        /// base fetch runs.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            mFolderType = ((FolderCriteria)criteria).FolderType;
            base.DataPortal_Fetch(criteria);
        }

        protected override FieldCollection GetSelectFields()
        {
            return OccurrenceIncidentFolder.GetSelectProperties();
        }

        protected override OccurrenceIncidentFolder PopulateObject(SafeDataReader reader)
        {
            return OccurrenceIncidentFolder.GetOccurrenceIncidentFolder(reader);
        }

        /// <summary>
        /// New lists created by the base class default to Normal folders regardless of this list's
        /// own type.
        /// </summary>
        protected override OccurrenceIncidentFoldersList GetNewList()
        {
            return NewOccurrenceIncidentFoldersList(FolderType.Normal);
        }

        /// <summary>
        /// Uses the folder's type name as the fetch context, the same name used for the select
        /// properties.
        /// </summary>
        protected override string GetFetchContext()
        {
            return typeof(OccurrenceIncidentFolder).Name;
        }
    }
}
