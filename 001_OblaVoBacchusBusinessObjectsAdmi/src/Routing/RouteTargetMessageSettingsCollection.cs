/*
 * Holds the message settings of one route target. GetRouteTargetMessageSettingsCollection loads
 * them with SelectRouteTargetMessageSettingByRouteTargetID and the target's ID, one
 * RouteTargetMessageSetting per row. NewRouteTargetMessageSettingsCollection returns an empty list
 * that RouteTarget seeds with defaults. The collection is marked as a child and is saved through
 * its parent target.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetMessageSettingsCollection : BacchusBusinessCollectionBase2
    {
        #region Constructors
        private RouteTargetMessageSettingsCollection()
        {
            RegisterToObjects();

            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }
        #endregion

        #region Factory methods
        internal static RouteTargetMessageSettingsCollection NewRouteTargetMessageSettingsCollection()
        {
            return new RouteTargetMessageSettingsCollection();
        }
        internal static RouteTargetMessageSettingsCollection GetRouteTargetMessageSettingsCollection(RouteTarget routeTarget)
        {
            RouteTargetMessageSettingsCollection list = new RouteTargetMessageSettingsCollection();
            list.Fetch(routeTarget);
            return list;
        }

        /// <summary>
        /// Despite the parameter name, the argument is the RouteTarget, and its ID selects the
        /// rows. The reader and connection are closed in finally blocks even if a row fails to
        /// load.
        /// </summary>
        private void Fetch(RouteTarget route)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectRouteTargetMessageSettingByRouteTargetID", new object[] { route.ID })))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(RouteTargetMessageSetting.GetRouteTargetMessageSetting(reader));
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Appends the setting with no duplicate-ID check. SettingsExtensions builds its (id, name)
        /// overload on top of this method.
        /// </summary>
        public void Add(RouteTargetMessageSetting messageSetting)
        {
            List.Add(messageSetting);
        }

        #endregion

        #region Indexers
        /// <summary>
        /// The "as" cast yields null rather than throwing when an entry is not a
        /// RouteTargetMessageSetting.
        /// </summary>
        public RouteTargetMessageSetting this[int index]
        {
            get { return (List[index] as RouteTargetMessageSetting); }
        }

        #endregion
    }
}
