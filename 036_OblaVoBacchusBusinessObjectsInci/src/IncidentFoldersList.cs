using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// A root list of incident folders, each list holding one folder type.
    /// </summary>
    [Serializable]
    public class IncidentFoldersList : FolderObjectsList
    {
        private IncidentFoldersList()
        { /* require use of factory methods */ }
      
        #region Indexers
        public IncidentFolder this[int index]
        {
            get { return List[index] as IncidentFolder; }
        }
        #endregion // Indexers

        #region Factory Methods

        public static IncidentFoldersList NewIncidentFoldersList(FolderType type)
        {
            IncidentFoldersList folderList = new IncidentFoldersList();
            // Registers with the IncidentFolder channel so that changes to folders reach this
            // list.
            folderList.mFolderType = type;
            folderList.RegisterToChannel(typeof(IncidentFolder).Name);         
            return folderList;
        }

        /// <summary>
        /// Factory method to retrieve a <see cref="IncidentFoldersList"/>
        /// </summary>
        /// <returns>A reference to the fetched <see cref="IncidentFoldersList"/></returns>
        public static IncidentFoldersList GetIncidentFoldersList(OblaVo.Filters.Conditions.Condition searchCondition, FolderType type)
        {
            // Adds the folder-type filter to the caller's condition before the list is fetched.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentFolder).Name);
            IncidentFoldersList folderList = (IncidentFoldersList)OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(IncidentFoldersList)));
            folderList.mFolderType = type;
            folderList.RegisterToChannel(typeof(IncidentFolder).Name);
            return folderList;
        }

        /// <summary>
        /// Factory method to retrieve a <see cref="IncidentFoldersList"/>
        /// </summary>
        /// <returns>A reference to the fetched <see cref="IncidentFoldersList"/></returns>
        public static IncidentFoldersList GetIncidentFoldersList(FolderType type)
        {
            // An empty conjunction applies no further filter, so every folder of the given type is
            // returned.
            return GetIncidentFoldersList(new OblaVo.Filters.Conditions.Conjunction(), type);
        }

        /// <summary>
        /// Factory method to asynchronously retrieve a <see cref="IncidentFoldersList"/>
        /// </summary>
        /// <param name="callback">The method to call when the retrieval is complete</param>
        /// <param name="state">An object containing any additional information to be provided to the callback
        /// when the retrieval is finished.</param>
        /// <returns>An <see cref="IAsyncResult"/> to use when calling <see cref="EndGetList"/></returns>
        /// <remarks>The callback method is expected to follow the <see cref="AsyncCallback"/> pattern.</remarks>
        public static IAsyncResult BeginGetList(FolderType type, OblaVo.Filters.Conditions.Condition searchCondition, AsyncCallback callback, object state)
        {
            // The folder type is passed in the criteria, but EndGetList reads it only from the
            // async state, so callers should pass the FolderType as the state.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentFolder).Name);
            return OblaVo.CSLAUtils.Session.Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(IncidentFoldersList)), callback, state);
        }

        public static IncidentFoldersList EndGetList(IAsyncResult ar)
        {
            IncidentFoldersList folderList = (IncidentFoldersList)OblaVo.CSLAUtils.Session.Session2.Instance().EndGetList(ar);
            // If the state is not a FolderType, the folder type is left unset and the list is not
            // registered to the channel.
            if (ar.AsyncState is FolderType)
            {
                folderList.mFolderType = (FolderType)ar.AsyncState;
                folderList.RegisterToChannel(typeof(IncidentFolder).Name);
            }
            return folderList;
        }

        #endregion // Factory Methods

        #region DataPortal

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return IncidentFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return IncidentFolder.GetIncidentFolder(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Fresh lists made by the base class are always of type Distribution.
            return NewIncidentFoldersList(FolderType.Distribution);
        }

        protected override string GetFetchContext()
        {
            return typeof(IncidentFolder).Name;
        }
        #endregion // DataProtal
    }
}
