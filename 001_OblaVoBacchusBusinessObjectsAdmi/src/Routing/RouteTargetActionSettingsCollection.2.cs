/*
 * Holds the action settings of one route target. GetRouteTargetActionSettingsCollection loads them
 * with SelectRouteTargetActionSettingByRouteTargetID and the target's ID, adding one
 * RouteTargetActionSetting per row. NewRouteTargetActionSettingsCollection returns an empty list
 * that RouteTarget seeds through the Add extension in SettingsExtensions. The collection is marked
 * as a child, so it is saved through its parent target.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using Utilities;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetActionSettingsCollection : BacchusBusinessCollectionBase2
    {

        #region Constructors
        private RouteTargetActionSettingsCollection()
        {
            RegisterToObjects();

            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }
        #endregion
        #region Factory methods

        internal static RouteTargetActionSettingsCollection NewRouteTargetActionSettingsCollection()
        {
            return new RouteTargetActionSettingsCollection();
        }
        static internal RouteTargetActionSettingsCollection GetRouteTargetActionSettingsCollection(RouteTarget routeTarget)
        {
            RouteTargetActionSettingsCollection list = new RouteTargetActionSettingsCollection();
            list.Fetch(routeTarget);
            return list;
        }

        /// <summary>
        /// The connection is opened here, and both the reader and the connection are closed in
        /// finally blocks before their using blocks dispose them. A target with no rows yields an
        /// empty collection.
        /// </summary>
        private void Fetch(RouteTarget routeTarget)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectRouteTargetActionSettingByRouteTargetID", new object[] { routeTarget.ID })))
                    {
                        try
                        {
                            while (reader.Read())
                                this.List.Add(RouteTargetActionSetting.GetRouteTargetActionSetting(reader));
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
        /// Appends the setting without checking whether its ID is already present.
        /// </summary>
        public void Add(RouteTargetActionSetting newTargetSetting)
        {
            List.Add(newTargetSetting);
        }
        #endregion

        #region Indexers

        /// <summary>
        /// The "as" cast yields null if the entry at that index is not a RouteTargetActionSetting.
        /// </summary>
        public RouteTargetActionSetting this[int index]
        {
            get { return (List[index] as RouteTargetActionSetting); }
        }
        #endregion
    }
}
