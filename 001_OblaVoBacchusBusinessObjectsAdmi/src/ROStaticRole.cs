/*
 * Holds a read-only snapshot of one static role: name, description, creation date, sort order,
 * visibility, system flag, creator and mapped AD group. Identity is the ID: Equals compares it,
 * and ==, != and GetHashCode follow from it. Instances are filled from a SafeDataReader, either by
 * column name or by fixed ordinals, or are built with only an ID and Name from an editable
 * StaticRole. Fields that are not filled keep the defaults declared here.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of an ROStaticRole object
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROStaticRole : BacchusReadOnlyBase
    {

        #region Properties
        private string mName = "";
        private string mDescription = "";
        /// <summary>
        /// The true argument makes an empty date count as the minimum date. Fetch passes this
        /// setting on to the dates it reads.
        /// </summary>
        private SmartDate mCreatedDate = new SmartDate(true) ;
        /// <summary>
        /// -1 means no sort order has been loaded; the same convention applies to
        /// mCreatedByPersonID.
        /// </summary>
        private int mSortOrder = -1;
        private bool mIsVisible;
        private bool mIsSystem;
        private int mCreatedByPersonID=-1;
        private string mMapsToADGroup="";

        public string Name
        {
            get { return this.mName; }
        }

        public string Description
        {
            get { return this.mDescription; }
        }

        public string CreatedDate
        {
            // Exposes the SmartDate's formatted text, not a date value, so callers cannot sort on
            // it as a date.
            get { return this.mCreatedDate.Text; }
        }

        public int SortOrder
        {
            get { return this.mSortOrder; }
        }

        public bool IsVisible
        {
            get { return this.mIsVisible; }
        }

        public bool IsSystem
        {
            get { return this.mIsSystem; }
        }

        public int CreatedByPersonID
        {
            get { return this.mCreatedByPersonID; }
        }


        public string MapsToADGroup
        {
            get { return this.mMapsToADGroup; }
        }
        #endregion

        #region Constructors
        private ROStaticRole()
        {
            // force use of factory methods
        }

        #endregion

        #region Business Methodsprivate

        #region BusinessBase Overrides
        public override string ToString()
        {
            // Example: ID 12 gives "StaticRole/12", and GetHashCode hashes the same string.
            return "StaticRole/" + this.mID.ToString();
        }

        public override Boolean Equals(object obj)
        {
            // Null or any other type gives false; otherwise IDs are compared.
            if (obj == null || obj as ROStaticRole == null) return false;
            return this.ID.Equals((obj as ROStaticRole).ID);
        }

        public static Boolean operator ==(ROStaticRole itemA, ROStaticRole itemB)
        {
            // Object.Equals treats two nulls as equal and one null as unequal before calling the
            // Equals override.
            return Object.Equals(itemA, itemB);
        }

        public static Boolean operator !=(ROStaticRole itemA, ROStaticRole itemB)
        {
            return !(itemA == itemB);
        }

        public override Int32 GetHashCode()
        {
            return ("StaticRole/" + this.mID.ToString()).GetHashCode();
        }

        /// <summary>
        /// Has no effect; the snapshot is never updated in place.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            // do nothing
        }
        #endregion // BusinessBase Overrides

        #endregion

        #region Factory Methods
        /// <summary>
        /// Client side ROStaticRole
        /// </summary>
        /// <returns>A ROStaticRole object</returns>
        internal static ROStaticRole GetROStaticRole(
            SafeDataReader reader, Boolean textBased)
        {
            // The reader must already be positioned on a row; this reads the current row only.
            ROStaticRole retVal = new ROStaticRole();
            retVal.Fetch(reader, textBased);
            return retVal;
        }

        internal static ROStaticRole NewStaticRole(StaticRole staticRole)
        {
            ROStaticRole retVal = new ROStaticRole();
            // Only ID and Name are copied. Description and MapsToADGroup stay empty, SortOrder and
            // CreatedByPersonID stay -1, the flags stay false and the date stays empty.
            retVal.mID = staticRole.ID;
            retVal.mName = staticRole.Name ;
            return retVal;
        }



        #endregion // Factory Methods

        #region Private Methods

        #region Data Access - Fetch
        /// <summary>
        /// With textBased true, columns are found by name, so their order does not matter.
        /// Otherwise ordinals 0 to 8 must be, in order: ID, Name, Description, CreatedDate,
        /// SortOrder, IsVisible, IsSystem, CreatedByPersonID and MapsToADGroup. A query with a
        /// different column order would silently load the wrong fields or fail the type
        /// conversions.
        /// </summary>
        private void Fetch(SafeDataReader reader, Boolean textBased)
        {
            if (textBased)
            {
                this.mID = reader.GetInt32("ID");
                this.mName = reader.GetString("Name");
                this.mDescription = reader.GetString("Description");
                // Passes the current EmptyIsMin setting, which is true from the field initializer,
                // so a fetched empty date is handled the same way as the default.
                this.mCreatedDate = reader.GetSmartDate("CreatedDate", this.mCreatedDate.EmptyIsMin);
                this.mSortOrder =  reader.GetInt32("SortOrder");
                this.mIsVisible = reader.GetBoolean("IsVisible");
                this.mIsSystem = reader.GetBoolean("IsSystem");
                this.mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                this.mMapsToADGroup = reader.GetString("MapsToADGroup");
            }
            else
            {
                this.mID = reader.GetInt32(0);
                this.mName = reader.GetString(1);
                this.mDescription = reader.GetString(2);
                this.mCreatedDate = reader.GetSmartDate(3, this.mCreatedDate.EmptyIsMin);
                this.mSortOrder = reader.GetInt32(4);
                this.mIsVisible = reader.GetBoolean(5);
                this.mIsSystem = reader.GetBoolean(6);
                this.mCreatedByPersonID = reader.GetInt32(7);
                this.mMapsToADGroup = reader.GetString(8);
            }
        }
        #endregion // Data Access - Fetch

        #endregion // Private Methods

        [Serializable]
        class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 until the constructor assigns the role ID to match.
            /// </summary>
            public int ID = -1;

            // ID match
            public Criteria(int id) : base(typeof(ROStaticRole)) { ID = id; }


        }
    }
}
