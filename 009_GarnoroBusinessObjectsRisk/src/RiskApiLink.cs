/*
 * Identifies one API object by source type and id, and turns that into an absolute URL for its
 * details page on the site derived from the API address.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    [Serializable()]
    public sealed class RiskApiLink
    {
        public RiskApiLink() { }

        public RiskApiLink(SourceEnum source, int id) { Source = source; Id = id; }

        public SourceEnum Source { get; set; }

        public Int32 Id { get; set; }

        private const string RiskDetailsPath = "Risk/Details/{0}";
        private const string AssetRegisterDetailsPath = "AssetRegister/Details/{0}";
        private const string HazardRegisterDetailsPath = "HazardRegister/Details/{0}";
        private const string ConcequenceDetailsPath = "Consequence/Details/{0}";
        private const string ThreatDetailsPath = "Threat/Details/{0}";
        private const string RiskControlDetailsPath = "RiskControl/Details/{0}";


        public String GetUrl()
        {
            // Reading the singleton here triggers settings loading if no provider exists yet. An
            // empty API URL yields an empty string.
            var riskApiUrl = RiskApiConnectionProvider.Instance().ApiUrl;

            if (String.IsNullOrEmpty(riskApiUrl)) return String.Empty;

            // The API URL is lowercased and "/api/v1" is stripped to get the site root. For
            // example, a base ending .../Api/V1/ becomes .../, and Source Risk with Id 42 gives
            // .../Risk/Details/42.
            return new Uri(new Uri(riskApiUrl.ToLower().Replace("/api/v1", String.Empty)), String.Format(GetDetailsPath(Source), Id)).AbsoluteUri;
        }

      
        private static String GetDetailsPath(SourceEnum source)
        {
            switch (source)
            {
                case SourceEnum.Risk:
                    return RiskDetailsPath;
                case SourceEnum.AssetRegister:
                    return AssetRegisterDetailsPath;
                case SourceEnum.HazardRegister:
                    return HazardRegisterDetailsPath;
                case SourceEnum.Consequence:
                    return ConcequenceDetailsPath;
                case SourceEnum.Threat:
                    return ThreatDetailsPath;
                case SourceEnum.RiskControl:
                    return RiskControlDetailsPath;
                default:
                    // Any value outside the six defined sources, such as an integer cast to
                    // SourceEnum, throws here.
                    throw new ArgumentException("Ensure all source enums have the correct return path");
            }

        }
    }
}
