/*
 * Represents a named route whose locations, report types and targets are loaded and saved as three
 * child collections alongside the route's own title row. A route comes from NewRoute with a fresh
 * session ID, or from GetRoute through the session, which leads to DataPortal_Fetch. List loaders
 * call the internal GetRoute on a reader they already hold. Both paths end in Fetch, which reads
 * ID, title and version and then replaces the empty child collections with database copies. On
 * save, GetParametersCollection supplies the route row and DoUpdateChildCollections passes the
 * same update arguments to each child collection. Copying server values and incoming notifications
 * both clear the targets' cached values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    /// <summary>
    /// Defines the route criteria to search for all route specific items
    /// </summary>
    [Serializable()]
    public class Route : BacchusCachableBase, IRouteRecipientProvider
    {
        #region Fields
        /// <summary>
        /// Set through Title or by Fetch; while it is null or empty the HasTitle rule stays broken.
        /// </summary>
        private string mTitle = String.Empty;
        /// <summary>
        /// Starts as an empty collection so a new route has no locations; FetchChildren replaces
        /// this instance when the route is loaded.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private RouteLocationsCollection mLocations = RouteLocationsCollection.NewRouteLocationsCollection();
        
        [AutoObserve]
        [AutoDispose]
        private RouteTypesCollection mTypes = RouteTypesCollection.NewRouteTypesCollection();

        [AutoObserve]
        [AutoDispose]
        private RouteTargetsCollection mRouteTargets = RouteTargetsCollection.NewRouteTargetsCollection();
        
        #endregion

        #region Private Constructor
        /// <summary>
        /// Calls RegisterToObjects before any ID is assigned; the ID constructor chains here, so
        /// registration always happens first.
        /// </summary>
        private Route()
        {
            /* require use of factory methods */
            base.RegisterToObjects();
        }

        /// <summary>
        /// Used for new routes; the chained parameterless constructor runs before SetID.
        /// </summary>
        private Route( int id ) : 
        this()
        {
            base.SetID( id );
        }
        #endregion

        #region Properties
        public string Title
        {
            get { return mTitle; }
            set
            {
                // Only a real change marks the route dirty, so assigning the same title again
                // leaves a clean route clean.
                if( mTitle != value )
                {
                    mTitle = value;
                    MarkDirtyNotify( "Title", mTitle, "" );
                }
            }
        }
        public RouteLocationsCollection Locations
        {
            get { return mLocations; }
        }

        public RouteTypesCollection RouteTypes
        {
            get { return mTypes; }
        }
 
        public RouteTargetsCollection Targets
        {
            get { return mRouteTargets; }
        }
        #endregion

        #region calculated properties
        /// <summary>
        /// Count-based flags; each one is false for an empty collection.
        /// </summary>
        public bool HasLocations
        {
            get { return mLocations.Count > 0; }
        }
        public bool HasTypes
        {
            get { return mTypes.Count > 0; }
        }

        public bool HasStakeHolders
        {
            get { return mRouteTargets.Count > 0; }
        }

        public bool HasActiveStakeHolders
        {
            get { return this.mRouteTargets.HasActiveStakeholders; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// HasTitle is broken while the title is null or empty; this check runs before the base
        /// rules.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert( "HasTitle", "The route requires a title" , "Title", string.IsNullOrEmpty(mTitle));
            base.CheckSimpleRules();
        }

        /// <summary>
        /// Uniqueness check against the database: it counts Route records whose title matches this
        /// one under Operator.Like and whose ID differs from this route's ID. For example, a route
        /// with ID 7 titled North breaks NameNotUnique if another route is titled North, but its
        /// own row never counts.
        /// </summary>
        protected override void CheckDelayedRules()
        {
            Conjunction conjunction = new Conjunction(new Condition[2]
                                                                    {
                                                                        new SimpleCondition( string.Format("{0}.Title", typeof(Route).Name), Operator.Like, Title ),
                                                                        new SimpleCondition( string.Format("{0}.ID", typeof(Route).Name), Operator.NotEqual, base.ID )
                                                                    });



            RecordsCount count = RecordsCount.GetRecordsCount(conjunction, "Route");
            BrokenRules.Assert("NameNotUnique", "A route with this name already exists", count.Count > 0);
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria( base.ID );
        }
        #endregion

        #region friendly name
        public override string FriendlyName
        {
            get { return Title; }
        }
        #endregion

        protected override void ReFetch()
        {
        }
        #region Factory Methods
        // create a new object
        public static Route NewRoute()
        {
            // Session2.NewID supplies the ID the unsaved route carries until it is saved.
            return new Route( Session2.NewID );
        }

        // get an existing object
        public static Route GetRoute( int id )
        {
            // The session resolves the Criteria; the as cast yields null if the object returned is
            // not a Route.
            return Session2.Instance().GetObject( new Criteria( id )) as Route;
        }

         #endregion	
        #region Data Access
        // called to load data from the database
        protected override void DataPortal_Fetch( object criteria )
        {
            Criteria crit = ( Criteria ) criteria;

            using ( IDbConnection cn = base.CreateConnection() )
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper( Provider );

                    using ( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( cn, "SelectRouteByPK", crit.ID ) ) )
                    {
                        try
                        {

                            // A missing row does not throw: the fields keep their defaults and the
                            // ID is set to -1 to mark the route as not found.
                            if( reader.Read() )
                            {
                                // Passing true selects the by-column-name branch of Fetch.
                                Fetch( reader, true );
                            }
                            else
                            {
                                base.SetID( -1 );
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

        //return parameters for sproc
        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            // Delete uses only the base parameters. Modify sends @ID followed by @Title, and every
            // other update type sends @Title alone.
            if( updateType == BusinessBaseUpdateType.Delete )
            {
                return base.GetParametersCollection( updateType );
            }
            else
            {
                ArrayList paramArray = new ArrayList();
                if( updateType == BusinessBaseUpdateType.Modify )
                    paramArray.Add( ConnectionFactory.GetParameter( "@ID", base.ID, -1, Provider ) );

                paramArray.Add( ConnectionFactory.GetParameter( "@Title", mTitle, string.Empty, Provider ) );
                return ( IDataParameter[] ) paramArray.ToArray( typeof( IDataParameter ) );
            }
        }

        /// <summary>
        /// Builds a route from the current row of a reader the caller has already advanced. It uses
        /// the ordinal branch of Fetch, so columns 0, 1 and 2 must hold ID, Title and Version.
        /// </summary>
        internal static Route GetRoute( SafeDataReader reader )
        {
            Route route = new Route();
            route.Fetch( reader, false );
            return route;
        }
        // load the values
        protected override void Fetch( SafeDataReader reader, bool textBased )
        {
            // Both branches read the same three values: by column name for the SelectRouteByPK
            // reader, by ordinal for the internal GetRoute. The version is copied as eight bytes
            // into VersionString.
            if ( textBased )
            {
                base.SetID(reader.GetInt32("ID"));
                mTitle = reader.GetString("Title");
                reader.GetBytes("Version", 0, base.VersionString, 0, 8);
            }
            else
            {
                base.SetID(reader.GetInt32(0));
                mTitle = reader.GetString(1);
                reader.GetBytes( 2, 0, base.VersionString, 0, 8 );
            } 
            // mOID mirrors the loaded ID. The children are fetched next, and MarkOld comes last so
            // the finished route is treated as existing.
            mOID = base.ID;
            FetchChildren();
            mCanView = true;
            MarkOld();
        }


        /// <summary>
        /// Must run after the ID is set, because the locations collection queries by route.ID. Each
        /// call swaps in a new collection object, so references to the previous collections go
        /// stale.
        /// </summary>
        private void FetchChildren()
        {
            this.mTypes = RouteTypesCollection.GetRouteTypesCollection(this);
            this.mLocations = RouteLocationsCollection.GetRouteLocationsCollection(this);
            this.mRouteTargets = RouteTargetsCollection.GetRouteTargetsCollection(this);
        } 

        /// <summary>
        /// Locations, types and targets are updated in that order with the same update arguments,
        /// and the base step runs last.
        /// </summary>
        protected override void DoUpdateChildCollections( UpdateEventArgs args )
        {
            mLocations.Update( this, args );
            mTypes.Update( this, args );
            mRouteTargets.Update( this, args );
            base.DoUpdateChildCollections( args );
        }
        #endregion

        /// <summary>
        /// Returning true means this check never skips the copy.
        /// </summary>
        protected override bool AlwaysCopyTo( BacchusBusinessBase dbObj )
        {
            return true; 
        }

        /// <summary>
        /// Reads the title and version from the given database object into this route after the
        /// base copy. If the argument is null those two fields are left as they are. The cached
        /// target values are cleared in every case.
        /// </summary>
        protected override void CopyValuesTo( BacchusBusinessBase dbObj )
        {
            base.CopyValuesTo( dbObj );
            Route route = ( Route ) dbObj;
            if( route != null )
            {
                mTitle = route.Title;
                base.VersionString = route.VersionString;
            }
            Targets.ClearCachedValues();
        }

        public bool RouteHasUnsubscribedStakeHolders
        {
            get { return this.mRouteTargets.HasUnsubscribedStakeHolders; }
        }

		/// <summary>
		/// After the base handling, each notification drops the targets' cached values.
		/// </summary>
		protected override void OnNotification(global::Observer.EventBase evt)
		{
			base.OnNotification(evt);

			Targets.ClearCachedValues();
		}

		/// <summary>
		/// Channel notifications clear the same target cache after the base handling.
		/// </summary>
		protected override void OnChannelNotification(global::Observer.EventBase evt)
		{
			base.OnChannelNotification(evt);

			Targets.ClearCachedValues();
		}

		/// <summary>
		/// After the base modify work, records an event named by typeof(Route).Name, which is
		/// "Route", with the action "Updated".
		/// </summary>
		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoModifyUpdate(helper, args);
			args.AddEvent(typeof(Route).Name, "Updated");
		}


		/// <summary>
		/// The delete counterpart records the action "Deleted" under the same "Route" name.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoDeleteUpdate(helper, args);
			args.AddEvent(typeof(Route).Name, "Deleted");
		}

		#region Criteria
		/// <summary>
		/// Identifies a route by ID. NewCriteria and GetRoute create it, and DataPortal_Fetch casts
		/// its argument back to it.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			#region Fields
			private int mID;
			#endregion

			#region Public Constructors
			public Criteria( int id )
				: base( typeof( Route ) )
			{
				mID = id;
			}
			#endregion
            #region Properties
            public int ID
            {
                get { return mID; }
            }
            #endregion
        }
		#endregion

		#region Parameters for Route extraction/creation (reuse of ExtractRecipients)
		/// <summary>
		/// Builds a new dictionary on every read, holding the route ID and the reference group of
		/// the first target only; later targets are not consulted.
		/// </summary>
		public Dictionary<string, object> Parameters
		{
			get
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("RouteID", this.ID);
				dict.Add("GroupID", Targets[0].ReferenceGroupID);
				return dict;
			}
		}

		/// <summary>
		/// Name of the stored procedure that goes with Parameters when recipients are extracted.
		/// </summary>
		public string SprocName
		{
			get { return "SelectRoutedTargetRecipients"; }
		}

		#endregion
	}
}
