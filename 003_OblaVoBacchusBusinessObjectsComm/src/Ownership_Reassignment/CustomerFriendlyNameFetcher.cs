/*
 * Labels a Customer record by its name, using the same filter and single field for both root and
 * leaf queries, so both identifiers are the plain customer name.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class CustomerFriendlyNameFetcher : FriendlyNameFetcher2
    {
        protected int mCustomerId;

        public CustomerFriendlyNameFetcher(int customerId)
        {
            mCustomerId = customerId;
        }

        protected override string Context
        {
            get { return "Customer"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                // Each root row overwrites the value, so the last row read wins if several match.
                mRootIdentifier = reader.GetString(0);
            }
            else if (identifierType == IdentifierType.Leaf)
            {
                // Keeps the first non-empty leaf, because LeafIdentifier repeats its query on
                // every read.
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    mLeafIdentifier = reader.GetString(0);
                }
            }
        }

        protected override Condition CreateRootFilter()
        {
            // Filters on Customer.ID equal to the constructor id; the factory passes the yCustomer
            // record id here unchanged.
            return new SimpleCondition("Customer.ID", Operator.Equal, mCustomerId);
        }

        protected override string[] CreateRootFields()
        {
            return new List<string> { "Customer.Name" }.ToArray();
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
