using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// Holds details about a securable command.  This class acts as an entity that holds
    /// meta data about a securable command (eg, name, id, etc).
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROSecurableCommand : BacchusReadOnlyBase
    {
        private SecurableCommandID mSecurableCommandID;
        private bool mIsFlaggedInDeputyView;
        /// <summary>
        /// Gets or sets the flag indicating if this permission is checked in the deputy view.
        /// This is mainly used so that a deputy can select one of more privledges.  If one or more
        /// privledges is checked, the deputy's "Grant" button will be enabled.
        /// </summary>
        public bool IsFlaggedInDeputyView
        {
            // A plain UI flag; it is ignored by Equals and the hash.
            get { return this.mIsFlaggedInDeputyView; }
            set { this.mIsFlaggedInDeputyView = value; }
        }

        #region Properties
        private string mOverrideDisplayName = "";

        /// <summary>
        /// Public, unlike the other read-only types, so the ID stays 0 until set through Fetch;
        /// setting CommandID alone does not update mID.
        /// </summary>
        public ROSecurableCommand() { }

        public ModuleKey ModuleID
        {
            // The module is worked out from the command each time it is read; it is not stored.
            get { return SecurableCommandUIInfo.GetSecurableCommandModuleID(this.mSecurableCommandID); }
        }

        public SecurableCommandID CommandID
        {
            get { return this.mSecurableCommandID; }
            set { this.mSecurableCommandID = value; }
        }

        public String DisplayName
        {
            get
            {
                // An empty override falls back to the shared display name for the command. Setting
                // "" clears an override.
                if (this.mOverrideDisplayName == "")
                    return SecurableCommandUIInfo.GetSecurableCommandDisplayName(this.mSecurableCommandID);
                return this.mOverrideDisplayName;
            }
            set { this.mOverrideDisplayName = value; }
        }

        #endregion // Properties

        #region BusinessBase Overrides
        public override string ToString()
        {
            return "Permission/" + this.mID.ToString();
        }

        public override Boolean Equals(object obj)
        {
            if (obj == null || obj as ROSecurableCommand == null) return false;
            // Equality uses CommandID while the hash uses mID. They agree only when both were set
            // through Fetch.
            return this.CommandID.Equals((obj as ROSecurableCommand).CommandID);
        }

        public static Boolean operator ==(ROSecurableCommand itemA, ROSecurableCommand itemB)
        {
            return Object.Equals(itemA, itemB);
        }

        public static Boolean operator !=(ROSecurableCommand itemA, ROSecurableCommand itemB)
        {
            return !(itemA == itemB);
        }

        public override Int32 GetHashCode()
        {
            // Shares the "Permission/" text with ROSecurableBacchusModule.
            return ("Permission/" + this.mID.ToString()).GetHashCode();
        }

        #endregion // BusinessBase Overrides

        #region Factory Methods
        internal static ROSecurableCommand GetROSecurableCommand(SecurableCommandID securableCommand)
        {
            ROSecurableCommand retVal = new ROSecurableCommand();
            retVal.Fetch(securableCommand);
            return retVal;
        }
        #endregion // Factory Methods

        #region Private Methods

        #region Data Access - Fetch
        private void Fetch(SecurableCommandID securableCommand)
        {
            //dummy for base class
            this.mID = (int)securableCommand;
            this.mSecurableCommandID = securableCommand;
        }
        #endregion // Data Access - Fetch

        #endregion // Private Methods
    }
}
