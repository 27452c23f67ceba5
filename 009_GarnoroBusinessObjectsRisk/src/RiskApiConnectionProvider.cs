/*
 * Holds a lazily created, process-wide provider. It loads the API URL, key and site URL from the
 * server through RiskApiSettingsCommand, then tests reachability on a background task. ApiOnline
 * stays false while that check is pending, and afterwards reflects whether the API address
 * answered 200. Any failure while loading settings or probing leaves the provider offline instead
 * of throwing to the caller.
 */
using System;
using System.Net;
using OblaVo.Bacchus.Core.Components;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class RiskApiConnectionProvider : IApiConnectionProvider
    {
        #region Declarations

        private static RiskApiConnectionProvider mInstance;

        private bool mInitalising;

        private bool mConnectionOnline;

        #endregion

        #region Static

        /// <summary>
        /// The instance is stored before initialisation runs, so the Instance() calls inside
        /// InitaliseProvider return this same object instead of recursing.
        /// </summary>
        public static RiskApiConnectionProvider Instance()
        {
            if(mInstance != null) return mInstance;
            
            mInstance = new RiskApiConnectionProvider();
            mInstance.InitaliseProvider();
            
            return mInstance;
        }

        #endregion

        #region Methods

        private void InitaliseProvider()
        {
            try
            {
                // Marked as initialising first, so ApiOnline reports false until the background
                // check ends in SetOnline or SetOffline.
                mInitalising = true;

                var command =
                    (RiskApiSettingsCommand)
                        Session.Instance().ExecuteCommand(new RiskApiSettingsCommand());

                Instance().ApiUrl = command.RiskApiUrl;
                Instance().ApiKey = command.RiskApiKey;
                Instance().RiskSiteUrl = command.RiskSiteUrl;

                Instance().CheckOnline();
            }
            catch
            {
                SetOffline();
            }
        }

        private void CheckOnline()
        {
            if (String.IsNullOrEmpty(ApiUrl) || String.IsNullOrEmpty(ApiKey))
            {
                SetOffline();
                return;
            }

            // The probe runs on a task, so Instance() returns before reachability is known. While
            // Initalising is true, ApiOnline stays false.
            System.Threading.Tasks.Task.Factory.StartNew(CheckConnection);
        }

        public void CheckConnection()
        {
            try
            {
                if (String.IsNullOrEmpty(ApiUrl))
                {
                    SetOffline();
                    return;
                }

                var request = (HttpWebRequest)WebRequest.Create(ApiUrl);

                // Five-second timeout. A slow or unreachable server throws, and the catch sets the
                // provider offline.
                request.Timeout = 5000;

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                        SetOnline();
                    else
                        SetOffline();
                }
            }
            catch
            {
                SetOffline();
            }
        }

        private void SetOnline()
        {
            mConnectionOnline = true;
            mInitalising = false;
        }

        private void SetOffline()
        {
            mConnectionOnline = false;
            mInitalising = false;
        }

        #endregion

        #region Properties

        public string ApiUrl { get; private set; }

        public string ApiKey { get; private set; }

        public String RiskSiteUrl { get; private set; }

        public bool ApiOnline
        {
            get { return !mInitalising && mConnectionOnline; }
        }

        public bool Initalising
        {
            get { return mInitalising; }
        }

        #endregion
    }
}
