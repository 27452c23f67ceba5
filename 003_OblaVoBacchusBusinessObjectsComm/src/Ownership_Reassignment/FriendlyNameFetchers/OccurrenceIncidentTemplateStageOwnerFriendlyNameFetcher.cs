/*
 * Builds a friendly name for an occurrence incident template stage by extending the template
 * fetcher with a leaf query on the stage itself. The constructor hands the base the SQL from
 * GenerateIdSql, built from the stage table, its template and ID columns, and the stage ID. The
 * leaf filter and fields then select that stage's type name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
    public class OccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
    {
        protected Int32 mStageId;
        
        public OccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher ( Int32 stageId )
            : base ( GenerateIdSql ( "OccurrenceIncidentTemplateStage", "OccurrenceIncidentTemplateStage.TemplateID", "OccurrenceIncidentTemplateStage.ID", stageId ) )
        {
            mStageId = stageId;
        }

        protected override void ReadResults ( IDataReader reader, IdentifierType identifierType )
        {
            if ( identifierType == IdentifierType.Leaf )
            {
                // Column 0 is the stage type name listed in CreateLeafFields; with a root
                // identifier of Template A and a type of Review, this gives Template A - Review.
                mLeafIdentifier = String.Format ( "{0} - {1}", RootIdentifier, reader.GetString ( 0 ) );
            }
            else
            {
                base.ReadResults ( reader, identifierType );
            }
        }

        protected override String LeafContext
        {
            get { return "OccurrenceIncidentTemplateStage"; }
        }

        protected override Condition CreateLeafFilter ( )
        {
            return new SimpleCondition( "OccurrenceIncidentTemplateStage.ID", Operator.Equals, mStageId );
        }

        protected override String [ ] CreateLeafFields ( )
        {
            List<String> fields = new List<String> { "OccurrenceIncidentTemplateStage.StageTypeID.Name" };

            return fields.ToArray ( );
        }
    }
}
