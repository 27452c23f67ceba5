/*
 * Builds a display label for one Audit record from its number and title. It is a
 * FriendlyNameFetcher2 subclass whose root and leaf queries use the same filter and field list
 * against the Audit context, so both identifiers come out in the same "number - title" form.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class AuditFriendlyNameFetcher : FriendlyNameFetcher2
    {
        protected int mAuditId;

        public AuditFriendlyNameFetcher(int auditId)
        {
            mAuditId = auditId;
        }

        protected override string Context
        {
            get { return "Audit"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                // Each root row overwrites mRootIdentifier, so the last row read wins; for number
                // A7 and title Stock check the label is "A7 - Stock check".
                string auditNumber = reader.GetString(0);
                string title = reader.GetString(1);
                mRootIdentifier = string.Format("{0} - {1}", auditNumber, title);
            }
            else if (identifierType == IdentifierType.Leaf)
            {
                // LeafIdentifier re-runs its query on every read, and this guard keeps the first
                // non-empty value instead of rebuilding it.
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    string partnerNumber = reader.GetString(0);
                    string partnerName = reader.GetString(1);
                    mLeafIdentifier = string.Format("{0} - {1}", partnerNumber, partnerName);
                }
            }
        }

        protected override Condition CreateRootFilter()
        {
            return new SimpleCondition("Audit.ID", Operator.Equal, mAuditId);
        }

        protected override string[] CreateRootFields()
        {
            return new List<string> { "Audit.Number", "Audit.Title" }.ToArray();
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
}
