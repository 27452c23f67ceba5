/*
 * Read-only list of child action info records, filled in three ways: by a filter condition wrapped
 * in DynamicCriteria, by a parent stage ID wrapped in ParentDefaultCriteria, or straight from a
 * reader the caller supplies. DataPortal_Fetch sends ParentDefaultCriteria to the private Fetch,
 * which runs a stored procedure; every other criteria type goes to the base class. The protected
 * overrides give the base query its select fields, row mapping, fetch context, empty-list factory
 * and view permission.
 */
using OblaVo.QueryBuilder;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentStageChildActionInfoList : BacchusReadOnlyCollectionBase2
    {
        #region Constructor

        /// <summary>
        /// Sorting and finding are turned on. Unlike the editable action collection, it is not
        /// marked as a child.
        /// </summary>
        protected IncidentStageChildActionInfoList()
        {
            //< doc:Constructor/Private Constructor(s)/IncidentStageActionInfoList
            AllowSort = true;
            AllowFind = true;
            //>
        }

        //< doc:Methods/Indexer
        public IncidentStageChildActionInfo this[int index]
        {
            get
            {
                // The cast uses "as", so an entry of another type comes back as null.
                return (List[index] as IncidentStageChildActionInfo);
            }
        }
        //>

        #endregion

        #region Factory Methods

        //< doc:Methods/Factory Method
        public static IncidentStageChildActionInfoList NewIncidentStageActionInfoList()
        {
            // Returns an empty list; no data is fetched.
            return new IncidentStageChildActionInfoList();
        }
        //>
        public static IncidentStageChildActionInfoList GetIncidentStageActionInfoList(OblaVo.Filters.Conditions.Condition condition)
        {

            // DynamicCriteria is not ParentDefaultCriteria, so DataPortal_Fetch hands this request
            // to the base fetch. The result is cast with "as", so any other return type becomes
            // null.
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(IncidentStageChildActionInfoList))) as IncidentStageChildActionInfoList;
        }

        public static void PageIncidentStageActionInfoList(OblaVo.Filters.Conditions.Condition condition, ListPagedCallback listPaged, object state)
        {
            // Paged form of the condition query: results go to the listPaged callback together
            // with state instead of being returned.
            Session2.Instance().PageList(new DynamicCriteria(condition, typeof(IncidentStageChildActionInfoList)), listPaged, state);
        }


        #endregion

        #region Copy from reader

        //< doc:Methods/Copy from reader
        public static IncidentStageChildActionInfoList GetIncidentStageActionInfoList(SafeDataReader reader)
        {
            IncidentStageChildActionInfoList incidentStageInfoList = NewIncidentStageActionInfoList();
            // Fills the new list from the caller's open reader through the base Fetch, passing
            // false for its second argument.
            incidentStageInfoList.Fetch(reader, false);
            return incidentStageInfoList;
        }
        //>

        #endregion

        #region Copy from parent

        //< doc:Methods/Copy from parent
        public static IncidentStageChildActionInfoList GetIncidentStageActionInfoList(IncidentStageInfo parent)
        {
            // Wrapping parent.ID in ParentDefaultCriteria is what makes DataPortal_Fetch take the
            // stored-procedure path.
            return Session2.Instance().GetList(new ParentDefaultCriteria(parent.ID, typeof(IncidentStageChildActionInfoList))) as IncidentStageChildActionInfoList;
        }

        #endregion

        #region Data Access

        protected override FieldCollection GetSelectFields()
        {
            return IncidentStageChildActionInfo.GetSelectProperties();
        }

        /// <summary>
        /// Rows become IncidentStageChildActionInfo through the same factory the private Fetch
        /// uses, so both load paths build the same items.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return IncidentStageChildActionInfo.GetIncidentStageActionInfo(reader);
        }

        protected override string FetchContext
        {
            get
            {
                // Context string handed to the base class for its dynamic fetches.
                return "Incident.IncidentStage";
            }
        }

        /// <summary>
        /// Gives the base class an empty instance of this exact type to fill.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new IncidentStageChildActionInfoList();
        }

        #endregion

        #region Static Query Methods

        //< doc:CanViewList
        protected override bool CanViewList()
        {
            // Viewing the list requires the static permission for the incident stage command.
            return HasStaticPermission(Bacchus.Security.Common.SecurableCommandID.CmdIncidentStage);
        }
        //>

        //< doc:DataPortal_FetchModified
        protected override void DataPortal_Fetch(object criteria)
        {
            // The criteria type picks the load path; only ParentDefaultCriteria skips the base
            // query.
            if (criteria is ParentDefaultCriteria)
            {
                Fetch((criteria as ParentDefaultCriteria).ParentID);
            }
            else
            {
                base.DataPortal_Fetch(criteria);
            }
        }

        private void Fetch(int parentID)
        {
            using (System.Data.IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // The stored procedure receives the parent ID from the criteria. Each row is
                    // appended through Add, and the finally blocks close the reader and the
                    // connection even if a read fails.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectIncidentStageActionInfosByIncidentStageActionID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                Add(IncidentStageChildActionInfo.GetIncidentStageActionInfo(reader));
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }
        //>

        [Serializable]
        protected class ParentDefaultCriteria : CriteriaBase
        {
            public int ParentID { get; private set; }
            /// <summary>
            /// Carries only the parent ID and the list type. The class is Serializable so it can
            /// travel through the data portal.
            /// </summary>
            public ParentDefaultCriteria(int parentID, Type type) :
                base(type)
            {
                this.ParentID = parentID;
            }
        }
        #endregion
    }
}
