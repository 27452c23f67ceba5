/*
 * Defines the child collections of an occurrence folder: a collection of related occurrence
 * entries, a published-to item type, and a collection of those items. Each collection can start
 * empty, be filled from a SafeDataReader passed in by its caller, or be loaded on demand by asking
 * the session for a list keyed by the folder's ID and the collection's type. The overrides give
 * the base collections a stored procedure name and factories that turn reader data or an ID into
 * child objects. Published-to items get an ID from NewID and are marked as children in their only
 * constructor.
 */
using System;
using System.Data.SqlClient;


using Csla.Data;

using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
    [Serializable]
    public class OccurrenceFolderOccurrencesCollection : FolderRelatedObjectsCollection<OccurrenceFolderOccurrencesCollection, OccurrenceFolderOccurrence>
    {
        #region Constructors

        /// <summary>
        /// The constructor is private so instances come only from the factory methods below, which
        /// decide whether the collection starts empty or is filled from a reader.
        /// </summary>
        private OccurrenceFolderOccurrencesCollection()
        {

        }

        #endregion

        #region Factory Methods

        internal static OccurrenceFolderOccurrencesCollection NewOccurrenceFolderOccurrencesCollection()
        {
            return new OccurrenceFolderOccurrencesCollection();
        }

        /// <summary>
        /// The caller owns the reader and its position; Fetch runs on it straight away, so the
        /// reader must already hold this collection's rows.
        /// </summary>
        internal static OccurrenceFolderOccurrencesCollection GetOccurrenceFolderOccurrencesCollection(SafeDataReader reader)
        {
            OccurrenceFolderOccurrencesCollection folderHistoryEntriesCollection = new OccurrenceFolderOccurrencesCollection();

            folderHistoryEntriesCollection.Fetch(reader);
            return folderHistoryEntriesCollection;
        }

        internal static OccurrenceFolderOccurrencesCollection GetOccurrenceFolderOccurrencesCollection(OccurrenceFolder folder)
        {
            // On-demand load: the criteria pair the folder's ID with this collection's type, and
            // the direct cast throws InvalidCastException if the session returns a list of another
            // type; folder must not be null, since its ID is read.
            return (OccurrenceFolderOccurrencesCollection)Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceFolderOccurrencesCollection)));
        }

        #endregion

        protected override OccurrenceFolderOccurrence PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceFolderOccurrence.GetOccurrenceFolderOccurrence(reader);
        }

        /// <summary>
        /// Wraps the ID of an existing object as a new related entry; no database read happens
        /// here.
        /// </summary>
        protected override OccurrenceFolderOccurrence CreateNewRelatedObject(int id)
        {
            return OccurrenceFolderOccurrence.NewOccurrenceFolderOccurrence(id);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceFolderOccurrencesByFolderID"; }
        }
    }

    [Serializable]
    public class OccurrenceFolderPublishedToItem : FolderPublishedToItem<OccurrenceFolderPublishedToItem>
    {
        #region Constructors

        private OccurrenceFolderPublishedToItem()
        {
            // Every instance, whether new or about to be fetched, first gets NewID as its ID and
            // is marked as a child before any Fetch call runs on it.
            SetID(NewID);
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceFolderPublishedToItem NewOccurrenceFolderPublishedToItem()
        {
            return new OccurrenceFolderPublishedToItem();
        }

        internal static OccurrenceFolderPublishedToItem GetOccurrenceFolderPublishedToItem(SafeDataReader reader)
        {
            OccurrenceFolderPublishedToItem folderPublishedToItem = new OccurrenceFolderPublishedToItem();
            folderPublishedToItem.Fetch(reader);
            return folderPublishedToItem;
        }

        #endregion
    }

    [Serializable]
    public class OccurrenceFolderPublishedToItemsCollection : FolderPublishedToItemsCollection<OccurrenceFolderPublishedToItemsCollection, OccurrenceFolderPublishedToItem>
    {
        #region Constructors

        private OccurrenceFolderPublishedToItemsCollection()
        {

        }

        #endregion

        #region Factory Methods

        internal static OccurrenceFolderPublishedToItemsCollection NewOccurrenceFolderPublishedToItemsCollection()
        {
            return new OccurrenceFolderPublishedToItemsCollection();
        }

        internal static OccurrenceFolderPublishedToItemsCollection GetOccurrenceFolderPublishedToItemsCollection(SafeDataReader reader)
        {
            OccurrenceFolderPublishedToItemsCollection folderPublishedToItemsCollection = new OccurrenceFolderPublishedToItemsCollection();

            folderPublishedToItemsCollection.Fetch(reader);
            return folderPublishedToItemsCollection;
        }

        internal static OccurrenceFolderPublishedToItemsCollection GetOccurrenceFolderPublishedToItemsCollection(OccurrenceFolder folder)
        {
            // Same on-demand path as the occurrences collection, keyed by the folder's ID; a null
            // folder or a list of the wrong type fails here.
            return (OccurrenceFolderPublishedToItemsCollection)Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceFolderPublishedToItemsCollection)));
        }

        #endregion

        protected override OccurrenceFolderPublishedToItem PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceFolderPublishedToItem.GetOccurrenceFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceFolderPublishedToItemsByFolderID"; }
        }

        /// <summary>
        /// Fills only one pair of fields, chosen by isGroup; the other pair is left as the new item
        /// holds it. For example, (42, "Admins", true) sets GroupID 42 and GroupName "Admins",
        /// while (7, "Sam", false) sets PersonID 7 and PersonName "Sam".
        /// </summary>
        protected override OccurrenceFolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            OccurrenceFolderPublishedToItem item = OccurrenceFolderPublishedToItem.NewOccurrenceFolderPublishedToItem();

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
}
