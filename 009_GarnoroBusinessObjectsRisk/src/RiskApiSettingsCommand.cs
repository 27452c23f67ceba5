/*
 * CSLA command that reads the risk API URL, key and site URL from the application server client
 * proxy when it is executed through the data portal.
 */
using System;
using Csla;
using OblaVo.Bacchus.ServiceClient;

namespace Garnoro.BusinessObjects.Risk
{
    /// <summary>
    /// Serializable, so the populated command can be passed back across the data portal. In the
    /// code shown, the values are set only in DataPortal_Execute.
    /// </summary>
    [Serializable]
    public sealed class RiskApiSettingsCommand : CommandBase
    {
        public string RiskApiUrl { get; private set; }
        
        public string RiskApiKey { get; private set; }

        public string RiskSiteUrl { get; private set; }

        protected override void DataPortal_Execute()
        {
            RiskApiUrl = ApplicationServerClientProxy.DefaultInstance().GetRiskApiUrl();
            RiskApiKey = ApplicationServerClientProxy.DefaultInstance().GetRiskApiKey();
            RiskSiteUrl = ApplicationServerClientProxy.DefaultInstance().GetRiskSiteUrl();
        }
    }
}
