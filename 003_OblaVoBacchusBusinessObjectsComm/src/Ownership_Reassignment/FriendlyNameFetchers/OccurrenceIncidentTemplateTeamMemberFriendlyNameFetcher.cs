/*
 * Builds a friendly name for the team members of an occurrence incident template stage. It reuses
 * the stage fetcher's constructor for the root side and replaces only the leaf query and its
 * formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
    public class OccurrenceIncidentTemplateTeamMemberFriendlyNameFetcher : OccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher
    {
        private Int32 mID;
        public OccurrenceIncidentTemplateTeamMemberFriendlyNameFetcher ( Int32 stageId )
            : base ( stageId )
        {
            // mID holds the same stage ID as mStageId; the leaf filter matches team members whose
            // stage is that stage.
            mID = stageId;
        }

        protected override void ReadResults ( IDataReader reader, IdentifierType identifierType )
        {
            if ( identifierType == IdentifierType.Leaf )
            {
                // Columns 0 and 1 follow CreateLeafFields, template name then stage type, so
                // Template A and Review give Template A - Review - Added as Team member.
                mLeafIdentifier = String.Format ( "{0} - {1} - {2}", reader.GetString ( 0 ), reader.GetString ( 1 ), "Added as Team member" );
            }
            else
            {
                base.ReadResults ( reader, identifierType );
            }
        }

        protected override String LeafContext
        {
            get { return "OccurrenceIncidentTemplateTeamMember"; }
        }

        protected override Condition CreateLeafFilter ( )
        {
            return new SimpleCondition ( "OccurrenceIncidentTemplateTeamMember.TemplateStageID.ID", Operator.Equals, mID );
        }

        protected override String [ ] CreateLeafFields ( )
        {
            List<String> fields = new List<String> { "OccurrenceIncidentTemplateTeamMember.TemplateStageID.TemplateID.Name", "OccurrenceIncidentTemplateTeamMember.TemplateStageID.StageTypeID.Name" };

            return fields.ToArray ( );
        }
    }
}
