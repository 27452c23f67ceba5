/*
 * Provides the root list of audit folders of one FolderType, fetched through Session2
 * synchronously or asynchronously. Each getter adds the type and the "AuditFolder" type name to
 * the search condition through UpdateCriteria. It then records the folder type on the list and
 * registers the list to the "AuditFolder" channel. The overrides give the base class its select
 * fields, row factory, empty-list factory and fetch context.
 */
using System;
using System.ComponentModel;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Description of AuditFoldersList.
	/// </summary>
    [Serializable()]
    public class AuditFoldersList : FolderObjectsList
	{

        #region Business Methods

        /// <summary>
        /// Hides the base indexer to return AuditFolder, or null for elements of another type.
        /// </summary>
        public new AuditFolder this[int index]
        {
            get { return List[index] as AuditFolder; }
        }

        #endregion

        #region Constructor

        private AuditFoldersList() : base() { }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Creates an empty, unfetched list that is still registered to the channel.
        /// </summary>
        public static AuditFoldersList NewAuditFoldersList(FolderType type)
        {
            AuditFoldersList list = new AuditFoldersList();
            list.mFolderType = type;
            list.RegisterToChannel("AuditFolder");
            return list;
        }

        public static AuditFoldersList GetAuditFoldersList(Condition condition, FolderType type)
        {
            AuditFoldersList coll = Session2.Instance().GetList(new DefaultCriteria(UpdateCriteria(condition, type, typeof(AuditFolder).Name), typeof(AuditFoldersList))) as AuditFoldersList;
            coll.mFolderType = type;
            coll.RegisterToChannel("AuditFolder");
            return coll;
        }

        /// <summary>
        /// Starts from a fresh SimpleCondition, so only the constraints that UpdateCriteria adds
        /// apply.
        /// </summary>
        public static AuditFoldersList GetAuditFoldersList(FolderType type)
        {
            AuditFoldersList coll = Session2.Instance().GetList(new DefaultCriteria(UpdateCriteria(new SimpleCondition(), type, typeof(AuditFolder).Name), typeof(AuditFoldersList))) as AuditFoldersList;
            coll.mFolderType = type;
            coll.RegisterToChannel("AuditFolder");
            return coll;
        }

        /// <summary>
        /// Uses FolderCriteria, where the synchronous getters use DefaultCriteria. Passing the
        /// FolderType as state lets EndGetList restore it.
        /// </summary>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(AuditFolder).Name);
            return CSLAUtils.Session.Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(AuditFoldersList)), callback, state);
        }

        /// <summary>
        /// The folder type is restored only when the caller passed it as the async state. Otherwise
        /// mFolderType keeps its default. Like the synchronous getters, this one registers to the
        /// channel.
        /// </summary>
        public static AuditFoldersList EndGetList(IAsyncResult ar)
        {
            AuditFoldersList list = (AuditFoldersList)CSLAUtils.Session.Session2.Instance().EndGetList(ar);
            if (ar.AsyncState is FolderType)
            {
                list.mFolderType = (FolderType)ar.AsyncState;
            }
            list.RegisterToChannel("AuditFolder");
            return list;
        }
        #endregion

        protected override FieldCollection GetSelectFields()
        {
            return AuditFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return AuditFolder.GetAuditFolder(reader);
        }

        /// <summary>
        /// An empty list made here is always of the User folder type.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return AuditFoldersList.NewAuditFoldersList(FolderType.User);
        }

        /// <summary>
        /// The fetch context string is the same name used as the channel name.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "AuditFolder";
        }
    }
}
