using System;

using Csla;

using CSLA = Csla;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Abstract base class for all the items that have a number sequence assigned
    /// e.g. terms, instrument types, abnormality types
    /// </summary>
    [Serializable]
    public abstract class NumberSequenceAssignedItem : BacchusBusinessBase
    {
        #region Business Methods

        /// <summary>
        /// Parameter to clarify whether the item is to be shown in the user interface or
        /// the list of search terms.
        /// </summary>
        protected bool mIsVisible;
        public bool IsVisible
        {
            get
            {
                return mIsVisible;
            }
            set
            {
                // Plain field assignment with no change notification or authorization check, so
                // setting it alone does not mark the object dirty.
                mIsVisible = value;
            }
        }

        /// <summary>
        /// Description of the term
        /// </summary>
        protected string mDescription = string.Empty;
        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                // Stored as given. A null value here reaches the path leaf lookup in Name.
                mDescription = value;
            }
        }

        

        /// <summary>
        /// Gets the name of the term which comes after the last
        /// '.', if any, in the description.
        /// </summary>
        public string Name
        {
            get
            {
                // Derived from Description on every read and has no backing field, so renaming an
                // item means changing Description. For example, a description of "A.B.C" gives the
                // name "C".
                return PathUtilities.GetPathLeaf(mDescription);
            }
        }



        /// <summary>
        /// Identification of the term in a given facility
        /// </summary>
        protected int mItemID = -1;
        /// <summary>
        /// Starts at -1 until an identifier is assigned. The setter does no checking, so callers
        /// must keep IDs unique within a collection.
        /// </summary>
        public int ItemID
        {
            get
            {
                return mItemID;
            }
            set
            {
                mItemID = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected NumberSequenceAssignedItem() : base() {}

        #endregion
    }
}
