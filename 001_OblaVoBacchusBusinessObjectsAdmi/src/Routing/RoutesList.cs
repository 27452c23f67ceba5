/*
 * Root list of Routes. It selects only Route.ID, Route.Title and Route.Version under the fetch
 * context "Route" and builds each item with Route.GetRoute. GetRoutesList hands a filter condition
 * to the session, which creates the list through GetNewList. Each instance subscribes to the
 * "Route" channel and drops a route from itself when a "Deleted" event for that route arrives.
 */
using System;
using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using Observer;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RoutesList : BacchusRootCollectionBase2
    {
        #region Private constructors

        private RoutesList()
        {
            RegisterToObjects();

            RegisterToChannel("Route");
        }

        #endregion
        #region Protected methods

        protected override FieldCollection GetSelectFields()
        {
            FieldCollection fields = new FieldCollection();

            // add fields you wish to select
            fields.Add("Route.ID");
            fields.Add("Route.Title");
            fields.Add("Route.Version");

            return fields;
        }

        /// <summary>
        /// Called once per result row, so Route.GetRoute must work from only the three selected
        /// fields.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Route.GetRoute(reader);
        }
        #endregion

        #region Abstract method overrides
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return new RoutesList();
        }

        protected override string GetFetchContext()
        {
            return "Route";
        }
        #endregion
        #region Factory methods

        /// <summary>
        /// The session returns a base list type. The "as" cast gives null if that list is not a
        /// RoutesList.
        /// </summary>
        public static RoutesList GetRoutesList(OblaVo.Filters.Conditions.Condition condition)
        {
            return Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria(condition, typeof(RoutesList))) as RoutesList;
        }

        #endregion
        #region Indexers

        public Route this[int index]
        {
            get { return (List[index] as Route); }
        }

        #endregion
        #region Observer method overrides

        protected override void OnChannelNotification(EventBase evt)
        {
            // Notifications that are not channel events are ignored. Only an event whose name is
            // exactly "Deleted", compared case-sensitively, removes anything.
            ChannelEvent channelEvent = evt as ChannelEvent;
            if (channelEvent == null) return;

            // The event value is taken as a Route with "as", so a value of another type arrives
            // here as null.
            Route route = channelEvent.Value as Route;

            if (channelEvent.Name.Equals("Deleted"))
            {
                this.Remove(route);
            }
        }
        protected override void OnNotification(EventBase evt)
        {
            base.OnNotification(evt);
        }

        #endregion
    }
}
