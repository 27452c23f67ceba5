/*
 * Root list of equipment-item folders of one FolderType, fetched through Session2 either
 * synchronously or with a begin/end pair. Each fetch path first narrows the search condition by
 * folder type through UpdateCriteria. It then stores the type on the returned list and registers
 * the list to the "EquipmentItemFolder" channel. The base list calls back here for the select
 * fields, for turning rows into folders and for a new empty list.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data.SqlClient;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Summary description for EquipmentItemFoldersList.
	/// </summary>
    [Serializable]
	public class EquipmentItemFoldersList : FolderObjectsList
	{
        #region Constructors
        private EquipmentItemFoldersList() { }

        #endregion

        #region Indexer

        /// <summary>
        /// Hides the base indexer; an entry that is not an EquipmentItemFolder comes back as null
        /// because of the as cast.
        /// </summary>
        public new EquipmentItemFolder this[int index]
        {
            get
            {
                return List[index] as EquipmentItemFolder;
            }
        }

        #endregion

        #region Factory Methods
        public static EquipmentItemFoldersList NewEquipmentItemFoldersList(FolderType type)
        {
            EquipmentItemFoldersList col = new EquipmentItemFoldersList();
            col.mFolderType = type;
            col.RegisterToChannel("EquipmentItemFolder");
            return col;
        }

        /// <summary>
        /// The type is set on the list after the fetch returns, so the list's type matches the
        /// argument even though only the criteria carried it into the query.
        /// </summary>
        public static EquipmentItemFoldersList GetEquipmentItemFoldersList(Condition searchCondition, FolderType type)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(EquipmentItemFolder).Name);

            EquipmentItemFoldersList col = Session2.Instance().GetList
                (new DefaultCriteria(searchCondition, typeof(EquipmentItemFoldersList))) as EquipmentItemFoldersList;
            col.mFolderType = type;
            col.RegisterToChannel("EquipmentItemFolder");
            return col;
        }

        /// <summary>
        /// An empty Conjunction adds no condition of its own, leaving only the folder-type
        /// narrowing.
        /// </summary>
        public static EquipmentItemFoldersList GetEquipmentItemFoldersList(FolderType type)
        {
            return GetEquipmentItemFoldersList(new Conjunction(), type);
        }

        /// <summary>
        /// The caller's state is passed through unchanged; EndGetList sets the list's folder type
        /// only when that state is a FolderType.
        /// </summary>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
        {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(EquipmentItemFolder).Name);
            return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(EquipmentItemFoldersList)), callback, state);
        }

        public static EquipmentItemFoldersList EndGetList(IAsyncResult ar)
        {
            EquipmentItemFoldersList ret = (EquipmentItemFoldersList)Session2.Instance().EndGetList(ar);
            // When the async state is not a FolderType, mFolderType stays as the fetched list has
            // it.
            if (ar.AsyncState is FolderType)
            {
                ret.mFolderType = (FolderType)ar.AsyncState;
            }
            ret.RegisterToChannel("EquipmentItemFolder");
            return ret;
        }
        #endregion

        #region GetList Overrides

        protected override FieldCollection GetSelectFields()
        {
            return EquipmentItemFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return EquipmentItemFolder.GetEquipmentItemFolder(reader);
        }

        /// <summary>
        /// Gives a RelatedObjects-type list whatever type the current list has.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewEquipmentItemFoldersList(FolderType.RelatedObjects);
        }

        protected override string GetFetchContext()
        {
            return "EquipmentItemFolder";
        }
        #endregion
    }
}
