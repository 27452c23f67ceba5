/*
 * Keeps the action settings of one route target. GetRouteTargetActionSettingsCollection runs the
 * target's settings query on its own connection and adds one setting per row. Other code appends
 * entries with Add and reads them by position.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetActionSettingsCollection : BacchusBusinessCollectionBase2
    {
        #region Constructor
        /// <summary>
        /// Registers the collection, enables sorting and finding, and marks it as a child of its
        /// target.
        /// </summary>
        private RouteTargetActionSettingsCollection()
        {
            RegisterToObjects();
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Gives the empty collection a new target starts with.
        /// </summary>
        internal static RouteTargetActionSettingsCollection NewRouteTargetActionSettingsCollection()
        {
            return new RouteTargetActionSettingsCollection();
        }
        #endregion

        #region DataAccess
        internal static RouteTargetActionSettingsCollection GetRouteTargetActionSettingsCollection(RouteTarget routeTarget)
        {
            RouteTargetActionSettingsCollection items = new RouteTargetActionSettingsCollection();
            items.Fetch(routeTarget);
            return items;
        }

        /// <summary>
        /// Reads every row for the target's ID. The reader and connection are closed in finally
        /// blocks, and no rows leaves the collection empty.
        /// </summary>
        private void Fetch(RouteTarget route)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectRouteTargetActionSettingByRouteTargetID", route.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(RouteTargetActionSetting.GetRouteTargetActionSetting(reader));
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
        #endregion

        /// <summary>
        /// Appends without checking for an entry with the same ID.
        /// </summary>
        public void Add(RouteTargetActionSetting actionSetting)
        {
            List.Add(actionSetting);
        }

        /// <summary>
        /// The as cast returns null instead of throwing when an element is of another type.
        /// </summary>
        public RouteTargetActionSetting this[int index]
        {
            get
            {
                return List[index] as RouteTargetActionSetting;
            }
        }
    }
}
