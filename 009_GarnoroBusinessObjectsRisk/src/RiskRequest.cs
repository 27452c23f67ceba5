/*
 * Fetches risks from the Risk endpoint, optionally scoped to one register.
 */
using System.Collections.Generic;
using Garnoro.BusinessObjects;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class RiskRequest : RiskApiRequestBase<Risk, RiskCollectionWrapper>
    {
        private const string Uri = "Risk";

        /// <summary>
        /// The enum is formatted by name, so Hazard and 7 give
        /// registerType=Hazard&amp;registerId=7, placed after the page size.
        /// </summary>
        public IEnumerable<Risk> GetCollection(RiskRegisterTypeEnum registerType, int registerId)
        {
            return GetCollection(string.Format("registerType={0}&registerId={1}", registerType, registerId));
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
