/*
 * Single-sign-on settings kept as an XML file in a LorbeLia folder under the machine-wide
 * application data directory. A data-portal fetch reads the file, first writing it from the
 * current property values if it does not exist; a data-portal update writes the properties back.
 * Reading and writing go through the nested ExternalSSOSettings class, and null strings become
 * empty strings in both directions. Validation runs only when SSO is enabled and checks the
 * required fields for each identity client type. Checking the Authority URL also downloads its
 * OpenID discovery document and stores the token endpoint it names.
 */
using CSLA;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class SSOSettings : BacchusBusinessBase
    {

        /// <summary>
        /// Folder name created under the common application data directory.
        /// </summary>
        private const string LorbeLiaAppName = "LorbeLia";
        private const string SSOSettingFileName = "SSOSettings.xml";

        public bool SSOEnabled { get; set; }
        public string IdentityClientType { get; set; }
        public string Authority { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scope { get; set; }
        public string TokenEndpoint { get; set; }
        public string GraphEndpoint { get; set; }
        public string WinClientRedirectURI { get; set; }
        public string WinAuthority { get; set; }
        public string WinClientId { get; set; }

        public static SSOSettings GetSSOSettings()
        {
            // The "as" cast yields null if the session returns anything other than an SSOSettings.
            return OblaVo.CSLAUtils.Session.Session2.Instance().TryGetObject(new Criteria()) as SSOSettings;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            ReadSSOSettings();
        }

        protected override void DataPortal_Update()
        {
            UpdateSSOSettings();
        }

        #region Not Implemented Methods
        /// <summary>
        /// Overridden with an empty body, so the base handling for this event does not run.
        /// </summary>
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {

        }

        /// <summary>
        /// These members throw, so any code that reads FriendlyName or asks for criteria or a
        /// refetch fails.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            throw new NotImplementedException();
        }

        protected override void ReFetch()
        {
            throw new NotImplementedException();
        }

        public override string FriendlyName
        {
            get { throw new NotImplementedException(); }
        }
        #endregion

        public void ReadSSOSettings()
        {
            string filePath = GetSSOSettingsPath();

            // When the file is missing, the current values are written first. For a fresh object
            // that produces a file with SSOEnabled false and every string empty, which is then
            // read back.
            if (!File.Exists(filePath))
            {
                UpdateSSOSettings();
            }

            using (StreamReader srReader = new StreamReader(filePath))
            {
                XmlSerializer theSerializer = new XmlSerializer(typeof(ExternalSSOSettings));

                var ssoSettings = theSerializer.Deserialize(srReader) as ExternalSSOSettings;

                // If deserialization yields null, the properties keep their current values.
                if (ssoSettings != null)
                {
                    SSOEnabled = ssoSettings.SSOEnabled;
                    IdentityClientType = ssoSettings.IdentityClientType ?? string.Empty;
                    Authority = ssoSettings.Authority ?? string.Empty;
                    ClientId = ssoSettings.ClientId ?? string.Empty;
                    ClientSecret = ssoSettings.ClientSecret ?? string.Empty;
                    Scope = ssoSettings.Scope ?? string.Empty;
                    TokenEndpoint = ssoSettings.TokenEndpoint ?? string.Empty;
                    GraphEndpoint = ssoSettings.GraphEndpoint ?? string.Empty;
                    WinClientRedirectURI = ssoSettings.WinClientRedirectURI ?? string.Empty;
                    WinAuthority = ssoSettings.WinAuthority ?? string.Empty;
                    WinClientId = ssoSettings.WinClientId ?? string.Empty;
                }
            }
        }

        public void UpdateSSOSettings()
        {
            string filePath = GetSSOSettingsPath();

            // The file is overwritten rather than appended to, in UTF-8.
            using (StreamWriter sw = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
            {

                ExternalSSOSettings ssoSettings = new ExternalSSOSettings
                {
                    SSOEnabled = this.SSOEnabled,
                    IdentityClientType = this.IdentityClientType ?? string.Empty,
                    Authority = this.Authority ?? string.Empty,
                    ClientId = this.ClientId ?? string.Empty,
                    ClientSecret = this.ClientSecret ?? string.Empty,
                    Scope = this.Scope ?? string.Empty,
                    TokenEndpoint = this.TokenEndpoint ?? string.Empty,
                    GraphEndpoint = this.GraphEndpoint ?? string.Empty,
                    WinClientRedirectURI = this.WinClientRedirectURI ?? string.Empty,
                    WinAuthority = this.WinAuthority ?? string.Empty,
                    WinClientId = this.WinClientId ?? string.Empty
                };

                XmlSerializer ser = new XmlSerializer(typeof(ExternalSSOSettings));
                ser.Serialize(sw, ssoSettings);
            }
        }

        private string GetSSOSettingsPath()
        {
            string commonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (!Directory.Exists(commonPath))
            {
                Directory.CreateDirectory(commonPath);
            }

            string targetPath = Path.Combine(commonPath, LorbeLiaAppName);
            
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            // Grants the built-in Users group full control of the folder, inherited by its
            // immediate subfolders and files. This runs on every call, so each read and each write
            // reapplies the rule.
            DirectoryInfo folderInfo = new DirectoryInfo(targetPath);
            DirectorySecurity folderSecurity = folderInfo.GetAccessControl();
            SecurityIdentifier usersIdentity = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            FileSystemAccessRule Users = new FileSystemAccessRule(usersIdentity, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
            folderSecurity.AddAccessRule(Users);
            folderInfo.SetAccessControl(folderSecurity);

            return Path.Combine(targetPath, SSOSettingFileName);
        }

        /// <summary>
        /// When SSO is disabled, neither these rules nor the base rules are checked.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            if (SSOEnabled)
            {
                BrokenRules.Assert("HasIdentityClientType", "You must enter an Identity Client Type", "IdentityClientType", IdentityClientType == "");
                BrokenRules.Assert("HasURL", "You must enter a URL", "Authority", Authority == "");
                BrokenRules.Assert("HasClientId", "You must enter a Client Id", "ClientId", ClientId == "");
                BrokenRules.Assert("HasClientSecret", "You must enter a Client Secret", "ClientSecret", ClientSecret == "");

                if (!string.IsNullOrEmpty(this.Authority))
                    BrokenRules.Assert("HasValidURL", "You must enter a valid URL", "Authority", !this.CheckURL(this.Authority));
                
                if (!string.IsNullOrEmpty(IdentityClientType))
                {
                    // The client type is compared with the enum member names. "Azure" additionally
                    // requires GraphEndpoint; "Win" requires WinAuthority and WinClientId, with
                    // WinAuthority being a well-formed absolute URI. Any other type needs only the
                    // common fields.
                    if (this.IdentityClientType == OblaVo.Bacchus.BusinessObjects.CommonTypes.IdentityClientType.Azure.ToString())
                    {
                        BrokenRules.Assert("HasGraphEndpoint", "You must enter a Graph Endpoint", "GraphEndpoint", GraphEndpoint == "");
                    }
                    if (this.IdentityClientType == OblaVo.Bacchus.BusinessObjects.CommonTypes.IdentityClientType.Win.ToString())
                    {
                        BrokenRules.Assert("HasWinAuthority", "You must enter a Windows SSO URL", "WinAuthority", WinAuthority == "");
                        BrokenRules.Assert("HasWinClientId", "You must enter a Windows Client Id", "WinClientId", WinClientId == "");

                        if (!string.IsNullOrEmpty(this.WinAuthority))
                            BrokenRules.Assert("HasValidWinURL", "You must enter a valid URL", "WinAuthority", !Uri.IsWellFormedUriString(this.WinAuthority, UriKind.Absolute));
                    }

                }

                base.CheckSimpleRules();
            }
        }

        /// <summary>
        /// Returns false on any exception, leaving TokenEndpoint unchanged.
        /// </summary>
        private bool CheckURL(string authority)
        {
            try
            {
                TokenEndpoint = GetTokenEndpointFromAuthority(authority);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a slash only when the authority lacks one, so an authority ending in "/tenant" gets
        /// "/.well-known/openid-configuration" appended and one ending in "/" gets
        /// ".well-known/openid-configuration". The request blocks until the response arrives. A
        /// null authority, a failed request, invalid JSON or a missing token_endpoint all end in an
        /// exception that is replaced by InvalidOperationException.
        /// </summary>
        public static string GetTokenEndpointFromAuthority(string authority)
        {
            try
            {
                string discoveryEndpointUrlPostfix = string.Concat(authority.EndsWith("/") ? string.Empty : "/", ".well-known/openid-configuration");
                string discoveryEndpoint = string.Empty;

                using (var httpClient = new HttpClient())
                {
                    discoveryEndpoint = httpClient.GetStringAsync(authority + discoveryEndpointUrlPostfix).GetAwaiter().GetResult();
                }

                var discoveryJson = Newtonsoft.Json.Linq.JObject.Parse(discoveryEndpoint);
                var tokenEndpoint = discoveryJson["token_endpoint"];

                return tokenEndpoint.ToString();
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Invalid SSO Url");
            }
        }

        // Serialize to XML
        public class ExternalSSOSettings
        {
            public bool SSOEnabled { get; set; }
            public string IdentityClientType { get; set; }
            public string Authority { get; set; }
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }
            public string Scope { get; set; }
            public string TokenEndpoint { get; set; }
            public string GraphEndpoint { get; set; }
            public string WinClientRedirectURI { get; set; }
            public string WinAuthority { get; set; }
            public string WinClientId { get; set; }
        }

        /// <summary>
        /// Has no fields; it only identifies SSOSettings as the data-portal target.
        /// </summary>
        [Serializable]
        protected class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(SSOSettings))
            {
            }
        }
    }
}
