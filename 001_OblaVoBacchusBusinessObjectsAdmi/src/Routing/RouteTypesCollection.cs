/*
 * Holds the report types linked to one Route. They are loaded with SelectRouteTypesByRouteID or
 * started empty, and each row becomes a RouteReportType. AddRouteReportType skips IDs that are
 * already present, so each report type appears at most once. Remove(int) deletes the first entry
 * with a matching ID. The collection is marked as a child and saved through its parent route.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTypesCollection : BacchusBusinessCollectionBase
    {
        #region Constructors

        private RouteTypesCollection()
        {
            RegisterToObjects();

            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion
        #region Factory methods

        internal static RouteTypesCollection NewRouteTypesCollection()
        {
            return new RouteTypesCollection();
        }
        internal static RouteTypesCollection GetRouteTypesCollection(Route route)
        {
            RouteTypesCollection list = new RouteTypesCollection();
            list.Fetch(route);
            return list;
        }

        /// <summary>
        /// The connection and reader are both closed in finally blocks before their using blocks
        /// dispose them, so a failing row still releases them.
        /// </summary>
        private void Fetch(Route route)
        {
            using (var conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (var reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectRouteTypesByRouteID", new object[] { route.ID })))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(RouteReportType.GetRouteReportType(reader));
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
        /// Adds a ReportType
        /// </summary>
        /// <param name="id">ReportTypeID</param>
        /// <param name="name">ReportTypeName</param>
        public void AddRouteReportType(int id, String name)
        {
            // For example, calling AddRouteReportType(3, "X") twice adds one entry; the second
            // call sees ID 3 through RouteExists and does nothing. The name is not compared.
            if (!RouteExists(id))
                List.Add(RouteReportType.NewRouteReportType(id, name));
        }
        private bool RouteExists(int reportTypeID)
        {
            return List.Cast<RouteReportType>().Any(routeReportType => routeReportType.ID == reportTypeID);
        }
        /// <summary>
        /// Removes a ReportType
        /// </summary>
        /// <param name="id">ReportTypeId</param>
        public void Remove(int id)
        {
            // The loop stops immediately after the removal because the list has changed under the
            // foreach. An ID that is not found leaves the list unchanged.
            foreach (var item in List)
            {
                RouteReportType routeReportType = (RouteReportType)item;
                if (routeReportType.ID == id)
                {
                    Remove(routeReportType);
                    break;
                }
            }
        }
        /// <summary>
        /// Removes a ReportType
        /// </summary>
        /// <param name="item">ReportType</param>
        private void Remove(RouteReportType item)
        {
            List.Remove(item);
        }
        #endregion
        #region Indexers

        /// <summary>
        /// The "as" cast yields null rather than throwing for an entry of another type.
        /// </summary>
        public RouteReportType this[int index]
        {
            get { return (List[index] as RouteReportType); }
        }

        #endregion
    }
}
