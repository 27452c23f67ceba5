using System;
using System.Collections;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Utilities;
using OblaVo.CSLAUtils.Session;
using DataFilters = OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Read-only report that indicates all lists that have been changed between set dates.
    /// </summary>
    [Serializable]
    public class CurrentListStatus : BacchusBusinessBase
    {
        #region Constructors and factory methods

        /// <summary>
        /// Public constructor.
        /// </summary>
        public CurrentListStatus()
        {

        }

        #endregion // Constructors and factory methods

        #region Business Properties and Methods

        /// <summary>
        /// Gets a list of names of <see cref="BacchusRootCollectionBase"/> derived
        /// classes that have been changed since the reference time.
        /// </summary>
        public ArrayList ChangedLists
        {
            get { return mChangedLists; }
        }

        /// <summary>
        /// Gets the time on the server that's been retrieved.
        /// </summary>
        public DateTime FetchTime
        {
            get { return mFetchTime; }
        }

        #endregion // Business Properties and Methods

        #region Data Access
        /// <summary>
        /// Retrieve a report of last changed list
        /// </summary>
        /// <param name="lastPolled"></param>
        /// <returns></returns>
        public static CurrentListStatus GetChanges(DateTime lastPolled)
        {
            // TryGetObject is used here instead of GetObject; the "as" cast gives null if the
            // result is not a CurrentListStatus.
            return Session2.Instance().TryGetObject(new Criteria(lastPolled)) as CurrentListStatus;
        }

        /// <summary>
        /// Override OnDataPortalInvoke.
        /// Invokes when an object is created by the data portal.
        /// Parent objects should use the construct method to start the data portal.
        /// Child objects are created by a parent, and required new implementations here.
        /// </summary>
        /// <param name="e">default event argument</param>
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            // override to implement extra actions
        }

        /// <summary>
        /// Called by the server to retrieve a report of changes to datasource objects
        /// </summary>
        /// <param name="criteria"><see cref="CurrentListStatus.Criteria"/> object.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            // A missing or wrong criteria leaves the report empty, with FetchTime at
            // DateTime.MinValue.
            if (crit == null)
                return;

            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper =
                        GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                    // A MinValue poll time is a first call: only the server time is read and no
                    // list changes are reported.
                    if (crit.mLastPolled == DateTime.MinValue)
                    {
                        // This provisional value is replaced on the next lines by the server time.
                        mFetchTime = DateTime.Now.AddMinutes(1);
                        object currentTime = helper.ExecuteScalar(cn, CommandType.Text, "SELECT getdate()");
                        // The server time is parsed from its string form, so the parse depends on
                        // the current culture's date format.
                        mFetchTime = DateTime.Parse(currentTime.ToString());
                        return;
                    }

                    // Server time is read before the changes are queried, so the returned
                    // FetchTime can be passed as the next lastPolled.
                    object serverTime = helper.ExecuteScalar(cn, CommandType.Text, "SELECT getdate()");
                    mFetchTime = DateTime.Parse(serverTime.ToString());
                    // SqlDateTime only accepts dates from 1753 to 9999; an earlier non-MinValue
                    // time throws here.
                    System.Data.SqlTypes.SqlDateTime validLastPolled = new System.Data.SqlTypes.SqlDateTime(crit.mLastPolled);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(cn, "GetChangedLists", validLastPolled)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                string listName =
                                    ListUpdateMapper.GetListTypeName(reader.GetString(0));
                                // Names the mapper returns as empty are skipped, so only known
                                // list types are reported.
                                if (listName != string.Empty)
                                    mChangedLists.Add(listName);
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Refetches the current recordset from the server
        /// </summary>
        protected override void ReFetch()
        {
            throw new NotImplementedException("Not Implemented.");
        }
        #endregion // Data Access

        #region Criteria

        /// <summary>
        /// Nested class used to define parameters for the custom fetch call.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public DateTime mLastPolled = DateTime.MinValue;

            public Criteria(DateTime lastPolled)
                : base(typeof(CurrentListStatus))
            {
                mLastPolled = lastPolled;
            }
        }
        #endregion // Criteria

        #region Member fields

        /// <summary>
        /// Starts empty, so a first call or a failed criteria gives an empty list, never null.
        /// </summary>
        private ArrayList mChangedLists = new ArrayList();
        private DateTime mFetchTime = DateTime.MinValue;

        #endregion // Member fields

        #region Property

        public override string FriendlyName
        {
            get { return "CurrentStatusList"; }
        }

        #endregion

        protected override CriteriaBase NewCriteria()
        {
            // No criteria is provided for a refetch, matching the unsupported ReFetch.
            return null;
        }
    }
}
