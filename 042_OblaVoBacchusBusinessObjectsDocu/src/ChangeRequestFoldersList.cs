/*
 * Read-only list of change request folders for one folder type, fetched through the session's list
 * retrieval either synchronously or with a Begin/End pair. Each factory creates or loads the list,
 * then sets mFolderType and subscribes the list to the "ChangeRequestFolder" channel, so that
 * setup has to follow every construction path. The overrides at the end give the base class the
 * columns to select, the per-row factory, an empty template list and the fetch context.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// ChangeRequestFolders collection (read only).
    /// </summary>
    [Serializable()]
    public class ChangeRequestFoldersList : FolderObjectsList
    {
        #region Factory Methods

        /// <summary>
        /// Private so that lists only come from the factories, which set the folder type and
        /// channel that the constructor leaves unset.
        /// </summary>
        private ChangeRequestFoldersList()
        { /* require use of factory method */
        }

        /// <summary>
        /// ChangeRequestFolder list indexer
        /// </summary>
        /// <param name="index">Index value</param>
        /// <returns>A ChangeRequestFolder object</returns>
        public ChangeRequestFolder this[int index]
        {
            get
            {
                // Uses as, so an entry of another type yields null instead of throwing.
                return List[index] as ChangeRequestFolder;
            }
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="ChangeRequestFoldersList"/> collection.
        /// </summary>
        public static ChangeRequestFoldersList NewChangeRequestFoldersList(FolderType type)
        {
            ChangeRequestFoldersList col = new ChangeRequestFoldersList();
            col.mFolderType = type;
            col.RegisterToChannel("ChangeRequestFolder");
            return col;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ChangeRequestFoldersList"/> collection.
        /// </summary>
        public static ChangeRequestFoldersList GetChangeRequestFoldersList(FolderType type)
        {
            // UpdateCriteria combines an empty SimpleCondition with the folder type and the folder
            // class name, so this overload filters by type only; the type is then stored on the
            // returned list.
            ChangeRequestFoldersList col = Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria
                (UpdateCriteria(new SimpleCondition(), type,typeof(ChangeRequestFolder).Name),typeof(ChangeRequestFoldersList))) as ChangeRequestFoldersList;
            col.mFolderType = type;
            col.RegisterToChannel("ChangeRequestFolder");
            return col;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ChangeRequestFoldersList"/> collection.
        /// </summary>
        public static ChangeRequestFoldersList GetChangeRequestFoldersList(Condition condition, FolderType type)
        {
            // Same as the overload above, except that the caller's condition is extended with the
            // folder type instead of an empty one.
            ChangeRequestFoldersList col = Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria
                (UpdateCriteria(condition, type, typeof(ChangeRequestFolder).Name),typeof(ChangeRequestFoldersList))) as ChangeRequestFoldersList;
            col.mFolderType = type;
            col.RegisterToChannel("ChangeRequestFolder");
            return col;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ChangeRequestFoldersList"/> collection asynchronously.
        /// </summary>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            // The condition is extended before the call, and FolderCriteria carries the type as
            // well; callback and state are handed to the session as given.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(ChangeRequestFolder).Name);
            return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(ChangeRequestFoldersList)), callback, state);
        }

        /// <summary>
        /// Factory method. Ends the asynchronous collection load.
        /// </summary>
        public static ChangeRequestFoldersList EndGetList(IAsyncResult ar)
        {
            ChangeRequestFoldersList col = (ChangeRequestFoldersList)Session2.Instance().EndGetList(ar);
            // The type is restored only when the async state is a FolderType; otherwise
            // mFolderType keeps its default while the channel registration still happens.
            if (ar.AsyncState is FolderType)
            {
                col.mFolderType = (FolderType)ar.AsyncState;
            }
            col.RegisterToChannel("ChangeRequestFolder");
            return col;
        }

        protected override FieldCollection GetSelectFields()
        {
            return ChangeRequestFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return ChangeRequestFolder.GetChangeRequestFolder(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // The template list always uses FolderType.All, whatever type the current list was
            // loaded for.
            return ChangeRequestFoldersList.NewChangeRequestFoldersList(FolderType.All);
        }

            #endregion

        protected override string GetFetchContext()
        {
            // Matches the channel name the factories register with.
            return "ChangeRequestFolder";
        }
    }
}
