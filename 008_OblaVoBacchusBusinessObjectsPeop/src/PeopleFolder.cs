/*
 * Implements the people-module folder and its list. A folder is created with a temporary session
 * ID and an empty published-to collection, fetched by ID through the session, or populated from a
 * reader row when the list loads. Published-to items load through
 * PeopleFolderPublishedToItemsCollection, FetchRelatedObjects returns null, and ApplySecurity sets
 * view permission to true unconditionally. The list factories, both synchronous and asynchronous,
 * pass the search condition through UpdateCriteria with the folder type, record the type on the
 * list, and register it on the "PeopleFolder" channel.
 */
using System;
using System.Collections.Generic;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class PeopleFolder : Folder
    {
        #region Constructors

        // Private constructor; instances are created through the factory methods.
        private PeopleFolder()
        {

        }

        // Constructor for DB Fetch() operations.
        private PeopleFolder(int ID, FolderType type)
            : this()
        {
            SetID(ID);
            // A folder built here starts with an empty published-to collection. Folders read from
            // a reader use the parameterless constructor and do not get one at this point.
            InitialisePublishedToItems();
            this.mFolderType = type;
        }

        #endregion

        #region Initialise Auxillary Collections

        // Function that instantiates an empty Published To Item collection.
        private void InitialisePublishedToItems()
        {
            this.mPublishedToItemsCollection = PeopleFolderPublishedToItemsCollection.NewPeopleFolderPublishedToItemsCollection();
        }

        #endregion

        #region Creators

        public static FieldCollection GetSelectProperties()
        {
            // Passes the class name so the base builds the select fields for this folder type.
            return Folder.GetSelectProperties(typeof(PeopleFolder).Name);
        }

        // Function that creates a new folder, by requesting a new temporary identifier.
        public static PeopleFolder NewPeopleFolder(FolderType type)
        {
            return new PeopleFolder(Session2.NewID, type);
        }

        // Function that gets a specified Folder from the DB.
        public static PeopleFolder GetPeopleFolder(int ID)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(PeopleFolder))) as PeopleFolder;
        }

        // Function that populates a folder using a safe data reader.
        internal static PeopleFolder GetPeopleFolder(SafeDataReader reader)
        {
            PeopleFolder pFolder = new PeopleFolder();
            pFolder.Fetch(reader, false);
            return pFolder;
        }

        #endregion

        #region Validation
        #endregion

        #region DB Functions
        #endregion

        #region Override methods

        // Gets the items this folder is published to.
        protected override OblaVo.Bacchus.BusinessObjects.Common.FolderPublishedToItemsCollection FetchPublishedToItems()
        {
            // Published-to items are fetched with this folder as the parent.
            return PeopleFolderPublishedToItemsCollection.GetPeopleFolderPublishedToItemsCollection(this);
        }

        protected override OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            // People folders supply no related objects, so callers get null.
            return null;
        }

        protected override void ApplySecurity()
        {
            // View permission is granted without any check in this override.
            mCanView = true;
        }

        #endregion
    }

    #region Folder Collection

    [Serializable]
    public class PeopleFolderList : FolderObjectsList
    {
        #region Constructors

        private PeopleFolderList()
        {
        }

        #endregion

        #region Child Access

        public PeopleFolder this[int index]
        {
            get
            {
                return List[index] as PeopleFolder;
            }
        }

        #endregion

        #region "Client/Server" - old CSLA style Factories

        public static PeopleFolderList NewPeopleFolderList(FolderType type)
        {
            PeopleFolderList lNewList = new PeopleFolderList();
            // The folder type is stored on the list before it is registered on the channel.
            lNewList.mFolderType = type;
            lNewList.RegisterToChannel("PeopleFolder");
            return lNewList;
        }

        public static PeopleFolderList GetPeopleFolderList(FolderType type)
        {
            return GetPeopleFolderList(null, type);
        }

        public static PeopleFolderList GetPeopleFolderList(
            Condition condition,
            FolderType type)
        {
            // The caller's condition is passed through UpdateCriteria, together with the folder
            // type and the class name, before the fetch.
            PeopleFolderList lList = Session2.Instance().GetList(
                new DefaultCriteria(UpdateCriteria(condition, type, typeof(PeopleFolder).Name),
                typeof(PeopleFolderList))) as PeopleFolderList;

            lList.mFolderType = type;
            lList.RegisterToChannel("PeopleFolder");
            return lList;
        }

        #endregion

        #region "Async" - Async Factories
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            // The asynchronous path applies the same criteria update and wraps the result in
            // FolderCriteria.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(PeopleFolder).Name);

            return Session2.Instance().BeginGetList(
                new FolderCriteria(type, searchCondition, typeof(PeopleFolderList)), callback, state);
        }

        public static PeopleFolderList EndGetList(IAsyncResult ar)
        {
            PeopleFolderList pFolders = (PeopleFolderList)Session2.Instance().EndGetList(ar);
            // The folder type is restored only when the state object given to BeginGetList was a
            // FolderType; otherwise the list keeps its default type.
            if (ar.AsyncState is FolderType)
            {
                pFolders.mFolderType = (FolderType)ar.AsyncState;
            }
            pFolders.RegisterToChannel("PeopleFolder");

            return pFolders;
        }
        #endregion

        #region DB Functions

        protected override FieldCollection GetSelectFields()
        {
            return PeopleFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return PeopleFolder.GetPeopleFolder(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Lists created by the base class default to Private folders.
            return PeopleFolderList.NewPeopleFolderList(FolderType.Private);
        }

        protected override string GetFetchContext()
        {
            return "PeopleFolder";
        }

        #endregion
    }

    #endregion
}
