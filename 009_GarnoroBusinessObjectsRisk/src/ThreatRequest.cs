/*
 * Lists threats by querying the shared ManagedList endpoint, filtered to the threat type.
 */
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class ThreatRequest : RiskApiRequestBase<Threat, ThreatCollectionWrapper>
    {
        private const string Uri = "ManagedList";

        /// <summary>
        /// The override applies the filter for interface callers too, giving
        /// ManagedList?pageSize=9999&amp;type=threat.
        /// </summary>
        public override IEnumerable<Threat> GetCollection()
        {
            return GetCollection("type=threat");
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
