/*
 * Holds one read-only incident source whose identity is its ID: Equals compares ID, and ==, != and
 * GetHashCode follow from it. Instances come from a data reader or are copied from a
 * NumberSequenceAssignedItem.
 */
using System;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of an ROIncidentSource object
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROIncidentSource : ROAssignableItem
    {
        private ROIncidentSource()
        {
            // force use of factory methods
        }

        public override string ToString()
        {
            // Example: ID 4 gives "DocumentType/4".
            return "DocumentType/" + this.mID.ToString();
        }

        public override Boolean Equals(object obj)
        {
            // Null and objects of any other type compare unequal.
            if (obj == null || obj as ROIncidentSource == null) return false;
            return this.ID.Equals((obj as ROIncidentSource).ID);
        }

        public static Boolean operator ==(ROIncidentSource itemA, ROIncidentSource itemB)
        {
            // Object.Equals returns true when both sides are null, false when exactly one is null,
            // and otherwise calls the Equals override.
            return Object.Equals(itemA, itemB);
        }

        public static Boolean operator !=(ROIncidentSource itemA, ROIncidentSource itemB)
        {
            return !(itemA == itemB);
        }

        public override Int32 GetHashCode()
        {
            // Hashes the same string that ToString builds, so the hash depends only on mID.
            return ("DocumentType/" + this.mID.ToString()).GetHashCode();
        }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            // do nothing
        }

        #region Factory Methods

        internal static ROIncidentSource GetROIncidentSource(
            SafeDataReader reader, Boolean textBased)
        {
            ROIncidentSource retVal = new ROIncidentSource();
            retVal.Fetch(reader, textBased);
            return retVal;
        }

        internal static ROIncidentSource NewIncidentSource(NumberSequenceAssignedItem assignedItem)
        {
            ROIncidentSource retVal = new ROIncidentSource();
            // Only ID, Name, Description and IsVisible are copied; any other fields keep their
            // defaults.
            retVal.mID = assignedItem.ID;
            retVal.mName = assignedItem.Name ;
            retVal.mDescription = assignedItem.Description;
            retVal.mIsVisible = assignedItem.IsVisible;
            return retVal;
        }
        #endregion // Factory Methods

        [Serializable]
        class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 until the constructor assigns the ID to match.
            /// </summary>
            public int ID = -1;

            // ID match
            public Criteria(int id) : base(typeof(ROIncidentSource)) { ID = id; }
        }
    }
}
