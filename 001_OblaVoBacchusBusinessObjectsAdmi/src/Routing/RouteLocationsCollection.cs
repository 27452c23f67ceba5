/*
 * Keeps the locations of one route. Route fills it through GetRouteLocationsCollection, which
 * reads one RouteLocation per row of the route's location query. Callers add and remove entries by
 * location ID. Adding skips IDs that are already present, and removing takes out only the first
 * match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteLocationsCollection : BacchusBusinessCollectionBase
    {
        #region Constructor
        /// <summary>
        /// Sorting and finding are enabled, and the collection is marked as a child of its route.
        /// </summary>
        private RouteLocationsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Gives the empty collection a new, unloaded route starts with.
        /// </summary>
        internal static RouteLocationsCollection NewRouteLocationsCollection()
        {
            return new RouteLocationsCollection();
        }

        #endregion

        #region DataAccess
        public static RouteLocationsCollection GetRouteLocationsCollection( Route route )
        {
            RouteLocationsCollection items = new RouteLocationsCollection();
            items.Fetch( route );
            return items;
        }

        /// <summary>
        /// Opens its own connection and reads every row for route.ID. The reader and connection are
        /// closed in finally blocks even if a row fails to load. An empty result leaves the
        /// collection empty.
        /// </summary>
        private void Fetch(Route route)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectRouteLocationByRouteID",
                                                                                           route.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(RouteLocation.GetRouteLocation(reader));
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
        /// Adds only when no entry has this location ID. Adding location 12 twice keeps one entry,
        /// and the name given in the second call is discarded.
        /// </summary>
        public void AddRouteLocation(int locationID, String name)
        {
            if (!RouteExists(locationID))
                List.Add(RouteLocation.NewRouteLocation(locationID, name));
        }


        /// <summary>
        /// Compares the given location ID with each entry's ID.
        /// </summary>
        private bool RouteExists(int locationID)
        {
            return this.List.Cast<RouteLocation>().Any(routeLocation => routeLocation.ID == locationID);
        }

        #endregion
        /// <summary>
        /// Removes the first entry with the given ID. The break right after the removal is needed
        /// because changing the list would invalidate the running foreach. An unknown ID does
        /// nothing.
        /// </summary>
        public void Remove( int id )
        {
            foreach( object obj in List )
            {
                RouteLocation resource = ( RouteLocation ) obj;
                if( resource.ID == id )
                {
                    this.Remove( resource );
                    break;
                }
            }
        }

        private void Remove( RouteLocation item )
        {
            List.Remove( item );
        }

        /// <summary>
        /// The as cast returns null instead of throwing when an element is of another type.
        /// </summary>
        public RouteLocation this[ int index ]
        {
            get
            {
                return List[ index ] as RouteLocation;

            }
        }
    }
}
