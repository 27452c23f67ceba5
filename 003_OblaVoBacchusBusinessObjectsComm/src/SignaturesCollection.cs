using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// The signatures given for a business object in one save; they are written with the object.
    /// </summary>
    [Serializable]
    public class SignaturesCollection : BacchusBusinessCollectionBase
    {
        private SignaturesCollection()
        {
            // Saved together with the owning object, not on its own.
            MarkAsChild();
        }

        internal static SignaturesCollection NewSignaturesCollection()
        {
            return new SignaturesCollection();
        }

        public Signature this[int index]
        {
            get { return List[index] as Signature; }
        }

        /// <summary>
        /// Nothing checks for duplicates: adding the same name and version twice gives two
        /// signatures.
        /// </summary>
        public Signature AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes, string completedDate)
        {
            Signature signature = Signature.NewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes, completedDate);
            List.Add(signature);
            return signature;
        }

        public Signature AddNewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes)
        {
            Signature signature = Signature.NewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes);
            List.Add(signature);
            return signature;
        }

        /// <summary>
        /// Summing makes the result independent of order. For example, hashes 10 and -4 give 6
        /// either way. An empty collection gives 0. Summing into a long keeps any realistic number
        /// of int hashes from overflowing.
        /// </summary>
        internal long SignaturesHash
        {
            get
            {
                long hash = 0;
                foreach (Signature signature in List)
                {
                    hash += signature.HashValue;
                }
                return hash;
            }
        }

        /// <summary>
        /// Marks every signature, so none of them is inserted, but each is still logged as
        /// unsuccessful.
        /// </summary>
        internal void SetSignaturesInvalid()
        {
            foreach (Signature signature in List)
            {
                signature.SetInvalid();
            }
        }
    }
}
