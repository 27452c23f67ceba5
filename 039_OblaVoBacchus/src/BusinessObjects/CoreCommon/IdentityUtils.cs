/*
 * Reads facts about the signed-in caller from the principal on the current thread and hands them
 * out through static getters. Each getter casts Thread.CurrentPrincipal.Identity to
 * BacchusIdentity with "as", so an identity of another type yields a fallback value (empty string,
 * -1, "None", ClientType.NotDefined or null) instead of data. No state is kept between calls, and
 * every call rereads the thread principal, so results follow whatever principal the calling thread
 * carries at that moment. GetServiceCallerArgs bundles several of these values with an IP address
 * taken from the CSLA client context.
 */
using System;
using System.Linq;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
    public class IdentityUtils
    {
        #region Constants

        /// <summary>
        /// Key under which the CSLA client context holds the caller's IP address; only
        /// GetServiceCallerArgs reads it.
        /// </summary>
        const string CIPAddress = "IP_ADDRESS";

        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is private, so outside code cannot create instances and uses the class
        /// only through its static members.
        /// </summary>
        private IdentityUtils()
        { }
        #endregion
        #region Public Methods

        /// <summary>
        /// Returns the current DB version.
        /// </summary>
        public static string GetCurrentDBVersion()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                // Joins the major version and the migration number with a dot, e.g. major 5 and
                // migration 12 give "5.12".
                return string.Format("{0}.{1}"
                    , bacchusIdentity.MajorDBVersion
                    , bacchusIdentity.DatabaseMigrationNumber);
            }
            return "";
        }
        /// <summary>
        /// Returns the migration number alone, which is the part after the dot in
        /// GetCurrentDBVersion; it returns "" when there is no BacchusIdentity.
        /// </summary>
        public static string GetCurrentMigrationNumber()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.DatabaseMigrationNumber;
            }
            return "";
        }
        /// <summary>
        /// Returns the current License type.
        /// </summary>
       public static string GetCurrentLicenceType()
       {
           BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
           if (bacchusIdentity != null)
           {
               // SystemConcurrentUsers and SystemActiveRecords both map to "Limited", and
               // FullClient maps to "Full". Any other AssignedLicenceType value leaves the switch
               // and gets "None", the same result as having no identity.
               switch (bacchusIdentity.AssignedLicenceType)
               {
                   case OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType.SystemConcurrentUsers:
                       return "Limited";
                   case OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType.SystemActiveRecords:
                       return "Limited";
                   case OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType.FullClient:
                       return "Full";
               }
           }
           return "None";
       }
        /// <summary>
        /// Returns the current User ID.
        /// </summary>
        public static int GetCurrentUserID()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.UserID;
            }
            // -1 is the fallback when there is no BacchusIdentity, so it cannot be told apart from
            // an identity whose UserID is itself -1.
            return -1;
        }
        /// <summary>
        /// Returns the current Department ID.
        /// </summary>
        public static int GetCurrentUserDepartmentID()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.DepartmentID;
            }
            // Uses the same -1 fallback as GetCurrentUserID, here for the department.
            return -1;
        }
        /// <summary>
        /// Returns the current User Full name.
        /// </summary>
        public static string GetCurrentUserFullName()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.UserFullName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User name.
        /// </summary>
        public static string GetCurrentUserName()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                // This is the identity's Name, which is kept apart from UserFullName.
                return bacchusIdentity.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User Culture.
        /// </summary>
        public static string GetCurrentuserCulture()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.Culture;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User Connection String.
        /// </summary>
        public static string GetCurrentUserConnectionString()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                // The connection string comes from the identity's Connection object, not from
                // application configuration.
                return bacchusIdentity.Connection.ConnectionString;
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the current User Connection ID.
        /// </summary>
        public static string GetCurrentUserConnectionID()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                // The value this method calls the connection ID is the Connection's DisplayInfo
                // text.
                return bacchusIdentity.Connection.DisplayInfo;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User DB Type.
        /// </summary>
        public static string GetCurrentUserDBType()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.Connection.DbType;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User DB Provider.
        /// </summary>
        public static string GetCurrentUserDBProvider()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.Connection.Provider;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the current User connection info.
        /// </summary>
        public static ConnectionInfo GetCurrentConnectionInfo()
        {
            // Unlike the string getters, this returns null when there is no BacchusIdentity, so
            // callers must check for null before reading its members.
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.Connection;
            }
            return null;
        }
        /// <summary>
        /// Returns the current User Session ID.
        /// </summary>
        public static string GetCurrentUserSessionID()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.SessionID;
            }
            return string.Empty;
        }


        /// <summary>
        /// Returns the current user client type.
        /// </summary>
        public static Bacchus.Security.Common.ClientType GetCurrentUserClientType()
        {
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                return bacchusIdentity.ClientType;
            }
            return ClientType.NotDefined;
        }

        /// <summary>
        /// Builds the caller details passed along with a service call. The identity fields are
        /// filled only when the thread carries a BacchusIdentity; otherwise they keep whatever
        /// values ServiceCallerArgs starts with. The IP address is set on both paths.
        /// </summary>
        public static ServiceCallerArgs GetServiceCallerArgs()
        {
            ServiceCallerArgs serviceCallerArgs = new ServiceCallerArgs();
            BacchusIdentity bacchusIdentity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;
            if (bacchusIdentity != null)
            {
                serviceCallerArgs.IdentityUserName = bacchusIdentity.Name;
                serviceCallerArgs.IdentityUserFullName = bacchusIdentity.UserFullName;
                serviceCallerArgs.IdentityUserID = bacchusIdentity.UserID;
                serviceCallerArgs.ClientType = bacchusIdentity.ClientType;
                // GetCurrentConnectionInfo reads the same thread principal again, so the
                // AuthenticationMode comes from this same identity's Connection.
                serviceCallerArgs.AuthenticationMode = GetCurrentConnectionInfo().AuthenticationMode;
            }
            // Without the key, IPAddress is set to "" explicitly. With the key, the stored object
            // is converted with ToString.
            if (Csla.ApplicationContext.ClientContext.Contains(CIPAddress) == true)
            {
                serviceCallerArgs.IPAddress = Csla.ApplicationContext.ClientContext[CIPAddress].ToString();
            }
            else
            {
                serviceCallerArgs.IPAddress = string.Empty;
            }
            return serviceCallerArgs;
        }

        #endregion
    }


}
