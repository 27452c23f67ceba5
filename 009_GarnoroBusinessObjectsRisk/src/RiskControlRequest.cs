/*
 * Fetches risk controls from the lowercase riskcontrol endpoint, with unfiltered collection and
 * by-id lookups.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class RiskControlRequest : RiskApiRequestBase<RiskControl, RiskControlCollectionWrapper>
    {
        private const string Uri = "riskcontrol";

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
