/*
 * Builds a friendly name for a route target from its route's title. The root and leaf queries
 * share one filter on the record ID and one field, so both identifiers come from the same title.
 */
using System;
using System.Data;
using Csla;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
    public class RouteTargetFriendlyNameFetcher : FriendlyNameFetcher2
    {
        private Int32 mRecordID;

        public RouteTargetFriendlyNameFetcher ( Int32 recordID )
        {
            mRecordID = recordID;
        }

        protected override String Context
        {
            get { return "RouteTarget"; }
        }

        protected override void ReadResults ( IDataReader reader, IdentifierType identifierType )
        {
            if ( identifierType == IdentifierType.Root )
            {
                // Each root row overwrites the value, so with several rows the last title wins.
                mRootIdentifier = reader.GetString ( 0 );
            }

            // The leaf takes the first row's title and ignores later rows, unless that title was
            // empty.
            if ( identifierType == IdentifierType.Leaf && String.IsNullOrEmpty ( mLeafIdentifier ) )
            {
                mLeafIdentifier = reader.GetString ( 0 );
            }
        }

        protected override Condition CreateRootFilter ( )
        {
            return new SimpleCondition ( "RouteTarget.ID", Operator.Equals, mRecordID );
        }

        protected override String [ ] CreateRootFields ( )
        {
            return new String[ ]
            {
                "RouteTarget.RouteID.Title",
            };
        }

        protected override Condition CreateLeafFilter ( )
        {
            return CreateRootFilter();
        }

        protected override String [ ] CreateLeafFields ( )
        {
            return CreateRootFields();
        }
    }
}
