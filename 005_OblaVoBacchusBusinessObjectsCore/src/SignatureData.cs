/*
 * Carries the signatures to apply to one save, together with the signer's credentials. These are
 * either a user name with an encrypted password, or a user name with an SSO access token.
 * Signatures are added through SignaturesCollection. UpdateSignatures then saves them and starts a
 * new empty collection, while LogSignaturesAsInvalid saves them as failed.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    using System;

    using OblaVo.Utilities;

    [Serializable]
    public class SignatureData
    {
        #region Fields

        private SignaturesCollection mSignatures;
        private string mUsername = string.Empty;
        private string mPasswordHash = string.Empty;
        private string mAccessToken = string.Empty;

        #endregion

        #region Factory Methods

        public SignatureData()
        {
            mSignatures = SignaturesCollection.NewSignaturesCollection();

        }

        #endregion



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
            // Replaces the collection with a new empty one instead of removing items from the old
            // one.
            mSignatures = SignaturesCollection.NewSignaturesCollection();
        }

        public ReadOnlyCollection Signatures
        {
            get { return new ReadOnlyCollection(mSignatures); }
        }

        public void AddAuthentication(string userName, string password)
        {
             mUsername = userName;
             // Only the encrypted form of the password is kept, made with the shared phrase from
             // the common SignatureData class. The plain password is not stored.
             mPasswordHash = Cryptography.Encrypt(password, OblaVo.Bacchus.BusinessObjects.Common.SignatureData.Phrase);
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

        public bool HasAuthenticationInfo
        {
            get { 
                // A non-blank access token is enough on its own. Otherwise the user name and the
                // stored password must both be non-blank after trimming, so
                // AddSSOAuthentication("user1", "") alone gives false.
                if (!String.IsNullOrWhiteSpace(AccessToken)) {
                    return true;
                }

                return ((Username.Trim().Length > 0) && (Password.Trim().Length > 0));
            }
        }

        public bool HasSignatures
        {
            get
            {
                return mSignatures.Count > 0; 
            }
        }

        public long SignatureHash
        {
            // The sum of each signature's HashValue, so the order in which signatures were added
            // makes no difference. An empty set gives 0.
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

        internal void SetInvalid()
        {
            mSignatures.SetSignaturesInvalid();
        }

        public string AccessToken {
            get { return mAccessToken; }
        }

        /// <summary>
        /// Each signature then follows the path in Signature.DoUpdateThis that skips the insert but
        /// still logs an unsuccessful audit entry. The collection is not cleared afterwards.
        /// </summary>
        internal void LogSignaturesAsInvalid(IBacchusGenericBusinessBase parent, UpdateEventArgs args)
        {
            // set the signature as invalid, because it has now been used unsuccessfully
            mSignatures.SetSignaturesInvalid();

            // update the signatures collection
            mSignatures.Update(parent, args);
        }

        internal void UpdateSignatures(IBacchusGenericBusinessBase parent, UpdateEventArgs args)
        {
            mSignatures.Update(parent, args);
            // Clearing after the save means a later save does not insert the same signatures
            // again.
            ClearSignatures();
        }
    }
}
