/*
 * Reads the performance monitor and risk integration settings from the application server when run
 * through the CSLA data portal. Each property holds its value afterwards and is null before
 * execution.
 */
using System;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Core.Commands
{
    [Serializable]
    public sealed class GetIntegrationSettingsCommand : CommandBase
    {
        protected override void DataPortal_Execute()
        {
            PerformanceMonitorUrl =
                ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetPerformanceMonitorUrl();
            RiskSiteUrl = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetRiskSiteUrl();
            RiskApiUrl = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetRiskApiUrl();
            RiskApiKey = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetRiskApiKey();
        }

        public string PerformanceMonitorUrl { get; private set; }
        public string RiskSiteUrl { get; private set; }
        public string RiskApiUrl { get; private set; }
        public string RiskApiKey { get; private set; }
    }
}
