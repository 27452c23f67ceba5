/*
 * Models one recipient of a Route, which is either a person or a reference group, together with
 * its three child collections of action, message and escalation settings. A new target is built
 * through NewPersonRouteTarget or NewGroupRouteTarget. These pass a NewRouteTargetCriteria to the
 * session, which ends in DataPortal_Create and seeds the default settings. A stored target is
 * built by RouteTargetsCollection through GetRouteTarget. That reads one data row, loads the three
 * child collections by this target's ID and marks the object old. On save, the child collections
 * are updated after the base update, and a delete runs DeleteRouteTargetbyPK.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;


namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTarget : BacchusBusinessBase
    {
        #region Private constructors
        /// <summary>
        /// The private constructor gives every instance a fresh session ID. Fetch later overwrites
        /// it with the stored row ID, so only new targets keep the session-issued value.
        /// </summary>
        private RouteTarget()
        {
            RegisterToObjects();
            SetID(CSLAUtils.Session.Session2.NewID);
            MarkAsChild();
        }
        #endregion
        #region Properties
        /// <summary>
        /// The value -1 is the "not set" sentinel for both IDs, and the setters below keep at most
        /// one of them set. A target with both IDs at -1 reports false from IsPerson and from
        /// IsReferenceGroup.
        /// </summary>
        public bool IsPerson { get { return mPersonID != -1; } }

        public bool IsReferenceGroup { get { return mReferenceGroupID != -1; } }

        public bool PersonIsArchived { get { return mPersonIsArchived; } }

        public string PersonName { get { return mPersonName; } }

        public string ReferenceGroupName { get { return mReferenceGroupName; } }

        public int PersonID
        {
            get { return mPersonID; }
            set
            {
                // Setting a person clears any group, so a target never holds both. The group
                // setter clears back only when a group is set, so the two setters do not recurse.
                if (mPersonID != value)
                {
                    mPersonID = value;
                    MarkDirtyNotify("PersonID", value);
                    if (value != -1 && mReferenceGroupID != -1)
                        ReferenceGroupID = -1;
                }
            }
        }

        public int ReferenceGroupID
        {
            get { return mReferenceGroupID; }
            set
            {
                if (mReferenceGroupID != value)
                {
                    mReferenceGroupID = value;
                    MarkDirtyNotify("ReferenceGroupID", value);
                    if (value != -1 && mPersonID != -1)
                        PersonID = -1;
                }
            }
        }

        /// <summary>
        /// The field initializers give every instance three empty child collections. A new target
        /// is filled by the Add*Settings helpers, and for a fetched target FetchChildren replaces
        /// these instances with collections loaded from the database.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private RouteTargetActionSettingsCollection mActionSettingsCollection = RouteTargetActionSettingsCollection.NewRouteTargetActionSettingsCollection();
        [AutoObserve]
        [AutoDispose]
        private RouteTargetMessageSettingsCollection mMessageSettingsCollection = RouteTargetMessageSettingsCollection.NewRouteTargetMessageSettingsCollection();
        [AutoObserve]
        [AutoDispose]
        private RouteTargetEscalationSettingsCollection mEscalationSettingsCollection = RouteTargetEscalationSettingsCollection.NewRouteTargetEscalationSettingsCollection();

        public RouteTargetActionSettingsCollection RouteTargetActionSettingsCollection
        {
            get { return mActionSettingsCollection; }
        }

        public RouteTargetMessageSettingsCollection RouteTargetMessageSettingsCollection
        {
            get { return mMessageSettingsCollection; }
        }

        public RouteTargetEscalationSettingsCollection RouteTargetEscalationSettingsCollection
        {
            get { return mEscalationSettingsCollection; }
        }

        #endregion
        #region Abstract method overrides

        /// <summary>
        /// Default criteria are not supported. Creation must go through the static factories, which
        /// supply a NewRouteTargetCriteria instead.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            throw new NotSupportedException();
        }

        #endregion
        #region Base Class Overrides

        /// <summary>
        /// Any target that is not a person reports its group name. A target with neither ID set
        /// therefore returns the empty default of mReferenceGroupName.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                if(!IsPerson)
                {
                    return ReferenceGroupName;
                }
                return PersonName;
            }
        }

        protected override void ReFetch()
        {
        }

        #endregion
        #region Factory methods

        /// <summary>
        /// Called once per row by RouteTargetsCollection.Fetch, with the reader already positioned
        /// on the row.
        /// </summary>
        static internal RouteTarget GetRouteTarget(SafeDataReader reader)
        {
            RouteTarget route = new RouteTarget();
            route.Fetch(reader);
            return route;
        }

        private void Fetch(SafeDataReader reader)
        {
            // The ID must be set before FetchChildren, because all three child queries select by
            // this target's ID.
            SetID(reader.GetInt32("ID"));
            // The row values go straight into the fields rather than through the PersonID and
            // ReferenceGroupID setters. As a result nothing is marked dirty, and a row carrying
            // both IDs keeps both.
            mPersonID = reader.GetInt32("PersonID");
            mPersonName = reader.GetString("PersonName");
            mReferenceGroupID = reader.GetInt32("ReferenceGroupID");
            mReferenceGroupName = reader.GetString("ReferenceGroupName");
            mPersonIsArchived = reader.GetBoolean("PersonIsArchived");

            FetchChildren();

            // MarkOld runs last, after the children have loaded, so the freshly read object counts
            // as unchanged.
            MarkOld();
        }


        private void FetchChildren()
        {
            mActionSettingsCollection = RouteTargetActionSettingsCollection.GetRouteTargetActionSettingsCollection(this);
            mMessageSettingsCollection = RouteTargetMessageSettingsCollection.GetRouteTargetMessageSettingsCollection(this);
            mEscalationSettingsCollection = RouteTargetEscalationSettingsCollection.GetRouteTargetEscalationSettingsCollection(this);
        }
        /// <summary>
        /// The child collections are saved in a fixed order (actions, messages, escalations), each
        /// with this target as the parent, before the base class runs its own child update.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            mActionSettingsCollection.Update(this, args);
            mMessageSettingsCollection.Update(this, args);
            mEscalationSettingsCollection.Update(this, args);
            base.DoUpdateChildCollections(args);
        }


        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The delete runs inside the transaction carried by args, using the delete parameters
            // that GetParametersCollection takes from the base class.
            helper.ExecuteNonQuery(args.Transaction, "DeleteRouteTargetbyPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
        }
        #endregion
        #region Server-side methods

        /// <summary>
        /// Gets the server (business layer) representation of this object. Used for updating
        /// or retrieving a server-side value from the server-side collection.
        /// </summary>
        /// <param name="parentServerObject">The server-side parent object</param>
        /// <returns></returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // The server-side parent must be a Route. The server copy of this target is looked up
            // in that route's Targets by this object's ID.
            Route route = (Route)parentServerObject;
            return route.Targets.ItemByID(base.ID);
        }
        #endregion
        #region Protected methods

        /// <summary>
        /// Returns an array of the parameters used to update or add a new item into the database.
        /// For a delete the parameters of the base class are returned.
        /// </summary>
        /// <param name="updateType"></param>
        /// <returns></returns>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete needs only the base class's parameters. For every other update type, the
            // list is built below.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameters = new ArrayList();

            // Only Modify sends @ID. Any other update type sends just @RouteID, @PersonID and
            // @ReferenceGroupID, so a group target is sent with @PersonID = -1.
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("@ID", base.ID, -1, "Sql"));

            // The parent ID of this child object is sent as the route ID.
            parameters.Add(ConnectionFactory.GetParameter("@RouteID", base.ParentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@PersonID", mPersonID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@ReferenceGroupID", mReferenceGroupID, -1, "Sql"));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }
        #endregion
        #region CSLAUML service methods

        protected override void DataPortal_Create(object criteria)
        {
            // The cast is performed before the null check. A null criteria returns early, leaving
            // the target with no ID set and no settings.
            NewRouteTargetCriteria routeTargetCriteria = (NewRouteTargetCriteria)criteria;

            if (routeTargetCriteria == null) return;

            // A GroupID of -1 selects the person branch. For example, NewPersonRouteTarget(7, "A")
            // passes GroupID -1 and ends with PersonID 7.
            if (routeTargetCriteria.GroupID == -1)//Person
            {
                // The ID goes through its setter, so the change is marked dirty, while the display
                // name is written straight to the field.
                PersonID = routeTargetCriteria.PersonID;
                mPersonName = routeTargetCriteria.PersonName;
            }
            else
            {
                ReferenceGroupID = routeTargetCriteria.GroupID;
                mReferenceGroupName = routeTargetCriteria.GroupName;
            }
            // Every created target, person or group, is seeded with the same default settings in
            // all three collections.
            AddActionSettings(RouteTargetActionSettingsCollection);
            AddMessageSettings(RouteTargetMessageSettingsCollection);
            AddEscalationSettings(RouteTargetEscalationSettingsCollection);
        }
        #endregion
        #region Static methods

        /// <summary>
        /// Create a new PersonRouteTarget.
        /// </summary>
        /// <param name="personID">PersonID associated with this new target.</param>
        /// <param name="personName">Persons name</param>
        /// <returns>A Route Target. NOTE: Check that the returned Route Target hasn't already got had its settings added.</returns>
        public static RouteTarget NewPersonRouteTarget(int personID, string personName)
        {
            // Passing -1 as the group ID sends DataPortal_Create down its person branch.
            return (RouteTarget)CSLAUtils.Session.Session2.Instance().NewObject(new NewRouteTargetCriteria(personID, personName, -1, String.Empty));
        }
        /// <summary>
        /// Create a new GroupRouteTarget
        /// </summary>
        /// <param name="groupID">The reference group id</param>
        /// <param name="groupName">Group name</param>
        /// <returns>A Route Target. NOTE: Check that the returned Route Target hasn't already got had its settings added.</returns>
        internal static RouteTarget NewGroupRouteTarget(int groupID, string groupName)
        {
            // Passing -1 as the person ID leaves the person unset while the group branch sets
            // ReferenceGroupID.
            return (RouteTarget)CSLAUtils.Session.Session2.Instance().NewObject(new NewRouteTargetCriteria(-1, String.Empty, groupID, groupName));
        }


        private static void AddActionSettings(RouteTargetActionSettingsCollection settings)
        {
            ICustomizationServer customisationServerInstance = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer();
            // Each {token} in the text is replaced with the label that the customization server
            // returns for that token, the current session and the current culture. For example, in
            // "New Mandatory {Occurrences}" the whole "{Occurrences}" is swapped for GetLabel(...,
            // "Occurrences", ...), braces included.
            settings.Add(420, Regex.Replace("New Mandatory {Occurrences}", "{(?<token>[^}]*)}",
                match => customisationServerInstance.GetLabel(IdentityUtils.GetCurrentUserSessionID(),
                                                 match.Result("${token}"), IdentityUtils.GetCurrentuserCulture(), false)));

            settings.Add(421, Regex.Replace("New Non-Mandatory {Occurrences}", "{(?<token>[^}]*)}",
                match => customisationServerInstance.GetLabel(IdentityUtils.GetCurrentUserSessionID(),
                                                 match.Result("${token}"), IdentityUtils.GetCurrentuserCulture(), false)));
        }
        private static void AddEscalationSettings(RouteTargetEscalationSettingsCollection settings)
        {
            // The escalation settings are added with fixed IDs and plain text; no token
            // replacement is applied here.
            settings.Add(119, "Occurrences not Managed");
            settings.Add(120, "Mandatory Occurrences not Managed");
        }
        private static void AddMessageSettings(RouteTargetMessageSettingsCollection settings)
        {
            //Have standardised messages so might be wise to put in the right order
            settings.Add(117, "Occurrence Created");
            settings.Add(118, "Occurrence Accepted");
            settings.Add(119, "Occurrence Rejected");
            settings.Add(120, "Occurrence Edited");
            settings.Add(121, "Occurrence Deleted");
            settings.Add(122, "Occurrence Added to Incident");
        }
        #endregion
        #region Are always copyTo
        /// <summary>
        /// Return value indicates whether method CopyValuesTo copies this object.
        /// This is always true because it's parent's collection has two possible children and cannot determine from its items if this object has changed. Hence always copyto.
        /// </summary>
        /// <param name="dbObj">Object to compare with this collection.</param>
        /// <returns>True always.</returns>
        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            return true;
        }
        #endregion
        #region Member variables
        /// <summary>
        /// All fields start as "no person, no group, empty names, not archived". Only Fetch sets
        /// mPersonIsArchived, so a newly created target is never archived.
        /// </summary>
        private bool mPersonIsArchived;
        private int mPersonID = -1;
        private int mReferenceGroupID = -1;
        private String mPersonName = String.Empty;
        private String mReferenceGroupName = String.Empty;
        #endregion
        #region NewRouteTargetCriteria class

        /// <summary>
        /// Carries the person and group values from the static factories into DataPortal_Create.
        /// The factories set exactly one of the two IDs to -1.
        /// </summary>
        [Serializable]
        class NewRouteTargetCriteria : CriteriaBase
        {
            public int PersonID { get; private set; }
            public string PersonName { get; private set; }
            public string GroupName { get; private set; }
            public int GroupID { get; private set; }

            public NewRouteTargetCriteria(int personID, string personName, int groupID, string groupName)
                : base(typeof(RouteTarget))
            {
                this.PersonID = personID;
                this.PersonName = personName;
                this.GroupName = groupName;
                this.GroupID = groupID;
            }
        }
        #endregion
    }
}
