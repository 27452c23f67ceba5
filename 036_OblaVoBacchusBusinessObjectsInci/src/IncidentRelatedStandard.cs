/*
 * Represents one link between an incident and an area of standard. The standard's ID serves as
 * this object's ID, and the incident is its parent. Rows are read one at a time from a reader
 * supplied by the owning collection. On save, the parent ID is taken from the Incident in the
 * update arguments before the link row is deleted or inserted. Both stored procedures receive only
 * the standard ID and the incident ID, so that pair identifies the link.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using System.Linq;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class IncidentRelatedStandard : BacchusBusinessBase , IRelationship
    {
        #region BusinessProperties

        private string mStandardDescription = string.Empty;

        public int IncidentID
        {
            get { return this.ParentID; }
        }

        [Visibility(VisibilityTargets.LIST)]
        public string StandardDescription
        {
            get { return this.mStandardDescription; }
            set { this.mStandardDescription = value; }
        }

        /// <summary>
        /// The collection fills the description from a standard's FullName, and this returns the
        /// last segment of that path.
        /// </summary>
        public string StandardName { get { return PathUtilities.GetPathLeaf(StandardDescription); } }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Marked as a child, so it is saved through its parent incident's collection rather than
        /// on its own.
        /// </summary>
        private IncidentRelatedStandard() { MarkAsChild(); }

        private IncidentRelatedStandard(int ID) : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// The argument is the standard's ID, not a new link ID; the object stays new until its
        /// parent saves it.
        /// </summary>
        internal static IncidentRelatedStandard NewIncidentRelatedStandard(int standardID)
        {
            return new IncidentRelatedStandard(standardID);
        }

        internal static IncidentRelatedStandard GetIncidentRelatedStandard(SafeDataReader reader)
        {
            IncidentRelatedStandard child = new IncidentRelatedStandard();
            child.Fetch(reader);
            return child;
        }

        private void Fetch(SafeDataReader reader)
        {
            SetParentID(reader.GetInt32("IncidentID"));
            // The link's ID is the AreaOfStandardID column, so two links from one incident to the
            // same standard would share an ID.
            SetID(reader.GetInt32("AreaOfStandardID"));

            this.mStandardDescription = reader.GetString("StandardDescription");

            this.mOID = base.ID;

            MarkOld();
        }

        #endregion
        #region Data Access

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            {
                // The parent ID is reset from the Incident being saved, so the delete uses that
                // incident's current ID.
                this.SetParentID((args.Parent as Incident).ID);
                helper.ExecuteNonQuery(args.Transaction, "DeleteAreaOfStandardIncidentByPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
            }
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            this.SetParentID((args.Parent as Incident).ID);
            // Counts existing rows for the standard and incident pair and inserts only when there
            // are none, so re-adding a standard that is already linked in the database adds no
            // duplicate row.
            int existingRecords = (int)helper.ExecuteScalar(args.Transaction, "CountAreaOfStandardIncidents", GetParametersCollection(BusinessBaseUpdateType.Insert));
            if (existingRecords == 0)
            {
                helper.ExecuteNonQuery(args.Transaction, "InsertNewAreaOfStandardIncident", GetParametersCollection(BusinessBaseUpdateType.Insert));
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the server copy of this link by standard ID in the server incident's
            // collection; with no server parent there is nothing to compare, so null is returned.
            return parentServerObject != null ? (parentServerObject as Incident).IncidentRelatedStandardsCollection.ItemByID(ID) : null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            System.Collections.ArrayList parameters = new System.Collections.ArrayList();

            parameters.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@IncidentID", IncidentID, -1, "Sql"));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        #endregion
        #region IReferenceable Members

        public override string FriendlyName
        {
            get { return this.mStandardDescription; }
        }

        #endregion

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        protected override void ReFetch()
        {
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            private int mID = -1;
            public Criteria(int ID)
                : base(typeof(IncidentRelatedStandard))
            {
                mID = ID;
            }
        }

        #region IRelationship Members

        /// <summary>
        /// For IRelationship the incident is the source and the standard is the target.
        /// </summary>
        public string Description
        {
            get { return this.StandardDescription; }
        }

        public int TargetID
        {
            get { return this.ID; }
        }

        public int SourceID
        {
            get { return this.IncidentID; }
        }

        #endregion
    }
}
