/*
 * Holds the Signature children added for one save and gives two views over all of them: a summed
 * hash, and a way to mark every signature invalid. Both AddNewSignature overloads build the
 * signature through Signature.NewSignature, append it and return it.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    using System;
    using System.Data.SqlClient;

    using Csla;
    using Csla.Data;

    [Serializable]
    public class SignaturesCollection : BacchusBusinessListBase<SignaturesCollection, Signature>
    {

        #region Factory Methods

        private SignaturesCollection() { }

        internal static SignaturesCollection NewSignaturesCollection()
        {
            return new SignaturesCollection();
        }

        public Signature AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes, string completedDate)
        {
            Signature aReturn = Signature.NewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes, completedDate);
            this.Add(aReturn);

            return aReturn;
        }

        public Signature AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes) {
            Signature aReturn = Signature.NewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes);
            this.Add(aReturn);

            return aReturn;
        }

        #endregion

        internal long SignaturesHash {
            get {

                // The sum is kept in a long so adding many int hashes does not overflow. Two
                // hashes of 2,000,000,000 give 4,000,000,000, which is too big for an int but fits
                // in a long.
                long aReturn = 0;

                foreach (Signature signature in this) {

                    aReturn += signature.HashValue;
                }

                return aReturn;
            }
        }

        internal void SetSignaturesInvalid()
        {
            // Invalid signatures skip their insert on update but are still audited as
            // unsuccessful.
            foreach (Signature signature in this)
            {
                signature.SetInvalid();
            }
        }
    }
}
