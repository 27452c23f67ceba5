using System;
using System.Data.SqlClient;


using Csla.Data;

using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
    /// <summary>
    /// The Subscribe attribute ties this list to "OccurrenceFolder" events so that it refreshes
    /// itself when folders change.
    /// </summary>
    [Serializable, ActiveObjects.Subscribe("OccurrenceFolder")]
    public class OccurrenceFoldersList : FolderObjectsList<OccurrenceFoldersList, OccurrenceFolder>
    {
        #region Constructors

        private OccurrenceFoldersList()
        {
            // Registration happens in the constructor, so every instance, whether new or fetched,
            // takes part in change notifications.
            RegisterAndSubscribe();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new list
        /// </summary>
        public static OccurrenceFoldersList NewOccurrenceFoldersList(FolderType type)
        {
            OccurrenceFoldersList list = new OccurrenceFoldersList();

            list.mFolderType = type;

            return list;
        }

        /// <summary>
        /// Retrieves the list of objects
        /// </summary>
        public static OccurrenceFoldersList GetOccurrenceFoldersList(Filters.Conditions.Condition searchCondition, FolderType type)
        {
            // The search condition is narrowed by folder type and by the folder class name before
            // the fetch, so callers pass only their own filter.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(OccurrenceFolder).Name);

            OccurrenceFoldersList list = (OccurrenceFoldersList)Session.Instance().GetList(new FolderCriteria(type, searchCondition, typeof(OccurrenceFoldersList)));

            // The type is set again after the fetch because the list returned by the session may
            // not have gone through DataPortal_Fetch here.
            list.mFolderType = type;

            return list;
        }

        /// <summary>
        /// An empty Conjunction stands for no extra filter, so every folder of the given type is
        /// returned.
        /// </summary>
        public static OccurrenceFoldersList GetOccurrenceFoldersList(FolderType type)
        {
            return GetOccurrenceFoldersList(new Filters.Conditions.Conjunction(), type);
        }

        // Async Methods
        public static IAsyncResult BeginGetList(FolderType type, Filters.Conditions.Condition searchCondition, AsyncCallback callback, object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(OccurrenceFolder).Name);

            return Session.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(OccurrenceFoldersList)), callback, state);
        }

        public static OccurrenceFoldersList EndGetList(IAsyncResult ar)
        {
            var list = (OccurrenceFoldersList)Session.Instance().EndGetList(ar);

            // The folder type is only restored when the caller passed a FolderType as the async
            // state; any other state leaves it unset.
            if (ar.AsyncState is FolderType)
            {
                list.mFolderType = (FolderType)ar.AsyncState;
            }

            return list;
        }

        #endregion

        protected override void DataPortal_Fetch(object criteria)
        {
            // The type is taken from the criteria before the base fetch runs, so it is already in
            // place while rows are read.
            mFolderType = ((FolderCriteria)criteria).FolderType;

            base.DataPortal_Fetch(criteria);
        }

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return OccurrenceFolder.GetSelectProperties();
        }

        protected override OccurrenceFolder PopulateObject(SafeDataReader reader)
        {
            return OccurrenceFolder.GetOccurrenceFolder(reader);
        }

        protected override string GetFetchContext()
        {
            return "OccurrenceFolder";
        }

        /// <summary>
        /// Lists created by the base class always start as Personal, whatever type this list has.
        /// </summary>
        protected override OccurrenceFoldersList GetNewList()
        {
            return OccurrenceFoldersList.NewOccurrenceFoldersList(FolderType.Personal);
        }
    }
}
