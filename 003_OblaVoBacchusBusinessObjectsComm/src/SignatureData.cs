using System;

using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Carries the pending signatures of a business object and the credentials that authenticate
    /// them on the way to the server. The password travels encrypted with the application
    /// server's passphrase (Phrase).
    /// </summary>
    [Serializable]
    public class SignatureData
    {
        #region Fields

        private SignaturesCollection mSignatures;
        private string mUsername = string.Empty;
        private string mPasswordHash = string.Empty;
        private string mAccessToken = string.Empty;

        #endregion

        public SignatureData()
        {
            mSignatures = SignaturesCollection.NewSignaturesCollection();
        }

        /// <summary>
        /// The passphrase passwords are encrypted with before they are sent: the application
        /// server's encryption passphrase.
        /// </summary>
        public static string Phrase
        {
            get { return new CommandEncryptionPassphraseProvider().Passphrase; }
        }

        public void AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes, string completedDate)
        {
            mSignatures.AddNewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes, completedDate);
        }

        public void AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes)
        {
            mSignatures.AddNewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes);
        }

        public void ClearSignatures()
        {
            mSignatures = SignaturesCollection.NewSignaturesCollection();
        }

        public ReadOnlyCollection Signatures
        {
            get { return new ReadOnlyCollection(mSignatures); }
        }

        public void AddAuthentication(string userName, string password)
        {
            mUsername = userName;
            mPasswordHash = Cryptography.Encrypt(password, Phrase);
        }

        public void AddSSOAuthentication(string userName, string accessToken)
        {
            mUsername = userName;
            mAccessToken = accessToken;
        }

        public void ClearAuthentication()
        {
            mUsername = String.Empty;
            mPasswordHash = String.Empty;
            mAccessToken = String.Empty;
        }

        /// <summary>
        /// An SSO access token is enough on its own; otherwise both user name and password are
        /// needed.
        /// </summary>
        public bool HasAuthenticationInfo
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(AccessToken))
                {
                    return true;
                }
                return ((Username.Trim().Length > 0) && (Password.Trim().Length > 0));
            }
        }

        public bool HasSignatures
        {
            get { return mSignatures.Count > 0; }
        }

        public long SignatureHash
        {
            get { return mSignatures.SignaturesHash; }
        }

        public int SignatureCount
        {
            get { return mSignatures.Count; }
        }

        internal string Username
        {
            get { return mUsername; }
        }

        internal string Password
        {
            get { return mPasswordHash; }
        }

        public string AccessToken
        {
            get { return mAccessToken; }
        }

        /// <summary>
        /// The signatures are marked invalid first, so the update writes only their audit entries.
        /// </summary>
        internal void LogSignaturesAsInvalid(BacchusBusinessBase parent, UpdateEventArgs args)
        {
            mSignatures.SetSignaturesInvalid();
            mSignatures.Update(parent, args);
        }

        /// <summary>
        /// Writes the signatures with the parent's save, then drops them so the next save does not
        /// send them again.
        /// </summary>
        internal void UpdateSignatures(BacchusBusinessBase parent, UpdateEventArgs args)
        {
            mSignatures.Update(parent, args);
            ClearSignatures();
        }
    }
}
