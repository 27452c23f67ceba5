/*
 * Builds one folder list that holds incident, stage and stage-action folders together. The
 * factories and EndGetList set the folder type to private and register the list on the three
 * folder channels; BeginGetList does none of that setup, so it must be paired with EndGetList.
 * Fetch runs three queries over one connection in a fixed order, moving mCurrentFolderType along
 * between them, and that field switches the select fields, the row reader and the fetch context
 * that the overrides below return.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;

using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentVirtualFolderCombinedList : FolderObjectsList
    {
        #region Constructor

        private IncidentVirtualFolderCombinedList()
            : base()
        { /* Require use of factory methods */ }

        public Folder this[int index]
        {
            get { return List[index] as Folder; }
        }

        #endregion
        /// <summary>
        /// Selects which folder class the overrides below serve; Incident is the first value and so
        /// the default of mCurrentFolderType.
        /// </summary>
        private enum IncidentVirtualFolderType
        {
            Incident,
            Stages,
            Action,
        }

        #region Factory / Creator Methods

        public static IncidentVirtualFolderCombinedList NewIncidentVirtualFolderCombinedList()
        {
            IncidentVirtualFolderCombinedList col = new IncidentVirtualFolderCombinedList();
            // Registering on all three channels matches the three folder classes the list can
            // hold.
            col.mFolderType = FolderType.Private;

            col.RegisterToChannel("IncidentFolder");
            col.RegisterToChannel("IncidentStageFolder");
            col.RegisterToChannel("IncidentStageActionFolder");

            return col;
        }

        public static IncidentVirtualFolderCombinedList GetIncidentVirtualFolderCombinedList(FolderType type)
        {
            IncidentVirtualFolderCombinedList col = Session2.Instance().GetList(new FolderCriteria(type, new SimpleCondition(), typeof(IncidentVirtualFolderCombinedList))) as IncidentVirtualFolderCombinedList;
            
            col.mFolderType = FolderType.Private;
            // Like the new-list factory, this one registers on all three channels here.
            col.RegisterToChannel("IncidentFolder");
            col.RegisterToChannel("IncidentStageFolder");
            col.RegisterToChannel("IncidentStageActionFolder");
            
            return col;
        }

        /// <summary>
        /// Starts a fetch that always asks for private folders with an empty search condition; pass
        /// the result to EndGetList, which finishes the setup the synchronous factories do.
        /// </summary>
        public static IAsyncResult BeginGetList(AsyncCallback callback, object state)
        {
            return Session2.Instance().BeginGetList(new FolderCriteria(FolderType.Private, new SimpleCondition(), typeof(IncidentVirtualFolderCombinedList)), callback, state);
        }

        /// <summary>
        /// Hides the base EndGetList so callers get the combined type back with its folder type set
        /// to private, registered on all three channels.
        /// </summary>
        public static new IncidentVirtualFolderCombinedList EndGetList(IAsyncResult ar)
        {
            IncidentVirtualFolderCombinedList list = (IncidentVirtualFolderCombinedList)Session2.Instance().EndGetList(ar);
            list.mFolderType = FolderType.Private;
            list.RegisterToChannel("IncidentFolder");
            list.RegisterToChannel("IncidentStageFolder");
            list.RegisterToChannel("IncidentStageActionFolder");
            return list;
        }

        #endregion

        /// <summary>
        /// Shared by Fetch and the switch-based overrides; it starts as Incident, the enum's
        /// default, and is left at Action once Fetch ends.
        /// </summary>
        IncidentVirtualFolderType mCurrentFolderType;

        protected override void Fetch(IDbConnection conn, DefaultCriteria crit)
        {
            // All three conditions are built from this one search, taken from
            // crit.SearchCondition.Clone(), not from the previous query's result, so each query's
            // condition comes from the caller's search plus that query's folder type name.
            Condition search = crit.SearchCondition.Clone();
            AdoHelper aHelper = AdoHelper.CreateHelper(Provider);

            FolderCriteria folderCrit = (FolderCriteria)crit;

            // The first query runs with mCurrentFolderType as it stands, which is Incident on a
            // fresh list; the field is advanced only after each query, so the order Incident,
            // Stages, Action follows from these assignments.
            Condition condition = UpdateCriteria(search, FolderType.Private, GetCurrentFolderTypeName());
            folderCrit.UpdateCondition(condition);
            DoRunFetchQuery(conn, folderCrit, aHelper);

            mCurrentFolderType = IncidentVirtualFolderType.Stages;
            condition = UpdateCriteria(search, FolderType.Private, GetCurrentFolderTypeName());
            folderCrit.UpdateCondition(condition);
            DoRunFetchQuery(conn, folderCrit, aHelper);

            mCurrentFolderType = IncidentVirtualFolderType.Action;
            condition = UpdateCriteria(search, FolderType.Private, GetCurrentFolderTypeName());
            folderCrit.UpdateCondition(condition);
            DoRunFetchQuery(conn, folderCrit, aHelper);
        }

        /// <summary>
        /// Turns the current enum value into the folder class name given to UpdateCriteria; any
        /// value other than Incident or Stages falls through to the action folder class.
        /// </summary>
        private string GetCurrentFolderTypeName()
        {
            switch (mCurrentFolderType)
            {
                case IncidentVirtualFolderType.Incident: return typeof(IncidentFolder).Name;
                case IncidentVirtualFolderType.Stages: return typeof(IncidentStageFolder).Name;
                default: return typeof(IncidentStageActionFolder).Name;
            }
        }


        /// <summary>
        /// This switch, PopulateObject and GetFetchContext must stay in step: each maps the same
        /// enum value to the same folder class, so the selected fields, the objects built from rows
        /// and the context name agree for one query.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            switch (mCurrentFolderType)
            {
                case IncidentVirtualFolderType.Incident: return IncidentFolder.GetSelectProperties();
                case IncidentVirtualFolderType.Stages: return IncidentStageFolder.GetSelectProperties();
                default: return IncidentStageActionFolder.GetSelectProperties();
            }
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            switch (mCurrentFolderType)
            {
                case IncidentVirtualFolderType.Incident: return IncidentFolder.GetIncidentFolder(reader);
                case IncidentVirtualFolderType.Stages: return IncidentStageFolder.GetIncidentStageFolder(reader);
                default: return IncidentStageActionFolder.GetIncidentStageActionFolder(reader);
            }
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Creates a bare instance without the private folder type or the channel registrations
            // that the public factories add.
            return new IncidentVirtualFolderCombinedList();
        }

        protected override string GetFetchContext()
        {
            switch (mCurrentFolderType)
            {
                case IncidentVirtualFolderType.Incident: return "IncidentFolder";
                case IncidentVirtualFolderType.Stages: return "IncidentStageFolder";
                default: return "IncidentStageActionFolder";
            }
        }
    }
}
