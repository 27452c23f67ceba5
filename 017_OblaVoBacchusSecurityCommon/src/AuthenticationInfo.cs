/*
 * Serializable bag of values describing one login attempt: directory and UPN checks, database
 * version and timestamp, user, session, licence, lockout state and authentication mode. Every
 * property is freely settable. Numeric identifiers and versions start at -1, strings start empty
 * rather than null, and FailuresRemaining starts at int.MaxValue until a caller assigns real
 * values.
 */
using System;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class AuthenticationInfo
    {
        /// <summary>
        /// Both version numbers stay at -1 until set, so code comparing against them can tell they
        /// were never filled in.
        /// </summary>
        private int mMajorDBVersion = -1;
        private int mMinorDBVersion = -1;

        private bool mLockedOutOnThisAttempt;
        private bool mADAuthenticationSuccessful;

        public bool ADAuthenticationSuccessful
        {
            get
            {
                return mADAuthenticationSuccessful;
            }
            set
            {
                mADAuthenticationSuccessful = value;
            }
        }

        /// <summary>
        /// Auto-properties like this start false.
        /// </summary>
        public bool UpnExists { get; set; }

        public int MajorDBVersion
        {
            get
            {
                return mMajorDBVersion;
            }
            set
            {
                mMajorDBVersion = value;
            }
        }

        public int MinorDBVersion
        {
            get
            {
                return mMinorDBVersion;
            }
            set
            {
                mMinorDBVersion = value;
            }
        }

        /// <summary>
        /// Starts at 0 until set.
        /// </summary>
        public long DBTimestamp { get; set; }

        /// <summary>
        /// Starts at -1 until set.
        /// </summary>
        private int mUserID = -1;
        public int UserID
        {
            get
            {
                return mUserID;
            }
            set
            {
                mUserID = value;
            }
        }

        /// <summary>
        /// Starts empty, not null, so callers can use it without a null check.
        /// </summary>
        private string mSessionID = string.Empty;
        public string SessionID
        {
            get
            {
                return mSessionID;
            }
            set
            {
                mSessionID = value;
            }
        }

        /// <summary>
        /// Starts at -1 until set.
        /// </summary>
        private int mLicenceType = -1;
        public int LicenceType
        {
            get
            {
                return mLicenceType;
            }
            set
            {
                mLicenceType = value;
            }
        }

        /// <summary>
        /// Starts at int.MaxValue, so on a fresh instance a comparison such as FailuresRemaining
        /// &lt;= 0 is false.
        /// </summary>
        private int mFailuresRemaining = int.MaxValue;
        public int FailuresRemaining
        {
            get
            {
                return mFailuresRemaining;
            }
            set
            {
                mFailuresRemaining = value;
            }
        }

        public bool LockedOutOnThisAttempt
        {
            get
            {
                return mLockedOutOnThisAttempt;
            }
            set
            {
                mLockedOutOnThisAttempt = value;
            }
        }

        /// <summary>
        /// Starts empty, not null.
        /// </summary>
        private string mUserFullName = string.Empty;
        public string UserFullName
        {
            get
            {
                return mUserFullName;
            }
            set
            {
                mUserFullName = value;
            }
        }

        public bool ADUserExists { get; set; }

        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        public AuthenticationMode AuthenticationMode { get; set; }
    }
}
