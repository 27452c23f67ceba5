using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Class containing details about a signature point
    /// </summary>
    [Serializable]
    public class SignaturePointInfo
    {
        /// <summary>
        /// -1 marks an instance with no ID supplied. The constructor always overwrites it, so it is
        /// only seen through serialization of an unconstructed object.
        /// </summary>
        private int mID = -1;
        /// <summary>
        /// ID of the signature point
        /// </summary>
        public int ID
        {
            // The properties have no setters, so the values are fixed at construction.
            get { return mID; }
        }

        private string mMeaning = String.Empty;
        /// <summary>
        /// Meaning of the signature point
        /// </summary>
        public string Meaning
        {
            get { return mMeaning; }
        }

        private bool mIsActive = false;
        /// <summary>
        /// Specifies if the signature point has meaning assigned to it
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
        }

        private string mName = String.Empty;
        /// <summary>
        /// Name of the signature point
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Creates a new SignaturePointInfo object
        /// </summary>
        /// <param name="id">ID of signature point</param>
        /// <param name="name">Name of signature point</param>
        /// <param name="meaning">Meaning of signature point</param>
        /// <param name="isActive">Indicates if signature point has meaning</param>
        public SignaturePointInfo(int id, string name, string meaning, bool isActive)
        {
            // The arguments are stored as given without checks. Name and meaning are null if null
            // is passed, despite the empty-string defaults.
            mID = id;
            mName = name;
            mMeaning = meaning;
            mIsActive = isActive;
        }
    }
}
