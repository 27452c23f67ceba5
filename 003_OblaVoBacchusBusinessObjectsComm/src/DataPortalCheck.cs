using System;
using CSLA;
using CSLA.Data;
using DataFilters = OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Versioning;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class DataPortalCheck : BusinessBase
    {
        /// <summary>
        /// Stays false until a fetch compares the core versions.
        /// </summary>
        private bool mIsValid = false;

        private string mServerCoreVersion;
        private string mServerVersion;
        private ClientInfo mClientInfo;

        #region Criteria

        [Serializable]
        class Criteria: CriteriaBase
        {
            ClientInfo mClientInfo;

            public Criteria(ClientInfo clientInfo)
                : base(typeof(DataPortalCheck))
            {
                mClientInfo = clientInfo;
            }

            /// <summary>
            /// Return the client info
            /// </summary>
            public ClientInfo ClientInfo
            {
                get { return mClientInfo; }
            }
        }
        #endregion // Criteria

        private DataPortalCheck()
        {
        }

        #region Static factories

        public static DataPortalCheck PerformDataPortalCheck(ClientInfo info)
        {
            // Fetched through GenuineDataPortal, so the comparison runs on the server side.
            return GenuineDataPortal.Fetch(new Criteria(info)) as DataPortalCheck;
        }

        #endregion // Static factories

        #region Exception Handling...

        /// <summary>
        /// Intercept DataPortalExceptions.
        /// </summary>
        /// <param name="args">The Event arguments</param>
        /// <param name="exceptArgs">The Exception Event arguments</param>
        /// <returns>An Exception to re-throw if not handled</returns>
        public Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            Exception ex = PortalExceptionHandler.HandleException(exceptArgs.Error);
            // A null from the handler marks the exception as handled; otherwise the returned
            // exception is rethrown.
            exceptArgs.Handled = ex == null;
            return ex;
        }

        #endregion // Exception Handling...

        /// <summary>
        /// Compares the client core version with the server core version
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            mClientInfo = crit.ClientInfo;
            mServerCoreVersion = VersionInfo.GetCurrent();
            mServerVersion = ApplicationServerClientProxy.DefaultInstance().Version;
            // Only the core versions must be equal, as an exact string match; the server
            // application version is only reported.
            mIsValid = mClientInfo.CoreVersion == mServerCoreVersion;
        }
        /// <summary>
        /// Gets the client info
        /// </summary>
        public ClientInfo ClientInfo
        {
            get { return mClientInfo; }
        }

        /// <summary>
        /// Gets the server core version
        /// </summary>
        public string ServerCoreVersion
        {
            get { return mServerCoreVersion; }
        }
        /// <summary>
        /// Gets the server version
        /// </summary>
        public string ServerVersion
        {
            get { return mServerVersion; }
        }

        /// <summary>
        /// Are the client and server compatible?
        /// </summary>
        public bool Valid
        {
            get { return mIsValid; }
        }
    }
}
