/*
 * Labels occurrence incidents and two kinds of child record. The incident fetcher reads the number
 * and report type name. The risk assessment and action fetchers look up their incident id in the
 * constructor, keep the inherited root query and replace only the leaf query and label. The action
 * label includes the root label, so reading LeafIdentifier can also run the root query.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    /// <summary>
    /// Labels an occurrence incident as "number - report type name". The context is OccurrenceIncident,
    /// matching the OccurrenceIncident paths used by the fields and filter.
    /// </summary>
    public class IncidentFriendlyNameFetcher : FriendlyNameFetcher2
    {
        protected int mIncidentId;

        public IncidentFriendlyNameFetcher(int incidentId)
        {
            mIncidentId = incidentId;
        }

        protected override string Context
        {
            get { return "OccurrenceIncident"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                string incidentNumber = reader.GetString(0);
                string type = reader.GetString(1);
                mRootIdentifier = string.Format("{0} - {1}", incidentNumber, type);
            }
            else if (identifierType == IdentifierType.Leaf)
            {
                // The leaf query is the same as the root query; the guard keeps the first value
                // because LeafIdentifier queries again on every read.
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    string occurrenceNumber = reader.GetString(0);
                    string occurrenceType = reader.GetString(1);
                    mLeafIdentifier = string.Format("{0} - {1}", occurrenceNumber, occurrenceType);
                }
            }
        }

        protected override Condition CreateRootFilter()
        {
            return new SimpleCondition("OccurrenceIncident.ID", Operator.Equal, mIncidentId);
        }

        protected override string[] CreateRootFields()
        {
            return new List<string> { "OccurrenceIncident.Number", "OccurrenceIncident.ReportTypeID.Name" }.ToArray();
        }

        protected override Condition CreateLeafFilter()
        {
            return CreateRootFilter();
        }

        protected override string[] CreateLeafFields()
        {
            return CreateRootFields();
        }
    }

    public class IncidentRiskAssessmentFriendlyNameFetcher : IncidentFriendlyNameFetcher
    {
        private int mRiskAssessmentId;

        /// <summary>
        /// Looks up IncidentID for the risk assessment so the inherited root filter targets its
        /// parent incident; -1 is passed on if no row matches.
        /// </summary>
        public IncidentRiskAssessmentFriendlyNameFetcher(int riskAssessmentId)
            : base(GenerateIdSql("OccurrenceIncident", "OccurrenceIncident.OccurrenceIncidentRiskAssessment.IncidentID",
                                 "OccurrenceIncident.OccurrenceIncidentRiskAssessment.ID", riskAssessmentId))
        {
            mRiskAssessmentId = riskAssessmentId;
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Leaf)
            {
                string title = reader.GetString(0);
                string occurrenceNumber = reader.GetString(1);
                // The title is read first and the parent incident number second, so the label is
                // "incident number - title", such as "12 - Fire exit blocked". LeafContext is not
                // overridden, so this query runs in the OccurrenceIncident context, and each row
                // overwrites the label.
                mLeafIdentifier = string.Format("{0} - {1}", occurrenceNumber, title);
            }
            else base.ReadResults(reader, identifierType);
        }

        protected override Condition CreateLeafFilter()
        {
            return new SimpleCondition("OccurrenceIncident.OccurrenceIncidentRiskAssessment.ID", Operator.Equal, mRiskAssessmentId);
        }

        protected override string[] CreateLeafFields()
        {
            return new List<string> { "OccurrenceIncident.OccurrenceIncidentRiskAssessment.Title", "OccurrenceIncident.OccurrenceIncidentRiskAssessment.IncidentID.Number" }.ToArray();
        }
    }

    public class IncidentStageActionFriendlyNameFetcher : IncidentFriendlyNameFetcher
    {
        protected int mActionId;

        /// <summary>
        /// Reaches the incident through the action's stage,
        /// OccurrenceIncidentAction.StageID.IncidentID, in one query.
        /// </summary>
        public IncidentStageActionFriendlyNameFetcher(int actionId)
            : base(GenerateIdSql("OccurrenceIncidentAction", "OccurrenceIncidentAction.StageID.IncidentID", "OccurrenceIncidentAction.ID", actionId))
        {
            mActionId = actionId;
        }

        protected override string LeafContext
        {
            get { return "OccurrenceIncidentAction"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Leaf)
            {
                string actionNumber = reader.GetString(0);
                string actionType = reader.GetString(1);

                //Extract local number from full action number
                int idx = actionNumber.LastIndexOf('-');
                // Keeps the text after the last hyphen: for "12-4-7" the index is 4, giving
                // Substring(5, 1) = "7"; with no hyphen the index is -1 and the whole number is
                // kept.
                string localNumber = actionNumber.Substring(idx + 1, actionNumber.Length - (idx + 1));

                // RootIdentifier runs the root query here if it has not run yet, giving labels
                // such as "12 - Injury - Inspection - (Action Number: 7)"; there is no guard, so
                // the last row read wins.
                mLeafIdentifier = string.Format("{0} - {1} - (Action Number: {2})", RootIdentifier, actionType, localNumber);
            }
            else base.ReadResults(reader, identifierType);
        }

        protected override Condition CreateLeafFilter()
        {
            // Filters on the action id kept from the constructor, while the root filter uses the
            // looked-up incident id.
            return new SimpleCondition("OccurrenceIncidentAction.ID", Operator.Equal, mActionId);
        }

        protected override string[] CreateLeafFields()
        {
            return new List<string> { "OccurrenceIncidentAction.Number", "OccurrenceIncidentAction.StageID.StageTypeID.Name" }.ToArray();
        }
    }
}
