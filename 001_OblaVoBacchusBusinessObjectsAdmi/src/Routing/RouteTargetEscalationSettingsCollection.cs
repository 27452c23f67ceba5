/*
 * Keeps the escalation settings of one route target. GetRouteTargetEscalationSettingsCollection
 * runs the target's escalation query on its own connection and adds one setting per row. Other
 * code appends entries with Add and reads them by position.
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
    public class RouteTargetEscalationSettingsCollection : BacchusBusinessCollectionBase2
    {
        #region Constructor
        /// <summary>
        /// Enables sorting and finding and marks the collection as a child of its target; unlike
        /// the action settings collection, it does not call RegisterToObjects.
        /// </summary>
        private RouteTargetEscalationSettingsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }


        /// <summary>
        /// Gives the empty collection a new target starts with.
        /// </summary>
        internal static RouteTargetEscalationSettingsCollection NewRouteTargetEscalationSettingsCollection()
        {
            return new RouteTargetEscalationSettingsCollection();
        }

        #endregion

        #region DataAccess
        internal static RouteTargetEscalationSettingsCollection GetRouteTargetEscalationSettingsCollection(RouteTarget routeTarget)
        {
            RouteTargetEscalationSettingsCollection items = new RouteTargetEscalationSettingsCollection();
            items.Fetch(routeTarget);
            return items;
        }

        /// <summary>
        /// Reads every row for the target's ID. The reader and connection are closed in finally
        /// blocks even if loading a row throws, and no rows leaves the collection empty.
        /// </summary>
        private void Fetch(RouteTarget route)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectRouteTargetEscalationSettingByRouteTargetID", route.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(RouteTargetEscalationSetting.GetRouteTargetEscalationSetting(reader));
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
        /// Appends without checking whether an entry with the same escalation ID is already
        /// present.
        /// </summary>
        public void Add(RouteTargetEscalationSetting escalationSetting)
        {
            List.Add(escalationSetting);
        }

        /// <summary>
        /// The as cast returns null instead of throwing when an element is of another type.
        /// </summary>
        public RouteTargetEscalationSetting this[int index]
        {
            get
            {
                return List[index] as RouteTargetEscalationSetting;
            }
        }
    }
}
