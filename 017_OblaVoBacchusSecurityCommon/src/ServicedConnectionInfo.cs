/*
 * Describes one database connection: connection string, database type, provider, display name,
 * authentication mode, enabled state, server version and validity. Every constructor sets the
 * state to Enabled. The XML constructor reads child elements, while the other takes values
 * directly. IsValid is derived from InvalidReason, so setting InvalidReason is the only way to
 * change it.
 */
using System;
using System.Xml;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class ServicedConnectionInfo
    {
        private string mConnectionString;
        private string mDBType;
        private string mProvider;
        private string mDisplayName;
        private ConnectionInfoInvalidReason mInvalidReason;

        public ServicedConnectionInfo()
        {
            ConnectionState = ServicedConnectionState.Enabled;
        }

        /// <summary>
        /// ConnectionString, DbType and Provider must exist as child elements; a missing one throws
        /// on InnerText. DisplayName is optional and stays null when absent.
        /// </summary>
        public ServicedConnectionInfo(XmlNode fromNode)
        {
            ConnectionState = ServicedConnectionState.Enabled;

            var cs = fromNode.SelectSingleNode("ConnectionString").InnerText;
            // Ordinal, case-sensitive replace: on machine "HOST1", "Data Source=(local)" becomes
            // "Data Source=HOST1".
            ConnectionString = cs.Replace("(local)", Environment.MachineName);
            DBType = fromNode.SelectSingleNode("DbType").InnerText;
            Provider = fromNode.SelectSingleNode("Provider").InnerText;
            
            var displayNameNode = fromNode.SelectSingleNode("DisplayName");
            if (displayNameNode != null)
            {
                DisplayName = displayNameNode.InnerText;
            }

            // This information is not available through the connection string.
            AuthenticationMode = AuthenticationMode.LorbeLiaUserAndPassword;
        }

        public ServicedConnectionInfo(string connString, string dbType, string provider, string displayName, AuthenticationMode authenticationMode)
        {
            ConnectionState = ServicedConnectionState.Enabled;

            ConnectionString = connString;
            DBType = dbType;
            Provider = provider;
            DisplayName = displayName;
            AuthenticationMode = authenticationMode;
        }

        public string ConnectionString
        {
            get
            {
                return mConnectionString;
            }
            set
            {
                mConnectionString = value;
            }
        }

        public string DBType
        {
            get
            {
                return mDBType;
            }
            set
            {
                mDBType = value;
            }
        }

        public string Provider
        {
            get
            {
                return mProvider;
            }
            set
            {
                mProvider = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return mDisplayName;
            }
            set
            {
                mDisplayName = value;
            }
        }

        public AuthenticationMode AuthenticationMode { get; set; }

        /// <summary>
        /// True only while InvalidReason equals None. Whether a fresh instance counts as valid
        /// depends on the enum's default value.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (mInvalidReason == ConnectionInfoInvalidReason.None);
            }
        }

        public ConnectionInfoInvalidReason InvalidReason
        {
            get
            {
                return mInvalidReason;
            }
            set
            {
                mInvalidReason = value;
            }
        }

        /// <summary>
        /// Set to Enabled by every constructor.
        /// </summary>
        public ServicedConnectionState ConnectionState { get; set; }

        public string SQLServerVersion { get; set; }
    }
}
