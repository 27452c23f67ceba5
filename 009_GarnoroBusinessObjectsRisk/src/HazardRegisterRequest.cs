/*
 * Fetches hazard registers from the HazardRegister endpoint through the shared request base.
 */
using System;
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class HazardRegisterRequest : RiskApiRequestBase<HazardRegister, HazardRegisterCollectionWrapper>
    {
        private const string Uri = "HazardRegister";

        /// <summary>
        /// Scopes the list to one unit. With the default page size, unit 5 gives
        /// HazardRegister?pageSize=9999&amp;orgUnitId=5.
        /// </summary>
        public IEnumerable<HazardRegister> GetCollection(int organisationalUnitId)
        {
            return GetCollection(string.Format("orgUnitId={0}", organisationalUnitId));
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
