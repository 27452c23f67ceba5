/*
 * Fetches organisational units from the OrganisationalUnit endpoint, using the base class's
 * unfiltered collection and by-id lookups.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class OrganisationalUnitRequest : RiskApiRequestBase<OrganisationalUnit, OrganisationalUnitCollectionWrapper>
    {
        private const string Uri = "OrganisationalUnit";

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
