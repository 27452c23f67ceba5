using System;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of a collection of securable module objects
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROSecurableBacchusModuleList : BacchusReadOnlyCollectionBase
    {
        #region Properties
        /// <summary>
        ///  Returns the contained ROSecurableBacchusModule at the requested index.
        /// </summary>
        public ROSecurableBacchusModule this[int index]
        {
            // Returns null rather than throwing if the entry at this index is not an
            // ROSecurableBacchusModule.
            get { return this.List[index] as ROSecurableBacchusModule; }
        }

        #endregion // Properties

        #region Methods
        /// <summary>
        /// Determine if the contained list holds the provided ROSecurableBacchusModule object.
        /// </summary>
        /// <param name="item">The object to search for</param>
        /// <returns>True if the contained list holds the provided ROSecurableBacchusModule object</returns>
        public Boolean Contains(ROSecurableBacchusModule item)
        {
            foreach (ROSecurableBacchusModule p in List)
                if (p.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Determine if the contained list holds an ROSecurableBacchusModule object with the provided ID.
        /// </summary>
        /// <param name="ID">The ID that defines the ROSecurableBacchusModule object to search for</param>
        /// <returns>True if the contained list holds an ROSecurableBacchusModule object with the provided ID</returns>
        public Boolean Contains(Int32 ID)
        {
            foreach (ROSecurableBacchusModule p in List)
                if (p.ID.Equals(ID)) return true;
            return false;
        }

        #endregion // Methods

        #region Constructors
        private ROSecurableBacchusModuleList()
        {
            // force use of factory methods
            this.AllowSort = true;
            this.AllowFind = true;
        }
        #endregion // Constructors

        #region Factory Methods

        /// <summary>
        /// Built in memory from the ModuleKey enum with no database access. Every member is
        /// included, ModuleKey.None too.
        /// </summary>
        public static ROSecurableBacchusModuleList GetROSecurableBacchusModuleList()
        {
            ROSecurableBacchusModuleList retVal = new ROSecurableBacchusModuleList();

            retVal.Fetch();
            return retVal;
        }
        #endregion // Factory Methods

        #region Data Access - Fetch


        private void Fetch()
        {
            // The list is unlocked here and never relocked, unlike the command list.
            this.Locked = false;
            Array modules = Enum.GetValues(typeof(ModuleKey));
            // Enum.GetValues orders by underlying value, and aliases with equal values show up as
            // repeated entries.
            foreach (ModuleKey module in modules)
            {
                this.List.Add(ROSecurableBacchusModule.GetROSecurableCommand(module));
            }
        }

        [Serializable]
        class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(ROSecurableBacchusModuleList)) { }


        }

        #endregion // Data Access - Fetch
    }
}
