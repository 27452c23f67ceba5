/*
 * Builds one folder list that holds both equipment item folders and activity item folders by
 * running the inherited fetch query twice on the same connection. The mCurrentFolderType field
 * works as a switch. While it is Equipment, the select fields, row factory, fetch context and
 * folder type name all refer to the equipment folder type. Once Fetch flips it to Activity, the
 * same overrides refer to the activity folder type. The factory methods get the list from the
 * session or create it empty, then subscribe it to change channels so that changes to the folders
 * are picked up.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using System.Data.SqlClient;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable()]
    public class EquipmentVirtualFolderCombinedList : FolderObjectsList
    {
        /// <summary>
        /// Selects which of the two folder kinds the overrides below currently serve; only Fetch
        /// changes it.
        /// </summary>
        private enum EquipmentVirtualFolderType
        {
            Equipment,
            Activity
        }

        /// <summary>
        /// Starts as Equipment, the enum's default value, so the first query in Fetch reads
        /// equipment folders without an explicit assignment. Nothing sets it back after Fetch.
        /// </summary>
        EquipmentVirtualFolderType mCurrentFolderType;

        private EquipmentVirtualFolderCombinedList() { }

        /// <summary>
        /// Hides the base indexer; an entry that is not a Folder comes back as null because of the
        /// as-cast.
        /// </summary>
        public new Folder this[int index]
        {
            get
            {
                return this.List[index] as Folder;
            }
        }

        #region Factory Methods

        /// <summary>
        /// Creates an empty list with no fetch and subscribes it to both folder channels.
        /// </summary>
        public static EquipmentVirtualFolderCombinedList NewEquipmentVirtualFolderCombinedList()
        {
            EquipmentVirtualFolderCombinedList list = new EquipmentVirtualFolderCombinedList();
            list.mFolderType = FolderType.Equipment;

            list.RegisterToChannel(typeof(EquipmentItemFolder).Name);
            list.RegisterToChannel(typeof(ActivityItemFolder).Name);            

            return list;
        }

        public static EquipmentVirtualFolderCombinedList GetEquipmentVirtualFolderCombinedList(FolderType type)
        {
            EquipmentVirtualFolderCombinedList list;
            // The type argument goes into the criteria only.
            list = Session2.Instance().GetList(
                new FolderCriteria(type,
                new SimpleCondition(),
                typeof(EquipmentVirtualFolderCombinedList))
                ) as EquipmentVirtualFolderCombinedList;

            // Set to Equipment after retrieval, whatever type was requested.
            list.mFolderType = FolderType.Equipment;
            //Because we're fetching this without activity items, we need to do so for activity items too when they change
            //so that the counts update for the parents
            list.RegisterToChannel(typeof(ActivityItemFolder).Name);

            return list;
        }

        /// <summary>
        /// Asynchronous form of the fetch; pass the returned IAsyncResult to EndGetList to obtain
        /// the list.
        /// </summary>
        public static IAsyncResult BeginGetList(AsyncCallback callback, object state)
        {
            return Session2.Instance().BeginGetList(
                new FolderCriteria(FolderType.Equipment,
                new SimpleCondition(),
                typeof(EquipmentVirtualFolderCombinedList)),
                callback, state);
        }

        /// <summary>
        /// Unlike GetEquipmentVirtualFolderCombinedList, this subscribes the list to no channel.
        /// </summary>
        public static EquipmentVirtualFolderCombinedList EndGetList(IAsyncResult ar)
        {
            EquipmentVirtualFolderCombinedList list = (EquipmentVirtualFolderCombinedList)Session2.Instance().EndGetList(ar);
            list.mFolderType = FolderType.Equipment;
            return list;
        }

        #endregion

        #region Overrides

        protected override void Fetch(IDbConnection conn, DefaultCriteria crit)
        {
            // Cloned so that each of the two queries adjusts the same untouched condition, not the
            // one already changed for equipment.
            Condition origCondition = crit.SearchCondition.Clone();
            AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
            FolderCriteria folderCrit = (FolderCriteria)crit;
            Condition updatedCondition = UpdateCriteria(origCondition, FolderType.Equipment, GetCurrentFolderTypeName());
            folderCrit.UpdateCondition(updatedCondition);
            DoRunFetchQuery(conn, folderCrit, helper);
            // From here on, every mode-dependent override answers for activity folders, so the
            // second query selects and builds activity item folders.
            this.mCurrentFolderType = EquipmentVirtualFolderType.Activity;
            updatedCondition = UpdateCriteria(origCondition, FolderType.Equipment, GetCurrentFolderTypeName());
            folderCrit.UpdateCondition(updatedCondition);
            DoRunFetchQuery(conn, folderCrit, helper);
        }

        /// <summary>
        /// Supplies the type name that UpdateCriteria uses to adjust the condition for the current
        /// mode.
        /// </summary>
        private string GetCurrentFolderTypeName()
        {
            if (this.mCurrentFolderType == EquipmentVirtualFolderType.Equipment)
                return typeof(EquipmentItemFolder).Name;
            else
                return typeof(ActivityItemFolder).Name;
        }

        protected override FieldCollection GetSelectFields()
        {
            if (this.mCurrentFolderType == EquipmentVirtualFolderType.Equipment)
                return EquipmentItemFolder.GetSelectProperties();
            else
                return ActivityItemFolder.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            if (this.mCurrentFolderType == EquipmentVirtualFolderType.Equipment)
                return EquipmentItemFolder.GetEquipmentItemFolder(reader);
            else
                return ActivityItemFolder.GetActivityItemFolder(reader);
        }

        /// <summary>
        /// The new instance starts in Equipment mode and is not subscribed to any channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return new EquipmentVirtualFolderCombinedList();
        }

        protected override string GetFetchContext()
        {
            if (this.mCurrentFolderType == EquipmentVirtualFolderType.Equipment)
                return typeof(EquipmentItemFolder).Name;
            else
                return typeof(ActivityItemFolder).Name;
        }

        #endregion
    }
}
