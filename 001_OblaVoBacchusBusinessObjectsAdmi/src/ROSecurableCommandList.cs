using System;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of a collection of securable command objects
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROSecurableCommandList : BacchusReadOnlyCollectionBase
    {
        #region Properties
        /// <summary>
        ///  Returns the contained ROSecurableCommand at the requested index.
        /// </summary>
        public ROSecurableCommand this[int index]
        {
            // Returns null rather than throwing if the entry at this index is not an
            // ROSecurableCommand.
            get { return this.List[index] as ROSecurableCommand; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Determine if the contained list holds the provided ROSecurableCommand object.
        /// </summary>
        /// <param name="item">The object to search for</param>
        /// <returns>True if the contained list holds the provided ROSecurableCommand object</returns>
        public Boolean Contains(ROSecurableCommand item)
        {
            foreach (ROSecurableCommand p in List)
                if (p.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Determine if the contained list holds an ROSecurableCommand object with the provided ID.
        /// </summary>
        /// <param name="ID">The ID that defines the ROSecurableCommand object to search for</param>
        /// <returns>True if the contained list holds an ROSecurableCommand object with the provided ID</returns>
        public Boolean Contains(Int32 ID)
        {
            foreach (ROSecurableCommand p in List)
                if (p.ID.Equals(ID)) return true;
            return false;
        }

        #endregion // Methods

        #region Constructors
        private ROSecurableCommandList()
        {
            // force use of factory methods
            this.AllowSort = true;
            this.AllowFind = true;
        }
        #endregion // Constructors

        #region Factory Methods

        public static ROSecurableCommandList GetROSecurableCommandList()
        {
            ROSecurableCommandList retVal = new ROSecurableCommandList();

            retVal.Fetch();
            return retVal;
        }
        #endregion // Factory Methods

        #region Data Access - Fetch

        /// <summary>
        /// Commands never offered in the permission lists: None grants nothing.
        /// </summary>
        private static readonly System.Collections.Generic.List<SecurableCommandID> UIExcludedSecurableCommands =
            new System.Collections.Generic.List<SecurableCommandID> { SecurableCommandID.None };


        /// <summary>
        /// Lists every SecurableCommandID except those in UIExcludedSecurableCommands, with no
        /// database access. Relocking in finally keeps the list read-only even after a failure.
        /// </summary>
        private void Fetch()
        {
            this.Locked = false;
            try
            {
                Array cmds = Enum.GetValues(typeof(SecurableCommandID));
                foreach (SecurableCommandID cmd in cmds)
                    if (!UIExcludedSecurableCommands.Contains(cmd))
                        List.Add(ROSecurableCommand.GetROSecurableCommand(cmd));
            }
            finally
            {
                this.Locked = true;
            }
        }

        /// <summary>
        /// Add a new SecurableCommandID to the collection.  This method can be used to add commands that
        /// are not normally securable as in the default GetROSecurableCommandList() method
        /// </summary>
        /// <param name="cmd"></param>
        public void Add(SecurableCommandID cmd)
        {
            this.Locked = false;
            try
            {
                ROSecurableCommand newCommand = ROSecurableCommand.GetROSecurableCommand(cmd);
                // List.Contains uses the overridden Equals, so a fresh instance matches an
                // existing entry with the same CommandID and no duplicate is added.
                if (!this.List.Contains(newCommand))
                {
                    List.Add(newCommand);
                }
            }
            finally
            {
                this.Locked = true;
            }
        }

        /// <summary>
        /// Remove an existing SecurableCommandID from the collection.
        /// </summary>
        /// <param name="cmd"></param>
        public void Remove(SecurableCommandID cmd)
        {
            this.Locked = false;
            try
            {
                // A new instance with the same CommandID is equal to the stored one, so Remove
                // finds it through Equals. A command that is absent is ignored.
                ROSecurableCommand newCommand = ROSecurableCommand.GetROSecurableCommand(cmd);
                if (this.List.Contains(newCommand))
                {
                    this.List.Remove(newCommand);
                }
            }
            finally
            {
                this.Locked = true;
            }
        }

        [Serializable]
        class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(ROSecurableCommandList)) { }


        }

        #endregion // Data Access - Fetch
    }
}
