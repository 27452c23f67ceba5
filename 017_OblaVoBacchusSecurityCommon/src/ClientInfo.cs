using System;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class ClientInfo
    {
        private string mCoreVersion;
        private string mMachineName;
        private string mWindowsUserName;
        private string mDomainName;
        private readonly ClientType mClientType;

        public ClientInfo(ClientType clientType, string clientCoreVersion)
        {
            mCoreVersion = (clientCoreVersion != null) ? clientCoreVersion : "0.0.0.0";
            mMachineName = Environment.MachineName;
            mWindowsUserName = Environment.UserName;
            mDomainName = Environment.UserDomainName;
            mClientType = clientType;
        }

        /// <summary>
        /// Leaves every string null and ClientType at its zero value.
        /// </summary>
        public ClientInfo()
        {
        }

        public string DomainName
        {
            get
            {
                return mDomainName;
            }
        }

        public string MachineName
        {
            get
            {
                return mMachineName;
            }
        }

        public string CoreVersion
        {
            get
            {
                return mCoreVersion;
            }
        }

        public string WindowsUserName
        {
            get
            {
                return mWindowsUserName;
            }
        }

        public ClientType ClientType
        {
            get
            {
                return mClientType;
            }
        }
    }
}
