/*
 * Represents one message setting of a route target, keyed by the message ID. It stores whether the
 * setting is enabled, its recipient type, its mandatory option and a display name whose {token}
 * parts are resolved into labels when it is loaded. New settings come from
 * NewRouteTargetMessageSetting, and stored ones are read row by row by
 * RouteTargetMessageSettingsCollection through GetRouteTargetMessageSetting. Saves go through
 * UpdateRouteTargetMessageSetting with the parameters built in GetParametersCollection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Security;


namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    [Serializable]
    public class RouteTargetMessageSetting : BacchusBusinessBase2
    {
        #region Private constructors

        /// <summary>
        /// Marked as a child, so the setting is saved as part of its parent's collection rather
        /// than on its own.
        /// </summary>
        private RouteTargetMessageSetting()
        {
            RegisterToObjects();
            MarkAsChild();
        }
        #endregion
        #region Properties

        /// <summary>
        /// DisplayName is read-only. It is set once, by the factory or by Fetch.
        /// </summary>
        public string DisplayName
        {
            get {return mDisplayText; }
        }
        /// <summary>
        /// Each setter marks the object dirty and notifies only when the value actually changes, so
        /// assigning the same value leaves the object clean.
        /// </summary>
        public RouteMandatoryOption Mandatory
        {
            get { return mMandatory; }
            set
            {
                if (mMandatory != value)
                {
                    mMandatory = value;
                    MarkDirtyNotify("Mandatory", value);
                }
            }
        }
        public MessageRecipientType MessageRecipientType
        {
            get { return mMessageRecipientType; }
            set
            {
                if (mMessageRecipientType != value)
                {
                    mMessageRecipientType = value;
                    MarkDirtyNotify("MessageRecipientType", value);
                }
            }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    MarkDirtyNotify("Enabled", value);
                }
            }
        }
        #endregion
        #region Server Side methods

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // The server parent is the server copy of the route target (null while the target is
            // new); its settings are fetched without a ParentID, so only the message ID is matched.
            RouteTarget routeTarget = (RouteTarget)parentServerObject;
            if (routeTarget == null)
                return null;
            // FirstOrDefault returns null when the server collection holds no setting with this
            // message ID.
            return routeTarget.RouteTargetMessageSettingsCollection.Cast<RouteTargetMessageSetting>()
                 .FirstOrDefault(setting => setting.ID == ID);
        }
        #endregion
        #region Protected methods

        protected override void ReFetch()
        {
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList parameters = new ArrayList
                                       {
                                           ConnectionFactory.GetParameter("@RouteTargetID", ParentID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@MessageID", ID, -1, "Sql"),
                                           ConnectionFactory.GetParameter("@RecipientType", MessageRecipientType, 0, "Sql"),
                                           ConnectionFactory.GetParameter("@Enabled", Enabled, null, "Sql"),
                                           ConnectionFactory.GetParameter("@Mandatory", mMandatory, -1, "Sql"),
                                       };

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }
        #endregion
        #region Factory methods

        /// <summary>
        /// The ID, display name and recipient type are written straight to fields, so they do not
        /// mark the object dirty. Mandatory starts at Any and Enabled at false until a caller such
        /// as SettingsExtensions.Add sets them.
        /// </summary>
        public static RouteTargetMessageSetting NewRouteTargetMessageSetting(int id, string displayName, MessageRecipientType type)
        {
            RouteTargetMessageSetting messageSetting = new RouteTargetMessageSetting();
            messageSetting.SetID(id);
            messageSetting.mDisplayText = displayName;
            messageSetting.mMessageRecipientType = type;
            return messageSetting;
        }

        static internal RouteTargetMessageSetting GetRouteTargetMessageSetting(SafeDataReader reader)
        {
            RouteTargetMessageSetting messageSetting = new RouteTargetMessageSetting();
            messageSetting.Fetch(reader);
            return messageSetting;
        }

        private void Fetch(SafeDataReader reader)
        {
            // The MessageID column becomes this object's ID, which is the key that GetServerObject
            // and the update parameters use.
            SetID(reader.GetInt32("MessageID"));
            // Both recipient type and mandatory option are stored as integers and cast back to
            // their enums.
            mMessageRecipientType = (MessageRecipientType)reader.GetInt32("RecipientType");
            mEnabled = reader.GetBoolean("Enabled");

            ICustomizationServer customisationServerInstance = ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer();
            mDisplayText = reader.GetString("MessageDisplayName");
            // Each {token} in the stored name is replaced with the customization server's label
            // for the current session and culture. For example, "{Occurrence} Created" would send
            // "Occurrence" to GetLabel and splice the result in.
            mDisplayText = Regex.Replace(mDisplayText, "{(?<token>[^}]*)}", match => customisationServerInstance.GetLabel(IdentityUtils.GetCurrentUserSessionID(),
                                                 match.Result("${token}"), IdentityUtils.GetCurrentuserCulture(), false));
            mMandatory = (RouteMandatoryOption)reader.GetInt32("Mandatory");

            // Marked old after all fields are read, so a freshly fetched setting is clean.
            MarkOld();
        }
        #endregion
        #region Stored procedure and connection string properties

        /// <summary>
        /// Updates use this stored procedure with the parameters from GetParametersCollection.
        /// </summary>
        protected override string UpdateSProcName { get { return "UpdateRouteTargetMessageSetting"; } }
        #endregion
        #region Methods

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // After the base copy, Enabled on this instance is assigned from dbObj through the
            // setter. The assignment marks this object dirty only when the two values differ.
            base.CopyValuesTo(dbObj);
            RouteTargetMessageSetting localSetting = (RouteTargetMessageSetting)dbObj;
            Enabled = localSetting.Enabled;
        }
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

        private String mDisplayText = String.Empty;
        private bool mEnabled;
        /// <summary>
        /// A new setting starts with the mandatory option Any until it is set or fetched.
        /// </summary>
        private RouteMandatoryOption mMandatory = RouteMandatoryOption.Any;
        private MessageRecipientType mMessageRecipientType;
        #endregion
    }
}
