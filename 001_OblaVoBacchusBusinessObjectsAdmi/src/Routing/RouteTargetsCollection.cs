/*
 * Holds the targets of one Route, loaded with SelectRouteTargetsByRouteID or started empty. The
 * add methods keep at most one target per person ID and per group ID; when a match exists they
 * return the existing target instead of creating a new one. Two read-only checks summarise the
 * list. HasActiveStakeholders is computed on every call. HasUnsubscribedStakeHolders is cached in
 * two fields, which AddPersonRouteTarget, AddRouteTarget, Remove, ClearCachedValues and
 * deserialization reset.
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
    public class RouteTargetsCollection : BacchusBusinessCollectionBase
    {
        #region Constructors

        private RouteTargetsCollection()
        {
            RegisterToObjects();

            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }
        #endregion
        #region Indexers

        public RouteTarget this[int index]
        {
            get { return (List[index] as RouteTarget); }
        }

        #endregion
        #region Factory methods
        internal static RouteTargetsCollection NewRouteTargetsCollection()
        {
            return new RouteTargetsCollection();
        }

        public static RouteTargetsCollection GetRouteTargetsCollection(Route route)
        {
            RouteTargetsCollection list = new RouteTargetsCollection();
            list.Fetch(route);
            return list;
        }

        /// <summary>
        /// Each row becomes a RouteTarget, and that target's own Fetch loads its three settings
        /// collections, so one route fetch issues further queries per target.
        /// </summary>
        private void Fetch(Route route)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectRouteTargetsByRouteID", new object[] { route.ID })))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(RouteTarget.GetRouteTarget(reader));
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
        #region Collection update methods

        public RouteTarget AddPersonRouteTarget(int personID, string personName)
        {
            RouteTarget newTarget = null;
            // For example, adding person 5 twice creates a target on the first call and returns
            // that same target on the second. The second call leaves the cache untouched.
            if (!PersonExists(personID))
            {
                newTarget = RouteTarget.NewPersonRouteTarget(personID, personName);
                List.Add(newTarget);
                mCachedResultIsValid = false;
            }
            else
                newTarget = List.Cast<RouteTarget>().FirstOrDefault(t => t.PersonID == personID);
            return newTarget;
        }

        public void AddRouteTarget(RouteTarget routeTarget)
        {
            // Targets already in the list, as judged by List.Contains, are ignored, and the cache
            // is left as it was.
            if (List.Contains(routeTarget)) return;
            List.Add(routeTarget);
            mCachedResultIsValid = false;
        }

        public RouteTarget AddGroupRouteTarget(int groupID, string groupName)
        {
            RouteTarget newTarget = null;
            // Works like AddPersonRouteTarget but matches on ReferenceGroupID, and it does not
            // reset the cached unsubscribed result.
            if (!GroupExists(groupID))
            {
                newTarget = RouteTarget.NewGroupRouteTarget(groupID, groupName);
                List.Add(newTarget);
            }
            else
                newTarget = List.Cast<RouteTarget>().Where(t => t.ReferenceGroupID == groupID).FirstOrDefault();
            return newTarget;
        }

        /// <summary>
        /// Determines if is any route has the specified Person ID as one if its targters
        /// </summary>
        /// <param name="personID">Person ID</param>
        /// <returns>True/False</returns>
        private bool PersonExists(int personID)
        {
            return List.Cast<RouteTarget>().Any(routeTarget => routeTarget.PersonID == personID);
        }
        /// <summary>
        /// Determines if any route has the specified Group ID as one if its targters
        /// </summary>
        /// <param name="groupID">Group ID</param>
        /// <returns>True/False</returns>
        private bool GroupExists(int groupID)
        {
            return List.Cast<RouteTarget>().Any(routeTarget => routeTarget.ReferenceGroupID == groupID);
        }
        /// <summary>
        /// Removes a RouteTarget
        /// </summary>
        /// <param name="id">RouteTargetID</param>
        public void Remove(int id)
        {
            // The loop stops right after the removal because the list has changed under the
            // foreach. Only the first target with the ID is removed, and an unknown ID does
            // nothing.
            foreach (var item in List)
            {
                RouteTarget routeTarget = (RouteTarget)item;
                if (routeTarget.ID == id)
                {
                    Remove(routeTarget);
                    break;
                }
            }
        }
        /// <summary>
        /// Removes a RouteTarget
        /// </summary>
        /// <param name="item">RouteTarget</param>
        private void Remove(RouteTarget item)
        {
            List.Remove(item);
            mCachedResultIsValid = false;
        }

        #endregion

        public bool HasActiveStakeholders
        {
            get
            {
                // The result is true if any target is a group, or a person who is not archived. An
                // empty list gives false, and new person targets count as active because they are
                // never archived.
                return  (this.List.Cast<RouteTarget>()
                        .Any(routeTarget => !routeTarget.PersonIsArchived || routeTarget.IsReferenceGroup));
            }
        }

        public bool HasUnsubscribedStakeHolders
        {
            get
            {
                // Only a true result is ever cached. A false result is recomputed on each call
                // until some target qualifies.
                if (mCachedResultIsValid)
                    return mCachedUnsubscribedResult;

                mCachedUnsubscribedResult = false;
                foreach (RouteTarget t in List)
                {
                    // All() is true on an empty collection, so a target with no action and no
                    // message settings counts as unsubscribed. Escalation settings are not
                    // considered.
                    bool areAllActionSettingsDisabled = t.RouteTargetActionSettingsCollection.Cast<RouteTargetActionSetting>().All(p => !p.Enabled);
                    bool areAllMessageSettingsDisabled = t.RouteTargetMessageSettingsCollection.Cast<RouteTargetMessageSetting>().All(p => !p.Enabled);

                    if (areAllActionSettingsDisabled && areAllMessageSettingsDisabled)
                    {
                        mCachedUnsubscribedResult = true;
                        mCachedResultIsValid = true;
                        break;
                    }
                }
                return mCachedUnsubscribedResult;
            }
        }

        /// <summary>
        /// Internal hook for callers that change settings in ways this collection cannot see, such
        /// as toggling a setting's Enabled flag.
        /// </summary>
        internal void ClearCachedValues()
        {
            mCachedResultIsValid = false;
            mCachedUnsubscribedResult = false;
        }

        /// <summary>
        /// After deserialization the cached flags are discarded, so the copy recomputes them from
        /// its own items.
        /// </summary>
        protected override void Deserialized()
        {
            base.Deserialized();
            ClearCachedValues();
        }

        bool mCachedUnsubscribedResult = false;
        bool mCachedResultIsValid = false;

    }
}
