/*
 * Represents one report type attached to a route as a child with an ID and a name. It is loaded
 * from a row or made by NewRouteReportType. Its only save action is a delete that passes the route
 * and report type IDs, and GetServerObject looks it up in the server route's RouteTypes.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteReportType : BacchusBusinessBase
    {
        #region Fields
        private string mName = String.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Every instance is marked as a child of its collection.
        /// </summary>
        private RouteReportType()
        {
            MarkAsChild();
        }
        #endregion

        #region friendly name
        /// <summary>
        /// Returns null because a report type has no criteria of its own.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return null;
        }

        public override string FriendlyName
        {
            get { return mName; }
        }
        #endregion

        protected override void ReFetch()
        {
        }

        #region Properties
        public string ReportTypeName { get { return mName; } }
        #endregion

        #region DataAccess
        internal static RouteReportType GetRouteReportType( SafeDataReader reader )
        {
            RouteReportType resource = new RouteReportType();
            resource.Fetch( reader );
            return resource;
        }

        /// <summary>
        /// Reads ID and name by column name, then MarkOld marks the loaded row as existing.
        /// </summary>
        private void Fetch( SafeDataReader reader )
        {
            base.SetID(reader.GetInt32("ReportTypeID"));
            mName = reader.GetString( "ReportTypeName" );
            MarkOld();
        }

        /// <summary>
        /// Builds the same two parameters for every update type, from the parent route ID and this
        /// report type's ID.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            ArrayList paramArray = new ArrayList()
                                       {
                                           ConnectionFactory.GetParameter("@RouteID", ParentID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@ReportTypeId", base.ID, -1, "Sql")
                                       };
            return ( IDataParameter[] ) paramArray.ToArray( typeof( IDataParameter ) );
        }

        /// <summary>
        /// Runs DeleteRouteReportType inside the update's transaction, so the delete commits or
        /// rolls back with the rest of the save.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteRouteReportType", GetParametersCollection(BusinessBaseUpdateType.Delete));
        } 
        #endregion

        #region Server Object
        /// <summary>
        /// Expects the parent server object to be a Route and returns the entry with this ID from
        /// its RouteTypes.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
        {
					Route route = ( Route )parentServerObject;
					return route.RouteTypes.ItemByID( base.ID );
        }
        #endregion

		/// <summary>
		/// Leaves the name empty. The two-argument overload calls this one and then sets the name.
		/// </summary>
		public static RouteReportType NewRouteReportType( int id )
		{
			var found = new RouteReportType();
			found.SetID( id );
			return found;
		}

		public static RouteReportType NewRouteReportType(int id, string name)
		{
			RouteReportType item = NewRouteReportType(id);
			item.mName = name;
			return item;
		}
	}
}
