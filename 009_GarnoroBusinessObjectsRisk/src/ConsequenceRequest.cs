/*
 * Lists consequences by querying the shared ManagedList endpoint, filtered to the consequence
 * type.
 */
using System;
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class ConsequenceRequest : RiskApiRequestBase<Consequence, ConsequenceCollectionWrapper>
    {
        private const string Uri = "ManagedList";

        /// <summary>
        /// Overrides the parameterless call so interface callers also get the filter, giving
        /// ManagedList?pageSize=9999&amp;type=consequence.
        /// </summary>
        public override IEnumerable<Consequence> GetCollection()
        {
            return GetCollection("type=consequence");
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
