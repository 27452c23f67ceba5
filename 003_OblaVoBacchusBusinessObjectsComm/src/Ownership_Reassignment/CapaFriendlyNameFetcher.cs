/*
 * Labels CAPA records at three levels: an incident, one of its stages, and one of a stage's
 * actions. Each deeper fetcher turns its own id into its parent id through GenerateIdSql inside
 * its base constructor call, so the root identifier is the incident number at every level, while
 * the leaf context, query and label are replaced per level. Constructing a stage fetcher therefore
 * runs one database query, and an action fetcher runs two, before any label is read.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class CapaFriendlyNameFetcher : FriendlyNameFetcher2
    {
        /// <summary>
        /// Incident.ID used by the root filter; in the stage and action fetchers it holds the
        /// incident id their constructors looked up, or -1 if that lookup found no row.
        /// </summary>
        protected int mCapaId;

        public CapaFriendlyNameFetcher(int capaId)
        {
            mCapaId = capaId;
        }

        protected override string Context
        {
            get { return "Incident"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                mRootIdentifier = reader.GetString(0);
            }
            else if (identifierType == IdentifierType.Leaf)
            {
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    mLeafIdentifier = reader.GetString(0);
                }
            }
        }

        protected override Condition CreateRootFilter()
        {
            return new SimpleCondition("Incident.ID", Operator.Equal, mCapaId);
        }

        protected override string[] CreateRootFields()
        {
            return new List<string> { "Incident.Number" }.ToArray();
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

    public class CapaStageActionFriendlyNameFetcher : CapaStageFriendlyNameFetcher
    {
        protected int mActionId;

        /// <summary>
        /// The argument is the action id: GenerateIdSql reads IncidentStageAction.IncidentStageID
        /// for it and passes that stage id to the stage fetcher's constructor, which then looks up
        /// the incident id.
        /// </summary>
        public CapaStageActionFriendlyNameFetcher(int actionId) : base(GenerateIdSql("IncidentStageAction", "IncidentStageAction.IncidentStageID", "IncidentStageAction.ID", actionId))
        {
            mActionId = actionId;
        }

        protected override string LeafContext
        {
            get { return "IncidentStageAction"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Leaf)
            {
                int actionNumber = reader.GetInt32(0);
                string actionType = reader.GetString(1);
                // Goes through the RootIdentifier property, so reading the leaf first triggers the
                // root query from inside this reader callback; with incident number N5, type
                // Review and action number 3 the label is "N5 - Review 3".
                mLeafIdentifier = string.Format("{0} - {1} {2}", RootIdentifier, actionType, actionNumber);
            }
            else base.ReadResults(reader, identifierType);
        }

        protected override Condition CreateLeafFilter()
        {
            return new SimpleCondition("IncidentStageAction.ID", Operator.Equal, mActionId);
        }

        protected override string[] CreateLeafFields()
        {
            return new List<string> { "IncidentStageAction.Number", "IncidentStageAction.IncidentStageID.IncidentStageTypeID.Name" }.ToArray();
        }
    }

    public class CapaStageFriendlyNameFetcher : CapaFriendlyNameFetcher
    {
        protected int mStageId;

        /// <summary>
        /// Looks up IncidentStage.IncidentID for the stage so the inherited root filter targets the
        /// parent incident.
        /// </summary>
        public CapaStageFriendlyNameFetcher(int stageId) : base(GenerateIdSql("IncidentStage", "IncidentStage.IncidentID", "IncidentStage.ID", stageId))
        {
            mStageId = stageId;
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Leaf)
            {
                string stageType = reader.GetString(0);
                // There is no empty check here, so every leaf row overwrites the label and the
                // last row read wins.
                mLeafIdentifier = string.Format("{0} - {1}", RootIdentifier, stageType);
            }
            else base.ReadResults(reader, identifierType);
        }

        protected override string LeafContext
        {
            get { return "IncidentStage"; }
        }

        protected override Condition CreateLeafFilter()
        {
            return new SimpleCondition("IncidentStage.ID", Operator.Equal, mStageId);
        }

        protected override string[] CreateLeafFields()
        {
            return new List<string> { "IncidentStage.IncidentStageTypeID.Name" }.ToArray();
        }
    }
}
