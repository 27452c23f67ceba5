/*
 * Holds one location attached to a route as a read-only child with an ID, a name and a path. The
 * values come either from a row read by the locations collection or from NewRouteLocation. Its
 * only save action is a delete that uses the parent route ID and the location ID, and
 * GetServerObject finds the matching location in the server copy of the route.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteLocation : BacchusBusinessBase
    {
        #region Fields
        private string mLocationName = String.Empty;
        private string mLocationFullPath = String.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Every instance is marked as a child of its collection.
        /// </summary>
        private RouteLocation()
        {
            MarkAsChild();
        }
        #endregion

        #region friendly name
        protected override CriteriaBase NewCriteria()
        {
            throw new NotImplementedException();
        }

        public override string FriendlyName
        {
            get { return mLocationName; }
        }
        #endregion

        protected override void ReFetch()
        {
        }

        #region Properties
        public string LocationName
        {
            get { return mLocationName; }
        }

        public string LocationPath
        {
            get { return mLocationFullPath; }
        }
        #endregion

        #region DataAccess
        /// <summary>
        /// Reads the current row of a reader the caller has already advanced; the columns are
        /// looked up by name.
        /// </summary>
        internal static RouteLocation GetRouteLocation( SafeDataReader reader )
        {
            RouteLocation found = new RouteLocation();
            found.Fetch( reader );
            return found;
        }

        private void Fetch( SafeDataReader reader )
        {
            base.SetID(reader.GetInt32("LocationID"));
            mLocationName = reader.GetString( "LocationName" );
            mLocationFullPath = reader.GetString("LocationPath");
            // MarkOld after loading, so the row is treated as existing rather than new.
            MarkOld();
        }

        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            ArrayList paramArray = new ArrayList();
            paramArray.Add( ConnectionFactory.GetParameter( "@RouteID", base.ParentID, -1, "Sql" ) );
            paramArray.Add( ConnectionFactory.GetParameter( "@LocationID", base.ID, -1, "Sql" ) );
            return ( IDataParameter[] ) paramArray.ToArray( typeof( IDataParameter ) );
        }

        /// <summary>
        /// Runs DeleteRouteLocation inside the update's transaction, so the delete commits or rolls
        /// back with the rest of the save.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteRouteLocation", GetParametersCollection(BusinessBaseUpdateType.Delete));
        } 

        #endregion

        #region Server Object
        /// <summary>
        /// Expects the parent server object to be a Route and returns the entry with this ID from
        /// its Locations.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
        {
					Route route = ( Route )parentServerObject;
					return route.Locations.ItemByID( base.ID );
        }
        #endregion

		/// <summary>
		/// Builds an unsaved link. The path stays empty because only a fetch fills it.
		/// </summary>
		public static RouteLocation NewRouteLocation(int locationID, String name)
		{
			var found = new RouteLocation();
			found.SetID(locationID);
			found.mLocationName = name;
			return found;
		}

	}

}
