/*
 * Wraps one ModuleKey enum value as a read-only item, with no database access. The ID is the
 * enum's integer value, and the display name is the enum member name. Equality compares ModuleID,
 * while ToString and GetHashCode use mID. Fetch sets both from the same key, so the two stay in
 * step. ROSecurableBacchusModuleList builds one instance for each ModuleKey value.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Holds details about a securable module.  This class acts as an entity that holds
    /// meta data about a securable module (eg, name, id, etc).
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROSecurableBacchusModule : BacchusReadOnlyBase
    {
        #region Properties

        private ModuleKey mModuleID;
        /// <summary>
        /// Empty until Fetch sets it from the enum name.
        /// </summary>
        private String mDisplayName = "";

        public ModuleKey ModuleID { get { return this.mModuleID; } }
        public String DisplayName { get { return this.mDisplayName; } }

        #endregion // Properties

        #region Constructors
        private ROSecurableBacchusModule()
        {
            // force use of factory methods
        }

        #endregion // Constructors

        #region BusinessBase Overrides
        public override string ToString()
        {
            return "Permission/" + this.mID.ToString();
        }

        public override Boolean Equals(object obj)
        {
            if (obj == null || obj as ROSecurableBacchusModule == null) return false;
            // Null or another type gives false; otherwise the two ModuleKey values are compared.
            return this.ModuleID.Equals((obj as ROSecurableBacchusModule).ModuleID);
        }

        public static Boolean operator ==(ROSecurableBacchusModule itemA, ROSecurableBacchusModule itemB)
        {
            // Object.Equals handles null on either side before calling the Equals override.
            return Object.Equals(itemA, itemB);
        }

        public static Boolean operator !=(ROSecurableBacchusModule itemA, ROSecurableBacchusModule itemB)
        {
            return !(itemA == itemB);
        }

        public override Int32 GetHashCode()
        {
            // Built from the same string as ToString; equal keys give equal mID values and so
            // equal hashes.
            return ("Permission/" + this.mID.ToString()).GetHashCode();
        }

        /// <summary>
        /// Has no effect; the item cannot be changed.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject) { /* do nothing */ }
        #endregion // BusinessBase Overrides

        #region Factory Methods
        /// <summary>
        /// Builds the item purely from the enum value; nothing is read from a database.
        /// </summary>
        internal static ROSecurableBacchusModule GetROSecurableCommand(ModuleKey module)
        {
            ROSecurableBacchusModule retVal = new ROSecurableBacchusModule();
            retVal.Fetch(module);
            return retVal;
        }
        #endregion // Factory Methods

        #region Private Methods

        #region Data Access - Fetch
        /// <summary>
        /// Example: a member whose value is 3 gets ID 3, and ToString returns "Permission/3".
        /// </summary>
        private void Fetch(ModuleKey module)
        {
            //dummy for base class
            this.mID = (Int32)module;
            this.mModuleID = module;
            // Enum.ToString gives the member name, or the number as text when the value has no
            // named member.
            this.mDisplayName = module.ToString();
        }
        #endregion // Data Access - Fetch

        #endregion // Private Methods
    }
}
