using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Arg class passed to the security service with every service request to identify the caller
    /// </summary>
    [Serializable]
    public class ServiceCallerArgs
    {
        /// <summary>
        /// This defaults to None, while AuthenticationMode defaults to LorbeLiaUserAndPassword. The
        /// two differ until a caller sets them.
        /// </summary>
        private AuthenticationMode mOriginalAuthenticationMode = AuthenticationMode.None;
        /// <summary>
        /// The authentication mode the client was originally requesting.
        /// </summary>
        public AuthenticationMode OriginalAuthenticationMode
        {
            get { return mOriginalAuthenticationMode; }
            set { mOriginalAuthenticationMode = value; }
        }

        private string mIPAddress = String.Empty;
        /// <summary>
        /// IPAddress of the client
        /// </summary>
        public string IPAddress
        {
            get { return mIPAddress; }
            set { mIPAddress = value; }
        }

        private string mIdentityUserName = String.Empty;
        /// <summary>
        /// Username of the client current user
        /// </summary>
        public string IdentityUserName
        {
            get { return mIdentityUserName; }
            set { mIdentityUserName = value; }
        }

        private string mIdentityUserFullName = String.Empty;
        /// <summary>
        /// Full Name of the client Current Name
        /// </summary>
        public string IdentityUserFullName
        {
            get { return mIdentityUserFullName; }
            set { mIdentityUserFullName = value; }
        }
        /// <summary>
        /// -1 stands for "no user identified". Check for it before using the value as a user ID.
        /// </summary>
        private int mIdentityUserID = -1;
        /// <summary>
        /// ID of the user passed in
        /// </summary>
        public int IdentityUserID
        {
            get { return mIdentityUserID; }
            set { mIdentityUserID = value; }
        }

        private ClientType mClientType = ClientType.None;

        /// <summary>
        /// Type of client (windows or web ) calling the service
        /// </summary>
        public ClientType ClientType
        {
            get { return mClientType; }
            set { mClientType = value; }
        }

        /// <summary>
        /// A new instance, including one from Empty, claims LorbeLiaUserAndPassword unless this is
        /// set.
        /// </summary>
        private AuthenticationMode mAuthenticationMode = AuthenticationMode.LorbeLiaUserAndPassword;
        /// <summary>
        /// AuthenticationMode (username and password, xp token, license token )
        /// </summary>
        public AuthenticationMode AuthenticationMode
        {
            get { return mAuthenticationMode; }
            set { mAuthenticationMode = value; }
        }

        /// <summary>
        /// Creates a new instance of a service caller args class
        /// </summary>
        public ServiceCallerArgs()
        {
        }

        /// <summary>
        /// Returns a service caller args object that has been initialised with empty string values instead of null values.
        /// </summary>
        public static ServiceCallerArgs Empty
        {
            // Each access builds a fresh instance, so changes made to one result never affect
            // another.
            get { return new ServiceCallerArgs(); }
        }

        /// <summary>
        /// Clones this instance, returning an exact copy.
        /// </summary>
        /// <returns></returns>
        public ServiceCallerArgs Clone()
        {
            // The fields are copied one by one. A field added to this class must also be copied
            // here, or clones silently get its default.
            ServiceCallerArgs returnValue = new ServiceCallerArgs();
            returnValue.ClientType = this.mClientType;
            returnValue.IdentityUserID = this.mIdentityUserID;
            returnValue.IdentityUserFullName = this.mIdentityUserFullName;
            returnValue.IdentityUserName = this.mIdentityUserName;
            // Strings are immutable, so sharing the references still gives an independent copy.
            returnValue.IPAddress = this.mIPAddress;
            returnValue.AuthenticationMode = this.mAuthenticationMode;
            returnValue.OriginalAuthenticationMode = this.mOriginalAuthenticationMode;
            return returnValue;
        }
    }
}
