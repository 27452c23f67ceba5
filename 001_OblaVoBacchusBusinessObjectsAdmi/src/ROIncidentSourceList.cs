using System;
using System.Data;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
    /// Summary of a collection of ROIncidentSource objects
	/// </summary>
    /// <version>$Revision$</version>
	[Serializable]
    public class ROIncidentSourceList : BacchusReadOnlyCollectionBase
    {
        #region Properties
        /// <summary>
        ///  Returns the contained ROIncidentSource at the requested index.
        /// </summary>
        public ROIncidentSource this[int index]
        {
            // Returns null rather than throwing if the entry at this index is not an
            // ROIncidentSource.
            get { return this.List[index] as ROIncidentSource; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Determine if the contained list holds the provided ROIncidentSource object.
        /// </summary>
        /// <param name="item">The object to search for</param>
        /// <returns>True if the contained list holds the provided ROIncidentSource object</returns>
        public Boolean Contains(ROIncidentSource item)
        {
            foreach ( ROIncidentSource t in List)
                if (t.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Determine if the contained list holds an ROIncidentSource object with the provided ID.
        /// </summary>
        /// <param name="ID">The ID that defines the ROIncidentSource object to search for</param>
        /// <returns>True if the contained list holds an ROIncidentSource object with the provided ID</returns>
        public Boolean Contains(Int32 ID)
        {
            foreach (ROIncidentSource t in List)
                if (t.ID.Equals(ID)) return true;
            return false;
        }

        #endregion // Methods

        #region Constructors

        private ROIncidentSourceList()
        {
            // force use of factory methods
            this.AllowSort = true;
            this.AllowFind = true;
        }

        #endregion

        #region Factory Methods
        
        /// <summary>
        /// Hides the base factory. The list comes from Session2's GetList, which may return an
        /// already cached list rather than fetching again.
        /// </summary>
        new public static ROIncidentSourceList GetROIncidentSourceList()
        {
            // No Param
            Criteria crit = new Criteria();
            return Session2.Instance().GetList(crit) as ROIncidentSourceList;
        }
        #endregion

        #region Data Access - Fetch
        /// <summary>
        /// Runs through the data portal: it opens its own connection and always closes it, even
        /// when Fetch throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    Fetch(connection, crit);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, Criteria crit)
        {
            this.Locked = false;
            AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
            using (SafeDataReader reader = 
                new SafeDataReader( 
                        helper.ExecuteReader( 
                                conn, 
                                CommandType.Text, 
                                "SELECT ID, Name, CalculatedPath, IsVisible from yIncidentSourceType WHERE IncidentNumberDefinitionID IS NULL")))
            {
                try
                {
                    while (reader.Read())
                    {
                        List.Add(ROIncidentSource.GetROIncidentSource(reader, false));
                    }
                }
                finally
                {
                    reader.Close();
                    // Relocking in finally keeps the list read-only even when a row fails to load.
                    this.Locked = true;
                }
            }
        }

        /// <summary>
        /// Adds an item by ID only if absent. The list is unlocked and never relocked here, so
        /// later edits are not blocked.
        /// </summary>
        public void Add(NumberSequenceAssignedItem item)
        {
            this.Locked = false;
            ROIncidentSource type = ROIncidentSource.NewIncidentSource(item);
            // only add if it doesn't already exist in the list
            if (!Contains(type.ID))
            {
                List.Add(type);
            }
        }

        [Serializable]
        class Criteria : CriteriaBase
        {

            // Use Base constuctor only, the
            // ID is the Session Base ID
            public Criteria() : base(typeof(ROIncidentSourceList)) { }
        }

        #endregion // Data Access - Fetch
    }
}
