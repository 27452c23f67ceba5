/*
 * Builds a root list of activity item folders for one folder type, either empty or fetched through
 * Session2 with a search condition first rewritten by UpdateCriteria. Each factory path,
 * synchronous or asynchronous, stores the folder type and registers the list on the
 * "ActivityItemFolder" channel before returning it. The overrides give the base class its select
 * fields, row-to-object conversion, a fresh User-type list and the fetch context.
 */
using System;
using System.Data.SqlClient;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Summary description for ActivityItemFoldersList.
    /// </summary>
    public class ActivityItemFoldersList : FolderObjectsList
    {
        /// <summary>
        /// Private so that lists are only obtained through the static factories, which set the type
        /// and channel registration.
        /// </summary>
        ActivityItemFoldersList()
        { /* require use of factory methods */ }

        /// <summary>
        /// Uses an as-cast, so an element that is not an ActivityItemFolder comes back as null
        /// rather than throwing.
        /// </summary>
        public ActivityItemFolder this[int index]
        {
            get { return List[index] as ActivityItemFolder; }
        }

        public static ActivityItemFoldersList NewActivityItemFoldersList(FolderType type)
        {
            ActivityItemFoldersList list = new ActivityItemFoldersList();
            list.mFolderType = type;
            list.RegisterToChannel("ActivityItemFolder");
            return list;
        }

        /// <summary>
        /// The synchronous path fetches with DefaultCriteria, while the asynchronous path sends a
        /// FolderCriteria that also carries the type.
        /// </summary>
        public static ActivityItemFoldersList GetActivityItemFoldersList(Condition searchCondition, FolderType type)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(ActivityItemFolder).Name);
            ActivityItemFoldersList list = (ActivityItemFoldersList)Session2.Instance().GetList(
				new DefaultCriteria(searchCondition, typeof(ActivityItemFoldersList)));

            list.mFolderType = type;
            list.RegisterToChannel("ActivityItemFolder");
            return list;
        }

        /// <summary>
        /// Starts from an empty Conjunction as the search condition before UpdateCriteria adds the
        /// folder-type conditions.
        /// </summary>
        public static ActivityItemFoldersList GetActivityItemFoldersList(FolderType type)
        {
            return GetActivityItemFoldersList(new Conjunction(),type);
        }

        /// <summary>
        /// Callers should pass the FolderType as state, because EndGetList reads the type back from
        /// AsyncState.
        /// </summary>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(ActivityItemFolder).Name);
            return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(ActivityItemFoldersList)), callback, state);
        }

        public static ActivityItemFoldersList EndGetList(IAsyncResult ar)
        {
            ActivityItemFoldersList list = (ActivityItemFoldersList)Session2.Instance().EndGetList(ar);
            // The folder type is restored only when the async state is a FolderType; with any
            // other state the list keeps its default type. This path registers on the channel
            // too.
            if (ar.AsyncState is FolderType)
                list.mFolderType = (FolderType)ar.AsyncState;
            list.RegisterToChannel("ActivityItemFolder");
            return list;
        }

        protected override FieldCollection GetSelectFields()
        {
            return ActivityItemFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return ActivityItemFolder.GetActivityItemFolder(reader);
        }

        /// <summary>
        /// Lists created by the base class default to the User folder type.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewActivityItemFoldersList(FolderType.User);
        }

        /// <summary>
        /// The fetch context uses the same name as the channel the factories register on.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "ActivityItemFolder";
        }
    }
}
