using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Class that holds information about a signature authenticating
    /// </summary>
    [Serializable]
    public class SignatureAuthenticationInfo
    {
        /// <summary>
        /// Int32.MaxValue means no lockout limit applies until a caller sets a real count.
        /// </summary>
        private int mFailuresRemaining = Int32.MaxValue;

        /// <summary>
        /// Number of failures remaining before the signature locking policy locks the users account out
        /// </summary>
        public int FailuresRemaining
        {
            get { return mFailuresRemaining; }
            set { mFailuresRemaining = value; }
        }

        /// <summary>
        /// This defaults to false, so an unset result reads as a failed signature.
        /// </summary>
        private bool mWasSuccessful;
        /// <summary>
        /// Indictes whether the signature authenicating was successful or not
        /// </summary>
        public bool WasSuccessful
        {
            get { return mWasSuccessful; }
            set { mWasSuccessful = value; }
        }
    }
}
