using System;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Read-only document revision.
    /// </summary>
    [Serializable()]
    public class RORevision : BacchusReadOnlyBase
    {
        #region Business Properties

        private string mRevisionReference = string.Empty;
        /// <summary>
        /// Gets the Reference.
        /// </summary>
        /// <value>The Revision Reference.</value>
        public string RevisionReference
        {
            get { return mRevisionReference; }
        }

        private string mStatusName = string.Empty;
        /// <summary>
        /// Gets the Name.
        /// </summary>
        /// <value>The Name.</value>
        public string Status
        {
            get { return mStatusName; }
        }
        /// <summary>
        /// Stays -1 until Fetch or CopyValuesTo sets it, as on an object from CreateRORevision.
        /// </summary>
        private int mStatusID = -1;

        /// <summary>
        /// ID of the status.
        /// </summary>
        public int StatusID
        {
            get { return mStatusID; }
        }

        /// <summary>
        /// An empty SmartDate created with true counts as DateTime.MinValue, so ActiveDateTime
        /// returns MinValue and ActiveDate returns an empty string when no date is set.
        /// </summary>
        private CSLA.SmartDate mActiveDate = new SmartDate(true);
        /// <summary>
        /// Active Date (text format, using the culture's default form).
        /// </summary>
        public string ActiveDate
        {
            get { return mActiveDate.Text; }

        }
        /// <summary>
        /// Active Date (date format).
        /// </summary>
        public DateTime ActiveDateTime
        {
            get { return mActiveDate.Date; }
        }

        private CSLA.SmartDate mObsoleteDate = new SmartDate(true);
        /// <summary>
        /// Obsolete Date (text format, using the culture's default form).
        /// </summary>
        public string ObsoleteDate
        {
            get { return mObsoleteDate.Text; }

        }
        /// <summary>
        /// Obsolete Date (date format).
        /// </summary>
        public DateTime ObsoleteDateTime
        {
            get { return mObsoleteDate.Date; }
        }

        private SmartDate mInactiveDate = new SmartDate(true);
        /// <summary>
        /// Inactive Date (text format, using the culture's default form).
        /// </summary>
        public string InactiveDate
        {
            get { return mInactiveDate.Text; }

        }
        /// <summary>
        /// Inactive Date (date format).
        /// </summary>
        public DateTime InactiveDateTime
        {
            get { return mInactiveDate.Date; }
        }

        private string mChangeDetails = string.Empty;
        /// <summary>
        /// Gets the Change Details.
        /// </summary>
        /// <value>The Change Details.</value>
        public string ChangeDetails
        {
            get { return mChangeDetails; }
        }

        #endregion

        #region System.Object Overrides

        /// <summary>
        /// Gets a string representation of this object.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            return "RORevision/" + base.ID.ToString();
        }

        /// <summary>
        /// Gets a value indicating whether comparator has same 
        /// value as this object.
        /// </summary>
        /// <param name="obj">Object to compare against.</param>
        /// <returns>true if the same.</returns>
        public override bool Equals(object obj)
        {
            // The as-cast is compared through the overloaded ==, which ends in Object.Equals; that
            // returns early when one side is null, so this method is not re-entered.
            if (obj == null || obj as RORevision == null)
                return false;

            return base.ID.Equals(((RORevision)obj).ID);
        }

        #region Comparator Operators

        /// <summary>
        /// Compare for equality.
        /// </summary>
        public static bool operator ==(RORevision itemA, RORevision itemB)
        {
            // Two nulls are equal and one null is unequal; otherwise the ID-based Equals override
            // decides.
            return System.Object.Equals(itemA, itemB);
        }

        /// <summary>
        /// Compare for inequality.
        /// </summary>
        public static bool operator !=(RORevision itemA, RORevision itemB)
        {
            return !(itemA == itemB);
        }
       
        #endregion

        /// <summary>
        /// Provides a hash key for the object.
        /// </summary>
        public override int GetHashCode()
        {
            // Built from the same ID-only string as ToString, so revisions that are equal under
            // Equals always share a hash.
            return ("RORevision/" + base.ID.ToString()).GetHashCode();
        }
        #endregion

        #region BacchusReadOnlyBase Members

        /// <summary>
        /// Copies values from one object to another.
        /// </summary>
        /// <param name="busObj">Object containing values for which to copy.</param>
        protected override void CopyValuesTo(BacchusReadOnlyBase busObj)
        {
            RORevision source = busObj as RORevision;
            if (source != null)
            {
                mRevisionReference = source.RevisionReference;
                mStatusID = source.StatusID;
                mStatusName = source.Status;
                // Dates are copied through their text form, so only what the current culture's
                // text form holds reaches this object.
                mActiveDate.Text = source.ActiveDate;
                mChangeDetails = source.ChangeDetails;
                mObsoleteDate.Text = source.ObsoleteDate;
                mInactiveDate.Text = source.InactiveDate;
            }
        }

        #endregion

        #region Factory Methods

        private RORevision()
        { /* require use of factory method */ }

        /// <summary>
        /// Factory method. 
        /// </summary>
        internal static RORevision GetRORevision(SafeDataReader reader)
        {
            RORevision child = new RORevision();
            child.Fetch(reader);
            return child;
        }


        /// <summary>
        /// Factory method. 
        /// </summary>
        public static RORevision CreateRORevision()
        {
            // Returns default values: StatusID -1, empty strings and empty dates.
            return new RORevision();
        }

        #endregion

        #region Data Access - Data Portal

        /// <summary>
        /// <para>Loads a <see cref="RORevision" /> object from the database, based
        /// on given criteria.</para>
        /// </summary>
        /// <param name="reader">The DataReader to use to fetch the values.</param>
        private void Fetch(SafeDataReader reader)
        {
            // Column names must match the query's result set; the empty-date setting is passed
            // back in so a null date stays MinValue, as the field defaults do.
            base.SetID(reader.GetInt32("ID"));
            mRevisionReference = reader.GetString("RevisionReference");
            mStatusID = reader.GetInt32("StatusID");
            mStatusName = reader.GetString("StatusName");
            mActiveDate = reader.GetSmartDate("ActiveDate", mActiveDate.EmptyIsMin);
            mChangeDetails = reader.GetString("ChangeDetails");
            mObsoleteDate = reader.GetSmartDate("ObsoleteDate", mObsoleteDate.EmptyIsMin);
            mInactiveDate = reader.GetSmartDate("InactiveDate", mInactiveDate.EmptyIsMin);
        }

        #endregion
    }
}
