using System;
using CSLA;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFoldersList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an immediate child of <see cref="FolderObjectsList"/>.<br/>
    /// </remarks>
    [Serializable]
    public class IncidentStageFoldersList : FolderObjectsList
    {
        #region Constructor

        private IncidentStageFoldersList()
        {
            //< doc:Constructor/Private Constructor with parameters/IncidentFoldersList
            // prevent direct creation            
            //>
        }



        #endregion
        
        #region Collection Indexer
        public IncidentStageFolder this[int index]
        {
            get { return List[index] as IncidentStageFolder; }
        }
        #endregion
       
        #region Factory Methods

        //< doc:Methods/Factory Method
        /// <summary>
        /// Factory method. Creates a new <see cref="IncidentStageFoldersList"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="IncidentStageFoldersList"/> collection.</returns>
        public static IncidentStageFoldersList NewIncidentStageFoldersList(FolderType type)
        {
            // New lists always listen on the IncidentStageFolder channel, the same as fetched
            // ones.
            IncidentStageFoldersList list = new IncidentStageFoldersList();
            list.mFolderType = type;
            list.RegisterToChannel("IncidentStageFolder");
            return list;
        }
        //>

        //< doc:Methods/Factory Method
        /// <summary>
        /// Factory method. Loads a <see cref="IncidentStageFoldersList"/> collection, based on given parameters.
        /// </summary>
        /// <param name="searchCondition">The search condition.</param>
        /// <param name="type">The folder type.</param>
        /// <returns>A reference to the fetched <see cref="IncidentStageFoldersList"/> collection.</returns>
        public static IncidentStageFoldersList GetIncidentStageFoldersList(Condition searchCondition, FolderType type)
        {
            // The condition is narrowed to the folder type before querying. Passing an empty
            // Conjunction therefore returns all folders of that type.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentStageFolder).Name);
            // Throws if the session returns something other than this list type, because list is
            // used unchecked.
            IncidentStageFoldersList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentStageFoldersList))) as IncidentStageFoldersList;
            list.mFolderType = type;
            list.RegisterToChannel("IncidentStageFolder");
            return list;
        }
        //>

        public static IncidentStageFoldersList GetIncidentStageFoldersList(FolderType type)
        {
            return GetIncidentStageFoldersList(new Conjunction(), type);
        }


        // Async versions

        //< doc:AsyncMethod
        /// <summary>
        /// Start async retrieval of the list, based on the given folder type and search condition.
        /// </summary>
        /// <param name="type">The folder type.</param>
        /// <param name="searchCondition">The search condition.</param>
        /// <param name="callback">The <see cref="AsyncCallback"/> callback method.</param>
        /// <param name="state">A user-defined state object.</param>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentStageFolder).Name);
            // The async path uses FolderCriteria rather than DefaultCriteria, and the folder type
            // is not set here; EndGetList sets it only when AsyncState is a FolderType.
            return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(IncidentStageFoldersList)), callback, state);
        }
        //>

       
        //< doc:AsyncMethod
        public static IncidentStageFoldersList EndGetList(IAsyncResult ar)
        {
            IncidentStageFoldersList list = Session2.Instance().EndGetList(ar) as IncidentStageFoldersList;
            // Callers must pass the FolderType as the state object. Otherwise mFolderType keeps
            // the value it was created with.
            if (ar.AsyncState is FolderType)
                list.mFolderType = (FolderType)ar.AsyncState;
            list.RegisterToChannel("IncidentStageFolder");
            return list;
        }
        //>
        #endregion

        #region Static Query Methods

        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
        {
            return IncidentStageFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return IncidentStageFolder.GetIncidentStageFolder(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Lists built through this base hook always start as personal-folder lists.
            return NewIncidentStageFoldersList(FolderType.PersonalFolder);
        }
   
        protected override string GetFetchContext()
        {
            return "IncidentStageFolder";
        }
        #endregion
    }
}
