/*
 * Sends four integration settings to the application server and records whether each one was
 * accepted.
 */
using System;
using Csla;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Core.Commands
{
    [Serializable]
    public sealed class SetIntegrationSettingsCommand : CommandBase
    {
        /// <summary>
        /// The values are kept in readonly fields that are serialised with the command, so they
        /// travel to wherever the data portal runs DataPortal_Execute.
        /// </summary>
        public SetIntegrationSettingsCommand(string performanceMonitorUrl, string riskSiteUrl, string riskAPIUrl,
                                             string riskApiKey)
        {
            mPerformanceMonitorUrl = performanceMonitorUrl;
            mRiskSiteUrl = riskSiteUrl;
            mRiskAPIUrl = riskAPIUrl;
            mRiskApiKey = riskApiKey;
        }

        /// <summary>
        /// Each setter is called in turn and its bool result kept in the matching property. A false
        /// result does not stop the later calls, and every property stays false until execution.
        /// </summary>
        protected override void DataPortal_Execute()
        {
            IsPerformanceMonitorUrlSetupCorrectly =
                ApplicationServerClientProxy.DefaultInstance().SetPerformanceMonitorUrl(mPerformanceMonitorUrl);
            IsRiskSiteUrlSetupCorrectly = ApplicationServerClientProxy.DefaultInstance().SetRiskSiteUrl(mRiskSiteUrl);
            IsRiskAPIUrlSetupCorrectly = ApplicationServerClientProxy.DefaultInstance().SetRiskApiUrl(mRiskAPIUrl);
            IsRiskApiKeySetupCorrectly = ApplicationServerClientProxy.DefaultInstance().SetRiskApiKey(mRiskApiKey);
        }

        private readonly string mPerformanceMonitorUrl;
        private readonly string mRiskSiteUrl;
        private readonly string mRiskAPIUrl;
        private readonly string mRiskApiKey;

        public bool IsPerformanceMonitorUrlSetupCorrectly { get; private set; }
        public bool IsRiskSiteUrlSetupCorrectly { get; private set; }
        public bool IsRiskAPIUrlSetupCorrectly { get; private set; }
        public bool IsRiskApiKeySetupCorrectly { get; private set; }
    }
}
