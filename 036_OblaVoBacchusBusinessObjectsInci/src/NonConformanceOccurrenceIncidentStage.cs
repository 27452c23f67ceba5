/*
 * Child business object linking an incident stage to a non-conformance. New instances take a fresh
 * session ID plus the incident, stage and description handed to the factory. Loaded instances come
 * through Session2 with the incident's ID as the criteria, which reaches DataPortal_Fetch and then
 * Fetch(int) to read one row from a stored procedure. For updates, GetParametersCollection
 * supplies only the stage ID and the parent ID, while AlwaysCopyTo and CopyValuesTo decide when
 * and how values come back from a database object.
 */
using System;
using CSLA;
using CSLA.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class NonConformanceOccurrenceIncidentStage : BacchusBusinessBase2
    {
        #region Attributes

        /// <summary>
        /// These stay at -1 and empty if Fetch finds no row.
        /// </summary>
        string mStageDescription = string.Empty;
        int mOccurrenceIncidentID = -1;
        int mStageID = -1;
        #endregion
        
        #region Constructor - Factory methods
        private NonConformanceOccurrenceIncidentStage()
            : base()
        {
            // Both constructors end up here, so every instance, new or fetched, is marked as a
            // child.
            MarkAsChild();
        }

        private NonConformanceOccurrenceIncidentStage(int incidentID, int stageID, string stageDescription)
            : this()
        {
            // A new link gets a session-issued ID rather than one read from the database.
            SetID(Session2.NewID);

            mStageID = stageID;
            mOccurrenceIncidentID = incidentID;
            mStageDescription = stageDescription;
        }

        #endregion 
        #region Properties

        public string StageDescription
        {
            get { return mStageDescription; }
        }

        public int OccurrenceIncidentID
        {
            get { return mOccurrenceIncidentID; }
        }

        public int StageID
        {
            get { return mStageID; }
        }
        
        #endregion
        #region Factory / Creator Methods

        internal static NonConformanceOccurrenceIncidentStage NewNonConformanceOccurrenceIncidentStage(int incidentID, int stageID, string stageDescription)
        {
            return new NonConformanceOccurrenceIncidentStage(incidentID, stageID, stageDescription);
        }

        internal static NonConformanceOccurrenceIncidentStage GetNonConformanceOccurrenceIncidentStage(Incident incident)
        {
            // The incident's ID is the fetch key; DataPortal_Fetch passes it on to Fetch(int) as
            // the stored procedure argument.
            return (NonConformanceOccurrenceIncidentStage)Session2.Instance().GetObject(new DefaultCriteria(incident.ID, typeof(NonConformanceOccurrenceIncidentStage)));           
        }

        #endregion
        #region Overriden Semi-Abstract methods

        protected override void ReFetch()
        {
        }

        #endregion
        #region Update Methods Overrides To Facilitate The Stored Procedure Generation

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList paramsList = new ArrayList();

            // Only the stage ID and the parent's ID are sent; the description and incident ID have
            // no setters, are filled only by the constructor, Fetch or CopyValuesTo, and are not
            // written.
            paramsList.Add(ConnectionFactory.GetParameter("@StageID", StageID, -1));
            paramsList.Add(ConnectionFactory.GetParameter("@NonConformanceID", ParentID, -1));
        
            return (IDataParameter[])paramsList.ToArray(typeof(IDataParameter));
        }

        #endregion
        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            Fetch(((DefaultCriteria)criteria).ID);
        }

        protected override void Fetch(int incidentID)
        {
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();

				try
				{
                    AdoHelper aHelper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(aHelper.ExecuteReader(conn, "SelectOccurrenceIncidentStageNonConformanceByNonConformanceID", incidentID)))
                    {
                        try
                        {
                            // Only the first row is read; with no row the ID and fields keep their
                            // prior values, yet the object is still marked old below.
                            if (reader.Read())
                            {
                                SetID(reader.GetInt32("ID"));

                                string incidentNumber = reader.GetString("IncidentNumber");
                                string incidentType = reader.GetString("IncidentType");
                                string stageType = reader.GetString("StageType");
                                // For example, incident number INC-7, type Fire and stage Review
                                // give the description "INC-7 - Fire - Review".
                                mStageDescription = string.Format("{0} - {1} - {2}", incidentNumber, incidentType, stageType);

                                mOccurrenceIncidentID = reader.GetInt32("IncidentID");
                                mStageID = reader.GetInt32("StageID");
                            }
                        }
                        finally
                        {
                            // Reader and connection are closed in finally blocks so they close
                            // even when reading throws; the using statements then dispose them as
                            // well.
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }

            // Runs only after the connection is closed and no exception escaped, so a failed read
            // never leaves the object marked old.
            MarkOld();
        }

        #endregion
        #region Save to Database Overrides

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            // Copying is forced whenever the database object's ID differs from this object's ID.
            return (dbObj.ID != this.ID);
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from dbObj into this object, not the other way; an object of another
            // type is ignored.
            if (!(dbObj is NonConformanceOccurrenceIncidentStage))
                return;

            NonConformanceOccurrenceIncidentStage healthSafetyIncidentDBObj = (NonConformanceOccurrenceIncidentStage)dbObj;

            SetID(healthSafetyIncidentDBObj.ID);
            mStageDescription = healthSafetyIncidentDBObj.StageDescription;
            mStageID = healthSafetyIncidentDBObj.StageID;
            mOccurrenceIncidentID = healthSafetyIncidentDBObj.OccurrenceIncidentID;           
        }

        #endregion
    }
}
