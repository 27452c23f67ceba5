/*
 * Fetches asset registers from the AssetRegister endpoint through the shared request base.
 */
using System;
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class AssetRegisterRequest : RiskApiRequestBase<AssetRegister, AssetRegisterCollectionWrapper>
    {
        private const string Uri = "AssetRegister";

        /// <summary>
        /// Scopes the list to one unit. With the default page size, unit 5 gives
        /// AssetRegister?pageSize=9999&amp;orgUnitId=5.
        /// </summary>
        public IEnumerable<AssetRegister> GetCollection(int organisationalUnitId)
        {
            return GetCollection(string.Format("orgUnitId={0}", organisationalUnitId));
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
